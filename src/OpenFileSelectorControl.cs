using System.Windows.Forms;

namespace PAlpha
{
	/// <summary>
	/// A file selector whose button opens an Open File dialog.
	/// </summary>
	public class OpenFileSelectorControl : FileSelectorControl
	{
		public OpenFileSelectorControl()
		{
			theDialog = new OpenFileDialog();
		}
	}
}
