using System;
using System.Windows.Forms;
using System.IO;

namespace SyriRia
{
    public class HelpFile
    {
        /// <summary>
        /// The help file is always looked for in the ElviRa Shared\Help folder under Common
        /// Files. The F1, mniHelp and F2 keys replace the helpname passed in, and any other key
        /// keeps it. Always returns true.
        /// </summary>
        public static bool GetHelp(Control ctlparent, string topic, string helpname, string key)
        {
            string programfiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            string strHelpPath = Path.Combine(programfiles, @"ElviRa Shared\Help\");
            string filename = string.Empty;

            switch (key)
            {
                case "F1":
                case "mniHelp":
                    helpname = "elvira";
                    break;
                case "F2":
                    helpname = "helpname";
                    break;
            }
            filename = strHelpPath + helpname + ".chm";
            Help.ShowHelp(ctlparent, filename, HelpNavigator.TopicId, topic);
            return true;
        }
    }
}
