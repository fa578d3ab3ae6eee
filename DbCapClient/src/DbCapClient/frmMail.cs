/*
 * Builds the mail form's controls, then restores the position, size and window state that its
 * FormClosing handler saves under the same registry key. The fallback values are the primary
 * screen's working-area size, and the fallback state is maximized.
 */
using System;
using System.Windows.Forms;


namespace DbCapClient
{
    public partial class frmMail : BaseForm
    {
        public frmMail()
        {
            InitializeComponent();

            int w = Screen.PrimaryScreen.WorkingArea.Width;
            int h = Screen.PrimaryScreen.WorkingArea.Height;

            // With a 1920-by-1080 working area at X 0 and Y 0, l = 960 - 960 = 0 and t = 540 - 540
            // = 0.
            int l = (Screen.PrimaryScreen.WorkingArea.Width - Screen.PrimaryScreen.WorkingArea.X) / 2 - w / 2;
            int t = (Screen.PrimaryScreen.WorkingArea.Height - Screen.PrimaryScreen.WorkingArea.Y) / 2 - h / 2;


            this.Left = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Left", l);
            this.Top = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Top", t);
            this.Width = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Width", w);
            this.Height = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "Height", h);
            FormWindowState state = (FormWindowState)QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MailForm", "State", (int)FormWindowState.Maximized);
            // Only a stored Maximized state is applied; any other stored state leaves the form in
            // its default window state.
            if (state == FormWindowState.Maximized)
            {
                this.WindowState = state;
            }
        }
    }
}
