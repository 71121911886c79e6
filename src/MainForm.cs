/*
 * Main window that edits and saves a disk image setting and a network mapping, and starts or stops
 * that mapping. The constructor lists None plus one mapping for each network adaptor found through
 * NetCfg. Choosing a mapping refreshes the mode list and the MAC address, and choosing a mode
 * writes it back to the mapping. Load reads the saved XML and matches the stored mapping against
 * the list. Save checks both parts and then writes them, in one fixed order, to the XML settings
 * and the emulator file. Every message goes through a Logger whose event rewrites the log box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PAlpha
{
	/// <summary>
	/// The main window: the disk image, the Ethernet mapping with its mode and MAC address, the
	/// log, and the buttons that save the configuration and start and stop the mapping.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private PAlpha.ImageFileControl theDiskImage;
		private System.Windows.Forms.Label theMappingLabel;
		private System.Windows.Forms.ComboBox theMappingBox;
		private System.Windows.Forms.Label theModeLabel;
		private System.Windows.Forms.ComboBox theModeBox;
		private System.Windows.Forms.Label theMacAddressLabel;
		private PAlpha.MacAddressControl theMacAddress;
		private System.Windows.Forms.Button theSaveButton;
		private System.Windows.Forms.Button theStartButton;
		private System.Windows.Forms.Button theStopButton;
		private System.Windows.Forms.TextBox theLogBox;

		private Logger theLogger;

		/// <summary>
		/// The settings and the emulator configuration are kept beside the log.
		/// </summary>
		static string SettingsFileName = Path.Combine(Application.CommonAppDataPath, "PAlpha.xml");
		static string EmulatorConfigFileName = Path.Combine(Application.CommonAppDataPath, "alpha.cfg");

		/// <summary>
		/// Lists None and a mapping for each network adaptor that can be mapped.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			theLogger = new Logger();
			theLogger.LogEvent += new LogEventHandler(theLogger_LogEvent);

			theMappingBox.Items.Add(new EthernetMappingNone());
			using (NetCfgHelper helper = new NetCfgHelper())
			{
				foreach (NetCfgComponent component in helper.EnumComponents(GUID_DEVCLASS.NET))
				{
					try
					{
						theMappingBox.Items.Add(EthernetMappingPhysical.Make(component.DisplayName, component.BindName,
							component.Id, component.PnpDevNodeId));
					}
					catch (Exception e)
					{
						// The adaptor whose mapping cannot be made is logged and skipped, and the
						// remaining adaptors are still listed.
						theLogger.LogLine("Adaptor " + component.DisplayName + " left out: " + e.Message);
					}
				}
			}
			// Selecting None raises SelectedIndexChanged, so ShowMapping fills the mode box and
			// the MAC address before the window is shown.
			theMappingBox.SelectedIndex = 0;
		}

		private EthernetMapping SelectedMapping
		{
			get { return (EthernetMapping)theMappingBox.SelectedItem; }
		}

		/// <summary>
		/// Show the modes of the chosen mapping, by their descriptions, and its MAC address.
		/// </summary>
		private void ShowMapping()
		{
			EthernetMapping mapping = SelectedMapping;
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(EthernetMapping.Mode));
			theModeBox.Items.Clear();
			foreach (EthernetMapping.Mode mode in mapping.Modes)
				theModeBox.Items.Add(converter.ConvertToString(mode));
			// All items are added before the index is set, so theModeBox_SelectedIndexChanged
			// writes back the same CurrentMode it read. If CurrentMode is not in Modes, IndexOf
			// gives -1 and no mode is selected.
			theModeBox.SelectedIndex = Array.IndexOf(mapping.Modes, mapping.CurrentMode);
			theMacAddress.Value = mapping.MacAddress;
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			if (!File.Exists(SettingsFileName))
				return;

			// The saved mapping is loaded into a None mapping and matched by Equals against the list.
			EthernetMappingNone loaded = new EthernetMappingNone();
			using (XmlReader reader = XmlReader.Create(SettingsFileName))
			{
				// The parts are read in the order Save writes them, disk image first and then
				// mapping. ReadStartElement and ReadEndElement throw XmlException when the root is
				// not a PAlpha element around them.
				reader.ReadStartElement("PAlpha");
				((IConfig)theDiskImage).LoadConfig(reader);
				((IConfig)loaded).LoadConfig(reader);
				reader.ReadEndElement();
			}
			// IndexOf compares the loaded mapping with each listed mapping through Equals. With no
			// match, the saved mode is dropped and the selection stays, although the disk image
			// settings have already been loaded.
			int index = theMappingBox.Items.IndexOf(loaded);
			if (index >= 0)
			{
				((EthernetMapping)theMappingBox.Items[index]).CurrentMode = loaded.CurrentMode;
				theMappingBox.SelectedIndex = index;
				ShowMapping();
			}
			theLogger.LogLine("Loaded " + SettingsFileName);
		}

		private void theMappingBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowMapping();
		}

		private void theModeBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (theModeBox.SelectedIndex >= 0)
				SelectedMapping.CurrentMode = SelectedMapping.Modes[theModeBox.SelectedIndex];
		}

		/// <summary>
		/// Give the mapping the address shown, check every part, and write the settings and the
		/// emulator configuration; on any error nothing is written.
		/// </summary>
		private void theSaveButton_Click(object sender, EventArgs e)
		{
			EthernetMapping mapping = SelectedMapping;
			// This single order is used for Check, the XML settings and the emulator file, and
			// MainForm_Load reads the XML in the same order.
			IConfig[] parts = { theDiskImage, mapping };
			List<string> errors = new List<string>();
			try
			{
				// Reading or assigning the address can throw. Its message joins the Check errors
				// instead of ending the save, and an address that was accepted stays on the
				// mapping even when other errors stop the save.
				MacAddress address = theMacAddress.Value;
				if (!address.Equals(mapping.MacAddress))
					mapping.MacAddress = address;
			}
			catch (Exception ex)
			{
				errors.Add("The MAC address could not be set: " + ex.Message);
			}
			foreach (IConfig part in parts)
				part.Check(errors);
			if (errors.Count > 0)
			{
				foreach (string error in errors)
					theLogger.LogLine("Error: " + error);
				MessageBox.Show(string.Join(Environment.NewLine, errors.ToArray()), "Save",
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(SettingsFileName, settings))
			{
				writer.WriteStartElement("PAlpha");
				foreach (IConfig part in parts)
					part.SaveConfig(writer);
				writer.WriteEndElement();
			}
			using (StreamWriter w = new StreamWriter(EmulatorConfigFileName))
			{
				foreach (IConfig part in parts)
					part.SaveEmulatorConfig(w);
			}
			theLogger.LogLine("Saved " + SettingsFileName + " and " + EmulatorConfigFileName);
		}

		private void theStartButton_Click(object sender, EventArgs e)
		{
			theLogger.LogLine("Start " + SelectedMapping + ", " + theModeBox.Text);
			SelectedMapping.Start();
		}

		private void theStopButton_Click(object sender, EventArgs e)
		{
			theLogger.LogLine("Stop " + SelectedMapping);
			SelectedMapping.Stop();
		}

		private void theLogger_LogEvent(object sender, LogEventArgs args)
		{
			// Each event replaces the whole box with the lines it carries, then moves the caret to
			// the end so the newest line scrolls into view.
			theLogBox.Lines = args.Lines;
			theLogBox.SelectionStart = theLogBox.TextLength;
			theLogBox.ScrollToCaret();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.theDiskImage = new PAlpha.ImageFileControl();
			this.theMappingLabel = new System.Windows.Forms.Label();
			this.theMappingBox = new System.Windows.Forms.ComboBox();
			this.theModeLabel = new System.Windows.Forms.Label();
			this.theModeBox = new System.Windows.Forms.ComboBox();
			this.theMacAddressLabel = new System.Windows.Forms.Label();
			this.theMacAddress = new PAlpha.MacAddressControl();
			this.theSaveButton = new System.Windows.Forms.Button();
			this.theStartButton = new System.Windows.Forms.Button();
			this.theStopButton = new System.Windows.Forms.Button();
			this.theLogBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// theDiskImage
			// 
			this.theDiskImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.theDiskImage.Label = "DKA0";
			this.theDiskImage.Location = new System.Drawing.Point(9, 12);
			this.theDiskImage.Name = "theDiskImage";
			this.theDiskImage.Size = new System.Drawing.Size(366, 21);
			this.theDiskImage.TabIndex = 0;
			// 
			// theMappingLabel
			// 
			this.theMappingLabel.AutoSize = true;
			this.theMappingLabel.Location = new System.Drawing.Point(12, 45);
			this.theMappingLabel.Name = "theMappingLabel";
			this.theMappingLabel.Size = new System.Drawing.Size(29, 13);
			this.theMappingLabel.TabIndex = 1;
			this.theMappingLabel.Text = "EN0";
			// 
			// theMappingBox
			// 
			this.theMappingBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.theMappingBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.theMappingBox.Location = new System.Drawing.Point(61, 42);
			this.theMappingBox.Name = "theMappingBox";
			this.theMappingBox.Size = new System.Drawing.Size(314, 21);
			this.theMappingBox.TabIndex = 2;
			this.theMappingBox.SelectedIndexChanged += new System.EventHandler(this.theMappingBox_SelectedIndexChanged);
			// 
			// theModeLabel
			// 
			this.theModeLabel.AutoSize = true;
			this.theModeLabel.Location = new System.Drawing.Point(12, 72);
			this.theModeLabel.Name = "theModeLabel";
			this.theModeLabel.Size = new System.Drawing.Size(34, 13);
			this.theModeLabel.TabIndex = 3;
			this.theModeLabel.Text = "Mode";
			// 
			// theModeBox
			// 
			this.theModeBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.theModeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.theModeBox.Location = new System.Drawing.Point(61, 69);
			this.theModeBox.Name = "theModeBox";
			this.theModeBox.Size = new System.Drawing.Size(314, 21);
			this.theModeBox.TabIndex = 4;
			this.theModeBox.SelectedIndexChanged += new System.EventHandler(this.theModeBox_SelectedIndexChanged);
			// 
			// theMacAddressLabel
			// 
			this.theMacAddressLabel.AutoSize = true;
			this.theMacAddressLabel.Location = new System.Drawing.Point(12, 99);
			this.theMacAddressLabel.Name = "theMacAddressLabel";
			this.theMacAddressLabel.Size = new System.Drawing.Size(30, 13);
			this.theMacAddressLabel.TabIndex = 5;
			this.theMacAddressLabel.Text = "MAC";
			// 
			// theMacAddress
			// 
			this.theMacAddress.Location = new System.Drawing.Point(61, 96);
			this.theMacAddress.Name = "theMacAddress";
			this.theMacAddress.TabIndex = 6;
			// 
			// theSaveButton
			// 
			this.theSaveButton.Location = new System.Drawing.Point(12, 126);
			this.theSaveButton.Name = "theSaveButton";
			this.theSaveButton.Size = new System.Drawing.Size(75, 23);
			this.theSaveButton.TabIndex = 7;
			this.theSaveButton.Text = "Save";
			this.theSaveButton.Click += new System.EventHandler(this.theSaveButton_Click);
			// 
			// theStartButton
			// 
			this.theStartButton.Location = new System.Drawing.Point(93, 126);
			this.theStartButton.Name = "theStartButton";
			this.theStartButton.Size = new System.Drawing.Size(75, 23);
			this.theStartButton.TabIndex = 8;
			this.theStartButton.Text = "Start";
			this.theStartButton.Click += new System.EventHandler(this.theStartButton_Click);
			// 
			// theStopButton
			// 
			this.theStopButton.Location = new System.Drawing.Point(174, 126);
			this.theStopButton.Name = "theStopButton";
			this.theStopButton.Size = new System.Drawing.Size(75, 23);
			this.theStopButton.TabIndex = 9;
			this.theStopButton.Text = "Stop";
			this.theStopButton.Click += new System.EventHandler(this.theStopButton_Click);
			// 
			// theLogBox
			// 
			this.theLogBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.theLogBox.Location = new System.Drawing.Point(12, 158);
			this.theLogBox.Multiline = true;
			this.theLogBox.Name = "theLogBox";
			this.theLogBox.ReadOnly = true;
			this.theLogBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.theLogBox.Size = new System.Drawing.Size(363, 190);
			this.theLogBox.TabIndex = 10;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(387, 360);
			this.Controls.Add(this.theDiskImage);
			this.Controls.Add(this.theMappingLabel);
			this.Controls.Add(this.theMappingBox);
			this.Controls.Add(this.theModeLabel);
			this.Controls.Add(this.theModeBox);
			this.Controls.Add(this.theMacAddressLabel);
			this.Controls.Add(this.theMacAddress);
			this.Controls.Add(this.theSaveButton);
			this.Controls.Add(this.theStartButton);
			this.Controls.Add(this.theStopButton);
			this.Controls.Add(this.theLogBox);
			this.Name = "MainForm";
			this.Text = "PAlpha";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
