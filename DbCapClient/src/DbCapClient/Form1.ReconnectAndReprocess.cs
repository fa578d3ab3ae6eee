/*
 * Handles the form's work for one DbCapture server session: reconnecting and logging in,
 * reprocessing or resetting the open document's extractions, drawing the zoomed page area, and
 * answering permission questions. ServerReconnect runs a fixed chain: close any open document,
 * connect, check the version, initialise the engine, validate the licence, log in and pick a
 * profile. The reprocess, reset and rollback paths each call the server through ClientIf on
 * m_remotedocument, then read document data back and redraw the grids. The shared fields
 * m_accesslevel, m_ocrenabled and m_serverversion drive many of the enable and visibility checks.
 * So these fields must be set before the control-state methods run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Drawing2D;

using QuaneRo;
using V1DocumentList;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;

using COA.Globalization;

using DbCapCommon;



// Control List

// ultraGridLineData
// picImageSelect

// Toolstrips
// tlbAnchorConfig

namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        /// <summary>
        /// Returns false as soon as any step fails, leaving the form with whatever that step
        /// changed; it returns true once login has passed, even if no profile is then chosen.
        /// </summary>
        private bool ServerReconnect(string servername, string strport)
        {
            int numport = 0;
            int valport = 0;
            bool success = false;

            int permissions = 0;
            int res = 0;

            // A port string that does not parse leaves valport at 0, so Connect is called with
            // port 0 rather than the call being refused here.
            if (Int32.TryParse(strport, out numport))
            {
                valport = numport;
            }

            // If document being processed close it.
            if (m_pages != null)
            {
                if (m_remoteclient != null)
                {
                    if (m_remotedocument != null)
                    {
                        // The open document is closed only when pages, the remote client and the
                        // remote document are all present; otherwise nothing is closed before the
                        // old connection is dropped.
                        CloseDocument();
                    }
                }
            }

            // Close WCF connection if not already closed
            CloseWCFConnection(m_wcfconnection);

            // Create a new WCF connection as server name or port may have changed.
            m_wcfconnection = null;

            // The wait cursor is switched off straight after Connect, whatever the result, so a
            // failed connect never leaves the busy cursor showing.
            WaitCursorEnabled(true);
            // Connect may fill m_serverversion through the ref; a value still 0 afterwards
            // triggers the separate version handshake below.
            success = Connect(servername, valport, ref m_serverversion);
            WaitCursorEnabled(false);

            if (!success)
            {
                return (false);
            }

            // The server name and port are stored and written to the registry once the connection
            // is up. So if a later step such as licence or login fails, the new server is still
            // remembered for next time.
            m_server = servername;
            m_port = valport;

            SaveServerNameToRegistry(m_server);
            SaveServerPortToRegistry(m_port.ToString());

            // Many later calls check m_serverversion >= 107 to pick their newer form. This
            // handshake has to set the value before EngineInit and the login step run.
            if (m_serverversion == 0)
            {
                // Do a handshake
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_GettingVersion", "Getting version"));
                success = GetVersion();
                if (!success)
                {
                    return (false);
                }
            }

            UpdateMainStatusControl(MessageFactory.GetString("MainStatus_InitialisingSession", "Initialising DbCapture session"));
            success = EngineInit();
            if (!success)
            {
                return (false);
            }

            UpdateMainStatusControl(MessageFactory.GetString("MainStatus_ValidatingLicense", "Validating license"));
            permissions = LicenceValidation();

            // LicenceValidation must return a positive value; zero or a negative result stops the
            // reconnect.
            if (permissions <= 0)
            {
                return (false);
            }

            // With the login service in use, the server is given a logon token; otherwise the
            // client runs its own authentication, where a result of 0 means failure.
            if (UseDbLogin())
            {
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_SettingLoginStatusOnServer", "Set user login status on server"));
                if (!SetLogonToken())
                {
                    return (false);
                }
            }
            else
            {
                UpdateMainStatusControl(MessageFactory.GetString("MainStatus_UserAuthentication", "User authentication"));
                res = AuthenticationProcess();

                if (res == 0)
                {
                    return (false);
                }
            }

            // A failed profile selection does not fail the reconnect; it only skips saving the
            // profile name to the current user's settings.
            success = SelectProfile(ref m_profilename);

            if (success)
            {
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "profile", m_profilename);
            }

            return (true);
        }

        /// <summary>
        /// Tells the server which login session this user holds and fills both m_permissions and
        /// m_accesslevel, so the two stay consistent whichever server version answers.
        /// </summary>
        private bool SetLogonToken()
        {
            bool success = false;
            string error = "";

            // Without a remote client there is nothing to send the token to, so an alert is shown
            // and false is returned before the registry is read.
            if (m_remoteclient == null)
            {
                ErrorAlert("Login", MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return (false);
            }

            // The login server location comes from machine-wide settings, with "localhost" and
            // "32000" used when the values are missing.
            string lserv = RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerName", "localhost");
            string lport = RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerPort", "32000");
            string sid = m_dblilogon.GetSID();

            // Servers from version 107 return a full access level object; older servers return
            // only an integer permission value, and each form is turned into the other below.
            if (m_serverversion >= 107)
            {
                WaitCursorEnabled(true);
                success = ClientIf.TrySetLogonTokenEx(m_remoteclient, "", lserv, lport, sid, 0, 0, ref m_accesslevel, ref error);
                WaitCursorEnabled(false);

                // The old-style integer is rebuilt from the new access level so that code still
                // reading m_permissions sees a matching value.
                m_permissions = MapFromNewToOldPermSystem(m_accesslevel);
            }
            else
            {
                WaitCursorEnabled(true);
                success = ClientIf.TrySetLogonToken(m_remoteclient, "", lserv, lport, sid, 0, 0, ref m_permissions, ref error);
                WaitCursorEnabled(false);

                // The old integer is matched exactly against four known values, each picking one
                // preset level; any other value, including one the server never set, falls through
                // to level 5.
                m_accesslevel = new AccessLevel();
                if (m_permissions == 0)
                {
                    m_accesslevel.ApplyLevel1();
                }
                else if (m_permissions == 1133)
                {
                    m_accesslevel.ApplyLevel2();
                }
                else if (m_permissions == 1645)
                {
                    m_accesslevel.ApplyLevel3();
                }
                else if (m_permissions == 6141)
                {
                    m_accesslevel.ApplyLevel4();
                }
                else
                {
                    m_accesslevel.ApplyLevel5();
                }

            }

            // The access level has already been replaced even when the call failed. The error text
            // is shown only after the wait cursor is switched off.
            if (!success)
            {
                ErrorAlert("Login", error);
            }

            return (success);
        }

        // server support functions

        /*
         * Convert Access Level to the old permission before the new access level was created
         */
        private int MapFromNewToOldPermSystem(AccessLevel accesslevel)
        {
            // Adds one Perm constant per granted right, starting from 0. A read-only access level
            // therefore maps to 0. For example, a writable level with only AcceptDocument set
            // yields EDITTPL + EDITTPLUSERDATA + EDITTPLUSERDATAFORCE + EDITDOCDAT + MODIFY +
            // ACCEPT.
            int retperm = 0;

            if (!accesslevel.ReadOnlyAccess)
            {
                retperm += (int)DbCapConsts.Perm.EDITTPL;
                retperm += (int)DbCapConsts.Perm.EDITTPLUSERDATA;
                retperm += (int)DbCapConsts.Perm.EDITTPLUSERDATAFORCE;
                retperm += (int)DbCapConsts.Perm.EDITDOCDAT;

                if (!accesslevel.ReadOnlyAccess)
                {
                    retperm += (int)DbCapConsts.Perm.MODIFY;
                }
                if (accesslevel.AcceptDocument)
                {
                    retperm += (int)DbCapConsts.Perm.ACCEPT;
                }
                if (accesslevel.DeleteDocument)
                {
                    retperm += (int)DbCapConsts.Perm.DELETE;
                }
                if (accesslevel.OnHoldDocument)
                {
                    retperm += (int)DbCapConsts.Perm.ONHOLD;
                }
                if (accesslevel.ReinstateDocument)
                {
                    retperm += (int)DbCapConsts.Perm.REINSTATE;
                }
                if (accesslevel.ReprocessDocument)
                {
                    retperm += (int)DbCapConsts.Perm.REPROCESS;
                }
                // One right, ModifyTemplateExtraction, grants three old permissions together:
                // displaying zones, editing zones and editing template properties.
                if (accesslevel.ModifyTemplateExtraction)
                {
                    retperm += (int)DbCapConsts.Perm.DISPLAYZONES;
                    retperm += (int)DbCapConsts.Perm.EDITTPLZONES;
                    retperm += (int)DbCapConsts.Perm.EDITTPLPROPS;
                }
                // Any one of these four newer rights is enough to grant the single old ADMINMANAGE
                // permission.
                if (accesslevel.ViewAllDBCStates ||
                    accesslevel.TemplateManager ||
                    accesslevel.DocumentLockMaintenance ||
                    accesslevel.AllowHiddenFields)
                {
                    retperm += (int)DbCapConsts.Perm.ADMINMANAGE;
                }
                if (accesslevel.AdministrationAccess)
                {
                    retperm += (int)DbCapConsts.Perm.ADMINACCESS;
                }
                if (accesslevel.ShowExportedDocuments)
                {
                    retperm += (int)DbCapConsts.Perm.SHOWEXPORTEDDOCUMENTS;
                }
            }
            return (retperm);
        }

        /// <summary>
        /// Shows or hides the anchor configuration toolbar and its controls together.
        /// </summary>
        private void AnchorControlsSetVisibility(bool bvis)
        {
            int retvar = 0;

            // A stored value of 1 forces the controls visible whatever bvis says. Because 1 is
            // also the default for a missing setting, the argument only takes effect when the
            // setting holds another value.
            retvar = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "anchorcontrolsvisible", 1);
            if (retvar == 1)
            {
                bvis = true;
            }


            tbtxtPseudoData.Visible = bvis;
            tblblPseudoData.Visible = bvis;
            tlbAnchorConfig.Visible = bvis;
            tbbtnPseudoCancel.Visible = bvis;
            tbbtnPseudoOperation.Visible = bvis;
            tbbtnPseudoOK.Visible = bvis;
            tbbtnAnchorText.Visible = bvis;
        }

        /// <summary>
        /// Works out five enable flags from whichever configuration source is active: document
        /// filtering, the tag grid or the line data grid. It then applies them to the anchor
        /// toolbar controls. Every flag starts true, so a mode other than the two pseudo modes
        /// leaves all controls enabled.
        /// </summary>
        private void AnchorControlsSetState(bool bvis)
        {
            bool hasconfddata = true;
            bool capenabled = true;
            bool procenabled = true;
            bool procboundenabled = true;
            bool canceldata = true;

            // The toolstrip is always enabled this function is only called if the capture enabled state is changed
            tlbAnchorConfig.Enabled = true;

            // Configuration is not available
            if (!bvis)
            {
                // With configuration unavailable, every control is disabled and, at the end, the
                // text box is cleared.
                hasconfddata = false;
                canceldata = false;

                capenabled = false;
                procenabled = false;
                procboundenabled = false;
            }
            else if (m_documentfiltermode)
            {
                // In document filter mode the dem fields and m_operationfiltermode are used. In
                // caption mode the anchor text button is off. In bounding mode the bounding
                // operation and the text input are off.
                if ((m_operationfiltermode == OperationModeEnum.PSEUDO_CAPTION) ||
                    (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING))
                {
                    if (m_operationfiltermode == OperationModeEnum.PSEUDO_CAPTION)
                    {
                        procenabled = false;
                    }
                    else
                    {
                        procboundenabled = false;
                    }

                    if (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING)
                    {
                        capenabled = false;
                    }

                    // OK needs both a non-empty value and a bounding area; an all-zero rectangle
                    // counts as no area. For example, value "ABC" with bounds 0,0,0,0 disables OK,
                    // while Cancel stays enabled.
                    if ((m_cfgdemvalue == "") ||
                        ((m_cfgdemboundingleft == 0) &&
                         (m_cfgdemboundingtop == 0) &&
                         (m_cfgdemboundingwidth == 0) &&
                         (m_cfgdemboundingheight == 0))
                       )
                    {
                        hasconfddata = false;
                    }
                    // OK and cancel only enabled after running an operation, instance for new bounding area not available
                    else
                    {
                        // When data is present but the area is not marked new, only Cancel is
                        // disabled and OK stays enabled.
                        if (!m_cfgdemnew)
                        {
                            canceldata = false;
                        }
                    }
                }
            }
            else
            {
                // Tag Grid configuration data selected, select grids and toolbars
                if (m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
                {
                    // The tag grid case repeats the filter-mode rules using m_operationmode and
                    // the tag fields.
                    if ((m_operationmode == OperationModeEnum.PSEUDO_CAPTION) ||
                        (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING))
                    {
                        if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION)
                        {
                            procenabled = false;
                        }
                        else
                        {
                            procboundenabled = false;
                        }

                        if (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING)
                        {
                            capenabled = false;
                        }

                        if ((m_cfgtagvalue == "") ||
                            ((m_cfgtagboundingleft == 0) &&
                             (m_cfgtagboundingtop == 0) &&
                             (m_cfgtagboundingwidth == 0) &&
                             (m_cfgtagboundingheight == 0))
                           )
                        {
                            hasconfddata = false;
                        }
                        // OK and cancel only enabled after running an operation, instance for new bounding area not available
                        else
                        {
                            if (!m_cfgtagnew)
                            {
                                canceldata = false;
                            }
                        }
                    }
                }
                // Line Data Grid configuration data selected, select grids, toolbars and line level state
                if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
                {
                    // The line grid case uses m_operationlinemode and the line fields. If neither
                    // grid value is selected, all flags remain true.
                    if ((m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION) ||
                        (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING))
                    {
                        if (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION)
                        {
                            procenabled = false;
                        }
                        else
                        {
                            procboundenabled = false;
                        }

                        if (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING)
                        {
                            capenabled = false;
                        }

                        if ((m_cfglinevalue == "") ||
                            ((m_cfglineboundingleft == 0) &&
                             (m_cfglineboundingtop == 0) &&
                             (m_cfglineboundingwidth == 0) &&
                             (m_cfglineboundingheight == 0))
                           )
                        {
                            hasconfddata = false;
                        }
                        // OK and cancel only enabled after running an operation, instance for new bounding area not available
                        else
                        {
                            if (!m_cfglinenew)
                            {
                                canceldata = false;
                            }
                        }
                    }
                }
            }

            // OK follows hasconfddata, Cancel follows canceldata, and the text box becomes
            // read-only rather than disabled when caption input is off.
            tbbtnPseudoOK.Enabled = hasconfddata;
            tbbtnPseudoCancel.Enabled = canceldata;

            tbtxtPseudoData.ReadOnly = !capenabled;
            tblblPseudoData.Enabled = capenabled;

            tbbtnPseudoOperation.Enabled = procboundenabled;
            tbbtnAnchorText.Enabled = procenabled;

            // If we hide the gui control all status is lost.
            if (!bvis)
            {
                tbtxtPseudoData.Text = "";
            }
        }

        /// <summary>
        /// Shows or hides the line data panel and its toolbar, and pins the status area at the
        /// bottom of splitContainer3.
        /// </summary>
        private void LineLevelControlsVisible(bool bvisible)
        {
            // bottomheight is the height kept for the fixed bottom panel; each branch below that
            // sets the splitter uses it.
            int bottomheight = StatusAreaHeightMins();

            if (bvisible)
            {
                splitContainer1.Panel2.Visible = true;
                ultraGridLineData.Visible = true;
                LineToolbarControlsVisible(true);

                System.Drawing.Rectangle rect = splitContainer3.ClientRectangle;
                System.Console.WriteLine(rect.Height);

                // Even when asked to show, the panel is collapsed again if the user has line level
                // turned off, so m_linelevelvisible has the final say.
                if (m_linelevelvisible == false)
                {
                    splitContainer1.Panel2Collapsed = true;
                    ultraGridLineData.Visible = false;
                    LineToolbarControlsVisible(false);

                    splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
                    splitContainer3.IsSplitterFixed = true;
                    // Fixing Panel2 and setting the distance to client height minus bottomheight
                    // keeps the bottom panel at that size. For example, a height of 600 with
                    // bottomheight 80 puts the splitter at 520.
                    splitContainer3.SplitterDistance = splitContainer3.ClientRectangle.Height - bottomheight;
                    return;
                }

                splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
                splitContainer3.IsSplitterFixed = true;
                splitContainer3.SplitterDistance = splitContainer3.ClientRectangle.Height - bottomheight;

                // The splitter is set before the panel is expanded and the line controls sized, so
                // SizeControlsLineData measures the panel at its final size.
                splitContainer1.Panel2Collapsed = false;
                SizeControlsLineData(splitContainer1.Panel2);
                LineToolbarControlsVisible(true);
                ultraGridLineData.Visible = true;

                return;
            }
            else
            {
                // Hiding uses Visible rather than Panel2Collapsed and leaves the splitter settings
                // alone.
                splitContainer1.Panel2.Visible = false;
                ultraGridLineData.Visible = false;
                LineToolbarControlsVisible(false);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelpAbout();
        }

        /// <summary>
        /// Builds the about text from the licence details, then an OCR line, a line level line and,
        /// when connected, the server component versions.
        /// </summary>
        private void HelpAbout()
        {
            string description = "";
            description = String.Format(MessageFactory.GetString("About_License", "License:{0} company:{1}"), m_licensenumber, m_companyname);
            description += "\r\n";

            // With a document open, the OCR line compares the licence with the loaded profile's
            // setting. With no document open, only the licence is reported.
            if (m_remotedocument != null)
            {
                if (m_ocrlicensed && (m_profiledata.OCREnabled == 1))
                {
                    description += MessageFactory.GetString("OCR_Licensed_Enabled", "OCR functionality is licensed and enabled.");
                }
                else if (m_ocrlicensed && (m_profiledata.OCREnabled == 0))
                {
                    description += MessageFactory.GetString("OCR_Licensed_Disabled", "OCR functionality is licensed but disabled.");
                }
                else if (!m_ocrlicensed && (m_profiledata.OCREnabled == 1))
                {
                    description += MessageFactory.GetString("OCR_NotLicensed_Enabled", "WARNING, OCR functionality is not licensed but has been applied in configuration.");
                }
                else
                {
                    description += MessageFactory.GetString("OCR_NotLicensed", "OCR functionality is not licensed.");
                }
            }
            else if (m_ocrlicensed)
            {
                description += MessageFactory.GetString("OCR_Licensed", "OCR functionality is licensed.");
            }
            else
            {
                description += MessageFactory.GetString("OCR_NotLicensed", "OCR functionality is not licensed.");
            }

            description += "\r\n";

            if (m_remotedocument != null)
            {
                // Line level counts as enabled in the profile only when LineLevelEnabled is 1 and
                // at least one line header exists; a profile with the flag set but no headers is
                // reported like a disabled one.
                if (m_linelevellicensed && (m_profiledata.LineLevelEnabled == 1) && (m_profiledata.LineHeaders.Count > 0))
                {
                    description += MessageFactory.GetString("LineLevel_Licensed_Enabled", "Line level functionality is licensed and enabled.");
                }
                else if (m_linelevellicensed)
                {
                    description += MessageFactory.GetString("LineLevel_Licensed_Disabled", "Line level functionality is licensed but disabled.");
                }
                else if ((!m_linelevellicensed) && (m_profiledata.LineLevelEnabled == 1) && (m_profiledata.LineHeaders.Count > 0))
                {
                    description += MessageFactory.GetString("LineLevel_NotLicensed_Enabled", "WARNING, line level functionality is not licensed but has been applied in configuration.");
                }
                else
                {
                    description += MessageFactory.GetString("LineLevel_NotLicensed", "Line level functionality is not licensed.");
                }
            }
            else if (m_linelevellicensed)
            {
                description += MessageFactory.GetString("LineLevel_Licensed", "Line level functionality is licensed.");
            }
            else
            {
                description += MessageFactory.GetString("LineLevel_NotLicensed", "Line level functionality is not licensed.");
            }

            if (m_remoteclient != null)
            {
                // For testing runtime versions from MSI contents
                string serverversions = FileDependances();

                // A null result means the version query failed and an alert was already shown, so
                // the server section is left out of the text.
                if (serverversions != null)
                {
                    description += "\r\n";
                    description += "\r\n";
                    description += MessageFactory.GetString("About_ServerComponents", "server components");
                    description += "\r\n";
                    description += serverversions;
                }
            }

            AboutBox ab = new AboutBox();
            // Usedbase is forced true whenever no document is open, whatever m_usedbase holds.
            ab.Usedbase = m_usedbase || (m_remotedocument == null);
            ab.Description = description;

            ab.ShowDialog();
        }

        /// <summary>
        /// Returns the server's component version text, or null after showing an alert when the
        /// query fails.
        /// </summary>
        private string FileDependances()
        {
            string error = "";
            string results = ClientIf.TryGetFileDependancies(m_remoteclient, ref error);

            if (results == null)
            {
                ErrorAlert("Get Remote Versions", error);
                return (null);
            }

            return (results);
        }


        private void toolStripContainerStatus_ContentPanel_Load_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks the server to reprocess the current document. It returns false after an alert when
        /// there is no document or the call fails.
        /// </summary>
        private bool ReprocessGet(bool bsavetemplate)
        {
            string error = "";
            bool res = false;

            if (m_remotedocument == null)
            {
                ErrorAlert("Reprocess", "Remote document is not available");
                return (false);
            }

            // Only servers from version 107 accept the save-template flag; for older servers
            // bsavetemplate is ignored.
            if (m_serverversion >= 107)
            {
                res = ClientIf.TryProcessOCRData(m_remotedocument, bsavetemplate, ref error);
            }
            else
            {
                res = ClientIf.TryProcessOCRData(m_remotedocument, ref error);
            }


            if (!res)
            {
                ErrorAlert("Reprocess", error);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Refreshes the client's document and template proxies after server-side work, choosing
        /// how by the type of m_remoteclient.
        /// </summary>
        private bool SynchroniseProxyObjects()
        {
            if (m_remoteclient == null)
            {
                ErrorAlert(MessageFactory.GetString("Prompt_SelectProfile", "Select Profile"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return (false);
            }

            // For the interactive client type, the document and template are fetched from the
            // server, and a failure in either stops with false.
            if (m_remoteclient is DbCapRemote.ClientInteractiveDef)
            {
                if (!GetRemoteDocument())
                {
                    return (false);
                }

                if (!GetRemoteTemplate())
                {
                    return (false);
                }
			}
            else
            {
                Globals.LogClientDebugMessage("About to create WCF client side objects");
                // For any other client type, new WCF proxies are built around the client. The cast
                // throws if the client does not implement IWCFClient.
                m_remotedocument = new wcfDocumentProxy((IWCFClient)m_remoteclient);
                m_remotetemplate = new wcfTemplateProxy((IWCFClient)m_remoteclient);
                Globals.LogClientDebugMessage("Created WCF client side objects");
            }

            return (true);
        }

        /// <summary>
        /// Runs a full reprocess: push local edits, reprocess on the server, read everything back,
        /// then reset the view modes and rebuild every control. Any failure before the control
        /// rebuild returns false, leaving the earlier steps' effects in place.
        /// </summary>
        private bool ReprocessGetExecute(bool bsavetemplate)
        {
            bool success = false;
            string error = "";
            bool result = false;

            // Column and grid layout settings are saved before the grids are rebuilt further down,
            // so the rebuild can restore them.
            RegSaveTagsColumns();
            SaveLineGridSettings();

            // Pending grid edits are copied into local data first, so the tag and line data sent
            // next include the user's latest changes.
            TryUpdateDataFromGrids();

            if (!CliToRemTagsUltra())
            {
                return (false);
            }

            if (!CliToRemLineDataUltra())
            {
                return (false);
            }

            WaitCursorEnabled(true);
            // The wait cursor covers only the server reprocess call; the data reads and grid
            // rebuild below run with the normal cursor.
            result = ReprocessGet(bsavetemplate);
            WaitCursorEnabled(false);

            if (!result)
            {
                return (false);
            }

            // The proxies must be refreshed before any read, because the reprocess changes
            // server-side objects that the old proxies may not reflect.
            if (!SynchroniseProxyObjects())
            {
                return (false);
            }

            PrimaryData objprimarydata = GetPrimaryData(ref error);
            if (objprimarydata == null)
            {
                ErrorAlert("Reprocess Document", error);
                return (false);
            }

            SecondaryData sdata = GetSecondaryData(ref error);
            if (sdata == null)
            {
                ErrorAlert("Reprocess Document", error);
                return (false);
            }

            success = GetDocumentDataEx(ref error);
            if (!success)
            {
                ErrorAlert("Reprocess Document", error);
                return (false);
            }

            // The server's last sheet index is accepted only when it lies between 1 and the page's
            // side count. For example, with 4 sides a value of 5 or 0 is ignored and the previous
            // m_lastsheetidx stays.
            int docsides = m_pages.GetSidesCount();
            if ((m_documentdata.LastSheetIndex > 0) && (m_documentdata.LastSheetIndex <= docsides))
            {
                m_lastsheetidx = m_documentdata.LastSheetIndex;
            }

            // If the page index is not valid then move to the latest endorsed position
            // This is at the start of a document.
            int validendorsingpos = GetDocPage(m_lastsheetidx - 1, true);
            // The current page is pulled back when it lies past the page GetDocPage returns for
            // one less than m_lastsheetidx, so reprocessing never leaves the view beyond that
            // point.
            if (m_pageidx > validendorsingpos)
            {
                m_pageidx = validendorsingpos;
            }

            // Only change the candidates availability at this point
            if (CandidateExtractionEnabled())
            {
                GetCandidates();
            }

            // The m_ocrlicensed and profile must be checked at this point because the cached version is not yet valid
            m_ocrenabled = m_ocrlicensed && (m_profiledata.OCREnabled == 1);
            m_linelevelenabled = m_linelevellicensed && (m_profiledata.LineLevelEnabled == 1);

            // RebuildGrids runs after m_ocrenabled and m_linelevelenabled are recomputed, so the
            // grids are built with the new profile's flags.
            if (!RebuildGrids(mnuShowHidden.Checked, ref error))
            {
                ErrorAlert("Reprocess Document", error);
                return (false);
            }

            RefreshUltraGridTagsForLanguageChange();

            LineLevelEnabledInTemplate();

            // The operation mode, grid selection, filter mode and column view are reset to
            // defaults before the controls are rebuilt, so the control setters below see a clean
            // state.
            m_operationmode = OperationModeEnum.DEFAULT;
            m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;
            m_documentfiltermode = false;
            m_bviewallcolumns = false;

            MainMenuControlsVisible();
            MainToolbarControlsVisible();
            LineToolbarControlsVisible(true);

            LineLevelMainControlsVisible();

            AnchorConfigurationControlsVisible(true);
            TagZoningRCMenuControlVisible(true);
            DocumentEditingControlsVisible(true);

            SetLineLevelSplitter();

            DocumentActionToolbarControlsVisible();
            DocumentActionButtonsVisible(true);
            SetOnHoldReinstateChoiceControls();
            SetDocumentActionToolbar(mnuShowDocumentActionToolbar.Checked);

            // The stored selection mode is applied through SetImageSelectionMode, which reads
            // m_ocrenabled through TemplateExtractionConfigureEnabled. That is why this step comes
            // after the recomputation above.
            SelectionModeEnum selectionmode = (SelectionModeEnum)RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "SelectionMode", 0);
            SetImageSelectionMode(selectionmode);

            SetPageNavigationControls(true);
            SetImageViewingControls(true);
            SetDocumentProcessingControls(true);
            SetViewerOperationControls(true);
            SetDotMatrixControlValue();
            SetReprocessImageControlValue();
            SetAttachmentControl(true);

            SetViewerSelectModeControls();
            SetViewerDisplayTagZoneControls();

            ViewerSetSelectMode();
            SetSecondaryConfigureControls(sdata, true);

            SetDisplayAnchorsControls(true);
            SetDeleteExtractionControls(true);
            SetTableExtractionPropsControls(true);
            SetUserDataControls(true);
            SetDataFormatControls(true);
            SetExecuteExtractionControl(true);
            SetLineHeaderDataFormatControls(true);
            SetManualTemplateControls(true);
            SetDocumentFilteringControls(true);
            SetExtractionProcessingControls(true);
            SetExtractTagsControls(true);
            SetExtractLineDataControls(true);

            SetPropertiesControls(true);
            SetPrintingControls(true);
            SetLineDataViewButtonEnabled(true);

            // Copy state of button 
            tbbtnLineLevel.Checked = m_linelevelvisible;


            // An initial cell is selected from the freshly read primary data before the status
            // display and window caption are updated.
            SelectInitialCell(objprimarydata);

            DisplayDocumentStatusData();
            SetWindowsCaption();

            return true;
        }

        /// <summary>
        /// Candidates are used only when they are turned on and OCR is in effect.
        /// </summary>
        private bool CandidateExtractionEnabled()
        {
            return (m_candidatesenabled && m_ocrenabled);
        }

        /// <summary>
        /// Clears the document's tag extractions on the server; it returns false after an alert
        /// when there is no document or the call fails.
        /// </summary>
        private bool ResetTagExtractions()
        {
            string error = "";

            if (m_remotedocument == null)
            {
                ErrorAlert("Reset Tag Extractions", "Remote document is not available");
                return (false);
            }

            if (!ClientIf.TryResetTagExtractions(m_remotedocument, ref error))
            {
                ErrorAlert("Reset Tag Extractions", error);
                return (false);
            }
            return (true);
        }


        /// <summary>
        /// After a tag reset, only document data is read back and thumbnails refreshed; line table
        /// data is not read again.
        /// </summary>
        private void ResetTagExtractionsExecute()
        {
            bool success = false;
            string error = "";

            TryUpdateDataFromGrids();

            WaitCursorEnabled(true);
            success = ResetTagExtractions();
            WaitCursorEnabled(false);

            if (!success)
            {
                return;
            }

            // A failed read after a successful reset shows an alert and returns without redrawing,
            // so the display keeps its pre-reset contents.
            success = GetDocumentDataEx(ref error);
            if (!success)
            {
                ErrorAlert("Reset Tag Extractions", error);
                return;
            }

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }


        /// <summary>
        /// Clears the document's line level extractions on the server, with the same failure
        /// handling as the tag reset.
        /// </summary>
        private bool ResetLineExtractions()
        {
            string error = "";

            if (m_remotedocument == null)
            {
                ErrorAlert("Reset Line Extractions", "Remote document is not available");
                return (false);
            }

            if (!ClientIf.TryResetLineLevelExtractions(m_remotedocument, ref error))
            {
                ErrorAlert("Reset Line Extractions", error);
                return (false);
            }
            return (true);
        }

        private void ResetLineExtractionsExecute()
        {
            bool success = false;
            string error = "";

            // Unlike the tag and full resets, this path does not fetch document data again or
            // refresh thumbnails before DisplayConfigure; only the table extraction is read again.
            TryUpdateDataFromGrids();
            WaitCursorEnabled(true);
            success = ResetLineExtractions();
            WaitCursorEnabled(false);

            if (!success)
            {
                return;
            }

            // A failed table read shows an alert but still redraws the configuration display.
            if (GetTableExtraction(ref error) == -1)
            {
                ErrorAlert("Reset Line Extractions", error);
            }

            DisplayConfigure(true);
        }

        /// <summary>
        /// Clears all extractions on the server, with the same failure handling as the other
        /// resets.
        /// </summary>
        private bool ResetAllExtractions()
        {
            string error = "";

            if (m_remotedocument == null)
            {
                ErrorAlert("Reset Extractions", "Remote document is not available");
                return (false);
            }

            if (!ClientIf.TryResetExtractions(m_remotedocument, ref error))
            {
                ErrorAlert("Reset Extractions", error);
                return (false);
            }
            return (true);
        }

        private void ResetAllExtractionsExecute()
        {
            bool success = false;
            string error = "";

            TryUpdateDataFromGrids();

            WaitCursorEnabled(true);
            success = ResetAllExtractions();
            WaitCursorEnabled(false);

            if (!success)
            {
                return;
            }

            // Document data is read first and stops the method on failure; the table read after it
            // only alerts on failure, and thumbnails and display are refreshed either way.
            success = GetDocumentDataEx(ref error);
            if (!success)
            {
                ErrorAlert("Reset Extractions", error);
                return;
            }

            if (GetTableExtraction(ref error) == -1)
            {
                ErrorAlert("Reset Extractions", error);
            }

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }

        /// <summary>
        /// Undoes template changes on the server for the current document, with the same failure
        /// handling as the resets.
        /// </summary>
        private bool RollBackTemplate()
        {
            string error = "";

            if (m_remotedocument == null)
            {
                ErrorAlert("Undo extraction update", "Remote document is not available");
                return (false);
            }

            if (!ClientIf.TryRollBackTemplate(m_remotedocument, ref error))
            {
                ErrorAlert("Undo extraction update", error);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Follows the same reload order as the full reset: grid edits saved, server call, document
        /// data, table data, thumbnails, then display.
        /// </summary>
        private void RollBackTemplateExecute()
        {
            bool success = false;
            string error = "";

            TryUpdateDataFromGrids();

            WaitCursorEnabled(true);
            success = RollBackTemplate();
            WaitCursorEnabled(false);

            if (!success)
            {
                return;
            }

            success = GetDocumentDataEx(ref error);
            if (!success)
            {
                ErrorAlert("Undo extraction update", error);
                return;
            }

            if (GetTableExtraction(ref error) == -1)
            {
                ErrorAlert("Undo extraction update", error);
            }

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }

        private void mnuResetTagExtraction_Click(object sender, EventArgs e)
        {
            ResetTagExtractionsExecute();
        }

        private void mnuResetLineExtraction_Click(object sender, EventArgs e)
        {
            ResetLineExtractionsExecute();
        }

        private void mnuResetAllExtraction_Click(object sender, EventArgs e)
        {
            ResetAllExtractionsExecute();
        }

        private void mnuUndoAllChanges_Click(object sender, EventArgs e)
        {
            RollBackTemplateExecute();
        }

        /// <summary>
        /// Loads a page image into m_bitmap_page and returns false with the exception message when
        /// loading fails.
        /// </summary>
        private bool TryCreateBitmap(string filename, ref string strerrmsg)
        {
            // The old bitmap is disposed before loading, so after a failed load m_bitmap_page is
            // null and the paint handler draws nothing.
            ClearBitmap();
            try
            {
                m_bitmap_page = new Bitmap(filename);
                return (true);
            }
            catch (System.Exception excpt)
            {
                strerrmsg = excpt.Message;
                return (false);
            }
        }

        /// <summary>
        /// Disposing releases the image and, for a bitmap loaded from a file, the lock GDI+ holds
        /// on that file.
        /// </summary>
        private void ClearBitmap()
        {
            if (m_bitmap_page != null)
            {
                m_bitmap_page.Dispose();
            }
            m_bitmap_page = null;
        }

        private void picImageSelect_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws the selected area of the page into the preview box, scaled to fill it and turned
        /// to match the page's rotation.
        /// </summary>
        private void picImageSelect_Paint(object sender, PaintEventArgs e)
        {
            Graphics g;
            int ocrrot;

            int left;
            int top;
            int width;
            int height;

            System.Drawing.Rectangle dst;
            System.Drawing.Rectangle src;

            g = e.Graphics;
            System.Console.WriteLine("picimageselect_paint");

            if (m_bitmap_page == null)
            {
                return;
            }

            ocrrot = CurrentPageRotation();

            // An all-zero area means nothing is selected, so nothing is drawn.
            if ((m_pictagmainleft == 0) &&
                (m_pictagmaintop == 0) &&
                (m_pictagmainwidth == 0) &&
                (m_pictagmainheight == 0))
            {
                return;
            }

            left = m_pictagmainleft;
            top = m_pictagmaintop;
            width = m_pictagmainwidth;
            height = m_pictagmainheight;

            // The stored area is in OCR coordinates and is converted in place to the bitmap's own
            // pixel coordinates before it is used as the source rectangle.
            OCRCoordsToActual(ocrrot, ref left, ref top, ref width, ref height);

            src = new System.Drawing.Rectangle(left, top, width, height);

            // For quarter turns the destination swaps width and height, because the drawing is
            // rotated afterwards to fill the box. For a 200 by 100 box and rotation 1, the
            // destination is 100 wide and 200 high.
            if ((ocrrot == 1) || (ocrrot == 3))
            {
                dst = new System.Drawing.Rectangle(0, 0, picImageSelect.ClientRectangle.Height, picImageSelect.ClientRectangle.Width);
            }
            else
            {
                dst = new System.Drawing.Rectangle(0, 0, picImageSelect.ClientRectangle.Width, picImageSelect.ClientRectangle.Height);
            }

            // With the default prepend order the translation acts before the rotation. For
            // rotation 1 a point (x, y) ends at (200 - y, x) in the 200 by 100 example, so the 100
            // by 200 destination exactly covers the box.
            if (ocrrot == 1)
            {
                g.RotateTransform((float)90.0);
                g.TranslateTransform(0, (float)-picImageSelect.ClientRectangle.Width);
            }
            else if (ocrrot == 2)
            {
                g.RotateTransform((float)180.0);
                g.TranslateTransform((float)-picImageSelect.ClientRectangle.Width, (float)-picImageSelect.ClientRectangle.Height);
            }
            else if (ocrrot == 3)
            {
                g.RotateTransform((float)270.0);
                g.TranslateTransform((float)-picImageSelect.ClientRectangle.Height, 0);
            }

            // Nearest neighbour scaling keeps enlarged pixels sharp instead of blending them.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            e.Graphics.DrawImage(m_bitmap_page, dst, src, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The requested mode is used only when template extraction can be configured; otherwise
        /// zoom is forced.
        /// </summary>
        private void SetImageSelectionMode(SelectionModeEnum selectionmode)
        {
            if (TemplateExtractionConfigureEnabled())
            {
                m_imageselectionmode = selectionmode;
            }
            else
            {
                m_imageselectionmode = SelectionModeEnum.ZOOM;
            }
        }

        /// <summary>
        /// Every permission check below returns false first when the access level is read-only,
        /// before looking at its specific right.
        /// </summary>
        private bool SaveUserDataAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Showing hidden fields needs write access and the AllowHiddenFields right.
        /// </summary>
        private bool ShowHiddenAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (!m_accesslevel.AllowHiddenFields)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Reprocessing needs both the access right and OCR being in effect.
        /// </summary>
        private bool ReprocessEnabled()
        {
            if (!ReprocessAllowedInAccessLevel())
            {
                return (false);
            }

            if (!m_ocrenabled)
            {
                return (false);
            }

            return (true);
        }

        private bool ReprocessAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (!m_accesslevel.ReprocessDocument)
            {
                return (false);
            }
            return (true);
        }

        private bool OnHoldAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (!m_accesslevel.OnHoldDocument)
            {
                return (false);
            }

            return (true);
        }

        private bool ReinstateAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (!m_accesslevel.ReinstateDocument)
            {
                return (false);
            }

            // Reinstating also depends on the document: it must be rejected and not be in the
            // being-processed, exported or to-be-exported state.
            if (!((m_documentdata.Reject == true) && (m_documentdata.DBCState != Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED) && (m_documentdata.DBCState != Globals.DBCAP_QUEUE_STATE_EXPORTED) && (m_documentdata.DBCState != Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED)))
            {
                return (false);
            }

            return (true);
        }

        private bool AcceptAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (!m_accesslevel.AcceptDocument)
            {
                return (false);
            }

            return (true);
        }

        private bool DeleteAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (!m_accesslevel.DeleteDocument)
            {
                return (false);
            }

            return (true);
        }

        private bool EditTagAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.ModifyHeaderData == false)
            {
                return (false);
            }

            return (true);
        }

        private bool EditLineDataAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.ModifyLineData == false)
            {
                return (false);
            }

            return (true);
        }

        private bool ReorderLineDataAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.ReorderLines == false)
            {
                return (false);
            }

            return (true);
        }


        private bool ExtractLineDataAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.ExtractLines == false)
            {
                return (false);
            }

            return (true);
        }

        private bool AddLineDataAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.AddLines == false)
            {
                return (false);
            }
            return (true);
        }

        private bool DeleteLineDataAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.DeleteLines == false)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Checking is allowed when any one of the five header or line editing rights is granted.
        /// </summary>
        private bool CheckAllowedInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if ((m_accesslevel.ModifyHeaderData == false) &&
                (m_accesslevel.ModifyLineData == false) &&
                (m_accesslevel.AddLines == false) &&
                (m_accesslevel.DeleteLines == false) &&
                (m_accesslevel.ReorderLines == false)
                )
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Editing the template also needs OCR in effect, which is checked before the EditTemplate
        /// right.
        /// </summary>
        private bool EditTemplateInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_ocrenabled == false)
            {
                return (false);
            }

            if (m_accesslevel.EditTemplate == false)
            {
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Combines the access check with OCR being in effect; SetImageSelectionMode relies on this
        /// to decide between the stored mode and zoom.
        /// </summary>
        private bool TemplateExtractionConfigureEnabled()
        {
            if (!TemplateExtractionInAccessLevel())
            {
                return (false);
            }

            if (!m_ocrenabled)
            {
                return false;
            }

            return (true);
        }

        private bool TemplateExtractionInAccessLevel()
        {
            if (m_accesslevel.ReadOnlyAccess)
            {
                return (false);
            }

            if (m_accesslevel.ModifyTemplateExtraction == false)
            {
                return (false);
            }

            return (true);
        }

        private void mnurctagDataFormat_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The timer is disabled first so the tick runs only once; m_apploaded is set only after
        /// OnFormShown returns.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            OnFormShown();
            m_apploaded = true;
        }
    }
}
