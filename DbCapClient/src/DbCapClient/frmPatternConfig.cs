/*
 * Runs a modal dialog that edits one pattern string. The caller sets Pattern and DefaultPattern,
 * shows the dialog, then reads Pattern and OKClicked. The Default button copies the stored default
 * back into the text box. The OK and Cancel buttons set DialogResult, which closes the dialog. The
 * FormClosing handler clears OKClicked on any close that is not OK, so closing from the title bar
 * reads the same as Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Edits a value pattern. The Default button puts the profile's default pattern back in the
    /// box; SetError shows why the last pattern was refused.
    /// </summary>
    public class frmPatternConfig : BaseForm
    {
        #region Members
        private bool m_okclicked = false;
        /// <summary>
        /// Kept apart from the label text so the Default button copies the bare pattern without the
        /// "Default: " prefix the label shows.
        /// </summary>
        private string m_defaultpattern = "";
        private Label lblPattern;
        private TextBox txtPattern;
        private Label lblDefaultPattern;
        private Button btnDefault;
        private Label lblError;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public frmPatternConfig()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPattern = new Label();
            this.txtPattern = new TextBox();
            this.lblDefaultPattern = new Label();
            this.btnDefault = new Button();
            this.lblError = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblPattern.Text = "Pattern:";
            this.lblPattern.Location = new Point(12, 15);
            this.lblPattern.Size = new Size(60, 20);
            this.txtPattern.Name = "txtPattern";
            this.txtPattern.Location = new Point(78, 12);
            this.txtPattern.Size = new Size(290, 20);

            this.lblDefaultPattern.Name = "lblDefaultPattern";
            this.lblDefaultPattern.Location = new Point(78, 42);
            this.lblDefaultPattern.Size = new Size(209, 20);
            this.btnDefault.Text = "Default";
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Location = new Point(293, 38);
            this.btnDefault.Size = new Size(75, 25);
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);

            this.lblError.Name = "lblError";
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(12, 70);
            this.lblError.Size = new Size(356, 20);
            this.lblError.Visible = false;

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(212, 98);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(293, 98);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(380, 135);
            this.Controls.AddRange(new Control[] { this.lblPattern, this.txtPattern, this.lblDefaultPattern,
                this.btnDefault, this.lblError, this.btnOK, this.btnCancel });
            this.Text = "Pattern";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.frmPatternConfig_FormClosing);
            this.ResumeLayout(false);
        }

        #region Members Properties
        public bool OKClicked
        {
            get { return m_okclicked; }
            set { m_okclicked = value; }
        }
        public string Pattern
        {
            get { return txtPattern.Text; }
            set { txtPattern.Text = value; }
        }
        public string DefaultPattern
        {
            set
            {
                // Null is stored as "", so the label reads "Default: " and the Default button then
                // empties the box.
                m_defaultpattern = (value == null) ? "" : value;
                lblDefaultPattern.Text = "Default: " + m_defaultpattern;
            }
        }
        #endregion

        /// <summary>
        /// The message stays visible once shown, because nothing in this form hides it again, even
        /// after the pattern is edited.
        /// </summary>
        public void SetError(string message)
        {
            lblError.Text = message;
            lblError.Visible = true;
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            txtPattern.Text = m_defaultpattern;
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

        private void frmPatternConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers closes that do not come from the OK button, such as the title-bar close box,
            // so a close without OK never reports OKClicked as true.
            if (this.DialogResult != DialogResult.OK)
            {
                m_okclicked = false;
            }
        }
    }
}
