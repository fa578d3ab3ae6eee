using System;
using System.IO;
using System.Windows.Forms;
using DbCapCommon;
using Microsoft.Win32;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// Single-instance mode (hand-over to the running copy; hidden, tray and parent app), run
    /// from behind the licence check on the real Form1 started with -sid, as a parent application
    /// starts it. A sender's PostMessage cannot reach another process here (stubs/user32), so the
    /// WM_APP message it posts is delivered to the running copy's window inside this process.
    /// </summary>
    [Collection("Sequential")]
    public class SingleInstanceTests
    {
        const string Sid = "5EC0DE5E55105EC0DE5E55105EC0DE01";

        /// <summary>A copy started as its parent application starts it: -sid of alice's DbLogin session.</summary>
        static ClientHarness StartSingleInstance(string parentapp = null)
        {
            ClientHarness h = new ClientHarness("-u" + ClientHarness.User, "-p" + ClientHarness.Password, "-sid" + Sid, "-app" + parentapp);
            // The parent application's DbLogin session, which the SID logs on to.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(h.UsersFile), "dblcif_sessions.txt"), Sid + "|" + ClientHarness.User + "\n");
            h.Form.WMMSG = SessionHandler.RegisterWindowMessage("DbCapture Client");
            Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
            h.Set("m_apploaded", true);
            return h;
        }

        static string InstanceKey
        {
            get { return SessionHandler.Reg_Instanceroot + SessionHandler.GetSessionRegistryAlias(); }
        }

        static bool KeyExists(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(name))
            {
                return key != null;
            }
        }

        /// <summary>WM_APP as the sender posts it: the registered message in wParam, the session id in lParam.</summary>
        static void DeliverWmApp(ClientHarness h, uint wparam, uint lparam)
        {
            Message m = Message.Create(h.Form.Handle, (int)SessionHandler.WindowsMessages.WM_APP, new IntPtr(wparam), new IntPtr(lparam));
            object[] args = { m };
            h.Call("WndProc", args);
        }

        [Fact]
        public void SecondLaunch_HandsItsProfileOverToTheRunningCopy()
        {
            using (ClientHarness h = StartSingleInstance())
            {
                Assert.Equal("1001", h.Get<string>("m_docid"));
                h.Form.Visible = false;

                // The second launch's half of Program.Main (-sid, -rORDERS): its switches under a message id, then WM_APP.
                SessionHandler.SaveSessionToRegistry("2096789", null, null, null, null, Sid, null, "ORDERS", null, null, null);
                DeliverWmApp(h, h.Form.WMMSG, 2096789);
                Assert.False(KeyExists(InstanceKey + "\\2096789"));
                Assert.True(h.Form.Visible);

                // timer2 runs the Dispatcher: same session, so no new sign-in or connect (nor licence
                // check); 1001 is closed, ORDERS selected and its first document opened.
                for (int i = 0; i < 50 && h.Get<string>("m_docid") != "1005"; i++)
                {
                    h.Pump(20);
                }
                Assert.Equal("1005", h.Get<string>("m_docid"));
                Assert.Equal("ORDERS", h.Get<string>("m_profilename"));
                Assert.Empty(h.Dialogs);
            }
        }

        [Fact]
        public void WmAppWithAForeignWParam_IsIgnored()
        {
            using (ClientHarness h = StartSingleInstance())
            {
                SessionHandler.SaveSessionToRegistry("4711", null, null, null, null, Sid, null, "ORDERS", null, null, null);
                DeliverWmApp(h, h.Form.WMMSG + 1, 4711);
                h.Pump(300);

                Assert.NotEqual("ORDERS", h.Get<string>("m_dsparg_profilename"));
                Assert.False(h.Get<Timer>("timer2").Enabled);
                Assert.Equal("1001", h.Get<string>("m_docid"));
            }
        }

        [Fact]
        public void ClosingOnlyHides_TrayExitEndsTheProgram()
        {
            using (ClientHarness h = StartSingleInstance())
            {
                Assert.True(h.Get<NotifyIcon>("notifyIcon1").Visible);
                Assert.True(KeyExists(InstanceKey));

                h.Form.Close();
                h.Pump(20);
                Assert.False(h.Form.IsDisposed);
                Assert.False(h.Form.Visible);
                Assert.Null(h.Get<object>("m_remotedocument"));
                Assert.True(h.Get<Timer>("tmCloseAllowed").Enabled);

                h.Call("mnuNtyExit_Click", null, EventArgs.Empty);
                h.Pump(20);
                Assert.True(h.Form.IsDisposed);
                Assert.False(KeyExists(InstanceKey));
            }
        }

        [Fact]
        public void ParentAppMode_ExitsOnceTheParentIsGone()
        {
            using (ClientHarness h = StartSingleInstance("dbcparentapp"))
            {
                // The parent application: a process under a name of its own.
                string parent = Path.Combine(Path.GetDirectoryName(h.UsersFile), "dbcparentapp");
                File.Copy("/bin/sleep", parent);
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(parent, "60") { UseShellExecute = false });
                h.Form.Close();

                h.Call("tmCloseAllowed_Tick", null, EventArgs.Empty);
                Assert.False(h.Form.IsDisposed);

                process.Kill();
                process.WaitForExit();
                h.Call("tmCloseAllowed_Tick", null, EventArgs.Empty);
                h.Pump(20);
                Assert.True(h.Form.IsDisposed);
            }
        }
    }
}
