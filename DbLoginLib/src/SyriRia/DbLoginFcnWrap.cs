/*
 * Wraps DbLoginIf calls that fill caller-sized StringBuilder buffers and return an int code,
 * turning the results into plain strings. A nonzero code is passed to LogError, which writes a
 * timestamped warning to the Windows Application event log and to the console. The field and
 * user-name getters then return an empty string, while GetSID returns whatever its buffer holds.
 * Event log writes create the source on first use and swallow any failure.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;

namespace SyriRia
{
	internal static class DbLoginFcnWrap
	{
		public static string GetSID()
		{
			int retCode;
			int buflen;
			string SidBuf;
			StringBuilder sb;

			// The same value sizes the builder and is passed as its length to GetSIDStr.
			buflen = 64;
			sb = new StringBuilder(buflen);
			retCode = DbLoginIf.GetSIDStr(sb, buflen);
			if (retCode != 0)
			{
				LogError("GetSID failed with error code " + retCode);
			}
			SidBuf = sb.ToString();
			return SidBuf;
		}

		public static int IsGuestUser()
		{
			int retCode;

			retCode = 0;

			retCode = DbLoginIf.DbCSIsGuestUser();

			return retCode;
		}

		/// <summary>
		/// nlen both sizes the receive buffer and is passed as its length. On failure the log names
		/// the env, app and field, and an empty string is returned.
		/// </summary>
		public static string GetUserDataField(string envname, string appname, string name, int nlen)
		{
			StringBuilder fieldvar;
			int retCode;

			fieldvar = new StringBuilder(nlen);
			retCode = 0;

			retCode = DbLoginIf.DbCSGetCurUserFieldEx(envname, appname, name, fieldvar, nlen);
			if (retCode != 0)
			{
				LogError("GetUserDataField failed, env:" + envname + " app:" + appname + " field:" + name + ", error code " + retCode);
				return "";
			}
			return fieldvar.ToString();
		}

		/// <summary>
		/// Same as the overload above, but without an environment or application name.
		/// </summary>
		public static string GetUserDataField(string name, int nlen)
		{
			StringBuilder fieldvar;
			int retCode;

			fieldvar = new StringBuilder(nlen);

			retCode = DbLoginIf.DbCSGetCurUserField(name, fieldvar, nlen);
			if (retCode != 0)
			{
				LogError("GetUserDataField failed on field " + name + " , error code " + retCode);
				return "";
			}
			return fieldvar.ToString();
		}

		public static string GetUserName()
		{
			int retCode;
			string buf;
			int buflen1 = 128;
			StringBuilder userid = new StringBuilder(buflen1);
			int buflen2 = 128;
			StringBuilder password = new StringBuilder(buflen2);
			int buflen3 = 128;
			StringBuilder name = new StringBuilder(buflen3);

			retCode = 0;
			// Three 128-character buffers are filled, but only the user id is returned; the
			// password and name are discarded.
			retCode = DbLoginIf.DbCSGetCurUserDetails(userid, buflen1, password, buflen2, name, buflen3);
			if (retCode != 0)
			{
				LogError("DbLogin get current user details failed, error code " + retCode);
				return "";
			}
			buf = userid.ToString();
			return buf;
		}

		private static void LogError(string msg)
		{
			DateTime now = DateTime.Now;

			string datestr = now.ToShortDateString();
			string timestr = now.ToLongTimeString();
			string evt = datestr + " " + timestr + " " + msg;

			// Logged with event id 0 and the Warning entry type.
			WriteWindowsEvent(evt, 0, (int)System.Diagnostics.EventLogEntryType.Warning);
			System.Console.WriteLine(evt);
		}

		public static void	WriteWindowsEvent(string evt, int id, int type)
		{
			string SourceApp = "DbLoginLib";

			// Checking or creating an event source can throw, for example without sufficient
			// rights. Any such exception is swallowed, so logging never interrupts the caller.
			try
			{
				if (!System.Diagnostics.EventLog.SourceExists(SourceApp))
				{
					System.Diagnostics.EventLog.CreateEventSource(SourceApp, "Application");
				}
				System.Diagnostics.EventLog.WriteEntry(SourceApp, evt, (System.Diagnostics.EventLogEntryType) type, id);
			}
			catch {}
		}
	}
}
