/*
 * Connects the form to a capture server, runs the start-up steps of a session, saves window and
 * grid layout to the registry, and picks which line-data grid cell to focus next. Connect fills
 * m_remoteclient over WCF or remoting, and every later server call checks that field first.
 * InitializeSession runs version, engine start, licence and login in that order, and several of
 * those steps branch on m_serverversion. GetRemoteTemplate reads m_remotedocument, so it must
 * follow GetRemoteDocument. The line-data search ranks each line's items by status and turns the
 * current-row and whole-grid results into codes 0 to 3, which the two Select methods turn into a
 * cell selection or a prompt about hidden columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using QuaneRo;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using DbCapCommon;
using DbCapRemote;
using Infragistics.Win.UltraWinEditors;
using System.Resources;
using System.Configuration;
using COA.Globalization;
using DbLoginLib;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        #region Functions

        /// <summary>
        /// Returns true only when a client object was obtained. The version argument is set only on
        /// the WCF path; the remoting path leaves it at 0. On any failure an alert or message box
        /// is shown and false is returned.
        /// </summary>
        private bool Connect(string servername, int port, ref int version)
        {
            string errmsgex = "";
            // The default of "1" means WCF is used when the registry value is missing; only an
            // explicit "0" selects remoting.
            string connmode = RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\Northwind Software\\DbCapture\\Settings", "UseWCF", "1");
            bool success = false;
            version = 0;

            if (connmode == "0")
                return ConnectRemoting(servername, port);

            UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_AttemptingToConnect", "Attempting to connect to server {0}:{1}"), servername, port.ToString()));
            // The fault flag is cleared before a new connection, because the closing handler reads
            // it to decide whether the server session can still be closed.
            ClientIf.ConnectionFaulted = false;
            m_wcfconnection = new wcfClientService();

            // Both sides are lowered before comparing, so "tcp", "Tcp" and "TCP" all select the
            // same branch. Each branch passes the same ref fields, so the three transports fill
            // m_remoteclient and m_filetransfer in the same way.
            if(System.Convert.ToString(ConfigurationSettings.AppSettings["protocol"]).ToLower() == System.Convert.ToString("TCP").ToLower())
            {
                success = m_wcfconnection.ConnectWcf(servername, ref m_remoteclient, ref m_filetransfer, port, ref version, ref errmsgex);
            }
            else if (System.Convert.ToString(ConfigurationSettings.AppSettings["protocol"]).ToLower() == System.Convert.ToString("HTTP").ToLower())
            {
                success = m_wcfconnection.ConnectWcfHttp(servername, ref m_remoteclient, ref m_filetransfer, port, ref version, ref errmsgex);
            }
            else if (System.Convert.ToString(ConfigurationSettings.AppSettings["protocol"]).ToLower() == System.Convert.ToString("HTTPS").ToLower())
            {
                success = m_wcfconnection.ConnectWcfHttps(servername, ref m_remoteclient, ref m_filetransfer, port, ref version, ref errmsgex);
            }
            else
            {
                // Any protocol value other than TCP, HTTP or HTTPS stops here, before a connection
                // is attempted, and the status line is not updated.
                MessageBox.Show("Please enter valid protocol.");
                return false;
            }

            if (!success)
            {
                // The failed connection object is dropped, so a failed attempt does not leave one
                // behind.
                m_wcfconnection = null;
                ErrorAlert("Connect", (errmsgex));
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_UnableToConnect", "Unable to connect"));
                return false;
            }

            UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_SuccessfullyConnected", "Successfully connected to server {0}:{1}"), servername, port.ToString()));
            return true;
        }

        private bool ConnectRemoting(string servername, int port)
        {
            string remoteuri = "DbCaptureClientURI";
            string objectremoteuri = "tcp://" + servername + ":" + port.ToString() + "/" + remoteuri;
            string errmsg = "";

            try
            {
                UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_AttemptingToConnect", "Attempting to connect to server {0}:{1}"), servername, port.ToString()));
                // GetObject only creates a proxy. A server that cannot be reached usually shows up
                // on the first remote call below, which the catch block reports.
                m_dbcapclassfactory = (DbCapClassFactoryDef)Activator.GetObject(typeof(DbCapClassFactoryDef), objectremoteuri);
                UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_AttemptingToCreateRemoteConnection", "Attempting to create remote connection for server {0}:{1}"), servername, port.ToString()));
                m_remoteclient = m_dbcapclassfactory.CreateClientInteractive(ref errmsg);
                // A null client without an exception means the server refused the request, and it
                // explains why in errmsg.
                if (m_remoteclient == null)
                {
                    ErrorAlert("Connect", errmsg);
                    return false;
                }
                UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_SuccessfullyConnected", "Successfully connected to server {0}:{1}"), servername, port.ToString()));
                return true;
            }
            catch (System.Exception ex)
            {
                ErrorAlert("Connect", Globals.FormattedErrorMessage(ex));
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_UnableToConnect", "Unable to connect"));
                return false;
            }
        }

        /// <summary>
        /// Each step must succeed before the next one runs. The version comes first because engine
        /// start and licence checking choose their server calls by m_serverversion. Returns false
        /// at the first failing step; each step shows its own alert.
        /// </summary>
        private bool InitializeSession()
        {
            int result = 0;
            bool success = false;
            // The version is fetched only while it is still 0, so a value already set by an
            // earlier call is reused.
            if (m_serverversion == 0)
            {
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_GettingVersion", "Getting version"));
                success = GetVersion();
                if (!success)
                    return false;
            }
            UpdateMainStatusControl(MessageFactory.GetString("MainStatus_InitialisingSession", "Initialising DbCapture session"));
            success = EngineInit();
            if (!success)
                return false;

            UpdateMainStatusControl(MessageFactory.GetString("MainStatus_ValidatingLicense", "Validating license"));
            result = LicenceValidation();
            // LicenceValidation returns 0 on failure, and any negative result is treated as a
            // failure as well.
            if (result <= 0)
                return false;

            // The login route depends on the login mode: either a token is set on the server or
            // the interactive authentication runs, where a status of 0 means it failed.
            if (UseDbLogin())
            {
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_SettingLoginStatusOnServer", "Setting user login status on server"));
                if (!SetLogonToken())
                    return false;
            }
            else
            {
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_UserAuthentication", "User authentication"));
                int status = AuthenticationProcess();
                if (status == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the profile from the "-r" command-line switch and falls back to the last saved
        /// profile, or "" if none was saved. SelectProfile takes the name by ref, so the name saved
        /// on success is the one it returned, which may differ from the name passed in.
        /// </summary>
        private bool SelectProfileProcess()
        {
            bool success = false;
            m_profilename = Globals.GetSwitch(m_args, "-r", true);
            if (m_profilename == null)
                m_profilename = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "profile", "");
            success = SelectProfile(ref m_profilename);
            if (success)
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "profile", m_profilename);
            return success;
        }
        /// <summary>
        /// Same as the overload above, but a null or empty argument is what triggers the fallback
        /// to the saved profile.
        /// </summary>
        private bool SelectProfileProcess(string profilename)
        {
            bool success = false;
            m_profilename = profilename;
            if(string.IsNullOrEmpty(m_profilename))
                m_profilename = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "profile", "");
            success = SelectProfile(ref m_profilename);
            if (success)
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "profile", m_profilename);
            return success;
        }

        /// <summary>
        /// Reads the registry value "local" (default 0); only the value 1 turns on local mode. The
        /// server version picks the init call: 104 and above also returns m_usedbase, 103 adds the
        /// running environment and the login-library version, and older servers get only the client
        /// version. For example, version 105 takes the first branch. If GetVersion has not run,
        /// m_serverversion is 0 and the oldest call is used.
        /// </summary>
        private bool EngineInit()
        {
            bool success = false;
            string errmsg = "";
            bool local = false;
            int locenable = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Northwind Software\\DbCapture\\Settings", "local", 0);

            if (locenable == 1)
            {
                local = true;
            }

            if (m_remoteclient == null)
            {                
                ErrorAlert("Initialize", MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return false;
            }


            if (m_serverversion >= 104)
            {
                success = ClientIf.TryEngineInitEx(m_remoteclient,this.m_runningEvn, this.m_dbliversion, this.m_clientversion, local, m_server, m_port, ref m_usedbase, ref errmsg);
            }
            else if (m_serverversion >= 103)
            {
                success = ClientIf.TryEngineInit(m_remoteclient,this.m_runningEvn, this.m_dbliversion, this.m_clientversion, local, m_server, m_port, ref errmsg);
            }
            else
            {
                success = ClientIf.TryEngineInit(m_remoteclient, this.m_clientversion, local, m_server, m_port, ref errmsg);
            }

            if (!success)
            {
                ErrorAlert("Initialize", errmsg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// m_serverversion is updated only on success, so a failed lookup leaves it at 0 and
        /// InitializeSession will try again next time.
        /// </summary>
        private bool GetVersion()
        {
            int version = 0;
            string errmsg = "";

            if (m_remoteclient == null)
            {
                ErrorAlert("Version", MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return false;
            }

            version = ClientIf.TryGetVersion(m_remoteclient, ref errmsg);
            // A version of 0 or less is treated as an error, and errmsg carries the reason.
            if (version <= 0)
            {
                ErrorAlert("Version", errmsg);
                return false;
            }
            m_serverversion = version;

            return true;
        }

        /// <summary>
        /// Returns the server's licence result; 0 means failure and is the only value that shows an
        /// alert. The result starts at 1, so it is 1 only if the chosen call returns 1.
        /// </summary>
        private int LicenceValidation()
        {
            int result = 1;
            string errmsg = "";

            if (m_remoteclient == null)
            {
                ErrorAlert("License", MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return 0;
            }

            WaitCursorEnabled(true);
            // Servers at 107 and above also report whether OCR is licensed. The line-tag flag from
            // that call is not kept.
            if (m_serverversion >= 107)
            {
                bool linetagdata = false;
                result = ClientIf.TryLicenceValidation3(m_remoteclient, ref m_licensenumber, ref m_companyname, ref m_linelevellicensed, ref m_ocrlicensed, ref linetagdata, ref errmsg);
            }
            else
            {
                result = ClientIf.TryLicenceValidation(m_remoteclient, ref m_licensenumber, ref m_companyname, ref m_linelevellicensed, ref errmsg);
            }

            // The enabled flags start out equal to what is licensed. For servers below 107,
            // m_ocrlicensed is not set here, so m_ocrenabled takes whatever value that field
            // already held.
            m_linelevelenabled = m_linelevellicensed;
            m_ocrenabled = m_ocrlicensed;

            WaitCursorEnabled(false);
            if(result == 0)
                ErrorAlert("License", errmsg);
            return result;
        }

        /// <summary>
        /// On success, sid holds the server session id and m_permissions holds the user's rights,
        /// both filled by ref. The wait cursor is shown only while the remote call runs.
        /// </summary>
        private bool Logon(string username, string password, ref int sid)
        {
            bool loggedon = false;
            string errmsg = "";

            if (m_remoteclient == null)
            {
                ErrorAlert("Login", MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return false;
            }

            WaitCursorEnabled(true);
            loggedon = ClientIf.TryFileLogon(m_remoteclient, username, password, ref sid, ref m_permissions, ref errmsg);
            WaitCursorEnabled(false);
            if (!loggedon)
                ErrorAlert("Login", errmsg);
            return loggedon;
        }

        /// <summary>
        /// Chooses the profile call by login mode. The name is passed by ref so the server can
        /// return the profile it actually selected.
        /// </summary>
        private bool SelectProfile(ref string name)
        {
            bool success = false;
            string errmsg = "";

            if (m_remoteclient == null)
            {
                ErrorAlert(MessageFactory.GetString("Prompt_SelectProfile", "Select Profile"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return false;
            }

            WaitCursorEnabled(true);
            if (UseDbLogin())
            {
                success = ClientIf.TryDbLISelectProfile(m_remoteclient, ref name, ref errmsg);
            }
	        else
            {
                success = ClientIf.TryfileSelectProfile(m_remoteclient, ref name, ref errmsg);
            }
            WaitCursorEnabled(false);
            if (!success)
            {
                ErrorAlert(MessageFactory.GetString("Prompt_SelectProfile", "Select Profile"), errmsg);
            }
            return success;
        }

        /// <summary>
        /// The cast and the remote call are both inside the try block, so a client of the wrong
        /// type or a remote failure is reported the same way, and m_remotedocument is then null.
        /// </summary>
        private bool GetRemoteDocument()
        {
            if (m_remoteclient == null)
            {
                ErrorAlert("Get Remote Document", MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return false;
            }
            try
            {
                m_remotedocument = ((ClientInteractiveDef)m_remoteclient).GetDocument();
                return true;
            }
            catch(System.Exception ex)
            { 
                ErrorAlert("Get Remote Document", Globals.FormattedErrorMessage(ex));
                m_remotedocument = null;
                return false;
            }
        }

        /// <summary>
        /// Requires GetRemoteDocument to have succeeded first. A null template from the server is
        /// reported as its own error instead of being returned as success.
        /// </summary>
        private bool GetRemoteTemplate()
        {
            if (m_remotedocument == null)
            {
                ErrorAlert("Get Remote Template", "Unable to access remote document data");
                return false;
            }
            try
            {
                m_remotetemplate = ((DocumentDef)m_remotedocument).GetTemplateRemote();
                if (m_remotetemplate == null)
                {
                    ErrorAlert("Get Remote Template", "Unable to access remote template");
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                ErrorAlert("Get Remote Template", Globals.FormattedErrorMessage(ex));
                m_remotetemplate = null;
                return false;
            }
        }

        /// <summary>
        /// Position and size are saved only when the form is not minimized, so minimized
        /// coordinates never replace the last usable ones. The window state is always saved as an
        /// int.
        /// </summary>
        private void RegSaveFormDimensions()
        {
            if (WindowState != FormWindowState.Minimized)
            {
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Left", this.Left);
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Top", this.Top);
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Width", this.Width);
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Height", this.Height);
            }
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "State", (int)WindowState);
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "TopPanelHeight", splitContainer1.SplitterDistance);
            // The right-hand panel width is stored instead of the splitter distance. For example,
            // a client width of 1000 and a splitter at 700 store 300.
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "TagStatPanelWidth", splitContainer2.ClientRectangle.Width - splitContainer2.SplitterDistance);
            // The bottom panel height is stored in the same way: the container height minus the
            // splitter distance.
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "StatusPanelHeight", splitContainer3.Height - splitContainer3.SplitterDistance);
        }

        private void RegSaveImageSelection()
        {
            // The selection mode is saved only when template extraction configuration is enabled.
            if (TemplateExtractionConfigureEnabled())
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "SelectionMode", (int)m_imageselectionmode);
        }

        /// <summary>
        /// With a faulted connection in single-instance mode, and when this is not a system
        /// shutdown, child displays are closed and the application exits without saving layout.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            string errmsg="";

            if (ClientIf.ConnectionFaulted && SessionHandler.UseSingleInstance(!string.IsNullOrEmpty(m_cmd_arg_sid), m_oneshotmode) && !m_systemshutdown)
            {
                // Send messages to any child forms to close if they are open
                SetClosedDocumentDisplay();
                ExitApplication();
                return;
            }

            RegSaveFormDimensions();
            RegSaveImageSelection();
            ClearBitmap();
            CloseDocument();

            // The same test runs again after the layout has been saved and the document closed, so
            // a fault flagged during those steps also leads straight to exit.
            if (ClientIf.ConnectionFaulted && SessionHandler.UseSingleInstance(!string.IsNullOrEmpty(m_cmd_arg_sid), m_oneshotmode) && !m_systemshutdown)
            {
                // Send messages to any child forms to close if they are open
                SetClosedDocumentDisplay();
                ExitApplication();
                return;
            }

            // In single-instance mode outside a shutdown, the close is cancelled and the form is
            // only hidden, so the process stays alive. In parent-application mode, tmCloseAllowed
            // is started with a 2000 ms interval.
            if (SessionHandler.UseSingleInstance(!string.IsNullOrEmpty(m_cmd_arg_sid),m_oneshotmode) && !m_systemshutdown)
            {
                e.Cancel = true;
                this.Visible = false;
                if (SessionHandler.ParentAppMode(!string.IsNullOrEmpty(m_cmd_arg_sid)))
                {
                    tmCloseAllowed.Interval = 2000;
                    tmCloseAllowed.Enabled = true;
                }
                CloseOwnedForms();
            }
            else
            {

                // The server session is closed only while the connection is not faulted. The WCF
                // connection and the login session are ended in every case.
                if (!ClientIf.ConnectionFaulted)
                {
                    ClientIf.TryCloseSession(m_remoteclient, ref errmsg);
                }
                CloseWCFConnection(m_wcfconnection);
                m_wcfconnection = null;
                if (UseDbLogin())
                {
                    m_dblilogon.EndSession();
                }
            }
        }

        /// <summary>
        /// Returns without saving unless the grid has a first band with at least three columns and
        /// both the connection and the document exist. The widths are stored under a key per
        /// profile: the base TagColumns key with the profile name added, or the base key alone when
        /// the profile name is empty.
        /// </summary>
        private void RegSaveTagsColumns()
        {
            if (ultraGridTags == null)
                return;
            if (ultraGridTags.DisplayLayout.Bands.Count == 0)
                return;
            if (ultraGridTags.DisplayLayout.Bands[0].Columns.Count < 3)
                return;
            if (m_remoteclient == null || m_remotedocument == null)
                return;

            string parentkey = "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm\\TagColumns\\";
            if (!string.IsNullOrEmpty(m_profilename))
                parentkey += m_profilename;
            string namecol = "Name";
            string imagecol = "Image";
            string valuecol = "Value";
            RegEdit.SaveSetting(parentkey, "Name_Width", ultraGridTags.DisplayLayout.Bands[0].Columns[namecol].Width);
            RegEdit.SaveSetting(parentkey, "Image_Width", ultraGridTags.DisplayLayout.Bands[0].Columns[imagecol].Width);
            RegEdit.SaveSetting(parentkey, "Value_Width", ultraGridTags.DisplayLayout.Bands[0].Columns[valuecol].Width);
        }

        #region SelectNextLineDataCell

        /// <summary>
        /// Picks the cell to focus within row rowidx. Only servers at 106 and above run the row
        /// search. Otherwise state stays 0 and the left-most cell of row 0 is selected.
        /// </summary>
        private void SelectNextLineEntryDataCell(int rowidx)
        {
            int state = 0;
            int badrowidx = 0;
            int badcolidx = 0;
            string badheadername = "";
            int leftmostidx = 0;
            if (m_remotedocument == null)
            {
                ErrorAlert("Select Next Cell", "Unable to access remote document data");
                return;
            }
            leftmostidx = GetLeftMost();
            int result;
            if (m_serverversion >= 106)
            {
                result = GetLineDataCellInMostErrorForCurrentLine(rowidx, mnuShowHidden.Checked, out state, out badrowidx, out badcolidx, out badheadername);
                // A result of 3 means a column from m_ultralineheaderkeys needs attention. If the
                // user chooses Yes, column visibility is restored so the bad cell can be shown and
                // selected; if No, the left-most cell of that row is selected instead.
                if (result == 3)
                {
                    string errmsg = MessageFactory.GetString("Select_Next_Line_Ultra_Hidden_Err_Msg", "Hidden line data requires attention. Do you wish to display hidden columns?");
                    string caption = MessageFactory.GetString("Select_Next_Line_Hidden_Err_Title", "Select Next Line Data Cell");
                    System.Windows.Forms.DialogResult btnresult = MessageBox.Show(errmsg, caption, System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Asterisk);
                    if (btnresult == System.Windows.Forms.DialogResult.Yes)
                    {
                        RestoreLineColumnDefaultsDefaults((int)RestoreGridDefaultsEnum.COLUMN_VISIBILITY);
                        SelectLineDataCell(badrowidx, badcolidx, false, false);
                        return;
                    }
                    SelectLineDataCell(badrowidx, leftmostidx, false, false);
                    return;
                }
                else if (!mnuShowHidden.Checked && result == 2)
                {
                    SelectLineDataCell(badrowidx, leftmostidx, false, false);
                    ErrorAlert(MessageFactory.GetString("Select_Next_Line_Hidden_Err_Title", "Select Next Line Data Cell"), MessageFactory.GetString("Select_Next_Line_Hidden_Err_Msg", "Hidden line data requires attention, contact administrator."));
                    return;
                }
            }
            // State 0 means nothing in the row needs attention, so the left-most cell is selected.
            if (state == 0)
            {
                SelectLineDataCell(badrowidx, leftmostidx, false, false);
                return;
            }
            // The column is found by header name in m_lineheaderkeys rather than from badcolidx. A
            // name that is not found falls back to the left-most cell.
            LineHeaderKey failkey = m_lineheaderkeys.FindLineHeaderKey(badheadername);
            if (failkey == null)
            {
                SelectLineDataCell(badrowidx, leftmostidx, false, false);
                return;
            }
            SelectLineDataCell(badrowidx, failkey.ColIndex, false, false);
        }


        /// <summary>
        /// Searches from the current selection (m_selectedlinerowindex and m_selectedlinecolindex)
        /// across the whole grid. When nothing needs attention, the fallback is the bottom-right
        /// cell, found from the last row and GetRightMost.
        /// </summary>
        private void SelectNextLineDataCell()
        {
            int state = 0;
            int badrowidx = 0;
            int badcolidx = 0;
            bool ok = false;
            string errmsg = "";
            string badheadername = "";
            int rightmostidx = 0;
            int bottomidx = 0;
            if (m_remotedocument == null)
            {
                ErrorAlert("Select Next Cell", "Unable to access remote document data");
                return;
            }
            bottomidx = ultraGridLineData.Rows.Count - 1;
            rightmostidx = GetRightMost();

            int result;
            if (m_serverversion >= 106)
            {
                result = GetLineDataCellInMostError(m_selectedlinerowindex, m_selectedlinecolindex,mnuShowHidden.Checked, out state, out badrowidx, out badcolidx, out badheadername);
                if (result == 3)
                {
                    string errmsg1 = MessageFactory.GetString("Select_Next_Line_Ultra_Hidden_Err_Msg", "Hidden line data requires attention. Do you wish to display hidden columns?");
                    string caption = MessageFactory.GetString("Select_Next_Line_Hidden_Err_Title", "Select Next Line Data Cell");
                    System.Windows.Forms.DialogResult btnresult = MessageBox.Show(errmsg1, caption, System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Asterisk);
                    if (btnresult == System.Windows.Forms.DialogResult.Yes)
                    {
                        RestoreLineColumnDefaultsDefaults((int)RestoreGridDefaultsEnum.COLUMN_VISIBILITY);
                        SelectLineDataCell(badrowidx, badcolidx, false, false);
                        return;
                    }
                    SelectLineDataCell(bottomidx, rightmostidx, false, false);
                    return;
                }
                else if (!mnuShowHidden.Checked && result == 2)
                {
                    SelectLineDataCell(bottomidx, rightmostidx, false, false);
                    ErrorAlert(MessageFactory.GetString("Select_Next_Line_Hidden_Err_Title", "Select Next Line Data Cell"), MessageFactory.GetString("Select_Next_Line_Hidden_Err_Msg", "Hidden line data requires attention, contact administrator."));
                    return;
                }
            }
            else
            {
                // Servers below 106 let the remote document find the worst line cell instead of
                // searching locally.
                ok = DbCapCommon.ClientIf.TryGetNextMostLineDataError(m_remotedocument, ref badrowidx, ref badcolidx, ref badheadername, ref state, ref errmsg);
                if (ok == false) // If error occurs the errmsg contains the error message
                {
                    ErrorAlert("Hidden tag data requires attention", errmsg);
                    return;
                }
            }
            // The rest matches SelectNextLineEntryDataCell, except that the fallback is the
            // bottom-right cell instead of the start of a row.
            if (state == 0)
            {
                SelectLineDataCell(bottomidx, rightmostidx, false, false);
                return;
            }
            LineHeaderKey failkey = m_lineheaderkeys.FindLineHeaderKey(badheadername);
            if (failkey == null)
            {
                SelectLineDataCell(bottomidx, rightmostidx, false, false);
                return;
            }
            SelectLineDataCell(badrowidx,failkey.ColIndex, false,false);
        }

        /// <summary>
        /// Ranks one line's items into three groups: columns from m_ultralineheaderkeys, hidden
        /// columns while hidden columns are not shown, and visible columns. A visible item with
        /// status NEEDS_USER_INPUT ends the search at once with result 1. Otherwise the highest
        /// status wins within each group, and since the test is strictly greater, the first column
        /// wins a tie. Between groups, the first group returns 3, then the hidden group returns 2,
        /// then the visible group returns 1 (state 0 when nothing was found). For example, a
        /// visible status 2 and a hidden status 1 give result 2 and point at the hidden column.
        /// </summary>
        private int LineItemDataCellInMostError(LineData objlinedata,  bool bshowhidden, out int state, out int colidx, out string name)
        {
            int index = 0;

            int errstate1 = 0;
            int errstate2 = 0;
            int errstate3 = 0;

            int errcolidx2 = 0;
            int errcolidx3 = 0;

            string errcolname2 = "";
            string errcolname3 = "";

            int linkerrstate = 0;
            int linkerrcolidx = 0;
            string linkerrcolname = "";        

            List<LineHeader> lineheaders = null;
            List<LineHeaderKey> lineheaderkeys = null;
            OrderLineHeadersToDisplaySequence(out lineheaderkeys, out lineheaders);
            // lineheaders and lineheaderkeys are parallel lists in display order, and index keeps
            // them aligned. The line item itself is found through the key's HeaderIndex, because
            // display order differs from data order.
            foreach(LineHeaderKey linehdrkey in lineheaderkeys)
            {
                LineHeader hdr = lineheaders[index];
                LineItemData lineitem = objlinedata.LineItems[linehdrkey.HeaderIndex];

                if(linehdrkey.UltraHidden)
                {
                    if (lineitem.Status > linkerrstate)
                    {
                        linkerrstate = lineitem.Status;
                        linkerrcolidx = linehdrkey.ColIndex;
                        linkerrcolname = hdr.Name;
                        linkerrstate = lineitem.Status;
                    }
                }
                else if (hdr.Hidden > 0 && !bshowhidden)
                {
                    if (lineitem.Status > errstate2)
                    {
                        errstate2 = lineitem.Status;
                        errcolidx2 = linehdrkey.ColIndex;
                        errcolname2 = hdr.Name;
                    }
                }
                else
                {
                    if (lineitem.Status == (int)StatusCode.NEEDS_USER_INPUT)
                    {
                        colidx = linehdrkey.ColIndex;
                        state = lineitem.Status;
                        name = hdr.Name;
                        return 1;
                    }
                    else if (lineitem.Status > errstate1)
                    {
                        errstate3 = lineitem.Status;
                        errcolidx3 = linehdrkey.ColIndex;
                        errcolname3 = hdr.Name;
                        errstate1 = errstate3;
                    }
                }
                index++;
            }

            if (linkerrstate > 0) //Any links remaining considered only when ultra data is properly entered
            {
                state = linkerrstate;
                colidx = linkerrcolidx;
                name = linkerrcolname;
                return 3;
            }

            if (errstate2 > 0)
            {
                state = errstate2;
                colidx = errcolidx2;
                name = errcolname2;
                return 2;
            }
            state = errstate3;
            colidx = errcolidx3;
            name = errcolname3;
            return 1;
        }
        /// <summary>
        /// Merges the whole-grid result with the current row's result and returns the chosen state,
        /// row, column and header name. A whole-grid result of 3 is returned at once. So is a
        /// result of 2 while hidden columns are not shown.
        /// </summary>
        private int GetLineDataCellInMostError(int rowidxin, int colidxin, bool bshowhidden, out int state, out int rowidx, out int colidx, out string name)
        {
            bool usecurrent = false;
            int badrowidx = 0;
            int badcolidx = 0;
            string badheadername = "";
            int locresult1 = 0;
            int locresult2 = 0;

            int globalstate = 0;
            int globalrowidx = 0;
            int globalcolidx = 0;
            string globalheadername = "";
            int badstate = 0;

            locresult1 = GetLineDataCellInMostErrorGlobalToEndFromStart(rowidxin, bshowhidden, out globalstate, out globalrowidx, out globalcolidx, out globalheadername);
            if (locresult1 == 3) // Error found below/behind current row
            {
                state = globalstate;
                rowidx = globalrowidx;
                colidx = globalcolidx;
                name = globalheadername;
                return locresult1;
            }
            else if (!bshowhidden && locresult1 == 2) 
            {
                state = globalstate;
                rowidx = globalrowidx;
                colidx = globalcolidx;
                name = globalheadername;
                return locresult1;
            }

            locresult2 = GetLineDataCellInMostErrorForCurrentLine(rowidxin, bshowhidden, out badstate, out badrowidx, out badcolidx, out badheadername);
            // When only one side reports hidden data (2) and the other side found nothing at all,
            // the side with the hidden data is returned.
            if (locresult2 == 2 || locresult1 == 2)
            {
                if (locresult2 == 2 && locresult1 != 2)
                {
                    if (globalstate == 0)
                    {
                        state = badstate;
                        rowidx = rowidxin;
                        colidx = badcolidx;
                        name = badheadername;
                        return locresult2;
                    }
                }
                else if (locresult2 != 2 && locresult1 == 2)
                {
                    if (badstate == 0)
                    {
                        state = globalstate;
                        rowidx = globalrowidx;
                        colidx = globalcolidx;
                        name = globalheadername;
                        return locresult1;
                    }
                }
            }
            // Otherwise the current row wins if it needs user input, or if it has any status while
            // the rest of the grid does not need input. Only a NEEDS_USER_INPUT elsewhere takes
            // the focus away from a problem in the current row.
            if (badstate == (int)StatusCode.NEEDS_USER_INPUT)
            {
                usecurrent = true;
            }
            else if (badstate != 0 && globalstate != (int)StatusCode.NEEDS_USER_INPUT)
            {
                usecurrent = true;
            }

            if (usecurrent)
            {
                state = badstate;
                rowidx = rowidxin;
                colidx = badcolidx;
                name = badheadername;
                // The chosen side's code is kept when it was 2. Otherwise state 0 gives 0 and any
                // other state gives 1.
                if (locresult2 == 2)
                    return 2;
                else if (state == 0)
                    return 0;
                return 1;
            }

            state = globalstate;
            rowidx = globalrowidx;
            colidx = globalcolidx;
            name = globalheadername;
            if (locresult1 == 2)
                return 2;
            else if (state == 0)
                return 0;
            return 1;
        }

        /// <summary>
        /// Checks one grid row. An index out of range, a missing Tag or a Tag that is not an
        /// integer returns 0 with every out value cleared. The Tag holds the index into
        /// m_documentdata.LineData, so grid row 3 with Tag "7" reads LineData[7], since grid order
        /// can differ from data order.
        /// </summary>
        private int GetLineDataCellInMostErrorForCurrentLine(int rowidxin, bool bshowhidden, out int state, out int rowidx, out int colidx, out string name)
        {
            int ok = 0;
            LineData objlinedata = null;
            name = "";
            rowidx = 0;
            colidx = 0;
            state = 0;
            if (rowidxin < 0 || rowidxin >= ultraGridLineData.Rows.Count)
                return 0;
            UltraGridRow row = ultraGridLineData.Rows[rowidxin];
            if (row.Tag == null)
            {
                return 0;
            }
            int locindx = 0;
            if(!Int32.TryParse(row.Tag.ToString(), out locindx))
            {
                return 0;
            }
            objlinedata = m_documentdata.LineData[locindx];

            ok = LineItemDataCellInMostError(objlinedata, bshowhidden, out state, out colidx, out name);

            rowidx = rowidxin;
            return ok;
        }

        /// <summary>
        /// Builds parallel key and header lists in display order. First come the keys in
        /// m_ultralineheaderkeys, each with a copy of its header; copies of the headers for those
        /// keys get Hidden set to 2. Then every header with Hidden equal to 1 is added with a new
        /// key whose ColIndex is 0. Headers are copied, so setting Hidden here leaves m_lineheaders
        /// unchanged. The returned list is the same list as the lineheaders out value.
        /// </summary>
        private List<LineHeader> OrderLineHeadersToDisplaySequence(out List<LineHeaderKey> linehdrkeys, out List<LineHeader> lineheaders)
        {
            int index = 0;
            lineheaders = new List<LineHeader>();
            linehdrkeys = new List<LineHeaderKey>();
            foreach (LineHeaderKey linehdrkey in m_ultralineheaderkeys)
            {
                LineHeader hdr = m_lineheaders[linehdrkey.HeaderIndex].Copy();
                if(linehdrkey.UltraHidden)
                {
                    hdr.Hidden = 2;
                }
                lineheaders.Add(hdr);
                linehdrkeys.Add(linehdrkey);
            }
            LineHeaderKey linehdrkey1;
            foreach (LineHeader hdr in m_lineheaders)
            {
                if (hdr.Hidden == 1)
                {
                    linehdrkey1 = new LineHeaderKey();
                    linehdrkey1.HeaderIndex = index;
                    linehdrkey1.Name = hdr.Name;
                    linehdrkey1.DisplayName = hdr.DisplayName;
                    linehdrkey1.ColDisplayIndex = 0;
                    linehdrkey1.ColIndex = 0;
                    linehdrkey1.UltraHidden = false;

                    lineheaders.Add(hdr.Copy());
                    linehdrkeys.Add(linehdrkey1);
                }
                index++;
            }

            return lineheaders;
        }
        /// <summary>
        /// Searches in two ranges, from rowidxin to the row count and then from 0 to rowidxin. A
        /// cell needing user input in the first range wins at once, then one in the second range,
        /// so the search continues forward from the current row and wraps to the top.
        /// </summary>
        private int GetLineDataCellInMostErrorGlobalToEndFromStart(int rowidxin, bool bshowhidden, out int state, out int rowidx, out int colidx, out string name)
        {
            int ok = 0;
            int status = 0;
            int badrowidx = 0;
            int badcolidx = 0;
            string badheadername = "";
            int ok2 = 0;

            int state2 = 0;
            int rowidx2 = 0;
            int colidx2 = 0;
            string name2 = "";

            state = 0;
            rowidx = 0;
            colidx = 0;
            name = "";

            ok = GetLineDataCellInMostErrorGlobal(rowidxin, ultraGridLineData.Rows.Count, bshowhidden, out status, out badrowidx, out badcolidx, out badheadername);
            if (ok == 1 && status == (int)StatusCode.NEEDS_USER_INPUT)
            {
                state = status;
                rowidx = badrowidx;
                colidx = badcolidx;
                name = badheadername;
                return ok;
            }

            ok2 = GetLineDataCellInMostErrorGlobal(0, rowidxin, bshowhidden, out state2, out rowidx2, out colidx2, out name2);
            if (ok2 == 1 && state2 == (int)StatusCode.NEEDS_USER_INPUT)
            {
                state = state2;
                rowidx = rowidx2;
                colidx = colidx2;
                name = name2;
                return ok2;
            }
            // Without a needs-input cell, the second range wins if its result code is higher, or
            // else if its state is higher. On a tie the first range is kept. For example, ok 1
            // with status 2 against ok2 1 with state 3 returns the second range.
            if (ok2 > ok)
            {
                state = state2;
                rowidx = rowidx2;
                colidx = colidx2;
                name = name2;
                return ok2;
            }
            if (state2 > status)
            {
                state = state2;
                rowidx = rowidx2;
                colidx = colidx2;
                name = name2;
                return ok2;
            }
            state = status;
            rowidx = badrowidx;
            colidx = badcolidx;
            name = badheadername;
            return ok;

        }
        #endregion SelectNextLineDataCell

        #endregion Functions
    }
}
