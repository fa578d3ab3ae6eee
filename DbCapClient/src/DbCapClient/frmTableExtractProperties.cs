/*
 * Runs a modal dialog that edits two page settings: a data location code in a numeric box limited
 * to -11 through 9999, and an extract flag shown as a checkbox but passed in and out as an int.
 * The caller sets DataLocation and PageExtract, shows the dialog, and should read the values back
 * only when OkClicked is true. OkClicked is read-only, and the FormClosing handler clears it on
 * any close other than OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Edits where a page's table data is read from and whether the page is extracted. The data
    /// location uses the tags' codes: a page number, 0 or -1 for the first or last page of the
    /// category, -10 or -11 for the first or last page of the document.
    /// </summary>
    public class frmTableExtractProperties : BaseForm
    {
        #region Members
        private bool m_okclicked = false;
        private Label lblDataLocation;
        private NumericUpDown numDataLocation;
        private CheckBox chkPageExtract;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public frmTableExtractProperties()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblDataLocation = new Label();
            this.numDataLocation = new NumericUpDown();
            this.chkPageExtract = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblDataLocation.Text = "Data location:";
            this.lblDataLocation.Location = new Point(12, 15);
            this.lblDataLocation.Size = new Size(100, 20);
            this.numDataLocation.Name = "numDataLocation";
            this.numDataLocation.Minimum = -11;
            this.numDataLocation.Maximum = 9999;
            this.numDataLocation.Location = new Point(118, 12);
            this.numDataLocation.Size = new Size(80, 20);

            this.chkPageExtract.Text = "Extract the page";
            this.chkPageExtract.Name = "chkPageExtract";
            this.chkPageExtract.Location = new Point(12, 42);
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
            this.Controls.AddRange(new Control[] { this.lblDataLocation, this.numDataLocation, this.chkPageExtract, this.btnOK, this.btnCancel });
            this.Text = "Table Properties";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.frmTableExtractProperties_FormClosing);
            this.ResumeLayout(false);
        }

        #region Members Properties
        public bool OkClicked
        {
            get { return m_okclicked; }
        }
        /// <summary>
        /// A value outside -11 to 9999 is held at the nearer end.
        /// </summary>
        public int DataLocation
        {
            get { return (int)numDataLocation.Value; }
            // NumericUpDown throws when Value is set outside Minimum and Maximum, so the value is
            // clamped first. For example, 12000 becomes 9999 and -20 becomes -11.
            set { numDataLocation.Value = Math.Max(numDataLocation.Minimum, Math.Min(numDataLocation.Maximum, value)); }
        }
        public int PageExtract
        {
            get { return chkPageExtract.Checked ? 1 : 0; }
            // Any non-zero value, such as 2 or -1, checks the box and is read back as 1.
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

        private void frmTableExtractProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                m_okclicked = false;
            }
        }
    }
}
