/*
 * Runs a startup license check through two native licensing libraries and, when needed, shows a
 * small dialog offering activation, purchase, or continue/cancel. Check is the entry point. It
 * preloads both DLLs, asks pp_eztrial1 for the key file's status, and maps each result code to
 * silent success, a demo notice through HandleDemo, or a failure dialog through HandleError. The
 * dialog's buttons lead to ActivateOnline or Buy, and failure paths end the process through Exit
 * instead of returning an error. The key file path and password are shared statics passed to every
 * licensing call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;

namespace PAlpha
{
	/// <summary>
	/// This program assumes the .dlls and the .ini file are in the same folder as the executable
	/// </summary>
	public class PPlusForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label theReasonLabel;
		private System.Windows.Forms.Button theActivateButton;
		private System.Windows.Forms.Button theCancelButton;
		private System.Windows.Forms.Button theBuyButton;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Built from the executable's folder, so the key file must sit beside the program. Every
		/// licensing call reads this same path.
		/// </summary>
		static string KeyFileName = Application.StartupPath + "/PAlpha.ini";
		static string KeyPassword = "KEY_FILE_PASSWORD";

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why a load failed.
		/// </summary>
		[DllImport("KERNEL32.dll", EntryPoint = "LoadLibrary", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
		static extern uint LoadLibrary(string name);


		/// <summary>
		/// The keylib32 entry points use cdecl and Ansi strings. pp_eztrial1 also returns a handle
		/// that pp_daysleft needs later.
		/// </summary>
		[DllImport("keylib32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern uint pp_eztrial1(string name, string password, out uint res, out uint handle);

		[DllImport("keylib32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern uint pp_eztrig1(uint hwnd, string name, string password, out uint res);

		[DllImport("keylib32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern uint pp_daysleft(uint handle, out uint daysleft);


		/// <summary>
		/// EntryPoint maps the native SK_ProcEZTrig1 export to the managed name ProcEZTrig1.
		/// </summary>
		[DllImport("SKCA32.dll", EntryPoint = "SK_ProcEZTrig1", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern uint ProcEZTrig1(uint hwnd, string name, string password, uint x, out uint res);

		/// <summary>
		/// The native side writes its message into the caller's buffer, so callers size it with
		/// EnsureCapacity before calling.
		/// </summary>
		[DllImport("SKCA32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern void SK_GetErrorStr(uint error, StringBuilder buffer);


		/// <summary>
		/// Environment.Exit ends the process at once with code 1, so statements after an Exit()
		/// call in the callers do not run.
		/// </summary>
		public static void Exit()
		{
			Environment.Exit(1);
		}

		public static void Check()
		{
			uint nRet, resval, hval;
			int errorval;
			string text;
			
			// Probing with LoadLibrary first turns a missing DLL into a message with its Win32
			// error code, rather than a failure at the first P/Invoke call.
			nRet = LoadLibrary("KeyLib32.dll");
			if (nRet == 0)
			{
				errorval = Marshal.GetLastWin32Error();
				text = string.Format("Could not load the KeyLib32.dll; errcode={0}", 
					errorval);
				MessageBox.Show(text, "Error");
				Exit();
			}

			nRet = LoadLibrary("SKCA32.dll");
			if (nRet == 0)
			{
				errorval = Marshal.GetLastWin32Error();
				text = string.Format("Could not load the SKCA32.dll; errcode={0}", 
					errorval);
				MessageBox.Show(text, "Error");
				Exit();
			}

			nRet = pp_eztrial1(KeyFileName, KeyPassword, out resval, out hval);
			switch (nRet)
			{
			case 0:
				// This causes execution to stop
				MessageBox.Show("The license key file " + KeyFileName + " not found", "Licensing error");
				Exit();
				break;
			case 1:
				// OK
				break;
			case 2:
				// A return of 1 means resval now holds the days left. For example, 12 gives "...
				// 12 days left.". Any other return falls back to the text without a count.
				if (pp_daysleft(hval, out resval) == 1)
					HandleDemo(string.Format("This is a tial version. {0} days left.", resval));
				else
					HandleDemo("This is a tial version.");
				break;
			case 3:
				HandleError("Soft/hardware binding check failed");
				break;
			case 4:
				HandleError("The demo version has expired");
				break;
			case 5:
				HandleError("Demo but clock has been turned back");
				break;
			case 6:
				HandleError("Valid product in Periodic expiration mode");
				break;
			case 7:
				HandleError("Floating Network License has been exceeded");
				break;
			default:
				HandleError("unknown failure");
				break;
			}
		}

		/// <summary>
		/// Sets the caption to "Continue" and ignores the dialog result, so closing the dialog lets
		/// startup go on.
		/// </summary>
		private static void HandleDemo(string text)
		{
			PPlusForm Dialog;

			Dialog = new PPlusForm();
			Dialog.Reason = text;
			Dialog.Fatal = false;
			Dialog.ShowDialog();
		}

		/// <summary>
		/// Fatal is not set, so the button keeps its "Cancel" caption. A Cancel result exits.
		/// Activate closes the dialog with OK, so Check returns normally.
		/// </summary>
		private static void HandleError(string text)
		{
			PPlusForm Dialog;

			Dialog = new PPlusForm();
			Dialog.Reason = "The license check failed: " + text;
			if (Dialog.ShowDialog() == DialogResult.Cancel)
				Exit();
		}

		private static void ActivateOnline()
		{
			uint nlicnum, nret;
			StringBuilder text;

			// The zero hwnd passes no owner window to the library.
			nret = ProcEZTrig1(0, KeyFileName, KeyPassword, 0, out nlicnum);
			if (nret == 1)
				return; // success
			if (nret == 22 || (nret == 0 && nlicnum == 0))
				Exit(); // user canceled or something failed
			// Every code of 100 or above gets the same generic message, with no library error
			// string.
			if (nret >= 100)
			{
				// bad license id in the INI file
				MessageBox.Show("The license check failed.", "License check");
				Exit();
			}
			switch (nret)
			{
			case 1:
				MessageBox.Show("Failed to connect to the online activation server. No network.", "License check");
				Exit();
				break;
			case 2:
				MessageBox.Show("Failed to connect to the online activation server. Unable to resolve the host name.", "License check");
				Exit();
				break;
			default:
				// Other codes are turned into readable text by SK_GetErrorStr, using a
				// 200-character buffer.
				text = new StringBuilder();
				text.EnsureCapacity(200);
				SK_GetErrorStr(nret, text);
				MessageBox.Show("License check failed: " + text.ToString(), "License check");
				Exit();
				break;
			}
		}

		private static void ActivateOffline()
		{
			uint nlicnum, nret;
			StringBuilder text;

			nret = pp_eztrig1(0, KeyFileName, KeyPassword, out nlicnum);
			text = new StringBuilder();
			text.EnsureCapacity(200);
			// This message box appears for every result code, including 1, before the switch runs.
			SK_GetErrorStr(nret, text);
			MessageBox.Show(text.ToString(), "License check");
			switch (nret)
			{
			case 0:
				if (nlicnum == 0)
					break; // not activated
				MessageBox.Show("License check error " + nlicnum.ToString(), "License check");
				break;
			case 1:
				return; // activated
			case 69:
				break; // not activated
			case 70:
				break; // not activated
			default:
				MessageBox.Show("License check error " + nret.ToString(), "License check");
				break;
			}
			// nonzero result code without successful activation
			Exit();
		}

		private static void Buy()
		{
			// Opens the purchase page in the default browser, then ends the program.
			Process.Start("http://secure.softwarekey.com/solo/products/b1_trigdetail.asp?T=3272&D=0&S=&Q=noalink");
			Exit();
		}

		public PPlusForm()
		{
			InitializeComponent();
		}

		public string Reason
		{
			get {return theReasonLabel.Text;}
			set {theReasonLabel.Text = value;}
		}

		/// <summary>
		/// Write-only. It changes only the caption of the cancel button; that button's DialogResult
		/// stays Cancel either way.
		/// </summary>
		public bool Fatal
		{
			set
			{
				if (value)
					theCancelButton.Text = "Cancel";
				else
					theCancelButton.Text = "Continue";
			}
		}

		/// <summary>
		/// Any exception from the native call ends the process. On success, Close runs, and the
		/// button's OK DialogResult is what ShowDialog returns.
		/// </summary>
		private void theActivateButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				ActivateOnline();
			}
			catch
			 {
				Exit();
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// The button's DialogResult is Cancel: HandleError then exits, while HandleDemo continues.
		/// </summary>
		private void theCancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void theBuyButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				Buy();
			}
			catch
			 {
				Exit();
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit dispose, not from a finalizer.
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
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof (PAlpha.PPlusForm));
			this.theReasonLabel = new System.Windows.Forms.Label();
			this.theActivateButton = new System.Windows.Forms.Button();
			this.theCancelButton = new System.Windows.Forms.Button();
			this.theBuyButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// theReasonLabel
			// 
			this.theReasonLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.theReasonLabel.Location = new System.Drawing.Point(1, 9);
			this.theReasonLabel.Name = "theReasonLabel";
			this.theReasonLabel.Size = new System.Drawing.Size(318, 25);
			this.theReasonLabel.TabIndex = 0;
			this.theReasonLabel.Text = "Reason here";
			this.theReasonLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// theActivateButton
			// 
			this.theActivateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.theActivateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.theActivateButton.Location = new System.Drawing.Point(2, 108);
			this.theActivateButton.Name = "theActivateButton";
			this.theActivateButton.Size = new System.Drawing.Size(102, 24);
			this.theActivateButton.TabIndex = 1;
			this.theActivateButton.Text = "Activate";
			this.theActivateButton.Click += new System.EventHandler(this.theActivateButton_Click);
			// 
			// theCancelButton
			// 
			this.theCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.theCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.theCancelButton.Location = new System.Drawing.Point(218, 108);
			this.theCancelButton.Name = "theCancelButton";
			this.theCancelButton.Size = new System.Drawing.Size(102, 24);
			this.theCancelButton.TabIndex = 3;
			this.theCancelButton.Text = "Cancel";
			this.theCancelButton.Click += new System.EventHandler(this.theCancelButton_Click);
			// 
			// theBuyButton
			// 
			this.theBuyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.theBuyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.theBuyButton.Location = new System.Drawing.Point(110, 108);
			this.theBuyButton.Name = "theBuyButton";
			this.theBuyButton.Size = new System.Drawing.Size(102, 24);
			this.theBuyButton.TabIndex = 4;
			this.theBuyButton.Text = "Buy Now Online";
			this.theBuyButton.Click += new System.EventHandler(this.theBuyButton_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(2, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(318, 65);
			this.label1.TabIndex = 5;
			this.label1.Text = "If you have bought the product, press \"Activate\" and fill in the License ID and the Password.\r\nIf you want to buy the product online, press the \"Buy Now Online\" button.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PPlusForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 135);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.theBuyButton);
			this.Controls.Add(this.theCancelButton);
			this.Controls.Add(this.theActivateButton);
			this.Controls.Add(this.theReasonLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(332, 162);
			this.MinimumSize = new System.Drawing.Size(332, 162);
			this.Name = "PPlusForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "License check";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
