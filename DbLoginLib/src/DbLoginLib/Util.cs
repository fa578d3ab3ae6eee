/*
 * Declares three delegate types that each take a single string: an environment name, a language
 * name or a status text.
 */
using COA;
using COA.Infrastructure;
using COA.Infrastructure.Common;
using Infragistics.Win;
using System.Resources;
using System.Windows.Forms;
using SyriRia;

namespace DbLoginLib
{
	public static class Util
	{
		public delegate void ChangeEnvironment(string EvnName);
		public delegate void ChangeLanguage(string LanguageName);
		public delegate void UpdateStatus(string status);
	} //End of Class
}
