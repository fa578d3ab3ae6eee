/*
 * Dialog that shows a tag's data source, data type, extraction flag and anchor status. A caller
 * fills each control through the setter methods, decides which fields are editable, hides the
 * templating rows when they do not apply, and reads back only the DialogResult. Controls sit at
 * fixed pixel positions in a fixed 420 by 192 client area, so hiding the templating rows leaves
 * their space empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Shows a tag's data source, data type and anchor. The anchor rows are shown only when
    /// templating properties are displayed.
    /// </summary>
    public class frmTagProperties : BaseForm
    {
        #region Members
        private Label lblDataSource;
        private TextBox txtDataSource;
        private Label lblDataType;
        private TextBox txtDataType;
        /// <summary>
        /// Disabled, so the box only reports the value given through ExpectedFromExtraction and the
        /// user cannot change it.
        /// </summary>
        private CheckBox chkExpectedFromExtraction;
        private Label lblAnchor;
        private TextBox txtAnchor;
        private Label lblAnchorStatus;
        /// <summary>
        /// btnOK is both the accept and the cancel button, so Enter and Esc both run it.
        /// </summary>
        private Button btnOK;
        #endregion

        public frmTagProperties()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblDataSource = new Label();
            this.txtDataSource = new TextBox();
            this.lblDataType = new Label();
            this.txtDataType = new TextBox();
            this.chkExpectedFromExtraction = new CheckBox();
            this.lblAnchor = new Label();
            this.txtAnchor = new TextBox();
            this.lblAnchorStatus = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();

            this.lblDataSource.Text = "Data source:";
            this.lblDataSource.Location = new Point(12, 15);
            this.lblDataSource.Size = new Size(90, 20);
            this.txtDataSource.Name = "txtDataSource";
            this.txtDataSource.Location = new Point(108, 12);
            this.txtDataSource.Size = new Size(300, 20);

            this.lblDataType.Text = "Data type:";
            this.lblDataType.Location = new Point(12, 45);
            this.lblDataType.Size = new Size(90, 20);
            this.txtDataType.Name = "txtDataType";
            this.txtDataType.Location = new Point(108, 42);
            this.txtDataType.Size = new Size(300, 20);

            this.chkExpectedFromExtraction.Text = "Expected from extraction";
            this.chkExpectedFromExtraction.Name = "chkExpectedFromExtraction";
            this.chkExpectedFromExtraction.Enabled = false;
            this.chkExpectedFromExtraction.Location = new Point(108, 70);
            this.chkExpectedFromExtraction.Size = new Size(300, 20);

            this.lblAnchor.Text = "Anchor:";
            this.lblAnchor.Location = new Point(12, 101);
            this.lblAnchor.Size = new Size(90, 20);
            this.txtAnchor.Name = "txtAnchor";
            this.txtAnchor.Location = new Point(108, 98);
            this.txtAnchor.Size = new Size(300, 20);

            this.lblAnchorStatus.Name = "lblAnchorStatus";
            this.lblAnchorStatus.Location = new Point(108, 125);
            this.lblAnchorStatus.Size = new Size(300, 20);

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(333, 155);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(420, 192);
            this.Controls.AddRange(new Control[] { this.lblDataSource, this.txtDataSource, this.lblDataType,
                this.txtDataType, this.chkExpectedFromExtraction, this.lblAnchor, this.txtAnchor,
                this.lblAnchorStatus, this.btnOK });
            this.Text = "Tag Properties";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #region Members Properties
        /// <summary>
        /// Shows or hides what only matters when fields are templated: the extraction flag and the
        /// anchor with its status.
        /// </summary>
        public bool DisplayTemplatingProperties
        {
            // Write-only: there is no getter, so callers must track for themselves whether the
            // rows are shown.
            set
            {
                chkExpectedFromExtraction.Visible = value;
                lblAnchor.Visible = value;
                txtAnchor.Visible = value;
                lblAnchorStatus.Visible = value;
            }
        }
        public bool ExpectedFromExtraction
        {
            set { chkExpectedFromExtraction.Checked = value; }
        }
        #endregion

        public void txtDataSourceSetValue(string value)
        {
            txtDataSource.Text = value;
        }

        public void txtDataSourceSetReadOnly(bool ro)
        {
            txtDataSource.ReadOnly = ro;
        }

        public void txtDataTypeSetValue(string value)
        {
            txtDataType.Text = value;
        }

        public void txtDataTypeSetReadOnly(bool ro)
        {
            txtDataType.ReadOnly = ro;
        }

        public void txtAnchorSetValue(string value)
        {
            txtAnchor.Text = value;
        }

        public void txtAnchorSetReadOnly(bool ro)
        {
            txtAnchor.ReadOnly = ro;
        }

        public void lblAnchorStatusSetValue(string value)
        {
            lblAnchorStatus.Text = value;
        }

        /// <summary>
        /// Setting DialogResult closes the dialog when it was shown modally and returns OK to the
        /// caller.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
