/*
 * Fills the form's two Infragistics grids, the tag grid and the line-item grid, from document data
 * fetched from the server, and keeps the client-side DocumentData objects in step. For line data,
 * RemToCliLineDataUltra chooses a loader by server version. Each loader clears the bound
 * DataTable, pulls parallel per-line lists from the server and adds one grid row per line. A
 * second pass then sets each cell's status colour and editor. For tags, BuildTagDisplayUltra lays
 * out the primary, secondary and tag rows and records a TagKey for each shown tag;
 * RemToCliTagsUltra later uses those keys to refresh values in place. Shared state includes
 * m_lineheaderkeys and m_lineheaders, which map item names to grid columns, m_tagkeys, which maps
 * tags to grid rows, and the drop-down lists that each reload disposes of first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using DbCapCommon;
using COA.Globalization;
using TemplateManager;

namespace DbCapClient
{
    /// <summary>
    /// The Main Capture/Verify form
    /// </summary>
    public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
    {
        #region Ultra WinForm specific calls
        /// <summary>
        /// Loader for servers at version 106 or later. It works in two passes over the same
        /// parallel lists. The first pass builds DataTable rows and LineData objects. The second
        /// pass sets status colours and editors on the grid rows the first pass created. Returns
        /// false only when GetLineData fails, leaving strerrmsg set; the grid and client line data
        /// are already cleared by then.
        /// </summary>
        private bool RemToCliLineDataUltraPostServerVer106(ref string strerrmsg)
        {
            // Filled per cell in the editor pass; each GetItemOptions call replaces it.
            List<string[]> optionitems = null;
            // The lists below are filled by GetLineData and are parallel: entry i of each
            // describes the same server line. Each must have at least items.Count entries, or the
            // indexing in the loops throws.
            List<string[]> items = new List<string[]>();
            List<string[]> item_names = new List<string[]>();
            List<int[]> item_statuses = new List<int[]>();
            List<string[]> item_status_messages = new List<string[]>();
            List<int> statuses = new List<int>();
            List<string> status_messages = new List<string>();
            List<int> locations = new List<int>();
            List<int> lefts = new List<int>();
            List<int> tops = new List<int>();
            List<int> widths = new List<int>();
            List<int> heights = new List<int>();
            List<int> dbvactivities = new List<int>();
            List<int[]> itemoptionindexfrom = new List<int[]>();
            List<int[]> itemoptionindexto = new List<int[]>();
            List<int[]> itemcandidatesfields = new List<int[]>();
            List<string> optionnames = new List<string>();
            List<string> optionvalues = new List<string>();
            #region check line level enabled
            // With line level disabled, nothing is cleared or loaded, and the call counts as
            // success.
            if (!m_linelevelenabled)
            {
                return true;
            }
            #endregion
            #region dispose of current drop downs
            // Drop-downs created for the previous load are released before new ones are added to
            // the same list by SetLineItemDropDownEditor.
            DisposeOfUltraDropDowns(m_ultralinedatadropdowns);
            #endregion
            #region clear current line data
            // The grid must be bound to a DataTable. Clearing its rows here means grid row
            // positions match the order of rows added below.
            System.Data.DataTable dt = (System.Data.DataTable)ultraGridLineData.DataSource;
            dt.Rows.Clear();
            #endregion
            #region clear client line data
            #region create client document data if not already created
            if (m_documentdata == null)
            {
                // Created on first use with the server version so the line data below has a
                // parent.
                m_documentdata = new DocumentData(m_serverversion);
            }
            #endregion
            #region clear current line data
            m_documentdata.LineData.Clear();
            #endregion
            #endregion
            #region get line data from server
            // Clearing happens before this fetch, so a failed fetch leaves an empty grid rather
            // than stale rows.
            if (!GetLineData(ref items, ref item_names, ref item_statuses, ref item_status_messages,
                ref itemcandidatesfields, ref statuses, ref status_messages, ref locations,
                ref lefts, ref tops, ref widths, ref heights, ref dbvactivities,
                ref itemoptionindexfrom, ref itemoptionindexto, ref optionnames, ref optionvalues, ref strerrmsg))
            {
                return false;
            }
            #endregion
            #region handle existing line data entry
            // Any entry row from an earlier load is emptied and detached before the loop can
            // supply a new one through SetLineRowEntry.
            if (m_documentdata.LineEntryRow != null)
            {
                m_documentdata.LineEntryRow.LineItems.Clear();
                m_documentdata.LineEntryRow = null;
            }
            #endregion
            #region build grid and client data
            Globals.LogClientDebugMessage("About to load line data into grid");
            for (int i = 0; i < items.Count; i++)
            {
                string[] itemns = items[i];
                #region check if this is a loaded data row
                // Lines with activity 0 are handed to SetLineRowEntry and get no grid row and no
                // entry in m_documentdata.LineData. That is why the editor pass below keeps its
                // own grid row counter instead of using i.
                if (dbvactivities[i] == 0)
                {
                    SetLineRowEntry(items[i], item_names[i], item_statuses[i], item_status_messages[i],
                        statuses[i], status_messages[i], locations[i], lefts[i], tops[i], widths[i], heights[i],
                        itemcandidatesfields[i], itemoptionindexfrom[i], itemoptionindexto[i], optionnames, optionvalues);

                    continue;
                }
                #endregion
                // One slot per configured grid column; columns with no matching item stay null in
                // the new row.
                object[] rowdata = new object[m_lineheaderkeys.Count];
                string[] itemnames = item_names[i];
                int[] itemstatuses = item_statuses[i];
                string[] itemstatusmessages = item_status_messages[i];
                #region client/server line data
                LineData objline = new LineData(m_documentdata);
                #region build entry row placeholder
                // One placeholder per header, so an item can later be stored at its header index.
                // Headers the server sends nothing for keep a default item.
                for (int j = 0; j < m_lineheaders.Count; j++)
                {
                    LineItemData item = new LineItemData(objline);
                    objline.LineItems.Add(item);
                }
                #endregion
                objline.Status = statuses[i];
                objline.StatusMessage = status_messages[i];
                objline.Location = locations[i];
                objline.Left = lefts[i];
                objline.Top = tops[i];
                objline.Width = widths[i];
                objline.Height = heights[i];
                #region handle this line item; item names matches available headers
                string itemdbcolumntype = "";
                // itemns holds the column type names for this line. Entry j of itemnames,
                // itemstatuses and itemstatusmessages belongs to the same item.
                for (int j = 0; j < itemns.Length; j++)
                {
                    itemdbcolumntype = itemns[j];
                    #region check if this item is configured
                    LineHeader itemheader = null;
                    int itemheaderidx = 0;
                    // A configured column is found through its key. Otherwise the profile is
                    // searched, so an item can still be kept in client data without a grid column.
                    // Its header index must be less than m_lineheaders.Count, the number of
                    // placeholders built above.
                    LineHeaderKey key = m_lineheaderkeys.FindLineHeaderKey(itemdbcolumntype);
                    if (key != null)
                    {
                        itemheader = m_lineheaders[key.HeaderIndex];
                        itemheaderidx = key.HeaderIndex;
                    }
                    else
                    {
                        itemheader = m_profiledata.FindLineHeader(itemdbcolumntype, out itemheaderidx);
                    }
                    #endregion
                    // Items whose type matches no header at all are dropped from both grid and
                    // client data.
                    if ((object)itemheader == null)
                    {
                        continue;
                    }
                    #region build value
                    string itemvalue = itemnames[j];
                    #region convert numbers and currencys
                    string strvalord = "";
                    // Data types 2, 4, 200 and 300 are converted as numbers. NumberGBToLocale
                    // writes the localised text back into itemnames[j], which is the same array
                    // held in item_names, so the later steps see the converted value.
                    if (itemheader.DataType == 2 || itemheader.DataType == 4 ||
                        itemheader.DataType == 200 || itemheader.DataType == 300)
                    {
                        strvalord = itemvalue;
                        Globals.NumberGBToLocale(strvalord, ref itemnames[j]);
                    }
                    else if (itemheader.DataType == 3 || itemheader.DataType == 100 ||
                        itemheader.DataType == 101 || itemheader.DataType == 102 ||
                        itemheader.DataType == 103 || itemheader.DataType == 104 ||
                        itemheader.DataType == 105 || itemheader.DataType == 106 ||
                        itemheader.DataType == 107)
                    {
                        // Date conversion depends on the server version. When this method is
                        // reached through RemToCliLineDataUltra, the check always passes.
                        if (m_serverversion >= 106)
                        {
                            Globals.DateGBToLocale(itemnames[j], ref itemnames[j]);
                        }
                    }
                    #endregion
                    #region setup client line item data
                    // Fills the placeholder at the header's index, so LineItems stays ordered by
                    // header rather than by the order the server sent the items.
                    LineItemData item = objline.LineItems[itemheaderidx];
                    item.LineData = objline;
                    item.Value = itemnames[j];
                    item.Status = itemstatuses[j];
                    item.StatusMessage = itemstatusmessages[j];
                    // Each item also carries the whole line's status, so a cell can report its
                    // row's state.
                    item.RowStatus = statuses[i];
                    item.RowStatusMessage = status_messages[i];
                    #endregion
                    #region build grid line data
                    // Only configured columns reach the grid; items found through the profile
                    // alone live in client data only.
                    if (key != null)
                    {
                        rowdata[key.ColIndex] = itemnames[j];
                    }
                    #endregion
                    #endregion
                }
                #region add client line data
                m_documentdata.LineData.Add(objline);
                #endregion
                #region add data row to grid
                // Rows are added only for lines with non-zero activity, in order. Grid row n is
                // therefore the nth such line.
                dt.Rows.Add(rowdata);
                #endregion
                #endregion
                #endregion
            }
            #region setup item editors
            int rowidx = 0;
            for (int i = 0; i < items.Count; i++)
            {
                string[] itemns = items[i];
                if (dbvactivities[i] != 0)
                {
                    // colidx advances once for every item, matched or not, so it stays equal to j
                    // and indexes the per-item arrays.
                    int colidx = 0;
                    int[] itemstatuses = item_statuses[i];
                    int[] idxfrom = itemoptionindexfrom[i];
                    int[] idxto = itemoptionindexto[i];

                    #region set tag/row association
                    // The tag holds the row's own position as text.
                    ultraGridLineData.Rows[rowidx].Tag = rowidx.ToString();
                    #endregion
                    #region set cell editors
                    for (int j = 0; j < itemns.Length; j++)
                    {
                        string itemdbcolumntype = itemns[j];
                        LineHeaderKey key = m_lineheaderkeys.FindLineHeaderKey(itemdbcolumntype);
                        if (key != null)
                        {
                            LineHeader lineheader = m_lineheaders[key.HeaderIndex];
                            SetCellUltraBuiltInStatus(ultraGridLineData.Rows[rowidx].Cells[key.ColIndex],
                                itemstatuses[colidx]);
                            // A negative start index from the server means the item has no
                            // options. GetItemOptions then returns an empty list and
                            // SetLineItemEditor falls back to a text editor.
                            optionitems = GetItemOptions(idxfrom[colidx], idxto[colidx],
                        lineheader.DataType, optionnames, optionvalues);
                            SetLineItemEditor(optionitems, rowidx, key.ColIndex);
                        }
                        colidx++;
                    }
                    #endregion
                    rowidx++;
                }
                
            }
            #endregion

            Globals.LogClientDebugMessage("successfully loaded load line data into grid");
            #endregion
            return true;
        }
        /// <summary>
        /// Loader for servers older than 106. It fills only the grid, not m_documentdata. Only
        /// number types are localised, not dates, and every cell gets a plain text editor.
        /// </summary>
        private bool RemToCliLineDataUltraPreServerVer106(ref string strerrmsg)
        {
            List<string[]> lineitems = new List<string[]>();
            List<string[]> linenames = new List<string[]>();
            List<int[]> linestatuses = new List<int[]>();
            List<int> linerowstatus = new List<int>();
            bool bretval = false;
            #region check line level enabled
            if (!m_linelevelenabled)
            {
                return true;
            }
            #endregion
            #region clear current line data
            System.Data.DataTable dt = (System.Data.DataTable)ultraGridLineData.DataSource;
            dt.Rows.Clear();
            #endregion
            #region get line data from server
            // This overload returns four parallel lists: column type names, values, per-item
            // statuses, and a row status list that this method does not read.
            bretval = GetLineData(ref lineitems, ref linenames, ref linestatuses, ref linerowstatus, ref strerrmsg);
            if (!bretval)
            {
                return false;
            }
            #endregion
            #region build grid and client data
            Globals.LogClientDebugMessage("About to load line data into grid");
            int i = 0;
            // Every line yields exactly one grid row, so the counter i serves as both the list
            // index and the grid row index in both passes.
            foreach (string[] lineitemns in lineitems)
            {
                object[] rowdata = new object[m_lineheaderkeys.Count];
                string[] linenamedata = linenames[i];

                #region handle this line item; line item names matches available headers
                int j = 0;
                foreach (string itemdbcolumntype in lineitemns)
                {
                    #region get this column index
                    LineHeaderKey key = m_lineheaderkeys.FindLineHeaderKey(itemdbcolumntype);
                    if (key != null)
                    {
                        // The header is looked up in the profile by the key's name so its data
                        // type decides whether the value is localised as a number.
                        LineHeader lineheader = m_profiledata.FindLineHeader(key.Name);
                        if ((object)lineheader != null)
                        {
                            if (lineheader.DataType == 2 || lineheader.DataType == 4 ||
                                lineheader.DataType == 200 || lineheader.DataType == 300)
                            {
                                string strvalord = linenamedata[j];
                                // The converted text overwrites the value in linenames, and that
                                // value is then placed in the row.
                                Globals.NumberGBToLocale(strvalord, ref linenamedata[j]);
                            }
                        }
                        // The value is copied into the grid column even when no profile header
                        // matches, just without conversion.
                        rowdata[key.ColIndex] = linenamedata[j];
                    }
                    #endregion
                    // j advances for every item so it stays aligned with the value and status
                    // arrays, including for items with no configured column.
                    j++;
                }
                #endregion
                i++;
                dt.Rows.Add(rowdata);
            }
            
            #region setup row features
            i = 0;
            foreach (string[] lineitemns in lineitems)
            {
                int j = 0;
                int[] linestatus = linestatuses[i];
                #region set tag/row association
                // Relies on the grid exposing rows in the order they were added to the DataTable.
                ultraGridLineData.Rows[i].Tag = i.ToString();
                #endregion
                #region set candidates/status/editors
                foreach (string itemdbcolumntype in lineitemns)
                {
                    LineHeaderKey key = m_lineheaderkeys.FindLineHeaderKey(itemdbcolumntype);
                    if (key != null)
                    {
                        #region set cell status
                        SetCellUltraBuiltInStatus(ultraGridLineData.Rows[i].Cells[key.ColIndex], linestatus[j]);
                        #endregion
                        #region set tag editor
                        SetLineItemTextEditor(i, key.ColIndex);
                        #endregion
                    }
                    j++;
                }
                #endregion
                i++;
            }
            #endregion
            Globals.LogClientDebugMessage("successfully loaded load line data into grid");
            #endregion
            return true;
        }
        /// <summary>
        /// Dispatches on server version 106. InsertDummyLineRowIfNeeded runs whether or not the
        /// load succeeded, and the loader's result is returned afterwards.
        /// </summary>
        private bool RemToCliLineDataUltra(ref string strerrmsg)
        {
            bool bretval = false;
            if (m_serverversion >= 106)
            {
                bretval = RemToCliLineDataUltraPostServerVer106(ref strerrmsg);
            }
            else
            {
                bretval = RemToCliLineDataUltraPreServerVer106(ref strerrmsg);
            }
            InsertDummyLineRowIfNeeded();
            return bretval;
        }
        /// <summary>
        /// Builds [name, value] pairs from the shared option lists for the inclusive index range
        /// nfrom..nto. Values are localised by data type the same way as cell values. For example,
        /// nfrom 3 and nto 5 give three pairs from entries 3, 4 and 5. When nto is less than a
        /// non-negative nfrom, the list is empty.
        /// </summary>
        private List<string[]> GetItemOptions(int nfrom, int nto, int datatype,
            List<string> optionnames, List<string> optionvalues)
        {
            List<string[]> items = new List<string[]>();
            string v = "";
            #region check access
            // Users whose access level forbids editing get no options, and so no drop-down.
            if (!EditLineDataAllowedInAccessLevel())
            {
                return items;
            }
            #endregion
            #region check for options
            if (nfrom < 0)
            {
                return items;
            }
            #endregion
            // The range is inclusive, so both ends must be valid indexes into optionnames and
            // optionvalues.
            for (int i = nfrom; i <= nto; i++)
            {
                string[] option = new string[2];
                option[0] = optionnames[i];
                v = optionvalues[i];
                if (datatype == 2 || datatype == 4 || datatype == 200 || datatype == 300)
                {
                    Globals.NumberGBToLocale(v, ref v);
                }
                else if (datatype == 3 || datatype == 100 || datatype == 101 ||
                    datatype == 102 || datatype == 103 || datatype == 104 ||
                    datatype == 105 || datatype == 106 || datatype == 107)
                {
                    if (m_serverversion >= 106)
                    {
                        Globals.DateGBToLocale(v, ref v);
                    }
                }
                // The name stays unconverted; only the value is localised.
                option[1] = v;
                items.Add(option);
            }
            return items;
        }
        /// <summary>
        /// Fetches the primary data from the server and hands it to the overload below. A null
        /// result returns false with strerrmsg as GetPrimaryData left it.
        /// </summary>
        private bool AddPrimaryRowToGridUltra(System.Data.DataTable dt, ref int rowidx, ref string strerrmsg)
        {
            PrimaryData objprimarydata = GetPrimaryData(ref strerrmsg);
            if (objprimarydata == null)
            {
                return false;
            }
            return AddPrimaryRowToGridUltra(objprimarydata, dt, ref rowidx, ref strerrmsg);
        }
        /// <summary>
        /// Appends the primary identification row and advances the shared row counter by one.
        /// </summary>
        private bool AddPrimaryRowToGridUltra(PrimaryData objprimarydata, System.Data.DataTable dt, ref int rowidx, ref string strerrmsg)
        {
            string strdisplayname = objprimarydata.DisplayName;
            string strvalue;
            // An empty display name is replaced by a fixed label so the row is never unlabelled.
            if (strdisplayname == "")
            {
                strdisplayname = "Document Identification";
            }
            // The value shown is the text when a floating text identifier is required, and the
            // stored value otherwise.
            if (objprimarydata.FloatingTextIdRequired())
            {
                strvalue = objprimarydata.Text;
            }
            else
            {
                strvalue = objprimarydata.Value;
            }
            // Only the label and value columns are filled; column 1 is left empty.
            System.Data.DataRow r = dt.NewRow();
            r[0] = strdisplayname;
            r[2] = strvalue;
            dt.Rows.Add(r);
            rowidx += 1;
            // Row 0 is used because BuildTagDisplayUltra adds this row first on a freshly cleared
            // table. The row is hidden while OCR is disabled.
            ultraGridTags.Rows[0].Hidden = !m_ocrenabled;
            return true;
        }
        /// <summary>
        /// The secondary row is always added, blank when it is not displayable, so it keeps its
        /// own row for the Hidden toggle below.
        /// </summary>
        private bool AddSecondaryRowToGridUltra(SecondaryData objsecondarydata, System.Data.DataTable dt, ref int rowidx, ref string strerrmsg)
        {
            // Both stay empty unless SecondaryIdDisplayable() is true.
            string strdisplayname = "";
            string strvalue = "";
            if (objsecondarydata.SecondaryIdDisplayable())
            {
                strdisplayname = MessageFactory.GetString("SecondaryId_Description", "Secondary Identification");
                strvalue = objsecondarydata.Text;
            }
            System.Data.DataRow r = dt.NewRow();
            r[0] = strdisplayname;
            r[2] = strvalue;
            dt.Rows.Add(r);
            rowidx += 1;
            // rowidx has already been advanced, so rowidx - 1 is the row just added.
            ultraGridTags.Rows[rowidx - 1].Hidden = !m_ocrenabled;
            return true;
        }
        /// <summary>
        /// Appends one row per tag that is shown and rebuilds m_tagkeys so each shown tag can later
        /// be found by grid row. TagIndex counts every tag in m_documentdata.Tags, while rowidx
        /// advances only for shown ones. For example, with primary and secondary rows first and the
        /// tags A, hidden B, C: A gets tag index 0 at row 2, and C gets tag index 2 at row 3.
        /// </summary>
        private bool AddTagRowsToGridUltra(bool bshowhidden, System.Data.DataTable dt, ref int rowidx, ref string strerrmsg)
        {
            int tagidx = 0;
            int tagstatus = 0;
            string displayname = "";
            string tagvalue = "";
            string tagname = "";
            int datatype = 0;
            // Keys from an earlier build are dropped, so only rows added in this pass have keys.
            m_tagkeys.Clear();
            // The primary cell's status is refreshed before tag rows are added, when a primary
            // row exists at m_primaryrowidx.
            if (m_primaryrowidx >= 0)
            {
                SetCellUltraBuiltPrimary(ultraGridTags.Rows[m_primaryrowidx].Cells[2]);
            }
            foreach (TagData t in m_documentdata.Tags)
            {
                // Hidden tags are included only when bshowhidden is true.
                if (bshowhidden || t.Hidden == 0)
                {
                    tagname = t.Name;
                    tagvalue = t.Value;
                    tagstatus = t.Status;
                    datatype = t.DataType;
                    displayname = t.DisplayName;
                    // The key is recorded before the row is added. If adding the row then fails,
                    // the key stays, and the method returns false.
                    if (!TryAddTagKey(tagname, displayname, tagidx, rowidx, datatype, ref strerrmsg))
                    {
                        return false;
                    }

                    if (!TryAddTagDisplayRowUltra(displayname, tagvalue, t, rowidx, ref dt, ref strerrmsg))
                    {
                        return false;
                    }
                    // The status is applied after the row and editor exist, since it addresses the
                    // grid row at rowidx.
                    SetCellUltraBuiltInStatus(ultraGridTags.Rows[rowidx].Cells[2], tagstatus, t);
                    rowidx += 1;
                }
                // Incremented for every tag, shown or not, so TagIndex stays the tag's position in
                // the tag list.
                tagidx++;
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the whole tag grid in a fixed order: the primary row (when m_primaryrowidx is
        /// non-negative), the secondary row, then the tag rows. All steps share rowidx, so each one
        /// starts where the last stopped. The first failure stops the build with strerrmsg set.
        /// </summary>
        private bool BuildTagDisplayUltra(bool bshowhidden,
                PrimaryData objprimarydata,
                SecondaryData objsecondarydata,
                ref string strerrmsg)
        {
            int rowidx = 0;
            System.Data.DataTable dt = (System.Data.DataTable)ultraGridTags.DataSource;
            dt.Rows.Clear();
            #region primary identification
            if (m_primaryrowidx >= 0)
            {
                if (!AddPrimaryRowToGridUltra(objprimarydata, dt, ref rowidx, ref strerrmsg))
                {
                    return false;
                }
            }
            #endregion
            #region secondary identification
            // When no primary row is added, the secondary row takes grid row 0.
            if (!AddSecondaryRowToGridUltra(objsecondarydata, dt, ref rowidx, ref strerrmsg))
            {
                return false;
            }
            #endregion
            #region client/server document data
            if (!AddTagRowsToGridUltra(bshowhidden, dt, ref rowidx, ref strerrmsg))
            {
                return false;
            }
            #endregion
            return true;
        }
        /// <summary>
        /// Adds a label/value row and then sets the value cell's editor on the grid row at rowidx.
        /// rowidx must be the position of the row just added. Any exception is turned into a
        /// formatted message and a false return.
        /// </summary>
        private bool TryAddTagDisplayRowUltra(string strdisplayname, string strvalue,
                TagData objtagdata,
                int rowidx,
                ref System.Data.DataTable dt,
                ref string strerrmsg)
        {
            try
            {
                System.Data.DataRow r = dt.NewRow();
                r[0] = strdisplayname;
                r[2] = strvalue;
                dt.Rows.Add(r);
                #region set this editor
                if (!SetTagCellEditor(rowidx, objtagdata, false, ref strerrmsg))
                {
                    return false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Records where a tag sits: its position in the tag list and its grid row. Any exception
        /// from m_tagkeys.Add comes back as false with a formatted message.
        /// </summary>
        private bool TryAddTagKey(string key, string displayname, int tagidx, int rowidx, int datatype, ref string strerrmsg)
        {
            TagKey tagkey = new TagKey();
            tagkey.TagIndex = tagidx;
            tagkey.RowIndex = rowidx;
            tagkey.Name = key;
            tagkey.DataType = datatype;
            tagkey.DisplayName = displayname;
            try
            {
                m_tagkeys.Add(tagkey);
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Maps a column type name to its header index and grid column. The collection receives the
        /// result of Copy(), not the local instance. Exceptions are reported through strerrmsg.
        /// </summary>
        private bool TryAddLineHeaderKey(string key, string displayname, int hdridx, int colidx, ref string strerrmsg)
        {
            LineHeaderKey lineheaderkey = new LineHeaderKey();
            lineheaderkey.HeaderIndex = hdridx;
            lineheaderkey.ColIndex = colidx;
            lineheaderkey.Name = key;
            lineheaderkey.DisplayName = displayname;
            try
            {
                m_lineheaderkeys.Add(lineheaderkey.Copy());
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Refreshes the existing tag rows from the server without rebuilding the grid, so
        /// m_tagkeys must already hold the row for each tag. The first failure shows an alert and
        /// stops, and rows already refreshed keep their new values.
        /// </summary>
        private bool RemToCliTagsUltra(bool overwrite)
        {
            string strerrmsg = "";
            string tagvalue = "";
            int tagstatus = 0;
            int tagidx = 0;
            int rowidx = 0;
            TagData objtagdata = null;
            if (m_remotedocument == null)
            {
                ErrorAlert("Retrieve Tag Data", "Unable to access remote document data");
                return false;
            }
            Globals.LogClientDebugMessage("About to load tag data into grid");
            #region dispose of current drop downs
            // Tag drop-downs from the previous fill are released before SetTagCellEditor builds
            // new ones.
            DisposeOfUltraDropDowns(m_ultratagdropdowns);
            #endregion
            #region primary data
            // Uses m_primaryrowidx directly as a row index.
            SetCellUltraBuiltPrimary(ultraGridTags.Rows[m_primaryrowidx].Cells[2]);
            #endregion
            #region tag data
            foreach (TagKey tagkey in m_tagkeys)
            {
                tagvalue = "";
                tagstatus = 0;
                tagidx = tagkey.TagIndex;
                rowidx = tagkey.RowIndex;
                objtagdata = null;
                // Each tag is fetched fresh by its index in the tag list, not read from
                // m_documentdata.
                objtagdata = GetTagData(tagidx, ref strerrmsg);
                if (objtagdata == null)
                {
                    ErrorAlert("Retrieve Tag Data", strerrmsg);
                    return false;
                }
                tagvalue = objtagdata.Value;
                tagstatus = objtagdata.Status;
                // The editor is rebuilt before the value is written, so a new option list is in
                // place when the cell gets its value.
                if (!SetTagCellEditor(rowidx, objtagdata, false, ref strerrmsg))
                {
                    ErrorAlert("Retrieve Tag Data", strerrmsg);
                    return false;
                }
                #region set value
                // With overwrite true, the server value always replaces the cell, even when empty.
                // Otherwise an empty server value leaves what the user has in the cell. For
                // example, a cell holding "42" and a server value of "" stays "42".
                if (overwrite)
                {
                    ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Value = tagvalue;
                }
                else
                {
                    if (tagvalue != "")
                    {
                        ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Value = tagvalue;
                    }
                }
                #endregion
                SetCellUltraBuiltInStatus(ultraGridTags.Rows[rowidx].Cells[2], tagstatus, objtagdata);
            }
            #endregion
            Globals.LogClientDebugMessage("Successfully loaded tag data into grid");
            return true;
        }
        /// <summary>
        /// Colours a tag value cell by status and sets or clears the column error on the bound
        /// DataRow. Warning and error each set their own colour and message. Any other state clears
        /// the error and uses the OK colour when the tag's value came from a candidate, or
        /// transparent otherwise.
        /// </summary>
        private void SetCellUltraBuiltInStatus(UltraGridCell objcell, int nstate,
                TagData objtagdata)
        {
            UltraGridRow gridrow = objcell.Row;
            // The row's list object is a DataRowView because the grid is bound to a DataTable, so
            // the error goes on the underlying DataRow's column at the cell's index.
            System.Data.DataRowView dataRowView = (System.Data.DataRowView)gridrow.ListObject;
            int index = 0;
            index = objcell.Column.Index;
            if ((nstate == (int)StatusCode.VALIDATION_WARNING) || (nstate == (int)StatusCode.VALIDATION_ERROR))
            {
                #region cell error
                string strtooltip = "";
                if (nstate == (int)StatusCode.VALIDATION_WARNING)
                {
                    objcell.Appearance.BackColor = DataWarningColor();
                    strtooltip = MessageFactory.GetString("TagCellStatus_TagStatusWarning", "Field validation warning");
                }
                if (nstate == (int)StatusCode.VALIDATION_ERROR)
                {
                    objcell.Appearance.BackColor = DataErrorColor();
                    strtooltip = MessageFactory.GetString("TagCellStatus_TagStatusError", "Field validation error");
                }
                dataRowView.Row.SetColumnError(index, strtooltip);
                #endregion
            }
            else
            {
                #region cell clear error
                if (TagCandidateDerived(objtagdata))
                {
                    objcell.Appearance.BackColor = DataOKColor();
                }
                else
                {
                    objcell.Appearance.BackColor = Color.Transparent;
                }
                // An empty string clears any error left from an earlier status.
                dataRowView.Row.SetColumnError(index, "");
                #endregion
            }
        }
        /// <summary>
        /// Shows the document-level primary field status on the primary cell only when
        /// PrimaryConfigured() is false. When it is true, the cell is reset to transparent with no
        /// error.
        /// </summary>
        private void SetCellUltraBuiltPrimary(UltraGridCell objcell)
        {
            UltraGridRow gridrow = objcell.Row;
            System.Data.DataRowView dataRowView = (System.Data.DataRowView)gridrow.ListObject;
            int index = 0;
            string tooltiptext;
            index = objcell.Column.Index;
            tooltiptext = "";
            if (!PrimaryConfigured())
            {
                if (m_documentdata.PrimaryFieldStatus == (int)UniqueCandidateStatusType.error)
                {
                    objcell.Appearance.BackColor = DataErrorColor();
                }
                else if (m_documentdata.PrimaryFieldStatus == (int)UniqueCandidateStatusType.warning)
                {
                    objcell.Appearance.BackColor = DataWarningColor();
                }
                else
                {
                    objcell.Appearance.BackColor = Color.Transparent;
                }
                // Any positive status gets a message: the document's own message if present,
                // otherwise a fixed fallback.
                if (m_documentdata.PrimaryFieldStatus > 0)
                {
                    if (!String.IsNullOrEmpty(m_documentdata.PrimaryFieldStatusMessage))
                    {
                        tooltiptext = m_documentdata.PrimaryFieldStatusMessage;
                    }
                    else
                    {
                        tooltiptext = MessageFactory.GetString("PrimaryCellStatus_StatusError", "Missing template identifier");
                    }
                }
                dataRowView.Row.SetColumnError(index, tooltiptext);
            }
            else
            {
                objcell.Appearance.BackColor = Color.Transparent;
                dataRowView.Row.SetColumnError(index, "");
            }
        }
        /// <summary>
        /// Same as the tag overload without the candidate check: any state other than warning or
        /// error is shown transparent. The line-data loaders use this overload.
        /// </summary>
        private void SetCellUltraBuiltInStatus(UltraGridCell objcell, int nstate)
        {
            UltraGridRow gridrow = objcell.Row;
            System.Data.DataRowView drv = (System.Data.DataRowView)gridrow.ListObject;
            int index = objcell.Column.Index;
            if ((nstate == (int)StatusCode.VALIDATION_WARNING) || (nstate == (int)StatusCode.VALIDATION_ERROR))
            {
                #region cell error
                string strtooltip = "";
                if (nstate == (int)StatusCode.VALIDATION_WARNING)
                {
                    objcell.Appearance.BackColor = DataWarningColor();
                    strtooltip = MessageFactory.GetString("TagCellStatus_TagStatusWarning", "Field validation warning");
                }
                if (nstate == (int)StatusCode.VALIDATION_ERROR)
                {
                    objcell.Appearance.BackColor = DataErrorColor();
                    strtooltip = MessageFactory.GetString("TagCellStatus_TagStatusError", "Field validation error");
                }
                drv.Row.SetColumnError(index, strtooltip);
                #endregion
            }
            else
            {
                #region cell clear error
                objcell.Appearance.BackColor = Color.Transparent;
                drv.Row.SetColumnError(index, "");
                #endregion
            }
        }
        /// <summary>
        /// Picks the editor for a line cell. A header with ReadOnlyData set to 1 gets a text editor
        /// that can only be activated, not edited. Otherwise a non-empty option list gives a
        /// drop-down, and an empty list gives free text.
        /// </summary>
        private void SetLineItemEditor(List<string[]> options, int rowidx, int colidx)
        {
            // The header is found by grid column index.
            LineHeader lineheader = GetLineHeader(colidx);
            if ((object)lineheader != null && lineheader.ReadOnlyData == 1)
            {
                SetLineItemTextEditor(rowidx, colidx);
                // Any exception while setting activation is ignored, and the cell keeps its text
                // editor.
                try
                {
                    ultraGridLineData.Rows[rowidx].Cells[colidx].Activation = Activation.ActivateOnly;
                }
                catch { }
                return;
            }
            if (options.Count > 0)
            {
                SetLineItemDropDownEditor(rowidx, colidx, options);
            }
            else
            {
                SetLineItemTextEditor(rowidx, colidx);
            }
        }
        /// <summary>
        /// Builds a per-cell drop-down from [name, value] options and puts it in a combo editor on
        /// the line cell. The hidden UltraDropDown is added to m_ultralinedatadropdowns, so the
        /// next line load disposes of it.
        /// </summary>
        private void SetLineItemDropDownEditor(int rowidx, int colidx, List<string[]> options)
        {
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings =
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            UltraDropDown ultratagoptionsdropdown = new UltraDropDown();
            ultratagoptionsdropdown.DisplayLayout.Bands[0].ColHeadersVisible = false;
            ultratagoptionsdropdown.Visible = false;
            m_ultralinedatadropdowns.Add(ultratagoptionsdropdown);
            Record[] itemIDs = new Record[options.Count];
            int idx = 0;
            bool thereIsACode = false;
            bool thereIsAName = false;
            // The two flags record whether any option has a non-empty value (code) and whether any
            // has a non-empty name.
            foreach (string[] option in options)
            {
                if (option[1] != "")
                {
                    thereIsACode = true;
                }
                if (option[0] != "")
                {
                    thereIsAName = true;
                }
                // Record takes the value first and the name second, the reverse of the option
                // array.
                itemIDs[idx] = new Record(option[1], option[0]);
                idx++;
            }
            ultratagoptionsdropdown.DataSource = itemIDs;
            // Both the stored value and the displayed text come from the ID member.
            ultratagoptionsdropdown.ValueMember = "ID";
            ultratagoptionsdropdown.DisplayMember = "ID";

            ultratagoptionsdropdown.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;
            ultratagoptionsdropdown.DisplayLayout.Override.CellAppearance.BackColor2 = Color.Yellow;
            ultratagoptionsdropdown.DisplayLayout.Override.CellAppearance.BackGradientStyle =
                Infragistics.Win.GradientStyle.BackwardDiagonal;
            ultratagoptionsdropdown.DisplayLayout.Override.HeaderAppearance.TextHAlign =
                Infragistics.Win.HAlign.Left;

            settings.ValueList = ultratagoptionsdropdown;
            settings.DataType = typeof(string);
            Infragistics.Win.EmbeddableEditorBase editorCombo =
                new Infragistics.Win.EditorWithCombo(
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));

            // Columns are sized to the rows before the second column may be hidden below.
            ultratagoptionsdropdown.DisplayLayout.PerformAutoResizeColumns(false,
                Infragistics.Win.UltraWinGrid.PerformAutoSizeType.VisibleRows);
            // A second column is shown only when codes and names are both present somewhere. For
            // example, options whose names are all empty show only the first column.
            if (!thereIsACode || !thereIsAName)
            {
                ultratagoptionsdropdown.DisplayLayout.Bands[0].Columns[1].Hidden = true;
            }
            ultraGridLineData.Rows[rowidx].Cells[colidx].Editor = editorCombo;
        }
        /// <summary>
        /// Gives a line cell a plain string text editor, replacing any drop-down it had.
        /// </summary>
        private void SetLineItemTextEditor(int rowidx, int colidx)
        {
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings =
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);
            Infragistics.Win.EmbeddableEditorBase editorText =
                new Infragistics.Win.EditorWithText(
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            ultraGridLineData.Rows[rowidx].Cells[colidx].Editor = editorText;
        }
        /// <summary>
        /// Chooses the editor for a tag's value cell. A data location of -5 gives a text editor
        /// that can only be activated. Otherwise options give a drop-down and no options give free
        /// text. The options are read only when the access level allows editing tags. Exceptions
        /// become false with a formatted message.
        /// </summary>
        private bool SetTagCellEditor(int rowidx,
                TagData objtagdata,
                bool bactive,
                ref string strerrmsg)
        {
            List<string[]> tagitems = new List<string[]>();
            #region get item options if applicable
            if (EditTagAllowedInAccessLevel())
            {
                tagitems = objtagdata.OptionItems;
            }
            #endregion
            try
            {
                if (objtagdata.DataLocation == -5)
                {
                    SetTagCellTextEditor(rowidx);
                    ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Activation = Activation.ActivateOnly;
                }
                else if (tagitems.Count > 0)
                {
                    SetTagCellDropDownEditor(rowidx, tagitems, bactive);
                }
                else
                {
                    SetTagCellTextEditor(rowidx);
                }
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Puts an image renderer on column 1 of the tag row and then reads its editor control's
        /// handle.
        /// </summary>
        private void SetTagCellImageDisplay(int rowidx)
        {
            Infragistics.Win.EmbeddableImageRenderer embImgRend = new Infragistics.Win.EmbeddableImageRenderer();
            ultraGridTags.Rows[rowidx].Cells[1].Editor = embImgRend;
            IntPtr hndl = ultraGridTags.Rows[rowidx].Cells[1].EditorControl.Handle;
        }
        /// <summary>
        /// Gives the tag row's value cell, at CellValueIndex(), a plain string text editor.
        /// </summary>
        private void SetTagCellTextEditor(int rowidx)
        {
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings =
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);
            Infragistics.Win.EmbeddableEditorBase editorText =
                new Infragistics.Win.EditorWithText(
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Editor = editorText;
        }
        /// <summary>
        /// Fills an Infragistics ValueList from [name, value] options. Each item stores the value
        /// and displays the name and value joined by a space; for example, ["Red", "R"] stores "R"
        /// and shows "Red R".
        /// </summary>
        private void SetTagCellDropDownEditorBasic(int rowidx, List<string[]> options, bool bdropdown)
        {
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings =
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();

            Infragistics.Win.ValueList combovalues = new Infragistics.Win.ValueList();
            foreach (string[] option in options)
            {
                combovalues.ValueListItems.Add(option[1], option[0] + " " + option[1]);
            }
            settings.ValueList = combovalues;
            settings.DataType = typeof(string);
            Infragistics.Win.EmbeddableEditorBase editorCombo
                = new Infragistics.Win.EditorWithCombo(
                new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            ultraGridTags.Rows[rowidx].Cells[CellValueIndex()].Editor = editorCombo;
        }
        #endregion
    }
}
