using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Asks for two values, the server name and port. While DataReadOnly is set the values are
    /// only shown, and the Change button makes them editable.
    /// </summary>
    public class frmInput : BaseForm
    {
        #region Members
        private bool m_okclicked = false;
        private bool m_datareadonly = false;
        private Label lblValue1;
        private Label lblValue2;
        private TextBox txtValue1;
        private TextBox txtValue2;
        private Label lblError;
        private Button btnChange;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public frmInput()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblValue1 = new Label();
            this.lblValue2 = new Label();
            this.txtValue1 = new TextBox();
            this.txtValue2 = new TextBox();
            this.lblError = new Label();
            this.btnChange = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblValue1.Text = "Server:";
            this.lblValue1.Location = new Point(12, 15);
            this.lblValue1.Size = new Size(70, 20);
            this.txtValue1.Name = "txtValue1";
            this.txtValue1.Location = new Point(88, 12);
            this.txtValue1.Size = new Size(220, 20);

            this.lblValue2.Text = "Port:";
            this.lblValue2.Location = new Point(12, 45);
            this.lblValue2.Size = new Size(70, 20);
            this.txtValue2.Name = "txtValue2";
            this.txtValue2.Location = new Point(88, 42);
            this.txtValue2.Size = new Size(80, 20);

            this.lblError.Text = "Invalid server details";
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(12, 72);
            this.lblError.Size = new Size(296, 20);

            this.btnChange.Text = "Change";
            this.btnChange.Name = "btnChange";
            this.btnChange.Location = new Point(12, 100);
            this.btnChange.Size = new Size(75, 25);
            this.btnChange.Visible = false;
            this.btnChange.Click += new EventHandler(this.btnChange_Click);

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(152, 100);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(233, 100);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 137);
            this.Controls.AddRange(new Control[] { this.lblValue1, this.txtValue1, this.lblValue2, this.txtValue2,
                this.lblError, this.btnChange, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.frmInput_FormClosing);
            this.ResumeLayout(false);
        }

        #region Members Properties
        public bool OkClicked
        {
            get { return m_okclicked; }
        }
        public string Title
        {
            set { this.Text = value; }
        }
        public string Value1
        {
            get { return txtValue1.Text; }
            set { txtValue1.Text = value; }
        }
        public string Value2
        {
            get { return txtValue2.Text; }
            set { txtValue2.Text = value; }
        }
        /// <summary>
        /// Read-only values cannot be typed over; the Change button shows only while they are
        /// read-only and clears this flag.
        /// </summary>
        public bool DataReadOnly
        {
            get { return m_datareadonly; }
            set
            {
                m_datareadonly = value;
                txtValue1.ReadOnly = value;
                txtValue2.ReadOnly = value;
                btnChange.Visible = value;
            }
        }
        #endregion

        public void ErrorLableVisible(bool visible)
        {
            lblError.Visible = visible;
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            DataReadOnly = false;
            txtValue1.Focus();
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

        private void frmInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window any other way than OK counts as cancel.
            if (this.DialogResult != DialogResult.OK)
            {
                m_okclicked = false;
            }
        }
    }
}
