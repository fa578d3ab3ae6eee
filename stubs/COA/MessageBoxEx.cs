// Stand-in for COA.Infrastructure.Common.MessageBoxEx, the outside library's message box helper:
// ShowErrorMessage shows a modal error box.
using System.Windows.Forms;

namespace COA.Infrastructure.Common.MessageBoxEx
{
	public static class MessageBoxEx
	{
		public static void ShowErrorMessage(string message, string caption)
		{
			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
