// Stand-in for the Infragistics WinForms shared library (Infragistics.Win): appearances, value lists,
// embeddable editors, UI elements and draw filters, as far as the DbCapture forms use them.
// Appearance settings are kept as plain values; nothing is painted from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum AutoCompleteMode { Default, None, Append }
	[Flags]
	public enum DrawPhase { None = 0, BeforeDrawElement = 1, BeforeDrawTheme = 2, BeforeDrawImage = 4 }
	public enum DropDownStyle { Default, DropDown, DropDownList }
	public enum GradientAlignment { Default, Element }
	public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal }
	public enum HAlign { Default, Left, Right }
	public enum VAlign { Default, Top, Middle, Bottom }
	public enum HeaderStyle { Default, Standard, WindowsXPCommand }
	public enum TextTrimming { Default, None, EllipsisCharacter }
	public enum UIElementBorderStyle { Default, None, Solid, Dotted, Etched }

	public class FontData
	{
		private DefaultableBoolean m_bold = DefaultableBoolean.Default;
		public DefaultableBoolean Bold { get { return m_bold; } set { m_bold = value; } }
	}

	public class Appearance
	{
		private FontData m_fontdata = new FontData();
		public Appearance() { }
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public Color BorderColor { get; set; }
		public Color ForeColor { get; set; }
		public FontData FontData { get { return m_fontdata; } }
		public object Image { get; set; }
		public VAlign ImageVAlign { get; set; }
		public HAlign TextHAlign { get; set; }
		public VAlign TextVAlign { get; set; }
		public TextTrimming TextTrimming { get; set; }
		public string TextHAlignAsString
		{
			get { return TextHAlign.ToString(); }
			set { HAlign a; TextHAlign = Enum.TryParse(value, true, out a) ? a : HAlign.Default; }
		}
		public string TextVAlignAsString
		{
			get { return TextVAlign.ToString(); }
			set { VAlign a; TextVAlign = Enum.TryParse(value, true, out a) ? a : VAlign.Default; }
		}
	}

	/// <summary>What an editor or cell can take its list of allowed values from.</summary>
	public interface IValueList
	{
		/// <summary>The display text for a data value, or null when the list does not hold it.</summary>
		string GetText(object dataValue);
		/// <summary>The (data value, display text) pairs of the list.</summary>
		IEnumerable<KeyValuePair<object, string>> GetItems();
	}

	public class ValueListItem
	{
		private object m_datavalue;
		private string m_displaytext;
		private Appearance m_appearance;
		public ValueListItem(object dataValue) : this(dataValue, null) { }
		public ValueListItem(object dataValue, string displayText)
		{
			m_datavalue = dataValue;
			m_displaytext = displayText;
		}
		public object DataValue { get { return m_datavalue; } set { m_datavalue = value; } }
		public string DisplayText
		{
			get { return m_displaytext ?? (m_datavalue == null ? string.Empty : m_datavalue.ToString()); }
			set { m_displaytext = value; }
		}
		public Appearance Appearance { get { if (m_appearance == null) m_appearance = new Appearance(); return m_appearance; } }
		public override string ToString() { return DisplayText; }
	}

	public class ValueListItemsCollection : IEnumerable<ValueListItem>
	{
		private List<ValueListItem> m_items = new List<ValueListItem>();
		internal event EventHandler Changed;
		public ValueListItem Add(object dataValue) { return Add(dataValue, null); }
		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			Add(item);
			return item;
		}
		public int Add(ValueListItem item)
		{
			m_items.Add(item);
			if (Changed != null) Changed(this, EventArgs.Empty);
			return m_items.Count - 1;
		}
		public void Clear()
		{
			m_items.Clear();
			if (Changed != null) Changed(this, EventArgs.Empty);
		}
		public int Count { get { return m_items.Count; } }
		public ValueListItem this[int index] { get { return m_items[index]; } }
		public IEnumerator<ValueListItem> GetEnumerator() { return m_items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
	}

	public class ValueList : IValueList
	{
		private ValueListItemsCollection m_items = new ValueListItemsCollection();
		public ValueList() { }
		public ValueListItemsCollection ValueListItems { get { return m_items; } }
		public string GetText(object dataValue)
		{
			foreach (ValueListItem item in m_items)
			{
				if (object.Equals(item.DataValue, dataValue) || (item.DataValue != null && dataValue != null && item.DataValue.ToString() == dataValue.ToString()))
					return item.DisplayText;
			}
			return null;
		}
		public IEnumerable<KeyValuePair<object, string>> GetItems()
		{
			foreach (ValueListItem item in m_items)
				yield return new KeyValuePair<object, string>(item.DataValue, item.DisplayText);
		}
	}

	/// <summary>An editor a grid cell can be given; the grid shows it as a text box, a drop-down list or an image.</summary>
	public class EmbeddableEditorBase
	{
		private UltraWinEditors.DefaultEditorOwner m_owner;
		protected EmbeddableEditorBase(UltraWinEditors.DefaultEditorOwner owner) { m_owner = owner; }
		public virtual string EditorSharedObjectName { get { return GetType().Name; } }
		/// <summary>The value list the owner's settings name, if any.</summary>
		public IValueList ValueList { get { return m_owner == null || m_owner.Settings == null ? null : m_owner.Settings.ValueList; } }
	}

	public class EditorWithText : EmbeddableEditorBase
	{
		public EditorWithText(UltraWinEditors.DefaultEditorOwner defaultOwner) : base(defaultOwner) { }
	}

	public class EditorWithCombo : EditorWithText
	{
		public EditorWithCombo(UltraWinEditors.DefaultEditorOwner defaultOwner) : base(defaultOwner) { }
	}

	public class EmbeddableImageRenderer : EmbeddableEditorBase
	{
		public EmbeddableImageRenderer() : base(null) { }
	}

	/// <summary>A part of a control on screen (a cell, a header, an image in a cell), found by hit-testing.</summary>
	public class UIElement
	{
		private UIElement m_parent;
		private Rectangle m_rect;
		private object[] m_contexts;
		private Func<Point, UIElement> m_hittest;

		public UIElement(UIElement parent, Rectangle rect, params object[] contexts)
		{
			m_parent = parent;
			m_rect = rect;
			m_contexts = contexts ?? new object[0];
		}

		/// <summary>For a control's main element: hit-testing is done by the given function.</summary>
		public UIElement(Rectangle rect, Func<Point, UIElement> hitTest) : this(null, rect)
		{
			m_hittest = hitTest;
		}

		public Rectangle Rect { get { return m_rect; } }

		public virtual object SelectableItem
		{
			get
			{
				foreach (object o in m_contexts)
					if (o != null && o.GetType().Name == "UltraGridCell") return o;
				return m_parent == null ? null : m_parent.SelectableItem;
			}
		}

		public object GetContext(Type type) { return GetContext(type, true); }

		public object GetContext(Type type, bool checkParentElementContexts)
		{
			foreach (object o in m_contexts)
				if (o != null && type.IsInstanceOfType(o)) return o;
			if (checkParentElementContexts && m_parent != null) return m_parent.GetContext(type, true);
			return null;
		}

		/// <summary>
		/// Hit-testing here goes only as far as the given function, or this element's own
		/// rectangle, and never searches child elements, unlike Infragistics, where
		/// ElementFromPoint returns the deepest child element under the point.
		/// </summary>
		public UIElement ElementFromPoint(Point point)
		{
			if (m_hittest != null) return m_hittest(point);
			return m_rect.Contains(point) ? this : null;
		}
	}

	public class ImageUIElement : UIElement
	{
		public ImageUIElement(UIElement parent, Rectangle rect) : base(parent, rect) { }
	}

	public struct UIElementDrawParams
	{
		private UIElement m_element;
		private Graphics m_graphics;
		public UIElementDrawParams(UIElement element, Graphics graphics) { m_element = element; m_graphics = graphics; }
		public UIElement Element { get { return m_element; } }
		public Graphics Graphics { get { return m_graphics; } }
	}

	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}
}

namespace Infragistics.Win.AppStyling
{
	/// <summary>Application style library loader. Styles are not painted here; a missing file still fails.</summary>
	public static class StyleManager
	{
		public static void Load(string fileName)
		{
			if (!System.IO.File.Exists(fileName)) throw new System.IO.FileNotFoundException(fileName);
		}
	}
}
