using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Asks for a reason, picked from the profile's list or typed in.
    /// </summary>
    public class frmEnterReason : BaseForm
    {
        #region Members
        private bool m_okclicked = false;
        private Label lblReason;
        private ComboBox cboReason;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public frmEnterReason(string title)
        {
            InitializeComponent();
            this.Text = title;
        }

        private void InitializeComponent()
        {
            this.lblReason = new Label();
            this.cboReason = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblReason.Text = "Reason:";
            this.lblReason.Location = new Point(12, 15);
            this.lblReason.Size = new Size(60, 20);
            this.cboReason.Name = "cboReason";
            this.cboReason.DropDownStyle = ComboBoxStyle.DropDown;
            this.cboReason.Location = new Point(78, 12);
            this.cboReason.Size = new Size(290, 21);

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(212, 48);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new Point(293, 48);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(380, 85);
            this.Controls.AddRange(new Control[] { this.lblReason, this.cboReason, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.frmEnterReason_FormClosing);
            this.ResumeLayout(false);
        }

        #region Members Properties
        public bool OkClicked
        {
            get { return m_okclicked; }
        }
        /// <summary>
        /// The text picked or typed, without surrounding blanks; "" when nothing was given.
        /// </summary>
        public string Reason
        {
            get { return cboReason.Text.Trim(); }
        }
        /// <summary>
        /// Replaces the offered reasons; a null list offers none.
        /// </summary>
        public List<string> Reasons
        {
            set
            {
                cboReason.Items.Clear();
                if (value != null)
                {
                    foreach (string reason in value)
                    {
                        cboReason.Items.Add(reason);
                    }
                }
            }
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

        private void frmEnterReason_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                m_okclicked = false;
            }
        }
    }
}
