/*
 * Handles the right-click menu of the line-data grid for table extraction, along with the table
 * properties, document properties, document filter, reprocess and server reconnect commands of the
 * main form. ExecuteLineDataPopup chooses which items are enabled from m_operationlinemode and
 * m_tableextract. It then copies the items of a designer context menu into the
 * mnurcTableExtractRoot drop-down and wires the copies to the same click handlers. When the popup
 * opens, the clicked column is stored in m_contextmenuline as a "HEADER\n<name>" string, and the
 * column delete handler parses that string later. The status box text and background colour come
 * from primary, tag, line or document status codes, with the colours read from per-user registry
 * settings. Most commands end by calling DisplayConfigure so the view is redrawn for the new mode
 * or data.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using COA.Globalization;
using global::DbCapRemote;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using DbLoginLib;
using DbCapCommon;
using DbImageViewer;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter 
    {
        /// <summary>
        /// Shows the line grid context menu at a point given in grid coordinates, converted to
        /// screen coordinates first. bgridcolumns chooses between the column-header variant and the
        /// line-item variant. Outside the three table modes, or in a table mode with no table
        /// extraction loaded, the table submenu is disabled and the rest of the menu still shows.
        /// Otherwise the clicked column's header is resolved and the submenu is filled either with
        /// column commands or with anchor commands, depending on the mode.
        /// </summary>
        private void ExecuteLineDataPopup(UltraGridCell cell, int x, int y, bool bgridcolumns)
        {
            Point p = ultraGridLineData.PointToScreen(new Point(x, y));
            mnurcColumnsDefault.Visible = bgridcolumns;
            // Passes bgridcolumns and its negation, so the column group and the line group are
            // always requested in opposite states; the last two flags are off.
            LineLineLevelRCMenuControlVisible(bgridcolumns, !bgridcolumns, false, false);
            // Insert, append and delete of lines need line level to be both enabled and currently
            // visible; either one being off disables all three.
            mnurcInsertLine.Enabled = m_linelevelenabled && m_linelevelvisible;
            mnurcAppendLine.Enabled = m_linelevelenabled && m_linelevelvisible;
            mnurcDeleteLine.Enabled = m_linelevelenabled && m_linelevelvisible;
            // Only region editing and the two column editing modes offer the table extraction
            // submenu.
            if (m_operationlinemode == OperationModeEnum.TABLE_EXTRACT_REGION || m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ACTIVE ||
                m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ALL)
            {
                if (m_tableextract == null)
                {
                    mnurcTableExtractRoot.Enabled = false;
                    ConfigureLineDataTypePopup(bgridcolumns);
                    mnurcUltraLineGrid.Show(p);
                    return;
                }
                // Cleared before the header lookup, so if the lookup fails the column delete
                // handler finds no HEADER marker and does nothing.
                m_contextmenuline = "";
                // The column index of the clicked cell picks the line header whose Name is later
                // used for column deletion.
                LineHeader objheader = GetLineHeader(cell.Column.Index);
                if (objheader == null)
                {
                    ErrorAlert("Set Data Type", "Unable to find line header key");
                    return;
                }
                // These checks are set before the submenu is copied, because the copies take the
                // Checked state at the time they are made.
                mnurctablecolallcols.Checked = m_bviewallcolumns;
                mnurctabledisplayanchors.Checked = m_displayanchors;
                // Two newline-separated fields; for a header named Qty the value is "HEADER\nQty".
                // mnurctablecoldelete_Click splits on '\n' and acts only on exactly these two
                // parts.
                m_contextmenuline = "HEADER" + "\n" + objheader.Name;
                ConfigureLineDataTypePopup(bgridcolumns);
                // The column modes get the copy of the column menu; region mode gets the anchor
                // menu.
                if (m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ACTIVE ||
                    m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ALL)
                {
                    mnurcTableExtractRoot.Enabled = true;
                    PopulateTableExtractColGridRightClick(mnurcTableExtractCol);
                    mnurcUltraLineGrid.Show(p);
                }
                else
                {
                    // The anchor items can only be used while anchors are displayed. They are set
                    // here, before PopulateTableExtractGridRightClick copies their Enabled state.
                    mnurctableselecttopanchor.Enabled = m_displayanchors;
                    mnurctabledeletetopanchor.Enabled = m_displayanchors;
                    mnurctableattacttopanchor.Enabled = m_displayanchors;
                    mnurctableselectbottomanchor.Enabled = m_displayanchors;
                    mnurctabledeletebottomanchor.Enabled = m_displayanchors;
                    mnurctableattachbottomanchor.Enabled = m_displayanchors;

                    Anchors refanchorsprev = null;
                    Anchors refanchorsnext = null;
                    // If the anchors cannot be read, the menu is not shown at all.
                    if (!GetLineAnchors(ref refanchorsprev, ref refanchorsnext))
                    {
                        return;
                    }
                    // true configures the top (previous) anchors and false the bottom (next) ones,
                    // on the designer menu that is copied next.
                    ConfigureTableAnchorContextMenu(mnurcTableExtract, refanchorsprev, true);
                    ConfigureTableAnchorContextMenu(mnurcTableExtract, refanchorsnext, false);
                    mnurcTableExtractRoot.Enabled = true;
                    PopulateTableExtractGridRightClick(mnurcTableExtract, refanchorsprev, refanchorsnext);
                    mnurcUltraLineGrid.Show(p);
                }
            }
            else
            {
                mnurcTableExtractRoot.Enabled = false;
                ConfigureLineDataTypePopup(bgridcolumns);
                mnurcUltraLineGrid.Show(p);
            }
        }
        /// <summary>
        /// Rebuilds the mnurcTableExtractRoot drop-down from the given designer menu. Menu items
        /// are copied with Name, Text, ToolTipText, Checked and Enabled; separators are copied by
        /// name; any other item type is skipped. The drop-down is cleared first so that repeated
        /// popups do not pile up items. Only the three column commands matched by name get a Click
        /// handler; any other copied item does nothing when clicked.
        /// </summary>
        private void PopulateTableExtractColGridRightClick(ContextMenuStrip objrcTableExtractCol)
        {
            mnurcTableExtractRoot.DropDownItems.Clear();
            for (int i = 0; i < objrcTableExtractCol.Items.Count; i++)
            {
                ToolStripItem objitem = objrcTableExtractCol.Items[i];
                System.Type objtype = objitem.GetType();
                if (objitem is ToolStripMenuItem)
                {
                    System.Console.WriteLine(objrcTableExtractCol.Items[i].Name);
                    ToolStripMenuItem objnewmnuitem = new ToolStripMenuItem();
                    // The "2" suffix keeps each copy's name distinct from its designer original.
                    objnewmnuitem.Name = objrcTableExtractCol.Items[i].Name + "2";
                    objnewmnuitem.Text = objrcTableExtractCol.Items[i].Text;
                    objnewmnuitem.ToolTipText = objrcTableExtractCol.Items[i].ToolTipText;
                    // The copy is a snapshot: later changes to the original's Checked or Enabled
                    // do not reach it, which is why the caller sets those states before calling.
                    objnewmnuitem.Checked = ((ToolStripMenuItem)objrcTableExtractCol.Items[i]).Checked;
                    objnewmnuitem.Enabled = objrcTableExtractCol.Items[i].Enabled;
                    mnurcTableExtractRoot.DropDownItems.Add(objnewmnuitem);
                    //wire up a second event handler for each new item
                    if (objrcTableExtractCol.Items[i].Name == "mnurctablecoleditgrid")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctablecoleditgrid_Click);
                    }
                    else if (objrcTableExtractCol.Items[i].Name == "mnurctablecolallcols")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctablecolallcols_Click);
                    }
                    else if (objrcTableExtractCol.Items[i].Name == "mnurctablecoldelete")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctablecoldelete_Click);
                    }
                }
                else if (objitem is ToolStripSeparator)
                {
                    ToolStripSeparator objnewsep = new ToolStripSeparator();
                    objnewsep.Name = objrcTableExtractCol.Items[i].Name + "2";
                    mnurcTableExtractRoot.DropDownItems.Add(objnewsep);
                }
            }
        }
        /// <summary>
        /// Rebuilds the root drop-down from the region-mode designer menu, using the same copying
        /// scheme as the column version and mapping click handlers by item name. The two attach
        /// items get no Click handler. Instead, when the loop reaches either of them,
        /// ConfigureTableAnchorContextMenu is run on the root with the top or bottom anchors passed
        /// in by ExecuteLineDataPopup.
        /// </summary>
        private void PopulateTableExtractGridRightClick(ContextMenuStrip objrcTableExtract, Anchors objtopanchors, Anchors objbottomanchors)
        {
            mnurcTableExtractRoot.DropDownItems.Clear();
            for (int i = 0; i < objrcTableExtract.Items.Count; i++)
            {
                ToolStripItem objitem = objrcTableExtract.Items[i];
                System.Type objtype = objitem.GetType();
                if (objitem is ToolStripMenuItem)
                {
                    System.Console.WriteLine(objrcTableExtract.Items[i].Name);
                    ToolStripMenuItem objnewmnuitem = new ToolStripMenuItem();
                    objnewmnuitem.Name = objrcTableExtract.Items[i].Name + "2";
                    objnewmnuitem.Text = objrcTableExtract.Items[i].Text;
                    objnewmnuitem.ToolTipText = objrcTableExtract.Items[i].ToolTipText;
                    objnewmnuitem.Checked = ((ToolStripMenuItem)objrcTableExtract.Items[i]).Checked;
                    objnewmnuitem.Enabled = objrcTableExtract.Items[i].Enabled;
                    mnurcTableExtractRoot.DropDownItems.Add(objnewmnuitem);
                    //wire up a second event handler for each new item
                    if (objrcTableExtract.Items[i].Name == "mnurctableeditcolumns")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctableeditcolumns_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctableselecttopanchor")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctableselecttopanchor_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctabledeletetopanchor")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctabledeletetopanchor_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctableselectbottomanchor")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctableselectbottomanchor_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctabledeletebottomanchor")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctabledeletebottomanchor_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctabledisplayanchors")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctabledisplayanchors_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctabledelete")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctabledelete_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctableproperties")
                    {
                        objnewmnuitem.Click += new System.EventHandler(mnurctableproperties_Click);
                    }
                    else if (objrcTableExtract.Items[i].Name == "mnurctableattacttopanchor" || 
                        objrcTableExtract.Items[i].Name == "mnurctableattachbottomanchor")
                    {
                        // The top item uses the top anchors with true; the bottom item uses the
                        // bottom anchors with false.
                        if (objrcTableExtract.Items[i].Name == "mnurctableattacttopanchor")
                        {
                            ConfigureTableAnchorContextMenu(mnurcTableExtractRoot, objtopanchors, true);
                        }
                        else
                        {
                            ConfigureTableAnchorContextMenu(mnurcTableExtractRoot, objbottomanchors, false);
                        }
                    }
                }
                else if (objitem is ToolStripSeparator)
                {
                    ToolStripSeparator objnewsep = new ToolStripSeparator();
                    objnewsep.Name = objrcTableExtract.Items[i].Name + "2";
                    mnurcTableExtractRoot.DropDownItems.Add(objnewsep);
                }
            }
        }
        /// <summary>
        /// Switches into column editing. Whether all columns or only active ones are shown follows
        /// m_bviewallcolumns, and m_operationlinelast records the mode that was chosen.
        /// </summary>
        private void mnurctableeditcolumns_Click(object sender, System.EventArgs e)
        {
            if (m_bviewallcolumns)
            {
                m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ALL;
            }
            else
            {
                m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ACTIVE;
            }
            m_operationlinelast = m_operationlinemode;
            DisplayConfigure(true);
        }
        private void mnurcTableExtractCol_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// Returns from column editing to editing the table extraction region, then redraws.
        /// </summary>
        private void mnurctablecoleditgrid_Click(object sender, System.EventArgs e)
        {
            m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
            m_operationlinelast = m_operationlinemode;
            DisplayConfigure(true);
        }
        /// <summary>
        /// Flips the designer item rather than the copy that was clicked, so the original and
        /// m_bviewallcolumns agree. The mode is then switched to match and the view is redrawn.
        /// </summary>
        private void mnurctablecolallcols_Click(object sender, System.EventArgs e)
        {
            mnurctablecolallcols.Checked = !mnurctablecolallcols.Checked;
            m_bviewallcolumns = mnurctablecolallcols.Checked;
            if (m_bviewallcolumns)
            {
                m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ALL;
            }
            else
            {
                m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ACTIVE;
            }
            m_operationlinelast = m_operationlinemode;
            DisplayConfigure(true);
        }
        private void mnurctableselecttopanchor_Click(object sender, System.EventArgs e)
        {
            SelectLineAnchor(true);
        }
        private void mnurctableselectbottomanchor_Click(object sender, System.EventArgs e)
        {
            SelectLineAnchor(false);
        }
        private void mnurcTableExtract_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        /// <summary>
        /// Toggles anchor display and keeps mnuDisplayAnchors in step. Turning anchors on also
        /// turns on tag zone display, but turning them off leaves zone display as it was.
        /// </summary>
        private void mnurctabledisplayanchors_Click(object sender, System.EventArgs e)
        {
            mnurctabledisplayanchors.Checked = !mnurctabledisplayanchors.Checked;
            m_displayanchors = mnurctabledisplayanchors.Checked;
            mnuDisplayAnchors.Checked = m_displayanchors;
            if (m_displayanchors)
            {
                tbbtnDisplayZones.Checked = m_displayanchors;
                m_displaytagzones = m_displayanchors;
            }
            DisplayConfigure(true);
            System.Console.WriteLine("Display Anchor Mode");
        }
        private void mnurctabledelete_Click(object sender, System.EventArgs e)
        {
            DeleteTableExtractionBoundary();
        }
        /// <summary>
        /// Parses the column stored by ExecuteLineDataPopup. An empty m_contextmenuline splits into
        /// a single part and returns here, so nothing is deleted when no header was found.
        /// </summary>
        private void mnurctablecoldelete_Click(object sender, System.EventArgs e)
        {
            char[] delimiter = new char[] { '\n' };
            string[] words;
            words = m_contextmenuline.Split(delimiter);
            if (words.Length != 2)
            {
                return;
            }
            if (words[0] != "HEADER")
            {
                return;
            }
            DeleteTableExtractionBoundaryColumn(words[1]);
        }
        private void mnurctabledeletetopanchor_Click(object sender, System.EventArgs e)
        {
            DeleteTableAnchor(true);
        }
        private void mnurctabledeletebottomanchor_Click(object sender, System.EventArgs e)
        {
            DeleteTableAnchor(false);
        }
        private void mnurctableproperties_Click(object sender, System.EventArgs e)
        {
            TableExtractProperties();
        }
        /// <summary>
        /// Opens the table properties dialog preloaded with the current DataLocation and
        /// PageExtract. On OK it sends the new values to the server for the current page. It then
        /// reads the table extraction back whatever the server returned. Nothing happens when no
        /// table extraction is loaded.
        /// </summary>
        private void TableExtractProperties()
        {
            int rtn = 0;
            int newlocn = 0;
            string strerrmsg = "";
            if (m_tableextract == null)
            {
                return;
            }
            TableExtractData tableextractdata = m_tableextract;
            frmTableExtractProperties objform = new frmTableExtractProperties();
            objform.DataLocation = tableextractdata.DataLocation;
            objform.PageExtract = tableextractdata.PageExtract;
            Globals.LogClientDebugMessage("About to open properties dialog...");
            Globals.LogClientDebugMessage("Data Location: " + objform.DataLocation + " Page Extract: " + objform.PageExtract);
            objform.ShowDialog();
            if (objform.OkClicked)
            {
                bool brelative = false;
                // newlocn is filled for the current page and then increased by one before it is
                // sent; a returned 2 is sent as sheet index 3.
                m_pages.GetPageBySidePosition(m_pageidx, ref brelative, ref newlocn);
                newlocn++;
                Globals.LogClientDebugMessage("About to call server: SetTableExtractLocation");
                Globals.LogClientDebugMessage("SetTableExtractLocation: pageidx=" + m_pageidx + " datalocation=" + objform.DataLocation +
                    " newsheetidx=" + newlocn + " pageextract=" + objform.PageExtract);
                // The wait cursor is on only while the server call runs.
                WaitCursorEnabled(true);
                rtn = ClientIf.TrySetTableExtractLocation(m_remotedocument, m_pageidx, objform.DataLocation, newlocn, objform.PageExtract, ref strerrmsg);
                WaitCursorEnabled(false);
                Globals.LogClientDebugMessage("SetTableExtractLocation returned " + rtn);
                Globals.LogClientDebugMessage("Error message: " + strerrmsg);
                // -1 only reports the error. 0 reports the message and still redraws. Any other
                // value just redraws.
                if (rtn == -1)
                {
                    ErrorAlert("Set Table Properties", strerrmsg);
                }
                else if (rtn == 0)
                {
                    ErrorAlert("Set Table Properties", strerrmsg);
                    DisplayConfigure(true);
                }
                else
                {
                    DisplayConfigure(true);
                }
                // Re-read after every OK, whether the call failed or not, so the client's table
                // extraction matches what the server now holds.
                if (GetTableExtraction(ref strerrmsg) == -1)
                {
                    Globals.LogClientDebugMessage("GetTableExtraction error: " + strerrmsg);
                    ErrorAlert("Get Table Properties", strerrmsg);
                }
            }
            // The dialog is closed after ShowDialog returns, whether OK was clicked or not.
            objform.Close();
        }
        private void mnuProperties_Click(object sender, System.EventArgs e)
        {
            // The configuration mode is a bit set; system and line level pages are combined here
            // with OR.
            Properties((int)frmProperties.ConfigModeEnum.System | (int)frmProperties.ConfigModeEnum.LineLevel);
        }
        /// <summary>
        /// Flushes pending grid edits to the server first, so the properties read next include
        /// them. Document and line-level properties are each fetched; a failure in either aborts
        /// before the dialog opens. On OK both are written back separately, so one can save while
        /// the other reports an error. Line level visibility is then recomputed from the saved
        /// LineLevel value.
        /// </summary>
        private void Properties(int configmode)
        {
            string strmsg = "";
            TryUpdateDataFromGrids();
            frmProperties objform = new frmProperties();
            DocumentProperties objdocumentproperties = new DocumentProperties();
            LineLevelProperties objlinelevelproperties = new LineLevelProperties();
            if (!objdocumentproperties.GetData(m_remotedocument, ref strmsg))
            {
                ErrorAlert("Get Document Properties", strmsg);
                return;
            }
            if (!objlinelevelproperties.GetData(m_remotedocument, ref strmsg))
            {
                ErrorAlert("Get Line Properties", strmsg);
                return;
            }
            objform.ConfigMode = configmode;
            // The line-level options can be edited only when line level is enabled and the user's
            // access level allows line data extraction.
            objform.LineLevelEnabled = m_linelevelenabled && ExtractLineDataAllowedInAccessLevel();
            objform.OCRAllPages = objdocumentproperties.OCRAllPages;
            objform.FlattenDuplex = objdocumentproperties.FlattenDuplex;
            objform.LineLevel = objdocumentproperties.LineLevel;
            objform.RowPartitionMode = objlinelevelproperties.RowPartitionMode;
            objform.DiscardFooter = objlinelevelproperties.DiscardFooter;
            objform.DiscardHeader = objlinelevelproperties.DiscardHeader;
            objform.EntitySpaceMax = objlinelevelproperties.EntitySpaceMax;
            objform.SubRowSpaceMax = objlinelevelproperties.SubRowSpaceMax;
            // Rules are copied one at a time. On OK the server-side list is cleared and refilled
            // from the dialog, so rules removed in the dialog are dropped.
            foreach (LineDataRule objrule in objlinelevelproperties.LineDataRules)
            {
                objform.LineDataRules.Add(objrule);
            }
            objform.HeaderConditions = objlinelevelproperties.HeaderConditions;
            objform.FooterConditions = objlinelevelproperties.FooterConditions;
            objform.LineHdrNames.Clear();
            // Names and display names are added in the same order, so the same index refers to the
            // same header in both lists.
            foreach(LineHeaderKey objkey in m_lineheaderkeys)
            {
                objform.LineHdrNames.Add(objkey.Name);
                objform.LineHdrDisplayNames.Add(objkey.DisplayName);
            }
            objform.ShowDialog();
            if (objform.OKClicked)
            {
                objdocumentproperties.OCRAllPages = objform.OCRAllPages;
                objdocumentproperties.FlattenDuplex = objform.FlattenDuplex;
                objdocumentproperties.LineLevel = objform.LineLevel;
                objlinelevelproperties.RowPartitionMode = objform.RowPartitionMode;
                objlinelevelproperties.DiscardFooter = objform.DiscardFooter;
                objlinelevelproperties.DiscardHeader = objform.DiscardHeader;
                objlinelevelproperties.EntitySpaceMax = objform.EntitySpaceMax;
                objlinelevelproperties.SubRowSpaceMax = objform.SubRowSpaceMax;
                objlinelevelproperties.LineDataRules.Clear();
                foreach (LineDataRule objrule in objform.LineDataRules)
                {
                    objlinelevelproperties.LineDataRules.Add(objrule);
                }
                if (!objdocumentproperties.UpdateData(m_remotedocument, ref strmsg))
                {
                    ErrorAlert("Save Document Properties", strmsg);
                }
                if (!objlinelevelproperties.UpdateData(m_remotedocument, ref strmsg))
                {
                    ErrorAlert("Save Line Properties", strmsg);
                }
                // Only DBC_DOCLINELEVEL_TRUE shows line level. Any other value hides it and points
                // the selected grid back at the tag grid, so status display stops reading the
                // hidden line grid.
                if (objdocumentproperties.LineLevel == (int)Constants.DocLineLevel.DBC_DOCLINELEVEL_TRUE)
                {
                    m_linelevelvisible = true;
                }
                else
                {
                    m_linelevelvisible = false;
                    m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;
                }
                LineLevelControlsVisible(true); // Re-sets visibility based upon m_linelevelvisible value which is just changed.
                SetExtractLineDataControls(true);
                tbbtnLineLevel.Checked = m_linelevelvisible;
            }
        }
        /// <summary>
        /// Does nothing more than clear m_tagkeydown once the key is released; the flag is only
        /// cleared if it was set.
        /// </summary>
        private void ultraGridTags_KeyUp(object sender, KeyEventArgs e)
        {
            System.Console.WriteLine("ultraGridTags_KeyUp");
            if (!m_tagkeydown)
            {
                return;
            }
            m_tagkeydown = false;
        }
        /// <summary>
        /// Handles Return in the tag grid. The selected tag is checked if its status is not
        /// APPEARS_OKAY. If the selection did not move and the tag is now okay, the selection
        /// advances one row. Nothing happens when the access level forbids checking or the selected
        /// row has no tag key.
        /// </summary>
        private void OnKeyReturnCheck()
        {
            int initialrow = m_selectedrowindex;
            int initialidx = 0;
            int currentidx = 0;
            int currentrow = 0;
            TagData objcurrentdata = null;
            string strmsg = "";
            bool bnewcheck = false;
            TagKey objtagkey = null;
            if (!CheckAllowedInAccessLevel())
            {
                return;
            }
            objtagkey = m_tagkeys.FindTagKeyFromRowIdx(initialrow);
            if (objtagkey == null)
            {
                return;
            }
            initialidx = objtagkey.TagIndex;
            objcurrentdata = GetTagData(initialidx, ref strmsg);
            if (objcurrentdata == null)
            {
                ErrorAlert("Get Tag Data", strmsg);
                return;
            }
            if (objcurrentdata.Status != (int)StatusCode.APPEARS_OKAY)
            {
                // bnewcheck remembers that a check ran here, so the status box is refreshed after
                // the move.
                Check(true);
                bnewcheck = true;
            }
            currentrow = m_selectedrowindex;
            // Check can move the selection; if the row changed, the move it made is kept and
            // nothing more is done.
            if (initialrow == currentrow)
            {
                objtagkey = m_tagkeys.FindTagKeyFromRowIdx(currentrow);
                if (objtagkey == null)
                {
                    return;
                }
                currentidx = objtagkey.TagIndex;
                // Read again because Check may have changed the tag's status since the first read.
                objcurrentdata = GetTagData(currentidx, ref strmsg);
                if (objcurrentdata == null)
                {
                    ErrorAlert("Get Tag Data", strmsg);
                    return;
                }
                if (objcurrentdata.Status == (int)StatusCode.APPEARS_OKAY)
                {
                    // Next row; if no tag key exists for it, the selection stays where it is.
                    currentrow++;
                    objtagkey  = m_tagkeys.FindTagKeyFromRowIdx(currentrow);
                    if (objtagkey != null)
                    {
                        if (!bnewcheck)
                        {
                            SelectTagCell(currentrow, false);
                        }
                        else
                        {
                            SelectTagCell(currentrow, false);
                            DisplayDocumentStatusData();
                        }
                    }
                }
            }
        }
        private void mnuFilterDocument_Click(object sender, System.EventArgs e)
        {
            FilterDocumentMode();
        }
        /// <summary>
        /// Enters document filter mode using the filter mark read from the server. The mark counts
        /// as new when the server returns 0 or when its bounding box is all zero; a new mark uses
        /// the current page. An existing mark with any non-zero intercept edge becomes
        /// PSEUDO_CAPTION on the anchor's DataLocation page, otherwise PSEUDO_BOUNDING on the
        /// current page.
        /// </summary>
        private void FilterDocumentMode()
        {
            string strdocfiltermark = "";
            int nret = 0; 
            DocumentFilterMark objfiltermark = new DocumentFilterMark();
            WaitCursorEnabled(true);
            // On -1 the same string carries the error message instead of a mark.
            nret = objfiltermark.GetData(m_remotedocument, ref strdocfiltermark);
            WaitCursorEnabled(false);
            if (nret == -1)
            {
                ErrorAlert("Get Document Filiter Mark", strdocfiltermark);
                return;
            }
            m_documentfiltermode = true;
            if (nret == 0)
            {
                m_cfgdemnew = true;
                m_cfgdempageidx = m_pageidx;
            }
            else if (objfiltermark.Anchor.Left == 0 && objfiltermark.Anchor.Top == 0 &&
                     objfiltermark.Anchor.Width == 0 && objfiltermark.Anchor.Height == 0)
            {
                m_cfgdemnew = true;
                m_cfgdempageidx = m_pageidx;
            }
            else
            {
                m_cfgdemnew = false;
            }
            m_cfgdemboundingleft = objfiltermark.Anchor.Left;
            m_cfgdemboundingtop = objfiltermark.Anchor.Top;
            m_cfgdemboundingwidth = objfiltermark.Anchor.Width;
            m_cfgdemboundingheight = objfiltermark.Anchor.Height;
            // For a new mark m_operationfiltermode is left as it was.
            if (!m_cfgdemnew)
            {
                if (objfiltermark.Anchor.IceptLeft != 0 || objfiltermark.Anchor.IceptTop != 0 ||
                    objfiltermark.Anchor.IceptWidth != 0 || objfiltermark.Anchor.IceptHeight != 0)
                {
                    m_cfgdempageidx = objfiltermark.Anchor.DataLocation;
                    m_operationfiltermode = OperationModeEnum.PSEUDO_CAPTION;
                }
                else
                {
                    m_cfgdempageidx = m_pageidx;
                    m_operationfiltermode = OperationModeEnum.PSEUDO_BOUNDING;
                }
            }
            m_cfgdemiceptleft = objfiltermark.Anchor.IceptLeft;
            m_cfgdemicepttop = objfiltermark.Anchor.IceptTop;
            m_cfgdemiceptwidth = objfiltermark.Anchor.IceptWidth;
            m_cfgdemiceptheight = objfiltermark.Anchor.IceptHeight;
            // The extract rectangle starts equal to the intercept rectangle.
            m_cfgdemextractleft = m_cfgdemiceptleft;
            m_cfgdemextracttop = m_cfgdemicepttop;
            m_cfgdemextractwidth = m_cfgdemiceptwidth;
            m_cfgdemextractheight = m_cfgdemiceptheight;
            m_cfgdeminclusive = objfiltermark.DocMarkInclusive;
            m_cfgdempageextract = objfiltermark.PageExtract; ;
            m_cfgdemvalue = objfiltermark.Anchor.Value;
            SetDocFilterPseudoDataControl();
            m_displayattachments = true;
            DisplayConfigure(false);
        }
        private void tbbtnPseudoOperation_Click(object sender, System.EventArgs e)
        {
            ToggleAnchorMode();
        }
        private void tlbAnchorConfig_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }
        private void tbbtnDeleteDocument_Click(object sender, System.EventArgs e)
        {
            Delete();
        }
        private void tbbtnReprocess_Click(object sender, System.EventArgs e)
        {
            Reprocess();
        }
        /// <summary>
        /// Asks for confirmation before reprocessing. The button's Checked state is flipped only if
        /// SetDotMatrix succeeds, so it keeps showing the last state that was accepted.
        /// </summary>
        private void tbbtnDotMatrix_Click(object sender, System.EventArgs e)
        {
            bool bok = false;
            bool boldstate = tbbtnDotMatrix.Checked;
            bool bnewstate = !boldstate;
            DialogResult res = MessageBox.Show("Are you sure you want to reprocess document?", "Reprocess", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (res == DialogResult.No)
            {
                return;
            }
            bok = SetDotMatrix(bnewstate);
            if (bok)
            {
                tbbtnDotMatrix.Checked = bnewstate;
            }
        }
        /// <summary>
        /// Same confirm-then-toggle pattern as the dot matrix button, applied to the image
        /// reprocessing mode.
        /// </summary>
        private void tbbtnReprocessImage_Click(object sender, System.EventArgs e)
        {
            bool bok = false;
            bool boldstate = tbbtnReprocessImage.Checked;
            bool bnewstate = !boldstate;
            DialogResult res = MessageBox.Show("Are you sure you want to reprocess document?", "Reprocess As Image", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (res == DialogResult.No)
            {
                return;
            }
            bok = SetImageMode(bnewstate);
            if (bok)
            {
                tbbtnReprocessImage.Checked = bnewstate;
            }
        }
        /// <summary>
        /// Picks what the status box shows, in this order: the primary or secondary identification
        /// row, a tag needing input, a line item needing input, and otherwise document-level
        /// validation. For example, a selected tag with VALIDATION_ERROR is not shown here and
        /// falls through to the document status. Nothing is shown when no document is open, and an
        /// error is raised if the document data was never fetched.
        /// </summary>
        private void DisplayDocumentStatusData()
        {
            string strstatus = "";
            Color objcolor;
            string strids = "";
            if (m_remotedocument == null)
            {
                return;
            }
            if (m_documentdata == null)
            {
                ErrorAlert("Display Document Status", 
                    "Unexpected error, document data rerieval has not been performed");
                return;
            }
            if (m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
            {
                if (m_selectedrowindex == m_primaryrowidx || m_selectedrowindex == m_secondaryrowidx)
                {
                    if (m_selectedrowindex == m_primaryrowidx)
                    {
                        DisplayPrimaryStatusData();
                    }
                    else 
                    {
                        DisplaySecondaryStatusData();
                    }
                    return;
                }
                else
                {
                    // Only NEEDS_USER_INPUT is shown per tag; any other tag status falls through
                    // to the checks below.
                    TagData objtagdata = GetTagData(ref strids);
                    if (objtagdata.Status == (int)StatusCode.NEEDS_USER_INPUT)
                    {
                        DisplayTagStatusData(objtagdata);
                        return;
                    }
                }
            }
            if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
            {
                LineItemData objlinedata = GetLineItemData();
                if (objlinedata != null && objlinedata.Status == (int)StatusCode.NEEDS_USER_INPUT)
                {
                    DisplayLineItemStatusData();
                    return;
                }
            }
            // Error and warning get their configured colours; any other document status shows
            // white with the "appears valid" text.
            if (m_documentdata.Status == (int)StatusCode.VALIDATION_ERROR)
            {
                strstatus = string.Format(MessageFactory.GetString("DataStatus_DocStatusError", "Document validation error.\r\n"), InterpretServerMessageLanguageVariant(m_documentdata.StatusMessage));
                objcolor = DataErrorColor();
            }
            else if (m_documentdata.Status == (int)StatusCode.VALIDATION_WARNING)
            {
                strstatus = string.Format(MessageFactory.GetString("DataStatus_DocStatusWarning", "Document validation warning.\r\n"), InterpretServerMessageLanguageVariant(m_documentdata.StatusMessage));
                objcolor = DataWarningColor();
            }
            else
            {
                strstatus = string.Format(MessageFactory.GetString("DataStatus_DocStatusOK", "Data appears valid.\r\n"), InterpretServerMessageLanguageVariant(m_documentdata.StatusMessage));
                objcolor = Color.White ;
            }
            txtStatus.Text = strstatus;
            txtStatus.BackColor = objcolor;
        }
        /// <summary>
        /// Reports the primary identification as unconfigured only when a floating text id is
        /// required and there is no text and both width and height are zero; any one of these
        /// missing gives true.
        /// </summary>
        private bool PrimaryConfigured()
        {
            if (m_documentdata.PrimaryData.FloatingTextIdRequired() &&
                string.IsNullOrEmpty(m_documentdata.PrimaryData.Text) && 
                m_documentdata.PrimaryData.Width == 0 && m_documentdata.PrimaryData.Height == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Prefers the server's primary field message and falls back to a localized prompt. The
        /// colour shows the primary status only while the primary is unconfigured; once configured
        /// it is always white.
        /// </summary>
        private void DisplayPrimaryStatusData()
        {
            if (! string.IsNullOrEmpty(m_documentdata.PrimaryFieldStatusMessage))
            {
                txtStatus.Text = m_documentdata.PrimaryFieldStatusMessage;
            }
            else
            {
                txtStatus.Text = MessageFactory.GetString("DataStatus_PrimaryStatus", "Configure document identification");
            }
            if (! PrimaryConfigured())
            {
                if (m_documentdata.PrimaryFieldStatus == (int)StatusCode.VALIDATION_ERROR)
                {
                    txtStatus.BackColor = DataErrorColor();
                }
                else if (m_documentdata.PrimaryFieldStatus == (int)StatusCode.VALIDATION_WARNING)
                {
                    txtStatus.BackColor = DataWarningColor();
                }
                else
                {
                    txtStatus.BackColor = Color.White;
                }
            }
            else
            {
                txtStatus.BackColor = Color.White;
            }
        }
        private void DisplaySecondaryStatusData()
        {
            txtStatus.Text = MessageFactory.GetString("DataStatus_SecondaryStatus", "Configure secondary document identification");
            txtStatus.BackColor = Color.White;
        }
        /// <summary>
        /// Needs-input tags show the localized server message, or "Enter data" when there is none,
        /// on white. Error and warning prefix the message and use their colours. Okay tags use the
        /// OK colour only when TagCandidateDerived is true, and white otherwise.
        /// </summary>
        private void DisplayTagStatusData(TagData objtagdata)
        {
            string strstatus = "";
            Color objcolor;
            if (objtagdata.Status == (int)StatusCode.NEEDS_USER_INPUT)
            {
                if (!string.IsNullOrEmpty(objtagdata.StatusMessage))
                {
                    strstatus = InterpretServerMessageLanguageVariant(objtagdata.StatusMessage);
                }
                else
                {
                    strstatus = MessageFactory.GetString("Missing_Status3_Cell_Instruction", "Enter data");
                }
                objcolor = Color.White;
            }
            else if (objtagdata.Status == (int)StatusCode.VALIDATION_ERROR)
            {
                strstatus = string.Format(MessageFactory.GetString("DataStatus_TagStatusError", "Field validation error.\r\n{0}"), InterpretServerMessageLanguageVariant(objtagdata.StatusMessage));
                objcolor = DataErrorColor();
            }
            else if (objtagdata.Status == (int)StatusCode.VALIDATION_WARNING)
            {
                strstatus = string.Format(MessageFactory.GetString("DataStatus_TagStatusWarning", "Field validation warning.\r\n{0}"), InterpretServerMessageLanguageVariant(objtagdata.StatusMessage));
                objcolor = DataWarningColor();
            }
            else
            {
                strstatus = string.Format(MessageFactory.GetString("DataStatus_TagStatusOK", "Data appears valid.\r\n{0}"), InterpretServerMessageLanguageVariant(objtagdata.StatusMessage));
                objcolor = Color.White;
                if (TagCandidateDerived(objtagdata))
                {
                    objcolor = DataOKColor();
                }
            }
            txtStatus.Text = strstatus;
            txtStatus.BackColor = objcolor;
        }
        /// <summary>
        /// Looks up a resource tag for a raw server message. If one is found, the localized string
        /// is returned with the raw message as its fallback; otherwise the raw message is returned
        /// unchanged.
        /// </summary>
        private string InterpretServerMessageLanguageVariant(string strinput)
        {
            string strout;
            string strtag;
            strout = strinput;
            strtag = Globals.ResourceTagForServerMessage(strinput);
            if (!string.IsNullOrEmpty(strtag))
            {
                strout = MessageFactory.GetString(strtag, strinput);
            }
            return strout;
        }
        private Color DataOKColor()
        {
            return OKColor();
        }
        /// <summary>
        /// ClassicMode 1 in the registry swaps in Cyan for warnings; any other value uses the
        /// configurable warning colour.
        /// </summary>
        private Color DataWarningColor()
        {
            int iclamode = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Northwind Labs\\DbCapture\\Settings", "ClassicMode", 0);
            if (iclamode == 1)
            {
                return Color.Cyan;
            }
            return WarningColor();
        }
        /// <summary>
        /// Reads the colour as a string, defaulting to "Yellow", and falls back to Yellow if
        /// DeriveColor fails.
        /// </summary>
        private Color WarningColor()
        {
            bool bok = false;
            string strval = "";
            Color objcolor = default(Color);
            strval = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Northwind Labs\\DbCapture\\Settings", "WarningColor", "Yellow");
            bok = DeriveColor(strval, ref objcolor);
            if (!bok)
            {
                objcolor = Color.Yellow;
            }
            return objcolor;
        }
        /// <summary>
        /// ClassicMode 1 uses Yellow for errors; otherwise the configurable error colour is used.
        /// </summary>
        private Color DataErrorColor()
        {
            int iclamode = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Northwind Labs\\DbCapture\\Settings", "ClassicMode", 0);
            if (iclamode == 1)
            {
                return Color.Yellow;
            }
            return ErrorColor();
        }
        /// <summary>
        /// Splits a packed 0xRRGGBB value into its parts, ignoring any bits above the low 24. For
        /// example, 0x123456 gives r 0x12 (18), g 0x34 (52) and b 0x56 (86).
        /// </summary>
        private void RGBToComponents(int ncol, ref int r, ref int g, ref int b)
        {
            r = (ncol & 0xFF0000) >> (8 * 2);
            g = (ncol & 0x00FF00) >> (8 * 1);
            b = (ncol & 0x0000FF);
        }
        /// <summary>
        /// A string that parses as an integer is treated as a packed RGB value; any other string is
        /// passed to Color.FromName. The masked components always fall in 0 to 255, so the numeric
        /// path gives valid arguments to FromArgb.
        /// </summary>
        private bool DeriveColor(string strcol, ref Color col)
        {
            int ncol;
            int r = 0;
            int g = 0;
            int b = 0;
            try
            {
                if (Int32.TryParse(strcol, out ncol))
                {
                    RGBToComponents(ncol, ref r, ref g, ref b);
                    col = Color.FromArgb(r, g, b);
                }
                else
                {
                    col = Color.FromName(strcol);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The registry default here is a numeric string, so it goes through the integer branch of
        /// DeriveColor; Red is used if conversion fails.
        /// </summary>
        private Color ErrorColor()
        {
            bool bok = false;
            string strval = "";
            Color objcolor = default(Color);
            strval = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Northwind Labs\\DbCapture\\Settings", "ErrorColor", "16744576");
            bok = DeriveColor(strval, ref objcolor);
            if (!bok)
            {
                objcolor = Color.Red;
            }
            return objcolor;
        }
        /// <summary>
        /// Reads the OK colour, defaulting to "GreenYellow", and falls back to GreenYellow if
        /// DeriveColor fails.
        /// </summary>
        private Color OKColor()
        {

            bool bok = false;
            string strval = "";
            Color objcolor = default(Color);
            strval = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\Northwind Labs\\DbCapture\\Settings", "OKColor", "GreenYellow");
            bok = DeriveColor(strval, ref objcolor);
            if (!bok)
            {
                objcolor = Color.GreenYellow;
            }
            return objcolor;
        }
        private void toolStripContainerStatus_ContentPanel_Load(object sender, EventArgs e)
        {

        }
        private void mnuServerConnection_Click(object sender, EventArgs e)
        {
            ServerReconnectNextDocument();
        }
        /// <summary>
        /// Closes the WCF client only when one exists and ClientIf does not report the connection
        /// as faulted.
        /// </summary>
        private void CloseWCFConnection(wcfClientService objwcfconnection)
        {
            if (objwcfconnection != null)
            {
                if (!ClientIf.ConnectionFaulted)
                {
                    objwcfconnection.Close();
                }
            }
        }
        /// <summary>
        /// Flushes grid edits, then shows the current server and port in a dialog opened read-only.
        /// A port of 0 is left out so the field is not filled. Reconnecting happens only on OK, and
        /// only when the dialog reports DataReadOnly false on return.
        /// </summary>
        private void ServerReconnectNextDocument()
        {
            string strport;
            TryUpdateDataFromGrids(); 
            frmInput objserverinput = new frmInput();
            objserverinput.DataReadOnly = true;
            objserverinput.ErrorLableVisible(false); 
            objserverinput.Title = MessageFactory.GetString("ServerConfig_Title", "Server Details");
            objserverinput.Value1 = m_server;
            strport = m_port.ToString();
            if (strport != "0")
            {
                objserverinput.Value2 = strport;
            }
            objserverinput.ShowDialog();
            if (objserverinput.OkClicked)
            {
                if (!objserverinput.DataReadOnly)
                {
                    ServerReconnectNextDocument(objserverinput.Value1.ToString(), objserverinput.Value2.ToString());
                }
            }
            objserverinput.Close();
        }
        /// <summary>
        /// Reconnects to the given server and port, and moves to the next document only when the
        /// reconnect succeeds; returns the reconnect result.
        /// </summary>
        private bool ServerReconnectNextDocument(string servername, string strport)
        {
            bool brc = false;
            brc = ServerReconnect(servername, strport);
            if (brc)
            {
                GotoNextDocument();
            }
            return brc;
        }
    }
}
