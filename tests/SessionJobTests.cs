using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DbCapClient;
using DbCapCommon;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// The session jobs through Form1's own handlers (file logon, quit, change environment,
    /// change user, change language, change password, current status), against the
    /// capture server and DbLogin stand-ins; the document jobs from behind the licence check.
    /// </summary>
    [Collection("Sequential")]
    public class SessionJobTests
    {
        const string Settings = @"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings";

        public SessionJobTests()
        {
            // As Program.Main does before it builds Form1: the styling puts the logo setting the sign-in dialog reads.
            SyriRia.V1Styling.ApplyStyling("DbCapClient.Properties.skin", false);
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Answer for the sign-in dialog (LoginForm): types the user and password and clicks OK.</summary>
        static Action<Form> SignIn(string user, string password)
        {
            return f =>
            {
                Find<Control>(f, "txtUsername").Text = user;
                Find<Control>(f, "txtPassword").Text = password;
                Find<Button>(f, "btnOK").PerformClick();
            };
        }

        /// <summary>The server's view of a document (DocumentActionTests.ServerDoc), or null when it cannot be opened.</summary>
        static string[] ServerDoc(ClientHarness h, int docid)
        {
            string holdmsg, err;
            return DocumentActionTests.ServerDoc(h, docid, out holdmsg, out err);
        }

        // The DbLogin token: the server resolves it through DbLogin to the signed-in user and gives
        // that user's level (alice: 5, every right); a token DbLogin no longer knows is refused.
        [Fact]
        public void LogonToken_GivesTheSignedInUsersLevelAndAnUnknownTokenIsRefused()
        {
            using (ClientHarness h = new ClientHarness())
            {
                h.ConnectBehindLicence();
                Assert.Equal(1, h.Get<AccessLevel>("m_accesslevel").PermissionCatagory());

                File.Delete(Path.Combine(Path.GetDirectoryName(h.UsersFile), "dblcif_sessions.txt"));
                Assert.False((bool)h.Call("SetLogonToken"));
                Assert.True(h.Saw("DbLogin does not know the logon token"), h.DialogLog);
            }
        }

        // With DbLogin off, InitializeSession signs in through the server's file logon; with no
        // -p the sign-in dialog asks, a wrong password asks again, and the name is kept for next time.
        [Fact]
        public void FileLogon_SignsInThroughTheDialogAndOpensTheQueue()
        {
            using (ClientHarness h = new ClientHarness("-ubob"))
            {
                h.ConnectBehindLicenceWithoutDbLogin();
                h.Answer(SignIn("bob", "Wrong#2026"), DialogResult.OK, SignIn("bob", "Bob#Pass2026"));

                Assert.NotEqual(0, (int)h.Call("AuthenticationProcess"));

                Assert.Equal(3, h.Dialogs.Count);
                Assert.Equal("DbLoginLib.LoginForm", h.Dialogs[0].Type.FullName);
                Assert.Contains("authentication failed", h.Dialogs[1].Text);
                Assert.Equal(1645, h.Get<int>("m_permissions"));
                Assert.Equal("bob", QuaneRo.RegEdit.GetSetting(Settings, "username", ""));
                Assert.False(h.Get<bool>("m_dbliauthenticated"));
                // The file-logon session works the queue (profile through wcfFileSelectProfile).
                Assert.True((bool)h.Call("SelectProfileProcess", "INVOICES"), h.DialogLog);
                Assert.True((bool)h.Call("GotoNextDocument"), h.DialogLog);
                Assert.Equal("1001", h.Get<string>("m_docid"));
            }
        }

        // File > Exit pushes the grid's values, closes the document and the session on the
        // server, ends the DbLogin session and closes the window.
        [Fact]
        public void Exit_SavesAndReleasesTheDocumentAndEndsTheSessions()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Assert.Null(ServerDoc(h, 1001));
                Infragistics.Win.UltraWinGrid.UltraGrid grid = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridTags");
                grid.Rows[h.Get<TagKeys>("m_tagkeys").FindTagKey("InvoiceNo").RowIndex].Cells[(int)h.Call("CellValueIndex")].Value = "INV-7777";

                h.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();
                h.Pump(20);

                Assert.True(h.Form.IsDisposed);
                Assert.Empty(h.Dialogs);
                string[] doc = ServerDoc(h, 1001);
                Assert.True(doc != null, "1001 is still locked");
                Assert.Contains("INV-7777", doc);
                Assert.False(h.Get<DbLoginLib.Session>("m_dblilogon").m_loggedon);
            }
        }

        // The chosen environment's settings are read, the open document is closed and the client
        // reconnects to the environment's server, which meets the licence check again. The dialog
        // lists the environments holding a node for the program's product name, so the client runs
        // in a domain started from an exe that carries DbCapClient.exe's own.
        [Fact]
        public void ChangeEnvironment_TakesTheEnvironmentsSettingsAndReconnects()
        {
            RunAsClient(ChangeEnvironmentAsClient);
        }

        static void ChangeEnvironmentAsClient()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Assert.Equal("1,10", h.Get<string>("m_csvstatesallowed"));
                string listed = "";
                h.Answer(new Action<Form>(f =>
                {
                    Infragistics.Win.UltraWinEditors.UltraComboEditor combo = (Infragistics.Win.UltraWinEditors.UltraComboEditor)Find<Control>(f, "cbEnvironment");
                    listed = string.Join(",", combo.Items.Cast<Infragistics.Win.ValueListItem>().Select(i => i.DataValue));
                    combo.Value = "TEST";
                    // OK runs the reconnect while the dialog is open: its licence refusal is answered here.
                    h.AnswerNestedMessage();
                    Find<Button>(f, "btnOK").PerformClick();
                }));

                h.Call("mnuChangeEnvironment_Click", null, EventArgs.Empty);

                Assert.Equal("DbLoginLib.frmChangeEnvironment", h.Dialogs[0].Type.FullName);
                Assert.Equal("PROD,TEST", listed);
                Assert.Equal("TEST", h.Get<string>("m_runningEvn"));
                Assert.Equal("TEST", h.Get<ToolStripStatusLabel>("sblblCurEnv").Text);
                Assert.Equal("1", h.Get<string>("m_csvstatesallowed"));
                Assert.NotNull(ServerDoc(h, 1001));
                Assert.Equal("License", h.Dialogs.Last().Caption);
                Assert.Null(h.Get<object>("m_remotedocument"));
            }
        }

        // Another user signing in takes over: the user's settings are read, the document is
        // closed and the client reconnects, meeting the licence check again.
        [Fact]
        public void ChangeUser_AnotherUserTakesOverAndReconnects()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                h.Answer(SignIn("bob", "Bob#Pass2026"));

                h.Call("mnuChangeUser_Click", null, EventArgs.Empty);

                Assert.Equal("DbLoginLib.LoginForm", h.Dialogs[0].Type.FullName);
                Assert.Equal("bob", h.Get<string>("m_username"));
                Assert.Equal("bob", h.Get<DbLoginLib.Session>("m_dblilogon").GetUserName());
                Assert.Equal("1", h.Get<string>("m_csvstatesallowed"));
                Assert.NotNull(ServerDoc(h, 1001));
                Assert.Equal("License", h.Dialogs.Last().Caption);
                Assert.Null(h.Get<object>("m_remotedocument"));
                Assert.False(h.Form.IsDisposed);
            }
        }

        // Change user, a mistake: a wrong password is refused and asked again; cancelling then keeps the
        // current user and the open document.
        [Fact]
        public void ChangeUser_WrongPasswordThenCancelKeepsTheSession()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                h.Answer(SignIn("bob", "Wrong#2026"), DialogResult.OK, DialogResult.Cancel);

                h.Call("mnuChangeUser_Click", null, EventArgs.Empty);

                Assert.Equal(3, h.Dialogs.Count);
                Assert.Equal("DbLogin", h.Dialogs[1].Caption);
                Assert.Equal("alice", h.Get<string>("m_username"));
                Assert.Equal("alice", h.Get<DbLoginLib.Session>("m_dblilogon").GetUserName());
                Assert.Equal("1001", h.Get<string>("m_docid"));
                Assert.NotNull(h.Get<object>("m_remotedocument"));
                Assert.Null(ServerDoc(h, 1001));
                Assert.False(h.Form.IsDisposed);
            }
        }

        // The chosen language becomes the program's culture and the open document's grids are
        // built again.
        [Fact]
        public void ChangeLanguage_AppliesTheChoiceToTheProgram()
        {
            CultureInfo uiculture = Thread.CurrentThread.CurrentUICulture;
            // The language names come from DbLoginLib's satellite, which the client finds beside its
            // exe; under the runner it is handed over from beside the library.
            DbLoginLib.MessageStrings.Instance.SetResource(new System.Resources.ResourceManager("DbLoginLib.Message.en-US",
                System.Reflection.Assembly.LoadFile(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DbLoginLib.Session).Assembly.Location), "en-US", "DbLoginLib.resources.dll"))));
            try
            {
                using (ClientHarness h = new ClientHarness())
                {
                    Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                    Assert.Equal("en-US", h.Get<string>("m_runningLanguage"));
                    h.Answer(new Action<Form>(f =>
                    {
((Infragistics.Win.UltraWinEditors.UltraComboEditor)Find<Control>(f, "cbLanguage")).Value = "de-DE";
                        Find<Button>(f, "btnOK").PerformClick();
                    }));

                    h.Call("mnuChangeLanguage_Click", null, EventArgs.Empty);

                    Assert.True(h.Dialogs.Count == 1, h.DialogLog);
                    Assert.Equal("DbLoginLib.frmChangeLanguage", h.Dialogs[0].Type.FullName);
                    Assert.Equal("de-DE", h.Get<string>("m_runningLanguage"));
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.True(h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridTags").Rows.Count > 0);
                    Assert.Contains("1001", h.Form.Text);
                }
            }
            finally
            {
                DbLoginLib.MessageStrings.Instance.SetResource(null);
                Thread.CurrentThread.CurrentUICulture = uiculture;
                COA.Globalization.MessageFactory.Instance.ApplyCulture(uiculture);
                COA.Globalization.UIFactory.Instance.ApplyCulture(uiculture);
            }
        }

        // Change Password (its menu items stay hidden as the code has them) gives the signed-in
        // user a new DbLogin password. The dialog shows the entry assembly's icon, so the client
        // runs in a domain started from an exe.
        [Fact]
        public void ChangePassword_TheNewPasswordSignsInAndTheOldOneNoLonger()
        {
            RunAsClient(ChangePasswordAsClient);
        }

        /// <summary>Runs body as the client program (LoginLibraryTests.RunAsClient) from a temp folder.</summary>
        static void RunAsClient(CrossAppDomainDelegate body)
        {
            string dir = Path.Combine(Path.GetTempPath(), "dbcapclient_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                LoginLibraryTests.RunAsClient(dir, body);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static void ChangePasswordAsClient()
        {
            SyriRia.V1Styling.ApplyStyling("DbCapClient.Properties.skin", false);
            using (ClientHarness h = new ClientHarness())
            {
                h.ConnectBehindLicence();
                h.Answer(new Action<Form>(f =>
                {
                    Find<Control>(f, "tbxOldPassword").Text = ClientHarness.Password;
                    Find<Control>(f, "tbxPassword").Text = "Changed#2027";
                    Find<Control>(f, "tbxConfirm").Text = "Changed#2027";
                    Find<Button>(f, "btnOK").PerformClick();
                }));

                h.Call("mnuChangePassword_Click", null, EventArgs.Empty);

                Assert.Equal("DbLoginLib.frmChangePassword", h.Dialogs.Single().Type.FullName);
                DbLoginLib.Session session = new DbLoginLib.Session();
                string err = "";
                Assert.True(session.Connect("localhost", "32000", 514u, 257u, ref err), err);
                Assert.False(session.GrantSession(ClientHarness.User, ClientHarness.Password, "", true, ref err));
                Assert.True(session.GrantSession(ClientHarness.User, "Changed#2027", "", true, ref err), err);
                session.EndSession();
            }
        }

        // Current Status shows the user, the environments and the languages.
        [Fact]
        public void CurrentStatus_ShowsTheSignedInUsersState()
        {
            using (ClientHarness h = new ClientHarness())
            {
                h.ConnectBehindLicence();

                h.Call("tbmnuCurrentStatus_Click", null, EventArgs.Empty);

                ClientHarness.Dialog status = h.Dialogs.Single();
                Assert.Equal("DbLoginLib.frmCurrentStatus", status.Type.FullName);
                Assert.Contains("alice\nCurrent environment\nPROD\nDefault environment\nPROD\nCurrent language\nen-US", status.Text);
            }
        }
    }
}
