/*
 * Runs a modal properties dialog with two tabs: general capture options (which pages to OCR,
 * duplex flattening, line items) and line-level settings (how table rows are grouped into entities
 * and which rules copy values between columns). The caller sets the public properties, shows the
 * form, and then reads the same properties back when OKClicked is true. frmProperties_Shown copies
 * the incoming values into the controls through SetMainProperties and SetLineProperties.
 * cmdOK_Click validates the controls and writes them back into the fields through
 * UpdateMainSettings, UpdateLineSettings and UpdateLineDataRules. Line-header names and display
 * names, and row-option names and display names, are kept as pairs of parallel lists matched by
 * index.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

using DbCapCommon;
using COA.Globalization;

namespace DbCapClient
{
    public partial class frmProperties :BaseForm
    {
        /// <summary>
        /// Bit values for ConfigMode: bit 1 keeps the General tab and bit 2 keeps the Line Level
        /// tab, so 3 keeps both.
        /// </summary>
        public enum ConfigModeEnum
        {
            System = 1,
            LineLevel
        }
        /// <summary>
        /// Defaults to 1 | 2 = 3, so both tabs are shown unless the caller narrows it before the
        /// form is shown.
        /// </summary>
        private Int32 m_configmode = (Int32)ConfigModeEnum.System | (Int32)ConfigModeEnum.LineLevel;
        /// <summary>
        /// Pitch thresholds are stored as text; an empty, non-numeric or "0" value appears as the
        /// Off entry in its combo.
        /// </summary>
        private String m_subrowspacemax = "";
        private String m_entityspacemax = "";

        /// <summary>
        /// Localized combo entries: the Off entry for the pitch combos, a value that is not
        /// expected to match any header (which forces the placeholder), and the placeholder at
        /// index 0 of the header combos.
        /// </summary>
        private String m_switchedoff = MessageFactory.GetString("Combo_Off", "--Off--");
        private String m_notusedvalue = MessageFactory.GetString("Combo_NotUsed", "-- Not Used --");
        private String m_selectitemvalue = MessageFactory.GetString("Combo_SelectItem", "--- Select item ---");

        /// <summary>
        /// Header and footer detection conditions; a single condition whose operation is "NOT
        /// EMPTY" is shown as the simple single-column choice.
        /// </summary>
        List<Condition> m_headerconditions = new List<Condition>();
        List<Condition> m_footerconditions = new List<Condition>();
        /// <summary>
        /// Internal line-column names and their display names; callers must supply both lists in
        /// the same order, because a position found in one list is used to index the other.
        /// </summary>
        List<String> m_linehdrnames = new List<String>();
        List<String> m_linehdrdisplaynames = new List<String>();
        List<LineDataRule> m_linedatarules = new List<LineDataRule>();

        /// <summary>
        /// Internal row-option keys and their localized labels, filled by the constructor in
        /// matching order so that one index serves both lists.
        /// </summary>
        List<String> m_proprownames = new List<String>();
        List<String> m_proprowdisplaynames = new List<String>();

        /// <summary>
        /// Bit flags combined into m_rowpartitionmode. For example, a header condition, a footer
        /// condition, multi-line mode and details in footer give 1 + 2 + 8 + 16 = 27.
        /// </summary>
        int HDR_CLAUSE = 1;
        int FTR_CLAUSE = 2;
        int MULTI_LINE = 8;
        int MAIN_DETAILS_IN_FTR = 16;
        /// <summary>
        /// Sets up the rules grid after the designer code runs, replacing some designer settings
        /// such as row selectors and header-click behaviour. It then builds the three-column table
        /// and fills the row-option lists, which must happen before any rule rows are shown.
        /// </summary>
        public frmProperties()
        {
            InitializeComponent();
            // Register this form as localizable
            COA.Globalization.UIFactory.Instance.AddForm(this);
            ultraLineDataRules.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraLineDataRules.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            ultraLineDataRules.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.All;
            ultraLineDataRules.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            ultraLineDataRules.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            ultraLineDataRules.DisplayLayout.GroupByBox.Hidden = true;
            ultraLineDataRules.DisplayLayout.EmptyRowSettings.ShowEmptyRows = false;
            LoadRulesColumnsUltra();
            LoadRowProgatateRowsNames();
            LoadRowProgatateRowsDisplayNames();
        }
        public Int32 ConfigMode
        {
            get { return m_configmode; }
            set { m_configmode = value; }
        }
        /// <summary>
        /// Write-only. It must be set to true before the form is shown, because SetMainProperties
        /// hides the Line items box and removes the Line Level tab while it stays false.
        /// </summary>
        public bool LineLevelEnabled
        {
            set { m_linelevelenabled = value; }
        }
        public Int32 OCRAllPages
        {
            get { return m_ocrallpages; }

            set { m_ocrallpages = value; }
        }

        public Int32 FlattenDuplex
        {
            get { return m_flattenduplex; }

            set { m_flattenduplex = value; }
        }
        public Int32 LineLevel
        {
            get { return m_linelevel; }

            set { m_linelevel = value; }
        }
        public List<LineDataRule> LineDataRules
        {
            get { return m_linedatarules; }
            set { m_linedatarules = value; }
        }

        /// <summary>
        /// Set only in cmdOK_Click; the caller checks it after the dialog closes to tell OK apart
        /// from Cancel.
        /// </summary>
        public bool OKClicked
        {
            get { return m_okclicked; }
            set { m_okclicked = value; }
        }
        /// <summary>
        /// Bit mask made of HDR_CLAUSE, FTR_CLAUSE, MULTI_LINE and MAIN_DETAILS_IN_FTR; it is read
        /// in SetLineProperties and rebuilt from zero in UpdateLineSettings.
        /// </summary>
        public Int32 RowPartitionMode
        {
            get { return m_rowpartitionmode; }
            set { m_rowpartitionmode = value; }
        }
        public Int32 DiscardFooter
        {
            get { return m_discardfooter; }
            set { m_discardfooter = value; }
        }
        public Int32 DiscardHeader
        {
            get { return m_discardheader; }
            set { m_discardheader = value; }
        }

        public String SubRowSpaceMax
        {
            get { return m_subrowspacemax; }
            set { m_subrowspacemax = value; }
        }
        public String EntitySpaceMax
        {
            get { return m_entityspacemax; }
            set { m_entityspacemax = value; }
        }
        public List<String> LineHdrDisplayNames
        {
            get { return m_linehdrdisplaynames; }
            set { m_linehdrdisplaynames = value; }
        }
        public List<String> LineHdrNames
        {
            get { return m_linehdrnames; }
            set { m_linehdrnames = value; }
        }
        public List<Condition> HeaderConditions
        {
            get { return m_headerconditions; }
            set { m_headerconditions = value; }
        }
        public List<Condition> FooterConditions
        {
            get { return m_footerconditions; }
            set { m_footerconditions = value; }
        }
        /// <summary>
        /// Appends a default rule that copies from the first line column to the first line column
        /// for the FIRST rows option. The user then picks the real values from the cell drop-downs.
        /// </summary>
        private void AddLineDataRule()
        {
            String strcolfrom;
            String strcolto;
            String strrows;
            Int32 rowidx;

            // The new grid row's index equals the current row count, which is the index
            // TryAddRowUltra expects for the row it adds.
            rowidx = ultraLineDataRules.Rows.Count;
            if (m_linehdrnames.Count == 0) 
            {
                System.Windows.Forms.MessageBox.Show("Unexepcted error, no line level columns configured, contact administrator",
                    "Line Level Confiuration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            strcolfrom = m_linehdrnames[0];
            strcolto = m_linehdrnames[0];
            strrows = m_proprownames[0];
            DataTable dtx = (DataTable)(ultraLineDataRules.DataSource);
            TryAddRowUltra(rowidx.ToString(), rowidx, strcolfrom, strcolto, strrows, ref dtx);
            if (ultraLineDataRules.Rows.Count > 0)
            {
                SelectCell(ultraLineDataRules.Rows.Count - 1, 0);
            }
            btnDeleteRule.Enabled = (ultraLineDataRules.Rows.Count > 0);
        }
        /// <summary>
        /// Deletes the row holding the active cell without a confirmation prompt, then moves the
        /// selection to the row that took its place. If the last row was deleted, the selection
        /// moves to the row before it.
        /// </summary>
        private void DeleteLineDataRule()
        {
            Int32 rowidx;

            if (ultraLineDataRules.ActiveCell == null) return;
            if (ultraLineDataRules.ActiveCell.Row == null) return;
            rowidx = ultraLineDataRules.ActiveCell.Row.Index ;
            if (rowidx < 0 || rowidx >= ultraLineDataRules.Rows.Count) 
                return;
                // in the case of ultra there is no confirmation of delete
            ultraLineDataRules.ActiveRow.Delete(false);
            if (ultraLineDataRules.Rows.Count == 0) return;
            // For example, with three rows and index 2 deleted, two rows remain, so rowidx becomes
            // 1.
            if (rowidx >= ultraLineDataRules.Rows.Count)
                rowidx--;
            SelectCell(rowidx, 0);
            btnDeleteRule.Enabled = (ultraLineDataRules.Rows.Count > 0);
        }
        /// <summary>
        /// Focuses the grid, makes the given cell active and the only selected cell, and scrolls
        /// its column into view. It returns false instead of throwing when the row or column index
        /// is out of range or any grid call fails.
        /// </summary>
        private bool SelectCell(int rowidx, int colidx)
        {
            try
            {
                ultraLineDataRules.Focus();

                 UltraGridRow row = ultraLineDataRules.Rows[rowidx];
                 ultraLineDataRules.ActiveRow = row;
                 ultraLineDataRules.ActiveCell = row.Cells[colidx];
                 //select the new cell
                 ultraLineDataRules.Selected.Cells.Clear();
                 ultraLineDataRules.Selected.Cells.Add(ultraLineDataRules.ActiveCell);
                 //scroll the column into view
                ultraLineDataRules.ActiveColScrollRegion.ScrollColIntoView(ultraLineDataRules.DisplayLayout.Bands[0].Columns[colidx], false);
                return true;
            }
            catch 
            {
                return false;
            }
        }
        /// <summary>
        /// Fills the grid from m_linedatarules. rowidx goes up only when a rule is added, so it
        /// always matches the index of the next grid row; rules naming an unknown column or row
        /// option are left out.
        /// </summary>
        private void DisplayLineDataRules()
        {
            Int32 rowidx;
            rowidx = 0;
            DataTable dtx = (DataTable)(ultraLineDataRules.DataSource);
            foreach (LineDataRule objlrtrule in m_linedatarules)
            {
                if (TryAddRowUltra(rowidx.ToString(), rowidx, objlrtrule.PropagateFrom, objlrtrule.PropagateTo, objlrtrule.PropagateRows, ref dtx))
                    rowidx++;
            }
            if (ultraLineDataRules.Rows.Count > 0)
            {
                SelectCell(ultraLineDataRules.Rows.Count - 1, 0);
            }
            btnDeleteRule.Enabled = (ultraLineDataRules.Rows.Count > 0);
        }
        /// <summary>
        /// Rebuilds m_linedatarules from the grid. It clears the same list object that the
        /// LineDataRules property handed in, so the caller's reference sees the new contents.
        /// </summary>
        private void UpdateLineDataRules()
        {
            int toidx = 0;
            int fromidx = 0;
            int rowpropagateas = 0;
            int rowidx = 0;

            String strdisplayname;
            LineDataRule objlrtrule;

            m_linedatarules.Clear();

            for (rowidx = 0; rowidx < ultraLineDataRules.Rows.Count; rowidx++)
            {
                // Cells hold display names; each one is matched back to its position, and that
                // position picks the internal name from the parallel name list.
                String strpropagatefornametobe = ultraLineDataRules.Rows[rowidx].Cells[0].Value.ToString();
                String strpropagatetonametobe = ultraLineDataRules.Rows[rowidx].Cells[1].Value.ToString();
                String strrowpropagateas = ultraLineDataRules.Rows[rowidx].Cells[2].Value.ToString();
                strdisplayname = FindDisplayNameHeader(strpropagatefornametobe, ref fromidx);
                // A row is kept only when all three cells resolve; a row with any unmatched cell
                // is dropped without a message.
                if (strdisplayname != null)
                {
                    strdisplayname = FindDisplayNameHeader(strpropagatetonametobe, ref toidx);
                    if (strdisplayname != null)
                    {
                        strdisplayname = FindRowProgatateRowsDisplayName(strrowpropagateas, ref rowpropagateas);
                        if (strdisplayname != null)
                        {
                            objlrtrule = new LineDataRule();
                            objlrtrule.PropagateFrom = m_linehdrnames[fromidx];
                            objlrtrule.PropagateTo = m_linehdrnames[toidx];
                            objlrtrule.PropagateRows = m_proprownames[rowpropagateas];
                            m_linedatarules.Add(objlrtrule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns stored internal names into display names and appends a grid row showing them. It
        /// returns false without adding a row when any of the three names is unknown. rowidx must
        /// be the index the new row will get.
        /// </summary>
        private bool TryAddRowUltra(String strhdrname, int rowidx, String strcolfrom, String strcolto,String strrows, ref DataTable dt)
        {
            String strdisplaynamefrom;
            String strdisplaynameto;
            String strdisplaynameproprows;
            String strname;
            Int32 foundidx = 0;

            strdisplaynamefrom = "";
            strdisplaynameto = "";
            strdisplaynameproprows = "";
            // FindHeader matches line-column names without regard to case and reports their
            // position, which then indexes the display-name list.
            strname = FindHeader(strcolfrom, ref foundidx);
            if (strname == null)
            {
                return false;
            }
            else
            {
                strdisplaynamefrom = m_linehdrdisplaynames[foundidx];
            }
            strname = FindHeader(strcolto, ref foundidx);
            if (strname == null)
                return false;
            else
                strdisplaynameto = m_linehdrdisplaynames[foundidx];
            strname = FindRowProgatateRowsName(strrows, ref foundidx);
            if (strname == null)
            {
                return false;
            }
            else
            {
                strdisplaynameproprows = m_proprowdisplaynames[foundidx];
            }
            try
            {
                // A blank row is added to the bound DataTable first, so the grid row exists before
                // its cells get value lists and values; any failure here is ignored and the values
                // are still assigned.
                dt.Rows.Add(new object[] { "", "", ""});
                SetRowPropagateColumnTransfer(rowidx, 0);
                SetRowPropagateColumnTransfer(rowidx, 1);
                SetRowPropagateRows(rowidx, 2);
            }
            catch
            {
            }
            
            ultraLineDataRules.Rows[rowidx].Cells[0].Value = strdisplaynamefrom;
            ultraLineDataRules.Rows[rowidx].Cells[1].Value = strdisplaynameto;
            ultraLineDataRules.Rows[rowidx].Cells[2].Value = strdisplaynameproprows;

            return true;
        }
        /// <summary>
        /// Gives one cell its own drop-down list of every line-column display name, in the same
        /// order as m_linehdrdisplaynames.
        /// </summary>
        private void SetRowPropagateColumnTransfer(int rowidx, int cellidx)
        {
            DefaultEditorOwnerSettings des = new DefaultEditorOwnerSettings();
            ValueList vlistitems = new Infragistics.Win.ValueList();
            foreach (String str in m_linehdrdisplaynames)
            {
                vlistitems.ValueListItems.Add(str );
            }

            des.ValueList = vlistitems;
            des.DataType = typeof(System.String);
            ultraLineDataRules.Rows[rowidx].Cells[cellidx].ValueList = vlistitems;
        }
        /// <summary>
        /// Gives one cell the six row options in the same order as m_proprownames, so a label's
        /// position also selects its internal key.
        /// </summary>
        private void SetRowPropagateRows(int rowidx, int cellidx)
        {
            DefaultEditorOwnerSettings des = new DefaultEditorOwnerSettings();
            ValueList vlistitems = new Infragistics.Win.ValueList();
            vlistitems.ValueListItems.Add(MessageFactory.GetString("FIRST", "First") );
            vlistitems.ValueListItems.Add(MessageFactory.GetString("LAST", "Last"));
            vlistitems.ValueListItems.Add(MessageFactory.GetString("MIDDLE", "Middle"));
            vlistitems.ValueListItems.Add(MessageFactory.GetString("FIRSTANDMIDDLE", "First and Middle"));
            vlistitems.ValueListItems.Add(MessageFactory.GetString("MIDDLEANDLAST", "Middle and Last"));
            vlistitems.ValueListItems.Add(MessageFactory.GetString("FIRSTANDLAST", "First and Last"));
           
            des.ValueList = vlistitems;
            des.DataType = typeof(System.String);
            ultraLineDataRules.Rows[rowidx].Cells[cellidx].ValueList = vlistitems;
        }

        /// <summary>
        /// Binds the grid to a new three-column table whose column names are the localized
        /// captions. Elsewhere cells are read by position 0, 1 and 2 (from, to, rows), so the order
        /// in which the columns are added matters.
        /// </summary>
        private void LoadRulesColumnsUltra()
        {
            ultraLineDataRules.DataSource = null;
            
            String strpropfrom = MessageFactory.GetString("LineDataRules_Column_From", "Column from");
            String strpropto = MessageFactory.GetString("LineDataRules_Column_To", "Column to");
            String strproprows = MessageFactory.GetString("LineDataRules_Rows", "Rows");

            DataTable dt = new DataTable();
            dt.Columns.Add(strpropfrom, typeof(System.Object));
            dt.Columns.Add(strpropto, typeof(System.Object));
            dt.Columns.Add(strproprows, typeof(System.Object));

            ultraLineDataRules.DataSource = dt;

            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strpropfrom].Width = 150;
            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strpropfrom].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strpropfrom].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strpropto].Width = 150;
            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strpropto].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strpropto].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strproprows].Width = 150;
            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strproprows].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            ultraLineDataRules.DisplayLayout.Bands[0].Columns[strproprows].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
        }
        /// <summary>
        /// Maps a stored row-option value to its internal key and position. The numeric forms "0"
        /// and "-1" are accepted as FIRST (index 0) and LAST (index 1); any other value must match
        /// a key exactly, including case, or null is returned.
        /// </summary>
        private string FindRowProgatateRowsName(String strlabel, ref int foundidx)
        {
            int i;
            String strname;
            if (strlabel == "0")
            {
                foundidx = 0;
                return "FIRST";
            }
            else if (strlabel == "-1")
            {
                foundidx = 1;
                return "LAST";
            }

            for (i = 0; i < m_proprownames.Count; i++ )
            {
                strname = m_proprownames[i];
                if (strlabel == strname)
                {
                    foundidx = i;
                    return strname;
                }
            }
            return null;
        }
        /// <summary>
        /// Same lookup as FindRowProgatateRowsName but against the localized labels, used when
        /// reading values back out of grid cells.
        /// </summary>
        private string FindRowProgatateRowsDisplayName(String strlabel, ref int foundidx)
        {
            int i;
            String strdisplayname;
            if (strlabel == "0")
            {
                foundidx = 0;
                return MessageFactory.GetString("FIRST", "First");
            }
            else if (strlabel == "-1")
            {
                foundidx = 1;
                return MessageFactory.GetString("LAST", "Last"); 
            }

            for (i = 0; i < m_proprowdisplaynames.Count; i++)
            {
                strdisplayname = m_proprowdisplaynames[i];
                if (strlabel == strdisplayname)
                {
                    foundidx = i;
                    return strdisplayname;
                }
            }
            return null; 
        }
        private void LoadRowProgatateRowsNames()
        {
            m_proprownames.Add("FIRST");
            m_proprownames.Add("LAST");
            m_proprownames.Add("MIDDLE");
            m_proprownames.Add("FIRSTANDMIDDLE");
            m_proprownames.Add("MIDDLEANDLAST");
            m_proprownames.Add("FIRSTANDLAST");
        }
        private void LoadRowProgatateRowsDisplayNames()
        {
            m_proprowdisplaynames.Add(MessageFactory.GetString("FIRST", "First"));
            m_proprowdisplaynames.Add(MessageFactory.GetString("LAST", "Last"));
            m_proprowdisplaynames.Add(MessageFactory.GetString("MIDDLE", "Middle"));
            m_proprowdisplaynames.Add(MessageFactory.GetString("FIRSTANDMIDDLE", "First and Middle"));
            m_proprowdisplaynames.Add(MessageFactory.GetString("MIDDLEANDLAST", "Middle and Last"));
            m_proprowdisplaynames.Add(MessageFactory.GetString("FIRSTANDLAST", "First and Last"));
        }
        /// <summary>
        /// Copies the line-level fields into the controls while bformshowing is true, so the
        /// CheckedChanged handlers do nothing and the enabled states are set here directly.
        /// Checkboxes are set first, then enablement, then the combos are filled and selected.
        /// </summary>
        private void SetLineProperties()
        {
            // Footer conditions and the discard options are restored only in multi-line mode,
            // while header conditions are restored in either mode.
            if ((m_rowpartitionmode & MULTI_LINE) > 0)
            {
                optMultiLine.Checked = true;
                MultiLineEntitiesEnabled(true);
                if (m_footerconditions.Count > 0)
                {
                    chkFooter.Checked = true;
                }
                if (m_discardheader == 1)
                {
                    chkDiscardHdr.Checked = true;
                }
                if (m_discardfooter == 1)
                {
                    chkDiscardFtr.Checked = true;
                }
            }
            else
            {
                optSingleLine.Checked = true;
                MultiLineEntitiesEnabled(false);
            }
            if (m_headerconditions.Count > 0)
            {
                chkHeader.Checked = true;
            }
            HeaderEntitiesEnabled(chkHeader.Checked);
            FooterEntitiesEnabled(chkFooter.Checked);
            // LoadLineHeaderCombo appends items without clearing, so this method relies on being
            // run once per form display.
            LoadLineHeaderCombo(cbHdrSingleCondition);
            if (chkHeader.Checked)
            {
                // Only exactly one condition with operation "NOT EMPTY" (any case) counts as the
                // simple choice; any other set of conditions is shown as Other and is edited in
                // the expression dialog.
                if (m_headerconditions.Count == 1 && m_headerconditions[0].Operation.ToUpper() == "NOT EMPTY")
                {
                    optHdrSingleCondition.Checked = true;
                    SetLineHeaderCombo(cbHdrSingleCondition, m_headerconditions[0].Name);
                    HeaderSingleConditionEnabled(true);
                }
                else
                {
                    SetLineHeaderCombo(cbHdrSingleCondition, m_notusedvalue);
                    optHdrMultiCondition.Checked = true;
                    HeaderMultiConditionEnabled(true);
                }
            }
            else
            {
                optHdrSingleCondition.Checked = true;
                SetLineHeaderCombo(cbHdrSingleCondition, m_notusedvalue);
            }

            LoadLineHeaderCombo(cbFtrSingleCondition);
            if (chkFooter.Checked)
            {
                if (m_footerconditions.Count == 1 && m_footerconditions[0].Operation.ToUpper() == "NOT EMPTY")
                {
                    optFtrSingleCondition.Checked = true;
                    SetLineHeaderCombo(cbFtrSingleCondition, m_footerconditions[0].Name);
                    FooterSingleConditionEnabled(true);
                }
                else
                {
                    SetLineHeaderCombo(cbFtrSingleCondition, m_notusedvalue);
                    optFtrMultiCondition.Checked = true;
                    FooterMultiConditionEnabled(true);
                }
            }
            else
            {
                SetLineHeaderCombo(cbFtrSingleCondition, m_notusedvalue);
                optFtrSingleCondition.Checked = true;
            }
            SetEntityPitch();
            SetSubRowPitch();
            if ((m_rowpartitionmode & MAIN_DETAILS_IN_FTR) > 0)
            {
                chkDetailsInFtr.Checked = true;
            }
            DisplayLineDataRules();
        }
        /// <summary>
        /// Index 0 is always the placeholder, so combo index i stands for line column i - 1.
        /// </summary>
        private void LoadLineHeaderCombo(ComboBox objcombo)
        {
            objcombo.Items.Add(m_selectitemvalue);
            foreach (String str in m_linehdrdisplaynames)
            {
                objcombo.Items.Add(str);
            }
        }
        /// <summary>
        /// Selects the display name of the given internal column name, or the placeholder at index
        /// 0 when the name is not found, as with m_notusedvalue.
        /// </summary>
        private void SetLineHeaderCombo(ComboBox objcombo, String strvalue)
        {
            int foundidx = 0;
            String strname = FindHeader(strvalue, ref foundidx);
            if (strname == null)
            {
                objcombo.SelectedIndex = 0;
                return;
            }
            String strdisplayname = m_linehdrdisplaynames[foundidx];
            objcombo.Text = strdisplayname;
        }
        private void DisplayLineHeaderCombo(ComboBox objcombo, String strvalue)
        {
            LoadLineHeaderCombo(objcombo);
            SetLineHeaderCombo(objcombo, strvalue);
        }
        /// <summary>
        /// Case-insensitive search that returns the stored spelling and leaves idx at the match
        /// position. On a miss it returns null and idx ends equal to the list count.
        /// </summary>
        private String  FindHeader(String name, ref int idx)
        {
            idx = 0;
            foreach (String str in m_linehdrnames)
            {
                if (name.ToUpper() == str.ToUpper())
                {
                    return str;
                }
                idx++;
            }
            return null;
        }
        private String FindDisplayNameHeader(String name, ref int idx)
        {
            idx = 0;
            foreach (String str in m_linehdrdisplaynames)
            {
                if (name.ToUpper() == str.ToUpper())
                {
                    return str ;
                }
                idx ++;
            }
            return null;
        }
        /// <summary>
        /// Refills the preset thresholds and shows the stored one. The combo is editable, so a
        /// stored value outside the presets, such as 175, still appears as typed text.
        /// </summary>
        private void SetEntityPitch()
        {
            int iscratch;
            cbEntityPitch.Items.Clear();
            cbEntityPitch.Items.Add(m_switchedoff);
            cbEntityPitch.Items.Add("100");
            cbEntityPitch.Items.Add("110");
            cbEntityPitch.Items.Add("120");
            cbEntityPitch.Items.Add("150");
            cbEntityPitch.Items.Add("200");
            cbEntityPitch.Items.Add("250");
            cbEntityPitch.Items.Add("300");

            // Non-numeric text and "0" both display as the Off entry.
            if (!int.TryParse(m_entityspacemax, out iscratch))
            {
                cbEntityPitch.SelectedIndex = 0;
                return;
            }
            if (m_entityspacemax == "0")
            {
                cbEntityPitch.SelectedIndex = 0;
                return;
            }
            cbEntityPitch.Text = m_entityspacemax;
        }
        private void SetSubRowPitch()
        {
            int iscratch;
            cbMultiLinePitch.Items.Clear();
            cbMultiLinePitch.Items.Add(m_switchedoff);
            cbMultiLinePitch.Items.Add("50");
            cbMultiLinePitch.Items.Add("60");
            cbMultiLinePitch.Items.Add("70");
            cbMultiLinePitch.Items.Add("80");
            cbMultiLinePitch.Items.Add("90");
            cbMultiLinePitch.Items.Add("100");

            if (!int.TryParse(m_subrowspacemax, out iscratch))
            {
                cbMultiLinePitch.SelectedIndex = 0;
                return;
            }
             if (m_subrowspacemax == "0")
             {
                 cbMultiLinePitch.SelectedIndex = 0;
                return;
             }
            cbMultiLinePitch.Text = m_subrowspacemax;
         }
        /// <summary>
        /// If neither OCR option is checked, m_ocrallpages keeps its previous value; the checkboxes
        /// map straight to 1 or 0.
        /// </summary>
        private void UpdateMainSettings()
        {
            if (optOCRAll.Checked == true)
            {
                m_ocrallpages = 1;
            }
            else if (optOCRFrontBack.Checked == true)
            {
                m_ocrallpages = 0;
            }
            if (chkFlattenDuplex.Checked == true)
            {
                m_flattenduplex = 1;
            }
            else
            {
                m_flattenduplex = 0;
            }
            if (chkLineItems.Checked == true)
            {
                m_linelevel = 1;
            }
            else
            {
                m_linelevel = 0;
            }
        }

        /// <summary>
        /// When validation fails the user can still continue. If no header or footer condition then
        /// remains, UpdateLineSettings leaves MULTI_LINE out of the mode, which yields single-line
        /// behaviour.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!ValidLineLevelConfiguration())
            {
                DialogResult dr = System.Windows.Forms.MessageBox.Show("Multi-line description option is missing detection rules,\ndo you wish to assume single line description?",
                    "Line Level Confiuration", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information);
                if (dr != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
            }
            UpdateMainSettings();
            // Line settings and rules are written back only when Line items is checked; otherwise
            // the line-level properties keep the values the caller passed in.
            if (m_linelevel == 1)
            {
                UpdateLineSettings();
                UpdateLineDataRules();
            }

            // OK and Cancel both only end the dialog (a hidden modal form leaves its owner
            // disabled under Mono), so this flag is how the caller tells them apart.
            m_okclicked = true;
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Checks only multi-line mode: at least one of header or footer must be enabled, and each
        /// enabled one needs either a column other than the placeholder or at least one built
        /// condition.
        /// </summary>
        private bool ValidLineLevelConfiguration()
        {
            if (!optMultiLine.Checked)
            {
                return true;
            }
            if (!chkHeader.Checked && !chkFooter.Checked)
            {
                return false;
            }
            if (chkHeader.Checked)
            {
                if (!optHdrSingleCondition.Checked && !optHdrMultiCondition.Checked)
                {
                    return false;
                }
                if (optHdrSingleCondition.Checked && cbHdrSingleCondition.SelectedIndex == 0)
                {
                    return false;
                }
                if (optHdrMultiCondition.Checked && m_headerconditions.Count == 0)
                {
                    return false;
                }
            }
            if (chkFooter.Checked)
            {
                if (!optFtrSingleCondition.Checked && !optFtrMultiCondition.Checked)
                {
                    return false;
                }
                if (optFtrSingleCondition.Checked && cbFtrSingleCondition.SelectedIndex == 0)
                {
                    return false;
                }
                if (optFtrMultiCondition.Checked && m_footerconditions.Count == 0)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Replaces the list contents with a single NOT EMPTY condition on the chosen column, or
        /// leaves it empty when the placeholder is chosen. For example, index 2 picks
        /// m_linehdrnames[1].
        /// </summary>
        private void SetSingleCondition(ComboBox cbcond, ref List<Condition> objconditions)
        {
            Condition hdrcond;

            objconditions.Clear();
            if (cbcond.SelectedIndex > 0)
            {
                hdrcond = new Condition();
                hdrcond.Name = m_linehdrnames[cbcond.SelectedIndex - 1];
                hdrcond.Operation = "NOT EMPTY";
                objconditions.Add(hdrcond);
            }
        }
        private void UpdateFromLineItCombo(ComboBox cb, ref String strto)
        {
            if (cb.SelectedIndex > 0)
            {
                strto = m_linehdrnames[cb.SelectedIndex - 1];
            }
            else
            {
                strto = "";
            }
            return;

        }
        /// <summary>
        /// Rebuilds the partition mask from zero. When Other is selected, the conditions already
        /// edited through the expression dialog are kept as they are.
        /// </summary>
        private void UpdateLineSettings()
        {
            m_rowpartitionmode = 0;
            if (!chkHeader.Checked)
            {
                m_headerconditions.Clear();
            }
            else if (optHdrSingleCondition.Checked)
            {
                SetSingleCondition(cbHdrSingleCondition, ref m_headerconditions);
            }
            if (m_headerconditions.Count > 0)
            {
                m_rowpartitionmode += HDR_CLAUSE;
            }
            // Footer conditions are dropped whenever multi-line mode is off, so FTR_CLAUSE can
            // only be set in multi-line mode.
            if (!optMultiLine.Checked || !chkFooter.Checked)
            {
                m_footerconditions.Clear();
            }
            else if (optFtrSingleCondition.Checked)
            {
                SetSingleCondition(cbFtrSingleCondition, ref m_footerconditions);
            }
            if (m_footerconditions.Count > 0)
            {
                m_rowpartitionmode += FTR_CLAUSE;
            }
            int iscratch;
            String strentitypitch = cbEntityPitch.Text;
            String strsubpitch = cbMultiLinePitch.Text;
            // The Off entry, or any number outside 1 to 3999, is stored as "0". Text that is
            // neither the Off entry nor an integer leaves the previous value unchanged.
            if (strentitypitch.ToUpper() == m_switchedoff.ToUpper())
            {
                m_entityspacemax = "0";
            }
            else if (int.TryParse(strentitypitch, out iscratch))
            {
                if (iscratch <= 0 || iscratch >= 4000)
                    m_entityspacemax = "0";
                else
                    m_entityspacemax = strentitypitch;
            }

            // MULTI_LINE is added only if at least one header or footer condition survived, and
            // the discard flags and sub-row pitch are saved only in that case.
            if (optMultiLine.Checked == true && m_rowpartitionmode > 0)
            {
                m_rowpartitionmode += MULTI_LINE;
                if (chkDiscardHdr.Checked)
                {
                    m_discardheader = 1;
                }
                else
                {
                    m_discardheader = 0;
                }
                if (chkDiscardFtr.Checked)
                {
                    m_discardfooter = 1;
                }
                else
                {
                    m_discardfooter = 0;
                }
                if (strsubpitch.ToUpper() == m_switchedoff.ToUpper())
                {
                    m_subrowspacemax = "0";
                }
                else if (int.TryParse(strsubpitch, out iscratch))
                {
                    if (iscratch <= 0 || iscratch >= 4000)
                        m_subrowspacemax = "0";
                    else
                    m_subrowspacemax = strsubpitch;
                }
            }
            if (chkDetailsInFtr.Checked == true)
            {
                m_rowpartitionmode += MAIN_DETAILS_IN_FTR;
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// The single-column combo and the expression button each need both the section enabled and
        /// their own option selected.
        /// </summary>
        private void HeaderEntitiesEnabled(bool benabled)
        {
            optHdrSingleCondition.Enabled = benabled;
            optHdrMultiCondition.Enabled = benabled;
            cbHdrSingleCondition.Enabled = (benabled && optHdrSingleCondition.Checked);
            cmdHdrMultiCondition.Enabled = (benabled && optHdrMultiCondition.Checked);
        }
        private void HeaderSingleConditionEnabled(bool benabled)
        {
            cbHdrSingleCondition.Enabled = benabled;
        }
        private void HeaderMultiConditionEnabled(bool benabled)
        {
            cmdHdrMultiCondition.Enabled = benabled;
        }
        private void FooterSingleConditionEnabled(bool benabled)
        {
            cbFtrSingleCondition.Enabled = benabled;
        }
        private void FooterMultiConditionEnabled(bool benabled)
        {
            cmdFtrMultiCondition.Enabled = benabled;
        }
        private void FooterEntitiesEnabled(bool benabled)
        {
            optFtrSingleCondition.Enabled = benabled;
            optFtrMultiCondition.Enabled = benabled;
            cbFtrSingleCondition.Enabled = (benabled && optFtrSingleCondition.Checked);
            cmdFtrMultiCondition.Enabled = (benabled && optFtrMultiCondition.Checked);
        }
        /// <summary>
        /// Footer controls depend on both multi-line mode and the footer checkbox; header controls
        /// are left alone because header conditions also apply to single-line mode.
        /// </summary>
        private void MultiLineEntitiesEnabled(bool benabled)
        {
            chkFooter.Enabled = benabled;
            optFtrMultiCondition.Enabled = (benabled && chkFooter.Checked);
            cmdFtrMultiCondition.Enabled = (benabled && chkFooter.Checked && optFtrMultiCondition.Checked);
            optFtrSingleCondition.Enabled = (benabled && chkFooter.Checked);
            cbFtrSingleCondition.Enabled = (benabled && chkFooter.Checked && optFtrSingleCondition.Checked);
            cbMultiLinePitch.Enabled = benabled;
            lblMultiLinePitch.Enabled = benabled;
            chkDiscardFtr.Enabled = benabled;
            chkDiscardHdr.Enabled = benabled;
            chkDetailsInFtr.Enabled = benabled;
            lblpxlsmultiline.Enabled = benabled;
        }
        private void gboxRowPartition_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// These handlers skip work while bformshowing is set, because SetLineProperties changes
        /// Checked values itself and then sets the enabled states directly.
        /// </summary>
        private void optMultiLine_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            MultiLineEntitiesEnabled(optMultiLine.Checked);
        }

        private void optSingleLine_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            MultiLineEntitiesEnabled(!optSingleLine.Checked);
        }

        private void chkHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            HeaderEntitiesEnabled(chkHeader.Checked);
        }

        private void chkFooter_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            FooterEntitiesEnabled(chkFooter.Checked);
        }

        private void optHdrMultiCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            HeaderMultiConditionEnabled(optHdrMultiCondition.Checked);
        }

        private void optHdrSingleCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            HeaderSingleConditionEnabled(optHdrSingleCondition.Checked);
        }

        private void optFtrSingleCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            FooterSingleConditionEnabled(optFtrSingleCondition.Checked);
        }

        private void optFtrMultiCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
            FooterMultiConditionEnabled(optFtrMultiCondition.Checked);
        }

        private void gboxEntitySep_Enter(object sender, EventArgs e)
        {

        }

        private void chkPropagate_CheckedChanged(object sender, EventArgs e)
        {
            if (bformshowing) return;
        }

        private void frmProperties_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on Shown rather than in the constructor so the caller's property values are already
        /// set. An out-of-range mode falls back to 3, so each tab is removed only when its bit is
        /// clear.
        /// </summary>
        private void frmProperties_Shown(object sender, EventArgs e)
        {
            bformshowing = true;

            if (m_configmode < 1 || m_configmode > 3)
            {
                m_configmode = 3;
            }
            if ((m_configmode & (Int32)ConfigModeEnum.System) == 0)
            {
                tabControl1.TabPages.RemoveAt(0);
            }
            // With a mode of 1 only the LineLevel bit is clear, so the General tab is still at
            // index 0 and the second page is at index 1.
            if ((m_configmode & (Int32)ConfigModeEnum.LineLevel) == 0)
            {
                tabControl1.TabPages.RemoveAt(1);
            }
            SetMainProperties();
            SetLineProperties();
            bformshowing = false;
        }
        private void SetMainProperties()
        {
            if (m_ocrallpages == 1)
            {
                optOCRAll.Checked = true ;
                optOCRFrontBack.Checked = false;
            }
            else
            {
                optOCRAll.Checked = false;
                optOCRFrontBack.Checked = true;
            }
            if (m_flattenduplex == 1)
            {
                chkFlattenDuplex.Checked = true;
            }
            else
            {
                chkFlattenDuplex.Checked = false;
            }
            // When line level is not enabled, the Line items box is hidden and unchecked, so
            // UpdateMainSettings will store 0 for line level.
            if (!m_linelevelenabled)
            {
                chkLineItems.Checked = false;
                chkLineItems.Visible = false;
            }
            else if (m_linelevel == 1)
            {
                chkLineItems.Checked = true;
            }
            else
            {
                chkLineItems.Checked = false;
            }
            if (!m_linelevelenabled)
            {
                tabControl1.TabPages.Remove(tabPage2);
            }
        }

        private void cmdHdrMultiCondition_Click(object sender, EventArgs e)
        {
            AdvancedConditionsEdit(ref m_headerconditions);
        }
        /// <summary>
        /// Hands copies of the conditions to the editor, so cancelling leaves the originals
        /// untouched. On OK it replaces the contents of the same list object in place instead of
        /// assigning a new one.
        /// </summary>
        private void AdvancedConditionsEdit(ref List<Condition> objconditions)
        {
            Condition cond;
            frmLineConditions objfrmconds = new frmLineConditions();
            objfrmconds.LineHdrNames = m_linehdrnames;
            objfrmconds.LineHdrDisplayNames = m_linehdrdisplaynames;
            foreach (Condition hcond in objconditions)
            {
                cond = new Condition();
                cond.Name = hcond.Name;
                cond.Operation = hcond.Operation;
                cond.Value = hcond.Value;
                objfrmconds.Conditions.Add(cond);
            }
            objfrmconds.ShowDialog();
            if (objfrmconds.OKclicked)
            {
                objconditions.Clear();
                foreach (Condition hcond in objfrmconds.Conditions)
                {
                    cond = new Condition();
                    cond.Name = hcond.Name;
                    cond.Operation = hcond.Operation;
                    cond.Value = hcond.Value;
                    objconditions.Add(cond);
                }
            }

        }
        private void cmdFtrMultiCondition_Click(object sender, EventArgs e)
        {
            AdvancedConditionsEdit(ref m_footerconditions);
        }

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        private void btnAddRule_Click(object sender, EventArgs e)
        {
            AddLineDataRule();
        }

        private void btnDeleteRule_Click(object sender, EventArgs e)
        {
            DeleteLineDataRule();
        }

        private void chkDiscardHdr_CheckedChanged(object sender, EventArgs e)
        {

        }

        private bool m_okclicked = false;
        private Int32 m_ocrallpages = 0;
        private Int32 m_flattenduplex = 0;
        private Int32 m_linelevel = 0;
        /// <summary>
        /// Defaults to false, which hides the line-level options unless the caller sets
        /// LineLevelEnabled.
        /// </summary>
        private bool m_linelevelenabled = false;
        private Int32 m_rowpartitionmode = 0;
        private Int32 m_discardfooter = 0;
        private Int32 m_discardheader = 0;
        /// <summary>
        /// True only while frmProperties_Shown fills the controls.
        /// </summary>
        private bool bformshowing = false;
    }
}
