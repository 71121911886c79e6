using System;
using System.Windows.Forms;

namespace PAlpha
{
	/// <summary>
	/// The program's start.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// The licence check comes first; the main window opens only when it returns.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			PPlusForm.Check();
			Application.Run(new MainForm());
		}
	}
}
