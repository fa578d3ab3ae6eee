/*
 * Drives the main form's document session and its line-level grid. Dispatcher runs under a lock
 * and uses the caller's session, user and environment arguments to decide whether to log in again;
 * it then finds and connects to a server, chooses a profile, and opens a given document or moves
 * on to the next one. Pattern editing for a tag or a line header shows frmPatternConfig in a loop
 * until the server accepts the pattern or the user cancels, then reloads document data from the
 * server. Inserting a line row keeps the grid's DataTable, a new LineData entry in m_documentdata,
 * and the row's Tag (the index of that entry) in step. Menu and toolbar handlers toggle hidden
 * fields, the filter bar, row indexes and line extraction modes, and some of these choices are
 * saved in the registry. The line grid's band layout is saved to and loaded from a per-profile XML
 * file in the temp folder.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using COA.Globalization;
using DbCapCommon;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;


#endregion


namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        /// <summary>
        /// Runs the whole open sequence in stages: fault check, teardown, login, server lookup,
        /// connection and session, profile, document. Returns true when every stage is passed. In
        /// one-shot mode a failed OpenDocument only shows the closed display, so the method still
        /// returns true unless the connection faulted during the open.
        /// </summary>
        private bool Dispatcher(string argservername, string argserverport, string argusername, string argpassword,
                               string argsid
                               , string argenvname, string argprofilename, string argdbcstate, string argdocid,
                               string argparentname)
        {
            string sid;
            string servername;
            int serverport;
            int nport;
            bool bauthenticaterequired;
            bool bconnectionrequired;
            bool bsessionestablished;

            // m_lock serializes calls, so one dispatch cannot interleave its teardown of a session
            // with another dispatch's setup.
            lock (m_lock)
            {
                try
                {
                    // A fault left over from an earlier call ends the application before anything
                    // is reset. That happens only when SessionHandler reports single-instance use
                    // and the system is not shutting down; otherwise the flag is cleared below and
                    // dispatch goes on.
                    if (ClientIf.ConnectionFaulted)
                    {
                        if (SessionHandler.UseSingleInstance(!string.IsNullOrEmpty(m_cmd_arg_sid), m_oneshotmode))
                        {
                            if (!m_systemshutdown)
                            {
                                ExitApplication();
                                return false;
                            }
                        }
                    }
                    // The locals are reset inside the try on each call, so every stage starts from
                    // an empty server name, port 0 and all three flags false.
                    sid = "";
                    servername = "";
                    serverport = 0;
                    nport = 0;
                    bauthenticaterequired = false;
                    bconnectionrequired = false;
                    bsessionestablished = false;

                    /* close allowed timer */
                    tmCloseAllowed.Enabled = false;
                    /* set parentname */
                    m_parentname = argparentname;

                    // The flag is cleared only after the exit check above, so this dispatch judges
                    // its own outcome by the second check at the end.
                    ClientIf.ConnectionFaulted = false;

                    // An open remote document is closed before the session can change, so it is
                    // never left bound to an old login or connection.
                    if (m_remotedocument != null)
                        CloseDocument();
                    /* tags display */
                    m_displayanchors = false;
                    m_displaytagzones = false;
                    tbbtnAttachments.Checked = false;
                    m_displayattachments = false;

                    // A new login is forced in four cases: no login yet; a passed sid that differs
                    // from the current session's sid; no sid but a passed user name that differs
                    // from m_username; or a passed environment that differs from m_runningEvn.
                    // Empty arguments never force it. Example: same user, argenvname "B" while "A"
                    // is running, so a new login follows.
                    if (!m_dbliauthenticated)
                    {
                        /* not authenticated */
                        bauthenticaterequired = true;
                    }
                    else
                    {
                        /* already authenticated */
                        /* sid determines session identifier */
                        if (!string.IsNullOrEmpty(argsid))
                        {
                            sid = m_dblilogon.GetSID();
                            if (argsid != sid)
                                bauthenticaterequired = true;
                        }
                            /* username determines session identifier */
                        else if (!string.IsNullOrEmpty(argusername))
                        {
                            if (m_username != argusername)
                                bauthenticaterequired = true;
                        }
                        /* runningevn */
                        if (!bauthenticaterequired)
                        {
                            if (!string.IsNullOrEmpty(argenvname))
                            {
                                if (argenvname != m_runningEvn)
                                    bauthenticaterequired = true;
                            }
                        }
                    }

                    /*---------------------------------------*/
                    /* authentication required               */
                    /*---------------------------------------*/
                    if (bauthenticaterequired)
                    {
                        // The current session is ended and its connection dropped first, so the
                        // new login never reuses a channel that was opened for the old one.
                        if (m_dbliauthenticated)
                        {
                            /* end current session */
                            m_dblilogon.EndSession();
                            m_dbliauthenticated = false;
                        }

                        /* close any existing connection */
                        CloseWCFConnection(m_wcfconnection);
                        m_wcfconnection = null;

                        UpdateMainStatusControl(MessageFactory.GetString("MainStatus_AuthenticateUser",
                                                                         "Authenticate user in DbLogin"));

                        // If the login fails, the method returns false with m_wcfconnection null
                        // and m_dbliauthenticated false, and nothing is reconnected.
                        if (!DbLIAuthenticateProcess(argusername, argpassword, argsid, argenvname))
                        {
                            return false;
                        }

                        // The version and settings are read only after a successful login, because
                        // they come from the new session.
                        m_dbliversion = m_dblilogon.Version;

                        /* get settings */
                        DbLIGetSettings();

                        // A passed server name that differs from m_server drops the connection so
                        // that it is reopened below. A passed name also skips the lookup further
                        // down, so the port is then only what the port argument parsed to, or 0.
                        if (!string.IsNullOrEmpty(argservername))
                        {
                            if (m_server != argservername)
                            {
                                /* close any existing connection */
                                CloseWCFConnection(m_wcfconnection);
                                m_wcfconnection = null;
                            }
                            servername = argservername;
                        }

                        if (!string.IsNullOrEmpty(argserverport))
                        {
                            // The port is compared as text. With m_port 8000, the argument "08000"
                            // still drops the connection, although it then parses to 8000.
                            if (m_port.ToString() != argserverport)
                            {
                                /* close any existing connection */
                                CloseWCFConnection(m_wcfconnection);
                                m_wcfconnection = null;
                            }
                            // An unparsable port string such as "abc" leaves serverport at 0.
                            if (Int32.TryParse(argserverport, out nport))
                                serverport = nport;
                        }

                        /* find server */
                        if (string.IsNullOrEmpty(servername))
                        {
                            // FindServer may set serverport through ref. When it returns no name,
                            // the registry values are used instead, and "localhost" and port 31450
                            // are the last fallbacks when those are empty or do not parse.
                            servername = SyriRia.DbLoginIf.FindServer(m_runningEvn, APPLICATION_NAME, "capclient",
                                                                       ref serverport);
                            if (string.IsNullOrEmpty(servername))
                            {
                                /* use server name stored in registry */
                                servername = GetServerNameFromRegistry();
                                if (string.IsNullOrEmpty(servername))
                                    servername = "localhost";
                                var sport = GetServerPortFromRegistry();
                                if (!Int32.TryParse(sport, out serverport))
                                    serverport = 31450;
                            }

                            // The connection is dropped only when the resolved server or port
                            // differs from the current one, so the same address keeps the existing
                            // channel after a new login.
                            if ((servername != m_server) || (serverport != m_port))
                            {
                                /* close any existing connection */
                                CloseWCFConnection(m_wcfconnection);
                                m_wcfconnection = null;
                            }
                        }
                    } /* authentication required */


                    /*---------------------------------------*/
                    /* initial connection                    */
                    /*---------------------------------------*/
                    if (m_wcfconnection == null)
                    {
                        /* connect to local server */
                        bconnectionrequired = true;
                        // A null connection means a new one is made, and bconnectionrequired
                        // forces profile selection again below. A failed connect ends the
                        // application.
                        if (!ConnectionProcess(servername, serverport.ToString()))
                        {
                            /* set closed document display */
                            SetClosedDocumentDisplay();
                            ExitApplication();
                            return false;
                        }

                        // DocumentData is rebuilt for the server version before the session
                        // starts. If the session cannot be set up, the connection is closed and
                        // nulled so that the next dispatch connects afresh.
                        m_documentdata = new DocumentData(m_serverversion);
                        bsessionestablished = InitializeSession();

                        /* init document data */
                        if (!bsessionestablished)
                        {
                            /* close any existing connection */
                            CloseWCFConnection(m_wcfconnection);
                            m_wcfconnection = null;
                            /* set closed document display */
                            SetClosedDocumentDisplay();
                            return false;
                        }
                    }


                    /*---------------------------------------*/
                    /* initial profile                       */
                    /*---------------------------------------*/
                    m_oneshotmode = !string.IsNullOrEmpty(argdocid);

                    /* initial profile */
                    if (bconnectionrequired ||
                        ((!m_oneshotmode) && (!string.IsNullOrEmpty(argprofilename))
                         && (m_profilename != argprofilename)))
                    {
                        /* select profile */
                        if (!SelectProfileProcess(argprofilename))
                        {
                            // Profile selection runs after every new connection, and in browse
                            // mode when a different profile name is passed. In one-shot mode (a
                            // document id was given) an existing connection keeps its profile.
                            // When selection fails the user may pick another profile; false is
                            // returned either way, and the closed display is shown only if that
                            // prompt is declined.
                            string msg1 = MessageFactory.GetString("NextDocument_Prompt",
                                                            "Please select another profile and confirm to access an available document, cancel to exit application.");
                            if (!SelectNextDocumentWithPrompt(msg1))
                            {
                                /* set closed document display */
                                SetClosedDocumentDisplay();
                            }
                            return false;
                        }
                    }

                    /*---------------------------------------*/
                    /* display document                      */
                    /*---------------------------------------*/
                    m_specifieddbcstate = "";
                    // Both state fields are cleared first, so a dispatch without argdbcstate never
                    // carries over a state from an earlier call.
                    m_specifiedcmddbcstate = "";
                    if (!string.IsNullOrEmpty(argdbcstate))
                    {
                        m_specifiedcmddbcstate = argdbcstate;
                        m_specifieddbcstate = argdbcstate;
                    }
                    // m_dbcstatechanged stays true while the document opens and goes back to false
                    // only at the successful end. Early returns and exceptions after this point
                    // leave it true.
                    m_dbcstatechanged = true;
                    SetDocumentActionControlsVisibility();

                    // A document id opens that exact document; without one, the next available
                    // document is fetched.
                    if (m_oneshotmode)
                    {
                        if (!OpenDocument(argdocid))
                        {
                            /* set closed document display */
                            SetClosedDocumentDisplay();
                        }
                    }
                    else
                    {
                        GotoNextDocument();
                    }

                    /* the connection may have failed while opening the document */
                    if (ClientIf.ConnectionFaulted)
                    {
                        // This repeats the opening check because the open itself can fault the
                        // connection. Here it ends the application instead of leaving a
                        // half-loaded form.
                        if (SessionHandler.UseSingleInstance(!string.IsNullOrEmpty(m_cmd_arg_sid), m_oneshotmode))
                        {
                            if (!m_systemshutdown)
                            {
                                ExitApplication();
                                return false;
                            }
                        }
                    }

                    /* success */
                    m_dbcstatechanged = false;
                    return true;
                }
                catch (Exception exc)
                {
                    // Any exception shows its message, stack trace and help link, then ends the
                    // application, so a failed dispatch never leaves the form running.
                    MessageBox.Show(exc.Message + "\r\n" + exc.StackTrace + "\r\n" + exc.HelpLink,
                        "Open Document", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ExitApplication();
                    return false;
                }
            }
        }

        /// <summary>
        /// The timer is stopped at the start of every Dispatcher call. Once it runs, each tick asks
        /// SessionHandler whether other processes exist for m_parentname; when none remain, the
        /// timer stops and the application exits.
        /// </summary>
        private void tmCloseAllowed_Tick(object sender, EventArgs e)
        {
            if (!SessionHandler.AnyOtherProcessesExist(m_parentname))
            {
                /* let the user look at the screen prior to exiting */
                tmCloseAllowed.Enabled = false;
                /* close app */
                ExitApplication();
            }
        }

        private void mnurctagPatternFormatting_Click(object sender, EventArgs e)
        {
            SetPatternForTag();
        }

        /// <summary>
        /// Edits the pattern of the line header at m_selectedlinecolindex. The dialog starts with
        /// the header's current pattern and offers the document's default header pattern. Both
        /// lookups must succeed, otherwise an alert is shown and nothing changes.
        /// </summary>
        private void SetPatternForLineHeader()
        {
            string msg = "";
            bool blresult = false;
            int err = 0;

            /* get key */
            var hdrkey = GetLineHeader(m_selectedlinecolindex);
            if (hdrkey == null)
            {
                ErrorAlert("Set Pattern", "Unable to find line header key");
                return;
            }
            /* get default data from document */
            /* value pattern */
            var defkey = GetDefaultLineHeader(m_selectedlinecolindex);
            if (defkey == null)
            {
                ErrorAlert("Set Pattern", "Unable to find default line header key");
                return;
            }

            /* construct form */
            var fm = new frmPatternConfig();
            fm.Pattern = hdrkey.Pattern;
            fm.DefaultPattern = defkey.Pattern;

            /* display form */
            do
            {
                // The dialog is shown again after each invalid pattern, so the user leaves only by
                // cancelling or by entering a pattern the server accepts or rejects with an error.
                fm.ShowDialog();
                if (!fm.OKClicked)
                    break;

                /* test pattern specification */
                err = ClientIf.TryPatternSpecificationValid(m_remoteclient, fm.Pattern, ref msg);
                if (err == -1)
                    break;
                if (err != 0)
                    break;
                /* invalid pattern specification */
                fm.SetError(MessageFactory.GetString("Pattern_Format_Error", "Invalid pattern specification"));
                fm.OKClicked = false;
            } while (true);

            // After the loop, err can be 0 only if the user cancelled, because a 0 from the check
            // always loops back. A negative value is reported with msg; a positive value means the
            // pattern is valid.
            if (err == 0)
                return;

            if (err < 0)
            {
                ErrorAlert("Set Pattern", msg);
                return;
            }

            /* update key */
            hdrkey.Pattern = fm.Pattern;

            /* send changes to server */
            var headers = DataProcessing.GetLineHeaderData(m_lineheaders);
            // The full header data built from m_lineheaders is sent in one call, with the new
            // pattern stored on the header object first. A failed send is reported, but the reload
            // below still runs, so the client shows whatever the server now holds.
            WaitCursorEnabled(true);
            blresult = ClientIf.TrySetLineHeadersProperties(m_remotedocument, headers, ref msg);
            WaitCursorEnabled(false);
            if (blresult == false)
            {
                ErrorAlert("Set Data Type", msg);
            }

            /* sync client and remote document data */
            if (!GetDocumentDataEx(ref msg))
            {
                ErrorAlert("Set Data Type", msg);
            }
        }

        /// <summary>
        /// Edits the pattern of the tag under the context menu. m_contextmenutag must split on a
        /// newline into exactly two parts, the first being "TAG". For example, "TAG\nTotal" looks
        /// up key "Total", while "TAG" alone or a three-part string returns without any message.
        /// </summary>
        private void SetPatternForTag()
        {
            int err = 0;
            string pattern = "";
            string msg = "";

            char[] delimiterChars = {'\n'};

            string[] sarr = m_contextmenutag.Split(delimiterChars);

            if (sarr.Length != 2)
                return;
            if (sarr[0] != "TAG")
                return;

            /* get key */
            var key = m_tagkeys.FindTagKey(sarr[1]);
            if (key == null)
            {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }

            /* get tag data */
            var data = GetTagData(key.TagIndex, ref msg);
            if (data == null)
            {
                ErrorAlert("Get Tag Data", msg);
                return;
            }

            /* get default field data */
            /* value pattern */
            string dfltpattern = "";
            // The default pattern comes from the profile field with the tag's name; it stays empty
            // when the profile has no such field.
            var dfltfielddata = m_profiledata.FindField(data.Name);
            if (dfltfielddata != null)
            {
                dfltpattern = dfltfielddata.Pattern;
            }

            /* construct form */
            var fm = new frmPatternConfig();
            fm.Pattern = data.Pattern;
            fm.DefaultPattern = dfltpattern;

            /* display form */
            do
            {
                fm.ShowDialog();
                if (!fm.OKClicked)
                    break;

                /* set pattern value */
                pattern = fm.Pattern;

                /* send changes to server */
                WaitCursorEnabled(true);
                // Unlike the header path, there is no separate check here: the server sets the
                // pattern directly, and a result of 0 means it was rejected as invalid, so the
                // dialog reopens with an error.
                err = ClientIf.TrySetPattern(m_remotedocument, key.TagIndex, pattern, 0, ref msg);
                WaitCursorEnabled(false);
                if (err == -1)
                    break;
                if (err != 0)
                    break;

                /* invalid pattern specification */
                fm.SetError(MessageFactory.GetString("Pattern_Format_Error", "Invalid pattern specification"));
                fm.OKClicked = false;
            } while (true);

            // As with headers, err is 0 after the loop only on cancel, negative values are
            // reported with msg, and positive values mean the pattern was stored.
            if (err == 0)
                return;

            if (err < 0)
            {
                ErrorAlert("Set Pattern", msg);
                return;
            }

            /* sync client and remote document data */
            if (!GetDocumentDataEx(ref msg))
            {
                ErrorAlert("Set Pattern", msg);
                return;
            }

            // Runs only after the reload succeeded, so the tag named by the key is extracted from
            // the refreshed document data.
            ExtractTagData(key.Name);
        }

        private void mnuHelp_Click(object sender, EventArgs e)
        {
            SyriRia.HelpFile.GetHelp(this, "3", "", "mniHelp");
        }

        /// <summary>
        /// Chooses the hint for an empty or new line item from the data type of header hdridx. Type
        /// 2 gives the numeric hint. Type 101 gives mm/dd/yyyy and 102 gives yyyy/mm/dd, while 3,
        /// 100 and 103 to 107 fall to dd/mm/yyyy. Types 4, 200 and 300 give the amount hint, 5
        /// gives post code, and any other value gives the string hint.
        /// </summary>
        private string LineEntryDefaultStatusMessages(int hdridx, LineItemData lineitdata)
        {
            var hdr = m_lineheaders[hdridx];
            string statusmsg = "";

            if (hdr.DataType == 2)
            {
                statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_Numeric",
                                                     "Expecting numeric format.");
            }
            else if ((hdr.DataType == 3) ||
                     (hdr.DataType == 100) ||
                     (hdr.DataType == 101) ||
                     (hdr.DataType == 102) ||
                     (hdr.DataType == 103) ||
                     (hdr.DataType == 104) ||
                     (hdr.DataType == 105) ||
                     (hdr.DataType == 106) ||
                     (hdr.DataType == 107))
            {
                if (hdr.DataType == 101)
                {
                    statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_Datemmddyyyy",
                                                         "Expecting short date format (mm/dd/yyyy).");
                }
                else if (hdr.DataType == 102)
                {
                    statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_Dateyyyymmdd",
                                                         "Expecting short date format (yyyy/mm/dd).");
                }
                else
                {
                    statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_Dateddmmyyyy",
                                                         "Expecting short date format (dd/mm/yyyy).");
                }
            }
            else if ((hdr.DataType == 4) ||
                     (hdr.DataType == 200) ||
                     (hdr.DataType == 300))
            {
                statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_Amount",
                                                     "Expecting amount format.");
            }
            else if ((hdr.DataType == 5))
            {
                statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_PostCode",
                                                     "Expecting post code format.");
            }
            else
            {
                statusmsg = MessageFactory.GetString("LineEntry_LineItem_StatusMsg_String",
                                                     "Expecting string format.");
            }
            return statusmsg;
        }


        /// <summary>
        /// Adds one empty line row at a position derived from the selection, fills it from the
        /// document's entry-row template, and makes the new row the selection. Example with 5 rows
        /// and row 2 selected: appending inserts at 3, otherwise at 2. With no selection (-1) or a
        /// selection past the end, both modes insert at 5.
        /// </summary>
        private void InsertLineDataRow(int ncolidx = -1, bool bselect = false, bool bappend = false)
        {
            int insindex;
            var dttbl = (DataTable) ultraGridLineData.DataSource;

            if (bappend)
            {
                if (m_selectedlinerowindex == -1 || m_selectedlinerowindex >= dttbl.Rows.Count)
                    insindex = dttbl.Rows.Count;
                else
                    insindex = m_selectedlinerowindex + 1;
            }
            else
            {
                if (m_selectedlinerowindex == -1 || m_selectedlinerowindex >= dttbl.Rows.Count)
                    insindex = dttbl.Rows.Count;
                else if (m_selectedlinerowindex == 0 || dttbl.Rows.Count == 0)
                    insindex = 0;
                else
                    insindex = m_selectedlinerowindex;
            }


            // The grid row is later read at the same index as the DataTable insert, which relies
            // on the grid showing rows in table order.
            var row = dttbl.NewRow();
            dttbl.Rows.InsertAt(row, insindex);
            m_selectedlinerowindex = insindex;
            m_selectedlinecolindex = ncolidx;
            //update doc data
            var lditem = new LineData(m_documentdata);
            // When the document has a LineEntryRow, its status and non-empty message act as the
            // template for the new LineData. Without one, the row gets status 0 and the generic
            // prompt.
            if (m_documentdata.LineEntryRow != null)
            {
                lditem.Status = m_documentdata.LineEntryRow.Status;
                if ((m_documentdata.LineEntryRow.StatusMessage != null) &&
                    (m_documentdata.LineEntryRow.StatusMessage.Length > 0))
                    lditem.StatusMessage = m_documentdata.LineEntryRow.StatusMessage;
                else
                    lditem.StatusMessage = MessageFactory.GetString("LineEntry_StatusMsg",
                                                                    "Please enter required data format.");
            }
            else
            {
                lditem.Status = 0;
                lditem.StatusMessage = MessageFactory.GetString("LineEntry_StatusMsg",
                                                                "Please enter required data format.");
            }


            // One LineItemData is made per header, in header order, so item i of the new LineData
            // matches m_lineheaders[i].
            for (int i = 0; i < m_lineheaders.Count; i++)
            {
                var header = m_lineheaders[i];
                LineItemData lidata = new LineItemData(lditem);
                if (m_documentdata.LineEntryRow != null)
                {
                    // LineItems on the template is indexed by header position, so the template
                    // must hold at least as many items as m_lineheaders. An empty template message
                    // falls back to the hint for that header's data type.
                    lidata.Status = m_documentdata.LineEntryRow.LineItems[i].Status;
                    if ((m_documentdata.LineEntryRow.LineItems[i].StatusMessage != null) &&
                        (m_documentdata.LineEntryRow.LineItems[i].StatusMessage.Length > 0))
                        lidata.StatusMessage = m_documentdata.LineEntryRow.LineItems[i].StatusMessage;
                    else
                        lidata.StatusMessage = LineEntryDefaultStatusMessages(i, lidata);
                    lidata.Value = m_documentdata.LineEntryRow.LineItems[i].Value;
                }
                else
                {
                    lidata.Status = 0;
                    lidata.StatusMessage = LineEntryDefaultStatusMessages(i, lidata);

                    lidata.Value = "";
                }

                /* numeric and amount values are shown in the locale format */
                if ((header.DataType == 2) || (header.DataType == 4) || (header.DataType == 200) ||
                    (header.DataType == 300))
                {
                    // Numeric and amount values (types 2, 4, 200, 300) are converted with
                    // NumberGBToLocale before being shown. Other types are shown unchanged.
                    string gbvalue = lidata.Value;
                    string localevalue = "";
                    DbCapCommon.Globals.NumberGBToLocale(gbvalue, ref localevalue);
                    lidata.Value = localevalue;
                }
                // Each item keeps a copy of its parent row's status and message, taken after the
                // row-level values were set above.
                lidata.RowStatus = lidata.LineData.Status;
                lidata.RowStatusMessage = lidata.LineData.StatusMessage;

                lditem.LineItems.Add(lidata);

                //set header column in ultra grid
                string linecolname = header.Name;
                // The grid column is found by header name. A header without a grid key still gets
                // an item in LineData, but no cell is set for it.
                var ultrakey = m_lineheaderkeys.FindLineHeaderKey(linecolname);
                if (ultrakey != null)
                {
                    // Without a template row the editor gets an empty option list; otherwise it
                    // gets the template item's options for this column.
                    var list = new List<string[]>();
                    SetCellUltraBuiltInStatus(
                        ultraGridLineData.Rows[m_selectedlinerowindex].Cells[ultrakey.ColIndex],
                        lidata.Status);

                    if (m_documentdata.LineEntryRow != null)
                    {
                        list = m_documentdata.LineEntryRow.LineItems[i].Options;
                    }
                    SetLineItemEditor(list, m_selectedlinerowindex, ultrakey.ColIndex);
                    
                    //add line data
                    ultraGridLineData.Rows[m_selectedlinerowindex].Cells[ultrakey.ColIndex].Value = lidata.Value;
                }
            }
            // The Tag holds the index of the LineData just appended, which links the grid row to
            // its data entry even though the grid insert position can be anywhere.
            m_documentdata.LineData.Add(lditem);
            //add tag to the row
            ultraGridLineData.Rows[m_selectedlinerowindex].Tag = m_documentdata.LineData.Count-1;
            // Only when asked does the method move focus to a cell of the new row; otherwise the
            // selection indexes are updated without moving focus.
            if (bselect)
                SelectNextLineEntryDataCell(m_selectedlinerowindex);
        }

        private void tbbtnLineAdd_Click(object sender, EventArgs e)
        {
            InsertLineRowRequested(true);
        }

        #region event stubs

        /// <summary>
        /// Writes the handler name to the console and changes nothing. The other handlers in this
        /// region do the same, except InitializeRow, which is empty.
        /// </summary>
        private void ultraGridLineData_BeforeRowEditTemplateClosed(object sender,
                                                                 Infragistics.Win.UltraWinGrid.
                                                                     BeforeRowEditTemplateClosedEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_BeforeRowEditTemplateClosed $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_BeforeRowDeactivate $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_AfterRowFixedStateChanged(object sender,
                                                               Infragistics.Win.UltraWinGrid.
                                                                   AfterRowFixedStateChangedEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_AfterRowFixedStateChanged $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_AfterRowEditTemplateClosed(object sender,
                                                                Infragistics.Win.UltraWinGrid.
                                                                    AfterRowEditTemplateClosedEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_AfterRowEditTemplateClosed $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_AfterRowInsert(object sender, RowEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_AfterRowInsert $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_BeforeRowInsert(object sender, BeforeRowInsertEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_BeforeRowInsert $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_BeforeRowFixedStateChanged(object sender,
                                                                Infragistics.Win.UltraWinGrid.
                                                                    BeforeRowFixedStateChangedEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_BeforeRowFixedStateChanged $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_BeforeRowUpdate(object sender, CancelableRowEventArgs e)
        {
            Console.WriteLine("$$$$$$$$$$$$$$$ ultraGridLineData_BeforeRowUpdate $$$$$$$$$$$$$$$");
        }

        private void ultraGridLineData_InitializeRow(object sender, InitializeRowEventArgs e)
        {
        }

        #endregion
        private void mnurctableattacttopanchor_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Flips the menu check and rebuilds the grids with the new state, so hidden fields appear
        /// or disappear at once.
        /// </summary>
        private void mnuShowHidden_Click(object sender, EventArgs e)
        {
            bool bshowhidden;
            string strtitle;

            bshowhidden = mnuShowHidden.Checked;

            mnuShowHidden.Checked = !mnuShowHidden.Checked;

            /* refresh grids */
            strtitle = "Show Hidden Fields";
            RefreshGrids(mnuShowHidden.Checked, strtitle);
        }

        /// <summary>
        /// Servers below version 106 never get hidden-field display. Otherwise the menu is enabled
        /// only when a hidden tag or header exists, and it is unchecked when there are none, so a
        /// stale check cannot remain.
        /// </summary>
        private void SetHiddenFieldsMenuItem()
        {
            if (m_serverversion < 106)
            {
                mnuShowHidden.Enabled = false;
                mnuShowHidden.Checked = false;
                return;
            }
            mnuShowHidden.Enabled = HiddenFieldsPresent();
            if (!mnuShowHidden.Enabled)
                mnuShowHidden.Checked = false;
        }

        /// <summary>
        /// Only a Hidden value of exactly 1 counts. Tags are scanned before line headers, and the
        /// first match returns.
        /// </summary>
        private bool HiddenFieldsPresent()
        {
            /* loop thru tags */
            foreach (var dum in m_documentdata.Tags)
            {
                if (dum.Hidden == 1)
                    return true;
            }
            /* loop thru line headers */
            foreach (var dum in m_lineheaders)
            {
                if (dum.Hidden == 1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Order matters here. Grid edits are pulled into the client data and pushed to the server,
        /// then the data is fetched back, so the rebuild uses the server's copy and no unsaved
        /// edits are lost.
        /// </summary>
        private void RefreshGrids(bool bshowhidden, string strtitle)
        {
            string strerrmsg;
            bool blresult;

            strerrmsg = "";
            blresult = false;

            /* update data from grids */
            TryUpdateDataFromGrids();

            /* send tag data from client to remote server */
            if (!CliToRemTagsUltra())
            {
                return;
            }

            // Servers below version 106 stop here, after tags were sent but before line data is
            // sent or the grids are rebuilt.
            if (m_serverversion < 106)
                return;

            /* send line data from client to remote server */
            blresult = CliToRemLineDataUltra(true);
            if (!blresult)
            {
                return;
            }

            /* sync client and remote document data */
            if (!GetDocumentDataEx(ref strerrmsg))
            {
                ErrorAlert(strtitle, strerrmsg);
                return;
            }

            /* rebuild grids */
            if (!RebuildGrids(bshowhidden, ref strerrmsg))
            {
                // A failed rebuild is reported, but the tag refresh and display check still run.
                ErrorAlert(strtitle, strerrmsg);
            }

            //refresh tags that were added after display occured
            RefreshUltraGridTagsForLanguageChange();
            /* refresh display */
            Check(true);
        }

        /// <summary>
        /// Builds the tag display, then the line data. Thumbnails are applied only when both
        /// succeed, and the first failure returns false with its message in strerrmsg.
        /// </summary>
        private bool RebuildGrids(bool bshowhidden, ref string strerrmsg)
        {
            if (!BuildTagDisplayUltra(bshowhidden, m_documentdata.PrimaryData, m_documentdata.SecondaryData,
                                      ref strerrmsg))
                return false;
            if (!BuildLineLevelData(bshowhidden, ref strerrmsg))
            {
                return false;
            }
            /* tags thumnails */
            ApplyTagsThumbnails();

            return true;
        }

        private void mnuShowLineFilterBar_Click(object sender, EventArgs e)
        {
            // The new state is applied to the filter bar and saved as "1" or "0" under the user
            // settings key, so it is remembered between sessions.
            mnuShowLineFilterBar.Checked = !mnuShowLineFilterBar.Checked;
            /* toggle line filter bar visibility */
            DisplayLineFilterBar(mnuShowLineFilterBar.Checked);
            if (mnuShowLineFilterBar.Checked)
            {
                QuaneRo.RegEdit.SaveSetting(
                    "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings",
                    "showlinefilterbar", "1");
            }
            else
            {
                QuaneRo.RegEdit.SaveSetting(
                    "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings",
                    "showlinefilterbar", "0");
            }
        }

        private void mnuDisplayRowIndexes_Click(object sender, EventArgs e)
        {
            // Same pattern as the filter bar: toggle, apply, then save "1" or "0" under the
            // displayrowindexes setting.
            mnuDisplayRowIndexes.Checked = !mnuDisplayRowIndexes.Checked;
            /* toggle row indexes display */
            DisplayRowIndex(mnuDisplayRowIndexes.Checked);
            if (mnuDisplayRowIndexes.Checked)
            {
                QuaneRo.RegEdit.SaveSetting(
                    "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings",
                    "displayrowindexes", "1");
            }
            else
            {
                QuaneRo.RegEdit.SaveSetting(
                    "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings",
                    "displayrowindexes", "0");
            }
        }

        private void mnurcLineHeaderDataFormat_Click(object sender, EventArgs e)
        {
        }

        private void mnurcLinePatternFormatting_Click(object sender, EventArgs e)
        {
            SetPatternForLineHeader();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            ShowToolStripRows();
        }

        #region Line Level Extraction Regions Control

        private void btnLineDataDefault_Click(object sender, EventArgs e)
        {
            // Switches the line grid back to default mode. The mode is also stored in
            // m_operationlinelast before the display is reconfigured.
            SelectLineDataGrid();
            /* display */
            m_operationlinemode = OperationModeEnum.DEFAULT;
            m_operationlinelast = m_operationlinemode;
            /* run image extraction */
            DisplayConfigure(false);


        }

        private void btnLineExtractConfig_Click(object sender, EventArgs e)
        {
            // The mode follows whichever sub-button is checked. Columns mode uses the all-columns
            // or active-columns variant depending on m_bviewallcolumns. When neither sub-button is
            // checked, region mode is chosen and Boundary is checked so the buttons match the
            // mode.
            SelectLineDataGrid();
            if (btnLineExtractBoundary.Checked)
            {
                /* display */
                m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
            }
            else
                if (btnLineExtractColumns.Checked)
                {
                    /* display */
                    if (m_bviewallcolumns)
                    {
                        m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ALL;
                    }
                    else
                    {
                        m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ACTIVE;
                    }
                }
                else
                {
                    /* display */
                    m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
                    btnLineExtractBoundary.Checked = true;
                }

            //regardless of the case, update the settings
            m_operationlinelast = m_operationlinemode;
            //below code expects which button is selected
            DisplayConfigure(false);
        }

        private void btnLineExtractBoundary_Click(object sender, EventArgs e)
        {
            // Clicking an already checked button returns at once, so the display is not
            // reconfigured for nothing.
            if (btnLineExtractBoundary.Checked)
            {
                /* already selected */
                return;
            }

            SelectLineDataGrid();
            /* !!!!! don't save settings for boundary !!!!! */
            /* display */
            m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
            m_operationlinelast = m_operationlinemode;
            /* run image extraction */
            DisplayConfigure(false);
        }

        private void btnLineExtractColumns_Click(object sender, EventArgs e)
        {
            // Returns early when already checked. Otherwise this picks the all-columns or
            // active-columns mode the same way as the config button.
            if (btnLineExtractColumns.Checked)
            {
                /* already selected */
                return;
            }
            SelectLineDataGrid();
            /* don't save settings for boundary */
            /* display */
            if (m_bviewallcolumns)
                m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ALL;
            else
                m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ACTIVE;
            m_operationlinelast = m_operationlinemode;

            /* run image extraction */
            DisplayConfigure(false);
        }

        /// <summary>
        /// Syncs the line extraction buttons with m_operationlinemode. Disabled or pseudo modes
        /// turn every button off; default mode leaves only Default and Config usable; region and
        /// column modes enable all of them and check the matching sub-button. Any other mode leaves
        /// the buttons unchanged.
        /// </summary>
        private void SetLineLevelExractionRegionsControls(bool benabled)
        {
            if (!benabled)
            {
                btnLineExtractBoundary.Checked = false;
                btnLineExtractColumns.Checked = false;

                btnLineDataDefault.Enabled = false;
                btnLineExtractBoundary.Enabled = false;
                btnLineExtractColumns.Enabled = false;
                btnLineExtractConfig.Enabled = false;
                return;
            }
            if (
                (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING)
                || (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION)
                )
            {
                btnLineDataDefault.Enabled = false;
                btnLineExtractBoundary.Enabled = false;
                btnLineExtractColumns.Enabled = false;
                btnLineExtractConfig.Enabled = false;
                return;
            }
            if (m_operationlinemode == OperationModeEnum.DEFAULT)
            {
                btnLineDataDefault.Checked = true;
                btnLineExtractConfig.Checked = false;
                
                btnLineDataDefault.Enabled = true;
                btnLineExtractBoundary.Enabled = false;
                btnLineExtractColumns.Enabled = false;
                btnLineExtractConfig.Enabled = true;
                return;
            }
            if (m_operationlinemode == OperationModeEnum.TABLE_EXTRACT_REGION)
            {
                btnLineDataDefault.Checked = false;
                btnLineExtractConfig.Checked = true;
                btnLineExtractBoundary.Checked = true;
                btnLineExtractColumns.Checked = false;
                
                btnLineDataDefault.Enabled = true;
                btnLineExtractBoundary.Enabled = true;
                // In region mode, the Columns button is usable only when a table extraction exists
                // in m_tableextract.
                btnLineExtractColumns.Enabled = m_tableextract == null ? false : true;
                btnLineExtractConfig.Enabled = true;
                return;
            }
            if (m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ACTIVE || m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ALL)
            {
                btnLineDataDefault.Checked = false;
                btnLineExtractConfig.Checked = true;
                btnLineExtractBoundary.Checked = false;
                btnLineExtractColumns.Checked = true;
                
                btnLineDataDefault.Enabled = true;
                btnLineExtractBoundary.Enabled = true;
                btnLineExtractColumns.Enabled = true;
                btnLineExtractConfig.Enabled = true;
                return;
            }
        }
        #endregion
        #region "Line Extraction"



        /// <summary>
        /// Loads only the band settings of the line grid from a per-profile file, for example
        /// "&lt;temp&gt;&lt;APPLICATION_NAME&gt;\iclgd_bands_P1.xml" for profile "P1". Nothing
        /// happens when line level is off or no file exists yet.
        /// </summary>
        private void LoadLineGridSettings()
        {
            if (!m_linelevelenabled) return;
            String tmpPath = Path.GetTempPath() + APPLICATION_NAME;
            String tmpLayoutFile = "iclgd_bands_" + m_profiledata.Name + ".xml";
            String tmpFilePath = tmpPath + "\\" + tmpLayoutFile;
            if (!File.Exists(tmpFilePath)) return;
            ultraGridLineData.DisplayLayout.LoadFromXml(tmpFilePath,
                Infragistics.Win.UltraWinGrid.PropertyCategories.Bands);
        }

        /// <summary>
        /// Writes the same per-profile file that LoadLineGridSettings reads. It creates the folder
        /// if needed; if the folder cannot be created or the save throws, it returns without saving
        /// and shows no message.
        /// </summary>
        private void SaveLineGridSettings()
        {
            if (m_profiledata == null) return;
            if (!m_linelevelenabled) return;
            String tmpPath = Path.GetTempPath() + APPLICATION_NAME;
            String tmpLayoutFile = "iclgd_bands_" + m_profiledata.Name + ".xml";
            String tmpFilePath = tmpPath + "\\" + tmpLayoutFile;
            //check directory if not present create
            if (!Directory.Exists(tmpPath))
            {
                try
                {
                    Directory.CreateDirectory(tmpPath);
                }
                catch (Exception ex)
                {
                    return;
                }
            }
            try
            {
                ultraGridLineData.DisplayLayout.SaveAsXml(tmpFilePath,
                    Infragistics.Win.UltraWinGrid.PropertyCategories.Bands);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the same path as load and save and reports whether that layout file exists.
        /// </summary>
        private bool XMLForLineGridExists()
        {
            String tmpPath = Path.GetTempPath() + APPLICATION_NAME;
            String tmpLayoutFile = "iclgd_bands_" + m_profiledata.Name  + ".xml";
            String tmpFilePath = tmpPath + "\\" + tmpLayoutFile;
            if (File.Exists(tmpFilePath)) return true;
            return false;
        }

        #endregion


        /// <summary>
        /// Rebuilds m_ultralineheaderkeys from the grid's first band, pairing column i with
        /// m_lineheaderkeys[i]. This needs at least as many header keys as grid columns. Each copy
        /// records the column's visible position and hidden state, and the visible position is also
        /// written back to the original key. The list is then sorted.
        /// </summary>
        private void RefreshHeaderDisplayIndexes()
        {
            int i = 0;
            Infragistics.Win.UltraWinGrid.ColumnHeader header = null;

            m_ultralineheaderkeys.Clear();

            for (i = 0; i < ultraGridLineData.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                header = ultraGridLineData.DisplayLayout.Bands[0].Columns[i].Header;
                LineHeaderKey key = m_lineheaderkeys[i].Copy();


                ultraGridLineData.DisplayLayout.Bands[0].Columns[i].SortIndicator =
                    Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
                ultraGridLineData.DisplayLayout.Bands[0].Columns[i].CellAppearance.TextVAlign =
                    Infragistics.Win.VAlign.Middle;
                ultraGridLineData.DisplayLayout.Bands[0].Columns[i].CellAppearance.ImageVAlign =
                    Infragistics.Win.VAlign.Middle;
                ultraGridLineData.DisplayLayout.Bands[0].Columns[i].ButtonDisplayStyle =
                    Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
                key.ColDisplayIndex = header.VisiblePosition;

                m_lineheaderkeys[i].ColDisplayIndex = header.VisiblePosition;
                key.UltraHidden = ultraGridLineData.DisplayLayout.Bands[0].Columns[i].Hidden;

                m_ultralineheaderkeys.Add(key);
            }
            m_ultralineheaderkeys.Sort();
        }


        private void ultraGridLineData_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            // m_headerhidepropose is the column that may just have been hidden. If no visible
            // column remains, that column is shown again and a warning is given, so the grid
            // always keeps one visible column.
            if(ultraGridLineData.DisplayLayout.Bands[0].Columns.Count >= 0 && m_headerhidepropose >= 0 && m_headerhidepropose < ultraGridLineData.DisplayLayout.Bands[0].Columns.Count)
            {
                int nonhiddencol = NonHiddenCount();
                if (nonhiddencol == 0)
                {
                    //the last visible column must stay visible
                    ultraGridLineData.DisplayLayout.Bands[0].Columns[m_headerhidepropose].Hidden = false;
                    WarningAlert("DbCapture Client", "There must be at least one column in line level grid");
                }
            }
            // Runs after every column move or hide, so display indexes and hidden flags always
            // match the grid.
            RefreshHeaderDisplayIndexes();

        }

        /// <summary>
        /// Walks m_ultralineheaderkeys from the end, in the order left by
        /// RefreshHeaderDisplayIndexes, and returns the ColIndex of the first key not hidden in the
        /// grid. Returns 0 when every key is hidden or the list is empty.
        /// </summary>
        private int GetRightMost()//end column
        {
            int coldisplayindex = 0;

            for (int i = m_ultralineheaderkeys.Count - 1; i >= 0; i--)
            {
                LineHeaderKey key = m_ultralineheaderkeys[i];
                if (!key.UltraHidden)
                {
                    coldisplayindex = key.ColIndex;
                    break;
                }
            }
            return coldisplayindex;
        }

        /// <summary>
        /// Mirrors GetRightMost from the front: returns the ColIndex of the first key not hidden,
        /// or 0 when there is none.
        /// </summary>
        private int GetLeftMost()//first column
        {
            for (int i = 0; i < m_ultralineheaderkeys.Count; i++)
            {
                LineHeaderKey key = m_ultralineheaderkeys[i];
                if (!key.UltraHidden)
                {
                    return m_ultralineheaderkeys[i].ColIndex;
                }
            }
            return 0;
        }
    }
}
