/*
 * Sends the values in the tag grid and the line-data grid to the remote document, and runs
 * start-up: authentication, server connection, profile selection and opening the first document.
 * The upload paths branch on m_serverversion. Connect fills that field during ConnectionProcess,
 * so an upload only makes sense after a connection exists. Line rows go out as parallel lists,
 * while tags go out one call per tag or as one flat name/index/value array. OnFormShown drives
 * start-up as a chain of steps that each return early on failure. Server name and port fall back
 * from per-user registry values to machine-wide ones and then to fixed defaults, and a successful
 * connection writes them back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using SyriRia;
using TemplateManager;
using QuaneRo;
using System.Media;
using DbCapCommon;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        #region Grid filter functions

        /// <summary>
        /// Only writes a marker line to the console and changes no state.
        /// </summary>
        void TagComboSizeChanged(object sender, EventArgs e)
        {
            Console.WriteLine("################################## TagComboResize ############");
        }

        /// <summary>
        /// Gives the value cell of tag-grid row rowidx its own combo editor built from options.
        /// Each entry needs at least two strings. A new drop-down is made on every call and kept in
        /// m_ultratagdropdowns, so that list grows by one per call.
        /// </summary>
        void SetTagCellDropDownEditor(int rowidx, List<string[]> options, bool bdropdown)
        {
            DefaultEditorOwnerSettings deosDropDown1T;
            UltraDropDown TagDropDown;
            EditorWithCombo TagCombo;

            /* Create a data source for the embedded drop-down. */
            deosDropDown1T = new DefaultEditorOwnerSettings();

            // The drop-down serves only as the editor's value list, so it is never shown as a
            // control on the form.
            TagDropDown = new UltraDropDown();
            TagDropDown.Visible = false;

            // Column headers are hidden so the list shows only the entries.
            TagDropDown.DisplayLayout.Bands[0].ColHeadersVisible = false;

            // Store drop down in list also. This is to avoid GC collection of drop down editor
            //
            this.m_ultratagdropdowns.Add(TagDropDown);

            /* Add item list elements to it. */
            Record[] recsTagDropDown1 = new Record[options.Count];
            int idx = 0;
            bool hasvalue = false;
            bool hasid = false;
            int maxvaluelen = 0;
            int maxidlen = 0;
            // Scans every option to learn whether any entry has a non-empty element 1 (hasvalue)
            // or a non-empty element 0 (hasid). These two flags decide below whether the second
            // column is shown.
            foreach (string[] option in options)
            {
                if (option[1] != "")
                {
                    if (option[1].Length > maxvaluelen)
                    {
                        maxvaluelen = option[1].Length;
                    }
                    hasvalue = true;
                }
                if (option[0] != "")
                {
                    if (option[0].Length > maxidlen)
                    {
                        maxidlen = option[0].Length;
                    }
                    hasid = true;
                }

                // The Record gets element 1 as its first argument and element 0 as its second, and
                // records keep the order of options.
                recsTagDropDown1[idx] = new Record(option[1], option[0]);
                idx++;
            }

            TagDropDown.DataSource = recsTagDropDown1;
            // Both the stored value and the shown text come from each Record's ID member, so
            // picking an entry writes that same text into the cell.
            TagDropDown.ValueMember = "ID";
            TagDropDown.DisplayMember = "ID";

            TagDropDown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
            TagDropDown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
            TagDropDown.DisplayLayout.Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
            TagDropDown.DisplayLayout.Override.HeaderAppearance.TextHAlign = HAlign.Left;

            // The drop-down becomes the editor's value list, and the edited value is treated as a
            // string.
            deosDropDown1T.ValueList = TagDropDown;
            deosDropDown1T.DataType = typeof(string);

            TagCombo = new EditorWithCombo(new DefaultEditorOwner(deosDropDown1T));

            // Column widths are sized to the rows already bound, so this must come after
            // DataSource is set.
            TagDropDown.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows);

            // The second column is hidden unless both kinds of text occur somewhere in options.
            // Example: {"A",""} and {"B",""} give hasid true and hasvalue false, so column 1 is
            // hidden; adding {"C","x"} would show it.
            if (!(hasvalue && hasid))
            {
                TagDropDown.DisplayLayout.Bands[0].Columns[1].Hidden = true;
            }

            // The editor is set per cell, so only this row's value cell uses the combo.
            ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Editor = TagCombo;
        }



        #endregion

        #region client to remote transferres - for tags and line-data


        /// <summary>
        /// Overload for callers that do not pass the bsyncdotnet flag; it passes false.
        /// </summary>
        bool CliToRemLineDataUltra()
        {
            return CliToRemLineDataUltra(false);
        }

        bool CliToRemLineDataUltra(bool bsyncdotnet)
        {
            bool bret = false;

            // Servers at version 106 or later get the upload that carries headers, item and line
            // status, and line position. Older servers get names and values only. Example:
            // m_serverversion 105 goes to the pre-106 method.
            if (m_serverversion >= 106)
            {
                bret = this.CliToRemLineDataUltraPostServerVer106(bsyncdotnet);
            }
            else
            {
                bret = this.CliToRemLineDataUltraPreServerVer106();
            }

            return bret;
        }

        /// <summary>
        /// Returns true when there is no line entry row, and false when the index is out of range.
        /// Out-of-range columns never force a row to be uploaded.
        /// </summary>
        bool IsDifferentFromLineEntry(int hdridx, string strvalue)
        {
            if (m_documentdata.LineEntryRow == null)
            {
                return true;
            }

            if (hdridx < 0 || hdridx >= m_documentdata.LineEntryRow.LineItems.Count)
            {
                return false;
            }
            // Uses exact string equality, so values that differ only in case or spacing count as
            // different.
            if (m_documentdata.LineEntryRow.LineItems[hdridx].Value == strvalue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects each line-data grid row that has some data and differs from the line entry row,
        /// then sends them all in one TrySetRemoteLineData call. The lists built here are parallel:
        /// position n in every list belongs to the nth row sent, so each kept row must add to every
        /// list exactly once.
        /// </summary>
        bool CliToRemLineDataUltraPostServerVer106(bool bsyncdotnet)
        {
            string strerr = "";
            int idx = 0;

            List<string[]> linedataheaders = new List<string[]>();
            List<string[]> linedata = new List<string[]>();

            List<int[]> itemstatuses = new List<int[]>();
            List<string[]> itemstatusmessages = new List<string[]>();

            List<int> linesttuses = new List<int>();
            List<string> linestatusmessages = new List<string>();
            List<int> linelocations = new List<int>();
            List<int> linelefts = new List<int>();
            List<int> linetops = new List<int>();
            List<int> linewidths = new List<int>();
            List<int> lineheights = new List<int>();

            // With line level off, nothing is sent and the call still counts as success.
            if (!m_linelevelenabled)
            {
                return true;
            }

            // A missing remote document is reported to the user, and the upload stops before any
            // grid row is read.
            if (m_remotedocument == null)
            {
                ErrorAlert("Upload Tag Data", "Unable to access remote document data");
                return false;
            }

            foreach (UltraGridRow uroco in ultraGridLineData.Rows)
            {
                // The arrays are sized to m_lineheaders, so positions follow header order, not
                // grid column order.
                string[] headers = new string[m_lineheaders.Count];
                string[] linevalues = new string[m_lineheaders.Count];

                int[] itemstatusarr = new int[m_lineheaders.Count];
                string[] itemstatusmessagearr = new string[m_lineheaders.Count];

                LineData lidata = null;

                // When the row's Tag parses as an integer, it is used as the index of the row's
                // stored LineData. Rows without a usable Tag are handled as new rows with no
                // stored status or position.
                if (uroco.Tag != null)
                {
                    int rowidx = 0;
                    if (int.TryParse(uroco.Tag.ToString(), out rowidx))
                    {
                        lidata = m_documentdata.LineData[rowidx];
                    }
                }

                bool bInsert = false;
                bool bSomeData = false;

                for (int colidx = 0; colidx < m_lineheaders.Count; colidx++)
                {
                    LineHeader lh = m_lineheaders[colidx];
                    // A header with a key is read from the grid cell at the key's ColIndex. A
                    // header without a key has no grid column, so its stored value is sent again
                    // unchanged, or "" when the row has no stored data.
                    LineHeaderKey lhk = m_lineheaderkeys.FindLineHeaderKey(lh.Name);
                    LineItemData lidataitem = null;

                    if (lidata != null)
                    {
                        lidataitem = lidata.LineItems[colidx];
                    }

                    string uivalue = "";
                    if (lhk != null)
                    {
                        if (uroco.Cells[lhk.ColIndex].Value != null)
                        {
                            uivalue = uroco.Cells[lhk.ColIndex].Value.ToString();
                        }
                    }
                    else if (lidataitem != null)
                    {
                        uivalue = lidataitem.Value;
                    }

                    // Type codes 2, 4, 200 and 300 go through NumberLocaleToGB. strtemp holds the
                    // input because uivalue is passed by ref to receive the output.
                    if (lh.DataType == 2 ||
                        lh.DataType == 4 ||
                        lh.DataType == 200 ||
                        lh.DataType == 300)
                    {
                        string strtemp = uivalue;
                        DbCapCommon.Globals.NumberLocaleToGB(strtemp, ref uivalue);
                    }
                    else if (lh.DataType == 3 ||
                            lh.DataType == 100 ||
                            lh.DataType == 101 ||
                            lh.DataType == 102 ||
                            lh.DataType == 103 ||
                            lh.DataType == 104 ||
                            lh.DataType == 105 ||
                            lh.DataType == 106 ||
                            lh.DataType == 107)
                    {
                        // Type codes 3 and 100 to 107 go through DateLocaleToGB only for servers
                        // at 106 or later, with the same variable as input and output.
                        if (m_serverversion >= 106)
                        {
                            DbCapCommon.Globals.DateLocaleToGB(uivalue, ref uivalue);
                        }
                    }

                    linevalues[colidx] = uivalue;
                    headers[colidx] = lh.Name;
                    // Item status and message come from the stored item when there is one;
                    // otherwise they are 0 and "".
                    if (lidataitem != null)
                    {
                        itemstatusarr[colidx] = lidataitem.Status;
                        itemstatusmessagearr[colidx] = lidataitem.StatusMessage;
                    }
                    else
                    {
                        itemstatusarr[colidx] = 0;
                        itemstatusmessagearr[colidx] = "";
                    }

                    // One non-empty value is enough to mark the row as holding data.
                    if (linevalues[colidx] != "")
                    {
                        bSomeData = true;
                    }

                    // One column that differs from the line entry row is enough to mark the row
                    // for sending. When there is no line entry row, every column counts as
                    // different.
                    if (this.IsDifferentFromLineEntry(colidx, linevalues[colidx]))
                    {
                        bInsert = true;
                    }
                }

                // A row is sent only when both flags are set. Example: a row whose values all
                // match the line entry row has bInsert false and is left out. An all-empty row is
                // left out even when it differs.
                if (bSomeData)
                {
                    if (bInsert)
                    {
                        // Status, message, location and rectangle are carried over from the stored
                        // LineData so the server keeps them. New rows get zeros and an empty
                        // message.
                        if (lidata != null)
                        {
                            linesttuses.Add(lidata.Status);
                            linestatusmessages.Add(lidata.StatusMessage);
                            linelocations.Add(lidata.Location);
                            linelefts.Add(lidata.Left);
                            linetops.Add(lidata.Top);
                            linewidths.Add(lidata.Width);
                            lineheights.Add(lidata.Height);
                        }
                        else
                        {
                            linesttuses.Add(0);
                            linestatusmessages.Add("");
                            linelocations.Add(0);
                            linelefts.Add(0);
                            linetops.Add(0);
                            linewidths.Add(0);
                            lineheights.Add(0);
                        }

                        linedataheaders.Add(headers);
                        linedata.Add(linevalues);
                        itemstatuses.Add(itemstatusarr);
                        itemstatusmessages.Add(itemstatusmessagearr);
                    }
                }

                idx++;
            }

            // All kept rows go out in one call. On failure, the returned error text is shown and
            // false is returned; the grid is not changed here.
            if (!DbCapCommon.ClientIf.TrySetRemoteLineData(m_remotedocument, 
                bsyncdotnet,
                linedataheaders,
                linedata,
                itemstatuses,
                itemstatusmessages,
                linesttuses,
                linestatusmessages,
                linelocations,
                linelefts,
                linetops,
                linewidths,
                lineheights,
                ref strerr))
            {
                ErrorAlert("Upload Tag Data", strerr);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Upload for servers below version 106. It reads cells by their position in
        /// m_lineheaderkeys, so key n must match grid column n, and it sends only names and values.
        /// </summary>
        bool CliToRemLineDataUltraPreServerVer106()
        {
            string strerr = "";
            int idx = 0;

            List<string[]> wdata = new List<string[]>();
            List<string[]> wvdata = new List<string[]>();

            if (!m_linelevelenabled)
            {
                return true;
            }

            if (m_remotedocument == null)
            {
                ErrorAlert("Upload Tag Data", "Unable to access remote document data");
                return false;
            }

            foreach (UltraGridRow uroco in ultraGridLineData.Rows)
            {
                int col = 0;
                string[] row = new string[m_lineheaderkeys.Count];
                string[] val = new string[m_lineheaderkeys.Count];

                // The flag starts true and is cleared by the first non-empty value. A row is kept
                // only when the flag was cleared, that is, when at least one of its cells is
                // non-empty.
                bool bSomeData = true;

                foreach (LineHeaderKey ohdrkey in m_lineheaderkeys)
                {
                    row[col] = ohdrkey.Name;

                    if (uroco.Cells[col].Value != null)
                    {
                        string uivalue = uroco.Cells[col].Value.ToString();

                        // Only number conversion applies on this path, so dates and other types go
                        // out as shown in the grid. A key with no matching LineHeader in
                        // m_profiledata is sent unconverted.
                        LineHeader ohdr = m_profiledata.FindLineHeader(ohdrkey.Name);
                        if (ohdr != null)
                        {
                            if (ohdr.DataType == 2 ||
                                ohdr.DataType == 4 ||
                                ohdr.DataType == 200 ||
                                ohdr.DataType == 300)
                            {
                                string strtemp = uivalue;
                                DbCapCommon.Globals.NumberLocaleToGB(strtemp, ref uivalue);
                            }
                        }

                        val[col] = uivalue;
                    }
                    else
                    {
                        val[col] = "";
                    }

                    if (val[col] != "")
                    {
                        bSomeData = false;
                    }

                    col++;
                }

                if (!bSomeData)
                {
                    wdata.Add(row);
                    wvdata.Add(val);
                }

                idx++;
            }

            // Unlike the 106+ path, every row with data is sent, with no comparison to a line
            // entry row.
            if (!DbCapCommon.ClientIf.TrySetRemoteLineData(m_remotedocument, wdata, wvdata, ref strerr))
            {
                ErrorAlert("Upload Tag Data", strerr);
                return false;
            }

            return true;
        }


        /// <summary>
        /// A missing remote document stops the tag upload before either method runs.
        /// </summary>
        bool CliToRemTagsUltra()
        {
            if (m_remotedocument == null)
            {
                ErrorAlert("Upload Tag Data", "Unable to access remote document data");
                return false;
            }

            bool bret = false;

            // Servers at version 102 or later take all tags in one batched call; older servers get
            // one call per tag.
            if (m_serverversion >= 102)
            {
                bret = this.SetTagsValues();
            }
            else
            {
                bret = this.SetTagsValuesOld();
            }

            return bret;
        }

        /// <summary>
        /// Makes one remote call per tag, in m_tagkeys order. The first failure shows an alert and
        /// stops, so tags before it are already set on the server and later tags are not sent.
        /// </summary>
        bool SetTagsValuesOld()
        {
            string strerr = "";
            string uivalue;
            int tagidx;
            int rowidx;
            foreach (TagKey otagkey in m_tagkeys)
            {
                tagidx = otagkey.TagIndex;
                rowidx = otagkey.RowIndex;

                // Each key's RowIndex picks the grid row and CellValueIndex() picks the column; a
                // null cell is sent as "".
                if (ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Value != null)
                {
                    uivalue = ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Value.ToString();
                }
                else
                {
                    uivalue = "";
                }

                // Date type codes go through DateFormattedToAbsoluteClient here. strlocale keeps
                // the input because uivalue receives the output.
                if (otagkey.DataType == 3 ||
                    otagkey.DataType == 100 ||
                    otagkey.DataType == 101 ||
                    otagkey.DataType == 102 ||
                    otagkey.DataType == 103 ||
                    otagkey.DataType == 104 ||
                    otagkey.DataType == 105 ||
                    otagkey.DataType == 106 ||
                    otagkey.DataType == 107)
                {
                    string strlocale = uivalue;
                    DbCapCommon.Globals.DateFormattedToAbsoluteClient(strlocale, ref uivalue);
                }
                else if (otagkey.DataType == 2 ||
                         otagkey.DataType == 4 ||
                         otagkey.DataType == 200 ||
                         otagkey.DataType == 300)
                {
                    string strgb = uivalue;
                    DbCapCommon.Globals.NumberLocaleToGB(strgb, ref uivalue);
                }


                if (!DbCapCommon.ClientIf.TrySetTagValue(m_remotedocument, tagidx, uivalue, ref strerr))
                {
                    ErrorAlert("Upload Tag Data", strerr);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a flat array of three strings per tag (name, index, value) and sends it in one
        /// call. Example: keys "A" with index 3 and "B" with index 7 give
        /// {"A","3",valueA,"B","7",valueB}, which is six entries.
        /// </summary>
        bool SetTagsValues()
        {
            string strvalue;
            string[] csvalues = new string[m_tagkeys.Count * 3];
            int csidx = 0;
            string strerr = "";

            int tagidx;
            int rowidx;
            foreach (TagKey otagkey in m_tagkeys)
            {
                tagidx = otagkey.TagIndex;
                rowidx = otagkey.RowIndex;

                if (ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Value != null)
                {
                    strvalue = ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Value.ToString();
                }
                else
                {
                    strvalue = "";
                }

                if (otagkey.DataType == 3 ||
                    otagkey.DataType == 100 ||
                    otagkey.DataType == 101 ||
                    otagkey.DataType == 102 ||
                    otagkey.DataType == 103 ||
                    otagkey.DataType == 104 ||
                    otagkey.DataType == 105 ||
                    otagkey.DataType == 106 ||
                    otagkey.DataType == 107)
                {
                    string strlocale = strvalue;
                    // Date codes use DateLocaleToGB for servers at 106 or later and
                    // DateFormattedToAbsoluteClient below that.
                    if (m_serverversion >= 106)
                    {
                        DbCapCommon.Globals.DateLocaleToGB(strlocale, ref strvalue);
                    }
                    else
                    {
                        DbCapCommon.Globals.DateFormattedToAbsoluteClient(strlocale, ref strvalue);
                    }
                }
                else if (otagkey.DataType == 2 ||
                         otagkey.DataType == 4 ||
                         otagkey.DataType == 200 ||
                         otagkey.DataType == 300)
                {
                    string strgb = strvalue;
                    DbCapCommon.Globals.NumberLocaleToGB(strgb, ref strvalue);
                }
                    
                // csidx advances by three per key, so the array is exactly full after the loop.
                // m_tagkeys must not change between sizing the array and filling it.
                csvalues[csidx++] = otagkey.Name;
                csvalues[csidx++] = tagidx.ToString();
                csvalues[csidx++] = strvalue;
            }

            // Either the whole batch is accepted, or the returned error is shown and false is
            // returned.
            if (!DbCapCommon.ClientIf.TrySetTagsValues(m_remotedocument, csvalues, ref strerr))
            {
                ErrorAlert("Upload Tag Data", strerr);
                return false;
            }

            return true;
        }


        #endregion

        #region Waits and modal cursors

        /// <summary>
        /// Callers set true before a blocking call such as Connect and false after it.
        /// </summary>
        void WaitCursorEnabled(bool enabled)
        {
            if (enabled)
            {
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region manual intervention

        /// <summary>
        /// Shows the login dialog up to five times and tries Logon with what the user enters. It
        /// returns the last checkPasswordResult: nonzero for an accepted password, and 0 on cancel,
        /// on a failed Logon, or after five rejected tries. username and password hold the last
        /// values entered, even when the result is 0.
        /// </summary>
        int ManualInterventionLogon(ref string username, ref string password)
        {
            int checkPasswordResult = 0;
            DbLoginLib.LoginForm loginForm = new DbLoginLib.LoginForm();
            // The dialog opens with the caller's user name already filled in.
            loginForm.UserName = username;

            int count = 0;
            int max = 5;
            bool success = false;
            do
            {
                // The failure message appears before every dialog after the first, so only after a
                // try that returned a zero result.
                if (count != 0)
                {
                    ErrorAlert(APPLICATION_NAME, "User name/password authentication failed.");
                }

                loginForm.ShowDialog();

                if (!loginForm.OKProcess)
                {
                    break;
                }

                username = loginForm.UserName;
                password = loginForm.Password;

                // A false return from Logon ends the process at once with 0 and no more tries.
                // Only a true return with a zero result counts as a rejected password and loops.
                success = this.Logon(username, password, ref checkPasswordResult);
                if (!success)
                {
                    loginForm.Close();
                    return 0;
                }

                if (checkPasswordResult != 0)
                {
                    break;
                }

                // OKProcess is cleared so that a later dialog closed without OK reads as a cancel
                // rather than a leftover OK. Example: three rejected passwords, then an accepted
                // one, raise count to 3 and return the nonzero result on the fourth pass.
                loginForm.OKProcess = false;
                count++;
            } while (count != max);
            loginForm.Close();
            
            return checkPasswordResult;
        }



        #endregion

        #region authentication/connection/start-up proceses

        /// <summary>
        /// Takes the -u and -p switches from the command line, using "" for any that is missing,
        /// along with the stored sid and environment name. It then hands them to
        /// DbLIAuthenticateProcess.
        /// </summary>
        private bool DbLIAuthenticationProcess()
        {
            string username;
            string password;
            bool success = false;
            username = DbCapCommon.Globals.GetSwitch(this.m_args, "-u", true);
            if (username == null)
            {
                username = "";
            }


            password = DbCapCommon.Globals.GetSwitch(this.m_args, "-p", true);
            if (password == null)
            {
                password = "";
            }

            string sid = m_cmd_arg_sid;
            string envname = m_cmd_arg_envname;

            success = this.DbLIAuthenticateProcess(username, password, sid, envname);

            return success;
        }

        /// <summary>
        /// Connects to the DbLogin server and then authenticates the user. The server's name and
        /// port come from the machine-wide registry, with localhost and 32000 as defaults. A failed
        /// connect shows the returned message and returns false without trying to authenticate.
        /// </summary>
        private bool DbLIAuthenticateProcess(string username, string password, string sid, string envname)
        {
            bool bret = false;
            string strmessage = "";

            string servername = RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\ElviRa\DbLogin", "ServerName", "localhost");
            string strport = RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\ElviRa\DbLogin", "ServerPort", "32000");

            DbCapCommon.Globals.LogClientDebugMessage("About to connect to DbLogin server");

            // The status text is set before the blocking connect so the user can see which server
            // is being contacted.
            this.UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_DbLoginAuthenticateOn", "DbLogin authenticate on {0}:{1}"), servername, strport));
            this.WaitCursorEnabled(true);

            bret = m_dblilogon.Connect(servername, strport, 514u, 257u, ref strmessage);

            this.WaitCursorEnabled(false);

            if (!bret)
            {
                ErrorAlert(COA.Globalization.MessageFactory.GetString("LoginLib_AuthenticateFail_Title", "DbLogin Authenticate"), strmessage);
                return false;
            }

            DbCapCommon.Globals.LogClientDebugMessage("Successfully connected to DbLogin server");

            bret = this.DbLIAuthenticate(username, password, sid, envname);

            return bret;
        }

        /// <summary>
        /// Opens a session for the user. On success, it fills m_username, m_runningEvn and
        /// m_runningLanguage and applies the language. m_dbliauthenticated is cleared first so it
        /// stays false on every failure path.
        /// </summary>
        private bool DbLIAuthenticate(string username, string password, string sid, string envname)
        {
            string strerr = "";
            m_dbliauthenticated = false;

            DbCapCommon.Globals.LogClientDebugMessage("About to authenticate user");
            if (!m_dblilogon.GrantSession(username, password, sid, true, ref strerr))
            {
                // An empty error text means the method fails without showing an alert.
                if (strerr != "")
                {
                    ErrorAlert(COA.Globalization.MessageFactory.GetString("LoginLib_AuthenticateFail_Title", "DbLogin Authenticate"), strerr);
                }

                return false;
            }

            m_username = m_dblilogon.GetUserName();

            // An environment name given on the command line overrides the user's startup
            // environment from DbLogin.
            if (!string.IsNullOrEmpty(envname))
            {
                m_runningEvn = envname;
            }
            else
            {
                m_runningEvn = m_dblilogon.GetStartupEnvironment();
            }

            sblblCurEnv.Text = m_runningEvn;

            // The language is looked up for the chosen environment, so m_runningEvn must be set
            // before this call.
            m_runningLanguage = m_dblilogon.GetCurLanguage(m_runningEvn);

            ChangeLanguage(m_runningLanguage);

            m_dbliauthenticated = true;

            DbCapCommon.Globals.LogClientDebugMessage("User successfully authenticated");

            return true;
        }

        /// <summary>
        /// Returns the checkPasswordResult from Logon or from the login dialog, where 0 means not
        /// authenticated. The user name comes from -u or, failing that, from the saved per-user
        /// registry value. The password comes only from -p.
        /// </summary>
        private int AuthenticationProcess()
        {
            string username;
            string password;
            bool success = false;
            int checkPasswordResult = 0;

            username = DbCapCommon.Globals.GetSwitch(this.m_args, "-u", true);
            if (username == null)
            {
                username = RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "username", "");
            }

            // Here success marks that a credential is missing, which sends the process straight to
            // the login dialog. Example: -u given without -p sets it to true, so Logon is never
            // tried with an empty password.
            if (username == "")
            {
                success = true;
            }

            password = DbCapCommon.Globals.GetSwitch(this.m_args, "-p", true);
            if (password == null)
            {
                password = "";
            }

            if (password == "")
            {
                success = true;
            }

            if (!success)
            {
                // With both credentials present, Logon is tried once. A false return gives 0
                // without showing the dialog, and a zero result falls back to the dialog.
                success = this.Logon(username, password, ref checkPasswordResult); 
                if (!success)
                {
                    return 0;
                }

                if (checkPasswordResult == 0)
                {
                    checkPasswordResult = this.ManualInterventionLogon(ref username, ref password);
                }
            }
            else
            {
                checkPasswordResult = this.ManualInterventionLogon(ref username, ref password);
            }

            // Only an accepted login stores the user name for the next start.
            if (checkPasswordResult != 0)
            {
                RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "username", username);
            }

            return checkPasswordResult;
        }

        /// <summary>
        /// Keeps a per-user value only when it differs from the machine-wide one; a match deletes
        /// the per-user value so the machine-wide setting applies again. Example: machine-wide
        /// "srv1" and a connection to "srv1" removes the user's entry, while a connection to "srv2"
        /// stores "srv2" for this user.
        /// </summary>
        void SaveServerNameToRegistry(string servername)
        {
			string strservernameini = RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\ElviRa\DbCapture\Settings", "servername", "");
			if (strservernameini == servername)
			{
				RegEdit.DeleteCurrentUserSetting(@"Software\ElviRa\DbCapture\Settings", "servername");
			}
			else
			{
                RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "servername", servername);
			}
        }

        /// <summary>
        /// The ports are compared as strings, so "031450" and "31450" count as different.
        /// </summary>
        void SaveServerPortToRegistry(string serverport)
        {
            string strserverportini = RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\ElviRa\DbCapture\Settings", "serverport", "");
            if (strserverportini == serverport)
            {
                RegEdit.DeleteCurrentUserSetting(@"Software\ElviRa\DbCapture\Settings", "serverport");
            }
            else
            {
                RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "serverport", serverport);
            }
        }

        /// <summary>
        /// Reads the per-user value first and the machine-wide value second; returns "" when
        /// neither is set.
        /// </summary>
        string GetServerNameFromRegistry()
        {
            string servername;

            servername = RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "servername", "");
            if (servername == "")
            {
                servername = RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\ElviRa\DbCapture\Settings", "servername", "");
            }

            return servername;
        }

        string GetServerPortFromRegistry()
        {
            string serverport;

            serverport = RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "serverport", "");

            if (serverport == "")
            {
                serverport = RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\ElviRa\DbCapture\Settings", "serverport", "");
            }

            return serverport;
        }

        /// <summary>
        /// Replaces an empty name with localhost and an unparseable port with 31450; for example,
        /// strport null or "abc" gives 31450. Connect fills m_serverversion, which later steps use
        /// to choose upload formats.
        /// </summary>
        bool ConnectionProcess(string servername, string strport)
        {
            string defaultServername = "localhost";
            int defaultport = 31450;
            int port = 0;
            bool dialog = false;

            if (string.IsNullOrEmpty(servername))
            {
                servername = defaultServername;
            }

            if (!int.TryParse(strport, out port))
            {
                port = defaultport;
            }
            
            bool success = false;
            bool cancel = false;

            DbCapCommon.Globals.LogClientDebugMessage("Connecting to DbCapture system " + servername + ":" + port);

            // With dialog set to false above, this direct connect is the branch that runs.
            if (!dialog)
            {
                this.WaitCursorEnabled(true);
                success = this.Connect(servername, port, ref m_serverversion);
                this.WaitCursorEnabled(false);
            }
            else
            {       
                success = this.ManualInterventionConnect(ref servername, ref port, ref cancel);
            }

            // On success, name and port are stored in fields and passed through the save methods,
            // which keep or clear the per-user registry overrides.
            if (!success)
            {
                return false;
            }
            else
            {
                DbCapCommon.Globals.LogClientDebugMessage("Successfully connected to DbCapture server");
                m_server = servername;
                m_port = port;
                this.SaveServerNameToRegistry(m_server);
                this.SaveServerPortToRegistry(m_port.ToString());
            }

            return true;
        }

        /// <summary>
        /// Passes no server name, so the connection goes to localhost. The port comes from the -o
        /// switch, or is 31450 when the switch is missing or not a number.
        /// </summary>
        bool ConnectionProcess()
        {
            bool bret = false;
            string strserver;
            string strport;

            strserver = null;
            strport = DbCapCommon.Globals.GetSwitch(this.m_args, "-o", true);
            bret = this.ConnectionProcess(strserver, strport);
            return bret;
        }

        /// <summary>
        /// Lets the user edit the server name and port, then connects with them. The port field is
        /// left empty when port is 0, and a port entry that does not parse keeps the previous port.
        /// Cancel sets cancel and returns false without connecting.
        /// </summary>
        bool ManualInterventionConnect(ref string servername, ref int port, ref bool cancel)
        {
            int portnumber = 0;
            string strport = "";
            bool statusok = false;
            frmInput frmInput = new frmInput();

            frmInput.ErrorLableVisible(false);
            frmInput.Title = COA.Globalization.MessageFactory.GetString("ServerConfig_Title", "Server Details");
            frmInput.Value1 = servername;
            strport = port.ToString();
            if (strport != "0")
            {
                frmInput.Value2 = strport;
            }
            frmInput.ShowDialog();
            if (frmInput.OkClicked)
            {
                servername = frmInput.Value1;
                if (Int32.TryParse(frmInput.Value2, out portnumber))
                {
                    port = portnumber;
                }
                WaitCursorEnabled(true);
                statusok = Connect(servername, port, ref m_serverversion);
                WaitCursorEnabled(false);
            }
            else
            {
                cancel = true;
            }
            frmInput.Close();

            return statusok;
        }

        /// <summary>
        /// Only shows the tool strip rows and enables timer1; it does not run the steps in
        /// OnFormShown itself.
        /// </summary>
        void Form1_Shown(object sender, EventArgs e)
        {
            ShowToolStripRows();
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Each step returns early when it fails. A failed DbLogin authentication closes the form,
        /// and a failed connection exits the application. A failed profile selection may leave the
        /// form open, showing a closed document.
        /// </summary>
        void OnFormShown()
        {
            string strservername = "";
            string strportnumber = "";
            string servername = "";
            int portnumber = 0;
            int iportnumber = 0;
            string specifieddbcstate = "";

            // Both start as null. In the DbLogin branch, the FindServer lookup therefore always
            // runs. In the other branch, servername stays null and the port stays 0, and that path
            // connects through the parameterless ConnectionProcess.
            strservername = null;
            strportnumber = null;

            specifieddbcstate = m_cmd_arg_specifiedstate;

            m_parentname = m_cmd_arg_parentname;

            DbCapCommon.Globals.LogClientDebugMessage("Client on shown event activated");

            if (this.UseDbLogin())
            {
                this.UpdateMainStatusControl(COA.Globalization.MessageFactory.GetString("MainStatus_AuthenticateUser", "Authenticate user in DbLogin"));
                if (!this.DbLIAuthenticationProcess())
                {
                    this.Close();
                    return;
                }

                m_dbliversion = m_dblilogon.Version;

                this.DbLIGetSettings();

                if (!string.IsNullOrEmpty(strservername))
                {
                    servername = strservername;
                    if (Int32.TryParse(strportnumber, out iportnumber))
                    {
                        portnumber = iportnumber;
                    }
                }
                else
                {
                    // The server is looked up in this order: DbLogin's FindServer for this
                    // environment, then the registry, then localhost. The port comes from
                    // FindServer; when FindServer returns no name, it comes from the registry,
                    // with 31450 as the default.
                    servername = SyriRia.DbLoginIf.FindServer(m_runningEvn, APPLICATION_NAME, "capclient", ref portnumber);
                    if (string.IsNullOrEmpty(servername))
                    {
                        servername = this.GetServerNameFromRegistry();
                        if (string.IsNullOrEmpty(servername))
                        {
                            servername = "localhost";
                        }

                        string newstrportnumber = this.GetServerPortFromRegistry();

                        if (!Int32.TryParse(newstrportnumber, out portnumber))
                        {
                            portnumber = 31450;
                        }
                    }
                }
            }

            if (!this.UseDbLogin())
            {
                servername = strservername;
                if (Int32.TryParse(strportnumber, out iportnumber))
                {
                    portnumber = iportnumber;
                }

                // Without DbLogin, the allowed states and the candidates flag come from the
                // per-user registry, and candidates are enabled only by the exact value "1".
                m_csvstatesallowed = QuaneRo.RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "dbcstatesallowed", "");
                string candidatesenabled = QuaneRo.RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "candidatesenabled", "");
                if (candidatesenabled == "1")
                {
                    m_candidatesenabled = true;
                }
            }

            // DbLogin mode passes the looked-up server and port. The other mode connects to
            // localhost with the port from -o.
            if ((this.UseDbLogin() ? this.ConnectionProcess(servername, portnumber.ToString()) : this.ConnectionProcess()) == false)
            {
                this.ExitApplication();
                return;
            }

            // DocumentData is built after connecting because it takes m_serverversion, which
            // Connect sets.
            m_documentdata = new DocumentData(m_serverversion);

            if (this.InitializeSession() == false)
            {
                return;
            }

            this.UpdateMainStatusControl(COA.Globalization.MessageFactory.GetString("MainStatus_SelectingProfile", "Selecting profile"));

            // One-shot mode skips profile selection and later opens the document given on the
            // command line. Otherwise, a failed selection offers another profile and shows a
            // closed document if the user declines.
            if (this.m_oneshotmode == false)
            {
                if (!this.SelectProfileProcess())
                {
                    string strmsg = COA.Globalization.MessageFactory.GetString("NextDocument_Prompt", "Please select another profile and confirm to access an available document, cancel to exit application.");
                    if (!this.SelectNextDocumentWithPrompt(strmsg))
                    {
                        SetClosedDocumentDisplay();
                    }

                    return;
                }
            }

            // A state given on the command line sets both the command state and the current
            // specified state.
            if (specifieddbcstate != null)
            {
                m_specifiedcmddbcstate = specifieddbcstate;
                m_specifieddbcstate = specifieddbcstate;
            }

            // The stored selection mode defaults to 0 when the registry has no value.
            SelectionModeEnum selectionmode = (SelectionModeEnum)QuaneRo.RegEdit.GetSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "SelectionMode", 0);
            this.SetImageSelectionMode(selectionmode);

            if (m_oneshotmode)
            {
                if (!this.OpenDocument(m_cmd_arg_docid))
                {
                    SetClosedDocumentDisplay();
                    Close();
                    return;
                }
            }
            else
            {
                if (this.GotoNextDocument() == false)
                {
                    return;
                }
            }

            // These display updates run only after a document has been opened.
            this.SetWindowsCaption();
            this.EnableChangePassword();
            this.DisplayRowIndexMenu();
            this.DisplayLineFilterBar();

            DbCapCommon.Globals.LogClientDebugMessage("Client on shown event complete");
        }

        /// <summary>
        /// Reads the allowed states and the candidates flag for the running environment from
        /// DbLogin. This method only ever switches the flag on, for "1" or any casing of "true".
        /// </summary>
        private void DbLIGetSettings()
        {
            DbCapCommon.Globals.LogClientDebugMessage("About to get DbcStatesAllowed");
            m_csvstatesallowed = m_dblilogon.GetUserDataField(m_runningEvn, APPLICATION_NAME, "DbcStatesAllowed", 4000);

            DbCapCommon.Globals.LogClientDebugMessage("About to get CandidatesEnabled");
            string candidatesenabled = m_dblilogon.GetUserDataField(m_runningEvn, APPLICATION_NAME, "CandidatesEnabled");

            DbCapCommon.Globals.LogClientDebugMessage("Retrieved DbLogin settings");

            if (!string.IsNullOrEmpty(candidatesenabled))
            {
                if (candidatesenabled == "1" || candidatesenabled.ToUpper() == "TRUE")
                {
                    m_candidatesenabled = true;
                }
            }
        }

        /// <summary>
        /// Requires both ProfilesAllowed and AccessLevel to be configured. The first one found
        /// empty shows an alert and returns false, so AccessLevel is not read when profiles are
        /// missing.
        /// </summary>
        private bool DbLIGetSettingsForServer()
        {
            DbCapCommon.Globals.LogClientDebugMessage("About to get ProfilesAllowed");
            m_profilesallowed = m_dblilogon.GetUserDataField(m_runningEvn, APPLICATION_NAME, "ProfilesAllowed", 4000);
            if (string.IsNullOrEmpty(m_profilesallowed))
            {
                ErrorAlert("DbLogin", COA.Globalization.MessageFactory.GetString("Error_DbLogin_NoProfiles", "Profiles list has not been configured in DbLogin."));
                return false;
            }

            DbCapCommon.Globals.LogClientDebugMessage("About to get AccessLevel");
            m_accdesc = m_dblilogon.GetUserDataField("AccessLevel", 64);
            if (string.IsNullOrEmpty(m_accdesc))
            {
                ErrorAlert("DbLogin", COA.Globalization.MessageFactory.GetString("Error_DbLogin_NoAccessLevels", "Access level has not been configured in DbLogin."));
                return false;
            }

            return true;
        }
                
        /// <summary>
        /// Sets m_linelevelvisible from the remote document's LineLevel property. The flag is reset
        /// to false first, so it stays false when line level is off, when the properties cannot be
        /// read, or when the property holds any other value.
        /// </summary>
        void LineLevelEnabledInTemplate()
        {
            string strerr = "";

            m_linelevelvisible = false;

            if (!m_linelevelenabled)
            {
                return;
            }

            // Retrive doc-properties object
            //
            DocumentProperties o = new DocumentProperties();
            if (!o.GetData(m_remotedocument, ref strerr))
            {
                ErrorAlert("Get Properies", strerr);
                return;
            }


            if (o.LineLevel == (int)DbCapCommon.Constants.DocLineLevel.DBC_DOCLINELEVEL_TRUE)
            {
                m_linelevelvisible = true;
            }
        }

        #endregion 

        #region status bar updates

        void UpdateAnchorStatus(string strmsg)
        {
            UpdateDocumentStatusControl(strmsg);
        }

        /// <summary>
        /// Sets the main status to the localized tag-entry-ready text and the document status to
        /// strmsg.
        /// </summary>
        void UpdateStatusOnTagGridSelection(string strmsg)
        {
            UpdateMainStatusControl(COA.Globalization.MessageFactory.GetString("MainStatus_TagEntryReady", "Tag entry ready"));
            UpdateDocumentStatusControl(strmsg);
        }

        /// <summary>
        /// When the toolbar label exists, it takes the message and is made visible, and the
        /// status-bar label is left unchanged.
        /// </summary>
        void UpdateDocumentStatusControl(string strmsg)
        {
            if (m_tblbldocstatlbl != null)
            {
                m_tblbldocstatlbl.Visible = true;
                m_tblbldocstatlbl.Text = strmsg;
                return;
            }

            sblblDocStat.Text = strmsg;
        }

        /// <summary>
        /// Update makes the status bar repaint at once, so the text shows even when a blocking call
        /// follows before messages are processed.
        /// </summary>
        void UpdateMainStatusControl(string strmsg)
        {
            sblblMain.Text = strmsg;
            sbMain.Update();
        }

        #endregion
    }
}
