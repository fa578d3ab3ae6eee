/*
 * Drives DbLoginLib's Session, frmChangePassword and frmChangeLanguage against a users file copied
 * into a per-test temp folder. The DBLCIF_USERS environment variable points the library at that
 * copy, so password and language changes never reach the shipped file. The constructor sets this
 * up and Dispose undoes it: it ends the singleton session, clears the message resource, clears the
 * variable, deletes the folder and puts back the thread cultures. The dialogs' private controls
 * and handlers are reached by reflection. The password test runs inside a separate AppDomain whose
 * entry assembly is generated to carry the client's product name.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using DbLoginLib;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// Sign-in, password, environment and language through DbLoginLib.Session and the DbLogin
    /// dialogs, against the DbLCIF stand-in working on a copy of its users file.
    /// </summary>
    [Collection("Sequential")]
    public class LoginLibraryTests : IDisposable
    {
        readonly string m_dir;
        /// <summary>
        /// The thread cultures are captured at construction so Dispose can restore them whatever a
        /// test changes.
        /// </summary>
        readonly CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;
        readonly CultureInfo m_uiculture = Thread.CurrentThread.CurrentUICulture;

        public LoginLibraryTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "dblcif_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(Session).Assembly.Location), "dblcif_users.txt");
            File.Copy(shipped, Path.Combine(m_dir, "dblcif_users.txt"));
            // The variable points the login library at the copy, so each test starts from the
            // shipped users and its changes are discarded with the folder.
            Environment.SetEnvironmentVariable("DBLCIF_USERS", Path.Combine(m_dir, "dblcif_users.txt"));
        }

        public void Dispose()
        {
            // The session is ended through Session.Instance(), so a sign-in left over from a test
            // does not carry into the next.
            Session.Instance().EndSession();
            MessageStrings.Instance.SetResource(null);
            Environment.SetEnvironmentVariable("DBLCIF_USERS", null);
            Directory.Delete(m_dir, true);
            Thread.CurrentThread.CurrentCulture = m_culture;
            Thread.CurrentThread.CurrentUICulture = m_uiculture;
        }

        static Session Connect()
        {
            Session session = new Session();
            string msg = "";
            // The connect message becomes the assertion text if the connection fails.
            Assert.True(session.Connect("localhost", "32000", 514u, 257u, ref msg), msg);
            return session;
        }

        static bool SignIn(Session session, string user, string password, ref string err)
        {
            return session.GrantSession(user, password, "", true, ref err);
        }

        static T Field<T>(object o, string name)
        {
            // Reads a private instance field by name. A wrong name makes GetField return null, and
            // GetValue then throws NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static object Call(object o, string name, params object[] args)
        {
            // Invokes a private instance method. Exceptions from the method arrive wrapped in
            // TargetInvocationException.
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>
        /// Runs body in a domain whose entry assembly carries the product name DbCapClient.exe
        /// carries (none where it has none), as the dialogs read the product name and the entry
        /// assembly's icon.
        /// </summary>
        internal static void RunAsClient(string dir, CrossAppDomainDelegate body)
        {
            string exe = Path.Combine(dir, "ClientHost.exe");
            // Save access writes the generated assembly to dir as a real file that the new domain
            // can run.
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ClientHost"), AssemblyBuilderAccess.Save, dir);
            // The product attribute is copied only if the client assembly has one; otherwise the
            // loop adds nothing and the host carries no product name.
            foreach (AssemblyProductAttribute product in typeof(DbCapClient.Form1).Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false))
            {
                ab.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyProductAttribute).GetConstructor(new[] { typeof(string) }), new object[] { product.Product }));
            }
            TypeBuilder tb = ab.DefineDynamicModule("ClientHost", "ClientHost.exe").DefineType("Host", TypeAttributes.Public);
            MethodBuilder main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new[] { typeof(string[]) });
            // Main only returns; running it just makes the assembly the domain's entry assembly.
            main.GetILGenerator().Emit(OpCodes.Ret);
            tb.CreateType();
            // The entry point is set before Save so the saved file is an executable.
            ab.SetEntryPoint(main);
            ab.Save("ClientHost.exe");

            // The new domain reuses the current setup so it can resolve the test and library
            // assemblies.
            AppDomain domain = AppDomain.CreateDomain("client", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // ExecuteAssembly makes the generated exe the domain's entry assembly, which is
                // what the dialogs see when they read the product name and icon.
                domain.ExecuteAssembly(exe);
                // ClientCall is serialized into the other domain. The body runs there, and any
                // exception stays there as text.
                domain.DoCallBack(new ClientCall { Body = body }.Run);
                // A failure is read back as stored text and turned into a failed assertion here.
                Assert.True(domain.GetData("failure") == null, (string)domain.GetData("failure"));
            }
            finally
            {
                // The domain is unloaded even when the body fails, so each call starts clean.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Hands a failure in the client domain back as text.</summary>
        [Serializable]
        class ClientCall
        {
            public CrossAppDomainDelegate Body;
            public void Run()
            {
                try
                {
                    Body();
                }
                catch (Exception ex)
                {
                    AppDomain.CurrentDomain.SetData("failure", ex.ToString());
                }
            }
        }

        [Fact]
        public void ChangePassword_KeepsTheRulesAndTheNewPasswordSignsIn()
        {
            // The generated host exe is written into this test's temp folder and deleted with it.
            RunAsClient(m_dir, ChangePasswordAsClient);
        }

        static void ChangePasswordAsClient()
        {
            Session session = Connect();
            string err = "";
            Assert.True(SignIn(session, "alice", "Capture#2026", ref err), err);
            frmChangePassword form = new frmChangePassword(new Hashtable { { "UserName", "alice" }, { "CurrLanguage", "" } });
            // Fills the old, new and confirm boxes, with confirm equal to the new password, and
            // runs the dialog's private ValidateInput, which returns whether the change went
            // through.
            Func<string, string, bool> change = (oldpw, newpw) =>
            {
                Field<Control>(form, "tbxOldPassword").Text = oldpw;
                Field<Control>(form, "tbxPassword").Text = newpw;
                Field<Control>(form, "tbxConfirm").Text = newpw;
                return (bool)Call(form, "ValidateInput");
            };

            // A new password that breaks the password rules is refused.
            Assert.False(change("Capture#2026", "Ab#1"));
            // A wrong old password is refused even when the new one is valid.
            Assert.False(change("Wrong#2026", "Changed#2027"));
            Assert.True(change("Capture#2026", "Changed#2027"));
            // A successful change also updates the running session's password.
            Assert.Equal("Changed#2027", session.CurPassword);

            session.EndSession();
            // A fresh connection shows the change was stored in the users file: only the new
            // password signs in.
            session = Connect();
            Assert.False(SignIn(session, "alice", "Capture#2026", ref err));
            Assert.True(SignIn(session, "alice", "Changed#2027", ref err), err);
        }

        [Fact]
        public void ChangeLanguage_StoresTheChoiceForTheEnvironment()
        {
            Session session = Connect();
            string err = "";
            Assert.True(SignIn(session, "alice", "Capture#2026", ref err), err);
            // Under the test runner Application.StartupPath is the runner's folder, so the satellite
            // the build puts beside the library is handed over as the client's folder gives it.
            MessageStrings.Instance.SetResource(new System.Resources.ResourceManager("DbLoginLib.Message.en-US",
                Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(typeof(Session).Assembly.Location), "en-US", "DbLoginLib.resources.dll"))));
            // LanguageList entries are "code^display" pairs separated by commas. DefaultLanguage
            // is the one already stored for PROD.
            frmChangeLanguage form = new frmChangeLanguage(new Hashtable { { "UserName", "alice" }, { "EnvName", "PROD" }, { "CurrLanguage", "en-US" },
                { "DefaultLanguage", session.GetCurLanguage("PROD") }, { "LanguageList", "UseWindowsDefault^Windows default,en-US^English,de-DE^Deutsch" }, { "AppName", "DbCapture" } });
            // The load handler is called directly because the form is never shown; it fills the
            // combo and the default box.
            Call(form, "frmChangeLanguage_Load", form, EventArgs.Empty);

            var cblanguage = Field<Infragistics.Win.UltraWinEditors.UltraComboEditor>(form, "cbLanguage");
            // The combo shows the display name of the current language, en-US.
            Assert.Equal("English", cblanguage.Text);
            cblanguage.Value = "de-DE";
            Field<System.Windows.Forms.CheckBox>(form, "chkDefaultLanguage").Checked = true;
            // With the default box ticked, the chosen language is saved as alice's default for
            // this form's environment.
            Assert.True(form.SetUserAppSettingsXML("alice", cblanguage.Value.ToString()));

            session.EndSession();
            session = Connect();
            Assert.True(SignIn(session, "alice", "Capture#2026", ref err), err);
            // The saved default applies to PROD only; TEST still has none.
            Assert.Equal("de-DE", session.GetCurLanguage("PROD"));
            Assert.Equal("", session.GetCurLanguage("TEST"));

            // Keeping the Windows default, which the box shows ticked, saves no default.
            form = new frmChangeLanguage(new Hashtable { { "UserName", "alice" }, { "EnvName", "TEST" }, { "CurrLanguage", "" },
                { "DefaultLanguage", "" }, { "LanguageList", "UseWindowsDefault^Windows default,en-US^English" }, { "AppName", "DbCapture" } });
            Call(form, "frmChangeLanguage_Load", form, EventArgs.Empty);
            // On load, an empty current language ticks the default box.
            Assert.True(Field<System.Windows.Forms.CheckBox>(form, "chkDefaultLanguage").Checked);
            Assert.True(form.SetUserAppSettingsXML("alice", "UseWindowsDefault"));
            session.EndSession();
            session = Connect();
            Assert.True(SignIn(session, "alice", "Capture#2026", ref err), err);
            // Saving the Windows-default choice leaves TEST with no stored language.
            Assert.Equal("", session.GetCurLanguage("TEST"));
        }
    }
}
