/*
 * Labels one disk image slot, lets the user pick its file, and stores that choice through IConfig.
 * The label text names both the XML element and the emulator device, and the path is its only
 * value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace PAlpha {
	/// <summary>
	/// Summary description for ImageFileControl.
	/// </summary>
	public class ImageFileControl : System.Windows.Forms.UserControl, IConfig {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label theLabel;
		private PAlpha.OpenFileSelectorControl theFile;

		public ImageFileControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region Properties
		public string Label {
			get {return theLabel.Text;}
			set {theLabel.Text = value;}
		}

		public string FileName {
			get{return theFile.FileName;}
			set{theFile.FileName = value;}
		}
		#endregion

		#region IConfig Implementation

		/// <summary>
		/// Expects the layout SaveConfig writes: an element named after the current label, holding
		/// one FileName element. The label must therefore hold the same text before loading.
		/// </summary>
		void IConfig.LoadConfig(XmlReader reader) {
			reader.ReadStartElement(Label);
			FileName = reader.ReadElementString("FileName");
			reader.ReadEndElement();
		}

		void IConfig.SaveConfig(XmlWriter writer) {
			writer.WriteStartElement(Label);
			writer.WriteElementString("FileName", FileName);
			writer.WriteEndElement();
		}

		void IConfig.SaveEmulatorConfig(StreamWriter w) {
			// An empty path writes nothing, so the device is not loaded. With label DKAn and path
			// C:\d.vdisk, the output is load DKAn followed by DKAn.image="C:\d.vdisk".
			if (FileName !="") {
				w.WriteLine("load {0}", Label);
				w.WriteLine("{0}.image=\"{1}\"", Label, FileName);
			}
		}

		/// <summary>
		/// Empty paths and device paths are skipped, so only ordinary file paths are tested for
		/// existence.
		/// </summary>
		void IConfig.Check(List<string> errors) {
			if (FileName == "") return;
			if (FileName.IndexOf("\\\\.\\") != -1) return;	// Physical drive: not a file.
			if (!File.Exists(FileName)) {
				errors.Add(String.Format("Image file {0} for {1} does not exist", FileName, Label));
			}
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.theLabel = new System.Windows.Forms.Label();
			this.theFile = new PAlpha.OpenFileSelectorControl();
			this.SuspendLayout();
			// 
			// theLabel
			// 
			this.theLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.theLabel.AutoSize = true;
			this.theLabel.Location = new System.Drawing.Point(3, 4);
			this.theLabel.Name = "theLabel";
			this.theLabel.Size = new System.Drawing.Size(31, 13);
			this.theLabel.TabIndex = 1;
			this.theLabel.Text = "DKAn";
			// 
			// theFile
			// 
			this.theFile.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.theFile.CheckFileExists = true;
			this.theFile.CheckPathExists = true;
			this.theFile.DefaultExt = "vdisk";
			this.theFile.FileName = "";
			this.theFile.Filter = "Disk Image Files (*.vdisk)|*.vdisk|All files (*.*)|*.*";
			this.theFile.Location = new System.Drawing.Point(52, 0);
			this.theFile.Name = "theFile";
			this.theFile.Size = new System.Drawing.Size(211, 20);
			this.theFile.TabIndex = 0;
			this.theFile.Title = "";
			// 
			// ImageFileControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.theLabel);
			this.Controls.Add(this.theFile);
			this.Name = "ImageFileControl";
			this.Size = new System.Drawing.Size(263, 21);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
