using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Edits the two flags of a document filter mark: whether the marked page belongs to the
    /// document, and whether the page is extracted. Each flag is 1 when ticked, else 0.
    /// </summary>
    public class frmDocFilterProperties : BaseForm
    {
        #region Members
        private bool m_okclicked = false;
        private CheckBox chkDocumentInclusive;
        private CheckBox chkPageExtract;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public frmDocFilterProperties()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.chkDocumentInclusive = new CheckBox();
            this.chkPageExtract = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.chkDocumentInclusive.Text = "Marked page is part of the document";
            this.chkDocumentInclusive.Name = "chkDocumentInclusive";
            this.chkDocumentInclusive.Location = new Point(12, 12);
            this.chkDocumentInclusive.Size = new Size(300, 20);

            this.chkPageExtract.Text = "Extract the marked page";
            this.chkPageExtract.Name = "chkPageExtract";
            this.chkPageExtract.Location = new Point(12, 40);
            this.chkPageExtract.Size = new Size(300, 20);

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(156, 75);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(237, 75);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 112);
            this.Controls.AddRange(new Control[] { this.chkDocumentInclusive, this.chkPageExtract, this.btnOK, this.btnCancel });
            this.Text = "Document Filter Properties";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.frmDocFilterProperties_FormClosing);
            this.ResumeLayout(false);
        }

        #region Members Properties
        public bool OKClicked
        {
            get { return m_okclicked; }
        }
        /// <summary>
        /// Any non-zero value ticks the box.
        /// </summary>
        public int DocumentInclusive
        {
            get { return chkDocumentInclusive.Checked ? 1 : 0; }
            set { chkDocumentInclusive.Checked = (value != 0); }
        }
        public int PageExtract
        {
            get { return chkPageExtract.Checked ? 1 : 0; }
            set { chkPageExtract.Checked = (value != 0); }
        }
        #endregion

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

        private void frmDocFilterProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                m_okclicked = false;
            }
        }
    }
}
