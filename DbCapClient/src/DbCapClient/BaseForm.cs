using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Common base of the client's forms and dialogs.
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
        }
    }
}
