namespace PAlpha
{
    partial class MacAddressControl
    {
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        private MacAddressBox addr5;
        private MacAddressBox addr4;
        private MacAddressBox addr3;
        private MacAddressBox addr2;
        private MacAddressBox addr1;
        private MacAddressBox addr0;

        /// Clean up any resources being used.
        /// true if managed resources should be disposed; otherwise, false.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.addr5 = new PAlpha.MacAddressBox();
            this.addr4 = new PAlpha.MacAddressBox();
            this.addr3 = new PAlpha.MacAddressBox();
            this.addr2 = new PAlpha.MacAddressBox();
            this.addr1 = new PAlpha.MacAddressBox();
            this.addr0 = new PAlpha.MacAddressBox();
            this.SuspendLayout();
            // addr5
            this.addr5.HideSelection = false;
            this.addr5.Location = new System.Drawing.Point(135, 0);
            this.addr5.MaxLength = 2;
            this.addr5.Name = "addr5";
            this.addr5.Size = new System.Drawing.Size(25, 20);
            this.addr5.TabIndex = 5;
            this.addr5.Text = "00";
            this.addr5.TextChanged += new System.EventHandler(this.addr5_TextChanged);
            // addr4
            this.addr4.HideSelection = false;
            this.addr4.Location = new System.Drawing.Point(108, 0);
            this.addr4.MaxLength = 2;
            this.addr4.Name = "addr4";
            this.addr4.Size = new System.Drawing.Size(25, 20);
            this.addr4.TabIndex = 4;
            this.addr4.Text = "00";
            this.addr4.TextChanged += new System.EventHandler(this.addr4_TextChanged);
            // addr3
            this.addr3.HideSelection = false;
            this.addr3.Location = new System.Drawing.Point(81, 0);
            this.addr3.MaxLength = 2;
            this.addr3.Name = "addr3";
            this.addr3.Size = new System.Drawing.Size(25, 20);
            this.addr3.TabIndex = 3;
            this.addr3.Text = "00";
            this.addr3.TextChanged += new System.EventHandler(this.addr3_TextChanged);
            // addr2
            this.addr2.HideSelection = false;
            this.addr2.Location = new System.Drawing.Point(54, 0);
            this.addr2.MaxLength = 2;
            this.addr2.Name = "addr2";
            this.addr2.Size = new System.Drawing.Size(25, 20);
            this.addr2.TabIndex = 2;
            this.addr2.Text = "00";
            this.addr2.TextChanged += new System.EventHandler(this.addr2_TextChanged);
            // addr1
            this.addr1.HideSelection = false;
            this.addr1.Location = new System.Drawing.Point(27, 0);
            this.addr1.MaxLength = 2;
            this.addr1.Name = "addr1";
            this.addr1.Size = new System.Drawing.Size(25, 20);
            this.addr1.TabIndex = 1;
            this.addr1.Text = "00";
            this.addr1.TextChanged += new System.EventHandler(this.addr1_TextChanged);
            // addr0
            this.addr0.HideSelection = false;
            this.addr0.Location = new System.Drawing.Point(0, 0);
            this.addr0.MaxLength = 2;
            this.addr0.Name = "addr0";
            this.addr0.Size = new System.Drawing.Size(25, 20);
            this.addr0.TabIndex = 0;
            this.addr0.Text = "00";
            this.addr0.TextChanged += new System.EventHandler(this.addr0_TextChanged);
            // MacAddressControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addr5);
            this.Controls.Add(this.addr4);
            this.Controls.Add(this.addr3);
            this.Controls.Add(this.addr2);
            this.Controls.Add(this.addr1);
            this.Controls.Add(this.addr0);
            this.MaximumSize = new System.Drawing.Size(161, 21);
            this.MinimumSize = new System.Drawing.Size(161, 21);
            this.Name = "MacAddressControl";
            this.Size = new System.Drawing.Size(161, 21);
            this.Load += new System.EventHandler(this.MacAddressControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
