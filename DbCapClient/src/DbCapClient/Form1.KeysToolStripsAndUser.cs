/*
 * Handles the capture form's keyboard shortcuts and grid navigation, the document action toolbar
 * and tool strip layout, user session actions (status, language, password, change of user, logging
 * back on) and launch requests that arrive from another process as window messages. Key handling
 * runs in event order: ultraGridLineData_KeyDown records which Ctrl+letter was pressed,
 * ultraGridLineData_KeyPress reads those m_linedatactrl_* flags to decide whether to swallow the
 * character or route it through SelectLineDataCell, and ultraGridLineData_KeyUp clears
 * m_linedatakeydown. Form1_KeyDown works alongside them at form level, handling document shortcuts
 * and moving selection in the tag and line data grids. Launch requests take two steps: WndProc
 * copies the session values out of the registry into the m_dsparg_* fields and enables timer2, and
 * timer2_Tick later passes those fields to Dispatcher, guarded by m_dispatcherrunning.
 */
namespace DbCapClient
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration;
    using System.Resources;
    using System.Runtime.Remoting;
    using System.Windows.Forms;
    using DbCapCommon;
    using DbLoginLib;
    using DbImageViewer;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinToolbars;
    using SyriRia;
    using QuaneRo;
    using COA.Globalization;
    using System.Globalization;

    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        /// <summary>
        /// Moves forward one cell in the line data grid, or asks for a new row when the selection
        /// is already at the grid's last cell. The test uses the selected column's display index,
        /// not m_selectedlinecolindex itself, and compares it with the column count of band 0.
        /// Example: with 3 rows and 5 columns, row index 2 and display index 4 call
        /// InsertLineRowRequested(true), while row 2 with display index 3 just tabs to the next
        /// cell.
        /// </summary>
        private void IncrementLineDataColumnSelection()
        {
            int dispindex = 0;

            // m_selectedlinecolindex must be a valid index into m_lineheaderkeys, or this lookup
            // fails before any move is made.
            dispindex = m_lineheaderkeys[m_selectedlinecolindex].ColDisplayIndex;

            if ((m_selectedlinerowindex == ultraGridLineData.Rows.Count - 1) && (dispindex == ultraGridLineData.DisplayLayout.Bands[0].Columns.Count - 1))
            {
                InsertLineRowRequested(true);
            }
            else
            {
                ultraGridLineData.PerformAction(UltraGridAction.NextCellByTab);
            }
        }

        /// <summary>
        /// Hands the move straight to the grid's PrevCellByTab action; unlike the forward move,
        /// nothing special happens at the first cell.
        /// </summary>
        private void DecrementLineDataColumnSelection()
        {

            ultraGridLineData.PerformAction(UltraGridAction.PrevCellByTab);
        }

        /// <summary>
        /// Moves the line selection up one row and reselects the cell in the same column; at row 0
        /// nothing changes and nothing is selected.
        /// </summary>
        private void DecrementLineDataRowSelection()
        {
            if (m_selectedlinerowindex > 0)
            {
                m_selectedlinerowindex--;
                SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false, false);
            }
        }

        /// <summary>
        /// Form-level shortcut handler. Each key is tested in its own if rather than an else chain,
        /// so a single event runs through every block in turn. Only Ctrl+Shift+S works without an
        /// open document; the other document shortcuts need m_remotedocument. Most shortcuts set
        /// SuppressKeyPress even when the action is refused by anchor mode or access level, so the
        /// keystroke never reaches the focused control as a character.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+S needs a remote client and moves to the next document, but not in
            // one-shot mode or while anchor mode is active.
            if ((m_remoteclient != null) && e.Shift && e.Control && (e.KeyCode == Keys.S))
            {
                if (m_oneshotmode == false)
                {
                    if (!AnchorModeActivated())
                    {
                        NextDocument();
                    }
                }

                e.SuppressKeyPress = true;
            }

            if (m_remotedocument == null)
            {
                // document not open, then shortkeys must be one shot specific
            }
            else
            {
                // Ctrl+Shift+L toggles line data selection, and Ctrl+Shift+T selects the current
                // tag row and redisplays; both are ignored in anchor mode.
                if (e.Shift && e.Control && (e.KeyCode == Keys.L))
                {
                    if (!AnchorModeActivated())
                    {
                        ToggleLineDataSelection(true);
                    }

                    e.SuppressKeyPress = true;
                }

                if (e.Shift && e.Control && (e.KeyCode == Keys.T))
                {
                    if (!AnchorModeActivated())
                    {
                        SelectTagCell(m_selectedrowindex, false, false);

                        DisplayConfigure(true);
                    }

                    e.SuppressKeyPress = true;
                }

                // F8 is suppressed only when the outer anchor-mode test passes, so while anchor
                // mode is active F8 goes on to the control. Check still needs the access level to
                // allow it.
                if ((e.KeyCode == Keys.F8) && (!AnchorModeActivated()))
                {
                    if ((CheckAllowedInAccessLevel()) && (!AnchorModeActivated()))
                    {
                        Check(true);
                    }

                    e.SuppressKeyPress = true;
                }

                // F10 is always suppressed while a document is open, whether or not Reprocess
                // actually runs.
                if (e.KeyCode == Keys.F10)
                {
                    if ((ReprocessEnabled()) && (!AnchorModeActivated()))
                    {
                        Reprocess();
                    }

                    e.SuppressKeyPress = true;
                }

                if (e.Shift && e.Control && (e.KeyCode == Keys.A))
                {
                    if ((AcceptAllowedInAccessLevel()) && (!AnchorModeActivated()))
                    {
                        Accept();
                    }

                    e.SuppressKeyPress = true;
                }

                // Ctrl+Shift+H does two jobs. With a server version of 107 or later and a rejected
                // document it reinstates; in every other case it puts the document on hold. Each
                // path checks its own access level.
                if (e.Shift && e.Control && (e.KeyCode == Keys.H))
                {
                    if (!AnchorModeActivated())
                    {
                        if ((m_serverversion >= 107) && (m_documentdata.Reject == true))
                        {
                            if (ReinstateAllowedInAccessLevel())
                            {
                                Reinstate();
                            }
                        }
                        else
                        {
                            if (OnHoldAllowedInAccessLevel())
                            {
                                OnHold();
                            }
                        }
                    }

                    e.SuppressKeyPress = true;
                }

                // Ctrl+Shift+D deletes the document only when the access level allows it and
                // anchor mode is off.
                if (e.Shift && e.Control && (e.KeyCode == Keys.D))
                {
                    if ((DeleteAllowedInAccessLevel()) && (!AnchorModeActivated()))
                    {
                        Delete();
                    }

                    e.SuppressKeyPress = true;
                }
            }

            // The context-menu (Apps) key is swallowed in anchor mode. Otherwise it opens a popup
            // for the active cell, trying the tag grid first and the line data grid only when no
            // tag cell is active. The key is suppressed only when the cell is not being edited, so
            // in edit mode it reaches the editor.
            if (e.KeyCode == Keys.Apps)
            {
                if (AnchorModeActivated())
                {
                    e.SuppressKeyPress = true;
                }
                else
                {
                    int left = 0;
                    int top = 0;
                    int width = 0;
                    int height = 0;

                    if (ultraGridTags.ActiveCell != null)
                    {
                        Console.WriteLine("tag popup");
                        if (ultraGridTags.ActiveCell != null)
                        {
                            if (ultraGridTags.ActiveCell.IsInEditMode == false)
                            {
                                // The popup opens at the cell's top-left corner from
                                // UltraCellDims. When the cell has no UI element, no popup opens
                                // but the key is still suppressed.
                                if (UltraCellDims(ultraGridTags.ActiveCell, ultraGridTags, ref left, ref top, ref width, ref height))
                                {
                                    ExecuteTagPopup(ultraGridTags.ActiveCell, left, top);
                                }

                                e.SuppressKeyPress = true;
                            }
                        }
                    }
                    else
                    {
                        if (ultraGridLineData.ActiveCell != null)
                        {
                            Console.WriteLine("line data popup");
                            if (ultraGridLineData.ActiveCell != null)
                            {
                                if (ultraGridLineData.ActiveCell.IsInEditMode == false)
                                {
                                    if (UltraCellDims(ultraGridLineData.ActiveCell, ultraGridLineData, ref left, ref top, ref width, ref height))
                                    {
                                        ExecuteLineDataPopup(ultraGridLineData.ActiveCell, left, top, false);
                                    }

                                    e.SuppressKeyPress = true;
                                }
                            }
                        }
                    }
                }
            }

            // Tab and Shift+Tab move through the tag grid when it has an active cell, otherwise
            // through the line data grid. Without an active cell in either grid, Tab is left to
            // normal focus handling.
            if (e.KeyCode == Keys.Tab)
            {
                if (ultraGridTags.ActiveCell != null)
                {
                    if (e.Shift)
                    {
                        DecrementTagSelection();
                    }
                    else
                    {
                        IncrementTagSelection();
                    }

                    e.SuppressKeyPress = true;
                }
                else
                {
                    if (ultraGridLineData.ActiveCell != null)
                    {
                        if (e.Shift)
                        {
                            DecrementLineDataColumnSelection();
                        }
                        else
                        {
                            IncrementLineDataColumnSelection();
                        }

                        e.SuppressKeyPress = true;
                    }
                }
            }

            // Up and Down move rows only while a cell is in edit mode. The line data grid is
            // checked first and also needs its dropdown to be closed; the tag grid branch is tried
            // only when the line data test fails.
            if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down))
            {
                if ((ultraGridLineData.ActiveCell != null) && (ultraGridLineData.ActiveCell.IsInEditMode == true) && (ultraGridLineData.ActiveCell.DroppedDown == false))
                {
                    if (ultraGridLineData.ActiveCell.Editor != null)
                    {
                        // In a combo editor a plain arrow returns at once and is not suppressed,
                        // so the combo gets it; Ctrl+Up or Ctrl+Down still moves the row.
                        if (ultraGridLineData.ActiveCell.Editor.EditorSharedObjectName == "EditorWithCombo")
                        {
                            if (e.Control == false)
                            {
                                return;
                            }
                        }
                    }

                    if (e.KeyCode == Keys.Up)
                    {
                        DecrementLineDataRowSelection();
                    }
                    else
                    {
                        IncrementLineDataRowSelection();
                    }

                    e.SuppressKeyPress = true;
                }
                else
                {
                    if (ultraGridTags.ActiveCell != null)
                    {
                        if (ultraGridTags.ActiveCell.IsInEditMode == true)
                        {
                            if (ultraGridTags.ActiveCell.Editor != null)
                            {
                                if (ultraGridTags.ActiveCell.Editor.EditorSharedObjectName == "EditorWithCombo")
                                {
                                    if (e.Control == false)
                                    {
                                        return;
                                    }
                                }
                            }

                            if (e.KeyCode == Keys.Up)
                            {
                                DecrementTagSelection();
                            }
                            else
                            {
                                IncrementTagSelection();
                            }

                            e.SuppressKeyPress = true;
                        }
                    }
                }
            }

            // Return while a line data cell is in edit mode goes to OnKeyLineDataReturnCheck, and
            // the keystroke itself is suppressed.
            if (e.KeyCode == Keys.Return)
            {
                if (ultraGridLineData.ActiveCell != null)
                {
                    if (ultraGridLineData.ActiveCell.IsInEditMode == true)
                    {
                        OnKeyLineDataReturnCheck();

                        e.SuppressKeyPress = true;
                    }
                }
            }
        }

        /// <summary>
        /// Decides what Return does in the line data grid. With no line item data it moves to the
        /// next cell. When the item's status is anything other than CheckRequired it runs
        /// CheckOnLineData. When the status is CheckRequired it moves on to the next cell; that
        /// move can add a row at the last cell (see IncrementLineDataColumnSelection).
        /// </summary>
        private void OnKeyLineDataReturnCheck()
        {
            LineItemData lid;

            lid = GetLineItemData();
            if (lid == null)
            {
                // not yet accepted
                IncrementLineDataColumnSelection();
                return;
            }

            if (lid.Status != UltraGridStatusEnum.CheckRequired)
            {
                CheckOnLineData();
            }
            else
            {
                IncrementLineDataColumnSelection();
            }
        }

        /// <summary>
        /// Finds where a cell sits, for placing a popup. The cell's rectangle inside its borders is
        /// in grid coordinates, so the grid's Location is added to move it into the coordinates of
        /// the grid's parent. Example: a cell at (40, 20) in a grid located at (10, 100) gives left
        /// 50 and top 120. Width and height are passed back unchanged.
        /// </summary>
        private bool UltraCellDims(UltraGridCell objcell, UltraGrid ultragrid, ref int left, ref int top, ref int width, ref int height)
        {
            CellUIElement cellelem = null;

            cellelem = (CellUIElement)objcell.GetUIElement(ultragrid.ActiveRowScrollRegion, ultragrid.ActiveColScrollRegion);
            // There is no UI element when the cell isn't displayed in the grid's active row and
            // column scroll regions; the method then returns false and leaves all four outputs as
            // they were.
            if (cellelem == null)
            {
                return false;
            }

            left = cellelem.RectInsideBorders.Location.X + ultragrid.Location.X;
            top = cellelem.RectInsideBorders.Location.Y + ultragrid.Location.Y;
            width = cellelem.RectInsideBorders.Width;
            height = cellelem.RectInsideBorders.Height;

            return true;
        }

        /// <summary>
        /// Runs before KeyPress for the same keystroke and records the modifier keys and which
        /// Ctrl+letter was pressed. Every letter flag is cleared first, so at most one is true per
        /// keystroke. Example: Ctrl+C leaves only m_linedatactrl_c set.
        /// </summary>
        private void ultraGridLineData_KeyDown(object sender, KeyEventArgs e)
        {
            m_linedatakeydown = true;
            m_linedatactrldown = e.Control;
            m_linedatashiftdown = e.Shift;
            m_linedataaltdown = e.Alt;

            m_linedatactrl_a = false;
            m_linedatactrl_b = false;
            m_linedatactrl_c = false;
            m_linedatactrl_d = false;
            m_linedatactrl_e = false;
            m_linedatactrl_f = false;
            m_linedatactrl_g = false;
            m_linedatactrl_h = false;
            m_linedatactrl_i = false;
            m_linedatactrl_j = false;
            m_linedatactrl_k = false;
            m_linedatactrl_l = false;
            m_linedatactrl_m = false;
            m_linedatactrl_n = false;
            m_linedatactrl_o = false;
            m_linedatactrl_p = false;
            m_linedatactrl_q = false;
            m_linedatactrl_r = false;
            m_linedatactrl_s = false;
            m_linedatactrl_t = false;
            m_linedatactrl_u = false;
            m_linedatactrl_v = false;
            m_linedatactrl_w = false;
            m_linedatactrl_x = false;
            m_linedatactrl_y = false;
            m_linedatactrl_z = false;

            // Only e.Control is tested, so Ctrl+Shift or Ctrl+Alt with a letter sets the same flag
            // as plain Ctrl.
            if (e.Control && (e.KeyCode == Keys.A))
            {
                m_linedatactrl_a = true;
            }

            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_linedatactrl_b = true;
            }

            if (e.Control && (e.KeyCode == Keys.C))
            {
                m_linedatactrl_c = true;
            }

            if (e.Control && (e.KeyCode == Keys.D))
            {
                m_linedatactrl_d = true;
            }

            if (e.Control && (e.KeyCode == Keys.E))
            {
                m_linedatactrl_e = true;
            }

            if (e.Control && (e.KeyCode == Keys.F))
            {
                m_linedatactrl_f = true;
            }

            if (e.Control && (e.KeyCode == Keys.G))
            {
                m_linedatactrl_g = true;
            }

            if (e.Control && (e.KeyCode == Keys.H))
            {
                m_linedatactrl_h = true;
            }

            if (e.Control && (e.KeyCode == Keys.I))
            {
                m_linedatactrl_i = true;
            }

            if (e.Control && (e.KeyCode == Keys.J))
            {
                m_linedatactrl_j = true;
            }

            if (e.Control && (e.KeyCode == Keys.K))
            {
                m_linedatactrl_k = true;
            }

            if (e.Control && (e.KeyCode == Keys.L))
            {
                m_linedatactrl_l = true;
            }

            if (e.Control && (e.KeyCode == Keys.M))
            {
                m_linedatactrl_m = true;
            }

            if (e.Control && (e.KeyCode == Keys.N))
            {
                m_linedatactrl_n = true;
            }

            if (e.Control && (e.KeyCode == Keys.O))
            {
                m_linedatactrl_o = true;
            }

            if (e.Control && (e.KeyCode == Keys.P))
            {
                m_linedatactrl_p = true;
            }

            if (e.Control && (e.KeyCode == Keys.Q))
            {
                m_linedatactrl_q = true;
            }

            if (e.Control && (e.KeyCode == Keys.R))
            {
                m_linedatactrl_r = true;
            }

            if (e.Control && (e.KeyCode == Keys.S))
            {
                m_linedatactrl_s = true;
            }

            if (e.Control && (e.KeyCode == Keys.T))
            {
                m_linedatactrl_t = true;
            }

            if (e.Control && (e.KeyCode == Keys.U))
            {
                m_linedatactrl_u = true;
            }

            if (e.Control && (e.KeyCode == Keys.V))
            {
                m_linedatactrl_v = true;
            }

            if (e.Control && (e.KeyCode == Keys.W))
            {
                m_linedatactrl_w = true;
            }

            if (e.Control && (e.KeyCode == Keys.X))
            {
                m_linedatactrl_x = true;
            }

            if (e.Control && (e.KeyCode == Keys.Y))
            {
                m_linedatactrl_y = true;
            }

            if (e.Control && (e.KeyCode == Keys.Z))
            {
                m_linedatactrl_z = true;
            }
        }

        /// <summary>
        /// Decides, from the flags set in KeyDown, whether a typed character is swallowed, left to
        /// the grid or routed through SelectLineDataCell. Order matters: a character with no
        /// KeyDown seen is ignored, Tab is left alone, and Ctrl+Z is swallowed before the edit-mode
        /// test, so it is blocked even while a cell is being edited.
        /// </summary>
        private void ultraGridLineData_KeyPress(object sender, KeyPressEventArgs e)
        {
            Console.WriteLine("ultraGridLineData_KeyPress");

            // m_linedatakeydown is false when no KeyDown in this grid came before this character,
            // for example after KeyUp has already run.
            if (m_linedatakeydown == false)
            {
                return;
            }

            if (e.KeyChar == (char)9)
            {
                // tab key
                return;
            }

            if (m_linedatactrl_z == true)
            {
                e.Handled = true;
                return;
            }

            // While the cell is being edited, its editor takes every character except the Ctrl+Z
            // blocked above.
            if (ultraGridLineData.ActiveCell != null)
            {
                if (ultraGridLineData.ActiveCell.IsInEditMode == true)
                {
                    return;
                }
            }

            if (ultraGridLineData.ActiveCell != null)
            {
                // When no cell is being edited, every Ctrl+letter except C, M, V, X and Z is
                // swallowed here; Ctrl+C, Ctrl+V, Ctrl+X and Ctrl+M go on to the checks below.
                if ((m_linedatactrl_a == true) || (m_linedatactrl_b == true) || (m_linedatactrl_d == true) || (m_linedatactrl_e == true) || (m_linedatactrl_f == true) || (m_linedatactrl_g == true) || (m_linedatactrl_h == true) || (m_linedatactrl_i == true) || (m_linedatactrl_j == true) || (m_linedatactrl_k == true) || (m_linedatactrl_l == true) || (m_linedatactrl_n == true) || (m_linedatactrl_o == true) || (m_linedatactrl_p == true) || (m_linedatactrl_q == true) || (m_linedatactrl_r == true) || (m_linedatactrl_s == true) || (m_linedatactrl_t == true) || (m_linedatactrl_u == true) || (m_linedatactrl_w == true) || (m_linedatactrl_y == true))
                {
                    e.Handled = true;
                    return;
                }

                // Ctrl+C runs before the data entry check, so it works even when data entry into
                // the cell is not allowed.
                if (m_linedatactrl_c == true)
                {
                    UltraCutIntoClipboard(ultraGridLineData);

                    e.Handled = true;
                    return;
                }

                // When data entry is not allowed, the remaining characters fall through with
                // Handled still false.
                if (DataEntryIntoCellAllowed() == true)
                {
                    // Ctrl+X puts the cell content on the clipboard, reopens the cell through
                    // SelectLineDataCell and, if it is then in edit mode, selects all its text and
                    // replaces it with an empty string.
                    if (m_linedatactrl_x == true)
                    {
                        UltraCutIntoClipboard(ultraGridLineData);

                        SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false);

                        if (ultraGridLineData.ActiveCell != null)
                        {
                            if (ultraGridLineData.ActiveCell.IsInEditMode == true)
                            {
                                ultraGridLineData.ActiveCell.SelectAll();
                                ultraGridLineData.ActiveCell.SelText = "";
                            }
                        }

                        e.Handled = true;
                        return;
                    }

                    // Return reselects the current cell but leaves Handled false, so the grid also
                    // receives the key.
                    if (e.KeyChar == (char)13)
                    {
                        // return key
                        SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false);

                        return;  // enable
                    }

                    // An ASCII letter is handed to SelectLineDataCell as a one-character string
                    // together with a true flag.
                    if (((e.KeyChar >= 'A') && (e.KeyChar <= 'Z')) || ((e.KeyChar >= 'a') && (e.KeyChar <= 'z')))
                    {
                        SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false, true, e.KeyChar.ToString());

                        return;  // enable
                    }

                    // Backspace or Ctrl+V reselects the cell. If the cell is then in edit mode,
                    // the character this key press carried is sent again through SendKeys, for the
                    // reason given below.
                    if ((e.KeyChar == (char)8) || (m_linedatactrl_v == true))
                    {
                        // backspace
                        SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false);

                        if (ultraGridLineData.ActiveCell != null)
                        {
                            if (ultraGridLineData.ActiveCell.IsInEditMode == true)
                            {
                                string s = e.KeyChar.ToString();

                                // we need this to force disp-letter to be erased, there is a delay in code somewhere
                                SendKeys.Send(s);
                            }
                        }

                        return;  // enable
                    }

                    if (e.KeyChar == (char)27)
                    {
                        // escape key must be disabled. otherwise port infragistics restores like ctrl-z
                        return;  // disabled
                    }

                    // Every other character, such as digits or punctuation, takes the same
                    // SelectLineDataCell call as a letter.
                    SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false, true, e.KeyChar.ToString());
                }
            }

            return;
        }

        /// <summary>
        /// After KeyUp, KeyPress ignores characters until the next KeyDown in this grid.
        /// </summary>
        private void ultraGridLineData_KeyUp(object sender, KeyEventArgs e)
        {
            m_linedatakeydown = false;
        }

        private void toolStripContainerMain_TopToolStripPanel_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Places the document action toolbar 10 pixels to the right of the image display toolbar
        /// and at the same top. The visibility passed in is applied first but then replaced by the
        /// saved "showactiontoolbar" setting: "1" shows the toolbar and any other value, including
        /// the default "0", hides it. The menu checkmark is kept in step, and the panels are then
        /// laid out again.
        /// </summary>
        private void SetDocumentActionToolbar(bool bvisible)
        {
            string ssetting;

            // The menu strip is docked at the top before the toolbar positions are set.
            menuStrip1.Dock = DockStyle.Top;
            menuStrip1.Top = 0;

            tlbDocumentAction.Left = tlbImageDisplay.Left + tlbImageDisplay.Width + 10;
            tlbDocumentAction.Top = tlbImageDisplay.Top;
            tlbDocumentAction.Visible = bvisible;

            ssetting = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "showactiontoolbar", "0");
            if (ssetting == "1")
            {
                tlbDocumentAction.Visible = true;
                this.mnuShowDocumentActionToolbar.Checked = true;
            }
            else
            {
                tlbDocumentAction.Visible = false;
                this.mnuShowDocumentActionToolbar.Checked = false;
            }
            ShowToolStripRows();
        }

        /// <summary>
        /// Mono keeps a tool strip panel one row high, a strip as wide as the buttons it showed first
        /// and the rows of its first layout in tab order. Each strip takes the width of its buttons;
        /// where a strip's row comes before the row of one ahead of it, the strips are joined again in
        /// the panel's order, each keeping its layout style; laid out again from no height, each panel
        /// keeps the height of all its rows.
        /// </summary>
        private void ShowToolStripRows()
        {
            // The same layout repair is applied to the top and bottom panels of the main container
            // and the top panel of the status container.
            foreach (ToolStripPanel panel in new ToolStripPanel[] { toolStripContainerMain.TopToolStripPanel, toolStripContainerMain.BottomToolStripPanel, toolStripContainerStatus.TopToolStripPanel })
            {
                int lastrow = 0;
                bool rejoin = false;
                foreach (Control strip in panel.Controls)
                {
                    // A strip's row is the index of the first panel row whose Controls contain it,
                    // or -1 if none do. Rejoining is needed when any strip, taken in Controls
                    // order, sits in an earlier row than the strip before it. Example: Controls A
                    // then B, with B in row 0 and A in row 1, gives rows 1 then 0, and 0 < 1 sets
                    // rejoin.
                    int row = Array.FindIndex(panel.Rows, r => Array.IndexOf(r.Controls, strip) >= 0);
                    rejoin |= row < lastrow;
                    lastrow = row;
                }
                // Goes through a copy of the collection because removing and adding a strip
                // changes panel.Controls while the loop is running. Every control in these panels
                // must be a ToolStrip, or the cast fails.
                foreach (ToolStrip strip in new ArrayList(panel.Controls))
                {
                    // Stretching strips keep the width the panel gives them; the others shrink or
                    // grow to fit their items.
                    if (!strip.Stretch)
                    {
                        strip.Width = strip.PreferredSize.Width;
                    }
                    if (rejoin)
                    {
                        ToolStripLayoutStyle style = strip.LayoutStyle;
                        // Each Remove and Add moves the strip to the end of Controls, so after the
                        // loop the strips have been added back in their original order.
                        panel.Controls.Remove(strip);
                        panel.Controls.Add(strip);
                        strip.LayoutStyle = style;
                    }
                }
                // Clearing the minimum size and the height lets PerformLayout grow the panel to
                // just what its rows need; that height then becomes the minimum. Example: two
                // 25-pixel rows give Height 50 and MinimumSize (0, 50).
                panel.MinimumSize = System.Drawing.Size.Empty;
                panel.Height = 0;
                panel.PerformLayout();
                panel.MinimumSize = new System.Drawing.Size(0, panel.Height);
            }
        }

        /// <summary>
        /// Flips the checkmark, shows or hides the toolbar to match, lays the panels out again and
        /// saves "1" or "0" under the same key and name that SetDocumentActionToolbar reads. That
        /// way the choice is used the next time the toolbar is set up.
        /// </summary>
        private void mnuShowDocumentActionToolbar_Click(object sender, EventArgs e)
        {
            this.mnuShowDocumentActionToolbar.Checked = !this.mnuShowDocumentActionToolbar.Checked;

            tlbDocumentAction.Visible = this.mnuShowDocumentActionToolbar.Checked;
            ShowToolStripRows();

            if (this.mnuShowDocumentActionToolbar.Checked == true)
            {
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "showactiontoolbar", "1");
            }
            else
            {
                RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "showactiontoolbar", "0");
            }
        }

        /// <summary>
        /// Switches one operation mode between PSEUDO_BOUNDING and PSEUDO_CAPTION; any value other
        /// than PSEUDO_BOUNDING becomes PSEUDO_BOUNDING. Which field changes depends on context:
        /// m_operationfiltermode in document filter mode, otherwise m_operationlinemode when the
        /// line data grid was clicked last, otherwise m_operationmode. DisplayConfigure then
        /// redisplays the form.
        /// </summary>
        private void ToggleAnchorMode()
        {
            if (m_documentfiltermode == true)
            {
                if (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING)
                {
                    m_operationfiltermode = OperationModeEnum.PSEUDO_CAPTION;
                }
                else
                {
                    m_operationfiltermode = OperationModeEnum.PSEUDO_BOUNDING;
                }
            }
            else
            {
                if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
                {
                    if (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING)
                    {
                        m_operationlinemode = OperationModeEnum.PSEUDO_CAPTION;
                    }
                    else
                    {
                        m_operationlinemode = OperationModeEnum.PSEUDO_BOUNDING;
                    }
                }
                else
                {
                    if (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING)
                    {
                        m_operationmode = OperationModeEnum.PSEUDO_CAPTION;
                    }
                    else
                    {
                        m_operationmode = OperationModeEnum.PSEUDO_BOUNDING;
                    }
                }
            }

            DisplayConfigure(true);
        }

        private void tbbtnAnchorText_Click(object sender, EventArgs e)
        {
            ToggleAnchorMode();
        }

        private void tbtxtPseudoData_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Turns off both change-password menu items for the two local login types and turns them
        /// on for every other login type.
        /// </summary>
        protected void EnableChangePassword()
        {
            // passwords are only relevant to logback in for local machine authenticate
            if ((m_dblilogon.DefaultLoginType == DbLoginLib.Session.LoginTypes.MANUAL_INTERVENTION_LOCAL) || (m_dblilogon.DefaultLoginType == DbLoginLib.Session.LoginTypes.STARTUP_LOCAL))
            {
                mnuChangePassword.Enabled = false;
                tbmnuChangePassword.Enabled = false;
            }
            else
            {
                mnuChangePassword.Enabled = true;
                tbmnuChangePassword.Enabled = true;
            }
        }

        private void tbmnuCurrentStatus_Click(object sender, EventArgs e)
        {
            CurrentStatus();
        }

        /// <summary>
        /// Shows the status dialog, which needs DbLogin version 2 or later. The shared m_hasParam
        /// table is replaced with a new one holding the user, the current and default environment,
        /// and the current and default language. Any exception thrown while the dialog runs is
        /// shown as an alert instead of being passed on.
        /// </summary>
        private void CurrentStatus()
        {
            if (m_dbliversion < 2)
            {
                MessageBox.Show("Not supported");
                return;
            }

            // username
            // curenv
            // defaultenv
            // curlanguage
            // defaultlanguage
            m_hasParam = new Hashtable();
            m_hasParam.Add("UserName", m_dblilogon.GetUserName());
            m_hasParam.Add("CurEnvName", m_runningEvn);
            m_hasParam.Add("DefaultEnvName", m_dblilogon.GetCurDefaultEnv());
            m_hasParam.Add("CurrLanguage", m_runningLanguage);
            m_hasParam.Add("DefaultLanguage", m_dblilogon.GetCurLanguage(m_runningEvn));
            
            frmCurrentStatus form1 = new frmCurrentStatus(m_hasParam);
            try
            {
                form1.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ErrorAlert("Current Status", "run time error accessing status " + ex.ToString());
            }
        }

        private void tbbtnUserConfig_ButtonClick(object sender, EventArgs e)
        {
            tbbtnUserConfig.ShowDropDown();
        }

        /// <summary>
        /// Opens the language dialog with a new m_hasParam table. The dialog needs DbLogin version
        /// 2 or later and a "LanguageList" app setting; if the setting is missing, the dialog is
        /// not shown. ChangeLanguage is attached to the dialog's changeLanguage event before
        /// ShowDialog, so it can be called while the dialog is open.
        /// </summary>
        private void ChangeLanguageRequest()
        {
            string docname = "";
            string mylanguageList;

            if (m_dbliversion < 2)
            {
                ErrorAlert("Change Password", "Command is not supported, need to update DbLogin server");
                return;
            }

            mylanguageList = System.Configuration.ConfigurationManager.AppSettings["LanguageList"];
            if (mylanguageList == null)
            {
                ErrorAlert("Change Password", "Unable to perform operation, no languages could not be found in application config, contact administrator");
                return;
            }

            // username
            // curenv
            // curlanguage
            // defaultlanguage
            // languagelist
            m_hasParam = new Hashtable();
            m_hasParam.Add("UserName", m_username);
            m_hasParam.Add("EnvName", m_runningEvn);
            m_hasParam.Add("CurrLanguage", m_runningLanguage);
            m_hasParam.Add("DefaultLanguage", m_dblilogon.GetCurLanguage(m_runningEvn));
            m_hasParam.Add("LanguageList", ConfigurationManager.AppSettings["LanguageList"]);

            frmChangeLanguage form1 = new frmChangeLanguage(m_hasParam);

            form1.changeLanguage += new DbLoginLib.Util.ChangeLanguage(ChangeLanguage);
            form1.ShowDialog(this);

            // After the dialog closes, an open document's grids are rebuilt and the tag grid is
            // refreshed for the new language. The document name returned through ref is not used.
            if (m_remotedocument != null)
            {
                // change language to see if the change language caused any changes to displaying tags
                RebuildGrids(this.mnuShowHidden.Checked, ref docname);

                // force refresh because the language change would not have had an effect if tag uuid's were the same
                RefreshUltraGridTagsForLanguageChange();
            }
        }

        /// <summary>
        /// Applies the culture to both the UI and message factories and updates the window caption
        /// on every call, even when the language is unchanged; only the stored m_runningLanguage is
        /// skipped then. A name that is not a known culture makes the CultureInfo constructor throw
        /// before anything is applied.
        /// </summary>
        protected void ChangeLanguage(String LanguageName)
        {
            UIFactory.Instance.ApplyCulture(new CultureInfo(LanguageName));
            MessageFactory.Instance.ApplyCulture(new CultureInfo(LanguageName));

            // change caption
            SetWindowsCaption();

            if (LanguageName == m_runningLanguage)
            {
                return;
            }

            m_runningLanguage = LanguageName;
        }

        private void tbmnuChangeLanguage_Click(object sender, EventArgs e)
        {
            ChangeLanguageRequest();
        }

        private void mnuChangeLanguage_Click(object sender, EventArgs e)
        {
            ChangeLanguageRequest();
        }

        /// <summary>
        /// Opens the password dialog with a new m_hasParam table holding only the user name and
        /// current language; it needs DbLogin version 2 or later.
        /// </summary>
        private void ChangePassword()
        {
            if (m_dbliversion < 2)
            {
                MessageBox.Show("Not supported");
                return;
            }

            // username
            // curlanguage
            m_hasParam = new Hashtable();
            m_hasParam.Add("UserName", m_username);
            m_hasParam.Add("CurrLanguage", m_runningLanguage);
            frmChangePassword form1 = new frmChangePassword(m_hasParam);

            form1.ShowDialog(this);
        }

        private void mnuChangePassword_Click(object sender, EventArgs e)
        {
            ChangePassword();
        }

        private void tbmnuChangePassword_Click(object sender, EventArgs e)
        {
            ChangePassword();
        }

        private void mnuChangeEnvironment_Click(object sender, EventArgs e)
        {
            ChangeEnvironmentRequest();
        }

        private void tbmnuChangeUser_Click(object sender, EventArgs e)
        {
            ChangeUser();
        }

        /// <summary>
        /// Saves the current DbLogin user name, runs the log-back-on flow and updates the password
        /// menu items. A different user name afterwards means another account signed in. In that
        /// case the DbLogin version, the environment (taken from the startup environment and
        /// overwriting what LogbackInSelection set), the language and the caption are all
        /// refreshed.
        /// </summary>
        private void ChangeUser()
        {
            string username;

            if (m_dbliversion < 2)
            {
                MessageBox.Show("Not supported");
                return;
            }

            username = m_dblilogon.GetUserName();

            LogbackInSelection();

            EnableChangePassword();

            // see if new user is different than current user
            if (username != m_dblilogon.GetUserName())
            {
                // dblogin has stored new user account
                m_dbliversion = m_dblilogon.Version;
                m_runningEvn = m_dblilogon.GetStartupEnvironment();
                this.sblblCurEnv.Text = m_runningEvn;
                ChangeLanguage(m_dblilogon.GetCurLanguage(m_runningEvn));
                // change caption
                SetWindowsCaption();
            }
        }

        /// <summary>
        /// Runs a manual-intervention logon and acts on its return code. 0 shows the result
        /// message; 1 means the user was already valid and nothing changes; -1 shows any message
        /// and closes the form. Any other value means a fresh logon: user, environment and language
        /// are reloaded, permissions and state choices are reset, and the capture server is
        /// reconnected. Exceptions are shown as an alert.
        /// </summary>
        protected void LogbackInSelection()
        {
            bool bsuccess = false;
            String resultmessage = "";
            int tries = 0;
            int verifymaxtries = 0;
            int ret = 0;

            try
            {
                // obtain server info from server registry settings
                RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerName", "localhost");
                RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\Software\\ElviRa\\DbLogin", "ServerPort", "32000");

                WaitCursorEnabled(true);

                // set language after acquiring a-priori
                m_dblilogon.CurrLanguage = m_runningLanguage;
                ret = m_dblilogon.DbLIManualInterventionLogon(m_username, null, ref tries, ref verifymaxtries, ref resultmessage);
                if (ret == 0)
                {
                    ErrorAlert("DbLogin Authenticate", resultmessage);
                }
                else
                {
                    if (ret == 1)
                    {
                        // user already known to dblogin as valid user
                    }
                    else
                    {
                        if (ret == -1)
                        {
                            // force down the application
                            if (resultmessage != "")
                            {
                                ErrorAlert("DbLogin Authenticate", resultmessage);
                            }

                            Close();
                        }
                        else
                        {
                            // user successfully logged back on

                            m_username = m_dblilogon.GetUserName();
                            m_runningEvn = m_dblilogon.GetCurEvn();
                            this.sblblCurEnv.Text = m_runningEvn;
                            m_runningLanguage = m_dblilogon.GetCurLanguage(m_runningEvn);

                            // set access permissions after logging back in as a new user 
                            m_permissions = 0;
                            m_dbcstatechanged = true;
                            m_specifieddbcstate = "";
                            m_specifiedcmddbcstate = "";
                            // configure permissable states after logging in as new user
                            DbLIGetSettings();

                            string lservername = "";
                            int lserverport = 0;

                            // dblogin is disconnected so find out the real one
                            lservername = DbLoginIf.FindServer(m_runningEvn, APPLICATION_NAME, "capclient", ref lserverport);
                            if (string.IsNullOrEmpty(lservername) == false)
                            {
                                // dblogin is disconnected so save the real one
                                m_server = lservername;
                                m_port = lserverport;
                            }

                            bsuccess = ServerReconnectNextDocument(m_server, m_port.ToString());
                            // m_dbcstatechanged is cleared only after a successful reconnect; if
                            // the reconnect fails it stays true. In one-shot mode the states menu
                            // is rebuilt with false.
                            if (bsuccess == true)
                            {
                                if (m_oneshotmode == true)
                                {
                                    // one shot is only capable of executing 1 state
                                    SetDbcStatesMenu(false);
                                }

                                m_dbcstatechanged = false;
                            }
                        }
                    }
                }

                WaitCursorEnabled(false);
            }
            catch (Exception ex)
            {
                ErrorAlert("DbLogin Authenticate", ex.ToString());
            }
        }

        private void mnuChangeUser_Click(object sender, EventArgs e)
        {
            ChangeUser();
        }

        private void mnuPrint_Click(object sender, EventArgs e)
        {
            PrintAll();
        }

        private void tbbtnPrint_Click(object sender, EventArgs e)
        {
            PrintAll();
        }

        private void mnuNtyAbout_Click(object sender, EventArgs e)
        {
            HelpAbout();
        }

        private void mnuNtyExit_Click(object sender, EventArgs e)
        {
            ExitApplication();
        }

        /// <summary>
        /// m_systemshutdown is set before Close, so it is already true while the form closes. In
        /// single-instance mode this session's registry subtree is deleted afterwards.
        /// </summary>
        private void ExitApplication()
        {
            m_systemshutdown = true;
            Close();

            if (SessionHandler.UseSingleInstance(string.IsNullOrEmpty(m_cmd_arg_sid) == false, m_oneshotmode) == true)
            {
                RegEdit.DeleteCurrentUserSubKeyTree(SessionHandler.Reg_Instanceroot + SessionHandler.GetSessionRegistryAlias());
            }
        }

        /// <summary>
        /// Shows the form and activates it when it is hidden, then brings it back to normal size
        /// when it is minimized; both steps can run on one call.
        /// </summary>
        private void RestoreWindow()
        {
            // Restore us if minimized or hidden.
            if (this.Visible == false)
            {
                this.Activate();
                this.Visible = true;
            }

            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            HelpAbout();
        }

        /// <summary>
        /// Once the window handle exists, single-instance mode stores it as a decimal string under
        /// this session's registry key, the value a sender needs to post the WM_APP message that
        /// WndProc handles.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (SessionHandler.UseSingleInstance(string.IsNullOrEmpty(m_cmd_arg_sid) == false, m_oneshotmode) == true)
            {
                RegEdit.SaveSetting(SessionHandler.Reg_HKCU_InstanceRoot + SessionHandler.GetSessionRegistryAlias(), "winhandle", this.Handle.ToString());
            }
        }

        /// <summary>
        /// A WM_APP message counts as a launch request only when its wParam, as text, equals
        /// m_wmmsg. Its lParam names a registry subkey holding the session values. Those are read,
        /// the subkey is deleted, the window is restored and the values are stored for timer2_Tick.
        /// The work is left to the timer, not done inside message handling. Every message, this one
        /// included, still goes on to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            string wparam;
            string lparam;

            if (m.Msg == (int)SessionHandler.WindowsMessages.WM_APP)
            {
                //CopyData msg

                wparam = m.WParam.ToString();
                lparam = m.LParam.ToString();
                string server = "";
                string port = "";
                string username = "";
                string password = "";
                string sid = "";
                string env = "";
                string profile = "";
                string DbcState = "";
                string docid = "";
                string parentname = "";

                if (wparam == m_wmmsg.ToString())
                {
                    // Example: an lParam of 1234 reads the session stored under subkey 1234 and
                    // then deletes that same subkey below.
                    SessionHandler.GetSessionFromRegistry(lparam, ref server, ref port, ref username, ref password, ref sid, ref env, ref profile, ref DbcState, ref docid, ref parentname);

                    // cleanup the cross process registry session communication
                    RegEdit.DeleteCurrentUserKey(SessionHandler.Reg_Instanceroot + SessionHandler.GetSessionRegistryAlias() + "\\" + lparam);

                    // Restore us if minimized or not visible
                    try
                    {
                        RestoreWindow();
                        Activate();
                    }
                    catch
                    {
                    }

                    // launch is from the dispatcher process desktop hotkeytrap appapi
                    m_dsparg_servername = server;
                    m_dsparg_serverport = port;
                    m_dsparg_username = username;
                    m_dsparg_password = password;
                    m_dsparg_sid = sid;
                    m_dsparg_envname = env;
                    m_dsparg_profilename = profile;
                    m_dsparg_dbcstate = DbcState;
                    m_dsparg_docid = docid;
                    m_dsparg_parentname = parentname;

                    // The session id also replaces m_cmd_arg_sid, which the single-instance checks
                    // in ExitApplication and OnHandleCreated test for being empty.
                    m_cmd_arg_sid = sid;

                    Globals.LogClientDebugMessage("Message received wval=" + wparam + " lval=" + lparam);
                    timer2.Enabled = true;
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Runs one launch request per enable: the timer turns itself off first. It returns without
        /// running Dispatcher, and without turning the timer back on, when the application has not
        /// finished loading or a dispatch is already running.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // disable 1sec test being received because a new one is being processed
            //    1.  process initiated by dispatcher through registry session communication channel, copydata wndprv message
            //    2.  process initiated by a different internal client, opendoc cmdline arg, one shot hotkey, programidx, etc
            timer2.Enabled = false;

            if (m_apploaded == false)
            {
                return;
            }

            if (m_dispatcherrunning == true)
            {
                return;
            }

            Globals.LogClientIds();
            // The password is written to the log as asterisks; every other launch value is logged
            // as received.
            Globals.LogClientDebugMessage("Dispatcher args servername=" + m_dsparg_servername + " serverport=" + m_dsparg_serverport + " username=" + m_dsparg_username + " password=***" + " sid=" + m_dsparg_sid + " env=" + m_dsparg_envname + " profile=" + m_dsparg_profilename + " docid=" + m_dsparg_docid + " dbcstate=" + m_dsparg_dbcstate + " parentname=" + m_dsparg_parentname);

            // m_dispatcherrunning is true only while Dispatcher runs, so a tick that comes in
            // during that time, such as one enabled by a new WM_APP message, returns at the check
            // above.
            m_dispatcherrunning = true;

            Dispatcher(m_dsparg_servername,
                       m_dsparg_serverport,
                       m_dsparg_username,
                       m_dsparg_password,
                       m_dsparg_sid,
                       m_dsparg_envname,
                       m_dsparg_profilename,
                       m_dsparg_dbcstate,
                       m_dsparg_docid,
                       m_dsparg_parentname);

            m_dispatcherrunning = false;

            Globals.LogClientDebugMessage("Dispatcher complete");

            // being a control of a form may have removed our own ability to get a foreground windows
            // therefore do enables and disables to artificially get focus to another window
            try
            {
                // Setting TopMost on and then off around Activate and Focus brings the form to the
                // front; any failure while doing so is ignored.
                TopMost = true;
                Activate();
                Focus();
                TopMost = false;
            }
            catch
            {
            }
        }

    }
}
