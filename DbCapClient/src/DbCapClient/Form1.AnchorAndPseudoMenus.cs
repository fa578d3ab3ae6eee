/*
 * Handles the editing of anchors and pseudo-anchors from context menus, a shared text box and the
 * line-data grid, and turns user actions into DbCapCommon.ClientIf calls on m_remotedocument.
 * Three targets share the same menu items and the tbtxtPseudoData box, checked in this order: the
 * document filter mark when m_documentfiltermode is set, the table anchor when the line grid was
 * clicked last, and otherwise the tag anchor. Each target keeps its own mode field and m_cfg*
 * state. A successful server call is followed by GetDocumentDataEx to reload the data, then
 * GetTableExtraction or RefreshTagGridThumbnails where needed, and DisplayConfigure(true) to
 * redraw. The tag menu actions read the tag name from m_contextmenutag, which holds "TAG" and the
 * name separated by a newline.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

using COA.Globalization;


using V1DocumentList;
using DbCapCommon;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        #region Tag Anchor

        /// <summary>
        /// Loads an existing tag anchor into the m_cfgtag* fields so the pseudo-anchor editor works
        /// on it. The intercept rectangle comes from the Icept* values and the bounding rectangle
        /// from Left/Top/Width/Height. The mode is chosen from the intercept: when all four values
        /// are zero it is PSEUDO_BOUNDING, otherwise PSEUDO_CAPTION.
        /// </summary>
        private void SelectTagPseudoAnchorMode(string tagname, Anchor objanchor, string pseudoname)
        {
            m_cfgtagiceptleft = objanchor.IceptLeft;
            m_cfgtagicepttop = objanchor.IceptTop;
            m_cfgtagiceptwidth = objanchor.IceptWidth;
            m_cfgtagiceptheight = objanchor.IceptHeight;

            // The extract rectangle starts out equal to the intercept rectangle.
            m_cfgtagextractleft = m_cfgtagiceptleft;
            m_cfgtagextracttop = m_cfgtagicepttop;
            m_cfgtagextractwidth = m_cfgtagiceptwidth;
            m_cfgtagextractheight = m_cfgtagiceptheight;

            m_cfgtagboundingleft = objanchor.Left;
            m_cfgtagboundingtop = objanchor.Top;
            m_cfgtagboundingwidth = objanchor.Width;
            m_cfgtagboundingheight = objanchor.Height;

            m_cfgtagsource = tagname;

            m_cfgtagpageidx = objanchor.DataLocation;
            m_cfgtagvalue = objanchor.Value;

            // Marking the anchor as existing makes PseudoSave call UpdateTagPseudoAnchor instead
            // of CreateTagPseudoAnchor. It also makes text edits push updates straight to the
            // server.
            m_cfgtagnew = false;

            // The non-short-circuit & operators evaluate every comparison, and the result is true
            // only when all four are zero. For example, an intercept of left 0, top 0, width 120,
            // height 30 gives caption mode.
            if (m_cfgtagiceptleft == 0 & m_cfgtagicepttop == 0 & m_cfgtagiceptwidth == 0 & m_cfgtagiceptheight == 0) {
                m_operationmode = OperationModeEnum.PSEUDO_BOUNDING;
            } else {
                m_operationmode = OperationModeEnum.PSEUDO_CAPTION;
            }

            // The text box is filled before DisplayConfigure(false) redraws, so it shows the
            // loaded value.
            SetTagPseudoDataControl();
            DisplayConfigure(false);
        }

        /// <summary>
        /// Shows the filter mark's value in the shared text box, but only in caption mode; in
        /// bounding mode the box keeps whatever it held. The lock flag makes
        /// tbtxtPseudoData_TextChanged return at once, so setting the text here does not send an
        /// update back to the server.
        /// </summary>
        private void SetDocFilterPseudoDataControl()
        {
            m_locktxtpseudochangeevt = true;
            if (m_operationfiltermode == OperationModeEnum.PSEUDO_CAPTION)
                tbtxtPseudoData.Text = m_cfgdemvalue;
            m_locktxtpseudochangeevt = false;
        }

        /// <summary>
        /// Same pattern as the filter version, using the tag mode and m_cfgtagvalue. The lock keeps
        /// the programmatic assignment from being treated as user input.
        /// </summary>
        private void SetTagPseudoDataControl()
        {
            m_locktxtpseudochangeevt = true;
  
            if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION)
                tbtxtPseudoData.Text = m_cfgtagvalue;

            m_locktxtpseudochangeevt = false;
        }

        /// <summary>
        /// Same pattern for the line/table anchor, using m_operationlinemode and m_cfglinevalue.
        /// </summary>
        private void SetLinePseudoDataControl()
        {
            m_locktxtpseudochangeevt = true;

            if (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION)
                tbtxtPseudoData.Text = m_cfglinevalue;

            m_locktxtpseudochangeevt = false;
        }

        /// <summary>
        /// Deletes the anchor of the tag under the context menu. m_contextmenutag must split on
        /// newline into exactly two parts, the first being "TAG". Any other shape, such as no
        /// newline or three parts, returns without a message.
        /// </summary>
        private void mnurctagDeleteAnchor_Click(object sender, System.EventArgs e)
        {
            char[] cSplitChars = {'\n'};
            string[] sArray = m_contextmenutag.Split(cSplitChars);

            if (sArray.Length != 2) return;
            if (sArray[0] != "TAG") return;

            DeleteAnchor(sArray[1]);	
		}

        /// <summary>
        /// Only writes a line to the console; no anchor is changed.
        /// </summary>
        private void mnurctagAttachAnchor_Click(object sender, System.EventArgs e)
        {
            System.Console.WriteLine("Attach Anchor");
        }

        /// <summary>
        /// Removes the server-side extraction for the context tag. It finds the TagKey by name,
        /// deletes by its TagIndex, reloads the document data, refreshes thumbnails and redraws.
        /// Each failing step shows an ErrorAlert and returns, so the later refresh steps are
        /// skipped.
        /// </summary>
        private void mnuittagDeleteExtraction_Click(object sender, System.EventArgs e)
        {
            string sMessage = "";

            char[] cSplitChars = {'\n'};
            string[] sArray = m_contextmenutag.Split(cSplitChars);

            if (sArray.Length != 2) return;
            if (sArray[0] != "TAG") return;

            TagKey objtagkey = m_tagkeys.FindTagKey(sArray[1]);
            if (objtagkey == null) {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }

            int ntagindex = objtagkey.TagIndex;

            if (!DbCapCommon.ClientIf.TryDeleteExtraction(m_remotedocument, ntagindex, ref sMessage)) {
                ErrorAlert("Delete Extraction", sMessage);
                return;
            }
           
            // The local tag data no longer matches the server after the delete, so it is reloaded
            // before the thumbnails are refreshed.
            if (!GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Delete Extraction", sMessage);
                return;
            }

            RefreshTagGridThumbnails();
            DisplayConfigure(true); 

            System.Console.WriteLine(m_contextmenutag);
        }

        private void mnuittagProperties_Click(object sender, System.EventArgs e)
        {
            TagProperties();
        }

        /// <summary>
        /// Fills a read-only frmTagProperties dialog from the TagData the server returns for the
        /// context tag. It sets the data source text, the type text (with a pattern only for type
        /// 1), whether extraction is expected, the anchor description and the anchor status. An
        /// unknown tag returns silently here, while a failed GetTagData shows an alert.
        /// </summary>
        private void TagProperties()
        {
            frmTagProperties frmprop = null;

            char[] cSplitChars = {'\n'};
            string[] sArray = m_contextmenutag.Split(cSplitChars);

            if (sArray.Length != 2)  return;
            if (sArray[0] != "TAG") return;
        
            string sMessage = "";
        
            TagKey objtagkey = m_tagkeys.FindTagKey(sArray[1]);
            if (objtagkey == null) return;

            int ntagindex = objtagkey.TagIndex;

            TagData objtagdata = GetTagData(ntagindex, ref sMessage);
            if (objtagdata == null) {
                ErrorAlert("Get Tag Data", sMessage);
                return;
            }

            frmprop = new frmTagProperties();
            frmprop.DisplayTemplatingProperties= m_ocrenabled;
            frmprop.txtAnchorSetReadOnly(true);
            frmprop.txtDataSourceSetReadOnly(true);
            frmprop.txtDataTypeSetReadOnly(true);

            string sDataSourceValue = "";
            string sDataTypeValue = "";
            string sDataAnchorValue = "";

            sDataSourceValue = this.GetLocationDescString(objtagdata);

            frmprop.txtDataSourceSetValue(sDataSourceValue);

            sDataTypeValue = GetDataTypeDescFormatString(objtagdata.DataType);

            // Only the string type (1) shows its pattern. For example, pattern ABC gives the type
            // label followed by " 'ABC'".
            if ((objtagdata.DataType == 1) && !string.IsNullOrEmpty(objtagdata.Pattern)) {
                sDataTypeValue = sDataTypeValue + " '" + objtagdata.Pattern + "'";
            }

            frmprop.txtDataTypeSetValue(sDataTypeValue);

            // Extraction is expected for DataLocation -1 or higher and for -10 and -11. For
            // example, 0 and -1 give true, while -2 through -5 and -12 give false.
            frmprop.ExpectedFromExtraction = (objtagdata.DataLocation >= -1) || (objtagdata.DataLocation == -10) || (objtagdata.DataLocation == -11);

            // Catagory 0 and 3 map to the primary and secondary identification labels. A tag-type
            // anchor shows its Name, and a pseudo anchor shows its Value in double quotes. Any
            // other category keeps "unspecified".
            sDataAnchorValue = "unspecified";
            if (objtagdata.Anchor.Catagory == 0) {
                sDataAnchorValue = MessageFactory.GetString("PrimaryId_Description", "Primary Identification");	
            } else if (objtagdata.Anchor.Catagory == 3) {
                sDataAnchorValue = MessageFactory.GetString("SecondaryId_Description", "Secondary Identification");	
            } else if (objtagdata.Anchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_TAG) {
                sDataAnchorValue = objtagdata.Anchor.Name;
            } else if (objtagdata.Anchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_PSEUDO) {
                sDataAnchorValue = "\"" + objtagdata.Anchor.Value + "\"";
            }

            frmprop.txtAnchorSetValue (sDataAnchorValue);

            string sAnchorStatusValue  = "";

            // An all-zero anchor rectangle is reported as failed; any non-zero component counts as
            // succeeded.
            if (objtagdata.Anchor.Left == 0 && objtagdata.Anchor.Top == 0 && objtagdata.Anchor.Width  == 0 && objtagdata.Anchor.Height == 0) { 
                sAnchorStatusValue = MessageFactory.GetString("ANCHORFAILED",  "Anchor failed");	
            } else {
                sAnchorStatusValue = MessageFactory.GetString("ANCHORSUCCEEDED", "Anchor succeeded");	
            }

            frmprop.lblAnchorStatusSetValue (sAnchorStatusValue);

            // ShowDialog blocks until the dialog is dismissed, and the form is closed afterwards.
            frmprop.ShowDialog();
            frmprop.Close();
        }

        /// <summary>
        /// Maps numeric data type codes to display labels, each through its own MessageFactory key
        /// with an English default. Dates use 3 and 100 to 107, numbers use 2, 4, 200 and 300,
        /// string is 1, and post code is 5. Any other code, such as 0 or 6, returns the literal
        /// "Unknown Type", which does not go through MessageFactory.
        /// </summary>
        private string GetDataTypeDescFormatString(int ndatatype)
        {
            string sDescValue = "";

            if (ndatatype == 1) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_String", "String");
            } else if (ndatatype == 2) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_Numeric_Dot", "Numeric");
            } else if (ndatatype == 3) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_DateDefault", "Date Default");
            } else if (ndatatype == 4) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_Amount", "Amount");
            } else  if (ndatatype == 5) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_PostCode", "Post Code");                
            } else  if (ndatatype == 100) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_Dateddmmyyyy", "Date 'dd/mm/yyyy'");
            } else  if (ndatatype == 101) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_Datemmddyyyy", "Date 'mm/dd/yyyy'");                
            } else  if (ndatatype == 102) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_Datayyyymmdd", "Date 'yyyy/mm/dd'");                
            } else  if (ndatatype == 103) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_DataFR", "Date 'French'");                
            } else  if (ndatatype == 104) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_DataPT", "Date 'Portuguese'");                
            } else  if (ndatatype == 105) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_DataES", "Date 'Spanish'");                
            } else  if (ndatatype == 106) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_DataDE", "Date 'German'");                
            } else  if (ndatatype == 107) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_DataIT", "Date 'Italian'");                                
            } else  if (ndatatype == 200) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_AmountUS", "Amount United States");
            } else  if (ndatatype == 300) {
                sDescValue = MessageFactory.GetString("DataTypeDesc_Numeric_Comma", "Numeric 123,00");
            } else {
                sDescValue = "Unknown Type";
            }

            return sDescValue;
        }
        
        /// <summary>
        /// Builds the data source text for a tag. Location values 0, -1, -10 and -11 are replaced
        /// by page numbers from GetDocPage. 0 and -10 use index 0, and -1 and -11 use the last
        /// index, with differing boolean arguments. Other values pass through unchanged. For
        /// example, with OCR enabled, DataLocation 3 gives the OCR text for page 3.
        /// </summary>
        private string GetLocationDescString(TagData objtagdata)
        {
            string sLocationValue = "";

            int nevaltagDataLoc = objtagdata.DataLocation;

            // All four candidate pages are computed up front, whichever one is used. The last
            // index is m_pages.Pages.Count-1 when attachments are displayed, otherwise
            // m_lastsheetidx-1.
            int defaultZonePage = GetDocPage(0, false);
            int defaultPage = GetDocPage(0, true);
            int defaultAttZonePage = GetDocPage((m_displayattachments?(m_pages.Pages.Count-1):m_lastsheetidx-1), true);
            int defaultAttPage = GetDocPage((m_displayattachments?(m_pages.Pages.Count-1):m_lastsheetidx-1), false);

            if (nevaltagDataLoc == 0)
                nevaltagDataLoc = defaultZonePage;
            if (nevaltagDataLoc == -1)
                nevaltagDataLoc = defaultAttPage;
            if (nevaltagDataLoc == -10)
                nevaltagDataLoc = defaultPage;
            if (nevaltagDataLoc == -11)
                nevaltagDataLoc = defaultAttZonePage;
 
            // The non-OCR branch is taken when OCR is disabled or the original location is -2 to
            // -5. The inner checks then look at the resolved value. So with OCR disabled and
            // DataLocation 2, none of them match and the result is "External or keyed".
            if ((!m_ocrenabled) | (objtagdata.DataLocation == -2) | (objtagdata.DataLocation == -3) | (objtagdata.DataLocation == -4) | (objtagdata.DataLocation == -5)) {
                if (nevaltagDataLoc == -2) {
                    sLocationValue = MessageFactory.GetString("DataLocationDesc_Minus2", "External or keyed");
                } else if (nevaltagDataLoc == -3) {
                    sLocationValue = MessageFactory.GetString("DataLocationDesc_Minus3", "External, keyed or DbCapture knowledgebase (-3)");
                } else if (nevaltagDataLoc == -4) {
                    sLocationValue = MessageFactory.GetString("DataLocationDesc_Minus4", "External, keyed or DbCapture knowledgebase (-4)");
                } else if (nevaltagDataLoc == -5) {
                    sLocationValue = MessageFactory.GetString("DataLocationDesc_Minus5", "External or keyed. Read only");
                }  else {
                    sLocationValue = MessageFactory.GetString("DataLocationDesc_Minus2", "External or keyed");
                }
            } else  {
                sLocationValue = String.Format(MessageFactory.GetString("DataLocationDesc_OCR", "OCR extraction from page {0}"), nevaltagDataLoc);
            }

            return sLocationValue;
        }

        /// <summary>
        /// Runs ExtractTagData for the tag named in the context menu. A malformed context string or
        /// an unknown tag does nothing and shows no alert.
        /// </summary>
        private void mnuittagExecuteExtraction_Click(object sender, System.EventArgs e)
        {
            char[] cSplitChars = {'\n'};
            string[] sArray = this.m_contextmenutag.Split(cSplitChars);

            if (sArray.Length != 2) return;
            if (sArray[0] != "TAG") return;
        
            TagKey objtagkey = this.m_tagkeys.FindTagKey(sArray[1]);
            if (objtagkey == null) return;
            
            ExtractTagData(objtagkey.Name);
            
            System.Console.WriteLine("ExecuteExtraction");
        }
        #endregion Tag Anchor
        
        #region Menu Events
        private void mnuTagFromGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            return;
        }
            

        /// <summary>
        /// Toggles anchor display and keeps the right-click item, the main menu item and
        /// m_displayanchors in step. Turning anchors on also turns on zone display, both the
        /// toolbar button and m_displaytagzones. Turning them off leaves zone display as it was.
        /// </summary>
        private void mnurctagDisplayAnchors_Click(object sender, System.EventArgs e)
        {
            this.mnurctagDisplayAnchors.Checked	= !this.mnurctagDisplayAnchors.Checked;
            this.m_displayanchors = this.mnurctagDisplayAnchors.Checked;

            this.mnuDisplayAnchors.Checked = this.m_displayanchors;

            if (this.m_displayanchors == true) {
                tbbtnDisplayZones.Checked = this.m_displayanchors;
                m_displaytagzones = this.m_displayanchors;
            }
            
            DisplayConfigure(true);

            System.Console.WriteLine("Display Anchor Mode");	
        }
        #endregion Menu Events

        /// <summary>
        /// Puts the current target into bounding mode, where a search region is drawn. The target
        /// order matches the other pseudo handlers: filter mode first, then the line grid if it was
        /// clicked last, else the tag. Only the mode changes; nothing is sent to the server.
        /// </summary>
        private void mnurcPseudoSearchRegion_Click(object sender, System.EventArgs e)
        {
            if (m_documentfiltermode == true) {
                this.m_operationfiltermode = OperationModeEnum.PSEUDO_BOUNDING;
            } else if (this.m_gridselected ==  GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                this.m_operationlinemode = OperationModeEnum.PSEUDO_BOUNDING;
            } else {
                this.m_operationmode = OperationModeEnum.PSEUDO_BOUNDING;
            }

            DisplayConfigure(true);     
        }
        
        /// <summary>
        /// Puts the current target into caption mode, in which tbtxtPseudoData_TextChanged accepts
        /// the typed text as the anchor value.
        /// </summary>
        private void mnurcPseudoText_Click(object sender, System.EventArgs e)
        {
            if (m_documentfiltermode == true) {
                this.m_operationfiltermode = OperationModeEnum.PSEUDO_CAPTION;
            } else if (this.m_gridselected ==  GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                this.m_operationlinemode = OperationModeEnum.PSEUDO_CAPTION;
            } else {
                this.m_operationmode = OperationModeEnum.PSEUDO_CAPTION;
            }

            DisplayConfigure(true); 
        }
        
        /// <summary>
        /// Deletes the current target: the filter mark, the table anchor keyed by m_cfglinetop, or
        /// the tag anchor named by m_cfgtagsource.
        /// </summary>
        private void mnurcPseudoDelete_Click(object sender, System.EventArgs e)
        {
            if (m_documentfiltermode == true) {
                DeleteDocumentFilterMark();
            } else if (this.m_gridselected ==  GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                DeleteTableAnchor(m_cfglinetop);
            } else {
                DeleteAnchor(this.m_cfgtagsource);
            }
            System.Console.WriteLine("m_contextmenutag=" + m_contextmenutag);
        }

        /// <summary>
        /// Only the document filter has a properties dialog here; for line and tag targets the
        /// click has no effect.
        /// </summary>
        private void mnurcTagPseudoProperties_Click(object sender, System.EventArgs e)
        {
            if (m_documentfiltermode == true) {
                DocumentFilterProperties();
            }
        }

        /// <summary>
        /// Edits the filter's inclusive and page-extract flags, and copies them back only when OK
        /// was clicked. The server is updated at once only for an existing mark (m_cfgdemnew
        /// false). A new mark just keeps the values in the fields.
        /// </summary>
        private void DocumentFilterProperties()
        {
            frmDocFilterProperties frmprop = new frmDocFilterProperties();

            frmprop.DocumentInclusive = m_cfgdeminclusive;
            frmprop.PageExtract = m_cfgdempageextract;

            frmprop.ShowDialog(); 
            
            if (frmprop.OKClicked == true) {
                this.m_cfgdeminclusive = frmprop.DocumentInclusive;
                this.m_cfgdempageextract = frmprop.PageExtract;

                if (this.m_cfgdemnew == false) {
                    UpdateDocumentFilterMark();
                }
            }
        }

        private void mnurcPseudoSave_Click(object sender, System.EventArgs e)
        {
            PseudoSave();
        }

        /// <summary>
        /// Commits the current target. Filter mode is cleared before UpdateDocumentFilterMark runs,
        /// so its closing DisplayConfigure already draws normal mode, and the mode stays cleared
        /// even if the update fails. The filter path always updates and never creates. Line and tag
        /// paths reset their mode first, then create or update according to m_cfglinenew or
        /// m_cfgtagnew.
        /// </summary>
        private void PseudoSave()
        {
            if (m_documentfiltermode == true) {
                m_documentfiltermode = false;
                UpdateDocumentFilterMark();
            } else if (this.m_gridselected ==  GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
                // m_operationlinelast records the restored TABLE_EXTRACT_REGION mode, as
                // PseudoCancel does too.
                m_operationlinelast = this.m_operationlinemode;
                if (this.m_cfglinenew == true) {
                    CreateLinePseudoAnchor();
                } else {
                    UpdateLinePseudoAnchor();
                }
            } else {
                m_operationmode = OperationModeEnum.DEFAULT;
                if (this.m_cfgtagnew == true) {
                    CreateTagPseudoAnchor();
                } else {
                    UpdateTagPseudoAnchor();
                }
            }
        }
        
        /// <summary>
        /// Creates a table anchor on the server, keyed by the current page and m_cfglinetop, with
        /// the value and both rectangles. The wait cursor covers only the server call. After
        /// success the document data and table extraction are reloaded. A table extraction result
        /// of -1 raises an alert but still reaches the redraw.
        /// </summary>
        private void CreateLinePseudoAnchor()
        {
            string sMessage = "";
            bool bState = false;

            WaitCursorEnabled(true);
            bState = DbCapCommon.ClientIf.TryCreateTableAnchor(m_remotedocument, m_pageidx, m_cfglinetop, m_cfglinevalue,
                m_cfglineboundingleft, m_cfglineboundingtop, m_cfglineboundingwidth, m_cfglineboundingheight, m_cfglineiceptleft, m_cfglineicepttop, m_cfglineiceptwidth, m_cfglineiceptheight, ref sMessage);
            WaitCursorEnabled(false);
			
            if (bState == false) {
                ErrorAlert("Create Anchor", sMessage);
                return;
            }

            if (!this.GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Create Anchor", sMessage);
                return;
            }

            if (GetTableExtraction(ref sMessage) == -1) {
                ErrorAlert("Create Anchor", sMessage);
            }

            DisplayConfigure(true);
        }

        /// <summary>
        /// Removes the filter mark on the server, which returns the new last sheet index by ref.
        /// That index is stored in m_lastsheetidx before the attachment control, caption and page
        /// navigation are refreshed. GetLocationDescString also reads it. A failed reload stops
        /// before the thumbnails and the redraw, but a failed table extraction does not.
        /// </summary>
        private void DeleteDocumentFilterMark()
        {
            string sMessage = "";
            bool bState = false;
            int lastsheetIndex = 0;

            WaitCursorEnabled(true);
            bState = DbCapCommon.ClientIf.TryDeleteDocumentFilterMark(m_remotedocument, ref lastsheetIndex, ref sMessage);
            WaitCursorEnabled(false);

            if (bState == false) {
                ErrorAlert("Delete Document Filter", sMessage);
                return;
            }

            m_lastsheetidx = lastsheetIndex;

            this.SetAttachmentControl(true);
            SetWindowsCaption();
            SetPageNavigationControls(true);

            // Filter mode is cleared only after the server delete succeeds; on failure the editor
            // stays in filter mode.
            m_documentfiltermode = false;
            if (!this.GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Delete Document Filter", sMessage);
                return;
            }

            if (GetTableExtraction(ref sMessage) == -1) {
                ErrorAlert("Delete Document Filter", sMessage);
            }

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }

        /// <summary>
        /// Sends the full filter state (page, value, bounding and intercept rectangles, inclusive
        /// and page-extract flags) to the server. It runs from PseudoSave, from the properties
        /// dialog and from text edits on an existing mark, with no wait cursor. The returned last
        /// sheet index is applied before the reload, in the same order as in
        /// DeleteDocumentFilterMark.
        /// </summary>
        private void UpdateDocumentFilterMark()
        {
            string sMessage = "";
            bool bState = false;
            int lastsheetIndex = 0;

            bState = DbCapCommon.ClientIf.TryUpdateDocumentFilterMark(m_remotedocument, m_pageidx, m_cfgdemvalue,
                m_cfgdemboundingleft, m_cfgdemboundingtop, m_cfgdemboundingwidth, m_cfgdemboundingheight, m_cfgdemiceptleft, m_cfgdemicepttop, m_cfgdemiceptwidth, m_cfgdemiceptheight
                , m_cfgdeminclusive, m_cfgdempageextract, ref lastsheetIndex, ref sMessage);

            if (bState == false) {
                ErrorAlert("Update Document Filter", sMessage);
                return;
            }

            m_lastsheetidx = lastsheetIndex;
            this.SetAttachmentControl(true);
            SetWindowsCaption();
            SetPageNavigationControls(true);

            if (!this.GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Update Document Filter", sMessage);
                return;
            }

            if (GetTableExtraction(ref sMessage) == -1) {
                ErrorAlert("Update Document Filter", sMessage);
            }

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }

        /// <summary>
        /// Creates a tag anchor on the server from the m_cfgtag* fields and the current page, using
        /// the tag's TagIndex. Unlike the line version it reloads only the document data and
        /// thumbnails, not the table extraction.
        /// </summary>
        private void CreateTagPseudoAnchor()
        {
            TagKey objtagkey = m_tagkeys.FindTagKey(m_cfgtagsource);
            if (objtagkey == null) {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }

            string sMessage = "";

            bool bState = DbCapCommon.ClientIf.TryCreateAnchor(m_remotedocument, objtagkey.TagIndex, m_cfgtagvalue, m_pageidx,
                m_cfgtagboundingleft, m_cfgtagboundingtop, m_cfgtagboundingwidth, m_cfgtagboundingheight, m_cfgtagiceptleft, m_cfgtagicepttop, m_cfgtagiceptwidth, m_cfgtagiceptheight, ref sMessage);
            if (bState == false) {
                ErrorAlert("Create Anchor", sMessage);
                return;
            }

            if (!this.GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Create Anchor", sMessage);
                return;
            }

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }


		/// <summary>
		/// Updates the table anchor identified by page and m_cfglinetop. Text edits on an existing
		/// anchor call this for each change of the text box, so each keystroke makes a server round
		/// trip followed by a reload.
		/// </summary>
		private void UpdateLinePseudoAnchor()
        {
			string sMessage = "";
            bool bState = false;

            bState = DbCapCommon.ClientIf.TryUpdateTableAnchor(m_remotedocument, m_pageidx, m_cfglinetop, m_cfglinevalue, m_cfglineboundingleft, m_cfglineboundingtop, m_cfglineboundingwidth, m_cfglineboundingheight, m_cfglineiceptleft, m_cfglineicepttop, m_cfglineiceptwidth, m_cfglineiceptheight, ref sMessage);

            if (bState == false) {
                ErrorAlert("Update Anchor", sMessage);
                return;
            }

            if (!this.GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Update Anchor", sMessage);
                return;
            }

            if (GetTableExtraction(ref sMessage) == -1) {
                ErrorAlert("Update Anchor", sMessage);
            }

            DisplayConfigure(true);
        }

        /// <summary>
        /// Updates the tag anchor on the server. Instead of reloading the whole document, it reruns
        /// ExtractTagData for that tag so its value reflects the new anchor.
        /// </summary>
        private void UpdateTagPseudoAnchor()
        {
            TagKey objtagkey = m_tagkeys.FindTagKey(this.m_cfgtagsource);
            if (objtagkey == null) {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }

            string sMessage = "";

            bool bState = DbCapCommon.ClientIf.TryUpdateAnchor(m_remotedocument, objtagkey.TagIndex, m_cfgtagvalue, m_pageidx, m_cfgtagboundingleft, m_cfgtagboundingtop, m_cfgtagboundingwidth, m_cfgtagboundingheight, m_cfgtagiceptleft, m_cfgtagicepttop, m_cfgtagiceptwidth, m_cfgtagiceptheight, ref sMessage);
            if (bState == false) {
                ErrorAlert("Update Anchor", sMessage);
                return;
            }

            // Execute the extraction
            ExtractTagData(objtagkey.Name);

            RefreshTagGridThumbnails();

            DisplayConfigure(true);
        }

        /// <summary>
        /// Deletes a tag's anchor by name through its TagIndex. m_operationmode returns to DEFAULT
        /// only after the server call succeeds; on failure the mode is left as it was.
        /// </summary>
        private void DeleteAnchor(string tagname)
        {
            TagKey objtagkey = m_tagkeys.FindTagKey(tagname);
            if (objtagkey == null) {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }

            string sMessage = "";

            if (DbCapCommon.ClientIf.TryDeleteAnchor(m_remotedocument, objtagkey.TagIndex, ref sMessage) == false) {
                ErrorAlert("Delete Anchor", sMessage);
                return;
            }

            this.m_operationmode = OperationModeEnum.DEFAULT;

            if (!this.GetDocumentDataEx(ref sMessage)) {
                ErrorAlert("Delete Anchor", sMessage);
                return;
            }

            RefreshTagGridThumbnails();

            this.DisplayConfigure(true);
        }

        /// <summary>
        /// The lock check comes first, so text set by the Set*PseudoDataControl methods is ignored.
        /// For the active target, the text is taken only in caption mode. It is stored in that
        /// target's value field and sent to the server immediately for an existing anchor or mark.
        /// New ones keep it until PseudoSave.
        /// </summary>
        private void tbtxtPseudoData_TextChanged(object sender, System.EventArgs e)
        {
            if (m_locktxtpseudochangeevt == true) return;

            if (m_documentfiltermode == true) {
                if (m_operationfiltermode != OperationModeEnum.PSEUDO_CAPTION) return;
                    
                m_cfgdemvalue = tbtxtPseudoData.Text;

                if (m_cfgdemnew == false) {
                    this.UpdateDocumentFilterMark();
                }
            } else if (this.m_gridselected ==  GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                if (m_operationlinemode != OperationModeEnum.PSEUDO_CAPTION) return;
                    
                m_cfglinevalue = tbtxtPseudoData.Text;

                if (m_cfglinenew == false) {
                    UpdateLinePseudoAnchor();
                }
            } else {
                if (m_operationmode != OperationModeEnum.PSEUDO_CAPTION) return;
                    
                this.m_cfgtagvalue = tbtxtPseudoData.Text;

                if (this.m_cfgtagnew == false) {
                    this.UpdateTagPseudoAnchor();
                }
            }
            // Runs only after a change was handled; the early returns above skip it.
            this.AnchorControlsSetState(true);
        }

        private void mnuTagPseudo_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            return;
        }

        private void mnurcPseudoCancel_Click(object sender, System.EventArgs e)
        {
            PseudoCancel();
        }

        /// <summary>
        /// Leaves pseudo editing without any server call. The m_cfg* values typed or drawn so far
        /// are not reverted. The line target goes back to TABLE_EXTRACT_REGION and records it in
        /// m_operationlinelast, as PseudoSave does.
        /// </summary>
        private void PseudoCancel()
        {
            if (m_documentfiltermode == true) {
                m_documentfiltermode = false;
            } else if (this.m_gridselected ==  GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
                m_operationlinelast = this.m_operationlinemode;
            } else {
                m_operationmode = OperationModeEnum.DEFAULT;
            }
            DisplayConfigure(true);
        }

        private void tbtxtPseudoData_Click(object sender, System.EventArgs e)
        {
        }

        private void ultraGridLineData_AfterCellActivate(object sender, System.EventArgs e)
        {
            ultraGridLineDataCellSelected();
        }

        private void ultraGridLineData_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {   
        }

        private void ultraGridTags_AfterEnterEditMode(object sender, System.EventArgs e)
        {
            
        }
        
        private void ultraGridLineData_AfterEnterEditMode(object sender, System.EventArgs e)
        {

        }


        #region Mouse Events
        /// <summary>
        /// Acts only while the line grid has no rows and adding is allowed. A click on an empty-row
        /// cell inserts the first row in that column. Once rows exist it returns at once, and
        /// MouseUp handles selection.
        /// </summary>
        private void ultraGridLineData_MouseDown(object sender, MouseEventArgs e)
        {
            if (ultraGridLineData.Rows.Count > 0) return;
            if (ultraGridLineData.DisplayLayout.Override.AllowAddNew ==  AllowAddNew.No) return;

            Point p = new Point(e.X, e.Y);
            UIElement uiElement =  ((UltraGrid) sender).DisplayLayout.UIElement.ElementFromPoint(p);
			
            if (!(uiElement is EmptyRowCellUIElement)) return;

            EmptyRowCellUIElement eru = (EmptyRowCellUIElement) uiElement;
            m_selectedlinecolindex = eru.Cell.Column.Index;

            // Add new row in cell and column
            InsertLineDataRow(m_selectedlinecolindex, true, true);

            System.Console.WriteLine("ultraGridLineData_MouseDown");
        }
        
        /// <summary>
        /// Hit-tests the release point and checks its context in a fixed order: cell, then column,
        /// then row. The first match handles the event and returns, so a click in a cell never
        /// reaches the column or row logic.
        /// </summary>
        private void ultraGridLineData_MouseUp(object sender, MouseEventArgs e)
        {
            System.Console.WriteLine("ultraGridLineData_MouseUp");

            Point p = new Point(e.X, e.Y);

            UIElement uiElement =  ((UltraGrid) sender).DisplayLayout.UIElement.ElementFromPoint(p);

            if (uiElement  == null) return;

            UltraGridCell ugCell = uiElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (ugCell != null) {
                UltraGridLineDataSelectCellHandler(sender, e,  ugCell);
                return;
            }
			
            // A column header click selects that column in the current row when rows exist. If no
            // row has been chosen yet (index below zero), GetLeftMost() supplies the row index. A
            // right-click opens the popup with the column flag true, even when the grid is empty.
            UltraGridColumn ugColumn = uiElement.GetContext(typeof(UltraGridColumn)) as UltraGridColumn;
			
            if (ugColumn != null) {

                if (ultraGridLineData.Rows.Count > 0) {

                    m_selectedlinecolindex = ugColumn.Index;

                    if (m_selectedlinerowindex < 0) {
                        m_selectedlinerowindex = GetLeftMost();
                    }

                    SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false, false);
                }
				
                if (e.Button == MouseButtons.Right) {
                    ExecuteLineDataPopup(ultraGridLineData.ActiveCell, e.X, e.Y,true);
                }

                return;				
            }

            // A row selector click keeps the previously chosen column. It falls back to the
            // leftmost column when none is chosen or when that column's display slot is hidden.
            // The lookup goes from m_lineheaderkeys[column].ColDisplayIndex to
            // m_ultralineheaderkeys[display index].UltraHidden.
            UltraGridRow ugRow = uiElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
			
            if (ugRow != null) {
                
                int leftcol = GetLeftMost();
                int rightcol = GetRightMost();

                // Check pre-selected column index
                if (m_selectedlinecolindex < 0) {
                    m_selectedlinecolindex = leftcol;
                } else {
                    int cellDisplayIndex = m_lineheaderkeys[m_selectedlinecolindex].ColDisplayIndex;

                    if (m_ultralineheaderkeys[cellDisplayIndex].UltraHidden == true) {
                        m_selectedlinecolindex = leftcol;
                    }
                }

                m_selectedlinerowindex = ugRow.Index;

                SelectLineDataCell(m_selectedlinerowindex, m_selectedlinecolindex, false, false);
				
                if (e.Button == MouseButtons.Right) {
                    ExecuteLineDataPopup(ultraGridLineData.ActiveCell, e.X, e.Y, false);
                }
            }
        }
        #endregion Mouse Events

        /// <summary>
        /// Selects the clicked cell only when it differs from the active cell. A right-click then
        /// opens the cell-level popup (false) at the mouse position.
        /// </summary>
        private void UltraGridLineDataSelectCellHandler(object sender, MouseEventArgs e, UltraGridCell cell)
        {
            if (cell !=  ultraGridLineData.ActiveCell) {
                SelectLineDataCell(cell.Row.Index, cell.Column.Index, false, false);
            }

            if (e.Button == MouseButtons.Right) {
                ExecuteLineDataPopup(ultraGridLineData.ActiveCell, e.X, e.Y, false);
            }
        }

        /// <summary>
        /// Prepares the header popup for the selected line column. Date codes (3, 100 to 107) and
        /// numeric codes (2, 4, 200, 300) relabel the format item, which is shown only when
        /// m_serverversion is 106 or more. Other types show the pattern override item when
        /// PatternAllowOverride is non-zero. With no header, both items are hidden and only the
        /// column or cell group visibility is set.
        /// </summary>
        private void ConfigureLineDataTypePopup(bool bgridcolumns)
        {
            bool bmnuDataFormat = false;
            bool bmnuPatternOverride = false;

            string sStatus = "";
                
            LineHeader objlineheader = GetLineHeader(m_selectedlinecolindex);
            if (objlineheader == null) {
                LineLineLevelRCMenuControlVisible(bgridcolumns, !bgridcolumns, false, false);
                return;
            }

            if ((objlineheader.DataType == 3)
                | (objlineheader.DataType == 100)
                | (objlineheader.DataType == 101)
                | (objlineheader.DataType == 102)
                | (objlineheader.DataType == 103)
                | (objlineheader.DataType == 104)
                | (objlineheader.DataType == 105)
                | (objlineheader.DataType == 106)
                | (objlineheader.DataType == 107)
                ) {
                mnurcLineHeaderDataFormat.Text = MessageFactory.GetString("TagDateFormats", "Date Formats");
				if (m_serverversion >= 106) {
                bmnuDataFormat = true;
				}
            } else if ((objlineheader.DataType == 2) | (objlineheader.DataType == 4) | (objlineheader.DataType == 200) | (objlineheader.DataType == 300) ) {
                mnurcLineHeaderDataFormat.Text = MessageFactory.GetString("TagNumericFormats", "Numeric Formats");
				if (m_serverversion >= 106) {
                bmnuDataFormat = true;
				}
			}else {
                bmnuPatternOverride = (objlineheader.PatternAllowOverride != 0);
            }

            // Here the quotes wrap the label and pattern together. For example, type 1 with
            // pattern ABC gives "'String ABC'" when the label is String. ReadOnlyData 1 adds "
            // (Read only)".
            if (objlineheader.DataType == 1 && objlineheader.Pattern != "") {
                sStatus = "'" +   GetDataTypeDescFormatString(objlineheader.DataType) + " " + objlineheader.Pattern + "'";
            } else {
                sStatus = "'" +  GetDataTypeDescFormatString(objlineheader.DataType) + "'";
            }
     
            if (objlineheader.ReadOnlyData == 1) {
                sStatus = sStatus + " (" + MessageFactory.GetString("ReadOnly", "Read only") + ")";
            }

            mnurcLineHeaderStatus.Text = sStatus;

            LineLineLevelRCMenuControlVisible(bgridcolumns, !bgridcolumns, bmnuDataFormat, bmnuPatternOverride);

            // The available formats are filled in only when the format item is visible.
            if (bmnuDataFormat == true) ConfigureMenuAvailableDataFormats(mnurcLineHeaderDataFormat, objlineheader);
        }
    }
}
