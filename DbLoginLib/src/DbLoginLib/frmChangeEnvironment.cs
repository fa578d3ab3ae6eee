/*
 * Shows a dialog where the user picks one of their environments and can mark it as the default.
 * The Hashtable passed to the constructor supplies CurrLanguage, UserName, DefaultEnv and CurrEnv,
 * and the other methods read those keys. On Load, the user's settings XML is fetched through
 * SyriRia.DbLoginIf and parsed. Environment nodes that hold a node for the running application
 * fill the combo, with the default shown in bold. On OK, the default environment is written if it
 * changed, then the current environment is set, and then the changeEnvironment delegate receives
 * the chosen name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;


namespace DbLoginLib
{
	public class frmChangeEnvironment : System.Windows.Forms.Form
	{
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbEnvironment;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDefaultEnvironment;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOK;

        /// <summary>
        /// Callback that gets the selected environment name after both settings calls succeed;
        /// btnOK_Click invokes it through the changeEnvironment property.
        /// </summary>
        public event Util.ChangeEnvironment m_changeEnvironment;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The parameterless constructor leaves this table empty, so the keys read in Load, OK and
		/// the list builder exist only when the Hashtable constructor is used.
		/// </summary>
		private Hashtable m_hasParam = new Hashtable ();

		public frmChangeEnvironment()
		{
			InitializeComponent();
		}

		public frmChangeEnvironment( Hashtable hasParam)
		{
			InitializeComponent();

			UIStrings.Instance.AddForm ( this );

			// CurrLanguage must be a culture name that CultureInfo accepts, such as "en-US", or
			// the constructor throws.
			MessageStrings.Instance.ApplyCulture (new System.Globalization.CultureInfo (hasParam["CurrLanguage"].ToString ()));
			UIStrings.Instance.ApplyCulture (new System.Globalization.CultureInfo (hasParam["CurrLanguage"].ToString ()));

			// GetEntryAssembly can return null when the form is hosted from unmanaged code; the
			// form then keeps its current icon.
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly ();
			if ( asm != null)
			{
				Icon icon = System.Drawing.Icon.ExtractAssociatedIcon ( asm.Location);
				this.Icon = icon;
			}//if

			m_hasParam = hasParam;
            // Guests cannot change the default checkbox, although cbEnvironment_ValueChanged still
            // sets its Checked state in code.
            chkDefaultEnvironment.Enabled = !Session.Instance().IsGuestUser();

        }

		#region properties
		public Util.ChangeEnvironment changeEnvironment
		{
			get {return m_changeEnvironment;}
			set	{m_changeEnvironment = value;}
		}
		#endregion

		#region events
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            try
            {      
                // Any failure in the settings calls or the callback shows its message and leaves
                // the dialog open, because DialogResult is set only after all three steps succeed.
                string userName = Session.Instance().IsGuestUser() == true ? "guest" : m_hasParam["UserName"].ToString();
                SetUserAppSettingsXML(userName, cbEnvironment.Text);
                changeEnvironment(cbEnvironment.Text);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DbLogin", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }            
		}

        /// <summary>
        /// This function save user XML Setting.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="envName"></param>
        /// <returns>true</returns>
        public bool SetUserAppSettingsXML(string userName, string envName)
        {
            int ret = -1;
            string strNewDefEnv = string.Empty;

            // save xml setting
            if (IsChanged(ref strNewDefEnv) == true)
            {
                // The default is written only when IsChanged reports a value different from
                // DefaultEnv; a nonzero return code becomes the exception text.
                ret = SyriRia.DbLoginIf.DbCSSetCurUserDefaultEnvironment(strNewDefEnv);
                if (ret != 0)
                    throw new Exception(SyriRia.DbLoginIf.ConvertErrorToString(ret));
            }
            // The current environment is always set, but only after the default write, so a thrown
            // default error skips this call.
            ret = SyriRia.DbLoginIf.DbCSSetCurEnvironment(envName);
            if (ret != 0)
                throw new Exception(SyriRia.DbLoginIf.ConvertErrorToString(ret));
            return true;
        }//SetUserAppSettingsXML

        private bool IsChanged(ref string newDefEnv)
        {
            string defInitEnvName = m_hasParam["DefaultEnv"].ToString();
            string defSelectedEnv = cbEnvironment.Text;

            // Example with DefaultEnv "Test": checked with "Prod" gives "Prod" (changed);
            // unchecked with "Test" gives "Live" (changed, so unchecking the current default
            // resets it); unchecked with "Prod" gives "Test" (unchanged).
            newDefEnv = (chkDefaultEnvironment.Checked == true) ? defSelectedEnv : (defInitEnvName == defSelectedEnv) ? "Live" : defInitEnvName;
            if (defInitEnvName != newDefEnv)
                return true;
            return false;
        }//IsChanged

        /// <summary>
        /// This function build DefaultEnvironment XML Element 
        /// </summary>
        /// <param name="envName"></param>
        /// <returns></returns>
        private string buildDefaultEvn(string envName)
        {
            // For "Live" this yields <DefaultEnvironment>Live</DefaultEnvironment>; envName is
            // inserted as is.
            return string.Format("<DefaultEnvironment>{0}</DefaultEnvironment>", envName);
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // btnCancel has DialogResult.Cancel, so the dialog returns Cancel.
            this.Close();            
        }

		private void frmChangeEnvironment_Load(object sender, System.EventArgs e)
		{
			// The list is filled before Text is set to CurrEnv, which lets the combo match that
			// name against its items.
			BuildEvironmentList();

            cbEnvironment.Text = m_hasParam["CurrEnv"].ToString();
            // OK stays disabled when there is no current environment or no environment was listed,
            // for example when the settings XML could not be read.
            if (cbEnvironment.Text == "" || cbEnvironment.Items.Count == 0)
            {
                btnOK.Enabled = false;

            }
            else
                {
                btnOK.Enabled = true;
            }
        }//frmChangeEnvironment_Load

        #endregion

        #region method

        private void BuildEvironmentList()
        {
            XmlNodeList userDataNodeList = null;
            string userName = Session.Instance().IsGuestUser() == true ? "guest" : m_hasParam["UserName"].ToString();
            userDataNodeList = GetUserXmlNodeByName(userName);
            if (userDataNodeList != null)
            {
                foreach (XmlNode xmlNode in userDataNodeList)
                {
                    // The items are cleared for each USERDATA node, so only the last node's
                    // environments remain.
                    cbEnvironment.Items.Clear();
                    // Each child of USERDATA counts as an environment, and its element name is the
                    // item text.
                    foreach (XmlNode evNode in xmlNode)
                    {
                        if (ExistApplicationNameInEnvironmentNode(evNode))
                        {
                            Infragistics.Win.ValueListItem valueListItem = new Infragistics.Win.ValueListItem(evNode.Name);
                            if (evNode.Name == m_hasParam["DefaultEnv"].ToString())
                            {
                                valueListItem.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                            }

                            cbEnvironment.Items.Add(valueListItem);
                        }
                    }//foreach environment node
                }
            }
        }//BuildEvironmentList

        private bool ExistApplicationNameInEnvironmentNode(XmlNode envNode)
        {
            // An environment with no child nodes is never listed.
            if (envNode.ChildNodes.Count == 0)
                return false;

            // These two console products list every environment that has children.
            if (Application.ProductName.ToLower() == "dblogin admin console" || Application.ProductName.ToLower() == "green meter console")
            {
                return true;
            }

            // Some product names map to a shared application node, for example "DbQuery" matches a
            // node named "dbarchive". Any other product must match a node with its own name,
            // ignoring case. The first match returns true.
            foreach (XmlNode applicaationNode in envNode.ChildNodes)
            {
                if (Application.ProductName.ToLower() == "blob type manager" || 
                    Application.ProductName.ToLower() == "dbquery" ||  
                    Application.ProductName.ToLower() == "failed entry manager" ||
                    Application.ProductName.ToLower() == "dbarchive index manager" ||
                    Application.ProductName.ToLower() == "dbdeposit client" ||
                    Application.ProductName.ToLower() == "dbarchive export")
                {
                    if (applicaationNode.Name.ToLower() == "dbarchive")
                        return true;                   
                }
                else if (Application.ProductName.ToLower() == "dbauthorise" || Application.ProductName.ToLower() == "dbwebauth")
                {
                    if (applicaationNode.Name.ToLower() == "dbauthorise")
                        return true;
                   
                }
                else if (Application.ProductName.ToLower() == "dbcapture admin" || Application.ProductName.ToLower() == "dbcapture export"
                    || Application.ProductName.ToLower() == "dbcapture client")
                {
                    if (applicaationNode.Name.ToLower() == "dbcapture")
                        return true;
                   
                }
                else if (Application.ProductName.ToLower() == "dbmailadmin")
                {
                    if (applicaationNode.Name.ToLower() == "dbmail")
                        return true;             
                }
                else
                {
                    //compare name with lower case
                    if (applicaationNode.Name.ToLower() == Application.ProductName.ToLower())
                        return true;
                }
            }



            return false;
        }//ExistApplicationNameInEnvironmentNode

        public string DbCSGetUserXML(string userName)
        {
            int nRetval = -1;


            // The first attempt uses a 32000-character buffer, and iBufLen passes its capacity to
            // the call.
            StringBuilder strUserXML = new StringBuilder(32000);
            int iBufLen = strUserXML.Capacity;
            nRetval = SyriRia.DbLoginIf.DbCSGetUserXML(userName, strUserXML, ref iBufLen);
            // On ERR_BUF_TO_SMALL the call is retried once with a buffer of the length reported back
            // in iBufLen.
            if (nRetval == (int)SyriRia.DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
            {
                strUserXML = new StringBuilder(iBufLen);
                nRetval = SyriRia.DbLoginIf.DbCSGetUserXML(userName, strUserXML, ref iBufLen);
            }

            // A nonzero code is thrown and caught here, so errors never reach the caller, which
            // gets whatever the buffer holds, possibly an empty string.
            try
            {
                if (nRetval != 0)
                    throw new Exception(SyriRia.DbLoginIf.ConvertErrorToString(nRetval));
            }
            catch (Exception ex)
            {
               
            }
            return strUserXML.ToString();
        }

        public XmlNodeList GetUserXmlNodeByName(string name)
        {
            string userXmlString = string.Empty;
            XmlNodeList userDataNodeList = null;
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                //Get User's XML Setting
                userXmlString = DbCSGetUserXML(name);

                // An empty or malformed string makes LoadXml throw, so the method returns null and
                // BuildEvironmentList adds nothing.
                xmlDoc.LoadXml(userXmlString);
                // Selects only the USERDATA elements that are direct children of the root.
                userDataNodeList = xmlDoc.DocumentElement.SelectNodes("USERDATA");
            }
            catch (Exception ex)
            {

            }

            return userDataNodeList;

        }

        private void cbEnvironment_ValueChanged(object sender, System.EventArgs e)
        {
            if (cbEnvironment.Text != "")
            {
                btnOK.Enabled = true;
                // Selecting the stored default checks the box and any other choice clears it, so
                // IsChanged starts from "unchanged" unless the user toggles the box.
                chkDefaultEnvironment.Checked = (cbEnvironment.Text == m_hasParam["DefaultEnv"].ToString()) ? true : false;
            }
            else
            {
                btnOK.Enabled = false;
            }

        }//cbEnvironment_ValueChanged
        #endregion

		

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChangeEnvironment));
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.cbEnvironment = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.chkDefaultEnvironment = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnvironment)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 21);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(68, 14);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Environment";
            // 
            // cbEnvironment
            // 
            this.cbEnvironment.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cbEnvironment.Location = new System.Drawing.Point(92, 17);
            this.cbEnvironment.Name = "cbEnvironment";
            this.cbEnvironment.Size = new System.Drawing.Size(220, 21);
            this.cbEnvironment.TabIndex = 1;
            this.cbEnvironment.ValueChanged += new System.EventHandler(this.cbEnvironment_ValueChanged);
            // 
            // chkDefaultEnvironment
            // 
            this.chkDefaultEnvironment.Location = new System.Drawing.Point(92, 44);
            this.chkDefaultEnvironment.Name = "chkDefaultEnvironment";
            this.chkDefaultEnvironment.Size = new System.Drawing.Size(233, 29);
            this.chkDefaultEnvironment.TabIndex = 2;
            this.chkDefaultEnvironment.Text = "Use as default environment";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(169, 79);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(88, 79);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmChangeEnvironment
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(332, 112);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkDefaultEnvironment);
            this.Controls.Add(this.cbEnvironment);
            this.Controls.Add(this.ultraLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChangeEnvironment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Change Environment";
            this.Load += new System.EventHandler(this.frmChangeEnvironment_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cbEnvironment)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		
		#endregion

        
	}//class frmChangeEnvironment

    
}
