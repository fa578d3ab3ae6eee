/*
 * Finds a style folder and a style name, starting from built-in defaults. Machine registry values
 * replace these defaults, and current-user values then replace the result. From the combined
 * folder it loads the control styles into the Infragistics StyleManager and the form skin into a
 * VisualStyler, each only when its file exists. The skin also needs a license object taken from
 * the named resource. It then writes the icon and logo paths into the loaded appSettings section
 * for later readers, and it returns false on every path.
 */
using System;
using Microsoft.Win32;
using Infragistics.Win.AppStyling;
using SkinSoft.VisualStyler;
using SkinSoft.VisualStyler.Licensing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Configuration;
using System.IO;


namespace SyriRia
{
    public class V1Styling
    {
       static public bool ApplyStyling(string resourceName, bool loadFavIcon)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Styles");
            // These defaults apply when neither registry key exists: the "ElviRa Shared\Styles"
            // folder under Common Program Files and the style "Current".
            string allUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            string styleFolder = Path.Combine(allUserFolder, @"ElviRa Shared\Styles");
            string selectedStyle = "Current";

            key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ElviRa\Style");
             if (key != null)
            {
                styleFolder = (String)key.GetValue("StylePath", styleFolder);
                selectedStyle = (string)key.GetValue("Style", selectedStyle);
                key.Close();
            }

            // This is read after the machine key so user values win. GetValue with a default keeps
            // the earlier value when a value name is absent.
            key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ElviRa\Style");
            if (key != null)
            {
                styleFolder = (String)key.GetValue("StylePath", styleFolder);
                selectedStyle = (string)key.GetValue("Style", selectedStyle);
                key.Close();
            }

            // An empty folder or style name from the registry skips all styling and all settings.
            if (!string.IsNullOrEmpty(styleFolder) && !string.IsNullOrEmpty(selectedStyle))
            {
                // The files are looked up as <StylePath>\<Style>\Controls.isl and
                // <StylePath>\<Style>\Forms.vssf.
                styleFolder = Path.Combine(styleFolder, selectedStyle);

                string islFile = Path.Combine(styleFolder, @"Controls.isl");
                string vssfFile = Path.Combine(styleFolder, @"Forms.vssf");

                if (File.Exists(islFile))
                {
                    StyleManager.Load(islFile);
                }

                if (File.Exists(vssfFile))
                {
                    VisualStyler vs = new VisualStyler();
                    ResourceManager resourceManager = new ResourceManager(resourceName, Assembly.GetExecutingAssembly());
                	if (vs != null && resourceManager != null)
					{
						// The license comes from the resource set named by resourceName. If that
						// entry yields no object, the skin file is not loaded.
						vs.License = (SkinSoft.VisualStyler.Licensing.VisualStylerLicense)resourceManager.GetObject("visualStyler1.License");
						if (vs.License != null)
						{
							vs.TargetControls = TargetControls.Controls | TargetControls.Forms;
							vs.LoadVisualStyle(vssfFile);
						}
					}
				}

				// The icon is set only on request. The logo path is always set, with no check that
				// the file exists.
				if (loadFavIcon)
				{
					SetAppSetting("ApplicationIcon", Path.Combine(styleFolder, "favicon.ico"));
				}
				SetAppSetting("BranchLogo", Path.Combine(styleFolder, "masterlogo.jpg"));
			}
            return false;
        }

        // ConfigurationManager.AppSettings hands out a read-only copy of the loaded appSettings
        // section, so the value goes into that loaded section, where every later reader (LoginForm) finds it.
        static void SetAppSetting(string key, string value)
        {
            object configSystem = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);
            Configuration config = (Configuration)configSystem.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(configSystem, null);
            // Removing the key first ensures it ends up holding only the new value.
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
        }
    }
}
