/*
 * Lets the user pick a display language from a list passed in through a parameter table, and
 * choose whether it becomes their stored default. The constructor applies the current culture and
 * keeps the table; Load fills the combo box from it and preselects the current language. OK checks
 * for the Mangal font when Hindi is chosen, saves a changed default through the login interface,
 * then raises the change-language callback and reapplies culture to the UI and message strings.
 * The "UseWindowsDefault" entry is shown in the list but stored and passed on as an empty string.
 */
using System;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using System.Windows.Forms;
using System.Xml;
using static DbLoginLib.Util;
using System.Reflection;
using Microsoft.Win32;

namespace DbLoginLib
{
	public class frmChangeLanguage : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cbLanguage;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDefaultLanguage;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOK;
        /// <summary>
        /// Backing delegate shared by the m_changeLanguage event and the changeLanguage property.
        /// btnOK_Click invokes it directly, so a handler must be attached through one of them
        /// before OK is pressed.
        /// </summary>
        private ChangeLanguage changeLanguageArg;
        public event ChangeLanguage m_changeLanguage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { changeLanguageArg += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { changeLanguageArg -= value; }
        }

		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChangeLanguage));
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.cbLanguage = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.chkDefaultLanguage = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.cbLanguage)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.AutoSize = true;
			this.ultraLabel1.Location = new System.Drawing.Point(8, 21);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(95, 14);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Display Language";
			// 
			// cbLanguage
			// 
			this.cbLanguage.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.cbLanguage.Location = new System.Drawing.Point(133, 17);
			this.cbLanguage.Name = "cbLanguage";
			this.cbLanguage.Size = new System.Drawing.Size(164, 21);
			this.cbLanguage.TabIndex = 1;
			this.cbLanguage.ValueChanged += new System.EventHandler(this.cbLanguage_ValueChanged);
			// 
			// chkDefaultLanguage
			// 
			this.chkDefaultLanguage.Location = new System.Drawing.Point(132, 44);
			this.chkDefaultLanguage.Name = "chkDefaultLanguage";
			this.chkDefaultLanguage.Size = new System.Drawing.Size(191, 29);
			this.chkDefaultLanguage.TabIndex = 2;
			this.chkDefaultLanguage.Text = "Use as default language";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(164, 79);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(83, 79);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmChangeLanguage
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(323, 112);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkDefaultLanguage);
			this.Controls.Add(this.cbLanguage);
			this.Controls.Add(this.ultraLabel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChangeLanguage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Change Language";
			this.Load += new System.EventHandler(this.frmChangeLanguage_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmChangeLanguage_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.cbLanguage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Parameter table read by key: CurrLanguage, DefaultLanguage, LanguageList, UserName,
        /// EnvName and AppName. Only the Hashtable constructor fills it, and Load reads it
        /// unguarded.
        /// </summary>
        private System.Collections.Hashtable m_hasParam = new System.Collections.Hashtable();
        
        public frmChangeLanguage()
		{
			InitializeComponent();
		}

        public frmChangeLanguage(System.Collections.Hashtable hasParam)
        {
            InitializeComponent();
            UIStrings.Instance.AddForm(this);
            // CultureInfo is built from CurrLanguage, so an empty value gives the invariant
            // culture.
            MessageStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(hasParam["CurrLanguage"].ToString()));
            UIStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(hasParam["CurrLanguage"].ToString()));
            
            // Set form Icon using the icon of the entry assembly
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                // Takes the icon of the executable that started the process. GetEntryAssembly can
                // return null, and then the default form icon stays.
                System.Drawing.Icon formIcon = System.Drawing.Icon.ExtractAssociatedIcon(assembly.Location);
                this.Icon = formIcon;
            }   

            m_hasParam = hasParam;
            // Guest sessions cannot change their stored default, but they can still switch the
            // display language.
            this.chkDefaultLanguage.Enabled = !Session.Instance().IsGuestUser();
        }

        public ChangeLanguage changeLanguage
        {
            get { return changeLanguageArg; }
            set
            {
                changeLanguageArg = value;
            }
        }

        /// <summary>
        /// Returns true only for "hi-IN" when the Fonts registry lookup for "Mangal (TrueType)"
        /// returns the empty fallback. For example, "fr-FR" returns false at once, and "hi-IN" with
        /// the font registered returns false too.
        /// </summary>
        public bool AreExtendedFontsNeeded(string languageName)
        {
            // if language name doesn not correspond to
            // a language that requires extended fonts, get out.
            if(languageName.CompareTo("hi-IN") != 0)
                return false;

            string fontName = QuaneRo.RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion\Fonts", "Mangal (TrueType)", "");
            if(fontName.CompareTo("") != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Help text for the extended-language prompt. It is reached through the Help button that
        /// btnOK_Click turns on in its message box.
        /// </summary>
        private void frmChangeLanguage_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            MessageBox.Show          
            (
                "To install the extended language features of Windows, first open the \"Start\" menu, click \"Control Panel\" and select \"Regional and Language Options\".\r\n" +
                "\r\n" +
                "Next select the \"Languages\" tab and check \"Install files for complex script and right-to-left languages (including Thai)\" and click \"OK\".\r\n" +
                "\r\n" +
                "Note: you may need to restart your computer for this to take effect.",
                "Extended Language Help",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
            );
        }

        /// <summary>
        /// Order matters: the default is saved first, so a failed save throws before the callback
        /// or culture change runs. The catch then shows the error and leaves the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (AreExtendedFontsNeeded(cbLanguage.Value.ToString()))
                {
                    // notify user that the extended language features of Windows are needed.
                    if (MessageBox.Show          
                        (
                        "For this language to display properly, you will need to install extended language features of Windows. Click \"Help\" for details.",
                        "Extended Language Selection",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0, true) == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                this.SetUserAppSettingsXML(m_hasParam["UserName"].ToString(), cbLanguage.Value.ToString());
                // Maps the "UseWindowsDefault" list key to the empty string that callers and
                // CultureInfo use for the system default.
                string defaultLanguage = cbLanguage.Value.ToString() == "UseWindowsDefault" ? "" : cbLanguage.Value.ToString();
                changeLanguage(defaultLanguage);
                UIStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(defaultLanguage));
                MessageStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(defaultLanguage));

                // Setting DialogResult is needed because btnOK, unlike btnCancel, has no
                // DialogResult of its own.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show
                (
                    ex.Message, 
                    "Dblogin", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand
                );
            }
        }

        /// <summary>
        /// Works only from the form state through IsChanged, and calls the login interface only
        /// when the stored default would change. A nonzero code becomes an exception carrying its
        /// converted text.
        /// </summary>
        public bool SetUserAppSettingsXML(string userName, string languageName)
        {
            int retValue = -1;

            string newDefLang = string.Empty;
            if (this.IsChanged(ref newDefLang))
            {
                retValue = SyriRia.DbLoginIf.DbCSSetCurUserLanguage(m_hasParam["EnvName"].ToString(), newDefLang);
                if (retValue != 0)
                    throw new Exception(SyriRia.DbLoginIf.ConvertErrorToString(retValue));
            }
            return true;
        }

        /// <summary>
        /// Computes the default to store into newDefLang and reports whether it differs from
        /// DefaultLanguage.
        /// </summary>
        private bool IsChanged(ref string newDefLang)
        {
            string oldLang = m_hasParam["DefaultLanguage"].ToString();
            string newLang = cbLanguage.Value.ToString() == "UseWindowsDefault" ? "" : cbLanguage.Value.ToString();

            // Example with old "fr-FR": selecting "de-DE" checked gives "de-DE", a change.
            // Selecting it unchecked keeps "fr-FR", no change. Selecting "fr-FR" unchecked gives
            // "", which clears the default.
            newDefLang = this.chkDefaultLanguage.Checked ? newLang : (oldLang == newLang ? "" : oldLang);
            if (oldLang != newDefLang)
                return true;

            return false;
        }

        /// <summary>
        /// Wraps a language name in a DefaultLanguage XML element.
        /// </summary>
        private string buildDefaultLanguage(string languageName)
        {
            return string.Format("<DefaultLanguage>{0}</DefaultLanguage>", languageName); 
        }


        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();        
        }

        /// <summary>
        /// BuildLanguageList must run before Value is set, so the preselected key can match an
        /// item.
        /// </summary>
        private void frmChangeLanguage_Load(object sender, System.EventArgs e)
        {
            this.BuildLanguageList();
            this.cbLanguage.Value = m_hasParam["CurrLanguage"].ToString() == "" ? "UseWindowsDefault" : m_hasParam["CurrLanguage"].ToString();

            // OK stays disabled when the list is empty or the current language matches no item,
            // since the Text shows empty.
            if (this.cbLanguage.Text == "" || this.cbLanguage.Items.Count == 0)
            {
                this.btnOK.Enabled = false;
                return;
            }

            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// LanguageList holds comma-separated "key^value" pairs. Only the key is used, and the
        /// display text is looked up through MessageStrings.
        /// </summary>
        private void BuildLanguageList()
        {
            string[]  languages = m_hasParam["LanguageList"].ToString().Split(',');


            cbLanguage.Items.Clear();

            foreach (string lang in languages)
            {
                // An entry without '^' still works, because keyValue[0] is then the whole entry.
                string[] keyValue = lang.Split('^');        // format "Key1^Value1,Key2^value2" 
                ValueListItem vl = new ValueListItem(keyValue[0], MessageStrings.GetString(keyValue[0]));
                // The stored default is shown bold. An empty DefaultLanguage bolds the
                // "UseWindowsDefault" entry.
                if (keyValue[0] == "UseWindowsDefault" && m_hasParam["DefaultLanguage"].ToString() == "")
                    vl.Appearance.FontData.Bold = DefaultableBoolean.True;
                else if (keyValue[0] == m_hasParam["DefaultLanguage"].ToString())
                    vl.Appearance.FontData.Bold = DefaultableBoolean.True;
                this.cbLanguage.Items.Add(vl);
            }
        }


        /// <summary>
        /// Case-insensitive check for a child element named after AppName. An element with no
        /// children gives false.
        /// </summary>
        private bool ExistApplicationNameInEnvironmentNode(XmlNode envNode)
        {
            if (envNode.ChildNodes.Count == 0)
                return false;

            foreach (XmlNode appNode in envNode.ChildNodes)
            {
                if (appNode.Name.ToLower() == m_hasParam["AppName"].ToString().ToLower())
                    return true;
            }
            return false;
        }



        /// <summary>
        /// Calls the native interface with a 32000-character buffer. When it reports
        /// ERR_BUF_TO_SMALL, it retries once with the size it returned in size.
        /// </summary>
        public string DbCSGetUserXML(string userName)
        {
            int retValue = -1;
            System.Text.StringBuilder xmlData = new System.Text.StringBuilder(32000);
            int size = xmlData.Capacity;

            retValue = SyriRia.DbLoginIf.DbCSGetUserXML(userName, xmlData, ref size);
            if (retValue == (int)SyriRia.DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
            {
                xmlData = new System.Text.StringBuilder(size);
                retValue = SyriRia.DbLoginIf.DbCSGetUserXML(userName, xmlData, ref size);
            }

            // A nonzero code is turned into an exception and caught here, so the caller gets the
            // buffer text in every case.
            try
            {
                if (retValue != 0)
                    throw new Exception(SyriRia.DbLoginIf.ConvertErrorToString(retValue));
            }
            catch (Exception)
            {
            }

            return xmlData.ToString();
        }


        /// <summary>
        /// Returns the USERDATA children of the user XML root, or null if fetching or parsing
        /// fails.
        /// </summary>
        public XmlNodeList GetUserXmlNodeByName(string name)
        {
            string xmlData = string.Empty;
            XmlNodeList xmlNodeList = null;

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlData = this.DbCSGetUserXML(name);

                xmlDoc.LoadXml(xmlData);

                xmlNodeList = xmlDoc.DocumentElement.SelectNodes("USERDATA");
            }
            catch
            {
            }

            return xmlNodeList;
        }

        private void cbLanguage_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.cbLanguage.Text != "")
            {
                this.btnOK.Enabled = true;
                // Ticks the box exactly when the selection equals the stored default, with an
                // empty default matching "UseWindowsDefault". This way, pressing OK without
                // touching the box leaves the default unchanged.
                this.chkDefaultLanguage.Checked = (cbLanguage.Value.ToString() == (m_hasParam["DefaultLanguage"].ToString() == "" ? "UseWindowsDefault" : m_hasParam["DefaultLanguage"].ToString()));
            }
            else
                this.btnOK.Enabled = false;
        
        }
 
	}
}
