/*
 * Runs a modal dialog for choosing a profile and, optionally, a document state from two drop-down
 * lists that the caller fills. The caller should fill a list before selecting in it by text or
 * index, because selection looks items up in the list as it stands. The state row starts hidden,
 * since InitializeComponent ends by calling SetDbcStatesVisible(false), and it appears only after
 * SetDbcStatesVisible(true). After ShowDialog, OKClicked is true only if OK closed the form, and
 * the two index properties give the positions chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Lets the user pick the profile to work in and, when shown, the document state to take the
    /// next document from.
    /// </summary>
    public class frmSelectNextOption : BaseForm
    {
        #region Members
        private bool m_okclicked = false;
        /// <summary>
        /// Kept separately because a control's Visible property reads false while the form itself
        /// is not shown, so it cannot report this setting before ShowDialog.
        /// </summary>
        private bool m_dbcstatesvisible = false;
        private Label lblPrompt;
        private Label lblProfile;
        /// <summary>
        /// DropDownList lets the user choose only listed items, so SelectedIndex alone identifies
        /// the choice.
        /// </summary>
        private ComboBox cboProfile;
        private Label lblDbcStates;
        private ComboBox cboDbcStates;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public frmSelectNextOption()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label();
            this.lblProfile = new Label();
            this.cboProfile = new ComboBox();
            this.lblDbcStates = new Label();
            this.cboDbcStates = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Size = new Size(356, 20);

            this.lblProfile.Text = "Profile:";
            this.lblProfile.Location = new Point(12, 40);
            this.lblProfile.Size = new Size(60, 20);
            this.cboProfile.Name = "cboProfile";
            this.cboProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboProfile.Location = new Point(78, 37);
            this.cboProfile.Size = new Size(290, 21);

            this.lblDbcStates.Text = "State:";
            this.lblDbcStates.Location = new Point(12, 70);
            this.lblDbcStates.Size = new Size(60, 20);
            this.cboDbcStates.Name = "cboDbcStates";
            this.cboDbcStates.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboDbcStates.Location = new Point(78, 67);
            this.cboDbcStates.Size = new Size(290, 21);

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(212, 102);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(293, 102);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(380, 139);
            this.Controls.AddRange(new Control[] { this.lblPrompt, this.lblProfile, this.cboProfile,
                this.lblDbcStates, this.cboDbcStates, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.frmSelectNextOption_FormClosing);
            this.ResumeLayout(false);
            SetDbcStatesVisible(false);
        }

        #region Members Properties
        public bool OKClicked
        {
            get { return m_okclicked; }
            set { m_okclicked = value; }
        }
        public string Prompt
        {
            set { lblPrompt.Text = value; }
        }
        /// <summary>
        /// Selects the profile whose text matches exactly; no match leaves the selection as it is.
        /// </summary>
        public string ComboText
        {
            // Setting this before any items are added selects nothing, because the lookup runs
            // against the current list.
            set { SelectByText(cboProfile, value); }
        }
        /// <summary>
        /// Index of the chosen profile, -1 when none is chosen.
        /// </summary>
        public int ComboItemIdx
        {
            get { return cboProfile.SelectedIndex; }
        }
        public string ComboDbcStatesText
        {
            set { SelectByText(cboDbcStates, value); }
        }
        /// <summary>
        /// An index outside the list clears the selection.
        /// </summary>
        public int ComboDbcStatesItemIdx
        {
            get { return cboDbcStates.SelectedIndex; }
            // For example, with 3 items, the value 2 selects the third item, while 5 or -4 becomes
            // -1 and clears the selection.
            set { cboDbcStates.SelectedIndex = (value >= 0 && value < cboDbcStates.Items.Count) ? value : -1; }
        }
        /// <summary>
        /// Whether the state choice is offered, as last set by SetDbcStatesVisible.
        /// </summary>
        public bool DbcStatesVisible
        {
            get { return m_dbcstatesvisible; }
        }
        #endregion

        public void ComboAddItem(string item)
        {
            cboProfile.Items.Add(item);
        }

        public void ComboClearItems()
        {
            cboProfile.Items.Clear();
        }

        public void ComboDbcStatesAddItem(string item)
        {
            cboDbcStates.Items.Add(item);
        }

        public void ComboDbcStatesClearItems()
        {
            cboDbcStates.Items.Clear();
        }

        /// <summary>
        /// The label and the list are hidden or shown together. Hiding them keeps their items and
        /// selection, so ComboDbcStatesItemIdx can still return an index chosen earlier.
        /// </summary>
        public void SetDbcStatesVisible(bool visible)
        {
            m_dbcstatesvisible = visible;
            lblDbcStates.Visible = visible;
            cboDbcStates.Visible = visible;
        }

        /// <summary>
        /// FindStringExact ignores case. With the list "Alpha", "Beta", the text "beta" selects
        /// index 1, "Gamma" leaves the current choice as it is, and null returns before any lookup.
        /// </summary>
        private static void SelectByText(ComboBox combo, string text)
        {
            if (text == null)
            {
                return;
            }
            int idx = combo.FindStringExact(text);
            if (idx >= 0)
            {
                combo.SelectedIndex = idx;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_okclicked = true;
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_okclicked = false;
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmSelectNextOption_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close other than OK, including the title-bar close box, leaves OKClicked false.
            if (this.DialogResult != DialogResult.OK)
            {
                m_okclicked = false;
            }
        }
    }
}
