/*
 * Wraps the native DbLCIF.dll login and configuration interface for managed callers: P/Invoke
 * declarations expose its functions, and public wrappers around private entry points convert text
 * between .NET strings and the UTF-8 bytes they hand to and read from the native side. Outgoing
 * strings pass through ToUTF8 so that Ansi marshalling delivers UTF-8 bytes, and incoming text
 * lands in byte arrays sized from the caller's length, then is decoded by the DeUTF8 overloads up
 * to the first zero byte. Most calls return an int status where 0 (ERR_OK) means success, and
 * ConvertErrorToString turns a status into a message. Helpers such as GetLUSXML and FindServer
 * allocate their own buffers, retry once when the native side reports ERR_BUF_TO_SMALL, and return
 * an empty string on any other failure. LoadDll can preload the library from the executable's
 * folder before the first call binds to it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Principal;

namespace SyriRia
{
	/// <summary>
	/// Holds no state of its own: every member is static, and any session or logon state lives
	/// behind the native calls, so callers see the effects of one call in later ones only through
	/// the DLL.
	/// </summary>
	public static class DbLoginIf
	{
		#region flagsFromInterface
		/// <summary>
		/// Parameter type codes; their numeric values are what a uint from DbCSGetNodeParamType can
		/// be compared against after a cast, so the numbers must stay as they are.
		/// </summary>
		public enum paramType 
		{
			PT_STRING   = 0,
			PT_FIXED_STRING = 1,
			PT_INTEGER  = 2,
			PT_DWORD    = 3,
			PT_FLOAT    = 4,
			PT_DATE     = 5,
			PT_TIME     = 6,
			PT_DATE_TIME = 7,
			PT_COMPLEX  = 8,
			PT_UNKNOWN = 9,
		};

		/// <summary>
		/// Each value is a distinct power of two, so several can be combined into one int and
		/// tested with bitwise AND; for example AA_ADTOKEN | AA_ADUP gives 2 + 8 = 10, and 10 &amp;
		/// AA_ADUP is non-zero while 10 &amp; AA_GUEST is 0.
		/// </summary>
		public enum allowedAuths
		{
			AA_GUEST	= 1,
			AA_ADTOKEN	= 2,
			AA_ADUSER	= 4,
			AA_ADUP		= 8,
			AA_INTERNAL = 16,
		};

		
		/// <summary>
		/// Status values returned as plain ints by the native calls; the code compares them after
		/// casting these members to int, so each value must match the number the DLL returns.
		/// </summary>
		public enum errorCode
		{
			ERR_OK			   = 0,  // Operation successful
			ERR_NO_MEM         = 1,  // Unable to allocate memory, buffers, etc.
			ERR_INVALID_PARAM  = 2,  // Given a bad parameter
			ERR_INVALID_VERSION= 3,  // Versions are not compatible, reinstall
			ERR_COMM_FAILURE   = 4,  // Failure to send/receive over socket
			ERR_TIMESTAMP_FINE = 5,  // Returned for an UpdateNode when node hasn't changed
			ERR_USER_NOT_FOUND = 6,  // Specified user doesn't exist
			ERR_ALREADY_EXISTS = 7,  // Specified environment/app/user/etc already exists
			ERR_MISMATCHED_UID = 8,  // User ID doesn't match - re-try
			ERR_CANNOT_RESOLVE_HOST    = 9,  // Cannot resolve IP address of host
            ERR_CANNOT_OPEN_SOCKET = 10,  // Cannot open socket
			ERR_CANNOT_CONNECT = 11, // Cannot connect to host socket
			ERR_NOT_CONNECTED  = 12, // Unable to talk on socket

			ERR_BUF_TO_SMALL   = 13,  // Buffer size passed in to store answer isn't large enough 
			ERR_CANNOT_OPEN_FILE = 14, // Couldn't open a local file
			ERR_WRITING_FILE   = 15,  // Couldn't write on a specific file

			ERR_GROUP_NOT_FOUND = 16, // Specified group doesn't exist
			ERR_ENV_NOT_FOUND   = 17, // Specified environment doesn't exist
			ERR_APP_NOT_FOUND   = 18, // Specified application doesn't exist
			ERR_PARAM_NOT_FOUND = 19, // Specified parameter doesn't exist
			ERR_INVALID_XML     = 20,   // Given XML is ill-formed
			ERR_FILE_NOT_FOUND  = 21,   // Local XML file wasn't found
			ERR_CANNOT_CONVERT_PARAM = 22, // Param type can't be converted
			ERR_NODE_NOT_A_PARAM     = 23, // Node used was not a PARAM node
			ERR_PERM_NOT_FOUND       = 24, // Specified permission not found
			ERR_NODE_NOT_A_PERM      = 25, // Node used was not a permission
			ERR_SYSTEM_USER          = 26, // Cannot change rights of System User

			ERR_RESEND_CREDENTIALS = 27,  // Send new username/password and try again
			ERR_AUTH_UNSUPPORTED   = 28,  // Code Compatibility problem - reinstall
			ERR_NOT_LOGGED_ON      = 29,  // Authentication token no longer valid
			ERR_UNKNOWN_AUTH_TYPE  = 30,  // Client must be old and server get upgraded
			ERR_TOKEN_TOO_BIG      = 31,  // Solution: change UID token size (should be 0)
			ERR_AUTH_FAILED        = 32,  // Cannot validate authentication token
			ERR_CANNOT_GET_USERNAME = 33,  // Owner of process not found

			ERR_MAX_CONNECTIONS  = 34,    // Max connections reached
			ERR_CID_NOT_SET      = 35,    // Generic error
			
			ERR_AD_USER          = 36,    // Operation not allowed on AD user
			ERR_TOKEN_LIMIT_REACHED = 37, // No tokens for this user
			ERR_NOT_LICENSED      = 38,    
			ERR_GENDATE			  = 39,
			ERR_LICENSEEXPIRED    = 40,
			ERR_GENDATE_GREATER   = 41,
			ERR_ACTIVATION        = 42,
			ERR_NIS               = 43,
			ERR_NO_LICENSE_DETAILS= 44,
			ERR_ONLY_ENV          = 45,
			ERR_READING_FILE      = 46,

			ERR_NOT_IMPLEMENTED    = 47,    // V1Instrument not implemented

			/// <summary>
			/// Numbering continues in hexadecimal here: 0x30 is 48, directly after
			/// ERR_NOT_IMPLEMENTED at 47, so the whole range 0 to 54 has no gaps or duplicates.
			/// </summary>
			ERR_INVALID_ACCESS_LEVEL = 0x30,
			ERR_PERMISSION_DENIED = 0x31,
			ERR_CHANGE_PW		= 0x32,
			ERR_ACCOUNT_LOCKED	= 0x33,
			ERR_PW_INVALID		= 0x34,
			ERR_PW_LENGTH		= 0x35,
			ERR_PW_GROUP_COUNT	= 0x36,
		};

		#endregion

		#region DLLImports

		/// <summary>
		/// Bare file name, so the runtime resolves it through the normal library search when the
		/// first extern is called, unless LoadDll has already loaded a module of this name from the
		/// executable's folder.
		/// </summary>
		private const string DbLCIF_DLL = "DbLCIF.dll";

		/// <summary>
		/// Public externs with CharSet.Ansi are called directly by other code; their strings are
		/// converted from UTF-16 to the system Ansi code page and get no UTF-8 handling here.
		/// </summary>
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetServerVer();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSIsGuestUser();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  StartIF();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  StopIF();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  ConnectToDbLoginServer(string servername, string port);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DisconnectFromDbLoginServer();
		/// <summary>
		/// Entry points that carry user text are declared private with an underscore prefix and
		/// reached only through the public wrappers below, which apply ToUTF8 to their arguments;
		/// CharSet.None marshals the same way as Ansi.
		/// </summary>
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSInternalLogon", CharSet=CharSet.None)]
		static private extern int _DbCSInternalLogon(string username, string password);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSADUPLogon", CharSet=CharSet.None)]
		static private extern int _DbCSADUPLogon(string username, string password);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSADTokenLogon();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  GetAllowedConnectionTypes();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  GetLastErrorCode();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetSID(ref int version,ref int length,ref int buf, int buflen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  GetSIDStr(StringBuilder bufsid, int buflen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  SetSIDStr(string sid);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSIDLogon(int version, int length, ref int buf);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSIDStrLogon(string sid);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSLogoff();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSOtherLogoff(string sid);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  SetClientID(uint newCID, uint key);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  GeneratePasswordHash(string newPwd);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  GetCurrentPassword(StringBuilder oldPwd, ref int oldPwLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetSchemaList(StringBuilder buf, ref int buffLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  ImportApplicationSchema(string appName, string version, string schema);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  SetApplicationSchema(string envName, string appName, string schemaVersion);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  GetApplicationSchema(string appName, string version, StringBuilder xmlBuf, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetSIDEnvironment(string sidStr, StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetCurEnvironment(StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSetCurEnvironment(string envName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetCurUserDefaultEnvironment(StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSetCurUserDefaultEnvironment(string envName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetCurUserLanguage(string envName, StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSetCurUserLanguage(string envName, string newLang);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetMasterEnvXML(StringBuilder buf, ref int bufLen);
		/// <summary>
		/// Output buffers for these entry points are byte arrays rather than StringBuilders, so the
		/// raw bytes can be decoded as UTF-8 by DeUTF8 instead of by the marshaller's Ansi
		/// conversion.
		/// </summary>
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetEnvAppXML", CharSet=CharSet.None)]
		static private extern int  _DbCSGetEnvAppXML(string envName, string appName, byte[] buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetEnvAppXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetEnvAppXML(string envName, string appName, string xml);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserAppBranchXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetUserAppBranchXML(string userName, string envName, string appName, string branch, int flag, string xml);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetApp(string envName, string appName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetAppParamValueAsString(string envName, string appName, string paramName, int tryMaster, int isPerm, StringBuilder resultBuf, ref int resultSize);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSetAppParamStringValue(string envName, string appName, string paramName, string paramValue);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetEnvNameList(StringBuilder resultBuf, ref int resultSize);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSAddEnvironment(string envName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSAddApplicationToEnvironment(string envName, string appName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetAppNameListForEnv(string envName, StringBuilder resultBuf, ref int resultSize);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetNodeParamValueAsString(uint nodeUID, StringBuilder resultBuf, ref int resultSize);
		/// <summary>
		/// Node handles are uint values; the child and sibling lookups take one handle and return
		/// the next, so a tree can be walked by repeated calls from a root uid.
		/// </summary>
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetNodeChildUID(uint nodeUID);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetNodeSiblingUID(uint nodeUID);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetAppConfigRootUID(string envName, string appName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetAppPermRootUID(string envName, string appName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetNodeParamName(uint nodeUID, StringBuilder resultBuf, int resultSize);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetNodeParamType(uint nodeUID);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetConfigNodeUID(string envName, string appName, string paramName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetPermNodeUID(string envName, string appName, string paramName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetParamTreeNode(uint nodeUID);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSDeleteSetting(string envName, string appName, uint nodeUID);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetParamTree(string envName, string appName, string paramname, int isPerm, int getSliblings);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSDeleteEnvironment(string envName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSDeleteApplication(string envName, string appName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSGetEnvDescription(string envName, StringBuilder buff, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int  DbCSSetEnvDescription(string envName, string description);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetUsersXML", CharSet=CharSet.None)]
		static private extern int  _DbCSGetUsersXML(byte[] buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetUserXML", CharSet=CharSet.None)]
		static private extern int  _DbCSGetUserXML(string userName, byte[] buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetUserXML(string userName, string xml);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserDetailsXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetUserDetailsXML(string userName, string xml);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserOptionsXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetUserOptionsXML(string userName, string xml);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserPassword", CharSet=CharSet.None)]
		static private extern int  _DbCSSetUserPassword(string userName, string password);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetUserAppSettingsXML", CharSet=CharSet.None)]
		static private extern int  _DbCSGetUserAppSettingsXML(string userName, string envName, string appName, byte[] xmlBuf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserAppSettingsXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetUserAppSettingsXML(string userName, string envName, string appName, string xml);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSAddUserEnv", CharSet=CharSet.None)]
		static private extern int  _DbCSAddUserEnv(string userName, string envName);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSDeleteUserEnv", CharSet=CharSet.None)]
		static private extern int  _DbCSDeleteUserEnv(string userName, string envName);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetCurUserField", CharSet=CharSet.None)]
		static private extern int  _DbCSGetCurUserField(string fieldName, byte[] buf, int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetCurUserField", CharSet=CharSet.None)]
		static private extern int  _DbCSSetCurUserField(string fieldName, string fieldValue);
		/// <summary>
		/// Public even though it uses CharSet.None; it passes only an int, so no text conversion is
		/// involved.
		/// </summary>
		[DllImport(DbLCIF_DLL, CharSet=CharSet.None)]
		public static extern int DbCSUpdateUser(int userNode);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetNamedUser", CharSet=CharSet.None)]
		static private extern uint _DbCSGetNamedUser(string userName);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSGetAllUsers();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSGetUserCount();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern uint DbCSGetUserNHandle(int user);
		[DllImport(DbLCIF_DLL, EntryPoint="GetUserUserName", CharSet=CharSet.None)]
		static private extern int _GetUserUserName(int user, byte[] buff, int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="GetUserForeName", CharSet=CharSet.None)]
		static private extern int _GetUserForeName(int user, byte[] buff, int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="GetUserSirName", CharSet=CharSet.None)]
		static private extern int _GetUserSirName(int user, byte[] buff, int bufLen);
		/// <summary>
		/// Unlike the fore and surname getters, these two are public and fill a StringBuilder
		/// directly, so their text comes through the marshaller's Ansi conversion with no UTF-8
		/// decode step.
		/// </summary>
		[DllImport(DbLCIF_DLL, CharSet=CharSet.None)]
		public static extern int GetUserEmail(int user, StringBuilder buff, int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.None)]
		public static extern int GetUserGroupList(int user, StringBuilder buff, int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="GetUserHandleFromName", CharSet=CharSet.None)]
		static private extern int _GetUserHandleFromName(string userName);
		[DllImport(DbLCIF_DLL, EntryPoint="SetUserForeName", CharSet=CharSet.None)]
		static private extern int _SetUserForeName(int user, string value);
		[DllImport(DbLCIF_DLL, EntryPoint="SetUserSirName", CharSet=CharSet.None)]
		static private extern int _SetUserSirName(int user, string value);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.None)]
		public static extern int SetUserGroupList(int user, string value);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.None)]
		public static extern int SetUserEmail(int user, string value);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSDeleteUser", CharSet=CharSet.None)]
		static private extern uint _DbCSDeleteUser(string userName);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSAddUser", CharSet=CharSet.None)]
		static private extern uint _DbCSAddUser(string userName);
		[DllImport(DbLCIF_DLL, EntryPoint="UserExists", CharSet=CharSet.None)]
		static private extern int _UserExists(string userName);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetCurUserDetails", CharSet=CharSet.None)]
		static private extern int _DbCSGetCurUserDetails(byte[] userNameBuf, int userNameBufLen, byte[] foreNameBuf, int foreNameBufLen, byte[] sirNameBuf, int sirNameBufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetCurUserPassword", CharSet=CharSet.None)]
		static private extern int _DbCSSetCurUserPassword(string oldPassword, string newPassword);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetCALXML", CharSet=CharSet.None)]
		static private extern int _DbCSGetCALXML(byte[] buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetUserCALCount", CharSet=CharSet.None)]
		static private extern int _DbCSSetUserCALCount(string userName, int CID, int value);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetCurUserFieldEx", CharSet=CharSet.None)]
		static private extern int  _DbCSGetCurUserFieldEx(string envname, string appname, string fieldName, byte[] buf, int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetCurUserAppBranchXML", CharSet=CharSet.None)]
		static private extern int  _DbCSSetCurUserAppBranchXML(string envName, string appName, string branch, int flag, string xml);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSSetUsersXML(string xml);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetLUSXML", CharSet=CharSet.None)]
		static private extern int _DbCSGetLUSXML(byte[] buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSRebuildLUSTokens();
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSClearOldConnections(string dateOffset);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSKickUsers", CharSet=CharSet.None)]
		static private extern int _DbCSKickUsers(string userList);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSSetPWRules(string rules);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int DbCSGetPWRules(StringBuilder rulesBuf, ref int bufSize);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSInternalLogonWithChange", CharSet=CharSet.None)]
		static private extern int _DbCSInternalLogonWithChange(string userName, string oldPassword, string newPassword);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int GetPWMinLength(string pwRules);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int GetPWMinGroupTypes(string pwRules);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int GetPWRememberCount(string pwRules);
		[DllImport(DbLCIF_DLL, CharSet=CharSet.Ansi)]
		public static extern int GetPWAgingDays(string pwRules);
		/// <summary>
		/// These private externs have no underscore; public helpers further down with different
		/// names call them, passing strings without ToUTF8 and reading StringBuilders without
		/// DeUTF8.
		/// </summary>
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetAppServerListXML", CharSet=CharSet.None)]
		static private extern int DbCSGetAppServerListXML(string envName, string appName, StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetAppServerListXML", CharSet=CharSet.None)]
		static private extern int DbCSSetAppServerListXML(string envName, string appName, string xml);	
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSGetGroupsXML", CharSet=CharSet.None)]
		static private extern int DbCSGetGroupsXML(StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSFindServers", CharSet=CharSet.None)]
		static private extern int DbCSFindServers(string envName, string appName, string tags, int returnMultiple, StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSFindServer", CharSet=CharSet.None)]
		static private extern int DbCSFindServer(string envName, string appName, string tags, StringBuilder buf, ref int bufLen);
		[DllImport(DbLCIF_DLL, EntryPoint="DbCSSetGroupsXML", CharSet=CharSet.None)]
		static private extern int DbCSSetGroupsXML(string xml);	

		#endregion

		#region helper methods

		/// <summary>
		/// Used only by LoadDll; CharSet.Unicode binds to the wide-character LoadLibraryW so the
		/// full path keeps any non-Ansi characters.
		/// </summary>
		[DllImport("kernel32", SetLastError=true, CharSet=CharSet.Unicode)]
		private static extern IntPtr LoadLibrary(string librayName);

		/// <summary>
		/// Returns the index of the first zero byte, or the array length if there is none, so
		/// native output that is NUL-terminated inside a larger buffer is cut at its end; for
		/// {0x41, 0x42, 0, 0} it returns 2, for an empty array 0.
		/// </summary>
		static int bytelen(byte[] bytes)
		{ 
			for (int i=0; i<bytes.Length; i++)
				if (bytes[i]==0) return i;
			return bytes.Length; 
		}

		/// <summary>
		/// Encodes the string as UTF-8 bytes and decodes those bytes with the system default code
		/// page, so each UTF-8 byte becomes one character; when the Ansi marshaller converts the
		/// result back with the same code page, the native side receives the UTF-8 bytes. For
		/// example "é" becomes bytes C3 A9, which a 1252 code page reads as "Ã©". Plain ASCII text
		/// passes through unchanged.
		/// </summary>
		public static string ToUTF8(string str)
		{
			str = System.Text.Encoding.Default.GetString(System.Text.Encoding.UTF8.GetBytes(str));
			return str; 
		}

		/// <summary>
		/// Treats each character as one byte by keeping only its low 8 bits, then decodes the
		/// resulting bytes as UTF-8; for "Ã©", whose characters are U+00C3 and U+00A9, the bytes C3
		/// A9 decode to "é". The byte array has exactly one entry per character, so the output can
		/// be shorter than the input but never longer.
		/// </summary>
		public static string DeUTF8(string str)
		{ 
            Byte[]    utf8Bytes =new Byte[str.Length];    
            for (int i = 0; i<str.Length; ++i)    
            {      
                utf8Bytes[i]   =   (Byte)str[i];    
            }
			return System.Text.Encoding.UTF8.GetString(utf8Bytes, 0, str.Length);
		}
		/// <summary>
		/// Rewrites the builder in place with the decoded text, so callers holding a reference to
		/// the same StringBuilder see the new contents.
		/// </summary>
		private static void DeUTF8(StringBuilder sb)
		{
			string tmp=DeUTF8(sb.ToString());
			sb.Remove(0, sb.Length).Append(tmp);
		}

		/// <summary>
		/// A non-zero status is passed back untouched and the buffer is left as the native call
		/// filled it; only on success is the builder re-decoded in place and 0 returned.
		/// </summary>
		private static int DeUTF8(int status, StringBuilder buffer, ref int length)
		{
			if (status!=0)	return status;
			DeUTF8(buffer);
			return 0;
		}
		/// <summary>
		/// Used by the byte-array wrappers as a single return expression: on failure the status
		/// comes back and sb is not touched, on success sb is replaced with the UTF-8 text up to
		/// the first zero byte and the status (0) is returned.
		/// </summary>
		public static int DeUTF8(int status, byte[] utf8bytes, StringBuilder sb)
		{
			if (status!=0)	return status;
			sb.Remove(0, sb.Length).Append(System.Text.Encoding.UTF8.GetString(utf8bytes, 0, bytelen(utf8bytes)));
			return status;
		}
		/// <summary>
		/// Same decode as the overload above but with no status check, so the caller must already
		/// know the native call succeeded.
		/// </summary>
		public static void DeUTF8(byte[] utf8bytes, StringBuilder sb)
		{
			sb.Remove(0, sb.Length).Append(System.Text.Encoding.UTF8.GetString(utf8bytes, 0, bytelen(utf8bytes)));
		}

		/// <summary>
		/// Maps a status to text: most codes return a localized string looked up by key from
		/// DbLoginLib.MessageStrings, ERR_OK returns "OK", and the licence codes 39 to 44 return
		/// fixed English sentences. Codes without a case here, such as ERR_CANNOT_CONNECT,
		/// ERR_PW_LENGTH, ERR_PW_GROUP_COUNT, and any value outside the enum, fall to the default
		/// key.
		/// </summary>
		public static string ConvertErrorToString( int err)
		{
			switch( err )
			{
				case (int)errorCode.ERR_OK:
					return "OK";
				case (int)errorCode.ERR_NO_MEM:
					return DbLoginLib.MessageStrings.GetString("ErrorInsufficientMemory");
				case (int)errorCode.ERR_INVALID_PARAM:
					return DbLoginLib.MessageStrings.GetString("ErrorInvalidParameter");
				case (int)errorCode.ERR_INVALID_VERSION:
					return DbLoginLib.MessageStrings.GetString("ErrorInvalidVersion");
				case (int)errorCode.ERR_COMM_FAILURE:
					return DbLoginLib.MessageStrings.GetString("ErrorCommunication");
				case (int)errorCode.ERR_TIMESTAMP_FINE:
					return DbLoginLib.MessageStrings.GetString("DataHasNotChanged");
				case (int)errorCode.ERR_USER_NOT_FOUND:
					return DbLoginLib.MessageStrings.GetString("UserNotFound");
				case (int)errorCode.ERR_ALREADY_EXISTS:
					return DbLoginLib.MessageStrings.GetString("AlreadyExist");
				case (int)errorCode.ERR_MISMATCHED_UID:
					return DbLoginLib.MessageStrings.GetString("ErrorUIDNotMatch");
				case (int)errorCode.ERR_CANNOT_RESOLVE_HOST:
					return DbLoginLib.MessageStrings.GetString("ErrorHostAddress");
				case (int)errorCode.ERR_CANNOT_OPEN_SOCKET:
					return DbLoginLib.MessageStrings.GetString("ErrorOpenSocket");
				case (int)errorCode.ERR_NOT_CONNECTED:
					return DbLoginLib.MessageStrings.GetString("NotConnected");
				case (int)errorCode.ERR_BUF_TO_SMALL:
					return DbLoginLib.MessageStrings.GetString("BufferToSmall");
				case (int)errorCode.ERR_CANNOT_OPEN_FILE:	
					return DbLoginLib.MessageStrings.GetString("CannotOpenFile");
				case (int)errorCode.ERR_WRITING_FILE:
					return DbLoginLib.MessageStrings.GetString("ErrorWritingFile");
				case (int)errorCode.ERR_GROUP_NOT_FOUND:
					return DbLoginLib.MessageStrings.GetString("GroupNotFound");
				case (int)errorCode.ERR_ENV_NOT_FOUND:
					return DbLoginLib.MessageStrings.GetString("EnvironmentNotFound");
				case (int)errorCode.ERR_APP_NOT_FOUND:  
					return DbLoginLib.MessageStrings.GetString("ApplicationNotFound");
				case (int)errorCode.ERR_PARAM_NOT_FOUND: 
					return DbLoginLib.MessageStrings.GetString("ParamNotFound");
				case (int)errorCode.ERR_INVALID_XML:    
					return DbLoginLib.MessageStrings.GetString("InvalidXML");
				case (int)errorCode.ERR_FILE_NOT_FOUND: 
					return DbLoginLib.MessageStrings.GetString("FileNotFound");
				case (int)errorCode.ERR_CANNOT_CONVERT_PARAM:  
					return DbLoginLib.MessageStrings.GetString("CannotConvertParam");
				case (int)errorCode.ERR_NODE_NOT_A_PARAM:  
					return DbLoginLib.MessageStrings.GetString("NodeNotInParam");
				case (int)errorCode.ERR_PERM_NOT_FOUND:  
					return DbLoginLib.MessageStrings.GetString("PermissionNotFound");
				case (int)errorCode.ERR_NODE_NOT_A_PERM:  
					return DbLoginLib.MessageStrings.GetString("NodeNotInPermission");
				case (int)errorCode.ERR_SYSTEM_USER:  
					return DbLoginLib.MessageStrings.GetString("ErrorSystemUser");

				case (int)errorCode.ERR_RESEND_CREDENTIALS:  
					return DbLoginLib.MessageStrings.GetString("LogonNoLongerValid");
				case (int)errorCode.ERR_AUTH_UNSUPPORTED:
					return DbLoginLib.MessageStrings.GetString("AuthenticationNotAllowed");
				case (int)errorCode.ERR_NOT_LOGGED_ON:  
					return DbLoginLib.MessageStrings.GetString("NotLoggedOn");
				case (int)errorCode.ERR_UNKNOWN_AUTH_TYPE:  
					return DbLoginLib.MessageStrings.GetString("UnknowAuthenticationType");
				case (int)errorCode.ERR_TOKEN_TOO_BIG:
					return DbLoginLib.MessageStrings.GetString("TokenTooBig");
				case (int)errorCode.ERR_AUTH_FAILED:
					return DbLoginLib.MessageStrings.GetString("AuthenticationFailed");
				case (int)errorCode.ERR_CANNOT_GET_USERNAME:
					return DbLoginLib.MessageStrings.GetString("CannotGetUsername");
				case (int)errorCode.ERR_MAX_CONNECTIONS:
					return DbLoginLib.MessageStrings.GetString("MaxConnection");
				case (int)errorCode.ERR_CID_NOT_SET:
					return DbLoginLib.MessageStrings.GetString("CIDNotSet");
				case (int)errorCode.ERR_AD_USER:
					return DbLoginLib.MessageStrings.GetString("ADUser");
				case (int)errorCode.ERR_TOKEN_LIMIT_REACHED:
					return DbLoginLib.MessageStrings.GetString("TokenLimitReached");
				case (int)errorCode.ERR_NOT_LICENSED:
					return DbLoginLib.MessageStrings.GetString("NoTokensSet");
				// The licence-related statuses from ERR_GENDATE through ERR_NO_LICENSE_DETAILS
				// return literal strings rather than message keys, so their text does not change
				// with the message resources.
				case (int)errorCode.ERR_GENDATE:
					return "You have not connected to the licence server for 3 days. Please connect your integration server to the license server.";
				case (int)errorCode.ERR_LICENSEEXPIRED:
					return "Your license has expired";
				case (int)errorCode.ERR_GENDATE_GREATER:
					return "Generation date id greater then current date. Your license has expired.";
				case (int)errorCode.ERR_ACTIVATION:
					return "License Activation file not found.";
				case (int)errorCode.ERR_NIS:
					return "Failed to communicate with node integration server.";
				case (int)errorCode.ERR_NO_LICENSE_DETAILS:
					return "Not able to fetch license details. Please contact your administrator..";
				case (int)errorCode.ERR_ONLY_ENV:
					return DbLoginLib.MessageStrings.GetString("ErrorDeleteAllEnvironment");
				case (int)errorCode.ERR_READING_FILE:
					return DbLoginLib.MessageStrings.GetString("CannotReadingFile");
				case (int)errorCode.ERR_NOT_IMPLEMENTED:    
					return DbLoginLib.MessageStrings.GetString("NotImplemented");
				case (int)errorCode.ERR_INVALID_ACCESS_LEVEL:         
					return DbLoginLib.MessageStrings.GetString("InvalidAccessLevel");
				case (int)errorCode.ERR_PERMISSION_DENIED:            
					return DbLoginLib.MessageStrings.GetString("PermissionDenied");
				case (int)errorCode.ERR_CHANGE_PW:	
					return DbLoginLib.MessageStrings.GetString("ErrorChangePassword");
				case (int)errorCode.ERR_ACCOUNT_LOCKED:
					return DbLoginLib.MessageStrings.GetString("AccountLocked");
				case (int)errorCode.ERR_PW_INVALID:	
					return DbLoginLib.MessageStrings.GetString("InvalidPassword");
								

				// Reached for any int not matched above, including negative numbers and values
				// past 0x36.
				default:         
					return DbLoginLib.MessageStrings.GetString("UnknowError");										
			}	
		} 
		#endregion

		#region personal imports

		/// <summary>
		/// Both credentials go through ToUTF8 before the Ansi marshaller sees them, so a user name
		/// or password with non-ASCII characters reaches the native side as UTF-8 bytes.
		/// </summary>
		public static int DbCSInternalLogon(string username, string password)
		{
			return _DbCSInternalLogon(DbLoginIf.ToUTF8(username), DbLoginIf.ToUTF8(password));
		}

		public static int DbCSADUPLogon(string username, string password)
		{
			return _DbCSADUPLogon(DbLoginIf.ToUTF8(username), DbLoginIf.ToUTF8(password));
		}

		/// <summary>
		/// Allocates a byte array of the caller's bufLen, lets the native call fill it and possibly
		/// update bufLen, then decodes it into buf; with bufLen 0 the array is empty and buf
		/// becomes an empty string on success. Here the environment and application names are
		/// passed without ToUTF8.
		/// </summary>
		public static int DbCSGetEnvAppXML(string envName, string appName, StringBuilder buf, ref int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetEnvAppXML(envName, appName, bytes, ref bufLen), bytes, buf);
		}
		public static int DbCSSetEnvAppXML(string envName, string appName, string xml)
		{
			return _DbCSSetEnvAppXML(envName, appName, DbLoginIf.ToUTF8(xml));
		}
		/// <summary>
		/// Only the user name and the XML are converted; environment, application and branch names
		/// are passed in the marshaller's default form.
		/// </summary>
		public static int DbCSSetUserAppBranchXML(string userName, string envName, string appName, string branch, int flag, string xml)
		{
			return _DbCSSetUserAppBranchXML(DbLoginIf.ToUTF8(userName), envName, appName, branch, flag, DbLoginIf.ToUTF8(xml));
		}
		/// <summary>
		/// Follows the same pattern as DbCSGetEnvAppXML: the length is passed by reference, so
		/// after the call the caller's bufLen holds whatever the native side wrote, which the retry
		/// helpers use as the next buffer size.
		/// </summary>
		public static int DbCSGetUsersXML(StringBuilder buf, ref int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetUsersXML(bytes, ref bufLen), bytes, buf);
		}
		/// <summary>
		/// The user name is converted to UTF-8 on the way in and the XML is decoded from UTF-8 on
		/// the way out, so both directions of text use the same byte form.
		/// </summary>
		public static int DbCSGetUserXML(string userName, StringBuilder buf, ref int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetUserXML(DbLoginIf.ToUTF8(userName), bytes, ref bufLen), bytes, buf);
		}
		public static int DbCSSetUserXML(string userName, string xml)
		{
			return _DbCSSetUserXML(DbLoginIf.ToUTF8(userName), DbLoginIf.ToUTF8(xml));
		}
		public static int DbCSSetUserDetailsXML(string userName, string xml)
		{
			return _DbCSSetUserDetailsXML(DbLoginIf.ToUTF8(userName), DbLoginIf.ToUTF8(xml));
		}
		public static int DbCSSetUserOptionsXML(string userName, string xml)
		{
			return _DbCSSetUserOptionsXML(DbLoginIf.ToUTF8(userName), DbLoginIf.ToUTF8(xml));
		}
		public static int DbCSSetUserPassword(string userName, string password)
		{
			return _DbCSSetUserPassword(DbLoginIf.ToUTF8(userName), DbLoginIf.ToUTF8(password));
		}
		/// <summary>
		/// The user name is converted but environment and application names are not; the returned
		/// settings XML is decoded through the byte buffer.
		/// </summary>
		public static int DbCSGetUserAppSettingsXML(string userName, string envName, string appName, StringBuilder xmlBuf, ref int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetUserAppSettingsXML(DbLoginIf.ToUTF8(userName), envName, appName, bytes, ref bufLen), bytes, xmlBuf);
		}
		public static int DbCSSetUserAppSettingsXML(string userName, string envName, string appName, string xml)
		{
			return _DbCSSetUserAppSettingsXML(DbLoginIf.ToUTF8(userName), envName, appName, DbLoginIf.ToUTF8(xml));
		}
		/// <summary>
		/// Converts both the user and the environment name, whereas DbCSDeleteUserEnv below
		/// converts only the user name.
		/// </summary>
		public static int DbCSAddUserEnv(string userName, string envName)
		{
			return _DbCSAddUserEnv(DbLoginIf.ToUTF8(userName), DbLoginIf.ToUTF8(envName));
		}
		public static int DbCSDeleteUserEnv(string userName, string envName)
		{
			return _DbCSDeleteUserEnv(DbLoginIf.ToUTF8(userName), envName);
		}
		/// <summary>
		/// bufLen is passed by value, so the native side cannot report a required size back to the
		/// caller; the field name is passed without conversion.
		/// </summary>
		public static int DbCSGetCurUserField(string fieldName, StringBuilder buf, int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetCurUserField(fieldName, bytes, bufLen), bytes, buf);
		}
		public static int DbCSSetCurUserField(string fieldName, string fieldValue)
		{
			return _DbCSSetCurUserField(fieldName, DbLoginIf.ToUTF8(fieldValue));
		}

		/// <summary>
		/// Returns the native uint directly; no status is checked, so any failure value is whatever
		/// the DLL returns.
		/// </summary>
		public static uint DbCSGetNamedUser(string userName)
		{
			return _DbCSGetNamedUser(DbLoginIf.ToUTF8(userName));
		}
		/// <summary>
		/// The three name getters share one shape: a byte buffer of bufLen is filled for the given
		/// user handle and decoded into buff only when the status is 0.
		/// </summary>
		public static int GetUserUserName(int user, StringBuilder buff, int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_GetUserUserName(user, bytes, bufLen), bytes, buff);
		}
		public static int GetUserForeName(int user, StringBuilder buff, int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_GetUserForeName(user, bytes, bufLen), bytes, buff);
		}
		public static int GetUserSirName(int user, StringBuilder buff, int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_GetUserSirName(user, bytes, bufLen), bytes, buff);
		}
		/// <summary>
		/// Returns the native int unchanged; what a missing user yields depends on the DLL.
		/// </summary>
		public static int GetUserHandleFromName(string userName)
		{
			return _GetUserHandleFromName(DbLoginIf.ToUTF8(userName));
		}
		public static int SetUserForeName(int user, string value)
		{
			return _SetUserForeName(user, DbLoginIf.ToUTF8(value));
		}
		public static int SetUserSirName(int user, string value)
		{
			return _SetUserSirName(user, DbLoginIf.ToUTF8(value));
		}
		public static uint DbCSDeleteUser(string userName)
		{
			return _DbCSDeleteUser(DbLoginIf.ToUTF8(userName));
		}
		public static uint DbCSAddUser(string userName)
		{
			return _DbCSAddUser(DbLoginIf.ToUTF8(userName));
		}
		public static int UserExists(string userName)
		{
			return _UserExists(DbLoginIf.ToUTF8(userName));
		}
		/// <summary>
		/// Needs three separate buffers because the native call fills all three names in one call;
		/// the status is checked before any decode, so on failure none of the three StringBuilders
		/// is changed, and on success each is decoded up to its own first zero byte.
		/// </summary>
		public static int DbCSGetCurUserDetails(StringBuilder userNameBuf, int userNameBufLen, StringBuilder foreNameBuf, int foreNameBufLen, StringBuilder sirNameBuf, int sirNameBufLen)
		{
			byte[] userNameBytes = new byte[userNameBufLen];
			byte[] foreNameBytes = new byte[foreNameBufLen];
			byte[] sirNameBytes = new byte[sirNameBufLen];
			int status =_DbCSGetCurUserDetails(userNameBytes, userNameBufLen, foreNameBytes, foreNameBufLen, sirNameBytes, sirNameBufLen);
			if (status!=0)
				return status;

			DeUTF8(userNameBytes, userNameBuf);
			DeUTF8(foreNameBytes, foreNameBuf);
			DeUTF8(sirNameBytes, sirNameBuf);
			return 0;
		}
		/// <summary>
		/// Both the old and the new password are converted, so a password typed with non-ASCII
		/// characters is compared and stored in the same UTF-8 form as at logon.
		/// </summary>
		public static int DbCSSetCurUserPassword(string oldPassword, string newPassword)
		{
			return _DbCSSetCurUserPassword(DbLoginIf.ToUTF8(oldPassword), DbLoginIf.ToUTF8(newPassword));
		}
		/// <summary>
		/// Same byte-buffer decode as the other XML getters; bufLen is by reference so the caller
		/// can read back the length the native side reports.
		/// </summary>
		public static int DbCSGetCALXML(StringBuilder buf, ref int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetCALXML(bytes, ref bufLen), bytes, buf);
		}
		public static int DbCSSetUserCALCount(string userName, int CID, int value)
		{
			return _DbCSSetUserCALCount(DbLoginIf.ToUTF8(userName), CID, value);
		}
		/// <summary>
		/// Like DbCSGetCurUserField but scoped by environment and application names, which are
		/// passed without conversion; bufLen again goes by value.
		/// </summary>
		public static int DbCSGetCurUserFieldEx(string envname, string appname, string fieldName, StringBuilder buf, int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetCurUserFieldEx(envname, appname, fieldName, bytes, bufLen), bytes, buf);
		}
		/// <summary>
		/// Only branch and XML are converted here, unlike DbCSSetUserAppBranchXML, which converts
		/// the user name and XML but not the branch.
		/// </summary>
		public static int DbCSSetCurUserAppBranchXML(string envName, string appName, string branch, int flag, string xml)
		{
			return _DbCSSetCurUserAppBranchXML(envName, appName, DbLoginIf.ToUTF8(branch), flag, DbLoginIf.ToUTF8(xml));
		}
		public static int DbCSGetLUSXML(StringBuilder buf, ref int bufLen)
		{
			byte[] bytes = new byte[bufLen];
			return DeUTF8(_DbCSGetLUSXML(bytes, ref bufLen), bytes, buf);
		}

 
		/// <summary>
		/// Starts with a 65536-byte buffer; if the native side answers ERR_BUF_TO_SMALL it
		/// allocates a builder of the size left in buflen, resets buflen to that capacity and calls
		/// once more. Any other non-zero status, including a second ERR_BUF_TO_SMALL, returns an
		/// empty string, so callers cannot tell a failure from an empty result.
		/// </summary>
		public static string GetLUSXML()
		{
			int status, buflen;
			StringBuilder buff = new StringBuilder(65536);
			buflen=buff.Capacity;
			status = DbLoginIf.DbCSGetLUSXML(buff, ref buflen);
			if (status==(int)DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
			{
				// The new builder's capacity is taken from buflen, which after the first call
				// holds the length the native side reported; the wrapper then sizes its byte array
				// from that value.
				buff = new StringBuilder(buflen);
				buflen=buff.Capacity;
				status = DbLoginIf.DbCSGetLUSXML(buff, ref buflen);
			}
			if (status!=(int)DbLoginIf.errorCode.ERR_OK)
				return "";

			return buff.ToString();
		}

		public static int DbCSKickUsers(string userList)
		{
			return _DbCSKickUsers(DbLoginIf.ToUTF8(userList));
		}
		public static int DbCSInternalLogonWithChange(string userName, string oldPassword, string newPassword)
		{
			return _DbCSInternalLogonWithChange(DbLoginIf.ToUTF8(userName), DbLoginIf.ToUTF8(oldPassword), DbLoginIf.ToUTF8(newPassword));
		}
		/// <summary>
		/// Uses a fixed 32768-character buffer with no retry, so ERR_BUF_TO_SMALL is treated like
		/// any other failure and yields an empty string; the text is read directly through the
		/// StringBuilder without UTF-8 decoding.
		/// </summary>
		public static string GetAppServerListXML(string envName, string appName)
		{
			int status, buflen;
			StringBuilder buff = new StringBuilder(32768);
			buflen=buff.Capacity;
			status = DbCSGetAppServerListXML(envName, appName, buff, ref buflen);
			if (status!=(int)errorCode.ERR_OK)
				return "";
			
			return buff.ToString();
		}

		public static int SetAppServerListXML(string envName, string appName, string xml)
		{
			return DbCSSetAppServerListXML(envName, appName, xml);
		}

		/// <summary>
		/// Starts with a 500000-character buffer and retries once on ERR_BUF_TO_SMALL; the retry
		/// passes the length left in buflen by the first call and a builder created with that
		/// capacity.
		/// </summary>
		public static string GetGroupsXML()
		{
			int status, buflen;
			StringBuilder buff = new StringBuilder(500000);

			buflen=buff.Capacity;
			status = DbCSGetGroupsXML(buff, ref buflen);
			if (status==(int)errorCode.ERR_BUF_TO_SMALL)
			{
				buff = new StringBuilder(buflen);
				status = DbCSGetGroupsXML(buff, ref buflen);
			}
			if (status!=(int)errorCode.ERR_OK)
				return "";
			
			return buff.ToString();
		}

		/// <summary>
		/// Converts the bool to the 1 or 0 the native call takes, then follows the same one-retry
		/// pattern with a 50000-character starting buffer; any failure returns an empty string.
		/// </summary>
		public static string FindServers(string envName, string appName, string tags, bool returnMultiple)
		{
			int status, buflen, multipleFlag;

			if (returnMultiple)
				multipleFlag=1;
			else
				multipleFlag=0;

			StringBuilder buff = new StringBuilder(50000);
			buflen=buff.Capacity;
			status = DbCSFindServers(envName, appName, tags, multipleFlag, buff, ref buflen);
			if (status==(int)errorCode.ERR_BUF_TO_SMALL)
			{
				buff = new StringBuilder(buflen);
				status = DbCSFindServers(envName, appName, tags, multipleFlag, buff, ref buflen);
			}
			if (status!=(int)errorCode.ERR_OK)
				return "";
			
			return buff.ToString();
		}

		/// <summary>
		/// On success returns the server text and sets port to the value the native call left in
		/// buflen; on any failure it returns an empty string and port keeps the caller's value.
		/// Only the first native call is inside the try, so an exception there (for example if the
		/// DLL or entry point cannot be loaded) gives an empty string, while an exception from the
		/// retry reaches the caller.
		/// </summary>
		public static string FindServer(string envName, string appName, string tags, ref int port)
		{
			int status, buflen;

			StringBuilder buff = new StringBuilder(1024);
			buflen=buff.Capacity;
			try
			{
				status = DbCSFindServer(envName, appName, tags, buff, ref buflen);
			}
			catch ( Exception )
			{
				return "";
			}
			if (status==(int)errorCode.ERR_BUF_TO_SMALL)
			{
				buff = new StringBuilder(buflen);
				status = DbCSFindServer(envName, appName, tags, buff, ref buflen);
			}
			if (status!=(int)errorCode.ERR_OK)
				return "";
			
			// buflen is read here as the port after the native call, not as a text length.
			port=buflen;
			return buff.ToString();
		}

		public static int SetGroupsXML(string xml)
		{
			return DbCSSetGroupsXML(xml);
		}

		/// <summary>
		/// Loads DbLCIF.dll from the folder of the running executable; once a module with that name
		/// is in the process, later DllImport lookups of the same name bind to it, so this must run
		/// before the first extern call to take effect. The handle returned by LoadLibrary is not
		/// kept or checked, so a missing file shows up only when an extern is first called.
		/// </summary>
		public static void LoadDll()
		{	
			string v1Dir= System.IO.Path.GetDirectoryName(Application.ExecutablePath);					
			string dbloginCommon= System.IO.Path.Combine(v1Dir, DbLCIF_DLL);	

			LoadLibrary( dbloginCommon );
		}
		#endregion
	}
}
