// Stand-in for the Infragistics WinForms misc controls (Infragistics.Win.Misc): button, label and panel,
// each built on the nearest WinForms control. Appearance settings are kept, not painted.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public class UltraButton : Button
	{
		public UltraButton() { }
	}

	public class UltraLabel : Label
	{
		private Appearance m_appearance = new Appearance();
		private bool m_useappstyling = true;
		public UltraLabel() { }
		public Appearance Appearance { get { return m_appearance; } set { m_appearance = value ?? new Appearance(); } }
		public bool UseAppStyling { get { return m_useappstyling; } set { m_useappstyling = value; } }
	}

	/// <summary>A panel whose children live in ClientArea; PaintClient is raised when the client area paints.</summary>
	public class UltraPanel : Panel
	{
		private Panel m_clientarea;
		private UIElementBorderStyle m_borderstyle;
		public event PaintEventHandler PaintClient;

		public UltraPanel()
		{
			m_clientarea = new Panel();
			m_clientarea.Dock = DockStyle.Fill;
			m_clientarea.Paint += delegate(object sender, PaintEventArgs e) { if (PaintClient != null) PaintClient(this, e); };
			Controls.Add(m_clientarea);
		}

		public Control ClientArea { get { return m_clientarea; } }

		public new UIElementBorderStyle BorderStyle
		{
			get { return m_borderstyle; }
			set
			{
				m_borderstyle = value;
				base.BorderStyle = (value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
			}
		}
	}
}
