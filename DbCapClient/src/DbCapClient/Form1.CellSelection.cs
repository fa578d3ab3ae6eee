/*
 * Handles cell selection and upkeep for the form's two Infragistics grids, the tag grid and the
 * line-data grid, and also zoom and rotation in the image viewer. The status scans walk
 * m_documentdata and report the highest-status cell in tiers. SelectNextTagCell turns the tag
 * result into a call to SelectTagCell. The full SelectLineDataCell and SelectTagCell overloads
 * follow one pattern: call TryUpdateDataFromGrids, focus the grid, set the active row and cell,
 * and leave only that cell selected. They may then open a combo, enter edit mode or type a value.
 * The Enter handlers keep a selection in only one grid, and the fit-mode buttons record m_fitMode
 * so the cycle methods know the next step.
 */
namespace DbCapClient
{
	using System;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Data;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinGrid;

	using DbCapCommon;

	public partial class Form1 : DbCapClient.BaseForm, IUIElementDrawFilter
	{
		#region Next Most Cell Functions

		/// <summary>
		/// Scans rows rowstart to rowend-1 and puts the highest-status line item of one tier into
		/// the out parameters, with its row, column and header name. The return value names the
		/// tier: 3 for keys marked UltraHidden, 2 for headers with Hidden &gt; 0 when bshowhidden
		/// is false, and 1 for every other cell. A visible cell with NEEDS_USER_INPUT returns 1 as
		/// soon as the scan reaches it. Comparisons are strict, so on a tie the earliest row, then
		/// the earliest column in display order, is kept.
		/// </summary>
		private int GetLineDataCellInMostErrorGlobal(int rowstart, int rowend, bool bshowhidden, 
			out int state, out int rowidx, out int colidx, out string name )
		{
			LineData linedata = null;
			int currlinerow = 0;
			int maxstate1 = 0; int maxstate1rowidx = 0; int maxstate1colidx = 0; string maxstate1name = ""; 
			
			int maxstate3 = 0; int maxstate3rowidx = 0; int maxstate3colidx = 0; string maxstate3name = "";
			
			int maxstate2 = 0; int maxstate2rowidx = 0; int maxstate2colidx = 0; string maxstate2name = "";
			
			System.Collections.Generic.List<DbCapCommon.LineHeader> lineheaders = null;
			System.Collections.Generic.List<LineHeaderKey> ilinekeys = null;
			
			OrderLineHeadersToDisplaySequence(out ilinekeys, out lineheaders);

			// Clamps the range to the grid. With 10 rows, rowend 50 becomes 10 and rowstart 12
			// becomes 9, and a negative rowstart becomes 0. With an empty grid rowend is 0 and the
			// loop does not run, so the result is 1 with state 0, row 0, column 0 and an empty
			// name.
			if (rowend > this.ultraGridLineData.Rows.Count) { rowend = this.ultraGridLineData.Rows.Count; }
			if (rowstart > rowend - 1) { rowstart = rowend - 1; }
			if (rowstart < 0) { rowstart = 0; }

			for (int thisrow = rowstart; thisrow < rowend; thisrow++)
			{
				UltraGridRow currrow = this.ultraGridLineData.Rows[thisrow];
		
				// The row Tag holds, as text, the index into m_documentdata.LineData; if Tag is
				// null or does not parse, the lookup is skipped.
				if(currrow.Tag != null && 
					Int32.TryParse(currrow.Tag.ToString(), out currlinerow))
				{
					linedata = m_documentdata.LineData[currlinerow];
				}
				if(linedata != null)
				{
				    int thiscol = 0;
				    // ilinekeys and lineheaders come back in the same display order, so thiscol pairs
				    // each key with its header by position.
				    foreach (LineHeaderKey headerkey in ilinekeys)
					{
						LineHeader header = lineheaders[thiscol];
						// HeaderIndex picks the line item, while ColIndex is the grid column that
						// gets reported.
						LineItemData objLineItemData = linedata.LineItems[headerkey.HeaderIndex];
						if (headerkey.UltraHidden)
						{
							if (objLineItemData.Status > maxstate3)
							{
								maxstate3 = objLineItemData.Status;
								maxstate3colidx = headerkey.ColIndex;
								maxstate3rowidx = thisrow;
								maxstate3name = header.Name;
								maxstate3 = objLineItemData.Status;
							}
						}
						else if (header.Hidden > 0 && !bshowhidden)
						{
							//our first choice would be a cell with error state 
							//that has a visible column, so just keep the 
							//worst in each row
							//hidden columns are only worrysome if the above doesnt exist
							if (objLineItemData.Status > maxstate2)
							{
								maxstate2 = objLineItemData.Status;
								maxstate2colidx = headerkey.ColIndex;
								maxstate2rowidx = thisrow;
								maxstate2name = header.Name;
							}
						}
						else
						{
							if(objLineItemData.Status == (int)StatusCode.NEEDS_USER_INPUT)
							{
								//error state should be ignored, its top priority, return imediately
								colidx = headerkey.ColIndex;
								rowidx = thisrow;
								state = objLineItemData.Status;
								name = header.Name;
								return 1;
							}
							if (objLineItemData.Status > maxstate1)
							{
								maxstate1 = objLineItemData.Status;
								maxstate1colidx = headerkey.ColIndex;
								maxstate1rowidx = thisrow;
								maxstate1name = header.Name;
								maxstate1 = maxstate1;
							}
						}
						thiscol++;
					}
				}
			}
			// Tiers are checked before statuses are compared. Example: a visible cell with status
			// 2 and an UltraHidden cell with status 1 give tier 3 with state 1.
			if(maxstate3 > 0)
			{
				state = maxstate3;
				colidx = maxstate3colidx;
				rowidx = maxstate3rowidx;
				name = maxstate3name;
				return 3;
			}
			if(maxstate2 > 0)
			{
				state = maxstate2;
				colidx = maxstate2colidx;
				rowidx = maxstate2rowidx;
				name = maxstate2name;
				return 2;
			}
			state = maxstate1;
			colidx = maxstate1colidx;
			rowidx = maxstate1rowidx;
			name = maxstate1name;
			return 1;
		}
		
		/// <summary>
		/// Applies the same tiering to m_documentdata.Tags: tags with Hidden == 1 return 2 and all
		/// others return 1. A visible tag with NEEDS_USER_INPUT ends the loop, but a hidden tag
		/// seen before it still wins because maxstate3 is checked first. index is the tag's
		/// position in the list. When no tag has status above 0, the result is 1 with index 0,
		/// state 0 and an empty name.
		/// </summary>
		private int GetNextMostTagError(out int index, out int state, out string name)
		{
			int maxstate1 = 0; int maxstate1index = 0; string maxstate1name = ""; 
			
			int maxstate3 = 0; int maxstate3index = 0; string maxstate3name = "";

			index = -1;
			int i = 0;
			foreach (TagData tagdata in m_documentdata.Tags)
			{
				if (tagdata.Hidden == 1)
				{
					if (tagdata.Status > maxstate3)
					{
						maxstate3index = i;
						maxstate3name = tagdata.Name;
						maxstate3 = tagdata.Status;
						maxstate3 = tagdata.Status;
					}
				}
				else
				{
					if(tagdata.Status == (int)StatusCode.NEEDS_USER_INPUT)
					{
						maxstate1index = i;
						maxstate1name = tagdata.Name;
						maxstate1 = tagdata.Status;
						break;
					}
					if (tagdata.Status > maxstate1)
					{
						maxstate1index = i;
						maxstate1name = tagdata.Name;
						maxstate1 = tagdata.Status;
						maxstate1 = tagdata.Status;
					}
				}
				i++;
			}
			if(maxstate3 > 0)
			{
				state = maxstate3;
				index = maxstate3index;
				name = maxstate3name;
				return 2;
			}
			index = maxstate1index;
			name = maxstate1name;
			state = maxstate1;
			return 1;
		}
		
		/// <summary>
		/// Moves to the worst tag found by GetNextMostTagError. When no target can be used, binit
		/// selects the first tag key's row without dropdown or edit mode; without binit, focus just
		/// returns to the tag grid. The combo is opened and edit mode entered only for a target
		/// with NEEDS_USER_INPUT.
		/// </summary>
		private void SelectNextTagCell(bool binit)
		{
			int index;
			string name;
			int state;
			int primaryrowidx;

			if(this.m_remotedocument == null)
			{
				Form1.ErrorAlert("Select Next Cell", 
					"Unable to access remote document data");
				return;
			}
			// This row is the fallback for the three early exits below; with no tag keys it is row
			// 0.
			if (this.m_tagkeys.Count > 0)
			{
				primaryrowidx = m_tagkeys[0].RowIndex;
			}
			else
			{
				primaryrowidx = 0;
			}
			int mosterrorrowtype = GetNextMostTagError(out index, out state, out name);
			
			// A hidden-tier tag is selected only when the Show Hidden menu item is checked;
			// otherwise the user gets an alert instead.
			if(!this.mnuShowHidden.Checked &&
				mosterrorrowtype == 2)
			{

				Form1.ErrorAlert(COA.Globalization.MessageFactory.GetString("Select_Next_Tag_Hidden_Err_Title", "Select Next Tag Cell"), 
					COA.Globalization.MessageFactory.GetString("Select_Next_Tag_Hidden_Err_Msg", 
					"Hidden tag data requires attention, contact administrator."));
				if(binit)
				{
					SelectTagCell(primaryrowidx, false, false);
					return;
				}
				ultraGridTags.Focus();
				return;
			}
			
			if(index < 0)
			{
				if(binit)
				{
					SelectTagCell(primaryrowidx, false, false);
					return;
				}
				ultraGridTags.Focus();
				return;
			}
			
			// The grid row comes from the TagKey that matches the name, not from the tag's list
			// index.
			TagKey tagkey = m_tagkeys.FindTagKey(name);
			if (tagkey == null)
			{
				if(binit)
				{
					SelectTagCell(primaryrowidx, false, false);
					return;
				}
				ultraGridTags.Focus();
				return;
			}
			int rowidx = tagkey.RowIndex;
			if(state == (int)StatusCode.NEEDS_USER_INPUT)
			{
				SelectTagCell(rowidx, true, true);
			}
			else
			{
				SelectTagCell(rowidx, false, false);
			}
		}
		
		/// <summary>
		/// Takes a row object rather than an index, which lets SelectLineDataGrid pass the template
		/// add row. Returns false if any step throws.
		/// </summary>
		private bool SelectLineDataCell(UltraGridRow objRow, int colidx, bool bdropdown, bool benter)
		{
			try
			{
				// Runs before the active cell moves, so it still sees the old cell as active.
				this.TryUpdateDataFromGrids();
				ultraGridLineData.Focus();
				this.ultraGridLineData.ActiveRow = objRow;
				this.ultraGridLineData.ActiveCell = objRow.Cells[colidx];
				// Clearing first and then adding leaves the active cell as the only selected cell.
				this.ultraGridLineData.Selected.Cells.Clear();
				this.ultraGridLineData.Selected.Cells.Add(this.ultraGridLineData.ActiveCell);
				// bdropdown only matters for editors whose shared object name is
				// "EditorWithCombo", and only when the access level allows line edits.
				if(this.ultraGridLineData.ActiveCell.Editor != null && 
					this.ultraGridLineData.ActiveCell.Editor.EditorSharedObjectName == "EditorWithCombo")
				{
					if(bdropdown 
						&& this.EditLineDataAllowedInAccessLevel())
					{
						this.ultraGridLineData.ActiveCell.DroppedDown = true;
					}
				}
				if(benter 
					&& this.EditLineDataAllowedInAccessLevel())
				{
					// The read-only check uses the header at m_selectedlinecolindex, not colidx.
					// Edit mode also needs DataEntryIntoCellAllowed.
					LineHeader objheader = GetLineHeader(m_selectedlinecolindex);
					if(objheader != null && objheader.ReadOnlyData == 0 &&
						this.DataEntryIntoCellAllowed())
					{
						this.ultraGridLineData.PerformAction(UltraGridAction.EnterEditMode, false, false);
					}
				}
				// Scrolling comes after activation, so the chosen column of band 0 is brought into
				// view.
				this.ultraGridLineData.ActiveColScrollRegion.ScrollColIntoView(this.ultraGridLineData.DisplayLayout.Bands[0].Columns[colidx], false);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Defaults to entering edit mode, with no preset value.
		/// </summary>
		private bool SelectLineDataCell(int rowidx, int colidx, bool bdropdown)
		{
			return SelectLineDataCell(rowidx, colidx, bdropdown, true, null);
		}

		/// <summary>
		/// Same as the full overload, with a null value.
		/// </summary>
		private bool SelectLineDataCell(int rowidx, int colidx, bool bdropdown, bool benter)
		{
			return SelectLineDataCell(rowidx, colidx, bdropdown, benter, null);
		}

		/// <summary>
		/// Same steps as the row-object overload, plus an optional value typed into the cell. An
		/// out-of-range rowidx or colidx throws inside the try and gives false instead of an
		/// exception.
		/// </summary>
		private bool SelectLineDataCell(int rowidx, int colidx, bool bdropdown, bool benter, string value)
		{
			try
			{
				this.TryUpdateDataFromGrids();
				ultraGridLineData.Focus();
				UltraGridRow objRow = this.ultraGridLineData.Rows[rowidx];
				this.ultraGridLineData.ActiveRow = objRow;
				this.ultraGridLineData.ActiveCell = objRow.Cells[colidx];
				this.ultraGridLineData.Selected.Cells.Clear();
				this.ultraGridLineData.Selected.Cells.Add(this.ultraGridLineData.ActiveCell);
				if(this.ultraGridLineData.ActiveCell.Editor != null 
					&& this.ultraGridLineData.ActiveCell.Editor.EditorSharedObjectName == "EditorWithCombo")
				{
					if(bdropdown && this.EditLineDataAllowedInAccessLevel())
					{
						this.ultraGridLineData.ActiveCell.DroppedDown = true;
					}
				}
				if(benter && this.EditLineDataAllowedInAccessLevel())
				{
					LineHeader objheader = GetLineHeader(m_selectedlinecolindex);
					if(objheader != null && objheader.ReadOnlyData == 0 &&
						this.DataEntryIntoCellAllowed())
					{
						this.ultraGridLineData.PerformAction(UltraGridAction.EnterEditMode, false, false);
					}
				}
				// The value is written through SelText after the edit-mode attempt. A null or
				// empty value, or an access level without line edits, leaves the cell text
				// unchanged.
				if(EditLineDataAllowedInAccessLevel()
					&& string.IsNullOrEmpty(value) == false)
				{
					ultraGridLineData.ActiveCell.SelText = value;
				}
				this.ultraGridLineData.ActiveColScrollRegion.ScrollColIntoView(this.ultraGridLineData.DisplayLayout.Bands[0].Columns[colidx], false);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Returns false when no tag key has that name; otherwise selects that row with edit mode
		/// requested.
		/// </summary>
		private bool SelectTagCell(string name, bool bdropdown)
		{
			TagKey tagkey = m_tagkeys.FindTagKey(name);
			if (tagkey == null)
				return false;
			int rowidx = tagkey.RowIndex;
			return SelectTagCell(rowidx, bdropdown);
		}

		/// <summary>
		/// benter defaults to true.
		/// </summary>
		private bool SelectTagCell(int rowidx, bool bdropdown)
		{
			return SelectTagCell(rowidx, bdropdown, true);
		}

		private bool SelectTagCell(int rowidx, bool bdropdown, bool benter)
		{
			return SelectTagCell(rowidx, bdropdown, benter, null);
		}

		/// <summary>
		/// Tag rows always activate the column returned by CellValueIndex, so rowidx is the only
		/// position needed.
		/// </summary>
		private bool SelectTagCell(int rowidx, bool bdropdown, bool benter, string value)
		{
			try
			{
				this.TryUpdateDataFromGrids();
				ultraGridTags.Focus();
				UltraGridRow objRow = this.ultraGridTags.Rows[rowidx];
				this.ultraGridTags.ActiveRow = objRow;
				this.ultraGridTags.ActiveCell = objRow.Cells[this.CellValueIndex()];
				this.ultraGridTags.Selected.Cells.Clear();
				this.ultraGridTags.Selected.Cells.Add(this.ultraGridTags.ActiveCell);
				if(this.ultraGridTags.ActiveCell.Editor != null && this.ultraGridTags.ActiveCell.Editor.EditorSharedObjectName == "EditorWithCombo")
				{
					if(bdropdown && this.EditTagAllowedInAccessLevel())
					{
						this.ultraGridTags.ActiveCell.DroppedDown = true;
					}
				}

				// The check uses m_selectedrowindex, so the rows at m_primaryrowidx and
				// m_secondaryrowidx never enter edit mode here.
				if(benter && 
					m_selectedrowindex != m_primaryrowidx && 
					m_selectedrowindex != m_secondaryrowidx &&
					this.EditTagAllowedInAccessLevel())
				{	
					string name = "";
					TagData tagdata = GetTagData(ref name);
					// Tags whose DataLocation is -5 stay out of edit mode, and so does any cell
					// when DataEntryIntoCellAllowed is false.
					if(tagdata != null && tagdata.DataLocation != -5 && 
						this.DataEntryIntoCellAllowed()) //no-data and document data
					{				
						this.ultraGridTags.PerformAction(UltraGridAction.EnterEditMode, false, false);
					}
				}
				if(this.EditTagAllowedInAccessLevel()
					&& string.IsNullOrEmpty(value) == false)
				{
					ultraGridTags.ActiveCell.SelText = value;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region Helper Functions

		/// <summary>
		/// The two-message forms join the parts with a newline. Errors use the exclamation icon and
		/// warnings the asterisk icon, each with a single OK button.
		/// </summary>
		public static void ErrorAlert(string title, string msg1, string msg2)
		{
			MessageBox.Show(msg1 + "\n" + msg2, title, 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Exclamation);
		}
		public static void ErrorAlert(string title, string msg1)
		{
			MessageBox.Show(msg1, title, 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Exclamation);
		}

		public static void WarningAlert(string title, string msg1, string msg2)
		{
			MessageBox.Show(msg1 + "\n" + msg2, title, 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Asterisk);
		}
		public static void WarningAlert(string title, string msg1)
		{
			MessageBox.Show(msg1, title, 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Asterisk);
		}
		#endregion  
    
		#region TagsGrid Methods

		/// <summary>
		/// Rebuilds the tag grid's columns from an empty DataTable (Name text, Image bitmap, Value
		/// object) and applies widths saved for the current profile. The table is bound before any
		/// column is touched, because Bands[0].Columns gets these columns from the binding.
		/// </summary>
		private void DisplayTagColumnsUltra()
		{
			this.ultraGridTags.DataSource = null;
			DataTable table = new DataTable();

			string vNamestr = "Name";
			string vImagestr = "Image";
			string vValuestr = "Value";


			table.Columns.Add(vNamestr, typeof(String));
			table.Columns.Add(vImagestr, typeof(System.Drawing.Bitmap));
			table.Columns.Add(vValuestr, typeof(Object));

			// colpath is a non-empty literal, so the profile name is always appended, giving one
			// registry key per profile.
			string colpath = @"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\MainForm\TagColumns\";
			if (String.IsNullOrEmpty(colpath) == false)
			{
				colpath = colpath + m_profilename;
			}

			// Defaults of 196, 75 and 75 apply when nothing is saved; saved widths below 0 are
			// raised to 0.
			int namewidth = QuaneRo.RegEdit.GetSetting(colpath, "Name_Width", 196);
			int imagewidth = QuaneRo.RegEdit.GetSetting(colpath, "Image_Width", 75);
			int valuewidth = QuaneRo.RegEdit.GetSetting(colpath, "Value_Width", 75);

			if(namewidth < 0)
			{
				namewidth = 0;
			}
			if(imagewidth < 0)
			{
				imagewidth = 0;
			}
			if(valuewidth < 0)
			{
				valuewidth = 0;
			}

			this.ultraGridTags.DataSource = table;

			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vNamestr].Width = namewidth;
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vNamestr].CellAppearance.ImageVAlign = VAlign.Middle;
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vNamestr].CellAppearance.TextVAlign = VAlign.Middle;

			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vImagestr].Width = imagewidth;
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vImagestr].CellAppearance.ImageVAlign = VAlign.Middle;
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vImagestr].CellAppearance.TextVAlign = VAlign.Middle;

			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vValuestr].Width = valuewidth;
			// ButtonDisplayStyle.Always shows the value cell's editor button even when the cell is
			// not active.
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vValuestr].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vValuestr].CellAppearance.ImageVAlign = VAlign.Middle;
			this.ultraGridTags.DisplayLayout.Bands[0].Columns[vValuestr].CellAppearance.TextVAlign = VAlign.Middle;
		}
		/// <summary>
		/// Reapplies the saved widths to the columns already bound. It neither rebinds nor clamps,
		/// and it swallows any exception from the width assignments.
		/// </summary>
		private void SizeTagColumsUltra()
		{
			string vNamestr = "Name";
			string vImagestr = "Image";
			string vValuestr = "Value";

			string colpath = @"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\MainForm\TagColumns\";
			colpath = colpath + m_profilename;

			int namewidth = QuaneRo.RegEdit.GetSetting(colpath, "Name_Width", 196);
			int imagewidth = QuaneRo.RegEdit.GetSetting(colpath, "Image_Width", 75);
			int valuewidth = QuaneRo.RegEdit.GetSetting(colpath, "Value_Width", 75);
			try
			{
				this.ultraGridTags.DisplayLayout.Bands[0].Columns[vNamestr].Width = namewidth;
				this.ultraGridTags.DisplayLayout.Bands[0].Columns[vImagestr].Width = imagewidth;
				this.ultraGridTags.DisplayLayout.Bands[0].Columns[vValuestr].Width = valuewidth;	
			}
			catch
			{
			}
		}

		#endregion
        
		/// <summary>
		/// When the line grid was the last one clicked, its active cell and selection are cleared
		/// so that only the tag grid shows a current cell.
		/// </summary>
		private void ultraGridTags_Enter(object sender, System.EventArgs e)
		{
			System.Console.WriteLine("ultraGridTags_Enter");
           
			if (this.m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
			{
				TryDeactivateCell(this.ultraGridLineData);
				this.ultraGridLineData.Selected.Cells.Clear();
			}
		}

		private void ultraGridTags_Click(object sender, System.EventArgs e)
		{
		}
        
		/// <summary>
		/// Does the same as ultraGridTags_Enter, in the other direction.
		/// </summary>
		private void ultraGridLineData_Enter(object sender, System.EventArgs e)
		{
			System.Console.WriteLine("ultraGridLineData_Enter");
			if(this.m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
			{
				TryDeactivateCell(this.ultraGridTags);
				this.ultraGridTags.Selected.Cells.Clear();
			}
		}

		/// <summary>
		/// Any exception from DeactivateCell is swallowed, so a focus change cannot fail here.
		/// </summary>
		private void TryDeactivateCell(UltraGrid ultragid)
		{
			try
			{
				ultragid.PerformAction(UltraGridAction.DeactivateCell);
			}
			catch
			{}
		}
		private void ultraGridLineData_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Deletes the active line row without a prompt, then selects the row above it. Example:
		/// deleting row 5 selects row 4. Deleting row 0 selects row 0, which after deleting the
		/// only row is the row added by InsertDummyLineRowIfNeeded.
		/// </summary>
		private void DeleteActiveLineDataRow()
		{
			if (this.ultraGridLineData.ActiveRow == null) { return; }

			// The index must be read before Delete removes the row.
			int deletedrowindex = this.ultraGridLineData.ActiveRow.Index;
			System.Console.WriteLine("this.ultraGridTags.ActiveRow.Index=" + deletedrowindex);
			this.ultraGridLineData.ActiveRow.Delete(false);
			if (deletedrowindex > 0)
			{
				deletedrowindex--;
			}
			bool selectedfirst = InsertDummyLineRowIfNeeded();
			m_selectedlinerowindex = deletedrowindex;
			// When a row was added, SelectNextLineEntryDataCell picks the cell. Otherwise the
			// remembered column is selected again, without dropdown or edit mode.
			if (selectedfirst)
			{
				this.SelectNextLineEntryDataCell(deletedrowindex);
			}
			else
			{
				this.SelectLineDataCell(deletedrowindex, m_selectedlinecolindex, false, false);
			}
		}

		/// <summary>
		/// Needs line data shown, a non-null and empty row collection, and AllowAddNew other than
		/// No. It then appends an unselected row, clears selected cells and returns true; in every
		/// other case it returns false.
		/// </summary>
		private bool InsertDummyLineRowIfNeeded()
		{
			//add a dummy row for adding a row when no line items exist
			if(m_linelevelvisible == false)
			{
				return false;
			}

			if(this.ultraGridLineData.Rows == null)
			{
				return false;
			}
			if (this.ultraGridLineData.Rows.Count == 0
				 && this.ultraGridLineData.DisplayLayout.Override.AllowAddNew != Infragistics.Win.UltraWinGrid.AllowAddNew.No)
			{
				InsertLineDataRow(false, true); 
				this.ultraGridLineData.Selected.Cells.Clear();
				return true;
			}
			return false;
		}

		/// <summary>
		/// New Line Row requested by user
		/// </summary>
		private void InsertLineRowRequested(bool append)
		{
			if (this.AddLineDataAllowedInAccessLevel())
			{
				InsertLineDataRow(true, append);
			}
		}

		/// <summary>
		/// The new row starts at the column returned by GetLeftMost.
		/// </summary>
		private void InsertLineDataRow(bool bselect, bool bappend)
		{
			int leftmost = GetLeftMost();
			InsertLineDataRow(leftmost, bselect, bappend);
		}
        

		/// <summary>
		/// If the grid is empty and AllowAddNew is No, the template add row's first column is
		/// selected. Otherwise an empty grid gets a row added, and the remembered cell is selected
		/// again if both indices are in range. If not, SelectNextLineDataCell picks one. Example:
		/// with 3 rows, a stored row index of 3 fails the check.
		/// </summary>
		private void SelectLineDataGrid()
		{
			// we are selecting the grid by any means
			this.TryUpdateDataFromGrids();

			bool bshown = false;
			if (this.ultraGridLineData.Rows.Count == 0)
			{
				if (this.ultraGridLineData.DisplayLayout.Override.AllowAddNew == Infragistics.Win.UltraWinGrid.AllowAddNew.No)
				{
					bshown = true;
				}
				else
				{
					InsertDummyLineRowIfNeeded();
				}
			}
			if (bshown == false)
			{
				if (m_selectedlinerowindex < 0 
					|| m_selectedlinerowindex >= this.ultraGridLineData.Rows.Count
					|| m_selectedlinecolindex < 0 
					|| m_selectedlinecolindex >= this.m_lineheaderkeys.Count)
				{
					SelectNextLineDataCell();
				}
				else
				{
					SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false, false);
				}
			}
			else
			{
				this.SelectLineDataCell(this.ultraGridLineData.Rows.TemplateAddRow, 0, false, false);
			}
		}

        
		/// <summary>
		/// Starts dragging the selected rows as a move, only when line edits are allowed.
		/// </summary>
		private void ultraGridLineData_SelectionDrag(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (EditLineDataAllowedInAccessLevel() == false)
			{
				return;
			}
			System.Console.WriteLine("ultraGridLineData_SelectionDrag");
			
			this.ultraGridLineData.DoDragDrop(this.ultraGridLineData.Selected.Rows, DragDropEffects.Move);
		}
        		
		/// <summary>
		/// e.X and e.Y are screen coordinates, so they are converted to grid client coordinates.
		/// Within 20 pixels of the top or bottom edge the grid scrolls one line that way, so a drag
		/// can reach rows that are off screen.
		/// </summary>
		private void ultraGridLineData_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.Move;
			System.Console.WriteLine("ultraGridLineData_DragOver");
			UltraGrid ultragrid = sender as UltraGrid;

			System.Drawing.Point formMousePos = ultragrid.PointToClient(new Point(e.X, e.Y)); 

			if (formMousePos.Y < 20)
			{
				this.ultraGridLineData.ActiveRowScrollRegion.Scroll(Infragistics.Win.UltraWinGrid.RowScrollAction.LineUp);
			}
			else if (formMousePos.Y > (ultragrid.Height - 20))
			{
				this.ultraGridLineData.ActiveRowScrollRegion.Scroll(Infragistics.Win.UltraWinGrid.RowScrollAction.LineDown);
			}
		}

		/// <summary>
		/// Hit-tests the drop point and moves each dragged row to the index of the row under it,
		/// clamped to the last row. A drop outside any row moves nothing and leaves dropindex at 0.
		/// Either way, the cell at dropindex in the GetRightMost column is selected afterwards.
		/// </summary>
		private void ultraGridLineData_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			int dropindex = 0;
			if (EditLineDataAllowedInAccessLevel() == false)
			{
				return;
			}

			System.Console.WriteLine("ultraGridLineData_DragDrop");
			UIElement element = this.ultraGridLineData.DisplayLayout.UIElement.ElementFromPoint(this.ultraGridLineData.PointToClient(new Point(e.X, e.Y)));
			
			UltraGridRow row = element.GetContext(typeof(UltraGridRow), true) as UltraGridRow;
			if (row != null)
			{
				dropindex = row.Index;

				if (dropindex < 0)
				{
					return;
				}
				if (dropindex > this.ultraGridLineData.Rows.Count - 1)
				{
					dropindex = this.ultraGridLineData.Rows.Count - 1;
				}

				System.Console.WriteLine("ultraGridLineData_DragDrop dropIndex=" + dropindex);

				SelectedRowsCollection rows = (SelectedRowsCollection)e.Data.GetData(typeof(SelectedRowsCollection));
				foreach (UltraGridRow rowtomove in rows)
				{
					ultraGridLineData.Rows.Move(rowtomove, dropindex);
				}
			}
			int rightmost = GetRightMost();
			SelectLineDataCell(dropindex, rightmost, false, false);
		}

		/// <summary>
		/// A header click sorts by one column at a time, and columns can move only within their
		/// group. Sort indicators are turned off for every column of band 0.
		/// </summary>
		private void ultraGridLineData_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
			e.Layout.Override.AllowColMoving = AllowColMoving.WithinGroup;
			foreach (UltraGridColumn ultragridcolumn in e.Layout.Bands[0].Columns)
			{
				ultragridcolumn.SortIndicator = SortIndicator.Disabled;
			}
		}

		private void cmdDelLine_Click(object sender, EventArgs e)
		{
			this.DeleteActiveLineDataRow();
		}

		private void ultraGridTags_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{

		}
		private void toolStripContainer1_ContentPanel_Load(object sender, EventArgs e)
		{

		}
		private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
		{

		}

        private void SplittersVisible(bool bvisible)
        {
            this.splitContainer1.Visible = bvisible;
            this.splitContainer2.Visible = bvisible;
        }

		private void ImageDisplayControlsVisible(System.Windows.Forms.Panel objpanel, bool bvisible)
		{
			objpanel.Visible = bvisible;
			this.uctlImageDisplay.Visible = bvisible; 
		}

		private void TagControlsVisible(System.Windows.Forms.Panel objpanel, bool bvisible)
		{
			objpanel.Visible = bvisible;
			this.ultraGridTags.Visible = bvisible;
		}

		private void SizeControlsImageDisplay(Panel objpanel)
		{
		}

        private void SizeControlsTags(System.Windows.Forms.Panel objpanel)
        {
        }

		/// <summary>
		/// Sizes the line grid to fill the panel's client area.
		/// </summary>
		private void SizeControlsLineData(Panel objpanel)
		{
			this.ultraGridLineData.Left = objpanel.ClientRectangle.Left;
			this.ultraGridLineData.Top = objpanel.ClientRectangle.Top;
			
			this.ultraGridLineData.Width = objpanel.ClientRectangle.Width;
			this.ultraGridLineData.Height = objpanel.ClientRectangle.Height;
		}
		
		private void splitContainer2_Panel2_Paint(object sender, PaintEventArgs e)
		{

		}

		private void splitContainer2_Panel1_Paint(object sender, PaintEventArgs e)
		{

		}

		private void uctlImageDisplay_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Sets FIT_NONE, so the next forward cycle goes to fit width. 1.25 here and 0.8 in ZoomOut
		/// are reciprocals: 1.25 × 0.8 = 1.
		/// </summary>
		private void tbbtnZoomIn_Click(object sender, EventArgs e)
		{
			m_fitMode = FitMode.FIT_NONE;
			uctlImageDisplay.ZoomBy(1.25f);
		}

		/// <summary>
		/// Fit width and fit page are saved to the registry as ImageDisplayMode; actual size and
		/// free zoom are not.
		/// </summary>
		private void tbbtnFitWidth_Click(object sender, EventArgs e)
		{
			uctlImageDisplay.FitToWidth();
			QuaneRo.RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "ImageDisplayMode", "FitWidth");
			
			m_fitMode = FitMode.FIT_WIDTH;
		}

		private void tbbtnFitPage_Click(object sender, EventArgs e)
		{
			uctlImageDisplay.FitPage = true;
			uctlImageDisplay.RefreshImage();
			QuaneRo.RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings", "ImageDisplayMode", "FitPage");

			m_fitMode = FitMode.FIT_PAGE;
		}

		private void tbbtnZoom100_Click(object sender, EventArgs e)
		{
			uctlImageDisplay.ActualSize();

			m_fitMode = FitMode.FIT_ACTUAL;
		}

		private void tbbtnZoomOut_Click(object sender, EventArgs e)
		{
			uctlImageDisplay.ZoomBy(0.8f);
			m_fitMode = FitMode.FIT_NONE;
		}

		/// <summary>
		/// Cycles width, page, actual size by clicking the toolbar buttons, so each handler updates
		/// m_fitMode and the saved setting. Free zoom and actual size both lead to fit width.
		/// </summary>
		private void cycleFitModeForwards()
		{
			switch (m_fitMode)
			{
				case FitMode.FIT_NONE:
				case FitMode.FIT_ACTUAL:
					this.tbbtnFitWidth.PerformClick();
					break;
				case FitMode.FIT_WIDTH:
					this.tbbtnFitPage.PerformClick();
					break;
				case FitMode.FIT_PAGE:
					this.tbbtnZoom100.PerformClick();
					break;
			}
		}

		/// <summary>
		/// Goes the other way: actual size goes to page, page and free zoom go to width, and width
		/// goes to actual size.
		/// </summary>
		private void cycleFitModeBackwards()
		{
			switch (m_fitMode)
			{
				case FitMode.FIT_ACTUAL:
					this.tbbtnFitPage.PerformClick();
					break;
				case FitMode.FIT_WIDTH:
					this.tbbtnZoom100.PerformClick();
					break;
				case FitMode.FIT_NONE:
				case FitMode.FIT_PAGE:
					this.tbbtnFitWidth.PerformClick();
					break;
			}
		}

		/// <summary>
		/// Rotates the viewer, then the stored record, then redisplays the page and the tag
		/// thumbnails. With OCR enabled, the reprocess warning appears only while m_rotatewarned is
		/// false, and the flag is set before the message box opens.
		/// </summary>
		private void RotatePage(bool clockwise)
		{
			RotateInViewer(clockwise);

			RotateRecord(clockwise);

			//refresh page
			this.DisplayConfigure(true);
			this.RefreshTagGridThumbnails();
			if (m_ocrenabled == true && m_rotatewarned == false)
			{
				m_rotatewarned = true;
				MessageBox.Show(COA.Globalization.MessageFactory.GetString("RotateWarning_Prompt", 
					"As a result of correcting document page rotations, please reprocess the\ndocument before attempting to configure data extraction rules."), 
					COA.Globalization.MessageFactory.GetString("RotateWarning_Title", "Rotate"), 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
			}
		}


		private void tbbtnRotateLeft_Click(object sender, EventArgs e)
		{
			this.RotatePage(false);
		}

		private void tbbtnRotateRight_Click(object sender, EventArgs e)
		{
			this.RotatePage(true);
		}

		/// <summary>
		/// Treats the rotation as a number from 0 to 3 and wraps at both ends. Example: 3 turned
		/// clockwise becomes 4, then 0; 0 turned counterclockwise becomes -1, then 3.
		/// </summary>
		private void RotateInViewer(bool clockwise)
		{
			int rot = (int)uctlImageDisplay.Rotation;

			if (clockwise)
				rot++;
			else
				rot--;

			if (rot < 0) rot = 3;
			rot %= 4;
			uctlImageDisplay.Rotation = (DbImageViewer.uctlImageViewer.RotationEnums)rot;
			ViewerPostRotate();
		}
	}
}
