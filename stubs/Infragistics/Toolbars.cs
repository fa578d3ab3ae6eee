// Stand-in for the Infragistics WinForms toolbars manager (Infragistics.Win.UltraWinToolbars): the manager
// keeps its root tools and toolbars; a dock area shows the toolbars docked at its side as a ToolStrip and a
// click on a button raises the manager's ToolClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum DockedPosition { Top, Bottom, Left, Right }

	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

	public class ToolClickEventArgs : EventArgs
	{
		private ToolBase m_tool;
		public ToolClickEventArgs(ToolBase tool) { m_tool = tool; }
		public ToolBase Tool { get { return m_tool; } }
	}

	public class AppearancesHolder
	{
		public Appearance Appearance { get; set; }
	}

	public class SharedProps
	{
		private AppearancesHolder m_appearanceslarge = new AppearancesHolder();
		private string m_caption = string.Empty;
		private bool m_enabled = true;
		internal event EventHandler Changed;
		public AppearancesHolder AppearancesLarge { get { return m_appearanceslarge; } }
		public string Caption { get { return m_caption; } set { m_caption = value; OnChanged(); } }
		public bool Enabled { get { return m_enabled; } set { m_enabled = value; OnChanged(); } }
		private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
	}

	public class ToolBase
	{
		private string m_key;
		private SharedProps m_sharedprops = new SharedProps();
		internal UltraToolbarsManager m_manager;

		public ToolBase(string key) { m_key = key; }
		public string Key { get { return m_key; } }

		/// <summary>Props shared by every instance of a tool key: the manager's root tool holds them.</summary>
		public SharedProps SharedProps
		{
			get
			{
				ToolBase root = m_manager == null ? null : m_manager.Tools[m_key];
				return (root == null || root == this) ? m_sharedprops : root.SharedProps;
			}
		}
		public SharedProps SharedPropsInternal { get { return SharedProps; } }
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key) { }
	}

	public class ToolsCollection : IEnumerable<ToolBase>
	{
		protected List<ToolBase> m_tools = new List<ToolBase>();
		internal event EventHandler Changed;
		public void AddRange(ToolBase[] tools)
		{
			m_tools.AddRange(tools);
			OnChanged();
		}
		protected void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
		public IEnumerator<ToolBase> GetEnumerator() { return m_tools.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_tools.GetEnumerator(); }
	}

	public class RootToolsCollection : ToolsCollection
	{
		public ToolBase this[string key]
		{
			get
			{
				foreach (ToolBase tool in m_tools)
					if (tool.Key == key) return tool;
				return null;
			}
		}
	}

	public class UltraToolbar
	{
		private string m_key;
		private ToolsCollection m_tools = new ToolsCollection();
		public UltraToolbar(string key) { m_key = key; }
		public string Key { get { return m_key; } }
		public int DockedColumn { get; set; }
		public int DockedRow { get; set; }
		public DockedPosition DockedPosition { get; set; }
		public string Text { get; set; }
		public ToolsCollection NonInheritedTools { get { return m_tools; } }
	}

	public class ToolbarsCollection : IEnumerable<UltraToolbar>
	{
		private List<UltraToolbar> m_toolbars = new List<UltraToolbar>();
		internal event EventHandler Changed;
		public void AddRange(UltraToolbar[] toolbars)
		{
			m_toolbars.AddRange(toolbars);
			if (Changed != null) Changed(this, EventArgs.Empty);
		}
		public IEnumerator<UltraToolbar> GetEnumerator() { return m_toolbars.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_toolbars.GetEnumerator(); }
	}

	public class ToolbarSettings
	{
		public DefaultableBoolean AllowCustomize { get; set; }
		public DefaultableBoolean AllowFloating { get; set; }
		public DefaultableBoolean UseLargeImages { get; set; }
	}

	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		private RootToolsCollection m_tools = new RootToolsCollection();
		private ToolbarsCollection m_toolbars = new ToolbarsCollection();
		private ToolbarSettings m_toolbarsettings = new ToolbarSettings();
		public event ToolClickEventHandler ToolClick;
		internal event EventHandler ToolbarsChanged;

		public UltraToolbarsManager(IContainer container)
		{
			if (container != null) container.Add(this);
			m_tools.Changed += delegate { OnToolbarsChanged(); };
			m_toolbars.Changed += delegate { OnToolbarsChanged(); };
		}

		public int DesignerFlags { get; set; }
		public Control DockWithinContainer { get; set; }
		public Type DockWithinContainerBaseType { get; set; }
		public bool LockToolbars { get; set; }
		public ToolbarSettings ToolbarSettings { get { return m_toolbarsettings; } }
		public ToolbarsCollection Toolbars { get { return m_toolbars; } }
		public RootToolsCollection Tools { get { return m_tools; } }

		private void OnToolbarsChanged()
		{
			foreach (ToolBase tool in m_tools) tool.m_manager = this;
			foreach (UltraToolbar toolbar in m_toolbars)
				foreach (ToolBase tool in toolbar.NonInheritedTools) tool.m_manager = this;
			if (ToolbarsChanged != null) ToolbarsChanged(this, EventArgs.Empty);
		}

		internal void OnToolClick(ToolBase tool)
		{
			if (ToolClick != null) ToolClick(this, new ToolClickEventArgs(tool));
		}

		public void BeginInit() { }
		public void EndInit() { OnToolbarsChanged(); }
	}

	/// <summary>Shows the manager's toolbars docked at this side as a ToolStrip.</summary>
	public class UltraToolbarsDockArea : Control
	{
		private UltraToolbarsManager m_manager;
		private DockedPosition m_dockedposition;
		private ToolStrip m_strip;

		public UltraToolbarsDockArea() { }

		public DockedPosition DockedPosition
		{
			get { return m_dockedposition; }
			set
			{
				m_dockedposition = value;
				Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
				Rebuild();
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return m_manager; }
			set
			{
				if (m_manager != null) m_manager.ToolbarsChanged -= OnManagerChanged;
				m_manager = value;
				if (m_manager != null) m_manager.ToolbarsChanged += OnManagerChanged;
				Rebuild();
			}
		}

		private void OnManagerChanged(object sender, EventArgs e) { Rebuild(); }

		/// <summary>
		/// Every tool of every toolbar docked at this side becomes one button in a single plain
		/// ToolStrip. DockedRow, DockedColumn, Text, LockToolbars and ToolbarSettings are not used
		/// here, whereas the Infragistics dock area arranges toolbars by row and column and honours
		/// those settings.
		/// </summary>
		private void Rebuild()
		{
			if (m_strip != null)
			{
				Controls.Remove(m_strip);
				m_strip.Dispose();
				m_strip = null;
			}
			if (m_manager == null) return;
			List<ToolBase> tools = new List<ToolBase>();
			foreach (UltraToolbar toolbar in m_manager.Toolbars)
				if (toolbar.DockedPosition == m_dockedposition)
					tools.AddRange(toolbar.NonInheritedTools);
			if (tools.Count == 0) return;
			m_strip = new ToolStrip();
			m_strip.Dock = DockStyle.Fill;
			m_strip.GripStyle = ToolStripGripStyle.Hidden;
			if (m_dockedposition == DockedPosition.Left || m_dockedposition == DockedPosition.Right)
				m_strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			foreach (ToolBase tool in tools)
			{
				ToolBase current = tool;
				ToolStripButton button = new ToolStripButton();
				button.Click += delegate { m_manager.OnToolClick(current); };
				SharedProps props = tool.SharedProps;
				EventHandler update = delegate
				{
					button.Text = props.Caption;
					button.Enabled = props.Enabled;
					button.Image = props.AppearancesLarge.Appearance == null ? null : props.AppearancesLarge.Appearance.Image as Image;
					button.DisplayStyle = button.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
				};
				props.Changed += update;
				update(null, EventArgs.Empty);
				m_strip.Items.Add(button);
			}
			Controls.Add(m_strip);
		}
	}
}
