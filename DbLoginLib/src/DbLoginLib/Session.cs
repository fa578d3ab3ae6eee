using System;
using System.Text;
using System.Windows.Forms;
using SyriRia;

namespace DbLoginLib
{
	/// <summary>
	/// The program's DbLogin session over SyriRia.DbLoginIf. The last Session made is the one the
	/// dialogs reach through Instance().
	/// </summary>
	public class Session
	{
		/// <summary>
		/// How the session was obtained. LOCAL is the current Windows user (AD token), whose
		/// password cannot be changed here.
		/// </summary>
		public enum LoginTypes
		{
			STARTUP_SID,
			STARTUP_INTERNAL,
			STARTUP_AD_USER,
			STARTUP_LOCAL,
			MANUAL_INTERVENTION_INTERNAL,
			MANUAL_INTERVENTION_AD_USER,
			MANUAL_INTERVENTION_LOCAL,
		};

		private const int DEF_MAX_TRIES = 3;
		private static Session m_instance = null;

		public bool m_loggedon = false;
		private LoginTypes m_defaultlogintype = LoginTypes.STARTUP_INTERNAL;
		private string m_curusername = "";
		private string m_curpassword = "";
		private string m_currlanguage = "";

		private delegate int BufferCall(StringBuilder buf, ref int buflen);

		public Session()
		{
			m_instance = this;
		}

		public static Session Instance()
		{
			if (m_instance == null)
			{
				new Session();
			}
			return m_instance;
		}

		#region properties
		public LoginTypes DefaultLoginType
		{
			get { return m_defaultlogintype; }
		}

		public string CurUserName
		{
			get { return m_curusername; }
			set { m_curusername = value; }
		}

		public string CurPassword
		{
			get { return m_curpassword; }
			set { m_curpassword = value; }
		}

		/// <summary>
		/// Language of the sign-in dialog.
		/// </summary>
		public string CurrLanguage
		{
			get { return m_currlanguage; }
			set { m_currlanguage = value; }
		}

		/// <summary>
		/// DbLogin server version, 0 when not connected.
		/// </summary>
		public int Version
		{
			get { return DbLoginIf.DbCSGetServerVer(); }
		}
		#endregion

		/// <summary>
		/// Starts the interface, connects to the DbLogin server and sets the client id. On false,
		/// strmessage says why.
		/// </summary>
		public bool Connect(string servername, string port, uint clientid, uint key, ref string strmessage)
		{
			int ret;

			try
			{
				// LoadDll goes through kernel32, so only on Windows.
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					DbLoginIf.LoadDll();
				}
				ret = DbLoginIf.StartIF();
				if (ret == 0)
				{
					ret = DbLoginIf.ConnectToDbLoginServer(servername, port);
				}
				if (ret == 0)
				{
					ret = DbLoginIf.SetClientID(clientid, key);
				}
			}
			catch (Exception ex)
			{
				strmessage = ex.Message;
				return false;
			}
			if (ret != 0)
			{
				strmessage = ErrorText(ret);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Signs in with the SID when one is given, else with the user and password, else through
		/// the sign-in dialog when allowprompt is true, else as the current Windows user. On false
		/// an empty strerrmsg means the user cancelled the dialog.
		/// </summary>
		public bool GrantSession(string username, string password, string sid, bool allowprompt, ref string strerrmsg)
		{
			int ret;
			int tries = 0;
			int maxtries = DEF_MAX_TRIES;

			strerrmsg = "";
			if (string.IsNullOrEmpty(sid) && string.IsNullOrEmpty(username) && allowprompt)
			{
				return (PromptLogon(username, false, ref tries, ref maxtries, ref strerrmsg) == 0);
			}
			ret = Logon(username, password, sid, string.IsNullOrEmpty(sid) && string.IsNullOrEmpty(username), false);
			if (ret != 0)
			{
				strerrmsg = ErrorText(ret);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Signs in again through the sign-in dialog (or with the password when one is given).
		/// Returns 0 on failure (resultmessage says why), 1 when the same user stays signed in,
		/// -1 when the program must close (no valid session left, or the tries are used up) and 2
		/// when another user has signed in.
		/// </summary>
		public int DbLIManualInterventionLogon(string username, string password, ref int tries, ref int maxtries, ref string resultmessage)
		{
			int ret;
			string previoususer = m_loggedon ? GetUserName() : "";

			resultmessage = "";
			try
			{
				if (password != null)
				{
					ret = Logon(username, password, null, false, true);
					if (ret != 0)
					{
						resultmessage = ErrorText(ret);
						return 0;
					}
				}
				else
				{
					ret = PromptLogon(username, true, ref tries, ref maxtries, ref resultmessage);
					if (ret == 1)
					{
						return m_loggedon ? 1 : -1;
					}
					if (ret == -1)
					{
						return -1;
					}
				}
			}
			catch (Exception ex)
			{
				resultmessage = ex.Message;
				return 0;
			}
			return (string.Compare(GetUserName(), previoususer, true) == 0) ? 1 : 2;
		}

		public void EndSession()
		{
			if (m_loggedon)
			{
				DbLoginIf.DbCSLogoff();
			}
			DbLoginIf.DisconnectFromDbLoginServer();
			DbLoginIf.StopIF();
			m_loggedon = false;
		}

		public bool IsGuestUser()
		{
			return DbLoginFcnWrap.IsGuestUser() != 0;
		}

		public string GetSID()
		{
			return DbLoginFcnWrap.GetSID();
		}

		public string GetUserName()
		{
			return DbLoginFcnWrap.GetUserName();
		}

		/// <summary>
		/// The user's default environment, made current; without one, the current environment.
		/// </summary>
		public string GetStartupEnvironment()
		{
			string strenv = GetCurDefaultEnv();
			if (strenv == "")
			{
				return GetCurEvn();
			}
			DbLoginIf.DbCSSetCurEnvironment(strenv);
			return strenv;
		}

		public string GetCurEvn()
		{
			return CallForString(DbLoginIf.DbCSGetCurEnvironment);
		}

		public string GetCurDefaultEnv()
		{
			return CallForString(DbLoginIf.DbCSGetCurUserDefaultEnvironment);
		}

		/// <summary>
		/// The user's language in that environment; "" means the Windows default.
		/// </summary>
		public string GetCurLanguage(string envname)
		{
			return CallForString((StringBuilder buf, ref int buflen) => DbLoginIf.DbCSGetCurUserLanguage(envname, buf, ref buflen));
		}

		public string GetUserDataField(string envname, string appname, string name)
		{
			return GetUserDataField(envname, appname, name, 1024);
		}

		public string GetUserDataField(string envname, string appname, string name, int maxlen)
		{
			return DbLoginFcnWrap.GetUserDataField(envname, appname, name, maxlen);
		}

		public string GetUserDataField(string name, int maxlen)
		{
			return DbLoginFcnWrap.GetUserDataField(name, maxlen);
		}

		#region private
		/// <summary>
		/// Returns 0 when signed in, 1 when the dialog was cancelled and -1 when the tries are used
		/// up; strerrmsg then holds the last error.
		/// </summary>
		private int PromptLogon(string username, bool manual, ref int tries, ref int maxtries, ref string strerrmsg)
		{
			int ret;

			if (maxtries <= 0)
			{
				maxtries = DEF_MAX_TRIES;
			}
			using (LoginForm loginform = new LoginForm())
			{
				loginform.UserName = username;
				loginform.CurrLanguage = m_currlanguage;
				loginform.AllowCurrentWindowsUser((DbLoginIf.GetAllowedConnectionTypes() & (int)DbLoginIf.allowedAuths.AA_ADTOKEN) != 0);
				while (tries < maxtries)
				{
					loginform.OKProcess = false;
					loginform.ShowDialog();
					if (!loginform.OKProcess)
					{
						return 1;
					}
					tries++;
					ret = Logon(loginform.UserName, loginform.Password, null, loginform.UseCurrentWindowsUser, manual);
					if (ret == 0)
					{
						return 0;
					}
					strerrmsg = ErrorText(ret);
					if (tries < maxtries)
					{
						MessageBox.Show(strerrmsg, "DbLogin", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
			return -1;
		}

		private int Logon(string username, string password, string sid, bool currentwindowsuser, bool manual)
		{
			int ret;
			LoginTypes logintype;

			if (!string.IsNullOrEmpty(sid))
			{
				ret = DbLoginIf.DbCSSIDStrLogon(sid);
				logintype = LoginTypes.STARTUP_SID;
				password = "";
			}
			else if (currentwindowsuser)
			{
				ret = DbLoginIf.DbCSADTokenLogon();
				logintype = manual ? LoginTypes.MANUAL_INTERVENTION_LOCAL : LoginTypes.STARTUP_LOCAL;
				password = "";
			}
			else if (username.IndexOf('\\') >= 0 && (DbLoginIf.GetAllowedConnectionTypes() & (int)DbLoginIf.allowedAuths.AA_ADUP) != 0)
			{
				ret = DbLoginIf.DbCSADUPLogon(username, password);
				logintype = manual ? LoginTypes.MANUAL_INTERVENTION_AD_USER : LoginTypes.STARTUP_AD_USER;
			}
			else
			{
				ret = DbLoginIf.DbCSInternalLogon(username, password);
				logintype = manual ? LoginTypes.MANUAL_INTERVENTION_INTERNAL : LoginTypes.STARTUP_INTERNAL;
			}
			if (ret == 0)
			{
				m_loggedon = true;
				m_defaultlogintype = logintype;
				m_curusername = GetUserName();
				m_curpassword = password;
			}
			return ret;
		}

		/// <summary>
		/// The library's text for an error code; where no text is held for it, the code and its
		/// name.
		/// </summary>
		private static string ErrorText(int ret)
		{
			string strerr = DbLoginIf.ConvertErrorToString(ret);
			if (string.IsNullOrEmpty(strerr))
			{
				strerr = MessageStrings.GetString("LoginLib_Error", "DbLogin error {0} ({1})", new string[] { ret.ToString(), ((DbLoginIf.errorCode)ret).ToString() });
			}
			return strerr;
		}

		/// <summary>
		/// Calls with a 256 character buffer, once more with the size asked for when that is too
		/// small; "" on failure.
		/// </summary>
		private static string CallForString(BufferCall call)
		{
			StringBuilder buf = new StringBuilder(256);
			int buflen = buf.Capacity;
			int ret = call(buf, ref buflen);
			if (ret == (int)DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
			{
				buf = new StringBuilder(buflen);
				buflen = buf.Capacity;
				ret = call(buf, ref buflen);
			}
			return (ret == 0) ? buf.ToString() : "";
		}
		#endregion
	}
}
