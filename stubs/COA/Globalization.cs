// Stand-in for COA.Globalization (MessageFactory, UIFactory), the outside library the client localises
// its messages and form captions with. Modelled on DbLoginLib.MessageStrings: the text tables are the
// program's resources "<entry assembly>.Messages" and "<entry assembly>.UI" with their culture satellites;
// where no table holds a key, the caller's default text is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace COA.Globalization
{
	internal static class CultureTables
	{
		/// <summary>"" keeps the current UI culture (the Windows default); another name switches to it.</summary>
		internal static CultureInfo Switch(CultureInfo ci)
		{
			if (ci != null && ci.Name != "")
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(ci.Name);
			}
			return Thread.CurrentThread.CurrentUICulture;
		}

		internal static ResourceManager Open(string table)
		{
			Assembly assembly = Assembly.GetEntryAssembly();
			if (assembly == null) return null;
			string basename = assembly.GetName().Name + "." + table;
			return new ResourceManager(basename, assembly);
		}

		internal static string Lookup(ResourceManager manager, string key, CultureInfo culture)
		{
			if (manager == null || string.IsNullOrEmpty(key)) return null;
			try
			{
				return manager.GetString(key, culture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}

	public class MessageFactory
	{
		private static MessageFactory m_instance;
		private ResourceManager m_resourcemanager;
		private CultureInfo m_culture;

		public static MessageFactory Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new MessageFactory();
				}
				return m_instance;
			}
		}

		public void InitializeResource()
		{
			m_resourcemanager = CultureTables.Open("Messages");
			m_culture = Thread.CurrentThread.CurrentUICulture;
		}

		public void ApplyCulture(CultureInfo ci)
		{
			m_culture = CultureTables.Switch(ci);
		}

		public static string GetString(string key, string defaultText)
		{
			MessageFactory factory = Instance;
			string str = CultureTables.Lookup(factory.m_resourcemanager, key, factory.m_culture ?? Thread.CurrentThread.CurrentUICulture);
			return string.IsNullOrEmpty(str) ? defaultText : str;
		}
	}

	/// <summary>Keeps the forms added to it; their captions come from the UI table under "form.control" keys.</summary>
	public class UIFactory
	{
		private static UIFactory m_instance;
		private ResourceManager m_resourcemanager;
		private CultureInfo m_culture;
		private List<Form> m_forms = new List<Form>();
		private Dictionary<object, string> m_defaulttexts = new Dictionary<object, string>();

		public static UIFactory Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new UIFactory();
				}
				return m_instance;
			}
		}

		public void InitializeResource()
		{
			m_resourcemanager = CultureTables.Open("UI");
			m_culture = Thread.CurrentThread.CurrentUICulture;
		}

		public void AddForm(Form form)
		{
			if (form == null || m_forms.Contains(form)) return;
			m_forms.Add(form);
			form.Disposed += delegate { m_forms.Remove(form); };
			ApplyToForm(form);
		}

		public void ApplyCulture(CultureInfo ci)
		{
			m_culture = CultureTables.Switch(ci);
			foreach (Form form in m_forms.ToArray())
			{
				ApplyToForm(form);
			}
		}

		private void ApplyToForm(Form form)
		{
			string formname = string.IsNullOrEmpty(form.Name) ? form.GetType().Name : form.Name;
			ApplyText(form, formname, form.Text, delegate(string s) { form.Text = s; });
			ApplyToControls(formname, form.Controls);
		}

		private void ApplyToControls(string formname, Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				Control current = control;
				if (!string.IsNullOrEmpty(current.Name))
				{
					ApplyText(current, formname + "." + current.Name, current.Text, delegate(string s) { current.Text = s; });
				}
				ToolStrip strip = current as ToolStrip;
				if (strip != null)
				{
					ApplyToItems(formname, strip.Items);
				}
				ApplyToControls(formname, current.Controls);
			}
		}

		private void ApplyToItems(string formname, ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				ToolStripItem current = item;
				if (!string.IsNullOrEmpty(current.Name))
				{
					ApplyText(current, formname + "." + current.Name, current.Text, delegate(string s) { current.Text = s; });
				}
				ToolStripDropDownItem dropdown = current as ToolStripDropDownItem;
				if (dropdown != null)
				{
					ApplyToItems(formname, dropdown.DropDownItems);
				}
			}
		}

		/// <summary>The table's text for the key; without one, the text the element had when its form was added.</summary>
		private void ApplyText(object element, string key, string text, Action<string> set)
		{
			string original;
			if (!m_defaulttexts.TryGetValue(element, out original))
			{
				original = text;
				m_defaulttexts[element] = original;
			}
			string str = CultureTables.Lookup(m_resourcemanager, key, m_culture ?? Thread.CurrentThread.CurrentUICulture);
			string wanted = string.IsNullOrEmpty(str) ? original : str;
			if (wanted != text)
			{
				set(wanted);
			}
		}
	}
}
