/*
 * Handles the data-capture form's toolbar buttons, the keyboard and mouse events of its tag grid
 * and line-data grid, and the painting of page snippets into tag-grid cells. Key handling comes in
 * two stages: KeyDown records which Ctrl+letter is held in the m_tagctrl_* fields, and KeyPress
 * then reads those flags to swallow the key, copy or cut, or start cell editing. Most buttons
 * forward to form methods, and several of those end in DisplayConfigure to refresh the controls.
 * The form also acts as an Infragistics draw filter: GetPhasesToFilter picks image elements in
 * grid cells, and DrawElement copies the matching region of m_bitmap_page into column 1 when that
 * field's page is the one on display. Which grid was clicked last (m_gridselected) and the
 * operation modes decide whether typing may start an edit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars; 
using DbLoginLib;
using DbCapCommon;

namespace DbCapClient 
{
	public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
	{
	
		/// <summary>
		/// Records the modifier state and which single Ctrl+letter, if any, went with this key for
		/// ultraGridTags_KeyPress to read. Setting m_tagkeydown lets KeyPress act, because it does
		/// nothing until a KeyDown has set that flag.
		/// </summary>
		private void ultraGridTags_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			System.Console.WriteLine("ultraGridTags_KeyDown");
			m_tagkeydown = true; 
			m_tagctrldown = e.Control;
			m_tagshiftdown = e.Shift;
			m_tagaltdown = e.Alt;

			// All 26 letter flags are cleared first so that a flag from an earlier chord can't
			// carry over. For example, Ctrl+C followed by a plain 'a' leaves every flag false.
			m_tagctrl_a = false;
			m_tagctrl_b = false;
			m_tagctrl_c = false;
			m_tagctrl_d = false;
			m_tagctrl_e = false;
			m_tagctrl_f = false;
			m_tagctrl_g = false;
			m_tagctrl_h = false;
			m_tagctrl_i = false;
			m_tagctrl_j = false;
			m_tagctrl_k = false;
			m_tagctrl_l = false;
			m_tagctrl_m = false;
			m_tagctrl_n = false;
			m_tagctrl_o = false;
			m_tagctrl_p = false;
			m_tagctrl_q = false;
			m_tagctrl_r = false;
			m_tagctrl_s = false;
			m_tagctrl_t = false;
			m_tagctrl_u = false;
			m_tagctrl_v = false;
			m_tagctrl_w = false;
			m_tagctrl_x = false;
			m_tagctrl_y = false;
			m_tagctrl_z = false;
			
			if (e.Control && e.KeyCode == Keys.A)
			{
				m_tagctrl_a = true;
			}
			if (e.Control && e.KeyCode == Keys.B)
			{
				m_tagctrl_b = true;
			}
			if (e.Control && e.KeyCode == Keys.C)
			{
				m_tagctrl_c = true;
			}
			if (e.Control && e.KeyCode == Keys.D)
			{
				m_tagctrl_d = true;
			}
			if (e.Control && e.KeyCode == Keys.E)
			{
				m_tagctrl_e = true;
			}
			if (e.Control && e.KeyCode == Keys.F)
			{
				m_tagctrl_f = true;
			}
			if (e.Control && e.KeyCode == Keys.G)
			{
				m_tagctrl_g = true;
			}
			if (e.Control && e.KeyCode == Keys.H)
			{
				m_tagctrl_h = true;
			}
			if (e.Control && e.KeyCode == Keys.I)
			{
				m_tagctrl_i = true;
			}
			if (e.Control && e.KeyCode == Keys.J)
			{
				m_tagctrl_j = true;
			}
			if (e.Control && e.KeyCode == Keys.K)
			{
				m_tagctrl_k = true;
			}
			if (e.Control && e.KeyCode == Keys.L)
			{
				m_tagctrl_l = true;
			}
			if (e.Control && e.KeyCode == Keys.M)
			{
				m_tagctrl_m = true;
			}
			if (e.Control && e.KeyCode == Keys.N)
			{
				m_tagctrl_n = true;
			}
			if (e.Control && e.KeyCode == Keys.O)
			{
				m_tagctrl_o = true;
			}
			if (e.Control && e.KeyCode == Keys.P)
			{
				m_tagctrl_p = true;
			}
			if (e.Control && e.KeyCode == Keys.Q)
			{
				m_tagctrl_q = true;
			}
			if (e.Control && e.KeyCode == Keys.R)
			{
				m_tagctrl_r = true;
			}
			if (e.Control && e.KeyCode == Keys.S)
			{
				m_tagctrl_s = true;
			}
			if (e.Control && e.KeyCode == Keys.T)
			{
				m_tagctrl_t = true;
			}
			if (e.Control && e.KeyCode == Keys.U)
			{
				m_tagctrl_u = true;
			}
			if (e.Control && e.KeyCode == Keys.V)
			{
				m_tagctrl_v = true;
			}
			if (e.Control && e.KeyCode == Keys.W)
			{
				m_tagctrl_w = true;
			}
			if (e.Control && e.KeyCode == Keys.X)
			{
				m_tagctrl_x = true;
			}
			if (e.Control && e.KeyCode == Keys.Y)
			{
				m_tagctrl_y = true;
			}
			if (e.Control && e.KeyCode == Keys.Z)
			{
				m_tagctrl_z = true;
			}
		}

		private void tbbtnSecondaryId_Click(object sender, System.EventArgs e)
		{
			// The toolbar button is toggled by hand here, and the menu item is then set to match
			// so the two stay in step before the new state goes to SetDisambiguation.
			tbbtnSecondaryId.Checked = !tbbtnSecondaryId.Checked;
			mnuSecondary.Checked = tbbtnSecondaryId.Checked;
			SetDisambiguation(tbbtnSecondaryId.Checked);
		}

		private void tbbtnFilterDocument_Click(object sender, System.EventArgs e)
		{
			FilterDocumentMode();
		}

		private void tbbtnProperties_Click(object sender, System.EventArgs e)
		{
			// The two ConfigModeEnum values are combined with a bitwise OR, so Properties receives
			// both the System and LineLevel modes in one int.
			Properties((int)frmProperties.ConfigModeEnum.System | (int)frmProperties.ConfigModeEnum.LineLevel);
		}

		private void cmdAccept_Click(object sender, System.EventArgs e)
		{
			Accept();
		}
		
		private void cmdCheck_Click(object sender, System.EventArgs e)
		{
			Check(true);
		}

		private void cmdOnHold_Click(object sender, System.EventArgs e)
		{
			// When the server version is at least 107 and the current document is flagged Reject,
			// this button calls Reinstate. In every other case it puts the document on hold.
			if (m_serverversion >= 107 && m_documentdata.Reject)
			{
				Reinstate();
			}
			else
			{
				OnHold();
			}
		}

		private void cmdChangeHoldReason_Click(object sender, System.EventArgs e)
		{
			OnHold();
		}

		private void cmdSkip_Click(object sender, System.EventArgs e)
		{
			NextDocument();
		}

		private void cmdQuit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void tbbtnLineExtract_Click(object sender, System.EventArgs e)
		{
			ExtractLineLevelData();
		}

		private void tbbtnLineDelete_Click(object sender, System.EventArgs e)
		{
			DeleteActiveLineDataRow();
		}

		/// <summary>
		/// Moves the active line-data row up one place, then selects the same column in the row's
		/// new position and scrolls it into view. Nothing happens when no row is active or the row
		/// is already first.
		/// </summary>
		private void MoveActiveLineDataRowUp()
		{
			int index;
			int prevrowindex;
			UltraGridRow row;

			if (ultraGridLineData.ActiveRow == null)
			{
				return;
			}

			row = ultraGridLineData.ActiveRow;
			index = row.Index;

			if (index == 0)
			{
				return;
			}
			
			prevrowindex = index - 1;

			// Exceptions from the grid move or the reselection are swallowed. DisplayConfigure
			// still runs afterwards, so the controls are refreshed even when the move failed.
			try
			{
				ultraGridLineData.Rows.Move(row, prevrowindex);
				SelectLineDataCell(prevrowindex, m_selectedlinecolindex, false, false);
				m_selectedlinerowindex = prevrowindex;
				ultraGridLineData.ActiveRowScrollRegion.ScrollRowIntoView(row);
			}
			catch {}

			DisplayConfigure(true);
		}

		/// <summary>
		/// The mirror of MoveActiveLineDataRowUp. With 3 rows and the active row at index 2, the
		/// test 2 &gt;= 3 - 1 returns early, so the last row never moves down.
		/// </summary>
		private void MoveActiveLineDataRowDown()
		{
			int index;
			int nextrowindex;
			UltraGridRow row;

			if (ultraGridLineData.ActiveRow == null)
			{
				return;
			}

			row = ultraGridLineData.ActiveRow;
			index = row.Index;

			if (index >= ultraGridLineData.Rows.Count - 1)
			{
				return;
			}

			nextrowindex = index + 1;

			try
			{
				ultraGridLineData.Rows.Move(row, nextrowindex);
				SelectLineDataCell(nextrowindex, m_selectedlinecolindex, false, false);
				m_selectedlinerowindex = nextrowindex;
				ultraGridLineData.ActiveRowScrollRegion.ScrollRowIntoView(row);
			}
			catch {}

			DisplayConfigure(true);
		}

		private void tbbtnLineMoveUp_Click(object sender, System.EventArgs e)
		{
			MoveActiveLineDataRowUp();
		}

		private void tbbtnLineMoveDown_Click(object sender, System.EventArgs e)
		{
			MoveActiveLineDataRowDown();
		}

		private void tbbtnPseudoCancel_Click(object sender, System.EventArgs e)
		{
			PseudoCancel();
		}

		private void tbbtnPseudoOK_Click(object sender, System.EventArgs e)
		{
			PseudoSave();
		}

		/// <summary>
		/// Reads the DbLogin registry value, which defaults to "1" when it is not set. Only the
		/// exact string "1" gives true; any other value, such as "0" or "yes", gives false.
		/// </summary>
		private bool UseDbLogin() 
		{
			string result;
			bool bresult;
			
			result = QuaneRo.RegEdit.GetSetting(DEF_REGISTRY_NAME,
											   "DbLogin",
											   "1");
			bresult = false;
			if (result == "1")
			{
				bresult = true;
			}
			return bresult;
		}

		/// <summary>
		/// Loads the current remote document's fields into m_documentdata. The object is created on
		/// the first call only and is reused after that.
		/// </summary>
		private bool GetDocumentDataEx(ref string strerrmsg)
		{
			if (m_documentdata == null)
			{
				m_documentdata = new DocumentData(m_serverversion);
			}

			// Every tag, primary and secondary field is reset before the load, so a value that
			// GetDataEx does not fill can't carry over from the previous document.
			m_documentdata.Tags.Clear();
			m_documentdata.Name = "";
			m_documentdata.DisplayName = "";
			m_documentdata.Status = 0;
			m_documentdata.StatusMessage = "";
			m_documentdata.PrimaryData.Country = "";
			m_documentdata.PrimaryData.DataLocation = 0;
			m_documentdata.PrimaryData.DataType = 0;
			m_documentdata.PrimaryData.DisplayName = "";
			m_documentdata.PrimaryData.Format = "";
			m_documentdata.PrimaryData.Height = 0;
			m_documentdata.PrimaryData.Left = 0;
			m_documentdata.PrimaryData.Top = 0;
			m_documentdata.PrimaryData.Width = 0;
			m_documentdata.PrimaryData.Name = "";
			m_documentdata.PrimaryData.Value = "";
			m_documentdata.PrimaryFieldStatus = 0;
			m_documentdata.PrimaryFieldStatusMessage = "";
			m_documentdata.SecondaryData.DataLocation = 0;
			m_documentdata.SecondaryData.DisplayName = "";
			m_documentdata.SecondaryData.Enabled = false;
			m_documentdata.SecondaryData.Height = 0;
			m_documentdata.SecondaryData.Left = 0;
			m_documentdata.SecondaryData.Name = "";
			m_documentdata.SecondaryData.Text = "";
			m_documentdata.SecondaryData.Top = 0;
			m_documentdata.SecondaryData.Value = "";
			m_documentdata.SecondaryData.Width = 0;

			if (!m_documentdata.GetDataEx(m_remotedocument, 
										  ref strerrmsg)) 
			{
				return false;
			}

			// The line headers are rebuilt only after a successful load. If the load fails,
			// strerrmsg holds the reason and the headers are left as they were.
			SetLineHeaders();
			
			return true;
		}

		/// <summary>
		/// Invalidating the grid forces a repaint, which runs the cells through GetPhasesToFilter
		/// and DrawElement to redraw the page snippets. It does nothing when grid thumbnails are
		/// turned off.
		/// </summary>
		private void RefreshTagGridThumbnails()
		{
			if (!UseGridThumbnails())
			{
				return;
			}

			ultraGridTags.Invalidate();
		}

		public Infragistics.Win.DrawPhase GetPhasesToFilter(ref Infragistics.Win.UIElementDrawParams drawParams) 
		{
			//  Only handle the ImageUIElement of a grid cell. 
			// 
			if ((drawParams.Element is Infragistics.Win.ImageUIElement) && 
				drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) != null) 
			{
				// Asking for BeforeDrawElement lets DrawElement paint the cell image itself before
				// the grid's default drawing. Every other element gets DrawPhase.None and is left
				// to the grid.
				return Infragistics.Win.DrawPhase.BeforeDrawElement;
			}
			return Infragistics.Win.DrawPhase.None;
		}

		/// <summary>
		/// Paints the part of the page bitmap that belongs to a tag-grid row into that row's column
		/// 1. Returning true tells the grid the element is already drawn. Returning false,
		/// including after any exception in the catch below, leaves the default drawing in place.
		/// </summary>
		public bool DrawElement(Infragistics.Win.DrawPhase drawPhase, ref Infragistics.Win.UIElementDrawParams drawParams) 
		{
			try
			{
				// Get the cell from the element context. 
				UltraGridCell cell = drawParams.Element.SelectableItem as UltraGridCell; 

				if (cell == null)
				{
					return false;
				}
			
				// Only column 1 holds thumbnails. The negative row index check skips cells that do
				// not belong to a real data row.
				if (cell.Column.Index != 1) 
				{
					return false;
				}

				if (cell.Row.Index < 0)
				{
					return false;
				}

				//  Only handle the BeforeDrawElement draw phase. 
				if (drawPhase != Infragistics.Win.DrawPhase.BeforeDrawElement) 
				{
					return false;
				}

				if (m_bitmap_page == null) 
				{
					return false;
				}
				if (m_remotedocument == null) 
				{
					return false;
				}
				if (m_documentdata == null)
				{
					return false;
				}

				int rowidx;
				rowidx = cell.Row.Index;

				TagKey tagkey;
				TagData tag = null;
				PrimaryData primary = null;
				SecondaryData secondary = null;
				int left;
				int top;
				int width;
				int height;
				int page;
				OCRText bestcandidate;
				
				left = 0;
				top = 0;
				width = 0;
				height = 0;
				// The row index decides where the coordinates come from. The primary and secondary
				// rows read their dedicated data objects; any other row is mapped to a tag through
				// m_tagkeys and bounds-checked against Tags.Count.
				if (rowidx == m_primaryrowidx)
				{
					primary = m_documentdata.PrimaryData;
					left = primary.Left;
					top = primary.Top;
					width = primary.Width;
					height = primary.Height;
					page = primary.DataLocation;
				}
				else if (rowidx == m_secondaryrowidx)
				{
					secondary = m_documentdata.SecondaryData;
					left = secondary.Left;
					top = secondary.Top;
					width = secondary.Width;
					height = secondary.Height;
					page = secondary.DataLocation;
				}
				else
				{
					tagkey = m_tagkeys.FindTagKeyFromRowIdx(rowidx);
					if (tagkey == null)
					{
						return false;
					}
					if ( (tagkey.TagIndex < 0) || 
						 (tagkey.TagIndex > m_documentdata.Tags.Count - 1)
					   )
					{
						return false;
					}

					tag = m_documentdata.Tags[tagkey.TagIndex];
					// For tags whose DataType is not 500, the tag's own Left/Top/Width/Height are
					// used unless its ExtractionData rectangle is all zero. In that case the box
					// of FindBestCandidate is used, if one is found. Tags of DataType 500 keep
					// zero coordinates and are not drawn.
					if (tag.DataType != 500)
					{
						if ( (tag.ExtractionData.Left == 0) &&
							 (tag.ExtractionData.Top == 0) &&
							 (tag.ExtractionData.Width == 0) &&
							 (tag.ExtractionData.Height == 0) 
							)
						{
							bestcandidate = FindBestCandidate(tag);
							if (bestcandidate != null)
							{
								left = bestcandidate.Left;
								top = bestcandidate.Top;
								width = bestcandidate.Width;
								height = bestcandidate.Height;
							}
						}
						else
						{
							left = tag.Left;
							top = tag.Top;
							width = tag.Width;
							height = tag.Height;
						}
					}
					
					page = tag.DataLocation;
				}

				// An all-zero box means there is nothing to show, so the grid draws the cell
				// normally.
				if ( (left == 0) &&
					 (top == 0) &&
					 (width == 0) &&
					 (height == 0) 
					)
				{
					return false;
				}

				int first;
				int act;
				int last;
				int possiblelast;
				
				// These four page numbers resolve the special DataLocation values. 0 maps to
				// first, -1 to possiblelast, -10 to act and -11 to last. Any result still below 1
				// or above last falls back to possiblelast.
				first = GetDocPage(0, false);
				act = GetDocPage(0, true);
				// The last index is the final page of m_pages when attachments are displayed;
				// otherwise it is m_lastsheetidx - 1.
				last = GetDocPage(m_displayattachments ? m_pages.Pages.Count - 1 : m_lastsheetidx - 1, true);
				possiblelast = GetDocPage(m_displayattachments ? m_pages.Pages.Count - 1 : m_lastsheetidx - 1, false);

				if (page == 0)
				{
					page = first;
				}

				if (page == -1)
				{
					page = possiblelast;
				}

				if (page == -10)
				{
					page = act;
				}

				if (page == -11)
				{
					page = last;
				}

				if (page < 1 || page > last)
				{
					page = possiblelast;
				}
				
				// A snippet is drawn only when its field lies on the page now shown (m_pageidx).
				// Rows for other pages keep their default cell image.
				if (page != m_pageidx)
				{
					return false;
				}

				if ( (left == 0) &&
					 (top == 0) &&
					 (width == 0) &&
					 (height == 0) 
					)
				{
					return false;
				}


				int ocrrotation;
				ocrrotation = CurrentPageRotation();

				// The field box is converted from OCR coordinates for the current page rotation
				// before it is used as the source rectangle on m_bitmap_page.
				OCRCoordsToActual(ocrrotation, ref left, ref top, ref width, ref height);

				System.Drawing.Rectangle actualrect;
				System.Drawing.Rectangle area;
				actualrect = drawParams.Element.Rect;
				area = new Rectangle(left, top, width, height);

				// The destination is inset 4 pixels on each side. For example, a 120x60 element at
				// (10,10) becomes 112x52 at (14,14).
				actualrect.X = actualrect.X + 4;
				actualrect.Y = actualrect.Y + 4;
				actualrect.Width = actualrect.Width - 8;
				actualrect.Height = actualrect.Height - 8;

				System.Drawing.Rectangle actualdest;
				actualdest = actualrect;

				// For a rotation of 1, the region is drawn into a temporary bitmap the size of the
				// cell. The destination gets swapped dimensions, so after the 90-degree turn and
				// the shift by -Width it fills the bitmap exactly. For a 112x52 cell, the
				// destination is 52x112, and a point (x,y) lands at (112 - y, x).
				if (ocrrotation == 1)
				{
					System.Console.WriteLine("rotate value = 1");
					System.Drawing.Image bmp;
					System.Drawing.Graphics g;

					bmp = new System.Drawing.Bitmap(actualrect.Width, actualrect.Height);
					g = System.Drawing.Graphics.FromImage(bmp);

					actualdest.X = 0;
					actualdest.Y = 0;
					actualdest.Width = actualrect.Height;
					actualdest.Height = actualrect.Width;
					
					g.RotateTransform(90);
					g.TranslateTransform(0, -actualrect.Width);
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					g.DrawImage(m_bitmap_page, 
						actualdest, 
						area,
						System.Drawing.GraphicsUnit.Pixel);

					// The source area is reset to the whole temporary bitmap, so the second
					// DrawImage copies it 1:1 into the cell rectangle.
					area.X = 0;
					area.Y = 0;
					area.Width = bmp.Width;
					area.Height = bmp.Height;
					drawParams.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					drawParams.Graphics.DrawImage(bmp, 
						actualrect,
						area,
						System.Drawing.GraphicsUnit.Pixel);
					bmp.Dispose();
					g.Dispose();
				}
				else if (ocrrotation == 2)
				{
					System.Console.WriteLine("rotate value = 2");
					System.Drawing.Image bmp;
					System.Drawing.Graphics g;

					bmp = new System.Drawing.Bitmap(actualrect.Width, actualrect.Height);
					g = System.Drawing.Graphics.FromImage(bmp);
					
					actualdest.X = 0;
					actualdest.Y = 0;
					actualdest.Width = actualrect.Width;
					actualdest.Height = actualrect.Height;

					g.RotateTransform(180);
					g.TranslateTransform(-actualrect.Width, -actualrect.Height);
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					g.DrawImage(m_bitmap_page, 
						actualdest, 
						area,
						System.Drawing.GraphicsUnit.Pixel);

					area.X = 0;
					area.Y = 0;
					area.Width = bmp.Width;
					area.Height = bmp.Height;
					drawParams.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					drawParams.Graphics.DrawImage(bmp, 
						actualrect,
						area,
						System.Drawing.GraphicsUnit.Pixel);
					bmp.Dispose();
					g.Dispose();
				}
				else if (ocrrotation == 3)
				{
					System.Console.WriteLine("rotate value = 3");
					System.Drawing.Image bmp;
					System.Drawing.Graphics g;

					bmp = new System.Drawing.Bitmap(actualrect.Width, actualrect.Height);
					g = System.Drawing.Graphics.FromImage(bmp);

					actualdest.X = 0;
					actualdest.Y = 0;
					actualdest.Width = actualrect.Height;
					actualdest.Height = actualrect.Width;
			
					g.RotateTransform(270);
					g.TranslateTransform(-actualrect.Height, 0);
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					g.DrawImage(m_bitmap_page, 
						actualdest, 
						area,
						System.Drawing.GraphicsUnit.Pixel);

					area.X = 0;
					area.Y = 0;
					area.Width = bmp.Width;
					area.Height = bmp.Height;
					drawParams.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					drawParams.Graphics.DrawImage(bmp, 
						actualrect,
						area,
						System.Drawing.GraphicsUnit.Pixel);
					bmp.Dispose();
					g.Dispose();
				}
				else
				{
					drawParams.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					drawParams.Graphics.DrawImage(m_bitmap_page, 
						actualrect, 
						area,
						System.Drawing.GraphicsUnit.Pixel);
				}

			}
			catch
			{
				return false;
			}
			return true;
		}

		private void tbcbStates_Click(object sender, System.EventArgs e)
		{
		
		}

		private void tbbtnAbout_Click(object sender, System.EventArgs e)
		{
			HelpAbout();
		}

		/// <summary>
		/// Runs when a tag-grid cell is chosen. Coming from the line grid, it first restores the
		/// line operation mode saved in m_operationlinelast. It then marks the tag grid as last
		/// clicked and leaves document filter mode.
		/// </summary>
		private void UltraGridTagsCellSelected()
		{
			if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
			{
				m_operationlinemode = m_operationlinelast;
			}

			m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;
			m_documentfiltermode = false;

			// The pseudo caption and bounding modes drop back to DEFAULT when a tag cell is
			// selected, unless m_cfgtagnew is set.
			if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION ||
				m_operationmode == OperationModeEnum.PSEUDO_BOUNDING)
			{
				if (m_cfgtagnew == false)
				{
					m_operationmode = OperationModeEnum.DEFAULT;
				}
			}

			SetActiveTagEntityName();
			DisplayConfigure(false);
		}

		private void ultraGridTags_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
		{ 
			System.Console.WriteLine("ultraGridTags_BeforeCellActivate");
			// Columns 0 and 1 are never activated directly. The activation is cancelled and the
			// row is selected through SelectTagCell, which picks the cell that becomes active.
			if (e.Cell.Column.Index == 0 || e.Cell.Column.Index == 1)
			{ 
				SelectTagCell(e.Cell.Row.Index, false, false);
				e.Cancel = true;
			}
		}

		private void ultraGridTags_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Console.WriteLine("ultraGridTags_BeforeEnterEditMode");
		}

		private void ultraGridLineData_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Console.WriteLine("ultraGridLineData_BeforeEnterEditMode");		
		}

		/// <summary>
		/// Coming from the tag grid, this resets the tag operation mode to DEFAULT before the line
		/// grid is marked as last clicked.
		/// </summary>
		private void ultraGridLineDataCellSelected()
		{
			if (m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
			{
				m_operationmode = OperationModeEnum.DEFAULT;
			}

			m_gridselected = GridSelectedEnum.LINEDATAGRID_LASTCLICKED;
			m_documentfiltermode = false;

			SetActiveLineLevelColumnName();
			DisplayConfigure(false);
		}

		/// <summary>
		/// Fetches the OCR candidates for the current remote document, with the wait cursor shown
		/// during the call. A failure is reported with the message returned in strerrmsg.
		/// </summary>
		private void GetCandidates()
		{
			string strerrmsg;
			bool result;

			strerrmsg = "";
			WaitCursorEnabled(true);
			
			Globals.LogClientDebugMessage("About to get candidates");
			result = m_candidates.GetData(m_remotedocument,
										  ref strerrmsg);
			Globals.LogClientDebugMessage("candidates retrieval complete");

			WaitCursorEnabled(false);

			if (!result) 
			{
				ErrorAlert("Get Candidates", 
							strerrmsg);
			}
		}

		private void mnurcManualTpl_Click(object sender, System.EventArgs e)
		{
			int flag; 
			bool result;
			string strerrmsg;
			bool check;
			string[] strarray;
			char[] charArray = new char[1]; //Declare a character array.
			charArray[0] = '\n'; //Specify the new line character as one of the deliminaters.

			// m_contextmenutag must split on '\n' into exactly two parts, "TAG" and a tag key.
			// Anything else, such as a value with no newline, makes the click do nothing.
			strarray = m_contextmenutag.Split(charArray);
			if (strarray.Length != 2)
			{
				return;
			}
			if (strarray[0] != "TAG")
			{
				return;
			}
			TagKey tagkey = m_tagkeys.FindTagKey(strarray[1]);
			if (tagkey == null)
			{
				ErrorAlert("Get Tag Data", 
					       "Unable to find tag key");
				return;
			}

			strerrmsg = "";
			// The checked state of the menu item becomes the flag passed to TryApplyAutoTemplate:
			// 1 when checked, 0 otherwise.
			check = mnurcManualTpl.Checked;
			if (check)
			{
				flag = 1; 
			}
			else
			{
				flag = 0;
			}

			WaitCursorEnabled(true);
			
			result = ClientIf.TryApplyAutoTemplate(m_remotedocument, 
												   tagkey.TagIndex,
												   flag,
												   ref strerrmsg);
			
			WaitCursorEnabled(false);

			if (!result) 
			{
				ErrorAlert("Apply Zoning Type", 
							strerrmsg);
				return;
			}

			// After the template is applied, the document data is reloaded so the form shows the
			// values that the server recomputed.
			if (!GetDocumentDataEx(ref strerrmsg)) 
			{
				ErrorAlert("Apply Zoning Type", 
							strerrmsg);
				return;
			}

			return;
		}

		private void mnuExtractionProcessing_Click(object sender, System.EventArgs e)
		{

		}

		private void tbbtnLineLevel_Click(object sender, System.EventArgs e)
		{
			// The button's current checked state is inverted to get the requested visibility.
			// ToggleLineDataSelection writes the final state back to the button.
			ToggleLineDataSelection(!tbbtnLineLevel.Checked);
		}

		/// <summary>
		/// Shows or hides line-level data for the document. It stores the choice on the server as
		/// DocumentProperties.LineLevel (1 or 0). Only if that update succeeds does it rebuild the
		/// line-level controls and select either the line grid or the current tag row. Nothing
		/// happens when line level is not enabled.
		/// </summary>
		private void ToggleLineDataSelection(bool bselectlinedata)
		{
			bool result;
			string strerrmsg;
			DocumentProperties docprops;

			strerrmsg = "";

			if (m_linelevelenabled == false)
			{
				return;
			}

			m_linelevelvisible = bselectlinedata;

			docprops = new DocumentProperties();
			if (m_linelevelvisible)
			{
				docprops.LineLevel = 1;
			}
			else
			{
				docprops.LineLevel = 0;
			}

			result = docprops.UpdateData(m_remotedocument, ref strerrmsg);
			if (result == false)
			{
				ErrorAlert("Set Line Level",
							strerrmsg);
				return;
			}

			LineLevelControlsVisible(true);
			SetExtractLineDataControls(true);
			ViewerSetEnvironmentForNewDoc();

			if (this.m_linelevelvisible)
			{
				SelectLineDataGrid();
			}
			else
			{
				SelectTagCell(this.m_selectedrowindex, false, false);
			}
			
			DisplayConfigure(true);
			tbbtnLineLevel.Checked = m_linelevelvisible;

			return;

		}


		/// <summary>
		/// The button is enabled, and also checked, only when both the argument and
		/// m_linelevelenabled are true. Otherwise it ends up disabled and unchecked.
		/// </summary>
		private void SetLineDataViewButtonEnabled(bool benabled)
		{
			if (benabled == false)
			{
				tbbtnLineLevel.Enabled = false;
				tbbtnLineLevel.Checked = false;
				return;
			}

			if (m_linelevelenabled == false)
			{
				tbbtnLineLevel.Enabled = false;
				tbbtnLineLevel.Checked = false;
				return;
			}

			tbbtnLineLevel.Enabled = true;
			tbbtnLineLevel.Checked = true;	
		
		}

		/// <summary>
		/// A double-click reselects the row only when no cell is being edited. If the selection
		/// starts edit mode, the text selection is collapsed to position 0 so the existing value is
		/// not highlighted.
		/// </summary>
		private void ultraGridTags_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e)
		{
			bool res;

			res = false;
			if (ultraGridTags.ActiveCell == null)
			{
				res = true;
			}
			else if (ultraGridTags.ActiveCell.IsInEditMode == false)
			{
				res = true;
			}

			if (!res)
				return;

			this.SelectTagCell(e.Cell.Row.Index, false);

			if (ultraGridTags.ActiveCell != null)
			{
				if (ultraGridTags.ActiveCell.IsInEditMode)
				{
					ultraGridTags.ActiveCell.SelLength = 0;
					ultraGridTags.ActiveCell.SelStart = 0;
				}
			}
		}

		private void ultraGridLineData_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e)
		{
			bool res;

			res = false;
			if (ultraGridLineData.ActiveCell == null)
			{
				res = true;
			}
			else if (ultraGridLineData.ActiveCell.IsInEditMode == false)
			{
				res = true;
			}

			if (!res)
				return;

			SelectLineDataCell(e.Cell.Row.Index, 
							   e.Cell.Column.Index,
							   false);

			if (ultraGridLineData.ActiveCell != null)
			{
				if (ultraGridLineData.ActiveCell.IsInEditMode)
				{
					e.Cell.SelLength = 0;
					e.Cell.SelStart = 0;
				}
			}
		}

		/// <summary>
		/// Copies the active cell's text to the clipboard without changing the cell.
		/// Clipboard.SetText throws on an empty string, and that exception is swallowed, so an
		/// empty cell leaves the clipboard unchanged.
		/// </summary>
		private void UltraCutIntoClipboard(Infragistics.Win.UltraWinGrid.UltraGrid ultragrid)
		{
			string text;

			text = "";
			if (ultragrid.ActiveCell != null)
			{
				text = ultragrid.ActiveCell.Text;

				try
				{
					Clipboard.SetText(text);
				}
				catch {}
			}
		}

		/// <summary>
		/// Acts on the flags set by ultraGridTags_KeyDown. Tab is left to the grid, and Ctrl+Z is
		/// always swallowed. While a cell is being edited, only Enter is handled: the primary and
		/// secondary rows are reselected, and other rows go through OnKeyReturnCheck.
		/// </summary>
		private void ultraGridTags_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Console.WriteLine("ultraGridTags_KeyPress");

			if (m_tagkeydown == false)
				return;

			System.Console.WriteLine(e.ToString());

			if (e.KeyChar == '\t')
			{
				return;
			}
			
			if (m_tagctrl_z)
			{
				e.Handled = true;
				return;
			}

			if (ultraGridTags.ActiveCell != null)
			{
				if (ultraGridTags.ActiveCell.IsInEditMode)
				{
					if (e.KeyChar == '\r')
					{
						if ( (m_selectedrowindex == m_primaryrowidx) ||
							 (m_selectedrowindex == m_secondaryrowidx)
						   )
						{
							SelectTagCell(m_selectedrowindex, false, false);
						}
						else
						{
							OnKeyReturnCheck();
						}
					}
				}
				else
				{
					if (ultraGridTags.ActiveCell != null)
					{
						// Outside edit mode, Ctrl with any letter except C, M, V, X or Z is
						// consumed, so it neither edits nor reaches the grid.
						if (m_tagctrl_a || m_tagctrl_b || 
							m_tagctrl_d || m_tagctrl_e ||
							m_tagctrl_f || m_tagctrl_g || 
							m_tagctrl_h || m_tagctrl_i || 
							m_tagctrl_j || m_tagctrl_k || 
							m_tagctrl_l || m_tagctrl_n || 
							m_tagctrl_o || m_tagctrl_p || 
							m_tagctrl_q || m_tagctrl_r || 
							m_tagctrl_s || m_tagctrl_t || 
							m_tagctrl_u || m_tagctrl_w || 
							m_tagctrl_y)
						{
							e.Handled = true;
							return;
						}

						if (m_tagctrl_c)
						{
							UltraCutIntoClipboard(ultraGridTags);
							e.Handled = true;
							return;
						}

						// Cut, Enter and typing start an edit only when DataEntryIntoCellAllowed
						// agrees. Ctrl+C above is allowed regardless.
						if (DataEntryIntoCellAllowed())
						{
							// Ctrl+X copies the text, opens the cell for editing and clears its
							// contents.
							if (m_tagctrl_x)
							{
								UltraCutIntoClipboard(ultraGridTags);
								SelectTagCell(m_selectedrowindex, 
											  false,
											  true,
											  null);

								if (ultraGridTags.ActiveCell != null)
								{
									if (ultraGridTags.ActiveCell.IsInEditMode)
									{
										ultraGridTags.ActiveCell.SelectAll();
										ultraGridTags.ActiveCell.SelText = "";
									}
								}
								e.Handled = true;
								return;
							}
							if (e.KeyChar == '\r')
							{
								SelectTagCell(m_selectedrowindex, false);
							}
							else if ( (e.KeyChar >= 'A' && e.KeyChar <= 'Z') ||
									  (e.KeyChar >= 'a' && e.KeyChar <= 'z')
							   )
							{
								SelectTagCell(m_selectedrowindex,
												false,
												true,
												e.KeyChar.ToString());
							}
							else if ( (e.KeyChar == '\b') || m_tagctrl_v)
							{
								SelectTagCell(m_selectedrowindex,
											  false,
											  true,
											  null);
							
								if (ultraGridTags.ActiveCell != null)
								{
									if (ultraGridTags.ActiveCell.IsInEditMode)
									{
										System.Windows.Forms.SendKeys.Send(e.KeyChar.ToString());
									}
								}
							}
							else if (e.KeyChar != 27)
							{
								SelectTagCell(m_selectedrowindex,
									           false,
											   true,
											   e.KeyChar.ToString());
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Allows typing into a cell only outside document filter mode. The tag grid also needs the
		/// DEFAULT operation mode. The line grid accepts DEFAULT or one of the three table modes.
		/// </summary>
		private bool DataEntryIntoCellAllowed()
		{
			bool result;
			result = false;

			if (m_documentfiltermode == false)
			{

				if (m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED && 
					m_operationmode == OperationModeEnum.DEFAULT)
				{
					result = true;
				}
			
				if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
				{
					if (m_operationlinemode == OperationModeEnum.DEFAULT ||
						m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ACTIVE ||
						m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ALL ||
						m_operationlinemode == OperationModeEnum.TABLE_EXTRACT_REGION)
					{
						result = true;
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Runs a grid action and writes any exception message to the console instead of passing it
		/// on.
		/// </summary>
		private void UltraPerformCellAction(Infragistics.Win.UltraWinGrid.UltraGrid ultragrid, 
											Infragistics.Win.UltraWinGrid.UltraGridAction ultraaction)
		{
			try
			{
				ultragrid.PerformAction(ultraaction);
			}
			catch (System.Exception exc)
			{
				System.Console.WriteLine(exc.Message);
			}
		}



		private void ultraGridTags_AfterExitEditMode(object sender, System.EventArgs e)
		{
			System.Console.WriteLine("ultraGridTags_AfterExitEditMode");
		}

		/// <summary>
		/// The grid error is logged through WriteSystemEvent with id 0 and type 2. Setting Cancel
		/// stops the grid from raising the error any further.
		/// </summary>
		private void ultraGridTags_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
		{
			WriteSystemEvent("Infra tag grid err, " + e.ErrorText, 
							0, 
							2);
			e.Cancel = true;
		}

		/// <summary>
		/// Writes to the Windows event log only when the "debug" registry value is 1. That value
		/// defaults to 0, so nothing is written unless it has been set.
		/// </summary>
		private void WriteSystemEvent(string strmsg, int id, int type)
		{
			int flag;

			flag = QuaneRo.RegEdit.GetSetting(DEF_REGISTRY_NAME,
										  "debug",
										  0);
			if (flag == 1)
			{
				EventViewer.WriteWindowsEvent(strmsg, APPLICATION_NAME, id, type);
			}
		}

		private void ultraGridLineData_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
		{
			WriteSystemEvent("Infra line grid err, " + e.ErrorText, 
							0, 
							2);
			e.Cancel = true;
		}

		/// <summary>
		/// The bounds checks keep m_selectedrowindex inside 0 to Rows.Count - 1. At either end the
		/// step is ignored and the selection stays where it is.
		/// </summary>
		private void IncrementTagSelection()
		{
			if (m_selectedrowindex < ultraGridTags.Rows.Count - 1)
			{
				m_selectedrowindex += 1;
				SelectTagCell(m_selectedrowindex, false, false);
			}
		}

		private void DecrementTagSelection()
		{
			if (m_selectedrowindex > 0)
			{
				m_selectedrowindex -= 1;
				SelectTagCell(m_selectedrowindex, false, false);
			}
		}

		/// <summary>
		/// Moves to the next line-data row and keeps the current column. On the last row it does
		/// nothing.
		/// </summary>
		private void IncrementLineDataRowSelection()
		{
			if (this.m_selectedlinerowindex < ultraGridLineData.Rows.Count - 1)
			{
				m_selectedlinerowindex += 1;
				SelectLineDataCell(this.m_selectedlinerowindex, m_selectedlinecolindex, false, false);
			}
		}
	}
}
