/*
 * A modal dialog that lets the user attach at most one condition, an operator and a value, to each
 * line header. The caller fills LineHdrNames and LineHdrDisplayNames, which are paired by
 * position, and may pass existing Conditions. When the form is shown, LoadRows builds one grid row
 * per display name and SetValues copies matching conditions into those rows. On OK, UpdateValues
 * rebuilds Conditions from the grid, pairing row i with LineHdrNames[i] and turning localized
 * operator text back into internal operator names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using COA.Globalization;
using DbCapCommon;

namespace DbCapClient
{
    public partial class frmLineConditions : BaseForm
    {
        #region Members
        /// <summary>
        /// Becomes true only in cmdOK_Click, after Conditions has been rebuilt; Cancel leaves it
        /// false.
        /// </summary>
        private bool m_okclicked = false;
        /// <summary>
        /// Internal header names, matched case-insensitively against condition names; position i
        /// must describe the same header as position i of the display names.
        /// </summary>
        private List<string> m_linehdrnames = new List<string>();
        /// <summary>
        /// Text shown in the Name column; one grid row is created per entry.
        /// </summary>
        private List<string> m_linehdrdisplaynames = new List<string>();
        private List<string> m_operators = new List<string>();
        private List<string> m_displayoperators = new List<string>();
        /// <summary>
        /// Serves as both input and output: UpdateValues clears and refills this same list, so a
        /// list the caller assigned is changed in place on OK.
        /// </summary>
        private List<Condition> m_conditions = new List<Condition>();
        /// <summary>
        /// Localized text of the first drop-down choice; a row whose operation equals it, ignoring
        /// case, produces no condition.
        /// </summary>
        private string m_notusedvalue = MessageFactory.GetString("Combo_NotUsed", "-- Not Used --");
        #endregion

        #region Members Properties
        public bool OKclicked
        {
            get { return m_okclicked; }
            set { m_okclicked = value; }
        }
        public List<Condition> Conditions
        {
            get { return m_conditions; }
            set { m_conditions = value; }
        }
        public List<string> LineHdrDisplayNames
        {
            get { return m_linehdrdisplaynames; }
            set { m_linehdrdisplaynames = value; }
        }
        public List<string> LineHdrNames
        {
            get { return m_linehdrnames; }
            set { m_linehdrnames = value; }
        }
        #endregion


        /// <summary>
        /// Overrides the designer's row selector, header click and group-by settings, then fills
        /// both operator lists and binds an empty table; rows are added later, in Shown.
        /// </summary>
        public frmLineConditions()
        {
            InitializeComponent();
            UIFactory.Instance.AddForm(this);
            ultraGridHdrConditions.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;


            ultraGridHdrConditions.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;

            ultraGridHdrConditions.DisplayLayout.Override.SelectTypeCol = SelectType.None;

            ultraGridHdrConditions.DisplayLayout.GroupByBox.Hidden = true;
            LoadOperators();
            LoadDisplayOperators();
            DisplayTagColumnsUltra();
        }
        /// <summary>
        /// Grid cells are later addressed by index, so the column order added here fixes 0 as Name,
        /// 1 as Operation and 2 as Value.
        /// </summary>
        private void DisplayTagColumnsUltra()
        {
            ultraGridHdrConditions.DataSource = null;


            string strConditionsColumnName = MessageFactory.GetString("LineConditions_Column_Name", "Name");
            string strConditionsColumnOperation = MessageFactory.GetString("LineConditions_Column_Operation", "Operation");
            string strConditionsColumnValue = MessageFactory.GetString("LineConditions_Column_Value", "Value");

            DataTable dtData = new DataTable();
            dtData.Columns.Add(strConditionsColumnName, typeof(string));
            dtData.Columns.Add(strConditionsColumnOperation, typeof(object));
            dtData.Columns.Add(strConditionsColumnValue, typeof(object));



            // Binding must come before the Bands[0].Columns lookups below, because the band's
            // columns come from this table.
            ultraGridHdrConditions.DataSource = dtData;


            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnName].Width = 150;
            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnName].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;


            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnOperation].Width = 150;
            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnOperation].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            // DropDownList accepts only items from a value list; each row's list is attached per
            // cell by SetConditionsCellDropDownEditor.
            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnOperation].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;


            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnValue].Width = 140;



            ultraGridHdrConditions.DisplayLayout.Bands[0].Columns[strConditionsColumnValue].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Default;

        }

        private void frmLineHdrConditions_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clearing the table first keeps rowidx equal to the grid row index as rows are appended
        /// in order. On the first failure it shows a message and stops, keeping the rows already
        /// added.
        /// </summary>
        private void LoadRows()
        {
            int rowidx = 0;

            string strErrMsg = "";
            DataTable dtHdrConditions = (DataTable)ultraGridHdrConditions.DataSource;
            dtHdrConditions.Rows.Clear();

            foreach (string displayhdrname in m_linehdrdisplaynames)
            {
                if (TryAddRowUltra(displayhdrname,rowidx, ref dtHdrConditions, ref strErrMsg) == false)
                {
                    MessageBox.Show("Unexpected error loading line conditions grid", "Line Conditions", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else
                {
                    // Every row starts as not used; SetValues then overwrites rows that have a
                    // condition.
                    ultraGridHdrConditions.Rows[rowidx].Cells[1].Value = m_notusedvalue;
                }
                rowidx++;
            }
        }
        /// <summary>
        /// A null list is replaced by an empty one so the later Clear in UpdateValues has a list to
        /// work on. Conditions whose name matches no header are skipped, and if two conditions name
        /// the same header the later one wins.
        /// </summary>
        private void SetValues()
        {
            if (m_conditions == null)
            {
                m_conditions = new List<Condition>();
            }
            foreach (Condition con in m_conditions)
            {
                int idx = 0;
                // FindHeader returns null on no match and fills idx with the row position on a
                // match.
                if (FindHeader(con.Name, ref idx) == null)
                {
                    continue;
                }
                // An operator not found in the internal list is shown exactly as stored.
                ultraGridHdrConditions.Rows[idx].Cells[1].Value = ActualToDisplayCondition(con.Operation);
                ultraGridHdrConditions.Rows[idx].Cells[2].Value = con.Value;
            }
        }
        /// <summary>
        /// Example: if row 0 shows the localized EQUALS text and value A, the result is a condition
        /// for LineHdrNames[0] with operation EQUALS and value A. Rows that are null, empty or not
        /// used are skipped, and a null value cell becomes an empty string.
        /// </summary>
        private void UpdateValues()
        {
            m_conditions.Clear();
            int rowidx = 0;
            foreach (string headername in m_linehdrnames)
            {
                if (ultraGridHdrConditions.Rows[rowidx].Cells[1].Value != null)
                {
                    string strop = ultraGridHdrConditions.Rows[rowidx].Cells[1].Value.ToString();
                    if (string.IsNullOrEmpty(strop) == false)
                    {
                        if (strop.ToUpper() != m_notusedvalue.ToUpper())
                        {
                            string strValue = "";

                            // Converted only after the not-used check, since that text is not in
                            // the display list and would pass through unchanged.
                            strop = DisplayToActualCondition(strop);

                            if (ultraGridHdrConditions.Rows[rowidx].Cells[2].Value != null)
                            {
                                strValue = ultraGridHdrConditions.Rows[rowidx].Cells[2].Value.ToString();
                            }
                            Condition newcondition = new Condition(headername, "", false, strop, strValue);
                            m_conditions.Add(newcondition);
                        }
                    }
                }
                rowidx++;
            }

        }
        /// <summary>
        /// dt is passed by ref but never reassigned; rowidx must be the index of the row just
        /// added, because the drop-down is attached through the grid's Rows collection. Any
        /// exception becomes a formatted message and a false result.
        /// </summary>
        private bool TryAddRowUltra(string strhdrname, int rowidx, ref DataTable dt, ref string strerrmsg)
        {
            try
            {
                dt.Rows.Add(new object[] { strhdrname, "", "" });
                SetConditionsCellDropDownEditor(rowidx);

            }
            catch (System.Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The order must match LoadDisplayOperators entry for entry, because conversion between
        /// the two lists goes by index.
        /// </summary>
        private void LoadOperators()
        {
            m_operators.Add("NOT EMPTY");
            m_operators.Add("EMPTY");
            m_operators.Add("CONTAINS");
            m_operators.Add("NOT CONTAINS");
            m_operators.Add("EQUALS");
            m_operators.Add("NOT EQUALS");
            m_operators.Add("BEGINS");
            m_operators.Add("NOT BEGINS");
        }
        private void LoadDisplayOperators()
        {
            m_displayoperators.Add(MessageFactory.GetString("Condition_NotEmpty", "NOT EMPTY"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_Empty", "EMPTY"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_Contains", "CONTAINS"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_NotContains", "NOT CONTAINS"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_Equals", "EQUALS"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_NotEquals", "NOT EQUALS"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_Begins", "BEGINS"));
            m_displayoperators.Add(MessageFactory.GetString("Condition_NotBegins", "NOT BEGINS"));
        }
        /// <summary>
        /// A case-insensitive linear search; when nothing matches, i ends equal to the list count
        /// and the input is returned unchanged. With default texts, "not equals" matches index 5
        /// and returns NOT EQUALS.
        /// </summary>
        private string DisplayToActualCondition(string strin)
        {
            string strAct = "";
            int i = 0;
            foreach (string strDisp in m_displayoperators)
            {
                if (strin.ToUpper() == strDisp.ToUpper())
                {
                    break;
                }
                i++;
            }
            if (i >= m_operators.Count)
            {
                strAct = strin;
            }
            else
            {
                strAct = m_operators[i];
            }
            return strAct;
        }
        /// <summary>
        /// The reverse of DisplayToActualCondition, with the same fallback of returning unmatched
        /// input as is.
        /// </summary>
        private string ActualToDisplayCondition(string strin)
        {
            string strDisp = "";
            int i = 0;
            foreach (string strAct in m_operators)
            {
                if (strin.ToUpper() == strAct.ToUpper())
                {
                    break;
                }
                i++;
            }
            if (i >= m_displayoperators.Count)
            {
                strDisp = strin;
            }
            else
            {
                strDisp = m_displayoperators[i];
            }
            return strDisp;
        }
        /// <summary>
        /// Each row gets its own value list of nine items: the not-used text first, then the eight
        /// display operators in order.
        /// </summary>
        private void SetConditionsCellDropDownEditor(int rowidx)
        {
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            Infragistics.Win.ValueList conditionsvaluelist = new Infragistics.Win.ValueList();
            conditionsvaluelist.ValueListItems.Add(m_notusedvalue);
            foreach (string strop in m_displayoperators)
            {
                conditionsvaluelist.ValueListItems.Add(strop);
            }
            settings.ValueList = conditionsvaluelist;
            settings.DataType = typeof(string);
            ultraGridHdrConditions.Rows[rowidx].Cells[1].ValueList = conditionsvaluelist;
        }
        /// <summary>
        /// Puts a plain string text editor on the Value cell of the given row.
        /// </summary>
        private void SetValueCellTextEditor(int rowidx)
        {
            Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings settings = new Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings();
            settings.DataType = typeof(string);
            Infragistics.Win.EmbeddableEditorBase editor = new Infragistics.Win.EditorWithText(new Infragistics.Win.UltraWinEditors.DefaultEditorOwner(settings));
            ultraGridHdrConditions.Rows[rowidx].Cells[2].Editor = editor;
        }

        #region Form Event Handlers
        /// <summary>
        /// Conditions must be rebuilt before the flag is set. Ending the dialog, rather than Close,
        /// keeps the form alive so the caller can read Conditions afterwards; hiding it instead
        /// leaves its owner disabled under Mono.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            UpdateValues();
            m_okclicked = true;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer also sets this button's DialogResult; Conditions and OKclicked stay as they
        /// were.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Runs at Shown rather than in the constructor so the header lists and conditions the
        /// caller set after construction are used. LoadRows must run first because SetValues writes
        /// into existing rows by index.
        /// </summary>
        private void frmLineHdrConditions_Shown(object sender, EventArgs e)
        {
            LoadRows();
            SetValues();
        }
        private void ultraGridHdrConditions_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Compares names ignoring case and returns the stored spelling of the first match with idx
        /// set to its position; with no match it returns null and idx equals the list count.
        /// </summary>
        private string FindHeader(string name, ref int idx)
        {
            idx = 0;

            foreach (string str in m_linehdrnames)
            {
                if (name.ToUpper() == str.ToUpper())
                {
                    return str;
                }
                else
                {
                    idx++;
                }
            }
            return null;
        }
    }
}
