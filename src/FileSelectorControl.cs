/*
 * Pairs a text box holding a file path with a "..." button that opens a FileDialog and writes the
 * chosen path back into the box. The dialog itself comes from derived classes through theDialog.
 * Every file-selector property except FileName just reads or writes that dialog, so the designer
 * can configure it. FileName keeps the text box and the dialog's FileName in step, and the button
 * handler seeds the dialog from the box before showing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PAlpha
{
	/// <summary>
	/// Summary description for FileSelectorControl.
	/// </summary>
	public abstract class FileSelectorControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// This is never assigned here, so a derived class must set it before the button or any
        /// dialog-backed property is used.
        /// </summary>
        protected FileDialog theDialog;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.TextBox theTextBox;
        private System.Windows.Forms.Button theButton;

		public FileSelectorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #region File Selector Properties

        /// <summary>
        /// The getter reads only the text box, so typing in it changes FileName at once; the setter
        /// also copies the value into the dialog.
        /// </summary>
        [Browsable(true), Category("File Selector")]
        public string FileName
        {
            get { return theTextBox.Text; }
            set { theTextBox.Text = value; theDialog.FileName = value; }
        }

        [Browsable(true), Category("File Selector")]
        public string InitialDirectory
        {
            get { return theDialog.InitialDirectory; }
            set { theDialog.InitialDirectory = value; }
        }

        [Browsable(true), Category("File Selector")]
        public string DefaultExt
        {
            get { return theDialog.DefaultExt; }
            set { theDialog.DefaultExt = value; }
        }

        [Browsable(true), Category("File Selector")]
        public string Filter
        {
            get { return theDialog.Filter; }
            set { theDialog.Filter = value; }
        }

        [Browsable(true), Category("File Selector")]
        public string Title
        {
            get { return theDialog.Title; }
            set { theDialog.Title = value; }
        }

        [Browsable(true), Category("File Selector")]
        public bool CheckFileExists
        {
            get { return theDialog.CheckFileExists; }
            set { theDialog.CheckFileExists = value; }
        }

        [Browsable(true), Category("File Selector")]
        public bool CheckPathExists
        {
            get { return theDialog.CheckPathExists; }
            set { theDialog.CheckPathExists = value; }
        }
        #endregion

        private void theButton_Click(object sender, System.EventArgs e)
        {

            Control senderControl = sender as Control;
            DialogResult result = DialogResult.OK;

            //
            // Try the following assignment, but if an exception is thrown, then the
            // nonexistent directory is bad, so set it to the empty string.
            //
            try
            {
                // Seeding from the box makes the dialog open at the current path. If the dialog
                // rejects that path, the catch reopens it with no file name.
                theDialog.FileName = FileName;
                result = theDialog.ShowDialog(senderControl.FindForm());
            }
            catch
            {
                theDialog.FileName = "";
                result = theDialog.ShowDialog(senderControl.FindForm());
            }

            // Cancelling keeps the old text. Only OK copies the choice back through the FileName
            // setter, which updates both the box and the dialog.
            if (result == DialogResult.OK)
                FileName = theDialog.FileName;
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.theTextBox = new System.Windows.Forms.TextBox();
            this.theButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // theTextBox
            // 
            this.theTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.theTextBox.Location = new System.Drawing.Point(0, 0);
            this.theTextBox.Name = "theTextBox";
            this.theTextBox.Size = new System.Drawing.Size(207, 20);
            this.theTextBox.TabIndex = 0;
            // 
            // theButton
            // 
            this.theButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.theButton.Location = new System.Drawing.Point(207, 0);
            this.theButton.Name = "theButton";
            this.theButton.Size = new System.Drawing.Size(21, 20);
            this.theButton.TabIndex = 1;
            this.theButton.Text = "...";
            this.theButton.Click += new System.EventHandler(this.theButton_Click);
            // 
            // FileSelectorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.theButton);
            this.Controls.Add(this.theTextBox);
            this.Name = "FileSelectorControl";
            this.Size = new System.Drawing.Size(229, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
