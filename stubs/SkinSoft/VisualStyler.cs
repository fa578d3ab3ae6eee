// Stand-in for SkinSoft.VisualStyler, the outside form-skinning library V1Styling calls. A skin is only
// loaded with a licence object, and none is made here, so styling stays off unless one is supplied.
using System;
using System.IO;
using SkinSoft.VisualStyler.Licensing;

namespace SkinSoft.VisualStyler
{
	[Flags]
	public enum TargetControls { None = 0, Controls = 1, Forms = 2 }

	public class VisualStyler
	{
		private VisualStylerLicense m_license;
		private TargetControls m_targetcontrols;

		public VisualStyler() { }

		public VisualStylerLicense License { get { return m_license; } set { m_license = value; } }
		public TargetControls TargetControls { get { return m_targetcontrols; } set { m_targetcontrols = value; } }

		public void LoadVisualStyle(string fileName)
		{
			if (m_license == null) throw new InvalidOperationException("No VisualStyler licence: the style is not loaded.");
			if (!File.Exists(fileName)) throw new FileNotFoundException(fileName);
		}
	}
}

namespace SkinSoft.VisualStyler.Licensing
{
	/// <summary>The licence object the caller reads from its resources; this stand-in never makes one.</summary>
	public class VisualStylerLicense
	{
	}
}
