/*
 * Dialog for changing a database login password. The constructor that takes a parameter table
 * applies the language in its CurrLanguage entry to message and UI strings, then keeps the table.
 * Every later check and API call reads the table's UserName entry. OK runs ValidateInput, which
 * checks the password rules and the old password, then asks DbLoginIf to log on with the change.
 * Only a zero return code closes the dialog with OK and stores the new credentials in the shared
 * Session. UpdateUser separately rewrites the user's XML record with a hash of the new password.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Text;
using SyriRia;

namespace DbLoginLib
{
    public partial class frmChangePassword : Form
    {
        /// <summary>
        /// Filled only by the parameterized constructor; validation and updates need its UserName
        /// entry.
        /// </summary>
        private Hashtable m_hasParam = new Hashtable();

        public frmChangePassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// hasParam must hold CurrLanguage, a culture name or empty for the detected language, and
        /// UserName.
        /// </summary>
        public frmChangePassword(Hashtable hasParam)
        {
            InitializeComponent();

            #region Language
            UIStrings.Instance.AddForm(this);
            // Message strings are switched before UI strings, both to the same culture.
            MessageStrings.Instance.ApplyCulture(new CultureInfo(hasParam["CurrLanguage"].ToString()));
            UIStrings.Instance.ApplyCulture(new CultureInfo(hasParam["CurrLanguage"].ToString()));

            // The dialog takes the icon of the host executable.
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetEntryAssembly();
            System.Drawing.Icon appIcon = System.Drawing.Icon.ExtractAssociatedIcon(myAssembly.Location);
            Icon = appIcon;
            #endregion

            m_hasParam = hasParam;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, marking one field through
        /// errorProvider; returns true only when the server accepted the change, and any exception
        /// shows a message box and returns false.
        /// </summary>
        private bool ValidateInput()
        {
            bool bResult = true;

            try
            {
                errorProvider.Clear();

                string strUserName = m_hasParam["UserName"].ToString();


                // True when the server rules demand a minimum length, and also when the rules
                // can't be read; it gates the required-field checks on the new and confirm boxes.
                bool isCheckLength = CheckLengthPassword();


                // Throws when the stored password can't be fetched, which the catch below reports.
                bool isOldPass = CheckOldPasswordV2(tbxOldPassword.Text);


                // A blank old-password box that fails the check is reported as a required field
                // rather than a wrong password.
                if (!isOldPass && isCheckLength != false && string.IsNullOrEmpty(tbxOldPassword.Text.Trim()))
                {
                    errorProvider.SetError(tbxOldPassword, MessageStrings.GetString("RequiredField"));
                    bResult = false;
                }
                else if (!isOldPass)
                {
                    errorProvider.SetError(tbxOldPassword, MessageStrings.GetString("ErrorOldPassword"));
                    bResult = false;
                }
                else if (isCheckLength && string.IsNullOrEmpty(tbxPassword.Text.Trim()))
                {
                    errorProvider.SetError(tbxPassword, MessageStrings.GetString("RequiredField"));
                    bResult = false;
                }
                else if (isCheckLength && string.IsNullOrEmpty(tbxConfirm.Text.Trim()))
                {
                    errorProvider.SetError(tbxConfirm, MessageStrings.GetString("RequiredField"));
                    bResult = false;
                }
                else if (!tbxPassword.Text.Equals(tbxConfirm.Text))
                {
                    errorProvider.SetError(tbxConfirm, MessageStrings.GetString("ErrorReEnterPassword"));
                    bResult = false;
                }
                else
                {
                    //update password
                    int iRetCode = DbLoginIf.DbCSInternalLogonWithChange(m_hasParam["UserName"].ToString(), tbxOldPassword.Text.Trim(), tbxPassword.Text.Trim());
                    if (iRetCode != 0)
                    {
                        // Permission denied is shown as a wrong old password only for an empty
                        // user name; otherwise it falls to the message box.
                        if (iRetCode == (int)DbLoginIf.errorCode.ERR_PERMISSION_DENIED && strUserName == "")
                        {
                            errorProvider.SetError(tbxOldPassword, MessageStrings.GetString("ErrorOldPassword"));
                            bResult = false;
                        }
                        else if (iRetCode == (int)DbLoginIf.errorCode.ERR_PW_INVALID)
                        {
                            errorProvider.SetError(tbxPassword, MessageStrings.GetString("ErrorPasswordRecentlyUsed"));
                            bResult = false;
                        }
                        else if (iRetCode == (int)DbLoginIf.errorCode.ERR_AUTH_FAILED)
                        {
                            errorProvider.SetError(tbxOldPassword, MessageStrings.GetString("ErrorOldPassword"));
                            bResult = false;
                        }
                        else if (iRetCode == (int)DbLoginIf.errorCode.ERR_PW_LENGTH)
                        {
                            errorProvider.SetError(tbxPassword, MessageStrings.GetString("ErrorPasswordMinLength"));
                            bResult = false;
                        }
                        else if (iRetCode == (int)DbLoginIf.errorCode.ERR_PW_GROUP_COUNT)
                        {
                            errorProvider.SetError(tbxPassword, MessageStrings.GetString("ErrorPasswordCharacterGroup"));
                            bResult = false;
                        }
                        else
                        {
                            // Codes not mapped to a field show the API's own error text in a
                            // message box.
                            COA.Infrastructure.Common.MessageBoxEx.MessageBoxEx.ShowErrorMessage(DbLoginIf.ConvertErrorToString(iRetCode) + "                              ", MessageStrings.GetString("DbLogin_Change_Password_Title"));
                        }
                        // Every nonzero code fails; a logged-on session then logs on again with
                        // the session's stored password.
                        bResult = false;
                        if (Session.Instance().m_loggedon)
                        {
                            iRetCode = DbLoginIf.DbCSInternalLogon(m_hasParam["UserName"].ToString(), Session.Instance().CurPassword);
                        }
                    }
                    else
                    {
                        // On success the session holds the new password, trimmed exactly as it was
                        // sent to the server.
                        Session ss = Session.Instance();
                        ss.CurUserName = m_hasParam["UserName"].ToString();
                        ss.CurPassword = tbxPassword.Text.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                COA.Infrastructure.Common.MessageBoxEx.MessageBoxEx.ShowErrorMessage(ex.Message, Application.ProductName);
            }
            return bResult;
        }


        /// <summary>
        /// Skips the check, returning true, when no session is logged on or the user name is empty;
        /// otherwise compares the typed text exactly, untrimmed, with the current password fetched
        /// into a 32000-char buffer.
        /// </summary>
        private bool CheckOldPasswordV2(string oldPass)
        {
            // if not login
            if (!Session.Instance().m_loggedon)
            {
                // no need to check old pass
                return true;
            }


            // if user name is empty, 
            if (m_hasParam["UserName"].ToString() == "")
            {
                // no need to verify old pass.
                return true;
            }


            StringBuilder sb = new StringBuilder(32000);
            int buffsize = sb.Capacity;
            int iRetCode = -1;

            iRetCode = DbLoginIf.GetCurrentPassword(sb, ref buffsize);
            if (iRetCode != 0)
            {
                // Any nonzero code throws; ValidateInput catches it and shows the message.
                throw new Exception("Exception while getting old password");
            }

            if (oldPass != sb.ToString())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Same guards as CheckOldPasswordV2, but compares against the PASSWORD element of the
        /// user's XML record as a hex hash.
        /// </summary>
        private bool CheckOldPassword(string oldPass)
        {
            // if not login
            if (!Session.Instance().m_loggedon)
            {
                // no need to check old pass
                return true;
            }


            // if user name is empty, 
            if (m_hasParam["UserName"].ToString() == "")
            {
                // no need to verify old pass.
                return true;
            }



            int iRetCode = -1;
            StringBuilder sb = new StringBuilder(32000);
            int buffsize = sb.Capacity;
            //call api
            iRetCode = DbLoginIf.DbCSGetUserXML(m_hasParam["UserName"].ToString(), sb, ref buffsize);
            // When the buffer is reported too small, the call is retried once with the size
            // written back into buffsize.
            if (iRetCode == (int)DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
            {
                sb = new StringBuilder(buffsize);
                iRetCode = DbLoginIf.DbCSGetUserXML(m_hasParam["UserName"].ToString(), sb, ref buffsize);
            }
            if (iRetCode != 0)
            {
                throw new Exception(DbLoginIf.ConvertErrorToString(iRetCode));
            }
            XmlNodeList nodelist = null;

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external entities or DTDs in the returned XML are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(sb.ToString());
            string strPass = "";
            nodelist = xmlDoc.DocumentElement.ChildNodes;
            foreach (XmlNode node in nodelist)
            {
                if (node.Name == "PASSWORD")
                {
                    strPass = node.InnerXml;
                    break;
                }
            }

            // X8 pads to eight uppercase hex digits, e.g. 0x1A2B becomes 00001A2B, which must
            // match the stored text exactly.
            string strHash = DbLoginIf.GeneratePasswordHash(oldPass).ToString("X8");
            if (strPass != strHash)
            {                
                return false;
            }
            else
            {                
                return true;
            }
        }
        /// <summary>
        /// True when the rules give a minimum length above zero; any failure after fetching the
        /// rules also returns true, keeping the required checks on.
        /// </summary>
        private bool CheckLengthPassword()
        {
            int iRetCode = -1;
            StringBuilder sb = new StringBuilder(32000);
            int buffsize = sb.Capacity;
            iRetCode = DbLoginIf.DbCSGetPWRules(sb, ref buffsize);
            try
            {

                // Retried once with the size written back into buffsize.
                if (iRetCode == (int)DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
                {
                    sb = new StringBuilder(buffsize);
                    iRetCode = DbLoginIf.DbCSGetPWRules(sb, ref buffsize);
                }
                if (iRetCode != 0)
                {
                    throw new Exception(DbLoginIf.ConvertErrorToString(iRetCode));
                }
                int iLength = DbLoginIf.GetPWMinLength(sb.ToString());
                if (iLength > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }
            return true;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {

            if (ValidateInput())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

        }

        /// <summary>
        /// Rebuilds the record as &lt;USER&gt; with every child copied verbatim, except PASSWORD,
        /// matched case-insensitively, which gets the new password's hash; then stores it through
        /// DbCSSetUserDetails.
        /// </summary>
        public bool UpdateUser()
        {
            int iRetCode = -1;
            string strUser = string.Empty;
            // Only the rebuilt XML goes here.
            StringBuilder sb = new StringBuilder(32000);

            int iRetCode2 = -1;
            StringBuilder sb2 = new StringBuilder(32000);
            int buffsize = sb2.Capacity;
            //call api
            iRetCode2 = DbLoginIf.DbCSGetUserXML(m_hasParam["UserName"].ToString(), sb2, ref buffsize);
            // Retried once with the size written back into buffsize.
            if (iRetCode2 == (int)DbLoginIf.errorCode.ERR_BUF_TO_SMALL)
            {
                sb2 = new StringBuilder(buffsize);
                iRetCode2 = DbLoginIf.DbCSGetUserXML(m_hasParam["UserName"].ToString(), sb2, ref buffsize);
            }
            if (iRetCode2 != 0)
            {
                throw new Exception(DbLoginIf.ConvertErrorToString(iRetCode2));
            }
            XmlNode node = null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(sb2.ToString());
            node = xmlDoc.DocumentElement;
            sb.Append("<USER>");
            if (node != null && node.ChildNodes.Count > 0)
            {
                foreach (XmlNode tmpNode in node.ChildNodes)
                {
                    if (tmpNode.Name.ToLower() == "password")
                    {
                        sb.Append("<PASSWORD>");
                        // Plain X gives uppercase hex without padding, e.g. 0x1A2B becomes 1A2B.
                        sb.Append(DbLoginIf.GeneratePasswordHash(tbxPassword.Text).ToString("X"));
                        sb.Append("</PASSWORD>");
                    }
                    else
                        sb.Append(tmpNode.OuterXml);
                }
            }

            sb.Append("</USER>");

            //call api
            iRetCode = DbCSSetUserDetails(m_hasParam["UserName"].ToString(), sb.ToString());
            // Returns true whenever nothing threw, because DbCSSetUserDetails throws on failure.
            return true;
        }

        /// <summary>
        /// Throws with the API's error text on any nonzero code, so a normal return is always 0.
        /// </summary>
        public int DbCSSetUserDetails(string userName, string xml)
        {
            //call api
            int rs = DbLoginIf.DbCSSetUserXML(userName, xml);
            if (rs != 0)
            {
                throw new Exception(DbLoginIf.ConvertErrorToString(rs));
            }
            return rs;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // DialogResult stays Cancel, as set on this button in the designer.
            Close();
        }
    }
}
