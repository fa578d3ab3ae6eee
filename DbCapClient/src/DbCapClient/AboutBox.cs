using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DbCapClient
{
    /// <summary>
    /// Shows the program's name and version, whether the server keeps its data in a database, and
    /// the description the caller builds (licence and server components).
    /// </summary>
    public class AboutBox : BaseForm
    {
        #region Members
        private Label lblProduct;
        private Label lblVersion;
        private Label lblUsedbase;
        private TextBox txtDescription;
        private Button btnOK;
        #endregion

        public AboutBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.lblUsedbase = new Label();
            this.txtDescription = new TextBox();
            this.btnOK = new Button();
            this.SuspendLayout();

            this.lblProduct.Text = assembly.Name;
            this.lblProduct.Location = new Point(12, 12);
            this.lblProduct.Size = new Size(400, 20);

            this.lblVersion.Text = "Version " + assembly.Version.ToString();
            this.lblVersion.Location = new Point(12, 36);
            this.lblVersion.Size = new Size(400, 20);

            this.lblUsedbase.Text = "Server database in use";
            this.lblUsedbase.Location = new Point(12, 60);
            this.lblUsedbase.Size = new Size(400, 20);
            this.lblUsedbase.Visible = false;

            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Multiline = true;
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = ScrollBars.Vertical;
            this.txtDescription.Location = new Point(12, 86);
            this.txtDescription.Size = new Size(400, 150);

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new Point(337, 246);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(424, 283);
            this.Controls.AddRange(new Control[] { this.lblProduct, this.lblVersion, this.lblUsedbase, this.txtDescription, this.btnOK });
            this.Text = "About " + assembly.Name;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #region Members Properties
        public string Description
        {
            set { txtDescription.Text = value; }
        }
        public bool Usedbase
        {
            set { lblUsedbase.Visible = value; }
        }
        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
