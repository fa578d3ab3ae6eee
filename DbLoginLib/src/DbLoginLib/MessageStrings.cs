/*
 * Loads localized message strings from a resource assembly in a subfolder of the application
 * startup folder named after a culture, and answers lookups with fallbacks. One static
 * ResourceManager backs every static GetString overload. Whichever of SetResource,
 * SetResource(ResourceManager) or ApplyCulture ran last therefore sets the language for all
 * callers. ApplyCulture first settles the thread's UI culture and then loads the matching
 * assembly. Until a load succeeds, lookups return empty text or the caller's default.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;

namespace DbLoginLib
{
    public class MessageStrings
    {
        #region field
        /// <summary>
        /// Shared by the singleton and all static lookups; null when nothing has been loaded or the
        /// last SetResource() call failed.
        /// </summary>
        static ResourceManager resourceManager;
        private static MessageStrings instance;
        #endregion

        public System.Resources.ResourceManager GetResource()
        {
            return resourceManager;
        }

        #region property
        /// <summary>
        /// Created on first read; it carries no state of its own, since both fields are static, and
        /// only exposes the non-static load methods.
        /// </summary>
        public static MessageStrings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MessageStrings();
                }
                return instance;
            }
        }
        #endregion
               
        public void SetResource()
        {
            try
            {
                CultureInfo ci = Thread.CurrentThread.CurrentUICulture;

                // For culture en-GB the path becomes StartupPath\en-GB\DbLoginLib.resources.dll.
                string strLocal = Path.Combine(ci.Name, "DbLoginLib.resources.dll");
                strLocal = Path.Combine(Application.StartupPath, strLocal);
                Assembly localizedAssembly = Assembly.LoadFile(strLocal);

                // The base name must match the resource embedded in that assembly, e.g.
                // DbLoginLib.Message.en-GB.
                string strLocallanguageFile = "DbLoginLib.Message." + ci.Name;
                resourceManager = new ResourceManager(strLocallanguageFile, localizedAssembly);
            }
            catch (Exception)
            {
                // A missing folder, missing file or bad image clears the manager, so every lookup
                // falls back to empty text or defaults.
                resourceManager = null;
            }
        }

        public void SetResource(ResourceManager resources)
        {
            resourceManager = resources;
        }
        
        public static string GetString(string key)
        {
            string str = string.Empty;
            try
            {
                // A missing key yields empty text; with no manager loaded the call throws
                // NullReferenceException, which the catch also turns into empty text.
                str = (resourceManager.GetString(key) != null) ? resourceManager.GetString(key) : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return str;
        }

        public static string GetString(string key, string strdefault)
        {
            string str = string.Empty;
            // With nothing loaded, the caller's default is returned unchanged.
            if (resourceManager == null)
            {
                return strdefault;
            }
            try
            {
                str = resourceManager.GetString(key);
                // An empty resource value counts as missing, the same as a null one.
                if (string.IsNullOrEmpty(str))
                {
                    str = strdefault;
                }
            }
            catch (Exception)
            {
                str = strdefault;
            }
            return str;
        }

        /// <summary>
        /// Both the resource text and strdefault are composite format strings filled from list,
        /// e.g. "{0} not found" with ["user"] gives "user not found"; a malformed strdefault throws
        /// out of this method.
        /// </summary>
        public static string GetString(string key, string strdefault, string[] list)
        {
            string str = null;
            string message = string.Empty;
            if (resourceManager == null)
            {
                return string.Format(strdefault, list);
            }
            try
            {
                str = resourceManager.GetString(key);
                if (string.IsNullOrEmpty(str))
                {
                    message = string.Format(strdefault, list);
                }
                else
                {
                    message = string.Format(str, list);
                }
            }
            catch (Exception)
            {
                // A format error in the resource text lands here and is retried with the default
                // text.
                message = string.Format(strdefault, list);
            }
            return message;
        }

        public static bool IsLanguageExisted(string cultureName)
        {
            try
            {
                // Returns true only when the culture name is valid and its resource DLL loads from
                // the startup folder; the load itself is the existence test.
                CultureInfo ci = new CultureInfo(cultureName);
                string strLocal = Path.Combine(ci.Name, "DbLoginLib.resources.dll");
                strLocal = Path.Combine(Application.StartupPath, strLocal);
                Assembly localizedAssembly = Assembly.LoadFile(strLocal);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public void ApplyCulture(CultureInfo ci)
        {
            // An empty name is the invariant culture, meaning no language was chosen, so a
            // language is detected instead.
            if (ci.Name == "")
            {
                //old version window
                if (Environment.OSVersion.Version.Major <= 5)
                {
                    if (!IsLanguageExisted(InputLanguage.CurrentInputLanguage.Culture.Name))
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                    }
                    else
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(InputLanguage.CurrentInputLanguage.Culture.Name);
                    }
                }
                else if (!IsLanguageExisted(Thread.CurrentThread.CurrentUICulture.Name))
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                }
            }
            else
            {
                // An explicit culture is applied without checking for its DLL; if it is missing,
                // LoadResource keeps the previously loaded manager.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(ci.Name);
            }
            // Re-read so the load uses whichever culture was settled above.
            ci = Thread.CurrentThread.CurrentUICulture;
            try
            {
                LoadResource(ci);
                // A failed load is not reported to the caller; lookups simply keep falling back.
                if (resourceManager == null)
                {
                    throw new Exception("Can not load resource file");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same path and base-name rule as SetResource(), but a failure keeps the existing
        /// manager instead of clearing it; a null culture means the thread's current UI culture.
        /// </summary>
        private void LoadResource(CultureInfo ci)
        {
            if (ci == null)
            {
                ci = Thread.CurrentThread.CurrentUICulture;
            }
            try
            {
                string strLocal = Path.Combine(ci.Name, "DbLoginLib.resources.dll");
                strLocal = Path.Combine(Application.StartupPath, strLocal);
                Assembly localizedAssembly = Assembly.LoadFile(strLocal);

                string strLocallanguageFile = "DbLoginLib.Message." + ci.Name;
                resourceManager = new ResourceManager(strLocallanguageFile, localizedAssembly);
            }
            catch (Exception)
            {
            }

        }

        
    }

}
