using System;
using System.Linq;
using System.Windows.Forms;
using DbCapClient;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// The information jobs (Help, About, Session details) on the real Form1, before a
    /// connection and from behind the licence check against the capture server stand-in.
    /// </summary>
    [Collection("Sequential")]
    public class InformationJobTests
    {
        static ToolStripItem Item(ClientHarness h, string name)
        {
            return h.Get<ToolStripItem>(name);
        }

        /// <summary>Answers AboutBox: records whether its "server database" line shows, then closes it.</summary>
        static Action<Form> ReadAbout(Action<bool> usedbase)
        {
            return f =>
            {
                Label label = f.Controls.OfType<Label>().Single(l => l.Text.Contains("database"));
                usedbase(label.Visible);
                f.DialogResult = DialogResult.OK;
            };
        }

        [Fact]
        public void Help_F1RunsTheHelpMenuWithoutAnyDialogUnderMono()
        {
            using (ClientHarness h = new ClientHarness())
            {
                int clicks = 0;
                ToolStripMenuItem help = h.Get<ToolStripMenuItem>("mnuHelp");
                help.Click += (s, e) => clicks++;
                Assert.Equal(Keys.F1, help.ShortcutKeys);

                // F1 reaches the menu item through the form's own ProcessCmdKey (ctrl-F handling first).
                Message msg = Message.Create(h.Form.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero);
                Assert.True((bool)h.Call("ProcessCmdKey", msg, Keys.F1));
                h.Pump(50);

                // HelpFile.GetHelp hands the .chm (absent here) to Help.ShowHelp, a no-op under Mono:
                // the job ends quietly, with the window still usable.
                Assert.Equal(1, clicks);
                Assert.Empty(h.Dialogs);
                Assert.False(h.Form.IsDisposed);
                Assert.True(SyriRia.HelpFile.GetHelp(h.Form, "3", "", "F1"));
            }
        }

        [Fact]
        public void About_BeforeConnectingShowsNoLicenceDetailsAndNoServerComponents()
        {
            using (ClientHarness h = new ClientHarness())
            {
                bool usedbase = false;
                h.Answer(ReadAbout(v => usedbase = v));
                h.Get<ToolStripButton>("tbbtnAbout").PerformClick();

                Assert.Single(h.Dialogs);
                ClientHarness.Dialog about = h.Dialogs[0];
                Assert.Equal(typeof(AboutBox), about.Type);
                // Nothing from the licence yet; OCR counts as licensed until a server says otherwise.
                Assert.EndsWith("License: company:\r\nOCR functionality is licensed.\r\nLine level functionality is not licensed.", about.Text);
                Assert.DoesNotContain("server components", about.Text);
                Assert.True(usedbase);
            }
        }

        [Fact]
        public void About_InALicensedSessionShowsTheLicenceProfileStateAndServerComponents()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                // What LicenceValidation hands a licensed session besides the two flags.
                h.Set("m_licensenumber", "L-1234");
                h.Set("m_companyname", "Example Ltd");

                bool usedbase = true;
                h.Answer(ReadAbout(v => usedbase = v));
                h.Call("mnuNtyAbout_Click", h.Form, EventArgs.Empty);

                Assert.Single(h.Dialogs);
                string text = h.Dialogs[0].Text;
                Assert.Contains("License:L-1234 company:Example Ltd", text);
                Assert.Contains("OCR functionality is licensed and enabled.", text);
                Assert.Contains("Line level functionality is licensed and enabled.", text);
                Assert.Contains("server components", text);
                Assert.Contains("DbCaptureServer", text);
                Assert.Contains("DbCapCommon", text);
                Assert.Equal(h.Get<bool>("m_usedbase"), usedbase);
            }
        }

        [Fact]
        public void ConnectionProperties_ShowsUserEnvironmentProfileAndServerPort()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);

                Item(h, "mnuhelpConnectionProperties").PerformClick();

                Assert.Single(h.Dialogs);
                Assert.Equal("Session Details", h.Dialogs[0].Caption);
                string[] lines = h.Dialogs[0].Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
                Assert.Equal(new[] { "User:-alice", "Environment:-" + h.Get<string>("m_runningEvn"), "Profile:-INVOICES", "Server:-" + h.Get<string>("m_server") + ":" + h.Server.Port }, lines);
                Assert.NotEqual("", h.Get<string>("m_runningEvn"));
            }
        }
    }
}
