// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): enums, event arguments,
// layout, override, bands, columns and headers. Layout and appearance settings are kept as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Infragistics.Win.UltraWinGrid
{
	public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
	public enum AllowAddNew { Default, No, Yes, FixedAddRowOnBottom, FixedAddRowOnTop, FixedSingleOnTop }
	public enum AllowColMoving { Default, NotAllowed, WithinGroup }
	public enum AllowMultiCellOperation { Default, None, All }
	public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
	public enum ButtonDisplayStyle { OnMouseEnter, Always }
	public enum CellClickAction { Default, Edit, EditAndSelectText }
	public enum ColumnDisplayOrder { SameAsGrid, Alphabetical }
	public enum ColumnStyle { Default, Edit, DropDown, DropDownList }
	public enum FilterUIType { Default, FilterRow }
	public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
	public enum PerformAutoSizeType { None, VisibleRows }
	public enum PosChanged { Moved, Sized, Hidden }
	public enum PropertyCategories { All, Bands }
	public enum RowScrollAction { LineUp, LineDown }
	public enum RowSelectorHeaderStyle { Default, None, ColumnChooserButton }
	public enum RowSelectorNumberStyle { Default, None, RowIndex }
	public enum RowSizing { Default, AutoFixed }
	public enum ScrollBounds { Default, ScrollToFill, ScrollToLastItem }
	public enum ScrollStyle { Default, Immediate }
	public enum SelectType { Default, None, Single, Extended }
	public enum SortIndicator { None, Disabled, Ascending }
	public enum SpecialRowSeparator { Default, None, FilterRow }
	public enum SupportDataErrorInfo { Default, None, RowsAndCells }
	public enum UltraGridAction { DeactivateCell, EnterEditMode, ExitEditMode, NextCellByTab, PrevCellByTab }
	public enum ViewStyle { MultiBand, SingleBand }
	public enum ViewStyleBand { Vertical, OutlookGroupBy }

	public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
	public delegate void AfterRowEditTemplateClosedEventHandler(object sender, AfterRowEditTemplateClosedEventArgs e);
	public delegate void AfterRowFixedStateChangedEventHandler(object sender, AfterRowFixedStateChangedEventArgs e);
	public delegate void BeforeColPosChangedEventHandler(object sender, BeforeColPosChangedEventArgs e);
	public delegate void BeforeColumnChooserDisplayedEventHandler(object sender, BeforeColumnChooserDisplayedEventArgs e);
	public delegate void BeforeRowEditTemplateClosedEventHandler(object sender, BeforeRowEditTemplateClosedEventArgs e);
	public delegate void BeforeRowFixedStateChangedEventHandler(object sender, BeforeRowFixedStateChangedEventArgs e);
	public delegate void BeforeRowInsertEventHandler(object sender, BeforeRowInsertEventArgs e);
	public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
	public delegate void CancelableRowEventHandler(object sender, CancelableRowEventArgs e);
	public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
	public delegate void RowEventHandler(object sender, RowEventArgs e);

	public class AfterColPosChangedEventArgs : EventArgs
	{
		private PosChanged m_poschanged;
		private ColumnHeader[] m_headers;
		public AfterColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] headers) { m_poschanged = posChanged; m_headers = headers; }
		public PosChanged PosChanged { get { return m_poschanged; } }
		public ColumnHeader[] ColumnHeaders { get { return m_headers; } }
	}
	public class AfterRowEditTemplateClosedEventArgs : EventArgs { }
	public class AfterRowFixedStateChangedEventArgs : EventArgs { }
	public class BeforeRowEditTemplateClosedEventArgs : CancelEventArgs { }
	public class BeforeRowFixedStateChangedEventArgs : CancelEventArgs { }

	public class BeforeColPosChangedEventArgs : CancelEventArgs
	{
		private PosChanged m_poschanged;
		private ColumnHeader[] m_headers;
		public BeforeColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] headers) { m_poschanged = posChanged; m_headers = headers; }
		public PosChanged PosChanged { get { return m_poschanged; } }
		public ColumnHeader[] ColumnHeaders { get { return m_headers; } }
	}

	public class BeforeColumnChooserDisplayedEventArgs : CancelEventArgs
	{
		private ColumnChooserDialog m_dialog;
		public BeforeColumnChooserDisplayedEventArgs(ColumnChooserDialog dialog) { m_dialog = dialog; }
		public ColumnChooserDialog Dialog { get { return m_dialog; } }
	}

	public class BeforeRowInsertEventArgs : CancelEventArgs { }

	public class CancelableCellEventArgs : CancelEventArgs
	{
		private UltraGridCell m_cell;
		public CancelableCellEventArgs(UltraGridCell cell) { m_cell = cell; }
		public UltraGridCell Cell { get { return m_cell; } }
	}

	public class CancelableRowEventArgs : CancelEventArgs
	{
		private UltraGridRow m_row;
		public CancelableRowEventArgs(UltraGridRow row) { m_row = row; }
		public UltraGridRow Row { get { return m_row; } }
	}

	public class DoubleClickCellEventArgs : EventArgs
	{
		private UltraGridCell m_cell;
		public DoubleClickCellEventArgs(UltraGridCell cell) { m_cell = cell; }
		public UltraGridCell Cell { get { return m_cell; } }
	}

	public class ErrorEventArgs : EventArgs
	{
		private string m_errortext;
		public ErrorEventArgs(string errorText) { m_errortext = errorText; }
		public bool Cancel { get; set; }
		public string ErrorText { get { return m_errortext; } }
	}

	public class InitializeLayoutEventArgs : EventArgs
	{
		private UltraGridLayout m_layout;
		public InitializeLayoutEventArgs(UltraGridLayout layout) { m_layout = layout; }
		public UltraGridLayout Layout { get { return m_layout; } }
	}

	public class InitializeRowEventArgs : EventArgs
	{
		private UltraGridRow m_row;
		public InitializeRowEventArgs(UltraGridRow row) { m_row = row; }
		public UltraGridRow Row { get { return m_row; } }
	}

	public class RowEventArgs : EventArgs
	{
		private UltraGridRow m_row;
		public RowEventArgs(UltraGridRow row) { m_row = row; }
		public UltraGridRow Row { get { return m_row; } }
	}

	public class UltraGridColumnChooser : Control
	{
		public ColumnDisplayOrder ColumnDisplayOrder { get; set; }
	}

	public class ColumnChooserDialog : Form
	{
		private UltraGridColumnChooser m_chooser = new UltraGridColumnChooser();
		public UltraGridColumnChooser ColumnChooserControl { get { return m_chooser; } }
	}

	public class EmptyRowSettings
	{
		public bool ShowEmptyRows { get; set; }
	}

	public class GroupByBox
	{
		public Appearance Appearance { get; set; }
		public Appearance BandLabelAppearance { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public bool Hidden { get; set; }
		public Appearance PromptAppearance { get; set; }
	}

	public class UltraGridOverride
	{
		private Appearance m_cellappearance = new Appearance();
		private Appearance m_headerappearance = new Appearance();
		private Appearance m_specialrowseparatorappearance = new Appearance();
		private Appearance m_templateaddrowcellappearance = new Appearance();
		private Appearance m_templateaddrowpromptappearance = new Appearance();
		private AllowAddNew m_allowaddnew = AllowAddNew.Default;
		internal event EventHandler Changed;

		public Appearance ActiveCellAppearance { get; set; }
		public Appearance ActiveRowAppearance { get; set; }
		public AllowAddNew AllowAddNew
		{
			get { return m_allowaddnew; }
			set { m_allowaddnew = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}
		private AllowColMoving m_allowcolmoving;
		public AllowColMoving AllowColMoving
		{
			get { return m_allowcolmoving; }
			set { m_allowcolmoving = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}
		public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
		private DefaultableBoolean m_allowrowfiltering;
		public DefaultableBoolean AllowRowFiltering
		{
			get { return m_allowrowfiltering; }
			set { m_allowrowfiltering = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public Appearance CardAreaAppearance { get; set; }
		public Appearance CellAppearance { get { return m_cellappearance; } set { m_cellappearance = value ?? new Appearance(); } }
		public CellClickAction CellClickAction { get; set; }
		public int CellPadding { get; set; }
		public int DefaultRowHeight { get; set; }
		private FilterUIType m_filteruitype;
		public FilterUIType FilterUIType
		{
			get { return m_filteruitype; }
			set { m_filteruitype = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}
		public Appearance GroupByRowAppearance { get; set; }
		public Appearance HeaderAppearance { get { return m_headerappearance; } set { m_headerappearance = value ?? new Appearance(); } }
		public HeaderClickAction HeaderClickAction { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public Appearance RowAppearance { get; set; }
		public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
		private RowSelectorNumberStyle m_rowselectornumberstyle;
		public RowSelectorNumberStyle RowSelectorNumberStyle
		{
			get { return m_rowselectornumberstyle; }
			set { m_rowselectornumberstyle = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}
		public DefaultableBoolean RowSelectors { get; set; }
		public RowSizing RowSizing { get; set; }
		public SelectType SelectTypeCell { get; set; }
		public SelectType SelectTypeCol { get; set; }
		public SelectType SelectTypeRow { get; set; }
		public SpecialRowSeparator SpecialRowSeparator { get; set; }
		public Appearance SpecialRowSeparatorAppearance { get { return m_specialrowseparatorappearance; } }
		public int SpecialRowSeparatorHeight { get; set; }
		public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
		public Appearance TemplateAddRowAppearance { get; set; }
		public Appearance TemplateAddRowCellAppearance { get { return m_templateaddrowcellappearance; } }
		public string TemplateAddRowPrompt { get; set; }
		public Appearance TemplateAddRowPromptAppearance { get { return m_templateaddrowpromptappearance; } }
	}

	public class HeaderBase
	{
		private string m_caption;
		internal event EventHandler Changed;
		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; OnChanged(); }
		}
		protected void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
	}

	public class ColumnHeader : HeaderBase
	{
		private UltraGridColumn m_column;
		private int m_visibleposition;
		internal ColumnHeader(UltraGridColumn column) { m_column = column; }
		public UltraGridColumn Column { get { return m_column; } }
		public int VisiblePosition
		{
			get { return m_visibleposition; }
			set { m_visibleposition = value; OnChanged(); }
		}
	}

	public class UltraGridColumn
	{
		private string m_key;
		private int m_index = -1;
		private bool m_hidden;
		private int m_width = 100;
		private ColumnHeader m_header;
		private Appearance m_cellappearance = new Appearance();
		private Activation m_cellactivation = Activation.AllowEdit;
		private ColumnStyle m_style;
		private IValueList m_valuelist;
		internal Type m_datatype = typeof(object);
		internal UltraGridBand m_band;

		public UltraGridColumn(string key)
		{
			m_key = key;
			m_header = new ColumnHeader(this);
			m_header.Changed += delegate { OnChanged(); };
		}

		public UltraGridColumn(string key, int index, object valueList, int sortIndicatorPosition, SortIndicator sortIndicator, bool hidden) : this(key)
		{
			m_index = index;
			m_valuelist = valueList as IValueList;
			SortIndicator = sortIndicator;
			m_hidden = hidden;
		}

		public string Key { get { return m_key; } }
		public int Index { get { return m_index; } internal set { m_index = value; } }
		public ColumnHeader Header { get { return m_header; } }
		public Appearance CellAppearance { get { return m_cellappearance; } }
		public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
		public AutoCompleteMode AutoCompleteMode { get; set; }
		public SortIndicator SortIndicator { get; set; }
		public bool Hidden { get { return m_hidden; } set { m_hidden = value; OnChanged(); } }
		public int Width { get { return m_width; } set { m_width = value; OnChanged(); } }
		public Activation CellActivation { get { return m_cellactivation; } set { m_cellactivation = value; } }
		public ColumnStyle Style { get { return m_style; } set { m_style = value; OnChanged(); } }
		public IValueList ValueList { get { return m_valuelist; } set { m_valuelist = value; OnChanged(); } }

		private void OnChanged()
		{
			if (m_band != null) m_band.OnColumnChanged(this);
		}
	}

	public class ColumnsCollection : IEnumerable<UltraGridColumn>
	{
		private List<UltraGridColumn> m_columns = new List<UltraGridColumn>();
		private UltraGridBand m_band;
		internal ColumnsCollection(UltraGridBand band) { m_band = band; }

		public int Count { get { return m_columns.Count; } }
		public UltraGridColumn this[int index] { get { return m_columns[index]; } }
		public UltraGridColumn this[string key]
		{
			get
			{
				UltraGridColumn column = Find(key);
				if (column == null) throw new ArgumentException("Key not found: " + key, "key");
				return column;
			}
		}

		public void AddRange(object[] columns)
		{
			foreach (object o in columns)
			{
				UltraGridColumn column = (UltraGridColumn)o;
				Add(column);
			}
		}

		internal void Add(UltraGridColumn column)
		{
			column.m_band = m_band;
			column.Index = m_columns.Count;
			m_columns.Add(column);
		}

		internal void Clear() { m_columns.Clear(); }

		internal UltraGridColumn Find(string key)
		{
			foreach (UltraGridColumn column in m_columns)
				if (string.Equals(column.Key, key, StringComparison.OrdinalIgnoreCase)) return column;
			return null;
		}

		public IEnumerator<UltraGridColumn> GetEnumerator() { return m_columns.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_columns.GetEnumerator(); }
	}

	public class UltraGridBand
	{
		private string m_key;
		private ColumnsCollection m_columns;
		private bool m_colheadersvisible = true;
		internal UltraGridLayout m_layout;

		/// <summary>
		/// The parentColumnIndex argument is ignored in this stub, so a band here never records a
		/// parent column, whereas the Infragistics constructor uses it to tie a child band to the
		/// column of its parent band.
		/// </summary>
		public UltraGridBand(string key, int parentColumnIndex)
		{
			m_key = key;
			m_columns = new ColumnsCollection(this);
		}

		public string Key { get { return m_key; } }
		public ColumnsCollection Columns { get { return m_columns; } }
		public bool ColHeadersVisible
		{
			get { return m_colheadersvisible; }
			set { m_colheadersvisible = value; if (m_layout != null) m_layout.OnLayoutChanged(); }
		}

		internal void OnColumnChanged(UltraGridColumn column)
		{
			if (m_layout != null) m_layout.OnLayoutChanged();
		}
	}

	public class BandsCollection : IEnumerable<UltraGridBand>
	{
		internal List<UltraGridBand> m_bands = new List<UltraGridBand>();
		public int Count { get { return m_bands.Count; } }
		public UltraGridBand this[int index] { get { return m_bands[index]; } }
		public IEnumerator<UltraGridBand> GetEnumerator() { return m_bands.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_bands.GetEnumerator(); }
	}

	/// <summary>The designer's bands: a band added here becomes the layout's band with that position.</summary>
	public class BandsSerializerCollection
	{
		private UltraGridLayout m_layout;
		internal BandsSerializerCollection(UltraGridLayout layout) { m_layout = layout; }
		public int Add(UltraGridBand band)
		{
			return m_layout.SetDesignerBand(band);
		}
	}

	public class UltraGridLayout
	{
		private UltraGridBase m_grid;
		private BandsCollection m_bands = new BandsCollection();
		private BandsSerializerCollection m_bandsserializer;
		private UltraGridOverride m_override = new UltraGridOverride();
		private GroupByBox m_groupbybox = new GroupByBox();
		private EmptyRowSettings m_emptyrowsettings = new EmptyRowSettings();
		private int m_designerbands;

		internal UltraGridLayout(UltraGridBase grid)
		{
			m_grid = grid;
			m_bandsserializer = new BandsSerializerCollection(this);
			UltraGridBand band = new UltraGridBand("Band 0", -1);
			band.m_layout = this;
			m_bands.m_bands.Add(band);
			m_override.Changed += delegate { OnLayoutChanged(); };
		}

		public BandsCollection Bands { get { return m_bands; } }
		public BandsSerializerCollection BandsSerializer { get { return m_bandsserializer; } }
		public UltraGridOverride Override { get { return m_override; } }
		public GroupByBox GroupByBox { get { return m_groupbybox; } }
		public EmptyRowSettings EmptyRowSettings { get { return m_emptyrowsettings; } }
		public ScrollBounds ScrollBounds { get; set; }
		public ScrollStyle ScrollStyle { get; set; }
		public Appearance Appearance { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public DefaultableBoolean CaptionVisible { get; set; }
		public int MaxColScrollRegions { get; set; }
		public int MaxRowScrollRegions { get; set; }
		public ViewStyleBand ViewStyleBand { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public AutoFitStyle AutoFitStyle { get; set; }

		/// <summary>The grid's main element: hit-testing finds cells, empty-row cells and column headers.</summary>
		public UIElement UIElement
		{
			get { return new UIElement(new Rectangle(Point.Empty, m_grid.Size), m_grid.ElementFromPoint); }
		}

		internal int SetDesignerBand(UltraGridBand band)
		{
			band.m_layout = this;
			if (m_designerbands < m_bands.Count) m_bands.m_bands[m_designerbands] = band;
			else m_bands.m_bands.Add(band);
			return m_designerbands++;
		}

		internal void OnLayoutChanged() { m_grid.OnLayoutChanged(); }

		public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType)
		{
			m_grid.AutoResizeColumns(sizeHiddenColumns, autoSizeType);
		}

		/// <summary>Writes band 0's column order, widths and hidden states.</summary>
		public void SaveAsXml(string filename, PropertyCategories propertyCategories)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Layout");
			doc.AppendChild(root);
			foreach (UltraGridBand band in m_bands)
			{
				XmlElement bandelem = doc.CreateElement("Band");
				bandelem.SetAttribute("Key", band.Key);
				root.AppendChild(bandelem);
				foreach (UltraGridColumn column in band.Columns)
				{
					XmlElement colelem = doc.CreateElement("Column");
					colelem.SetAttribute("Key", column.Key);
					colelem.SetAttribute("VisiblePosition", column.Header.VisiblePosition.ToString());
					colelem.SetAttribute("Width", column.Width.ToString());
					colelem.SetAttribute("Hidden", column.Hidden ? "true" : "false");
					bandelem.AppendChild(colelem);
				}
			}
			doc.Save(filename);
		}

		/// <summary>Restores column order, widths and hidden states onto the columns with the same keys.</summary>
		public void LoadFromXml(string filename, PropertyCategories propertyCategories)
		{
			XmlDocument doc = new XmlDocument();
			// Read as a file, as SaveAsXml writes it (a name holding '\\' is not taken for a URI).
			using (System.IO.Stream stream = System.IO.File.OpenRead(filename)) doc.Load(stream);
			XmlNodeList bandelems = doc.DocumentElement.SelectNodes("Band");
			for (int i = 0; i < bandelems.Count && i < m_bands.Count; i++)
			{
				foreach (XmlElement colelem in bandelems[i].SelectNodes("Column"))
				{
					UltraGridColumn column = m_bands[i].Columns.Find(colelem.GetAttribute("Key"));
					if (column == null) continue;
					column.Header.VisiblePosition = int.Parse(colelem.GetAttribute("VisiblePosition"));
					column.Width = int.Parse(colelem.GetAttribute("Width"));
					column.Hidden = colelem.GetAttribute("Hidden") == "true";
				}
			}
		}
	}

	public class ColScrollRegion
	{
		private UltraGridBase m_grid;
		internal ColScrollRegion(UltraGridBase grid) { m_grid = grid; }
		public void ScrollColIntoView(UltraGridColumn column, bool leftAlign) { m_grid.ScrollColumnIntoView(column, leftAlign); }
	}

	public class RowScrollRegion
	{
		private UltraGridBase m_grid;
		internal RowScrollRegion(UltraGridBase grid) { m_grid = grid; }
		public void Scroll(RowScrollAction action) { m_grid.ScrollRows(action == RowScrollAction.LineUp ? -1 : 1); }
		public void ScrollRowIntoView(UltraGridRow row) { m_grid.ScrollRowIntoView(row); }
	}

	public class CellUIElement : UIElement
	{
		public CellUIElement(Rectangle rect, UltraGridCell cell) : base(null, rect, cell, cell.Column, cell.Row) { }
		public Rectangle RectInsideBorders { get { Rectangle r = Rect; r.Inflate(-1, -1); return r; } }
	}

	public class EmptyRowCellUIElement : UIElement
	{
		private UltraGridCell m_cell;
		public EmptyRowCellUIElement(Rectangle rect, UltraGridCell cell) : base(null, rect, cell.Column) { m_cell = cell; }
		public UltraGridCell Cell { get { return m_cell; } }
	}
}
