/*
 * Starts the client from command-line switches and decides whether it may run once per session.
 * When single-instance mode applies, a named mutex tells the first launch from later ones. A later
 * launch saves its switches to the registry under a generated id, posts that id to the window
 * handle read from the registry, and exits. The first launch, or any launch outside
 * single-instance mode, sets up TLS, styles and resources and runs Form1.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using QuaneRo;
using DbCapCommon;
using Infragistics.Win.AppStyling;

namespace DbCapClient
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// The -glh switch only shows a fixed string in lower and upper case; nothing else
			// reads it.
			if (args.Length > 0 && args[0].Equals("-glh"))
			{
				string test = "-sidSID";
				MessageBox.Show("Lower:" + test + ":" + " Upper:" + test.ToUpper());
			}

			string serverID = Globals.GetSwitch(args, "-sid", true);
			string environment = Globals.GetSwitch(args, "-env", true);
			string dbcState = Globals.GetSwitch(args, "-STATE", true);
			string parentApp = Globals.GetSwitch(args, "-app", true);
			// serverName stays null throughout, so a null server name is logged and saved.
			string serverName = null;
			string serverPort = Globals.GetSwitch(args, "-o", true);
			string userName = Globals.GetSwitch(args, "-u", true);
			string passWord = Globals.GetSwitch(args, "-p", true);
			string docID = Globals.GetSwitch(args, "-d", true);
			string profileName = Globals.GetSwitch(args, "-r", true);
			bool isImageCapture = !String.IsNullOrEmpty(docID);

			uint appMessage = SessionHandler.RegisterWindowMessage("DbCapture Client");
			// The decision takes whether a server id was given and whether a document id makes
			// this an image capture.
			if (SessionHandler.UseSingleInstance(!String.IsNullOrEmpty(serverID), isImageCapture))
			{
				// Create a unique Session ID
				string sessionID = "Local\\" + Assembly.GetExecutingAssembly().GetName().Name;
				using (Mutex keyMutext = new Mutex(false, sessionID))
				{
					// WaitOne with a zero timeout returns at once; false means another process in
					// this session already holds the mutex.
					if (!keyMutext.WaitOne(0, false))
					{
						uint messageId = 0;

						// Reads the stored window handle, defaulting to 0 when the "winhandle"
						// value is missing.
						int hwndRaw = QuaneRo.RegEdit.GetSetting((SessionHandler.Reg_HKCU_InstanceRoot + SessionHandler.GetSessionRegistryAlias()), "winhandle", 0);
						IntPtr hWnd = new IntPtr(hwndRaw);

						System.Threading.Thread.Sleep(100);
						DateTime messageIdSource = DateTime.Now;
						// The id is milliseconds since the start of the hour, e.g. 12:34:56.789
						// gives 789 + 56000 + 2040000 = 2096789.
						messageId = (uint)(messageIdSource.Millisecond) + (uint)(messageIdSource.Second * 1000) + (uint)(messageIdSource.Minute * 60 * 1000);

						Globals.LogClientDebugMessage("Recording vars to post servername=" + serverName + " serverport=" + serverPort + " username=" + userName + " password=" + (String.IsNullOrEmpty(passWord) ? "" : "****") + " sid=" + serverID + " env=" + environment + " profile=" + profileName + " docid=" + docID + " dbcstate=" + dbcState + " parent=" + parentApp);
						// The switches are saved under the same id that is posted next.
						SessionHandler.SaveSessionToRegistry(messageId.ToString(), serverName, serverPort, userName, passWord, serverID, environment, profileName, dbcState, docID, parentApp);

						Globals.LogClientDebugMessage("Posting message on uniqueid " + messageId.ToString());

						SessionHandler.PostMessage(hWnd, (uint)SessionHandler.WindowsMessages.WM_APP, appMessage, messageId);
					}
					else
					{
						Globals.LogClientDebugMessage("New mutex, create new app instance");
						Globals.LogClientIds();

						// Adding TLS 1.1/1.2 capability to prevent TLS connection failures
						try
						{
							// The |= keeps protocols already enabled; a failure here is only
							// logged and startup continues.
							System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11;
							System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
						}
						catch (Exception e)
						{
							Globals.LogClientDebugMessage("Failed to add TLS 1.2 as security protocol: " + e.Message);
						}

						// Forces garbage collection on launch
						GC.Collect();
						Application.EnableVisualStyles();
						Application.SetCompatibleTextRenderingDefault(false);
						V1LoadResources();
						// ReleaseMutex runs only after Application.Run returns, so the mutex stays
						// held while the form is open.
						Application.Run(new Form1(args) { WMMSG = appMessage });
						keyMutext.ReleaseMutex();
					}
				}
			}
			else
			{
				Globals.LogClientIds();
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				V1LoadResources();
				Application.Run(new Form1(args));
			}
		}
		/// <summary>
		/// Loads the message and UI resources, then applies styling from the embedded skin
		/// resource.
		/// </summary>
		private static void V1LoadResources()
		{
			string rootKey = System.Configuration.ConfigurationManager.AppSettings["StyleRegistryPath"];
			string stylePath = QuaneRo.RegEdit.GetSetting(@"HKEY_CURRENT_USER\" + rootKey, "StylePath", "");
			string style = QuaneRo.RegEdit.GetSetting(@"HKEY_CURRENT_USER\" + rootKey, "Style", "");
			COA.Globalization.MessageFactory.Instance.InitializeResource();
			COA.Globalization.UIFactory.Instance.InitializeResource();
			SyriRia.V1Styling.ApplyStyling("DbCapClient.Properties.skin", false);
		}
	}
}
