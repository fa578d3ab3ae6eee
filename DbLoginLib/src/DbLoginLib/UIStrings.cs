using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace DbLoginLib
{
    /// <summary>
    /// Captions of the library's forms in the current language, the counterpart of MessageStrings.
    /// A form added with AddForm takes, for itself and each control, the text of the resource
    /// "FormName.Text" / "FormName.ControlName" where the culture's resources hold one.
    /// </summary>
    public class UIStrings
    {
        #region field
        static ResourceManager resourceManager;
        private static UIStrings instance;
        private List<Form> m_forms = new List<Form>();
        #endregion

        #region property
        public static UIStrings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UIStrings();
                }
                return instance;
            }
        }
        #endregion

        public void AddForm(Form form)
        {
            if (m_forms.Contains(form))
            {
                return;
            }
            m_forms.Add(form);
            form.Disposed += delegate { m_forms.Remove(form); };
        }

        /// <summary>
        /// An empty culture name keeps the thread's UI culture (MessageStrings.ApplyCulture picks
        /// it).
        /// </summary>
        public void ApplyCulture(CultureInfo ci)
        {
            if (ci.Name != "")
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(ci.Name);
            }
            ci = Thread.CurrentThread.CurrentUICulture;
            try
            {
                string strLocal = Path.Combine(ci.Name, "DbLoginLib.resources.dll");
                strLocal = Path.Combine(Application.StartupPath, strLocal);
                Assembly localizedAssembly = Assembly.LoadFile(strLocal);
                resourceManager = new ResourceManager("DbLoginLib.UI." + ci.Name, localizedAssembly);
            }
            catch (Exception)
            {
                resourceManager = null;
            }

            if (resourceManager == null)
            {
                return;
            }
            foreach (Form form in m_forms)
            {
                ApplyText(form.Name + ".Text", form);
                ApplyToControls(form.Name, form.Controls);
            }
        }

        private void ApplyToControls(string formname, Control.ControlCollection controls)
        {
            foreach (Control ctl in controls)
            {
                ApplyText(formname + "." + ctl.Name, ctl);
                ApplyToControls(formname, ctl.Controls);
            }
        }

        /// <summary>
        /// Only a text the resources hold replaces the control's own.
        /// </summary>
        private static void ApplyText(string key, Control ctl)
        {
            try
            {
                string str = resourceManager.GetString(key);
                if (!string.IsNullOrEmpty(str))
                {
                    ctl.Text = str;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
