/*
 * Helpers for handing a launch from one copy of the program to another in the same Windows
 * session. SaveSessionToRegistry and GetSessionFromRegistry build the same key from the session
 * alias and an id, so values saved by one process can be read by another in that session under
 * that id. Messages between copies go through PostMessage, with numbers from RegisterWindowMessage
 * or the WM_APP range. UseSingleInstance and ParentAppMode decide from the command line whether
 * the handover applies, and AnyOtherProcessesExist looks for other running processes of a given
 * name.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DbCapCommon
{
    /// <summary>
    /// Single-instance support: a copy started by a parent application (with a SID) hands its
    /// switches over to the copy already running in the same Windows session, through the current
    /// user's registry and a posted WM_APP message.
    /// </summary>
    public static class SessionHandler
    {
        public enum WindowsMessages
        {
            /// <summary>
            /// WM_APP is the start of the Win32 message range left free for an application's
            /// private use.
            /// </summary>
            WM_APP = 0x8000
        }

        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Unicode)]
        private static extern uint NativeRegisterWindowMessage(string message);

        [DllImport("user32.dll", EntryPoint = "PostMessageW")]
        private static extern bool NativePostMessage(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam);

        public static string Reg_Instanceroot
        {
            get { return @"Software\ElviRa\DbCapture\Instances\"; }
        }

        public static string Reg_HKCU_InstanceRoot
        {
            get { return @"HKEY_CURRENT_USER\" + Reg_Instanceroot; }
        }

        /// <summary>
        /// Every process that registers the same string gets the same message number, which is how
        /// two copies agree on a message; Windows returns 0 if registration fails.
        /// </summary>
        public static uint RegisterWindowMessage(string message)
        {
            return NativeRegisterWindowMessage(message);
        }

        /// <summary>
        /// PostMessage queues the message and returns at once without waiting for it to be handled;
        /// false means it could not be posted.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam)
        {
            return NativePostMessage(hWnd, msg, new UIntPtr(wParam), new IntPtr(lParam));
        }

        /// <summary>
        /// Only a copy launched by a parent application (a SID given) runs as a single instance;
        /// a one-shot copy for a single document always runs on its own.
        /// </summary>
        public static bool UseSingleInstance(bool hasSid, bool oneShot)
        {
            return hasSid && !oneShot;
        }

        /// <summary>
        /// Example: UseSingleInstance(true, true) is false while ParentAppMode(true) is true, so a
        /// one-shot copy with a SID still runs in parent mode.
        /// </summary>
        public static bool ParentAppMode(bool hasSid)
        {
            return hasSid;
        }

        /// <summary>
        /// One subkey per Windows session, so copies in different sessions never meet.
        /// </summary>
        public static string GetSessionRegistryAlias()
        {
            // Example: a process in session 1 uses the subkey Session1.
            return "Session" + Process.GetCurrentProcess().SessionId.ToString();
        }

        public static bool AnyOtherProcessesExist(string parentname)
        {
            // A null or empty name reports false without listing any processes.
            if (string.IsNullOrEmpty(parentname))
                return false;
            int id = Process.GetCurrentProcess().Id;
            // GetProcessesByName takes the name without the .exe extension; the current process is
            // skipped by id, so it never counts itself.
            foreach (Process p in Process.GetProcessesByName(parentname))
            {
                if (p.Id != id)
                    return true;
            }
            return false;
        }

        public static void SaveSessionToRegistry(string id, string server, string port, string username, string password, string sid, string env, string profile, string dbcstate, string docid, string parentname)
        {
            // Key layout is the instance root, then Session<N>, then id; null values are stored as
            // empty strings.
            string key = Reg_HKCU_InstanceRoot + GetSessionRegistryAlias() + "\\" + id;
            QuaneRo.RegEdit.SaveSetting(key, "server", server ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "port", port ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "username", username ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "password", password ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "sid", sid ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "env", env ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "profile", profile ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "dbcstate", dbcstate ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "docid", docid ?? "");
            QuaneRo.RegEdit.SaveSetting(key, "parentname", parentname ?? "");
        }

        public static void GetSessionFromRegistry(string id, ref string server, ref string port, ref string username, ref string password, ref string sid, ref string env, ref string profile, ref string dbcstate, ref string docid, ref string parentname)
        {
            // Builds the same key as SaveSessionToRegistry, so it must run in the same Windows
            // session with the same id to find the saved values; each read passes an empty
            // fallback.
            string key = Reg_HKCU_InstanceRoot + GetSessionRegistryAlias() + "\\" + id;
            server = QuaneRo.RegEdit.GetSetting(key, "server", "");
            port = QuaneRo.RegEdit.GetSetting(key, "port", "");
            username = QuaneRo.RegEdit.GetSetting(key, "username", "");
            password = QuaneRo.RegEdit.GetSetting(key, "password", "");
            sid = QuaneRo.RegEdit.GetSetting(key, "sid", "");
            env = QuaneRo.RegEdit.GetSetting(key, "env", "");
            profile = QuaneRo.RegEdit.GetSetting(key, "profile", "");
            dbcstate = QuaneRo.RegEdit.GetSetting(key, "dbcstate", "");
            docid = QuaneRo.RegEdit.GetSetting(key, "docid", "");
            parentname = QuaneRo.RegEdit.GetSetting(key, "parentname", "");
        }
    }
}
