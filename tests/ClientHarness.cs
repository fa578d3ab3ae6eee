using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DbCapClient;
using DbCapCommon;
using Microsoft.Win32;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// The capture server stand-in (stubs/DbCaptureServer), started as a child process on a free
    /// port (<see cref="Port"/>); Dispose (or the end of the test domain) stops it.
    /// </summary>
    public sealed class CaptureServer : IDisposable
    {
        public Process Process;
        public int Port;

        /// <param name="sample">A sample folder to load instead of the one the server ships.</param>
        public CaptureServer(string sample = null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs", "DbCaptureServer", "bin", "Debug", "DbCaptureServer.exe"));
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + (sample == null ? "" : " \"" + sample + "\""));
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.WorkingDirectory = Path.GetDirectoryName(exe);
            Process = Process.Start(psi);
            string line = Process.StandardOutput.ReadLine();
            Assert.True(line != null && line.Contains("listening"), "server did not start: " + line);
            // A test that does not dispose it still leaves no server behind when the test domain ends.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Dispose();
        }

        /// <summary>A session on this server through DbCapCommon's own connect.</summary>
        public object Connect(ref int version)
        {
            object session = null, filesession = null;
            string err = "";
            Assert.True(new wcfClientService().ConnectWcf("localhost", ref session, ref filesession, Port, ref version, ref err), err);
            return session;
        }

        /// <summary>A session signed in through the server's file logon.</summary>
        public object Logon(string user, string password, ref int version)
        {
            object session = Connect(ref version);
            string err = "";
            int sid = 0, perms = 0;
            Assert.True(ClientIf.TryFileLogon(session, user, password, ref sid, ref perms, ref err), err);
            return session;
        }

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                Process.Kill();
                Process.WaitForExit(5000);
            }
        }
    }

    /// <summary>
    /// The real client window (DbCapClient.Form1) against the stand-ins, for the tests of the client's jobs.
    /// <para>new ClientHarness(args) starts the capture server stand-in on a free port, points the DbLogin
    /// stand-in at a temp copy of its users file whose server line names that port (so FindServer gives it),
    /// builds Form1(args) (default: alice's -u/-p) and shows it. Then either
    /// <see cref="Start"/> runs the program's own start (timer1_Tick → OnFormShown, which ends at the licence
    /// refusal), or <see cref="OpenLicensedSession"/> takes the steps OnFormShown takes after the check, with
    /// what a licensed session holds set by the test, followed by the job's
    /// own handlers through <see cref="Call"/>, <see cref="Get{T}"/> and <see cref="Set"/>.</para>
    /// <para>Every modal dialog (MessageBox, ErrorAlert, the product's dialogs) shown meanwhile is recorded in
    /// <see cref="Dialogs"/> and answered from <see cref="Answers"/> (a DialogResult, or an Action&lt;Form&gt;
    /// that fills the dialog and clicks OK); with no answer queued a message box gets OK, a form Cancel.</para>
    /// <para>Dispose closes the form as the program exits, stops the server, restores HKCU Software\ElviRa
    /// and the users file setting, and leaves ClientIf.ConnectionFaulted false.</para>
    /// </summary>
    public sealed class ClientHarness : IDisposable
    {
        public const string User = "alice";
        public const string Password = "Capture#2026";

        /// <summary>A modal dialog as it was shown: its caption, its message (labels and text boxes) and its type.</summary>
        public sealed class Dialog
        {
            public string Caption;
            public string Text;
            public Type Type;
            public override string ToString() { return Type.Name + " \"" + Caption + "\": " + Text; }
        }

        public readonly CaptureServer Server;
        public readonly Form1 Form;
        /// <summary>The temp copy of the DbLogin users file the stand-in works on ($DBLCIF_USERS).</summary>
        public readonly string UsersFile;
        /// <summary>Every modal dialog answered so far, in order.</summary>
        public readonly List<Dialog> Dialogs = new List<Dialog>();
        /// <summary>Scripted answers, taken one per dialog: a DialogResult, or an Action&lt;Form&gt;.</summary>
        public readonly Queue<object> Answers = new Queue<object>();

        readonly string m_dir;
        readonly Timer m_dialogtimer;
        readonly HashSet<Form> m_answering = new HashSet<Form>();
        readonly List<Exception> m_answerfailures = new List<Exception>();
        readonly Dictionary<string, Dictionary<string, object>> m_registry;
        const string RegistryRoot = @"Software\ElviRa";

        /// <summary>
        /// Starts the server, prepares the users file and shows Form1(args); args default to
        /// -u/-p of <see cref="User"/>. Form1's own start is held back until <see cref="Start"/>.
        /// </summary>
        public ClientHarness(params string[] args)
        {
            if (args == null || args.Length == 0)
            {
                args = new[] { "-u" + User, "-p" + Password };
            }

            m_registry = ReadRegistry();
            m_dir = Path.Combine(Path.GetTempPath(), "dbcapclient_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            UsersFile = Path.Combine(m_dir, "dblcif_users.txt");
            // The server resolves DbLogin tokens through the same users file (and its sessions).
            Environment.SetEnvironmentVariable("DBLCIF_USERS", UsersFile);
            Server = new CaptureServer();
            try
            {
                string shipped = Path.Combine(Path.GetDirectoryName(typeof(DbLoginLib.Session).Assembly.Location), "dblcif_users.txt");
                File.WriteAllLines(UsersFile, File.ReadAllLines(shipped)
                    .Select(l => l.StartsWith("server|") ? string.Join("|", l.Split('|').Take(4)) + "|" + Server.Port : l));
                QuaneRo.RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "DbLogin", "1");

                m_dialogtimer = new Timer { Interval = 50 };
                m_dialogtimer.Tick += AnswerDialog;
                m_dialogtimer.Start();

                Form = new Form1(args);
                bool shown = false;
                // Form1_Shown starts timer1, whose tick runs OnFormShown; this handler runs after it and
                // holds the start back for Start or OpenLicensedSession.
                Form.Shown += (s, e) => { Get<Timer>("timer1").Enabled = false; shown = true; };
                Form.Show();
                for (int i = 0; i < 100 && !shown; i++)
                {
                    Pump(20);
                }
                Assert.True(shown, "Form1 was not shown");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>The program's own start, as timer1_Tick runs it (OnFormShown, then m_apploaded).</summary>
        public void Start()
        {
            Call("timer1_Tick", Get<Timer>("timer1"), EventArgs.Empty);
        }

        /// <summary>
        /// The steps OnFormShown takes up to and including the sign-in on the server, without the
        /// licence check: DbLogin sign-in and settings, FindServer, ConnectionProcess, DocumentData,
        /// GetVersion (when the connect gave none) and EngineInit; then what a licensed session holds
        /// (line level and OCR licensed and enabled, as LicenceValidation would set them from a granting
        /// server) and SetLogonToken, which takes the access level from the server. Fails the test at
        /// the first step that fails, naming the dialogs shown.
        /// </summary>
        public void ConnectBehindLicence(bool linelevel = true, bool ocr = true)
        {
            Step((bool)Call("DbLIAuthenticationProcess"), "DbLogin sign-in");
            Set("m_dbliversion", Get<DbLoginLib.Session>("m_dblilogon").Version);
            Call("DbLIGetSettings");
            int port = 0;
            string server = SyriRia.DbLoginIf.FindServer(Get<string>("m_runningEvn"), Get<string>("APPLICATION_NAME"), "capclient", ref port);
            Step(port == Server.Port, "FindServer gave port " + port);
            Step((bool)Call("ConnectionProcess", server, port.ToString()), "ConnectionProcess");
            EngineInitAsLicensed(linelevel, ocr);
            Step((bool)Call("SetLogonToken"), "SetLogonToken");
        }

        /// <summary>
        /// After the connect: DocumentData, GetVersion (when the connect gave none) and EngineInit;
        /// then what a licensed session holds.
        /// </summary>
        void EngineInitAsLicensed(bool linelevel, bool ocr)
        {
            Set("m_documentdata", new DocumentData(Get<int>("m_serverversion")));
            if (Get<int>("m_serverversion") == 0)
            {
                Step((bool)Call("GetVersion"), "GetVersion");
            }
            Step((bool)Call("EngineInit"), "EngineInit");
            Set("m_linelevellicensed", linelevel);
            Set("m_linelevelenabled", linelevel);
            Set("m_ocrlicensed", ocr);
            Set("m_ocrenabled", ocr);
        }

        /// <summary>
        /// The steps OnFormShown takes with DbLogin off (HKCU DbLogin "0"), up to the licence check:
        /// ConnectionProcess on the -o port (the server's, added to the switches), DocumentData,
        /// GetVersion (when the connect gave none) and EngineInit; then what a licensed session holds.
        /// The sign-in that InitializeSession runs after the check (AuthenticationProcess) is left to the test.
        /// </summary>
        public void ConnectBehindLicenceWithoutDbLogin(bool linelevel = true, bool ocr = true)
        {
            QuaneRo.RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "DbLogin", "0");
            Set("m_args", Get<string[]>("m_args").Concat(new[] { "-o" + Server.Port }).ToArray());
            Step((bool)Call("ConnectionProcess"), "ConnectionProcess");
            EngineInitAsLicensed(linelevel, ocr);
        }

        /// <summary>
        /// <see cref="ConnectBehindLicence"/>, then the rest of OnFormShown after the check: the profile
        /// (SelectProfileProcess with the given name, else -r or the stored one; must succeed), the -STATE
        /// switch, the stored selection mode, then (when openDocument) OpenDocument for -d or GotoNextDocument,
        /// whose result is returned, and the window caption and menus; where -d's document cannot be opened,
        /// the form closes.
        /// </summary>
        public bool OpenLicensedSession(string profile = null, bool openDocument = true, bool linelevel = true, bool ocr = true)
        {
            ConnectBehindLicence(linelevel, ocr);
            Set("m_parentname", Get<string>("m_cmd_arg_parentname"));
            if (!Get<bool>("m_oneshotmode"))
            {
                Step((bool)(profile == null ? Call("SelectProfileProcess") : Call("SelectProfileProcess", profile)), "SelectProfileProcess");
            }
            string state = Get<string>("m_cmd_arg_specifiedstate");
            if (state != null)
            {
                Set("m_specifiedcmddbcstate", state);
                Set("m_specifieddbcstate", state);
            }
            Type modetype = typeof(Form1).Assembly.GetTypes().First(t => t.Name == "SelectionModeEnum");
            Call("SetImageSelectionMode", Enum.ToObject(modetype, QuaneRo.RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "SelectionMode", 0)));
            if (!openDocument)
            {
                return false;
            }
            bool opened = Get<bool>("m_oneshotmode") ? (bool)Call("OpenDocument", Get<string>("m_cmd_arg_docid")) : (bool)Call("GotoNextDocument");
            if (!opened && Get<bool>("m_oneshotmode"))
            {
                // The document given could not be opened: the display is cleared and the form closes.
                Call("SetClosedDocumentDisplay");
                Form.Close();
            }
            if (opened)
            {
                Call("SetWindowsCaption");
                Call("EnableChangePassword");
                Call("DisplayRowIndexMenu");
                Call("DisplayLineFilterBar");
            }
            return opened;
        }

        /// <summary>
        /// Calls Form1's method (any access) with these arguments, choosing the overload by count and
        /// type; ref/out values are written back into args. Dialogs it shows are answered meanwhile.
        /// </summary>
        public object Call(string name, params object[] args)
        {
            args = args ?? new object[] { null };
            MethodInfo method = typeof(Form1).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == name && Fits(m.GetParameters(), args))
                .OrderBy(m => m.DeclaringType == typeof(Form1) ? 0 : 1)
                .FirstOrDefault();
            Assert.True(method != null, "Form1 has no method " + name + " taking these arguments");
            object result;
            try
            {
                result = method.Invoke(method.IsStatic ? null : Form, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            ThrowAnswerFailure();
            return result;
        }

        /// <summary>Reads a field or property of Form1 (any access, also inherited ones).</summary>
        public T Get<T>(string name)
        {
            for (Type t = typeof(Form1); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return (T)field.GetValue(field.IsStatic ? null : Form);
                }
                PropertyInfo property = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return (T)property.GetValue(Form, null);
                }
            }
            throw new MissingMemberException("Form1", name);
        }

        /// <summary>Writes a field or property of Form1 (any access, also inherited ones).</summary>
        public void Set(string name, object value)
        {
            for (Type t = typeof(Form1); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(field.IsStatic ? null : Form, value);
                    return;
                }
                PropertyInfo property = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    property.SetValue(Form, value, null);
                    return;
                }
            }
            throw new MissingMemberException("Form1", name);
        }

        /// <summary>Queues answers for the next dialogs (each a DialogResult or an Action&lt;Form&gt;).</summary>
        public void Answer(params object[] answers)
        {
            foreach (object answer in answers)
            {
                Assert.True(answer is DialogResult || answer is Action<Form>, "an answer is a DialogResult or an Action<Form>");
                Answers.Enqueue(answer);
            }
        }

        /// <summary>Answers the next message box a scripted answer opens with this result, and records it.</summary>
        public void AnswerNestedMessage(DialogResult result = DialogResult.OK)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && f.GetType().Name.Contains("MessageBox"));
                if (box == null)
                    return;
                timer.Dispose();
                Dialogs.Add(new Dialog { Caption = box.Text, Type = box.GetType() });
                box.DialogResult = result;
            };
            timer.Start();
        }

        /// <summary>True when a dialog was shown whose caption or text contains this.</summary>
        public bool Saw(string text)
        {
            return Dialogs.Any(d => (d.Caption ?? "").Contains(text) || (d.Text ?? "").Contains(text));
        }

        /// <summary>The recorded dialogs as one string, for assertion messages.</summary>
        public string DialogLog
        {
            get { return string.Join(" | ", Dialogs.Select(d => d.ToString())); }
        }

        /// <summary>Pumps the message loop for about this long (at least once), answering dialogs.</summary>
        public void Pump(int milliseconds = 100)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            while (watch.ElapsedMilliseconds < milliseconds);
            ThrowAnswerFailure();
        }

        public void Dispose()
        {
            try
            {
                if (Form != null && !Form.IsDisposed)
                {
                    // As the program exits: FormClosing saves the layout and closes the server and DbLogin sessions.
                    Call("ExitApplication");
                    Pump(20);
                    if (!Form.IsDisposed)
                    {
                        Form.Dispose();
                    }
                }
            }
            finally
            {
                if (m_dialogtimer != null)
                {
                    m_dialogtimer.Dispose();
                }
                Server.Dispose();
                ClientIf.ConnectionFaulted = false;
                Environment.SetEnvironmentVariable("DBLCIF_USERS", null);
                if (m_dir != null && Directory.Exists(m_dir))
                {
                    Directory.Delete(m_dir, true);
                }
                RestoreRegistry(m_registry);
            }
        }

        void Step(bool success, string step)
        {
            Assert.True(success, step + " failed; dialogs: " + DialogLog);
        }

        static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (type.IsByRef)
                {
                    type = type.GetElementType();
                }
                if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Timer tick: answers the topmost modal dialog (other than ones being answered, so a dialog
        /// an answer opens is answered too) and records it.
        /// </summary>
        void AnswerDialog(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>()
                .LastOrDefault(f => f != Form && f.Modal && f.Visible && !f.IsDisposed && !m_answering.Contains(f));
            if (dialog == null)
            {
                return;
            }
            Dialogs.Add(new Dialog { Caption = dialog.Text, Text = DialogText(dialog), Type = dialog.GetType() });
            object answer = Answers.Count > 0 ? Answers.Dequeue() : null;
            m_answering.Add(dialog);
            try
            {
                Action<Form> fill = answer as Action<Form>;
                if (fill != null)
                {
                    fill(dialog);
                }
                else
                {
                    dialog.DialogResult = answer is DialogResult ? (DialogResult)answer : MessageText(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                m_answerfailures.Add(ex);
                dialog.DialogResult = DialogResult.Cancel;
            }
            finally
            {
                m_answering.Remove(dialog);
            }
        }

        void ThrowAnswerFailure()
        {
            if (m_answerfailures.Count > 0)
            {
                Exception ex = m_answerfailures[0];
                m_answerfailures.Clear();
                throw new InvalidOperationException("answering a dialog failed: " + ex.Message, ex);
            }
        }

        /// <summary>Mono's MessageBox is a form keeping its text in msgbox_text; null for other forms.</summary>
        static string MessageText(Form dialog)
        {
            FieldInfo field = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? null : (string)field.GetValue(dialog);
        }

        static string DialogText(Form dialog)
        {
            string text = MessageText(dialog);
            if (text != null)
            {
                return text;
            }
            List<string> texts = new List<string>();
            Stack<Control> controls = new Stack<Control>(dialog.Controls.Cast<Control>().Reverse());
            while (controls.Count > 0)
            {
                Control control = controls.Pop();
                if ((control is Label || control is TextBoxBase) && !string.IsNullOrEmpty(control.Text))
                {
                    texts.Add(control.Text);
                }
                foreach (Control child in control.Controls.Cast<Control>().Reverse())
                {
                    controls.Push(child);
                }
            }
            return string.Join("\n", texts);
        }

        /// <summary>Every value under HKCU\Software\ElviRa, by key path.</summary>
        static Dictionary<string, Dictionary<string, object>> ReadRegistry()
        {
            Dictionary<string, Dictionary<string, object>> values = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(RegistryRoot))
            {
                if (root != null)
                {
                    ReadKey(root, RegistryRoot, values);
                }
            }
            return values;
        }

        static void ReadKey(RegistryKey key, string path, Dictionary<string, Dictionary<string, object>> values)
        {
            values[path] = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n), StringComparer.OrdinalIgnoreCase);
            foreach (string name in key.GetSubKeyNames())
            {
                using (RegistryKey sub = key.OpenSubKey(name))
                {
                    ReadKey(sub, path + "\\" + name, values);
                }
            }
        }

        /// <summary>Puts HKCU\Software\ElviRa back as it was read: added keys and values go, changed ones get their old value.</summary>
        static void RestoreRegistry(Dictionary<string, Dictionary<string, object>> before)
        {
            foreach (KeyValuePair<string, Dictionary<string, object>> now in ReadRegistry())
            {
                Dictionary<string, object> old;
                if (!before.TryGetValue(now.Key, out old))
                {
                    Registry.CurrentUser.DeleteSubKeyTree(now.Key, false);
                    continue;
                }
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(now.Key, true))
                {
                    if (key == null)
                    {
                        continue;
                    }
                    foreach (string name in now.Value.Keys.Where(n => !old.ContainsKey(n)))
                    {
                        key.DeleteValue(name, false);
                    }
                    foreach (KeyValuePair<string, object> value in old.Where(v => !Equals(v.Value, now.Value.ContainsKey(v.Key) ? now.Value[v.Key] : null)))
                    {
                        key.SetValue(value.Key, value.Value);
                    }
                }
            }
            foreach (KeyValuePair<string, Dictionary<string, object>> old in before.Where(k => Registry.CurrentUser.OpenSubKey(k.Key) == null))
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(old.Key))
                {
                    foreach (KeyValuePair<string, object> value in old.Value)
                    {
                        key.SetValue(value.Key, value.Value);
                    }
                }
            }
        }
    }
}
