/*
 * Drives the image viewer's annotation overlay for the capture form. Each Display method clears
 * uctlImageDisplay's annotations, writes a localized status message and works out which page the
 * item lives on. It then switches m_pageidx and redraws the page when allowed, adds rectangles for
 * the item and calls RefreshImage. Page locations stored as 0, -1, -10 and -11 are turned into
 * real page indexes through GetDocPage before they are compared with m_pageidx, and a
 * bcurrentpageonly flag stops any page switch. Table extraction state is shared through
 * m_tableextract, which GetTableExtraction fills for the current page and the table and column
 * display methods read, while the remaining helpers fetch tag data and table or tag anchors from
 * the remote document.
 */
namespace DbCapClient
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Text;
  using System.Security.Principal;
  using System.Security.Permissions;
  using System.Runtime.Remoting;
  using System.Runtime.Remoting.Services;
  using System.Runtime.Remoting.Channels;

  using System.Runtime.Remoting.Channels.Http;
  using Infragistics.Win;
  using Infragistics.Win.UltraWinGrid;
  using Infragistics.Win.Misc;
  using Infragistics.Win.UltraWinToolbars;
  using Infragistics.Win.UltraWinEditors;
  using QuaneRo;
  using V1DocumentList;
  using SkinSoft.VisualStyler;
  using DbCapCommon;
  using DbImageViewer;

  public partial class Form1 : BaseForm, IUIElementDrawFilter
  {
    
    #region Display_Line_Level_Default
    
    /// <summary>
    /// Shows the selected line-data cell. The status names the line header for
    /// m_selectedlinecolindex, or gives only the row position when there is none, and the cell's
    /// box is then drawn as an intercept region on its page. When bcurrentpageonly is true and the
    /// box lies on another page, nothing is drawn and the page is not changed; only the cleared
    /// overlay is refreshed.
    /// </summary>
    private void DisplayLineLevelDefault(bool bcurrentpageonly)
    {
      uctlImageDisplay.Annotations.Clear();
      string strmessage = "";
      LineHeader objlineheader = GetLineHeader(m_selectedlinecolindex);          
      if (objlineheader == null)
      {
        // Row numbers are shown one-based: m_selectedlinerowindex 0 in a 5-row grid reads "Row
        // index 1 of 5".
        strmessage = string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_LineSelectedDefault_InvalidCol", "Line data edit mode. Row index {0} of {1}"), (m_selectedlinerowindex+1).ToString(), ultraGridLineData.Rows.Count.ToString());
      }
      else
      {          
        strmessage = string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_LineSelectedDefault_ValidCol", "Line item entry \"{0}\". Row index {1} of {2}"), objlineheader.DisplayName,  (m_selectedlinerowindex+1).ToString(), ultraGridLineData.Rows.Count.ToString());
      }
      this.UpdateMainStatusControl(strmessage);
      LineData objlinedata = GetLineData();
      // No line data for the selection: repaint the now empty overlay and stop.
      if (objlinedata == null)
      {
        uctlImageDisplay.RefreshImage();
        return;
      }
      // A box whose four values are all zero has no location to mark, so only the empty overlay is
      // repainted.
      if (objlinedata.Left == 0 && objlinedata.Top == 0 && objlinedata.Width == 0 && objlinedata.Height == 0)
      {
        uctlImageDisplay.RefreshImage();
        return;
      }
      // Location holds either a page index or one of the codes 0, -1, -10 or -11, which are
      // resolved just below.
      int tagpageidx = objlinedata.Location;
      int docpageidx1stcat = GetDocPage(0, false);                
      int docpageidx1stpage = GetDocPage(0, true);
      // The last index depends on m_displayattachments: when it is set, the last entry of
      // m_pages.Pages is used, otherwise m_lastsheetidx-1. For example, with m_lastsheetidx 4 and
      // the flag clear, GetDocPage(3, ...) is called.
      int docpageidxlastpage = GetDocPage((m_displayattachments) ? m_pages.Pages.Count-1 : m_lastsheetidx-1, true);
      int docpageidxlastcat = GetDocPage((m_displayattachments) ? m_pages.Pages.Count-1 : m_lastsheetidx-1, false);
      // Code mapping: 0 takes GetDocPage(0, false), -1 the last index with false, -10
      // GetDocPage(0, true) and -11 the last index with true. Any other value is used unchanged as
      // the page index.
      if (tagpageidx == 0) { tagpageidx = docpageidx1stcat; }
      if (tagpageidx == -1) { tagpageidx = docpageidxlastcat; }
      if (tagpageidx == -10) { tagpageidx = docpageidx1stpage; }
      if (tagpageidx == -11) { tagpageidx = docpageidxlastpage; }
      Color clrcandidate = InterceptColor(objlinedata);
      // When the target page is already shown, the region is drawn directly without redisplaying
      // the page.
      if (m_pageidx != tagpageidx)
      {
        if (!bcurrentpageonly)
        {
          // A target past the last page falls back to docpageidxlastcat instead of the
          // out-of-range index.
          if (tagpageidx > docpageidxlastpage)
          {
            m_pageidx = docpageidxlastcat;
          }
          else
          {
            m_pageidx = tagpageidx;
          }
          // The page is displayed and the caption and navigation controls updated before the
          // region is added, so the rectangle is placed on the newly selected page.
          DisplayCurrentPage(true);
          SetWindowsCaption();
          SetPageNavigationControls(true);
          AddInterceptRegion("LineData" + m_selectedlinerowindex.ToString(), "LINEDATA_INTERCEPT", objlinedata.Left, objlinedata.Top, objlinedata.Width, objlinedata.Height, clrcandidate, true);
        }
      }
      else
      {
        AddInterceptRegion("LineData" + m_selectedlinerowindex.ToString(), "LINEDATA_INTERCEPT", objlinedata.Left, objlinedata.Top, objlinedata.Width, objlinedata.Height, clrcandidate, true);
      }
      // Always refreshed, so the cleared annotations are repainted even when no region was added.
      uctlImageDisplay.RefreshImage();
    }

    #endregion
    
    #region Display_Line_Level_Table_Extraction
    
    /// <summary>
    /// Reports the table extraction state of the current page from m_tableextract as one of three
    /// cases: no boundary, a boundary without columns, or active extraction. The boundary is drawn
    /// only when one exists. It reads m_tableextract as last set, for example by GetTableExtraction
    /// for m_pageidx.
    /// </summary>
    private void DisplayLineLevelTableExtraction()
    {
      string strmessage = "";
      uctlImageDisplay.Annotations.Clear();
      if (m_tableextract == null)
      {
        uctlImageDisplay.RefreshImage();
      }
      if (m_tableextract == null)
      {
        strmessage = COA.Globalization.MessageFactory.GetString("MainStatus_TableExtractionNonActive", "Current page does not have line level extraction, draw bounding region to configure.");        
      }
      else if (m_tableextract.Columns.Count == 0)
      {
        strmessage = COA.Globalization.MessageFactory.GetString("MainStatus_TableExtractionNoColumns", "Current page has table extraction boundary, please configure extraction columns.");        
      }
      else
      {
        strmessage = COA.Globalization.MessageFactory.GetString("MainStatus_TableExtractionActive", "Current page has line level extraction enabled.");
      }
      this.UpdateMainStatusControl(strmessage);
      // The status is written for every case first; drawing needs a boundary.
      if (m_tableextract == null) { return; }
      DisplayLineLevelTableExtraction(m_tableextract);
    }
    
    /// <summary>
    /// Draws the table boundary and its anchors, then repaints. It does not clear existing
    /// annotations, so callers clear them first.
    /// </summary>
    private void DisplayLineLevelTableExtraction(TableExtractData objtableextract)
    {
      DrawTableExtact(objtableextract);
      uctlImageDisplay.RefreshImage();
    }
    
    #endregion
    
    #region Display_Level_Column_Active
    
    /// <summary>
    /// Shows only the column tied to the selected line header. Without a table boundary it sets
    /// both m_operationlinemode and m_operationlinelast to TABLE_EXTRACT_REGION and falls back to
    /// the table extraction view, whose status asks for a boundary to be drawn.
    /// </summary>
    private void DisplayLevelColumnActive()
    {
      uctlImageDisplay.Annotations.Clear();
      if (m_tableextract == null)
      {
        m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
        m_operationlinelast = m_operationlinemode;
        DisplayLineLevelTableExtraction();
        return;
      }
      DisplayLevelColumnActive(m_tableextract);
    }
    
    /// <summary>
    /// The status label comes from the header at m_selectedlinecolindex, while the column is looked
    /// up by m_selectedlinehdrname. A missing header shows "Unknown", and a missing column still
    /// repaints the overlay with nothing drawn.
    /// </summary>
    private void DisplayLevelColumnActive(TableExtractData objtableextract)
    {
      LineHeader objlineheader = GetLineHeader(m_selectedlinecolindex);
      string strdisplay = "";
      if (objlineheader == null)
      {
        strdisplay = "Unknown";
      }
      else
      {
        strdisplay = objlineheader.DisplayName;
      }
      ColumnData objcolumn = objtableextract.FindColumn(m_selectedlinehdrname);
      if (objcolumn == null)
      {
        this.UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_LineItemNoColumn", "Line item {0}, no column extraction."), strdisplay));        
      }
      else
      {
        this.UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_LineItemActiveColumn", "Line item {0}, column extraction enabled."), strdisplay));
      }  
      DrawTableActiveColumn(objtableextract);
      uctlImageDisplay.RefreshImage();
    }
    
    #endregion
    
    #region Get_Table_Extraction

    /// <summary>
    /// Loads the table extraction setup for m_pageidx from the remote document into m_tableextract.
    /// Returns -2 when line-level extraction is off, and passes through -1 or 0 from GetData with
    /// m_tableextract left null. Any other result stores the loaded data and returns 1; strerrmsg
    /// receives GetData's error text.
    /// </summary>
    private int GetTableExtraction(ref string strerrmsg)
    {
      // Cleared first, so every failing path leaves no stale table from a previous page.
      m_tableextract = null;
      TableExtractData objtableextract = new TableExtractData();      

      // This check runs before any remote call, so m_tableextract stays null and -2 is returned.
      if (!m_linelevelenabled) { DbCapCommon.Globals.LogClientDebugMessage("Linelevel not enabled: " + m_linelevelenabled); return -2; }
      int nret = objtableextract.GetData(m_remotedocument, m_pageidx, ref strerrmsg);            
      DbCapCommon.Globals.LogClientDebugMessage("objtableextract.GetData returned: " + nret);            
      if (nret == -1)
      {
        m_tableextract = null;
        return nret;
      }
      if (nret == 0)
      {
        m_tableextract = null;
        return nret;
      }          
      m_tableextract = objtableextract;
      return 1;
    }
    
    #endregion
       
    #region Display_Line_Level_Columns
    
    /// <summary>
    /// Shows every configured column of the current table and highlights the one for the selected
    /// line header. Like DisplayLevelColumnActive, it switches to TABLE_EXTRACT_REGION mode when
    /// there is no table boundary.
    /// </summary>
    private void DisplayLineLevelColumns()
    {
      uctlImageDisplay.Annotations.Clear();
      if (m_tableextract == null)
      {
        m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
        m_operationlinelast = m_operationlinemode;
        DisplayLineLevelTableExtraction();
        return;
      }
      DisplayLineLevelColumns(m_tableextract);
    }
    
    /// <summary>
    /// Uses the same status logic as DisplayLevelColumnActive, with the header name quoted in the
    /// default text, and then draws all columns rather than only the selected one.
    /// </summary>
    private void DisplayLineLevelColumns(TableExtractData objtableextract)
    {
      LineHeader objlineheader = GetLineHeader(m_selectedlinecolindex);
      string strdisplay = "";
      if (objlineheader == null)
      {
        strdisplay = "Unknown";
      }
      else
      {
        strdisplay = objlineheader.DisplayName;
      }
      ColumnData objcolumn = objtableextract.FindColumn(m_selectedlinehdrname);
      if (objcolumn == null)
      {
        this.UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_LineItemNoColumn", "Line item \"{0}\", no column extraction."), strdisplay));        
      }
      else
      {
        this.UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_LineItemActiveColumn", "Line item \"{0}\", column extraction enabled."), strdisplay));
      }  
      DrawTableColumns(objtableextract);
      uctlImageDisplay.RefreshImage();
    }
    
    #endregion
       
    #region Draw_Table_Active_Column

    /// <summary>
    /// Draws only the column matching m_selectedlinehdrname. It pairs the column's Left and Width
    /// with the table's Top and Height, so the rectangle spans the full table height. Nothing is
    /// drawn when no column matches.
    /// </summary>
    private void DrawTableActiveColumn(TableExtractData objtableextract)
    {
      ColumnData objcolumn = objtableextract.FindColumn(m_selectedlinehdrname);
      if (objcolumn == null) { return; }
      AddSelectedColumnRegion(objcolumn.Name, "TABLE_COLUMN_SELECTED_DEFAULT", objcolumn.Left, objtableextract.Top, objcolumn.Width, objtableextract.Height);
    }    
    
    #endregion
    
    #region Draw_Table_Columns

    /// <summary>
    /// Adds one rectangle per column, each as tall as the table. The column whose name equals the
    /// selected column's name, compared without regard to case through ToUpper, is drawn as
    /// selected with the MULTICOLS tag; the rest are drawn as unselected.
    /// </summary>
    private void DrawTableColumns(TableExtractData objtableextract)
    {      
      bool bisselected = false;
      ColumnData objcolumn;
      foreach (ColumnData objcolumn0 in objtableextract.Columns)
      {
        bisselected = false;
        // The lookup is repeated for each column; when no column matches m_selectedlinehdrname,
        // all columns are drawn unselected.
        objcolumn = objtableextract.FindColumn(m_selectedlinehdrname);
        if (objcolumn != null && objcolumn.Name.ToUpper() == objcolumn0.Name.ToUpper()) { bisselected = true; }
        if (bisselected)
        {
          AddSelectedColumnRegion(objcolumn0.Name, "TABLE_COLUMN_SELECTED_MULTICOLS", objcolumn0.Left, objtableextract.Top, objcolumn0.Width, objtableextract.Height);
        }
        else
        {
          AddUnselectedColumnRegion(objcolumn0.Name, objcolumn0.Left, objtableextract.Top, objcolumn0.Width, objtableextract.Height);
        }
      }
    }

    /// <summary>
    /// Adds a rectangle that is neither selected nor enabled, in the unselected column color. The
    /// input is in OCR coordinates and is converted with the current page rotation before being
    /// stored. A box whose four values are all zero is skipped.
    /// </summary>
    private void AddUnselectedColumnRegion(string name, int left, int top, int width,
                                           int height)
    {
      if (left == 0 && top == 0 && width == 0 && height == 0) { return; }
      int rotation = CurrentPageRotation();
      int newx = left;
      int newy = top;
      int newwidth = width;
      int newheight = height;
      // Working copies are passed by ref, so the converted values replace them while the
      // parameters keep their original values.
      OCRCoordsToActual(rotation, ref newx, ref newy, ref newwidth, ref newheight);
      Annotation objannotation = new Annotation();
      // Type 5 is used for all three rectangle helpers in this file.
      objannotation.Type = 5;
      objannotation.Name = name;
      objannotation.Tag = "TABLE_COLUMN_UNSELECTED";
      objannotation.Left = newx;
      objannotation.Top = newy;
      objannotation.Width = newwidth;
      objannotation.Height = newheight;
      objannotation.Selected = false;
      objannotation.Enabled = false;
      Color color = TableUnselectedColumnColor();
      objannotation.BackColor = color;
      uctlImageDisplay.Annotations.Add(objannotation);
    }
    
    /// <summary>
    /// Adds the highlighted column rectangle, selected and enabled, in the active column color. The
    /// caller's tag tells the single-column view from the multi-column view. Unlike the unselected
    /// variant, it does not skip an all-zero box.
    /// </summary>
    private void AddSelectedColumnRegion(string name, string tag, int left, int top, int width,
                                         int height)
    {
      int rotation = CurrentPageRotation();
      int newx = left;
      int newy = top;
      int newwidth = width;
      int newheight = height;
      OCRCoordsToActual(rotation, ref newx, ref newy, ref newwidth, ref newheight);
      Annotation objannotation = new Annotation();
      objannotation.Type = 5;
      objannotation.Name = name;
      objannotation.Tag = tag;
      objannotation.Left = newx;
      objannotation.Top = newy;
      objannotation.Width = newwidth;
      objannotation.Height = newheight;
      objannotation.Selected = true;
      objannotation.Enabled = true;
      Color color = TableActiveColumnColor();
      objannotation.BackColor = color;
      uctlImageDisplay.Annotations.Add(objannotation);
    }
    
    #endregion
    
    #region Draw_Table_Extact
    
    /// <summary>
    /// Draws the table boundary and then, when m_displayanchors is set, the top and bottom anchors.
    /// An anchor whose box is all zero is treated as absent and not drawn.
    /// </summary>
    private void DrawTableExtact(TableExtractData objtableextract)
    {
      AddTableExtractRegion("TABLE_EXTRACT", objtableextract.Left, objtableextract.Top,
                            objtableextract.Width, objtableextract.Height);
      if (m_displayanchors)
      {
        if (objtableextract.TopAnchor.Left != 0 || objtableextract.TopAnchor.Top != 0 ||
        objtableextract.TopAnchor.Width != 0 || objtableextract.TopAnchor.Height != 0)
        {
          AddAnchorRegion(objtableextract.TopAnchor.Name, "TOP_ANCHOR_REF", objtableextract.TopAnchor.Left,
                          objtableextract.TopAnchor.Top, objtableextract.TopAnchor.Width,
                          objtableextract.TopAnchor.Height);
        }

        if (objtableextract.BottomAnchor.Left != 0 || objtableextract.BottomAnchor.Top != 0 ||
            objtableextract.BottomAnchor.Width != 0 || objtableextract.BottomAnchor.Height != 0)
        {
          AddAnchorRegion(objtableextract.BottomAnchor.Name, "BOTTOM_ANCHOR_REF",
                          objtableextract.BottomAnchor.Left,
                          objtableextract.BottomAnchor.Top, objtableextract.BottomAnchor.Width,
                          objtableextract.BottomAnchor.Height);
        }
      }
    }
    
    #endregion

    #region Table_Extract_Color
    /// <summary>
    /// Gives the color of the table boundary. When the ClassicMode setting equals 1, a fixed color
    /// is returned without reading the color setting. Otherwise the TableZoneExtractColor setting
    /// is parsed by DeriveColor, falling back to orange when it cannot be parsed. The two column
    /// color methods below follow the same pattern with their own setting names and fallbacks.
    /// </summary>
    private Color TableExtractionColor()
    {
      int classicmode = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "ClassicMode", 0);
      if (classicmode == 1) { return Color.GreenYellow; }
      Color color; ;
      color = new Color();
      string colorstr = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "TableZoneExtractColor", "Orange");
      bool bretvalue = DeriveColor(colorstr, ref color);
      if (!bretvalue) { color = Color.Orange; }    // Default to a color of Orange
      return color;
    }
    
    /// <summary>
    /// Classic mode and the fallback both give gray here, so only a parsed TableActiveColumnColor
    /// setting changes the result.
    /// </summary>
    private Color TableActiveColumnColor()
    {
      int classicmode = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "ClassicMode", 0);
      if (classicmode == 1) { return Color.Gray; }
      Color color; ;
      color = new Color();
      string colorstr = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "TableActiveColumnColor", "Gray");
      bool bretvalue = DeriveColor(colorstr, ref color);
      if (!bretvalue) { color = Color.Gray; }    // Default to a color of Gray
      return color;
    }
    
    /// <summary>
    /// Follows the same pattern, with cyan for both classic mode and the fallback.
    /// </summary>
    private Color TableUnselectedColumnColor()
    {
      int classicmode = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "ClassicMode", 0);
      if (classicmode == 1) { return Color.Cyan; }
      Color color; ;
      color = new Color();
      string colorstr = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "TableUnselectedColumnColor", "Cyan");
      bool bretvalue = DeriveColor(colorstr, ref color);
      if (!bretvalue) { color = Color.Cyan; }    // Default to a color of Cyan
      return color;
    }
    
    #endregion    
    
    #region Add_Table_Extract_Region
    
    /// <summary>
    /// Adds the table boundary as a selected, enabled annotation tagged TABLE_EXTRACT, after
    /// converting its OCR coordinates for the current page rotation. The name argument becomes the
    /// annotation name; the tag is fixed.
    /// </summary>
    private void AddTableExtractRegion(string name, int left, int top, int width,
                                       int height)
    {
      int rotation = CurrentPageRotation();
      int newx = left;
      int newy = top;
      int newwidth = width;
      int newheight = height;
      OCRCoordsToActual(rotation, ref newx, ref newy, ref newwidth, ref newheight);
      Annotation objannotation = new Annotation();
      objannotation.Type = 5;
      objannotation.Name = name;
      objannotation.Tag = "TABLE_EXTRACT";
      objannotation.Left = newx;
      objannotation.Top = newy;
      objannotation.Width = newwidth;
      objannotation.Height = newheight;
      objannotation.Selected = true;
      objannotation.Enabled = true;
      Color color = TableExtractionColor();
      objannotation.BackColor = color;
      uctlImageDisplay.Annotations.Add(objannotation);
    }
    
    #endregion

    #region Display_Doc_Filter_PseudoBounding

    /// <summary>
    /// Shows the document filter region held in the m_cfgdem fields, as a bounding box or a caption
    /// depending on mode. m_cfgdempageidx is rewritten in place from its code to a real page, so
    /// later calls see the resolved index rather than the code.
    /// </summary>
    private void DisplayDocFilterPseudoBounding(PseudoModeEnum mode, bool bcurrentpageonly)
    {
      uctlImageDisplay.Annotations.Clear();
      // Setup page locations relative to the current document
      int docpageidx1stcat = GetDocPage(0, false);                // Returns numeric first important page
      int docpageidx1stpage = GetDocPage(0, true);
      int docpageidxlastpage = GetDocPage((m_displayattachments) ? m_pages.Pages.Count-1 : m_lastsheetidx-1, true);
      int docpageidxlastcat = GetDocPage((m_displayattachments) ? m_pages.Pages.Count-1 : m_lastsheetidx-1, false);
      if (m_cfgdempageidx == 0) // Set cfgpage to be the 1st doc category page
      {
        m_cfgdempageidx = docpageidx1stcat;
      }
      if (m_cfgdempageidx == -1)
      {
        m_cfgdempageidx = docpageidxlastcat;
      }
      if (m_cfgdempageidx == -10) // Set cfgpgage to be the 1st page in doc
      {
        m_cfgdempageidx = docpageidx1stpage;
      }
      if (m_cfgdempageidx == -11)
      {
        m_cfgdempageidx = docpageidxlastpage;
      }
      // Check boundaries coordinates are valid, this can be invalid if read for config file and got 0's
      if (m_cfgdemextractleft == 0 && m_cfgdemextracttop == 0 && m_cfgdemextractwidth == 0 && m_cfgdemextractheight == 0)
      {
        // With an all-zero region, drawing happens on whatever page is shown, without any page
        // switch.
        if (mode == PseudoModeEnum.PSEUDO_BOUNDING)
        {
          DrawDocFilterPseudoBounding();
        }
        else
        {
          DrawDocFilterPseudoCaption();
        }        
      }
      // Ensure that pageidx is automatically set to the correct page
      else 
      if (m_pageidx != m_cfgdempageidx)
      {
        // When bcurrentpageonly is set and the region is on another page, nothing is drawn and
        // only the cleared overlay is refreshed.
        if (!bcurrentpageonly)
        {
          // An index past the last page falls back to docpageidxlastcat, as in
          // DisplayLineLevelDefault.
          if (m_cfgdempageidx > docpageidxlastpage)
          {
            m_pageidx = docpageidxlastcat;
          }
          else
          {
            m_pageidx = m_cfgdempageidx;
          }
          DisplayCurrentPage(true);
          SetWindowsCaption();
          SetPageNavigationControls(true);
          if (mode == PseudoModeEnum.PSEUDO_BOUNDING)
          {
            DrawDocFilterPseudoBounding();
          }
          else
          {
            DrawDocFilterPseudoCaption();
          }        
        }
      }
      else
      {
        if (mode == PseudoModeEnum.PSEUDO_BOUNDING)
        {
          DrawDocFilterPseudoBounding();
        }
        else
        {
          DrawDocFilterPseudoCaption();
        }        
      }
			uctlImageDisplay.RefreshImage();
    }
    #endregion       
    
    #region Display_Line_PseudoBounding

    /// <summary>
    /// Clears the overlay and draws the line pseudo region in the chosen mode on the current page.
    /// No page resolution or page switch happens here.
    /// </summary>
    private void DisplayLinePseudoBounding(PseudoModeEnum mode, bool bcurrentpageonly)
    {
      uctlImageDisplay.Annotations.Clear();
      if (mode == PseudoModeEnum.PSEUDO_BOUNDING)
      {
        DrawLinePseudoBounding();
      }
      else
      {
        DrawLinePseudoCaption();
      }        
			uctlImageDisplay.RefreshImage();
    }
    #endregion       
    
    #region Display_Tag_PseudoBounding

    /// <summary>
    /// Tag counterpart of DisplayDocFilterPseudoBounding; it resolves and stores m_cfgtagpageidx.
    /// Its last page and last category page are always computed from m_lastsheetidx-1, whatever
    /// m_displayattachments is. There is no all-zero region shortcut, so a tag on another page is
    /// drawn only after a page switch.
    /// </summary>
    private void DisplayTagPseudoBounding(PseudoModeEnum mode, bool bcurrentpageonly)
    {
      uctlImageDisplay.Annotations.Clear();
      // Setup page locations relative to the current document
      int docpageidx1stcat = GetDocPage(0, false);                // Returns numeric first important page
      int docpageidx1stpage = GetDocPage(0, true);
      int docpageidxlastpage = GetDocPage(m_lastsheetidx-1, true);
      int docpageidxlastcat = GetDocPage(m_lastsheetidx-1, false);
      if (m_cfgtagpageidx == 0) // Set cfgpage to be the 1st doc category page
      {
        m_cfgtagpageidx = docpageidx1stcat;
      }
      if (m_cfgtagpageidx == -1)
      {
        m_cfgtagpageidx = docpageidxlastcat;
      }
      if (m_cfgtagpageidx == -10) // Set cfgpgage to be the 1st page in doc
      {
        m_cfgtagpageidx = docpageidx1stpage;
      }
      if (m_cfgtagpageidx == -11)
      {
        m_cfgtagpageidx = docpageidxlastpage;
      }
      // Ensure that pageidx is automatically set to the correct page
      if (m_pageidx != m_cfgtagpageidx)
      {
        if (!bcurrentpageonly)
        {
          if (m_cfgtagpageidx > docpageidxlastpage)
          {
            m_pageidx = docpageidxlastcat;
          }
          else
          {
            m_pageidx = m_cfgtagpageidx;
          }
          DisplayCurrentPage(true);
          SetWindowsCaption();
          SetPageNavigationControls(true);
          if (mode == PseudoModeEnum.PSEUDO_BOUNDING)
          {
            DrawTagPseudoBounding();
          }
          else
          {
            DrawTagPseudoCaption();
          }        
        }
      }
      else
      {
        if (mode == PseudoModeEnum.PSEUDO_BOUNDING)
        {
          DrawTagPseudoBounding();
        }
        else
        {
          DrawTagPseudoCaption();
        }        
      }
			uctlImageDisplay.RefreshImage();
    }
    #endregion       

    
    #region Display_Document_Main_Extraction
    
    
    /// <summary>
    /// Shows the extraction for the selected row. GetData returns PrimaryData, SecondaryData or
    /// TagData, and its DataLocation picks the page. A page switch happens when needed and allowed,
    /// the matching Draw method adds the regions, and the thumbnail is pointed at the same box.
    /// Locations -2 to -5 skip all drawing and clear the thumbnail.
    /// </summary>
    private void DisplayDocumentMainExtraction(bool bcurrentpageonly)
    {
      string strerrmsg = "";
      int fulldatalocation;
      TagData objtagdata = null;
      uctlImageDisplay.Annotations.Clear();
      object objfulldata = GetData(ref strerrmsg);
      // On failure, the overlay is repainted empty and the error text from GetData is shown before
      // returning.
      if (objfulldata == null) { uctlImageDisplay.RefreshImage(); ErrorAlert("Retrieving document data", strerrmsg);  return; }
      // Stays at -2 when no page applies, so the drawing block below, which needs a positive
      // index, is skipped.
      int tagpageidx = -2;
      int docpageidx1stcat = GetDocPage(0, false);                // Returns numeric first category page
      int docpageidx1stpage = GetDocPage(0, true);                        // Returns numeric first important actual page
      int docpageidxlastpage = GetDocPage((m_displayattachments) ? m_pages.Pages.Count-1 : m_lastsheetidx-1, true);
      int docpageidxlastcat = GetDocPage((m_displayattachments) ? m_pages.Pages.Count-1 : m_lastsheetidx-1, false);
      PrimaryData objprimarydata = null;
      SecondaryData objsecondarydata = null;
      if (objfulldata is PrimaryData)
      {
        objprimarydata = (PrimaryData) objfulldata;
        fulldatalocation = objprimarydata.DataLocation;
        this.UpdateStatusOnTagGridSelection(COA.Globalization.MessageFactory.GetString("DocStatus_Primary", "Primary document identification"));
      }
      else if (objfulldata is SecondaryData)
      {
        objsecondarydata = (SecondaryData) objfulldata;
        fulldatalocation = objsecondarydata.DataLocation;
        this.UpdateStatusOnTagGridSelection(COA.Globalization.MessageFactory.GetString("DocStatus_Secondary", "Secondary document identification"));
      }
      else
      {
        // Anything that is neither primary nor secondary data is cast to TagData, and the cast
        // throws for any other type.
        objtagdata = (TagData) objfulldata;
        fulldatalocation = objtagdata.DataLocation;
        // With no extraction box, the tag's page comes from its extraction data instead. A value
        // of -100 there takes the location of the profile field with the same name, and the
        // location is kept unchanged when no such field exists; any other value is used directly.
        if (objtagdata.ExtractionData.Left == 0 && objtagdata.ExtractionData.Top == 0 && objtagdata.ExtractionData.Width == 0 && objtagdata.ExtractionData.Height == 0)   // Candidate
        {
          if (objtagdata.ExtractionData.DataLocation == -100)
          {
            FieldData objfielddata = m_profiledata.FindField(objtagdata.Name);
            if (objfielddata != null)
            {
              fulldatalocation = objfielddata.DataLocation;
            }
          }
          else
          {
            fulldatalocation = objtagdata.ExtractionData.DataLocation;    
          }
					// For such tags, the last page and last category page are recomputed from
					// m_lastsheetidx-1 regardless of m_displayattachments.
					docpageidxlastpage = GetDocPage(m_lastsheetidx-1, true);
					docpageidxlastcat = GetDocPage(m_lastsheetidx-1, false);
        }
        this.UpdateStatusOnTagGridSelection(TagAnchorStatusDescription(objtagdata));
      }
      // Codes are resolved as in the other display methods, and then any result below 1 or past
      // the last page is forced to the last category page. For example, location 9 with a last
      // page of 6 becomes docpageidxlastcat, and so does -7.
      if (fulldatalocation != -2 && fulldatalocation != -3 && fulldatalocation != -4 && fulldatalocation != -5)
      {
        if (fulldatalocation == 0) { fulldatalocation = docpageidx1stcat; }
        if (fulldatalocation == -1) { fulldatalocation = docpageidxlastcat; }
        if (fulldatalocation == -10) { fulldatalocation = docpageidx1stpage; }
        if (fulldatalocation == -11) { fulldatalocation = docpageidxlastpage; }
        if (fulldatalocation < 1 || fulldatalocation > docpageidxlastpage) { fulldatalocation = docpageidxlastcat; }
      }
      if (fulldatalocation == -2 || fulldatalocation == -3 || fulldatalocation == -4 || fulldatalocation == -5)
      {
        this.ThumbnailMainUpdate(0,0,0,0);
      }
      else
      {
        tagpageidx = fulldatalocation;    // page index locations 1 to X, only 0 for special caption
      }
      
      // Only a resolved positive page reaches the drawing code.
      if (tagpageidx > 0)
      {
        if (tagpageidx != m_pageidx)
        {
          if (!bcurrentpageonly)
          {
            if (tagpageidx > docpageidxlastpage)
            {
             m_pageidx = docpageidxlastcat;
            }
            else
            {
              m_pageidx = tagpageidx;
            }
            DisplayCurrentPage(true);
            SetWindowsCaption();
            SetPageNavigationControls(true);
            if (objfulldata is PrimaryData)
            {
              DrawPrimaryExtraction(objprimarydata);
              this.ThumbnailMainUpdate(objprimarydata.Left, objprimarydata.Top, objprimarydata.Width, objprimarydata.Height);
            }
            if (objfulldata is SecondaryData)
            {
              DrawSecondaryExtraction(objsecondarydata);
              this.ThumbnailMainUpdate(objsecondarydata.Left, objsecondarydata.Top, objsecondarydata.Width, objsecondarydata.Height);
            }
            if (objfulldata is TagData)
            {
              DrawTagExtraction(objtagdata);
              // DataType 500 clears the thumbnail even though its regions were drawn.
              if (objtagdata.DataType == 500)
              {
                this.ThumbnailMainUpdate(0, 0, 0, 0);
              }
              else if (objtagdata.ExtractionData.Left == 0 && objtagdata.ExtractionData.Top == 0 && objtagdata.ExtractionData.Width == 0 && objtagdata.ExtractionData.Height == 0)
              {
                // A tag without an extraction box points the thumbnail at the OCR text returned by
                // FindBestCandidate, or clears it when no candidate is found.
                DbCapCommon.OCRText ocrtext = FindBestCandidate((TagData)objfulldata);
                if (ocrtext != null)
                {
                  this.ThumbnailMainUpdate(ocrtext.Left, ocrtext.Top, ocrtext.Width, ocrtext.Height);
                }
                else
                {
                  this.ThumbnailMainUpdate(0, 0, 0, 0);              
                }
              }
              else
              {
                // Otherwise the thumbnail uses the tag's own box, not the extraction data box.
                this.ThumbnailMainUpdate(objtagdata.Left, objtagdata.Top, objtagdata.Width, objtagdata.Height);              
              }
            }
            Console.WriteLine("display extraction, drawing regions on " + m_pageidx.ToString());
          }
        }
        else
        {
          // Applies the same drawing and thumbnail rules as above, without a page switch, when the
          // item is on the page already shown.
          if (objfulldata is PrimaryData)
          {
            DrawPrimaryExtraction(objprimarydata);
            this.ThumbnailMainUpdate(objprimarydata.Left, objprimarydata.Top, objprimarydata.Width, objprimarydata.Height);
          }
          if (objfulldata is SecondaryData)
          {
            DrawSecondaryExtraction(objsecondarydata);
            this.ThumbnailMainUpdate(objsecondarydata.Left, objsecondarydata.Top, objsecondarydata.Width, objsecondarydata.Height);
          }
          if (objfulldata is TagData)
          {
            DrawTagExtraction(objtagdata);
            if (objtagdata.DataType == 500)
            {
              this.ThumbnailMainUpdate(0, 0, 0, 0);
            }
            else if (objtagdata.ExtractionData.Left == 0 && objtagdata.ExtractionData.Top == 0 && objtagdata.ExtractionData.Width == 0 && objtagdata.ExtractionData.Height == 0)
            {
              DbCapCommon.OCRText ocrtext = FindBestCandidate((TagData)objfulldata);
              if (ocrtext != null)
              {
                this.ThumbnailMainUpdate(ocrtext.Left, ocrtext.Top, ocrtext.Width, ocrtext.Height);
              }
              else
              {
                this.ThumbnailMainUpdate(0, 0, 0, 0);              
              }
            }
            else
            {
              this.ThumbnailMainUpdate(objtagdata.Left, objtagdata.Top, objtagdata.Width, objtagdata.Height);              
            }
          }
          Console.WriteLine("display extraction, drawing regions on current page");
        }
      }
      // Status data is written for each kind, even when bcurrentpageonly prevented drawing on
      // another page.
      if (objfulldata is PrimaryData)
      {        
        DisplayPrimaryStatusData();
      }
      if (objfulldata is SecondaryData)
      {
        DisplaySecondaryStatusData();
      }
      if (objfulldata is TagData)
      {        
        DisplayTagStatusData((TagData)objfulldata);
      } 
      uctlImageDisplay.RefreshImage();
    }
    #endregion
    
    #region Tag_Anchor_Status_Description

    /// <summary>
    /// Builds the status line for a tag, with checks in this order. OCR disabled, or a location of
    /// -2 to -5, gives a location message; then a candidate-derived tag is reported; then the
    /// anchor category decides. Categories 0 and 3 are reported as document identification anchors,
    /// and the tag and pseudo categories name the anchor tag or the anchor text. For anchors, an
    /// all-zero box is reported as a failed anchor, and any other category yields an empty string.
    /// </summary>
    private string TagAnchorStatusDescription(TagData objtagdata)
    {
      string statustext = "";
      if (!m_ocrenabled || objtagdata.DataLocation == -2 || objtagdata.DataLocation == -3 || objtagdata.DataLocation == -4 || objtagdata.DataLocation == -5)
      {
        if (objtagdata.DataLocation == -2)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_TagMinus2", "Tag \"{0}\" External or keyed"), objtagdata.DisplayName);
        }
        else if (objtagdata.DataLocation == -3)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_TagMinus3", "Tag \"{0}\" External, keyed or DbCapture knowledgebase (-3)"), objtagdata.DisplayName);
        }
        else if (objtagdata.DataLocation == -4)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_TagMinus4", "Tag \"{0}\" External, keyed or DbCapture knowledgebase (-4)"), objtagdata.DisplayName);
        }
        else if (objtagdata.DataLocation == -5)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_TagMinus5", "Tag \"{0}\" External or keyed. Read only"), objtagdata.DisplayName);
        }
        else
        {
          // Reached when OCR is disabled and the location is not one of the codes; it reuses the
          // -2 message.
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_TagMinus2", "Tag \"{0}\" External or keyed"), objtagdata.DisplayName);
        }
      }
      else if (TagCandidateDerived(objtagdata))
      {
        statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_FromCandidate", "Tag \"{0}\" Candidate derived"), objtagdata.DisplayName);
      }
      else if (objtagdata.Anchor.Catagory == 0 || objtagdata.Anchor.Catagory == 3)
      {
        if (objtagdata.Anchor.Left == 0 && objtagdata.Anchor.Top == 0 && objtagdata.Anchor.Width == 0 && objtagdata.Anchor.Height == 0)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_AnchorFailedOnDocId", "Tag \"{0}\" failed to anchor to document identification"), objtagdata.DisplayName);
        }
        else
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_AnchorOnDocId", "Tag \"{0}\" anchored to document identification"), objtagdata.DisplayName);
        }
      }
      else if (objtagdata.Anchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_TAG)
      {
        if (objtagdata.Anchor.Left == 0 && objtagdata.Anchor.Top == 0 && objtagdata.Anchor.Width == 0 && objtagdata.Anchor.Height == 0)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_AnchorFailedOnTag", "Tag \"{0}\" failed to anchor to tag \"{1}\""), objtagdata.DisplayName, objtagdata.Anchor.DisplayName);
        }
        else
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_AnchorOnTag", "Tag \"{0}\" anchored to tag \"{1}\""), objtagdata.DisplayName, objtagdata.Anchor.DisplayName);
        }
      }
      else if (objtagdata.Anchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_PSEUDO)
      {
        if (objtagdata.Anchor.Left == 0 && objtagdata.Anchor.Top == 0 && objtagdata.Anchor.Width == 0 && objtagdata.Anchor.Height == 0)
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_AnchorFailedOnText", "Tag \"{0}\" failed to anchor to text \"{1}\""), objtagdata.DisplayName, objtagdata.Anchor.Value);
        }
        else
        {
          statustext = string.Format(COA.Globalization.MessageFactory.GetString("AnchorStatus_AnchorOnText", "Tag \"{0}\" anchored to text \"{1}\""), objtagdata.DisplayName, objtagdata.Anchor.Value);
        }
      }
      return statustext;
    }

    #endregion

    #region Get_Remote_Tag_Data

    /// <summary>
    /// Finds the tag behind the selected grid row. The row index is mapped to a tag index through
    /// m_tagkeys, and the tag is then read from the loaded document data. A negative row index sets
    /// strerrmsg; a row with no tag key returns null without a message.
    /// </summary>
    private TagData GetTagData(ref string strerrmsg)
    {
      TagData objtagdata = null;
      if (m_selectedrowindex < 0)
      {
        strerrmsg = "Get remote tag data, no active cell";
        Console.WriteLine(strerrmsg);
        return null;
      }
      int selectedrowindex = m_selectedrowindex;
      TagKey objtagkey = m_tagkeys.FindTagKeyFromRowIdx(selectedrowindex);
      if (objtagkey == null) { return null;   /* Unexpected error */ }
      int tagidx = objtagkey.TagIndex;
      objtagdata = GetTagData(tagidx, ref strerrmsg);
      return objtagdata;
    }

    /// <summary>
    /// Indexes m_documentdata.Tags directly, so tagidx must be a valid index into it. strerrmsg is
    /// set only when no document data has been loaded.
    /// </summary>
    private TagData GetTagData(int tagidx, ref string strerrmsg)
    {
      TagData objtagdata = null;
      if (m_documentdata == null) { strerrmsg = "Unexpected error, document data rerieval has not been performed"; return null;  /* Unexpected error */  }
      objtagdata = m_documentdata.Tags[tagidx];
      return objtagdata;
    }
    #endregion

    #region Get_Remote_Table_Anchors

    /// <summary>
    /// Fetches the top or bottom table anchors for m_pageidx from the remote document, showing the
    /// wait cursor during the call. Returns null with strerrmsg set here when the pages or the
    /// remote document are missing. Returns null when the fetch fails, leaving strerrmsg to
    /// GetTableExtractData.
    /// </summary>
    private Anchors GetTableExtractAnchors(bool btop, ref string strerrmsg)
    { 
      Anchors objtableanchors = null;      
      if (m_pages == null || m_remotedocument == null)
      {
        strerrmsg = "Get remote table anchors, remote docs not available";
        Console.WriteLine(strerrmsg);
        return null;
      }      
      objtableanchors = new Anchors();
      bool bretval = false;
      WaitCursorEnabled(true);
      bretval = objtableanchors.GetTableExtractData(m_remotedocument, m_pageidx, btop, ref strerrmsg);
      WaitCursorEnabled(false);
      if (!bretval)
      {
        Console.WriteLine("Get remote table anchors, TryGetAnchors failed");
        return null;
      }
      return objtableanchors;				
    }
    
    /// <summary>
    /// Fetches both table anchor sets in one remote call. The returned string array is read with a
    /// single idx, shared by ref between the two SetData calls in top-then-bottom order, so that
    /// order must be kept. A null array still returns true, with both outputs left null.
    /// </summary>
    private bool GetTableExtractAnchors(ref Anchors objtopanchors, ref Anchors objbottomanchors, ref string strerrmsg)
    {
      objtopanchors = null;
      objbottomanchors = null;
      int idx = 0;

      string[] rtvalues;

      if (!DbCapCommon.ClientIf.TryGetExtractTableAnchors(m_remotedocument, m_pageidx, out rtvalues, ref strerrmsg))
      {
        Console.WriteLine("Get remote table extract anchors, TryGetAnchors failed");
        return false;
      }
      if (rtvalues != null)
      {
        objtopanchors = new Anchors();
        objtopanchors.SetData(rtvalues, ref idx);                            
        objbottomanchors = new Anchors();
        objbottomanchors.SetData(rtvalues, ref idx);                            
      }
      return true;
    }
    
    #endregion

    #region Get_Remote_Tag_Anchors

    /// <summary>
    /// Fetches all anchors of the tag at tagidx from the remote document with the wait cursor
    /// shown. Null means either missing remote state, with strerrmsg set here, or a failed fetch.
    /// </summary>
    private Anchors GetAnchors(int tagidx, ref string strerrmsg)
    {
      Anchors objanchors = null;      
      if (m_pages == null || m_remotedocument == null)
      {
        strerrmsg = "Get remote tag anchors, remote docs not available";
        Console.WriteLine(strerrmsg);
        return null;
      }      
      objanchors = new Anchors();
      bool bretval = false;
      WaitCursorEnabled(true);
      bretval = objanchors.GetData(m_remotedocument, tagidx, ref strerrmsg);
      WaitCursorEnabled(false);
      if (!bretval)
      {
        Console.WriteLine("Get remote tag anchors, TryGetAnchors failed");
        return null;
      }
      return objanchors;				
    }
    #endregion

   
    #region Get_Remote_Line_Table_Anchor

    /// <summary>
    /// Fetches a single top or bottom table anchor for m_pageidx, chosen by btop. Unlike
    /// GetTableExtractAnchors, it does not show the wait cursor.
    /// </summary>
    private Anchor GetLineAnchor(bool btop, ref string strerrmsg)
    {
      Anchor objanchor = null;      
      if (m_pages == null || m_remotedocument == null)
      {
        strerrmsg = "Get remote table anchor, remote docs not available";
        Console.WriteLine(strerrmsg);
        return null;
      }      
      objanchor = new Anchor();      
      if (!objanchor.GetTableExtractData(m_remotedocument, m_pageidx, btop, ref strerrmsg))
      {
        Console.WriteLine("Get remote table anchor, TryGetAnchors failed");
        return null;
      }
      return objanchor;				
    }
    #endregion
  }
}
