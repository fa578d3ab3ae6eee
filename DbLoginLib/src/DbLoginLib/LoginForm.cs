/*
 * A login dialog that collects a user name and password, or a choice to use the current Windows
 * user, and hands them back through properties. The constructor sets the window icon and logo from
 * a style folder, which it builds from registry settings named in the app config. On Load the form
 * applies the CurrLanguage culture and fills its boxes and labels. The caller sets UserName,
 * Password, DefaultDomain and CurrLanguage before showing the form. After it closes, the caller
 * reads OKProcess and, when that is true, the entered values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using System.Reflection;
using COA;
using COA.Infrastructure;
using COA.Infrastructure.Common;
using SyriRia;
using System.IO;

namespace DbLoginLib
{
public class LoginForm : System.Windows.Forms.Form
	{

	/// <summary>
	/// Set true only by the OK button or by Enter with a non-empty password. Closing the form any
	/// other way leaves it false, which is how the caller tells a confirmed login from a cancel.
	/// </summary>
	private bool _okProcess=false;
	private string _userName;
	private string _password;
	/// <summary>
	/// Copied from the checkbox when OK is clicked and exposed read-only through
	/// UseCurrentWindowsUser.
	/// </summary>
	private bool	_useCurrentWindowsUser=false;
    /// <summary>
    /// Used only to build the lblDefaultDomain text on Load.
    /// </summary>
    private string _defaultDomain;
    private System.ComponentModel.IContainer components = null;
    private Infragistics.Win.Misc.UltraButton btnOK;
    private Infragistics.Win.Misc.UltraButton btnCancel;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox pbLogo;
    private Infragistics.Win.Misc.UltraLabel lbVersion;
    private Infragistics.Win.Misc.UltraPanel ultraPanel1;
    private Infragistics.Win.Misc.UltraPanel ultraPanel2;
    private UltraTextEditor txtUsername;
    private UltraTextEditor txtPassword;
    private UltraLabel lbUsername;
    private UltraLabel lbPassword;
    private UltraCheckEditor chkCurrentWindowsUser;
    private UltraLabel lblDefaultDomain;
    /// <summary>
    /// Culture name applied once in LoginForm_Load, so it must be set before the form is shown.
    /// </summary>
    public string CurrLanguage
    {
        get { return m_CurrLanguage; }
        set { m_CurrLanguage = value; }
    }
    private string m_CurrLanguage = "";

    public LoginForm()
    {
        string StylePath = "";
        string Style = "";
        string StylePathExpanded = "";
        string LogoFilename = "";
        string LogoIconFilename = "";

        InitializeComponent();

        this.chkCurrentWindowsUser.Checked = false;
        
        // StyleRegistryPath names a key under HKEY_CURRENT_USER. BranchLogo falls back to empty so
        // that Path.Combine below never receives null.
        string RegistryPath = ConfigurationManager.AppSettings["StyleRegistryPath"];
        LogoIconFilename = ConfigurationManager.AppSettings["ApplicationIcon"];
        LogoFilename = ConfigurationManager.AppSettings["BranchLogo"] ?? "";

        Assembly ExeAssembly = Assembly.GetEntryAssembly();
        // GetEntryAssembly is null when the process has no managed entry point, and the form's
        // default icon is then kept.
        if (ExeAssembly != null)
        {
            Icon Ico = Icon.ExtractAssociatedIcon(ExeAssembly.Location);
            this.Icon = Ico;
        }

        // Without a configured registry path, StylePath and Style stay empty. The combined folder
        // is then empty too, so the logo name is looked up relative to the working directory.
        if (!string.IsNullOrEmpty(RegistryPath))
        {
            StylePath = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\" + RegistryPath, "StylePath", "");
            Style = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\" + RegistryPath, "Style", "");
        }
        // For example, StylePath C:\Styles and Style Blue give C:\Styles\Blue. A BranchLogo of
        // logo.png is then looked for at C:\Styles\Blue\logo.png.
        StylePathExpanded = Path.Combine(StylePath, Style);

        //Load Logo File
        string ImageFilePath = Path.Combine(StylePathExpanded, LogoFilename);
        // With no BranchLogo the combined path is the folder itself, which File.Exists reports as
        // false, so no logo is shown.
        if (File.Exists(ImageFilePath))
        {
            // An unreadable or non-image file is ignored, and the logo box stays empty instead of
            // stopping the dialog from opening.
            try
            {
                Bitmap Bmp = new Bitmap(ImageFilePath);
                this.pbLogo.Image = Bmp;
            }
            catch
            {
            }
        }
        
        //Load Logo Icon
        if (!string.IsNullOrEmpty(StylePathExpanded) && !string.IsNullOrEmpty(LogoIconFilename))
        {
            // The icon needs both a style folder and an ApplicationIcon name. A loaded file
            // replaces the entry assembly's icon set above, and a failed load keeps that icon.
            string ImageIconFilePath = Path.Combine(StylePathExpanded, LogoIconFilename);
            if (File.Exists(ImageIconFilePath))
            {
                try
                {
                    Icon Ico = new Icon(ImageIconFilePath);
                    this.Icon = Ico;
                }
                catch
                {
                }
            }
        }
    }

    public bool OKProcess
    {
        get
        {
            return _okProcess;
        }
        set
        {
            _okProcess=value;
        }
    }

    /// <summary>
    /// Writes straight into the text box, but LoginForm_Load later overwrites the box with
    /// UserName. The value only lasts if it is set after the form has loaded.
    /// </summary>
    public string UserNameText
    {
        set
        {
            txtUsername.Text = value;
        }
    }

    public string UserName
    {
        get
        {
            return _userName;
        }
        set
        {
            _userName = value;
        }
    }

    public string Password
    {
        get
        {
            return _password;
        }
        set
        {
            _password = value;
        }
    }

    public bool UseCurrentWindowsUser
    {
        get
        {
            return _useCurrentWindowsUser;
        }
    }

    public string DefaultDomain
    {
        get
        {
            return _defaultDomain;
        }
        set
        {
            _defaultDomain = value;
        }
    }

    /// <summary>
    /// Only enables or disables the checkbox; it changes neither its checked state nor the text
    /// boxes.
    /// </summary>
    public void AllowCurrentWindowsUser(bool allowed)
    {
        this.chkCurrentWindowsUser.Enabled = allowed;
    }

    private void LoginForm_Load(object sender, System.EventArgs e)
    {
        UIStrings.Instance.AddForm(this);

        // new CultureInfo(null) throws, so null is mapped to an empty name, which selects the
        // invariant culture.
        if (m_CurrLanguage == null)
        {
            m_CurrLanguage = "";
        }
        MessageStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(m_CurrLanguage));
        UIStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(m_CurrLanguage));

        // Prefills the boxes from the UserName and Password the caller set before showing the
        // form.
        this.txtUsername.Text = this._userName;
        this.txtPassword.Text = this._password;
        this.lblDefaultDomain.Text = MessageStrings.GetString("LoginLib_DefaultDomain", "Default domain") + ": " + _defaultDomain;

        // The product version replaces the designer's placeholder through a localized format; with
        // the default text, 3.1 gives "Version 3.1". If the version is empty, the placeholder
        // stays.
        string version = Application.ProductVersion;
        if (!string.IsNullOrEmpty(version))
            this.lbVersion.Text = MessageStrings.GetString("LoginLib_Dialog_Version",
                "Version {0}", new string[]{version});
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Both entries are trimmed before being stored, so leading or trailing spaces never reach the
    /// caller. The text is read even when the checkbox has disabled the boxes.
    /// </summary>
    private void btnOk_Click(object sender, System.EventArgs e)
    {
        _okProcess=true;
        _userName=txtUsername.Text.Trim();
        _password=txtPassword.Text.Trim();
        _useCurrentWindowsUser = this.chkCurrentWindowsUser.Checked;
        Close();
    }

    private void txtPassword_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // Enter (character 13) in the password box confirms like OK, but only when the trimmed
        // password is non-empty; otherwise the key is ignored here.
        if(e.KeyChar==13)//Enter
        {
            if(!string.Empty.Equals(txtPassword.Text.Trim()))
            {
                _okProcess=true;
                _userName=txtUsername.Text.Trim();
                _password=txtPassword.Text.Trim();
                Close();
            }
        }
    }

    private void ultraPanel1_PaintClient(object sender, System.Windows.Forms.PaintEventArgs e)
    {

    }

    private void lbUsername_Click(object sender, System.EventArgs e)
    {

    }

    public void TrySetActiveControl()
    {
        // Any exception from focusing the user name box is swallowed, so callers can invoke this
        // without guarding it.
        try
        {
            this.ActiveControl = this.txtUsername;
        }
        catch
        {
        }
    }

    private void txtPassword_ValueChanged(object sender, System.EventArgs e)
    {

    }

    private void chkCurrentWindowsUser_CheckedChanged(object sender, System.EventArgs e)
    {
        // Disables both boxes while the current Windows user is chosen and re-enables them when
        // unchecked; their text is kept either way.
        if (this.chkCurrentWindowsUser.Checked == true)
        {
            this.txtUsername.Enabled = false;
            this.txtPassword.Enabled = false;
        }
        else
        {
            this.txtUsername.Enabled = true;
            this.txtPassword.Enabled = true;
        }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if(components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.pbLogo = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.lbVersion = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.lblDefaultDomain = new Infragistics.Win.Misc.UltraLabel();
            this.chkCurrentWindowsUser = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lbPassword = new Infragistics.Win.Misc.UltraLabel();
            this.lbUsername = new Infragistics.Win.Misc.UltraLabel();
            this.txtPassword = new UltraTextEditor();
            this.txtUsername = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraPanel2 = new Infragistics.Win.Misc.UltraPanel();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername)).BeginInit();
            this.ultraPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(357, 242);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(357, 275);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbLogo
            // 
            this.pbLogo.BorderShadowColor = System.Drawing.Color.Empty;
            this.pbLogo.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.pbLogo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbLogo.Location = new System.Drawing.Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(444, 205);
            this.pbLogo.TabIndex = 0;
            // 
            // lbVersion
            // 
            this.lbVersion.Location = new System.Drawing.Point(4, 211);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(428, 15);
            this.lbVersion.TabIndex = 5;
            this.lbVersion.Text = "Version 2.0.1";
            // 
            // ultraPanel1
            // 
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.lblDefaultDomain);
            this.ultraPanel1.ClientArea.Controls.Add(this.chkCurrentWindowsUser);
            this.ultraPanel1.ClientArea.Controls.Add(this.lbPassword);
            this.ultraPanel1.ClientArea.Controls.Add(this.lbUsername);
            this.ultraPanel1.ClientArea.Controls.Add(this.txtPassword);
            this.ultraPanel1.ClientArea.Controls.Add(this.txtUsername);
            this.ultraPanel1.ClientArea.Controls.Add(this.lbVersion);
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraPanel2);
            this.ultraPanel1.ClientArea.Controls.Add(this.btnCancel);
            this.ultraPanel1.ClientArea.Controls.Add(this.pbLogo);
            this.ultraPanel1.ClientArea.Controls.Add(this.btnOK);
            this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(444, 337);
            this.ultraPanel1.TabIndex = 13;
            this.ultraPanel1.Text = "ultraPanel1";
            this.ultraPanel1.PaintClient += new System.Windows.Forms.PaintEventHandler(this.ultraPanel1_PaintClient);
            // 
            // lblDefaultDomain
            // 
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.lblDefaultDomain.Appearance = appearance1;
            this.lblDefaultDomain.Location = new System.Drawing.Point(210, 207);
            this.lblDefaultDomain.Name = "lblDefaultDomain";
            this.lblDefaultDomain.Size = new System.Drawing.Size(222, 23);
            this.lblDefaultDomain.TabIndex = 12;
            this.lblDefaultDomain.Text = "ultraLabel1";
            // 
            // chkCurrentWindowsUser
            // 
            this.chkCurrentWindowsUser.Location = new System.Drawing.Point(138, 307);
            this.chkCurrentWindowsUser.Name = "chkCurrentWindowsUser";
            this.chkCurrentWindowsUser.Size = new System.Drawing.Size(294, 20);
            this.chkCurrentWindowsUser.TabIndex = 2;
            this.chkCurrentWindowsUser.Text = "Use current Windows username";
            this.chkCurrentWindowsUser.CheckedChanged += new System.EventHandler(this.chkCurrentWindowsUser_CheckedChanged);
            // 
            // lbPassword
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.lbPassword.Appearance = appearance2;
            this.lbPassword.Location = new System.Drawing.Point(4, 271);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(128, 31);
            this.lbPassword.TabIndex = 10;
            this.lbPassword.Text = "Password";
            // 
            // lbUsername
            // 
            appearance3.TextVAlignAsString = "Middle";
            this.lbUsername.Appearance = appearance3;
            this.lbUsername.Location = new System.Drawing.Point(4, 234);
            this.lbUsername.Name = "lbUsername";
            this.lbUsername.Size = new System.Drawing.Size(128, 39);
            this.lbUsername.TabIndex = 9;
            this.lbUsername.Text = "User name";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(138, 276);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(207, 21);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.ValueChanged += new System.EventHandler(this.txtPassword_ValueChanged);
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassword_KeyPress);
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(138, 243);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(207, 21);
            this.txtUsername.TabIndex = 0;
            // 
            // ultraPanel2
            // 
            this.ultraPanel2.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraPanel2.Location = new System.Drawing.Point(4, 232);
            this.ultraPanel2.Name = "ultraPanel2";
            this.ultraPanel2.Size = new System.Drawing.Size(437, 1);
            this.ultraPanel2.TabIndex = 4;
            this.ultraPanel2.Text = "ultraPanel2";
            // 
            // LoginForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 337);
            this.Controls.Add(this.ultraPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DbLogin";
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername)).EndInit();
            this.ultraPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion
	}
}
