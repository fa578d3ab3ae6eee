// Stand-in for the Infragistics WinForms grid controls (Infragistics.Win.UltraWinGrid): UltraGrid and
// UltraDropDown keep rows and cells over their DataSource (a DataTable, or a list of objects) and show
// them in an inner DataGridView, where the user can activate and edit cells and add rows. The grid
// events are raised from the matching user action or call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridCell
	{
		private UltraGridRow m_row;
		private UltraGridColumn m_column;
		private Appearance m_appearance;
		private Activation m_activation = Activation.AllowEdit;
		private EmbeddableEditorBase m_editor;
		internal IValueList m_valuelist;

		internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
		{
			m_row = row;
			m_column = column;
		}

		public UltraGridRow Row { get { return m_row; } }
		public UltraGridColumn Column { get { return m_column; } }
		public Appearance Appearance { get { if (m_appearance == null) m_appearance = new Appearance(); return m_appearance; } }
		public Activation Activation { get { return m_activation; } set { m_activation = value; } }

		public EmbeddableEditorBase Editor
		{
			get { return m_editor; }
			set { m_editor = value; m_row.Grid.View.Invalidate(); }
		}

		public IValueList ValueList
		{
			get { return EffectiveValueList; }
			set { m_valuelist = value; m_row.Grid.View.Invalidate(); }
		}

		internal IValueList EffectiveValueList
		{
			get
			{
				if (m_valuelist != null) return m_valuelist;
				if (m_editor != null && m_editor.ValueList != null) return m_editor.ValueList;
				return m_column.ValueList;
			}
		}

		public object Value
		{
			get { return m_row.GetValue(m_column); }
			set { m_row.SetValue(m_column, value); }
		}

		/// <summary>The text shown: the value list's text for the value where it has one.</summary>
		public string Text
		{
			get
			{
				if (IsInEditMode && m_row.Grid.View.EditingControl != null) return m_row.Grid.View.EditingControl.Text;
				return DisplayText;
			}
		}

		internal string DisplayText
		{
			get
			{
				object value = Value;
				if (value == null || value is DBNull) return string.Empty;
				IValueList list = EffectiveValueList;
				string text = list == null ? null : list.GetText(value);
				return text ?? Convert.ToString(value, CultureInfo.CurrentCulture);
			}
		}

		public bool IsInEditMode
		{
			get { return m_row.Grid.View.IsCurrentCellInEditMode && m_row.Grid.ActiveCell == this; }
		}

		public Control EditorControl
		{
			get { return IsInEditMode && m_row.Grid.View.EditingControl != null ? m_row.Grid.View.EditingControl : (Control)m_row.Grid.View; }
		}

		/// <summary>The value list's drop-down under the cell; dropping it down enters edit mode.</summary>
		public bool DroppedDown
		{
			get { return m_row.Grid.IsDroppedDown(this); }
			set
			{
				if (!value)
				{
					m_row.Grid.CloseDropDown();
					return;
				}
				if (EffectiveValueList == null) return;
				if (m_row.Grid.ActiveCell != this) m_row.Grid.ActiveCell = this;
				if (!IsInEditMode) m_row.Grid.PerformAction(UltraGridAction.EnterEditMode);
				m_row.Grid.ShowDropDown(this);
			}
		}

		private TextBoxBase EditTextBox { get { return IsInEditMode ? m_row.Grid.View.EditingControl as TextBoxBase : null; } }

		public int SelStart { get { TextBoxBase tb = EditTextBox; return tb == null ? 0 : tb.SelectionStart; } set { TextBoxBase tb = EditTextBox; if (tb != null) tb.SelectionStart = value; } }
		public int SelLength { get { TextBoxBase tb = EditTextBox; return tb == null ? 0 : tb.SelectionLength; } set { TextBoxBase tb = EditTextBox; if (tb != null) tb.SelectionLength = value; } }
		public string SelText { get { TextBoxBase tb = EditTextBox; return tb == null ? string.Empty : tb.SelectedText; } set { TextBoxBase tb = EditTextBox; if (tb != null) tb.SelectedText = value; } }
		public void SelectAll() { TextBoxBase tb = EditTextBox; if (tb != null) tb.SelectAll(); }

		public UIElement GetUIElement(RowScrollRegion rsr, ColScrollRegion csr)
		{
			return new CellUIElement(m_row.Grid.GetCellRectangle(this), this);
		}
	}

	public class CellsCollection : IEnumerable<UltraGridCell>
	{
		private List<UltraGridCell> m_cells = new List<UltraGridCell>();
		internal CellsCollection(UltraGridRow row, ColumnsCollection columns)
		{
			foreach (UltraGridColumn column in columns) m_cells.Add(new UltraGridCell(row, column));
		}
		public int Count { get { return m_cells.Count; } }
		public UltraGridCell this[int index] { get { return m_cells[index]; } }
		public IEnumerator<UltraGridCell> GetEnumerator() { return m_cells.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_cells.GetEnumerator(); }
	}

	public class UltraGridRow
	{
		private UltraGridBase m_grid;
		private object m_item;
		private CellsCollection m_cells;
		private bool m_hidden;
		private bool m_istemplate;

		internal UltraGridRow(UltraGridBase grid, object item, bool isTemplate)
		{
			m_grid = grid;
			m_item = item;
			m_istemplate = isTemplate;
		}

		internal UltraGridBase Grid { get { return m_grid; } }
		internal object Item { get { return m_item; } }
		internal bool IsTemplate { get { return m_istemplate; } }

		public object Tag { get; set; }

		/// <summary>Position in the grid's rows; -1 for the template add-row.</summary>
		public int Index { get { return m_istemplate ? -1 : m_grid.Rows.IndexOf(this); } }

		public CellsCollection Cells
		{
			get
			{
				if (m_cells == null) m_cells = new CellsCollection(this, m_grid.DisplayLayout.Bands[0].Columns);
				return m_cells;
			}
		}

		public bool Hidden
		{
			get { return m_hidden; }
			set { m_hidden = value; m_grid.RefreshRows(); }
		}

		public bool HiddenResolved { get { return m_hidden; } }

		/// <summary>The bound object: a DataRowView for a DataTable source, else the list item.</summary>
		public object ListObject
		{
			get
			{
				DataRow datarow = m_item as DataRow;
				if (datarow == null) return m_item;
				foreach (DataRowView view in datarow.Table.DefaultView)
					if (view.Row == datarow) return view;
				return null;
			}
		}

		public bool Delete(bool displayPrompt)
		{
			if (m_istemplate) return false;
			if (displayPrompt && MessageBox.Show("Delete the selected row?", "Delete Rows", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return false;
			DataRow datarow = m_item as DataRow;
			// Only rows over a DataTable can be deleted in this stub; a row over any other list
			// item returns false, while Infragistics also deletes rows from a bound IBindingList.
			if (datarow == null) return false;
			datarow.Delete();
			return true;
		}

		internal object GetValue(UltraGridColumn column)
		{
			if (m_item == null) return DBNull.Value;
			DataRow datarow = m_item as DataRow;
			if (datarow != null)
			{
				if (datarow.RowState == DataRowState.Deleted || datarow.RowState == DataRowState.Detached) return DBNull.Value;
				return datarow[column.Key];
			}
			PropertyDescriptor prop = m_grid.GetProperty(column);
			return prop == null ? null : prop.GetValue(m_item);
		}

		internal void SetValue(UltraGridColumn column, object value)
		{
			if (m_istemplate)
			{
				UltraGridRow added = m_grid.AddRowFromTemplate();
				if (added != null) added.SetValue(column, value);
				return;
			}
			DataRow datarow = m_item as DataRow;
			if (datarow != null)
			{
				datarow[column.Key] = value ?? DBNull.Value;
				return;
			}
			PropertyDescriptor prop = m_grid.GetProperty(column);
			if (prop == null || prop.IsReadOnly) throw new NotSupportedException("The data source does not allow this value to be changed.");
			prop.SetValue(m_item, value);
			m_grid.View.Invalidate();
		}
	}

	public class RowsCollection : IEnumerable<UltraGridRow>
	{
		private UltraGridBase m_grid;
		internal List<UltraGridRow> m_rows = new List<UltraGridRow>();
		internal RowsCollection(UltraGridBase grid) { m_grid = grid; }

		public int Count { get { return m_rows.Count; } }
		public UltraGridRow this[int index] { get { return m_rows[index]; } }
		internal int IndexOf(UltraGridRow row) { return m_rows.IndexOf(row); }

		/// <summary>The add-row a user types into to add a row, when AllowAddNew lets rows be added.</summary>
		public UltraGridRow TemplateAddRow { get { return m_grid.TemplateAddRow; } }

		/// <summary>Moves the row to another position in the grid; the data source keeps its order.</summary>
		public void Move(UltraGridRow row, int newIndex)
		{
			if (!m_rows.Remove(row)) throw new ArgumentException("The row is not in this collection.", "row");
			m_rows.Insert(Math.Max(0, Math.Min(newIndex, m_rows.Count)), row);
			m_grid.RefreshRows();
		}

		public IEnumerator<UltraGridRow> GetEnumerator() { return m_rows.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_rows.GetEnumerator(); }
	}

	public class SelectedCellsCollection : IEnumerable<UltraGridCell>
	{
		private UltraGridBase m_grid;
		private List<UltraGridCell> m_cells = new List<UltraGridCell>();
		internal SelectedCellsCollection(UltraGridBase grid) { m_grid = grid; }
		public int Count { get { return m_cells.Count; } }
		/// <summary>
		/// Cells enter the selection only through Add here; clicking or dragging in the view never
		/// adds to or clears this collection, unlike Infragistics, which keeps Selected.Cells in
		/// step with what the user selects.
		/// </summary>
		public int Add(UltraGridCell cell)
		{
			if (cell == null) throw new ArgumentNullException("cell");
			m_cells.Add(cell);
			m_grid.ShowSelection();
			return m_cells.Count - 1;
		}
		public void Clear()
		{
			m_cells.Clear();
			m_grid.ShowSelection();
		}
		internal void RemoveRow(UltraGridRow row) { m_cells.RemoveAll(delegate(UltraGridCell c) { return c.Row == row; }); }
		public IEnumerator<UltraGridCell> GetEnumerator() { return m_cells.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_cells.GetEnumerator(); }
	}

	/// <summary>
	/// Nothing in this stub adds to these rows, so Selected.Rows stays empty unless the grid is
	/// rebound, while Infragistics lists the rows the user or code selects.
	/// </summary>
	public class SelectedRowsCollection : IEnumerable<UltraGridRow>
	{
		internal List<UltraGridRow> m_rows = new List<UltraGridRow>();
		public int Count { get { return m_rows.Count; } }
		public IEnumerator<UltraGridRow> GetEnumerator() { return m_rows.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_rows.GetEnumerator(); }
	}

	public class Selected
	{
		private SelectedCellsCollection m_cells;
		private SelectedRowsCollection m_rows = new SelectedRowsCollection();
		internal Selected(UltraGridBase grid) { m_cells = new SelectedCellsCollection(grid); }
		public SelectedCellsCollection Cells { get { return m_cells; } }
		public SelectedRowsCollection Rows { get { return m_rows; } }
	}

	/// <summary>The grid: an object model of bands, columns, rows and cells over the DataSource, shown in an inner DataGridView.</summary>
	public class UltraGridBase : Control, ISupportInitialize
	{
		private DataGridView m_view;
		private DataGridView m_filter;
		private UltraGridLayout m_layout;
		private RowsCollection m_rows;
		private Selected m_selected;
		private object m_datasource;
		private DataTable m_table;
		private PropertyDescriptorCollection m_props;
		private UltraGridRow m_templaterow;
		private UltraGridRow m_activerow;
		private UltraGridCell m_activecell;
		private ColScrollRegion m_colscrollregion;
		private RowScrollRegion m_rowscrollregion;
		private int m_syncing;
		private bool m_binding;
		private bool m_addingrow;
		private ContextMenuStrip m_dropdown;
		private static readonly Image m_noimage = new Bitmap(1, 1);
		private UltraGridCell m_dropdowncell;

		public event EventHandler AfterCellActivate;
		public event AfterColPosChangedEventHandler AfterColPosChanged;
		public event EventHandler AfterEnterEditMode;
		public event EventHandler AfterExitEditMode;
		public event AfterRowEditTemplateClosedEventHandler AfterRowEditTemplateClosed;
		public event AfterRowFixedStateChangedEventHandler AfterRowFixedStateChanged;
		public event RowEventHandler AfterRowInsert;
		public event CancelableCellEventHandler BeforeCellActivate;
		public event BeforeColPosChangedEventHandler BeforeColPosChanged;
		public event BeforeColumnChooserDisplayedEventHandler BeforeColumnChooserDisplayed;
		public event CancelEventHandler BeforeEnterEditMode;
		public event CancelEventHandler BeforeRowDeactivate;
		public event BeforeRowEditTemplateClosedEventHandler BeforeRowEditTemplateClosed;
		public event BeforeRowFixedStateChangedEventHandler BeforeRowFixedStateChanged;
		public event BeforeRowInsertEventHandler BeforeRowInsert;
		public event CancelableRowEventHandler BeforeRowUpdate;
		public event DoubleClickCellEventHandler DoubleClickCell;
		public event ErrorEventHandler Error;
		public event InitializeLayoutEventHandler InitializeLayout;
		public event InitializeRowEventHandler InitializeRow;
		public event CancelEventHandler SelectionDrag;

		public UltraGridBase()
		{
			m_rows = new RowsCollection(this);
			m_selected = new Selected(this);
			m_layout = new UltraGridLayout(this);
			m_colscrollregion = new ColScrollRegion(this);
			m_rowscrollregion = new RowScrollRegion(this);

			m_view = new DataGridView();
			m_view.Dock = DockStyle.Fill;
			m_view.VirtualMode = true;
			m_view.AllowUserToAddRows = false;
			m_view.AllowUserToDeleteRows = false;
			m_view.AllowUserToResizeRows = false;
			m_view.RowHeadersVisible = false;
			m_view.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			m_view.SelectionMode = DataGridViewSelectionMode.CellSelect;
			m_view.BackgroundColor = SystemColors.Window;
			m_view.CellValueNeeded += View_CellValueNeeded;
			m_view.CellValuePushed += View_CellValuePushed;
			m_view.CurrentCellChanged += View_CurrentCellChanged;
			m_view.CellClick += View_CellClick;
			m_view.CellBeginEdit += View_CellBeginEdit;
			m_view.EditingControlShowing += View_EditingControlShowing;
			m_view.CellEndEdit += View_CellEndEdit;
			m_view.CellDoubleClick += View_CellDoubleClick;
			m_view.UserAddedRow += View_UserAddedRow;
			m_view.RowsRemoved += View_RowsRemoved;
			m_view.ColumnWidthChanged += View_ColumnWidthChanged;
			m_view.ColumnDisplayIndexChanged += View_ColumnDisplayIndexChanged;
			m_view.MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
			m_view.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); };
			m_view.MouseMove += delegate(object sender, MouseEventArgs e) { OnMouseMove(e); };
			m_view.Click += delegate(object sender, EventArgs e) { OnClick(e); };
			m_view.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
			m_view.KeyDown += View_KeyDownForDropDown;
			m_view.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
			m_view.EditingControlShowing += delegate(object sender, DataGridViewEditingControlShowingEventArgs e)
			{
				e.Control.KeyDown -= View_KeyDownForDropDown;
				e.Control.KeyDown += View_KeyDownForDropDown;
			};
			m_view.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
			m_view.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
			Controls.Add(m_view);

			// The filter row: one cell a column above the rows; what is typed there filters them.
			m_filter = new DataGridView();
			m_filter.Dock = DockStyle.Top;
			m_filter.AllowUserToAddRows = false;
			m_filter.AllowUserToDeleteRows = false;
			m_filter.AllowUserToResizeRows = false;
			m_filter.ColumnHeadersVisible = false;
			m_filter.ScrollBars = ScrollBars.None;
			m_filter.Visible = false;
			m_filter.CurrentCellDirtyStateChanged += delegate { m_filter.CommitEdit(DataGridViewDataErrorContexts.Commit); };
			m_filter.CellValueChanged += delegate { RefreshRows(); };
			Controls.Add(m_filter);
		}

		internal DataGridView View { get { return m_view; } }

		public UltraGridLayout DisplayLayout { get { return m_layout; } }
		public RowsCollection Rows { get { return m_rows; } }
		public Selected Selected { get { return m_selected; } }
		public ColScrollRegion ActiveColScrollRegion { get { return m_colscrollregion; } }
		public RowScrollRegion ActiveRowScrollRegion { get { return m_rowscrollregion; } }
		public IUIElementDrawFilter DrawFilter { get; set; }

		public object DataSource
		{
			get { return m_datasource; }
			set { Bind(value); }
		}

		internal UltraGridRow TemplateAddRow
		{
			get
			{
				if (!AllowAdd) return null;
				if (m_templaterow == null) m_templaterow = new UltraGridRow(this, null, true);
				return m_templaterow;
			}
		}

		private bool AllowAdd
		{
			get
			{
				AllowAddNew a = m_layout.Override.AllowAddNew;
				// Only a DataTable source ever gets a template add-row in this stub; a list source
				// never allows adding, while Infragistics also adds rows through a bound
				// IBindingList.
				return m_table != null && a != AllowAddNew.Default && a != AllowAddNew.No;
			}
		}

		public UltraGridRow ActiveRow
		{
			get { return m_activerow; }
			set
			{
				if (value == m_activerow) return;
				if (!RaiseBeforeRowDeactivate()) return;
				m_activerow = value;
				if (m_activecell != null && m_activecell.Row != value) m_activecell = null;
				SyncCurrentCell();
			}
		}

		public UltraGridCell ActiveCell
		{
			get { return m_activecell; }
			set { SetActiveCell(value, false); }
		}

		public void BeginInit() { }
		public void EndInit() { ApplyColumns(); }

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_view.Focus();
		}

		#region binding
		private void Bind(object value)
		{
			if (m_view.IsCurrentCellInEditMode) m_view.CancelEdit();
			if (m_table != null)
			{
				m_table.RowChanged -= Table_RowChanged;
				m_table.RowDeleted -= Table_RowDeleted;
				m_table.TableCleared -= Table_TableCleared;
				m_table.ColumnChanged -= Table_ColumnChanged;
			}
			m_datasource = value;
			m_table = null;
			m_props = null;
			m_rows.m_rows.Clear();
			m_selected.Cells.Clear();
			m_selected.Rows.m_rows.Clear();
			m_activecell = null;
			m_activerow = null;
			m_templaterow = null;

			UltraGridBand band = m_layout.Bands[0];
			List<UltraGridColumn> old = new List<UltraGridColumn>(band.Columns);
			band.Columns.Clear();
			m_binding = true;
			try
			{
				// Only the first table of a DataSet is shown, and only band 0 is ever built, while
				// Infragistics also shows the DataSet's related tables as child bands.
				if (value is DataSet && ((DataSet)value).Tables.Count > 0) value = ((DataSet)value).Tables[0];
				// The DataView is replaced by its Table, so the view's RowFilter, Sort and
				// RowStateFilter are ignored and every non-deleted row in table order is shown,
				// unlike Infragistics, which shows the rows as the view presents them.
				if (value is DataView) value = ((DataView)value).Table;
				m_table = value as DataTable;
				if (m_table != null)
				{
					foreach (DataColumn dc in m_table.Columns) AddBoundColumn(band, old, dc.ColumnName, dc.DataType);
					foreach (DataRow datarow in m_table.Rows)
						if (datarow.RowState != DataRowState.Deleted) m_rows.m_rows.Add(new UltraGridRow(this, datarow, false));
					m_table.RowChanged += Table_RowChanged;
					m_table.RowDeleted += Table_RowDeleted;
					m_table.TableCleared += Table_TableCleared;
					m_table.ColumnChanged += Table_ColumnChanged;
				}
				else if (value != null)
				{
					// A list source is read once here; later ListChanged notifications from an
					// IBindingList are not followed, so added or removed items appear only after
					// DataSource is set again, while Infragistics tracks those changes.
					IList list = ListBindingHelper.GetList(value) as IList;
					m_props = ListBindingHelper.GetListItemProperties(value);
					foreach (PropertyDescriptor prop in m_props) AddBoundColumn(band, old, prop.Name, prop.PropertyType);
					if (list != null)
						foreach (object item in list) m_rows.m_rows.Add(new UltraGridRow(this, item, false));
				}
			}
			finally
			{
				m_binding = false;
			}
			ApplyColumns();
			if (value == null) return;
			if (InitializeLayout != null) InitializeLayout(this, new InitializeLayoutEventArgs(m_layout));
			ApplyColumns();
			foreach (UltraGridRow row in m_rows.m_rows.ToArray())
				if (InitializeRow != null) InitializeRow(this, new InitializeRowEventArgs(row));
		}

		private void AddBoundColumn(UltraGridBand band, List<UltraGridColumn> old, string key, Type type)
		{
			UltraGridColumn column = null;
			foreach (UltraGridColumn c in old)
				if (string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) column = c;
			if (column == null)
			{
				column = new UltraGridColumn(key);
				column.Header.VisiblePosition = band.Columns.Count;
			}
			column.m_datatype = type;
			band.Columns.Add(column);
		}

		internal PropertyDescriptor GetProperty(UltraGridColumn column)
		{
			return m_props == null ? null : m_props.Find(column.Key, true);
		}

		private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add)
			{
				UltraGridRow row = new UltraGridRow(this, e.Row, false);
				if (m_addingrow)
				{
					m_rows.m_rows.Add(row);
				}
				else
				{
					int pos = m_table.Rows.IndexOf(e.Row);
					m_rows.m_rows.Insert(Math.Max(0, Math.Min(pos, m_rows.Count)), row);
					RefreshRows();
				}
				if (InitializeRow != null) InitializeRow(this, new InitializeRowEventArgs(row));
			}
			else
			{
				// An existing data row that changes is only repainted in this stub; Infragistics
				// also raises InitializeRow again for it, with ReInitialize set.
				m_view.Invalidate();
			}
		}

		private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e) { m_view.Invalidate(); }

		private void Table_RowDeleted(object sender, DataRowChangeEventArgs e)
		{
			UltraGridRow row = m_rows.m_rows.Find(delegate(UltraGridRow r) { return r.Item == e.Row; });
			if (row == null) return;
			m_rows.m_rows.Remove(row);
			m_selected.Cells.RemoveRow(row);
			m_selected.Rows.m_rows.Remove(row);
			if (m_activerow == row)
			{
				m_activerow = null;
				m_activecell = null;
			}
			if (m_syncing == 0) RefreshRows();
		}

		private void Table_TableCleared(object sender, DataTableClearEventArgs e)
		{
			m_rows.m_rows.Clear();
			m_selected.Cells.Clear();
			m_activerow = null;
			m_activecell = null;
			RefreshRows();
		}

		/// <summary>The template add-row gets a data row: BeforeRowInsert may refuse it, AfterRowInsert follows.</summary>
		internal UltraGridRow AddRowFromTemplate()
		{
			return AddRowFromTemplate(false);
		}

		private UltraGridRow AddRowFromTemplate(bool fromview)
		{
			if (m_table == null) return null;
			BeforeRowInsertEventArgs be = new BeforeRowInsertEventArgs();
			if (BeforeRowInsert != null) BeforeRowInsert(this, be);
			if (be.Cancel) return null;
			bool wastemplate = m_activerow != null && m_activerow.IsTemplate;
			UltraGridColumn activecolumn = m_activecell == null ? null : m_activecell.Column;
			DataRow datarow = m_table.NewRow();
			m_addingrow = true;
			try
			{
				m_table.Rows.Add(datarow);
			}
			finally
			{
				m_addingrow = false;
			}
			UltraGridRow row = m_rows[m_rows.Count - 1];
			if (wastemplate)
			{
				m_activerow = row;
				if (activecolumn != null) m_activecell = row.Cells[activecolumn.Index];
			}
			if (!fromview) RefreshRows();
			if (AfterRowInsert != null) AfterRowInsert(this, new RowEventArgs(row));
			return row;
		}
		#endregion

		#region view
		internal void OnLayoutChanged()
		{
			if (!m_binding) ApplyColumns();
		}

		private UltraGridColumn ColumnOf(int viewcolumn)
		{
			ColumnsCollection columns = m_layout.Bands[0].Columns;
			return viewcolumn >= 0 && viewcolumn < columns.Count ? columns[viewcolumn] : null;
		}

		private UltraGridRow RowOf(int viewrow)
		{
			if (viewrow < 0) return null;
			if (viewrow < m_rows.Count) return m_rows[viewrow];
			return viewrow == m_rows.Count ? TemplateAddRow : null;
		}

		private UltraGridCell CellOf(int viewrow, int viewcolumn)
		{
			UltraGridRow row = RowOf(viewrow);
			UltraGridColumn column = ColumnOf(viewcolumn);
			return (row == null || column == null) ? null : row.Cells[column.Index];
		}

		private int ViewRowOf(UltraGridRow row)
		{
			return row.IsTemplate ? m_rows.Count : m_rows.IndexOf(row);
		}

		private static bool IsImageType(Type type)
		{
			return type != null && typeof(Image).IsAssignableFrom(type);
		}

		/// <summary>Builds the view's columns from band 0 (order, width, hidden, caption), then the rows.</summary>
		private void ApplyColumns()
		{
			m_syncing++;
			try
			{
				ColumnsCollection columns = m_layout.Bands[0].Columns;
				bool rebuild = m_view.Columns.Count != columns.Count;
				for (int i = 0; !rebuild && i < columns.Count; i++)
					rebuild = (m_view.Columns[i] is DataGridViewImageColumn) != IsImageType(columns[i].m_datatype) || !ReferenceEquals(m_view.Columns[i].Tag, columns[i]);
				if (rebuild)
				{
					m_view.Rows.Clear();
					m_view.Columns.Clear();
					foreach (UltraGridColumn column in columns)
					{
						DataGridViewColumn viewcolumn;
						if (IsImageType(column.m_datatype))
						{
							viewcolumn = new DataGridViewImageColumn();
							viewcolumn.DefaultCellStyle.NullValue = null;
						}
						else viewcolumn = new DataGridViewTextBoxColumn();
						viewcolumn.Tag = column;
						viewcolumn.SortMode = DataGridViewColumnSortMode.NotSortable;
						m_view.Columns.Add(viewcolumn);
					}
				}
				List<UltraGridColumn> order = new List<UltraGridColumn>(columns);
				order.Sort(delegate(UltraGridColumn a, UltraGridColumn b)
				{
					int c = a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition);
					return c != 0 ? c : a.Index.CompareTo(b.Index);
				});
				for (int i = 0; i < order.Count; i++)
				{
					DataGridViewColumn viewcolumn = m_view.Columns[order[i].Index];
					UltraGridColumn column = order[i];
					viewcolumn.DisplayIndex = i;
					viewcolumn.HeaderText = column.Header.Caption ?? column.Key;
					viewcolumn.Width = Math.Max(column.Width, viewcolumn.MinimumWidth);
					viewcolumn.Visible = !column.Hidden && column.Width > 0;
				}
				m_view.ColumnHeadersVisible = m_layout.Bands[0].ColHeadersVisible;
				m_view.RowHeadersVisible = m_layout.Override.RowSelectors == DefaultableBoolean.True;
				m_view.AllowUserToOrderColumns = m_layout.Override.AllowColMoving != AllowColMoving.NotAllowed;
				m_filter.Visible = FilterRowShown;
				if (!m_filter.Visible || m_filter.Columns.Count != m_view.Columns.Count)
				{
					m_filter.Rows.Clear();
					m_filter.Columns.Clear();
					foreach (DataGridViewColumn viewcolumn in m_view.Columns)
						m_filter.Columns.Add(new DataGridViewTextBoxColumn());
					if (m_filter.Columns.Count > 0) m_filter.Rows.Add();
				}
				m_filter.RowHeadersVisible = m_view.RowHeadersVisible;
				m_filter.RowHeadersWidth = m_view.RowHeadersWidth;
				m_filter.Height = m_filter.RowTemplate.Height + 3;
				for (int i = 0; i < m_view.Columns.Count; i++)
				{
					m_filter.Columns[i].Width = m_view.Columns[i].Width;
					m_filter.Columns[i].Visible = m_view.Columns[i].Visible;
					m_filter.Columns[i].DisplayIndex = m_view.Columns[i].DisplayIndex;
				}
			}
			finally
			{
				m_syncing--;
			}
			RefreshRows();
		}

		private bool FilterRowShown
		{
			get { return m_layout.Override.FilterUIType == FilterUIType.FilterRow && m_layout.Override.AllowRowFiltering == DefaultableBoolean.True; }
		}

		/// <summary>A row the filter row hides: one of its cells does not contain the text typed above its column.</summary>
		private bool FilteredOut(UltraGridRow row)
		{
			if (!FilterRowShown || m_filter.Rows.Count == 0) return false;
			for (int i = 0; i < m_filter.Columns.Count; i++)
			{
				string text = Convert.ToString(m_filter.Rows[0].Cells[i].Value);
				if (text != "" && Convert.ToString(row.Cells[i].Value).IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0) return true;
			}
			return false;
		}

		/// <summary>Rebuilds the view's rows from the grid's rows (order, hidden, filtered out, row selector numbers, value-list cells).</summary>
		internal void RefreshRows()
		{
			if (m_binding) return;
			m_syncing++;
			try
			{
				if (m_view.IsCurrentCellInEditMode) m_view.EndEdit();
				m_view.CurrentCell = null;
				m_view.Rows.Clear();
				m_view.AllowUserToAddRows = AllowAdd && m_view.Columns.Count > 0;
				int count = m_rows.Count + (m_view.AllowUserToAddRows ? 1 : 0);
				if (m_view.Columns.Count > 0 && count > 0) m_view.RowCount = count;
				for (int i = 0; i < m_rows.Count; i++)
				{
					if (m_rows[i].Hidden || FilteredOut(m_rows[i])) m_view.Rows[i].Visible = false;
					if (m_layout.Override.RowSelectorNumberStyle == RowSelectorNumberStyle.RowIndex) m_view.Rows[i].HeaderCell.Value = (i + 1).ToString();
				}
			}
			finally
			{
				m_syncing--;
			}
			SyncCurrentCell();
			ShowSelection();
		}

		private void SyncCurrentCell()
		{
			m_syncing++;
			try
			{
				DataGridViewCell target = null;
				if (m_activecell != null)
				{
					int viewrow = ViewRowOf(m_activecell.Row);
					if (viewrow >= 0 && viewrow < m_view.RowCount && m_activecell.Column.Index < m_view.Columns.Count)
						target = m_view.Rows[viewrow].Cells[m_activecell.Column.Index];
				}
				if (target != null && target.Visible) m_view.CurrentCell = target;
				else if (m_view.CurrentCell != null) m_view.CurrentCell = null;
			}
			catch (InvalidOperationException)
			{
			}
			finally
			{
				m_syncing--;
			}
		}

		internal void ShowSelection()
		{
			m_syncing++;
			try
			{
				m_view.ClearSelection();
				foreach (UltraGridCell cell in m_selected.Cells)
				{
					int viewrow = ViewRowOf(cell.Row);
					if (viewrow >= 0 && viewrow < m_view.RowCount && cell.Column.Index < m_view.Columns.Count)
						m_view.Rows[viewrow].Cells[cell.Column.Index].Selected = true;
				}
			}
			finally
			{
				m_syncing--;
			}
		}

		internal Rectangle GetCellRectangle(UltraGridCell cell)
		{
			int viewrow = ViewRowOf(cell.Row);
			if (viewrow < 0 || viewrow >= m_view.RowCount) return Rectangle.Empty;
			return m_view.GetCellDisplayRectangle(cell.Column.Index, viewrow, false);
		}

		/// <summary>Hit-test for DisplayLayout.UIElement: a cell, a column header, or an empty-row cell below the rows.</summary>
		internal UIElement ElementFromPoint(Point point)
		{
			DataGridView.HitTestInfo hit = m_view.HitTest(point.X, point.Y);
			if (hit.Type == DataGridViewHitTestType.Cell)
			{
				UltraGridCell cell = CellOf(hit.RowIndex, hit.ColumnIndex);
				if (cell != null) return new CellUIElement(m_view.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false), cell);
			}
			if (hit.Type == DataGridViewHitTestType.ColumnHeader)
			{
				UltraGridColumn column = ColumnOf(hit.ColumnIndex);
				if (column != null) return new UIElement(null, m_view.GetCellDisplayRectangle(hit.ColumnIndex, -1, false), column, column.Header);
			}
			if (hit.Type == DataGridViewHitTestType.None)
			{
				for (int c = 0; c < m_view.Columns.Count; c++)
				{
					Rectangle colrect = m_view.GetColumnDisplayRectangle(c, false);
					if (colrect.Width > 0 && point.X >= colrect.Left && point.X < colrect.Right && point.Y >= colrect.Top)
					{
						UltraGridRow empty = new UltraGridRow(this, null, true);
						return new EmptyRowCellUIElement(new Rectangle(colrect.Left, point.Y, colrect.Width, m_view.RowTemplate.Height), empty.Cells[c]);
					}
				}
			}
			return null;
		}

		internal void AutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType)
		{
			Font font = m_view.Font;
			foreach (UltraGridColumn column in m_layout.Bands[0].Columns)
			{
				if (column.Hidden && !sizeHiddenColumns) continue;
				int width = m_layout.Bands[0].ColHeadersVisible ? TextRenderer.MeasureText(column.Header.Caption ?? column.Key, font).Width : 0;
				foreach (UltraGridRow row in m_rows)
				{
					if (row.Hidden && autoSizeType == PerformAutoSizeType.VisibleRows) continue;
					width = Math.Max(width, TextRenderer.MeasureText(row.Cells[column.Index].DisplayText, font).Width);
				}
				column.Width = width + 10;
			}
		}

		internal void ScrollColumnIntoView(UltraGridColumn column, bool leftAlign)
		{
			if (column.Index >= m_view.Columns.Count || !m_view.Columns[column.Index].Visible) return;
			if (leftAlign || !m_view.Columns[column.Index].Displayed)
				m_view.FirstDisplayedScrollingColumnIndex = column.Index;
		}

		internal void ScrollRowIntoView(UltraGridRow row)
		{
			int viewrow = ViewRowOf(row);
			if (viewrow < 0 || viewrow >= m_view.RowCount || !m_view.Rows[viewrow].Visible) return;
			if (!m_view.Rows[viewrow].Displayed) m_view.FirstDisplayedScrollingRowIndex = viewrow;
		}

		internal void ScrollRows(int delta)
		{
			int first = m_view.FirstDisplayedScrollingRowIndex;
			if (first < 0) return;
			int next = first + delta;
			while (next >= 0 && next < m_view.RowCount && !m_view.Rows[next].Visible) next += delta;
			if (next >= 0 && next < m_view.RowCount) m_view.FirstDisplayedScrollingRowIndex = next;
		}
		#endregion

		#region view events
		private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			UltraGridCell cell = CellOf(e.RowIndex, e.ColumnIndex);
			if (cell == null) return;
			if (m_view.Columns[e.ColumnIndex] is DataGridViewImageColumn)
			{
				e.Value = cell.Value as Image ?? m_noimage;
				return;
			}
			e.Value = cell.DisplayText;
		}

		private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			if (m_syncing > 0 && !m_view.IsCurrentCellInEditMode) return;
			UltraGridCell cell = CellOf(e.RowIndex, e.ColumnIndex);
			if (cell == null || m_view.Columns[e.ColumnIndex] is DataGridViewImageColumn) return;
			CommitText(cell, e.Value == null ? string.Empty : e.Value.ToString());
		}

		/// <summary>Writes the text a user entered to the data source; a value the column cannot take raises Error.</summary>
		private void CommitText(UltraGridCell cell, string text)
		{
			if (text == cell.DisplayText) return;
			object value = text;
			IValueList list = cell.EffectiveValueList;
			if (list != null)
			{
				foreach (KeyValuePair<object, string> item in list.GetItems())
					if (item.Value == text) { value = item.Key; break; }
			}
			UltraGridRow row = cell.Row;
			// Each committed cell is written straight to the data source, and BeforeRowUpdate is
			// raised once per cell, while Infragistics by default holds a row's edits and raises
			// BeforeRowUpdate once when the row is updated, such as on leaving it.
			if (!row.IsTemplate && BeforeRowUpdate != null)
			{
				CancelableRowEventArgs ce = new CancelableRowEventArgs(row);
				BeforeRowUpdate(this, ce);
				if (ce.Cancel) return;
			}
			try
			{
				Type type = cell.Column.m_datatype;
				if (value is string && type != null && type != typeof(object) && type != typeof(string))
				{
					if ((string)value == string.Empty) value = DBNull.Value;
					else value = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
				}
				cell.Value = value;
			}
			catch (Exception ex)
			{
				ErrorEventArgs ee = new ErrorEventArgs("Unable to update the data value: " + ex.Message);
				if (Error != null) Error(this, ee);
				if (!ee.Cancel) MessageBox.Show(ee.ErrorText, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			m_view.Invalidate();
		}

		private bool RaiseBeforeRowDeactivate()
		{
			if (m_activerow == null || BeforeRowDeactivate == null) return true;
			CancelEventArgs e = new CancelEventArgs();
			BeforeRowDeactivate(this, e);
			return !e.Cancel;
		}

		private bool SetActiveCell(UltraGridCell cell, bool fromview)
		{
			if (cell == m_activecell) return true;
			// Cell and column Activation are not checked here, so a Disabled or ActivateOnly cell
			// can still become active in this stub (View_CellBeginEdit only stops editing it),
			// while Infragistics does not activate a Disabled cell.
			bool ok = true;
			if (cell != null && BeforeCellActivate != null)
			{
				CancelableCellEventArgs e = new CancelableCellEventArgs(cell);
				BeforeCellActivate(this, e);
				ok = !e.Cancel;
			}
			if (ok && cell != null && cell.Row != m_activerow) ok = RaiseBeforeRowDeactivate();
			if (!ok)
			{
				if (fromview && IsHandleCreated) BeginInvoke(new MethodInvoker(SyncCurrentCell));
				return false;
			}
			m_activecell = cell;
			if (cell != null) m_activerow = cell.Row;
			if (!fromview) SyncCurrentCell();
			if (cell != null && AfterCellActivate != null) AfterCellActivate(this, EventArgs.Empty);
			return true;
		}

		private void View_CurrentCellChanged(object sender, EventArgs e)
		{
			if (m_syncing > 0 || m_view.CurrentCell == null) return;
			if (!m_view.ContainsFocus)
			{
				// The view moved its current cell by itself (shown, rebuilt): the grid's active cell stays.
				if (IsHandleCreated) BeginInvoke(new MethodInvoker(SyncCurrentCell));
				return;
			}
			SetActiveCell(CellOf(m_view.CurrentCell.RowIndex, m_view.CurrentCell.ColumnIndex), true);
		}

		private void View_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			UltraGridCell cell = CellOf(e.RowIndex, e.ColumnIndex);
			if (cell == null || cell != m_activecell || m_view.IsCurrentCellInEditMode) return;
			CellClickAction action = m_layout.Override.CellClickAction;
			if (action == CellClickAction.Default || action == CellClickAction.Edit || action == CellClickAction.EditAndSelectText)
				m_view.BeginEdit(action == CellClickAction.EditAndSelectText);
			if (cell.EffectiveValueList != null && cell.IsInEditMode) ShowDropDown(cell);
		}

		private void View_KeyDownForDropDown(object sender, KeyEventArgs e)
		{
			if (m_activecell == null || m_activecell.EffectiveValueList == null) return;
			if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
			{
				m_activecell.DroppedDown = true;
				e.Handled = true;
			}
		}

		/// <summary>Shows the cell's value list texts under it; picking one commits its data value.</summary>
		internal void ShowDropDown(UltraGridCell cell)
		{
			CloseDropDown();
			IValueList list = cell.EffectiveValueList;
			if (list == null) return;
			ContextMenuStrip dropdown = new ContextMenuStrip();
			foreach (KeyValuePair<object, string> item in list.GetItems())
			{
				string text = item.Value;
				ToolStripMenuItem menuitem = new ToolStripMenuItem(text.Replace("&", "&&"));
				menuitem.Checked = text == cell.DisplayText;
				menuitem.Click += delegate
				{
					if (cell.IsInEditMode && m_view.EditingControl != null)
					{
						m_view.EditingControl.Text = text;
						m_view.NotifyCurrentCellDirty(true);
						m_view.EndEdit();
					}
					else
					{
						CommitText(cell, text);
					}
				};
				dropdown.Items.Add(menuitem);
			}
			m_dropdown = dropdown;
			m_dropdowncell = cell;
			Rectangle rect = GetCellRectangle(cell);
			dropdown.Show(m_view, new Point(rect.Left, rect.Bottom));
		}

		internal bool IsDroppedDown(UltraGridCell cell)
		{
			return m_dropdown != null && m_dropdowncell == cell && m_dropdown.Visible;
		}

		internal void CloseDropDown()
		{
			if (m_dropdown == null) return;
			m_dropdown.Close();
			m_dropdown.Dispose();
			m_dropdown = null;
			m_dropdowncell = null;
		}

		private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			UltraGridCell cell = CellOf(e.RowIndex, e.ColumnIndex);
			if (cell == null || cell.Activation != Activation.AllowEdit || cell.Column.CellActivation != Activation.AllowEdit
				|| m_view.Columns[e.ColumnIndex] is DataGridViewImageColumn)
			{
				e.Cancel = true;
				return;
			}
			if (BeforeEnterEditMode != null)
			{
				CancelEventArgs ce = new CancelEventArgs();
				BeforeEnterEditMode(this, ce);
				e.Cancel = ce.Cancel;
			}
		}

		private void View_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (AfterEnterEditMode != null) AfterEnterEditMode(this, EventArgs.Empty);
		}

		private void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
		}

		private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			UltraGridCell cell = CellOf(e.RowIndex, e.ColumnIndex);
			if (cell != null && DoubleClickCell != null) DoubleClickCell(this, new DoubleClickCellEventArgs(cell));
		}

		private void View_UserAddedRow(object sender, DataGridViewRowEventArgs e)
		{
			m_syncing++;
			try
			{
				if (AddRowFromTemplate(true) == null && IsHandleCreated)
					BeginInvoke(new MethodInvoker(RefreshRows));
			}
			finally
			{
				m_syncing--;
			}
		}

		private void View_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			if (m_syncing > 0) return;
			// The view dropped rows by itself (a new row the user abandoned): drop their data rows too.
			List<UltraGridRow> gone = new List<UltraGridRow>();
			for (int i = e.RowIndex; i < e.RowIndex + e.RowCount && i < m_rows.Count; i++) gone.Add(m_rows[i]);
			m_syncing++;
			try
			{
				foreach (UltraGridRow row in gone)
				{
					DataRow datarow = row.Item as DataRow;
					if (datarow != null) datarow.Delete();
				}
			}
			finally
			{
				m_syncing--;
			}
		}

		private void View_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (m_syncing > 0) return;
			UltraGridColumn column = ColumnOf(e.Column.Index);
			if (column == null) return;
			m_syncing++;
			try
			{
				column.Width = e.Column.Width;
			}
			finally
			{
				m_syncing--;
			}
		}

		private void View_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (m_syncing > 0) return;
			UltraGridColumn moved = ColumnOf(e.Column.Index);
			if (moved == null) return;
			ColumnHeader[] headers = new ColumnHeader[] { moved.Header };
			BeforeColPosChangedEventArgs be = new BeforeColPosChangedEventArgs(PosChanged.Moved, headers);
			if (BeforeColPosChanged != null) BeforeColPosChanged(this, be);
			if (be.Cancel)
			{
				if (IsHandleCreated) BeginInvoke(new MethodInvoker(ApplyColumns));
				return;
			}
			m_binding = true;
			try
			{
				foreach (DataGridViewColumn viewcolumn in m_view.Columns)
				{
					UltraGridColumn column = ColumnOf(viewcolumn.Index);
					if (column != null) column.Header.VisiblePosition = viewcolumn.DisplayIndex;
				}
			}
			finally
			{
				m_binding = false;
			}
			if (AfterColPosChanged != null) AfterColPosChanged(this, new AfterColPosChangedEventArgs(PosChanged.Moved, headers));
		}
		#endregion

		#region actions
		public bool PerformAction(UltraGridAction actionCode)
		{
			return PerformAction(actionCode, false, false);
		}

		public bool PerformAction(UltraGridAction actionCode, bool shift, bool control)
		{
			switch (actionCode)
			{
				case UltraGridAction.EnterEditMode:
					if (m_activecell == null) return false;
					if (m_activecell.IsInEditMode) return true;
					SyncCurrentCell();
					if (m_view.CurrentCell == null) return false;
					m_view.BeginEdit(m_layout.Override.CellClickAction == CellClickAction.EditAndSelectText);
					return m_activecell != null && m_activecell.IsInEditMode;
				case UltraGridAction.ExitEditMode:
					if (!m_view.IsCurrentCellInEditMode) return false;
					m_view.EndEdit();
					return !m_view.IsCurrentCellInEditMode;
				case UltraGridAction.DeactivateCell:
					if (m_view.IsCurrentCellInEditMode) m_view.EndEdit();
					if (m_activecell == null) return false;
					m_activecell = null;
					SyncCurrentCell();
					return true;
				case UltraGridAction.NextCellByTab:
				case UltraGridAction.PrevCellByTab:
					UltraGridCell next = NextCell(actionCode == UltraGridAction.NextCellByTab ? 1 : -1);
					return next != null && SetActiveCell(next, false);
			}
			// Every action other than EnterEditMode, ExitEditMode, DeactivateCell, NextCellByTab
			// and PrevCellByTab does nothing and returns false in this stub, while Infragistics
			// carries out the other UltraGridAction values (row and cell navigation, toggling and
			// so on).
			return false;
		}

		/// <summary>The next (or previous) shown cell in tab order: columns by position, then rows.</summary>
		private UltraGridCell NextCell(int step)
		{
			List<UltraGridColumn> columns = new List<UltraGridColumn>();
			foreach (UltraGridColumn column in m_layout.Bands[0].Columns)
				if (!column.Hidden) columns.Add(column);
			columns.Sort(delegate(UltraGridColumn a, UltraGridColumn b)
			{
				int c = a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition);
				return c != 0 ? c : a.Index.CompareTo(b.Index);
			});
			List<UltraGridRow> rows = new List<UltraGridRow>();
			foreach (UltraGridRow row in m_rows)
				if (!row.Hidden) rows.Add(row);
			if (TemplateAddRow != null) rows.Add(TemplateAddRow);
			if (columns.Count == 0 || rows.Count == 0) return null;
			int total = columns.Count * rows.Count;
			int pos;
			if (m_activecell == null) pos = step > 0 ? 0 : total - 1;
			else
			{
				int r = rows.IndexOf(m_activecell.Row);
				int c = columns.IndexOf(m_activecell.Column);
				if (r < 0 || c < 0) return null;
				pos = r * columns.Count + c + step;
			}
			if (pos < 0 || pos >= total) return null;
			return rows[pos / columns.Count].Cells[columns[pos % columns.Count].Index];
		}
		#endregion
	}

	public class UltraGrid : UltraGridBase
	{
		public UltraGrid() { }
	}

	/// <summary>A drop-down grid used as a value list: ValueMember gives the data value, DisplayMember the text.</summary>
	public class UltraDropDown : UltraGridBase, IValueList
	{
		public UltraDropDown() { }
		public string DisplayMember { get; set; }
		public string ValueMember { get; set; }

		private UltraGridColumn MemberColumn(string member)
		{
			ColumnsCollection columns = DisplayLayout.Bands[0].Columns;
			if (columns.Count == 0) return null;
			return string.IsNullOrEmpty(member) ? columns[0] : columns.Find(member);
		}

		public IEnumerable<KeyValuePair<object, string>> GetItems()
		{
			UltraGridColumn valuecolumn = MemberColumn(ValueMember);
			UltraGridColumn displaycolumn = MemberColumn(DisplayMember);
			if (valuecolumn == null || displaycolumn == null) yield break;
			foreach (UltraGridRow row in Rows)
				yield return new KeyValuePair<object, string>(row.Cells[valuecolumn.Index].Value, row.Cells[displaycolumn.Index].DisplayText);
		}

		public string GetText(object dataValue)
		{
			foreach (KeyValuePair<object, string> item in GetItems())
				if (object.Equals(item.Key, dataValue) || (item.Key != null && dataValue != null && item.Key.ToString() == dataValue.ToString()))
					return item.Value;
			return null;
		}
	}
}
