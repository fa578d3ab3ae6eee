/*
 * Handles what happens after the user draws, double-clicks or right-clicks a zone on the page
 * image. A drawn rectangle is turned from screen to OCR coordinates with ActualToOCRCoords and the
 * current page rotation, then sent to the remote document through a ClientIf Try* call. After a
 * successful call, local state is re-read with GetDocumentDataEx or GetTableExtraction and the
 * view is redrawn with DisplayConfigure. RecordExtraction routes a drawn zone by the type GetData
 * returns, and the annotation event handlers route on each annotation's Tag string to a mode
 * change or a context menu. The Set*Controls methods enable menu and toolbar items, and most of
 * them also require an open remote document.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Security;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


using DbCapCommon;
using DbCapRemote;
using DbImageViewer;
using DbLoginLib;
using TemplateManager;

namespace DbCapClient
{
    /// <summary>
    /// winform implementation
    /// </summary>
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        /// <summary>
        /// Extracts OCR text for a tag from a rectangle already in OCR coordinates and writes it
        /// into the active row of the tag grid. The remote call returns the region it actually read
        /// (the intercept) along with the text. A user whose access level does not allow tag edits
        /// gets a silent return. Every other exit happens after the annotations are cleared, so a
        /// failed attempt leaves the image without its old overlays.
        /// </summary>
        private void ExtractToNonZonalTag(TagData objtagdata, int datalocation, int left, int top, int width, int height)
        {
            string strocrtext = "";
            string strerrmsg = "";

            int ileft = 0;
            int itop = 0;
            int iwidth = 0;
            int iheight = 0;

            if (!EditTagAllowedInAccessLevel())
            {
                return;
            }

            uctlImageDisplay.Annotations.Clear();

            // A negative index means no tag grid row is selected, so there is no cell to receive
            // the text.
            if (m_selectedrowindex < 0)
            {
                ErrorAlert("Extract to external/keyed-in field", "no active cell");
                uctlImageDisplay.RefreshImage();
                return;
            }

            if (!ClientIf.TryExtractToNonZonalTag(m_remotedocument, objtagdata.Name,
                    datalocation, left, top, width, height,
                    ref ileft, ref itop, ref iwidth, ref iheight,
                    ref strocrtext, ref strerrmsg))
            {
                // A failure with an empty message returns quietly and skips the image refresh that
                // the message case performs.
                if (strerrmsg != "")
                {
                    ErrorAlert("Extract to external/keyed in field", strerrmsg);
                    uctlImageDisplay.RefreshImage();
                }

                return;
            }

            // The thumbnail shows the intercept rectangle from the remote call, not the rectangle
            // the user drew.
            ThumbnailMainUpdate(ileft, itop, iwidth, iheight);

            Color iccolor = InterceptColor(objtagdata);
            AddInterceptRegion(objtagdata.Name, "TAG_INTERCEPT", ileft, itop, iwidth, iheight, iccolor, true);

            // The drawn extract rectangle is only overlaid when tag zones are displayed, while the
            // intercept region is always added.
            if (m_displaytagzones)
            {
                AddExtractRegion(objtagdata.Name, "TAG_EXTRACT", left, top, width, height, true);
            }

            int irowindex = m_selectedrowindex; // keep the data location cell active
            // The row index is read before the document data is reloaded, so the text is written
            // into the row that was active when the extraction started.
            if (!GetDocumentDataEx(ref strerrmsg))
            {
                ErrorAlert("Extract to external/keyed-in field", strerrmsg);
                return;
            }

            ultraGridTags.Rows[irowindex].Cells[CellValueIndex()].Value = strocrtext;
            RefreshTagGridThumbnails();
        }

        /// <summary>
        /// Fixed index of the value column in ultraGridTags; ExtractToNonZonalTag writes the
        /// extracted text into this column.
        /// </summary>
        private int CellValueIndex()
        {
            return 2;
        }

        /// <summary>
        /// Returns the first candidate in the group registered under the tag's name. It returns
        /// null both when no group exists and when the group is empty.
        /// </summary>
        private DbCapCommon.OCRText FindBestCandidate(TagData objtagdata)
        {
            DbCapCommon.OCRText objocrtext = null;

            DbCapCommon.CandidatesGroup objcandidatesgroup = m_candidates.FindByRef(objtagdata.Name);

            if (objcandidatesgroup == null)
            {
                return null;
            }

            if (objcandidatesgroup.Count > 0)
            {
                objocrtext = objcandidatesgroup[0];
            }

            return objocrtext;
        }

        /// <summary>
        /// Stores the rectangle that picImageSelect uses for the main tag thumbnail, then repaints
        /// that control.
        /// </summary>
        private void ThumbnailMainUpdate(int left, int top, int width, int height)
        {
            System.Console.WriteLine("About to update main thumbnail with tag data");

            m_pictagmainleft = 0;
            m_pictagmaintop = 0;
            m_pictagmainwidth = 0;
            m_pictagmainheight = 0;

            // The fields always end up equal to the arguments; an all-zero rectangle simply leaves
            // them at their reset value of zero.
            if (left != 0 || top != 0 || width != 0 || height != 0)
            {
                m_pictagmainleft = left;
                m_pictagmaintop = top;
                m_pictagmainwidth = width;
                m_pictagmainheight = height;
            }

            picImageSelect.Refresh();
        }

        /// <summary>
        /// Deletes the top anchor (btop true) or the bottom anchor of the table extraction on the
        /// current page. On success it resets line mode to TABLE_EXTRACT_REGION before reloading
        /// data.
        /// </summary>
        private void DeleteTableAnchor(bool btop)
        {
            bool bsuccess = false;
            string strerrmsg = "";

            // The wait cursor is switched off straight after the remote call, whether the call
            // succeeded or not.
            WaitCursorEnabled(true);
            bsuccess = ClientIf.TryDeleteTableAnchor(m_remotedocument, m_pageidx, btop, ref strerrmsg);
            WaitCursorEnabled(false);

            if (!bsuccess)
            {
                ErrorAlert("Delete Table Anchor", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
            // Keeping m_operationlinelast equal to the new mode records TABLE_EXTRACT_REGION as
            // the last line mode as well.
            m_operationlinelast = m_operationlinemode;

            // A failed document reload returns before the table data is fetched and before
            // DisplayConfigure, unlike a failed table fetch below.
            if (!GetDocumentDataEx(ref strerrmsg))
            {
                ErrorAlert("Delete Table Anchor", strerrmsg);
                return;
            }

            // LineDataFetch
            if (GetTableExtraction(ref strerrmsg) == -1)
            {
                ErrorAlert("Delete Table Anchor", strerrmsg);
            }

            DisplayConfigure(true);
        }

        /// <summary>
        /// Removes the table extraction boundary for the current page and refetches the table data.
        /// Unlike DeleteTableAnchor, it does not reload document data or change the line operation
        /// mode.
        /// </summary>
        private void DeleteTableExtractionBoundary()
        {
            bool bsuccess = false;
            string strerrmsg = "";

            WaitCursorEnabled(true);
            bsuccess = ClientIf.TryDeleteTableExtractionBoundary(m_remotedocument, m_pageidx, ref strerrmsg);
            WaitCursorEnabled(false);

            if (!bsuccess)
            {
                ErrorAlert("Delete table extraction", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            // LineDataFetch
            if (GetTableExtraction(ref strerrmsg) == -1)
            {
                ErrorAlert("Delete table extraction", strerrmsg);
            }

            DisplayConfigure(true);
        }

        /// <summary>
        /// Removes the column boundary named by name from the current page's table extraction, then
        /// refetches table data and redraws.
        /// </summary>
        private void DeleteTableExtractionBoundaryColumn(string name)
        {
            bool bsuccess = false;
            string strerrmsg = "";

            WaitCursorEnabled(true);
            bsuccess = ClientIf.TryDeleteTableExtractionBoundaryColumn(m_remotedocument, m_pageidx, name, ref strerrmsg);
            WaitCursorEnabled(false);

            if (!bsuccess)
            {
                ErrorAlert("Delete table extraction column", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            // LineDataFetch
            if (GetTableExtraction(ref strerrmsg) == -1)
            {
                ErrorAlert("Delete table extraction column", strerrmsg);
            }

            DisplayConfigure(true);
        }

        /// <summary>
        /// Saves a drawn rectangle as the table extraction boundary for the current page, after
        /// rotating it into OCR coordinates. It refetches table data but does not call
        /// DisplayConfigure itself.
        /// </summary>
        private void RecordTableExtractionBoundary(int left, int top, int width, int height)
        {
            bool bsuccess = false;
            string strerrmsg = "";
            int rotation = CurrentPageRotation();

            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);

            WaitCursorEnabled(true);
            bsuccess = ClientIf.TrySaveTableExtractionBoundary(m_remotedocument, m_pageidx, left, top, width, height, ref strerrmsg);
            WaitCursorEnabled(false);

            if (!bsuccess)
            {
                ErrorAlert("Configure table extraction", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            // LineDataFetch
            if (GetTableExtraction(ref strerrmsg) == -1)
            {
                ErrorAlert("Configure table extraction", strerrmsg);
            }
        }

        /// <summary>
        /// Saves a drawn rectangle as the boundary of the column named by m_selectedlinehdrname, so
        /// a line header must be selected first. As with the table boundary, no DisplayConfigure
        /// call follows.
        /// </summary>
        private void RecordTableExtractionColumnBoundary(int left, int top, int width, int height)
        {
            bool bsuccess = false;
            string strerrmsg = "";
            int rotation = CurrentPageRotation();

            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);

            WaitCursorEnabled(true);
            bsuccess = ClientIf.TrySaveTableExtractionColumnBoundary(m_remotedocument, m_pageidx, m_selectedlinehdrname, left, top, width, height, ref strerrmsg);
            WaitCursorEnabled(false);

            if (!bsuccess)
            {
                ErrorAlert("Configure table extraction column", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            if (GetTableExtraction(ref strerrmsg) == -1)
            {
                ErrorAlert("Configure table extraction column", strerrmsg);
            }
        }

        /// <summary>
        /// Adds a zonal extraction for a tag and re-runs it. The rectangle comes from
        /// RecordExtraction and is already in OCR coordinates. The order is: add the zone, push
        /// grid edits to the remote document, extract, reload document data, then copy the tags
        /// back into the grid.
        /// </summary>
        private void RecordTagExtraction(TagData objtagdata, int datalocation, int left, int top, int width, int height)
        {
            string strerrmsg = "";

            // A DataLocation below -1 stops here unless it is -10 or -11. For example, -1, -10 and
            // -11 continue, while -2 only refreshes the image. This is the same test
            // RecordExtraction uses to pick the non-zonal path.
            if ((objtagdata.DataLocation < -1) && (objtagdata.DataLocation != -10) && (objtagdata.DataLocation != -11))
            {
                uctlImageDisplay.RefreshImage();
                return;
            }

            if (!ClientIf.TryAddTagExtraction(m_remotedocument, objtagdata.Name, datalocation, left, top, width, height, ref strerrmsg))
            {
                ErrorAlert("Configure Tag Extract", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            // Grid edits are sent to the remote document before the extraction runs, so the
            // extraction works on the current grid values.
            TryUpdateDataFromGrids();
            CliToRemTagsUltra();

            string strtargetname = objtagdata.Name;
            // When the access level does not allow tag edits, the extraction call receives the
            // literal name "#~NONE~#" instead of this tag's name.
            if (!EditTagAllowedInAccessLevel())
            {
                strtargetname = "#~NONE~#";
            }

            if (!ClientIf.TryExtractTagData(m_remotedocument, strtargetname, false, false, ref strerrmsg))
            {
                ErrorAlert("Configure Tag Extract", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            if (!GetDocumentDataEx(ref strerrmsg))
            {
                ErrorAlert("Extract Tags", strerrmsg);
                return;
            }

            // Tags are copied back into the grid only after the document data reload has
            // succeeded.
            RemToCliTagsUltra(true);
            RefreshTagGridThumbnails();
        }

        /// <summary>
        /// Stores the drawn bounding rectangle, in OCR coordinates, for the document filter pseudo
        /// anchor. It then updates the pseudo data control and redraws. This is the second stage
        /// after RecordDocFilterPseudoCaption.
        /// </summary>
        private void RecordDocFilterPseudoBounding(int datalocation, int left, int top, int width, int height)
        {
            int rotation = CurrentPageRotation();
            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);

            m_cfgdemboundingleft = left;
            m_cfgdemboundingtop = top;
            m_cfgdemboundingwidth = width;
            m_cfgdemboundingheight = height;

            SetDocFilterPseudoDataControl();
            DisplayConfigure(true);
        }

        /// <summary>
        /// Reads the caption text for a document filter pseudo anchor from a drawn rectangle. On
        /// success it keeps the page index, the text, the intercept rectangle returned by the
        /// remote call and the drawn rectangle in OCR coordinates, each in its own m_cfgdem*
        /// fields.
        /// </summary>
        private void RecordDocFilterPseudoCaption(int datalocation, int left, int top, int width, int height)
        {
            string strocrtext = "";
            string strerrmsg = "";

            int ileft = 0;
            int itop = 0;
            int iwidth = 0;
            int iheight = 0;
            int rotation = CurrentPageRotation();

            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);
            if (!ClientIf.TryExtractGenericData(m_remotedocument, datalocation, left, top, width, height, ref ileft, ref itop, ref iwidth, ref iheight, ref strocrtext, ref strerrmsg))
            {
                // An empty error message means the failure is not reported and the image is not
                // refreshed.
                if (strerrmsg != "")
                {
                    ErrorAlert("Document Filter", strerrmsg);
                    uctlImageDisplay.RefreshImage();
                }

                return;
            }

            m_cfgdempageidx = m_pageidx;
            m_cfgdemvalue = strocrtext;

            // The lock flag is held only while Text is assigned, so a change handler that checks
            // m_locktxtpseudochangeevt can tell this assignment from user typing.
            m_locktxtpseudochangeevt = true;
            tbtxtPseudoData.Text = m_cfgdemvalue;
            m_locktxtpseudochangeevt = false;

            // The intercept fields hold the region the remote call read. The extract fields below
            // hold the rectangle the user drew, after conversion.
            m_cfgdemiceptleft = ileft;
            m_cfgdemicepttop = itop;
            m_cfgdemiceptwidth = iwidth;
            m_cfgdemiceptheight = iheight;

            m_cfgdemextractleft = left;
            m_cfgdemextracttop = top;
            m_cfgdemextractwidth = width;
            m_cfgdemextractheight = height;

            DisplayConfigure(true);
        }

        /// <summary>
        /// Stores the bounding rectangle for a line (table) pseudo anchor in the m_cfgline* fields.
        /// It mirrors RecordDocFilterPseudoBounding.
        /// </summary>
        private void RecordLinePseudoBounding(int datalocation, int left, int top, int width, int height)
        {
            int rotation = CurrentPageRotation();
            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);

            m_cfglineboundingleft = left;
            m_cfglineboundingtop = top;
            m_cfglineboundingwidth = width;
            m_cfglineboundingheight = height;

            SetLinePseudoDataControl();
            DisplayConfigure(true);
        }

        /// <summary>
        /// Line version of the pseudo caption capture. It fills the m_cfgline* fields and shares
        /// tbtxtPseudoData and its lock flag with the document filter and tag versions.
        /// </summary>
        private void RecordLinePseudoCaption(int datalocation, int left, int top, int width, int height)
        {
            string strocrtext = "";
            string strerrmsg = "";

            int ileft = 0;
            int itop = 0;
            int iwidth = 0;
            int iheight = 0;
            int rotation = CurrentPageRotation();

            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);
            if (!ClientIf.TryExtractGenericData(m_remotedocument, datalocation, left, top, width, height, ref ileft, ref itop, ref iwidth, ref iheight, ref strocrtext, ref strerrmsg))
            {
                if (strerrmsg != "")
                {
                    ErrorAlert("Table Anchor", strerrmsg);
                    uctlImageDisplay.RefreshImage();
                }

                return;
            }

            m_cfglinepageidx = m_pageidx;
            m_cfglinevalue = strocrtext;

            m_locktxtpseudochangeevt = true;
            tbtxtPseudoData.Text = m_cfglinevalue;
            m_locktxtpseudochangeevt = false;

            m_cfglineiceptleft = ileft;
            m_cfglineicepttop = itop;
            m_cfglineiceptwidth = iwidth;
            m_cfglineiceptheight = iheight;

            m_cfglineextractleft = left;
            m_cfglineextracttop = top;
            m_cfglineextractwidth = width;
            m_cfglineextractheight = height;

            DisplayConfigure(true);
        }

        /// <summary>
        /// Stores the bounding rectangle for a tag pseudo anchor in the m_cfgtag* fields, then
        /// updates the tag pseudo data control and redraws.
        /// </summary>
        private void RecordTagPseudoBounding(int datalocation, int left, int top, int width, int height)
        {
            int rotation = CurrentPageRotation();
            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);

            m_cfgtagboundingleft = left;
            m_cfgtagboundingtop = top;
            m_cfgtagboundingwidth = width;
            m_cfgtagboundingheight = height;

            SetTagPseudoDataControl();
            DisplayConfigure(true);
        }

        /// <summary>
        /// Tag version of the pseudo caption capture, filling the m_cfgtag* fields. Its error title
        /// is the same one ExtractToNonZonalTag uses.
        /// </summary>
        private void RecordTagPseudoCaption(int datalocation, int left, int top, int width, int height)
        {
            string strocrtext = "";
            string strerrmsg = "";

            int ileft = 0;
            int itop = 0;
            int iwidth = 0;
            int iheight = 0;
            int rotation = CurrentPageRotation();

            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);
            if (!ClientIf.TryExtractGenericData(m_remotedocument, datalocation, left, top, width, height, ref ileft, ref itop, ref iwidth, ref iheight, ref strocrtext, ref strerrmsg))
            {
                if (strerrmsg != "")
                {
                    ErrorAlert("Extract to external/keyed in field", strerrmsg);
                    uctlImageDisplay.RefreshImage();
                }

                return;
            }

            m_cfgtagpageidx = m_pageidx;
            m_cfgtagvalue = strocrtext;

            m_locktxtpseudochangeevt = true;
            tbtxtPseudoData.Text = m_cfgtagvalue;
            m_locktxtpseudochangeevt = false;

            m_cfgtagiceptleft = ileft;
            m_cfgtagicepttop = itop;
            m_cfgtagiceptwidth = iwidth;
            m_cfgtagiceptheight = iheight;

            m_cfgtagextractleft = left;
            m_cfgtagextracttop = top;
            m_cfgtagextractwidth = width;
            m_cfgtagextractheight = height;

            DisplayConfigure(true);
        }

        /// <summary>
        /// Entry point for a zone drawn on the page. It fetches the current data object, converts
        /// the rectangle to OCR coordinates once, and hands it to the handler for TagData,
        /// PrimaryData or SecondaryData. The callees receive coordinates that are already converted
        /// and do not convert them again.
        /// </summary>
        private void RecordExtraction(int datalocation, int left, int top, int width, int height)
        {
            int rotation = CurrentPageRotation();
            string strerrmsg = "";

            object objdata = GetData(ref strerrmsg);
            if (objdata == null)
            {
                ErrorAlert("Record Extraction", strerrmsg);
                uctlImageDisplay.RefreshImage();
                return;
            }

            // The conversion happens only after GetData succeeds; on failure the coordinates are
            // never converted.
            ActualToOCRCoords(rotation, ref left, ref top, ref width, ref height);

            if (objdata is TagData)
            {
                TagData objtagdata = (TagData)objdata;

                // Three tag cases. A DataLocation below -1 (other than -10 or -11) goes to the
                // non-zonal path, except -5, which does nothing. For example, -3 extracts and -5
                // is ignored. A tag whose anchor rectangle is all zeros also goes to the non-zonal
                // path. Any other tag gets a zonal extraction recorded.
                if ((objtagdata.DataLocation < -1) && (objtagdata.DataLocation != -10) && (objtagdata.DataLocation != -11))
                {
                    if (objtagdata.DataLocation != -5)
                    {
                        ExtractToNonZonalTag(objtagdata, datalocation, left, top, width, height);
                        uctlImageDisplay.RefreshImage();
                    }
                }
                else if ((objtagdata.Anchor.Left == 0) && (objtagdata.Anchor.Top == 0) && (objtagdata.Anchor.Width == 0) && (objtagdata.Anchor.Height == 0))
                {
                    ExtractToNonZonalTag(objtagdata, datalocation, left, top, width, height);
                    uctlImageDisplay.RefreshImage();
                }
                else
                {
                    RecordTagExtraction(objtagdata, datalocation, left, top, width, height);
                    DisplayConfigure(true);
                }
            }

            // These are separate if statements rather than else-if, so each type test is evaluated
            // on its own.
            if (objdata is PrimaryData)
            {
                RecordPrimaryExtraction(datalocation, left, top, width, height);
                DisplayConfigure(true);
            }

            if (objdata is SecondaryData)
            {
                RecordSecondaryExtraction(datalocation, left, top, width, height);
                DisplayConfigure(true);
            }
        }

        /// <summary>
        /// Toggles the secondary identification menu item, mirrors the check onto the toolbar
        /// button, and passes the new state to SetDisambiguation.
        /// </summary>
        private void mnuSecondary_Click(object sender, EventArgs e)
        {
            mnuSecondary.Checked = !mnuSecondary.Checked;
            tbbtnSecondaryId.Checked = mnuSecondary.Checked;

            SetDisambiguation(mnuSecondary.Checked);
        }

        /// <summary>
        /// Disables and unchecks both secondary controls when there is no remote document, benabled
        /// is false or the data is null. Otherwise, enablement follows SecondaryInvokeAllowed.
        /// </summary>
        private void SetSecondaryConfigureControls(SecondaryData objsecondarydata, bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;
            if (!benabled || (objsecondarydata == null))
            {
                mnuSecondary.Enabled = false;
                mnuSecondary.Checked = false;
                tbbtnSecondaryId.Enabled = false;
                tbbtnSecondaryId.Checked = false;
                return;
            }

            mnuSecondary.Enabled = objsecondarydata.SecondaryInvokeAllowed();
            tbbtnSecondaryId.Enabled = mnuSecondary.Enabled;

            // Check marks are synced from objsecondarydata.Enabled only when the controls are
            // enabled. If they are disabled here, they keep their previous check state.
            if (mnuSecondary.Enabled)
            {
                tbbtnSecondaryId.Checked = objsecondarydata.Enabled;
                mnuSecondary.Checked = objsecondarydata.Enabled;
            }
        }

        /// <summary>
        /// Turning anchor display on also turns on tag zone display and checks its toolbar button.
        /// Turning it off leaves zone display as it was.
        /// </summary>
        private void mnuDisplayAnchors_Click(object sender, EventArgs e)
        {
            mnuDisplayAnchors.Checked = !mnuDisplayAnchors.Checked;
            m_displayanchors = mnuDisplayAnchors.Checked;
            if (m_displayanchors)
            {
                tbbtnDisplayZones.Checked = m_displayanchors;
                m_displaytagzones = m_displayanchors;
            }

            DisplayConfigure(true);
        }

        private void mnuDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// The mail button is enabled together with the print controls.
        /// </summary>
        private void SetPrintingControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuPrint.Enabled = benabled;
            tbbtnPrint.Enabled = benabled;
            tbbtnMail.Enabled = benabled;          
        }

        private void SetPropertiesControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuProperties.Enabled = benabled;
            tbbtnProperties.Enabled = benabled;
        }

        private void SetUserDataControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuSaveUserData.Enabled = benabled;
        }

        private void SetManualTemplateControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;
            mnurcManualTpl.Enabled = benabled;
        }

        private void SetDataFormatControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;
            mnurctagDataFormat.Enabled = benabled;
            mnurctagPatternFormatting.Enabled = benabled;
        }

        /// <summary>
        /// Unlike the other Set*Controls methods, this one does not require a remote document; it
        /// follows benabled alone.
        /// </summary>
        private void SetExecuteExtractionControl(bool benabled)
        {
            if (!benabled)
            {
                mnuittagExecuteExtraction.Enabled = false;
                return;
            }

            mnuittagExecuteExtraction.Enabled = true;
        }

        private void SetLineHeaderDataFormatControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;
            mnurcLineHeaderDataFormat.Enabled = benabled;
            mnurcLinePatternFormatting.Enabled = benabled;
        }

        private void SetDeleteExtractionControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnurctabledelete.Enabled = benabled;
            mnuittagDeleteExtraction.Enabled = benabled;

            mnurctablecoldelete.Enabled = benabled;
        }

        private void SetTableExtractionPropsControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnurctableproperties.Enabled = benabled;
        }

        /// <summary>
        /// The check mark on mnuDisplayAnchors follows m_displayanchors even when the item is
        /// disabled.
        /// </summary>
        private void SetDisplayAnchorsControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnurctagDisplayAnchors.Enabled = benabled;

            mnurctabledisplayanchors.Enabled = benabled;
            mnuDisplayAnchors.Enabled = benabled;
            if (m_displayanchors)
            {
                mnuDisplayAnchors.Checked = true;
            }
            else
            {
                mnuDisplayAnchors.Checked = false;
            }
        }

        private void mnuSaveUserData_Click(object sender, EventArgs e)
        {
            SetUserData();
        }

        void SetDocumentFilteringControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuFilterDocument.Enabled = benabled;
            tbbtnFilterDocument.Enabled = benabled;
        }

        void SetExtractionProcessingControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuExtractionProcessing.Enabled = benabled;
            mnuResetTagExtraction.Enabled = benabled;
            mnuResetLineExtraction.Enabled = benabled;
            mnuResetAllExtraction.Enabled = benabled;
        }

        /// <summary>
        /// All eight line-level controls share one state. They are enabled only when a document is
        /// open, benabled is true, and line-level mode is both enabled and visible. Each failing
        /// case disables them all.
        /// </summary>
        void SetExtractLineDataControls(bool  benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            if (!benabled)
            {
                mnuExtractLineData.Enabled = false;
                tbbtnLineExtract.Enabled = false;
                tbbtnLineProperties.Enabled = false;
                tbbtnLineCheck.Enabled = false;
                tbbtnLineMoveUp.Enabled = false;
                tbbtnLineMoveDown.Enabled = false;
                tbbtnLineDelete.Enabled = false;
                tbbtnLineAdd.Enabled = false;
                return;
            }

            if (! (m_linelevelenabled && m_linelevelvisible) )
            {
                mnuExtractLineData.Enabled = false;
                tbbtnLineExtract.Enabled = false;
                tbbtnLineProperties.Enabled = false;
                tbbtnLineCheck.Enabled = false;
                tbbtnLineMoveUp.Enabled = false;
                tbbtnLineMoveDown.Enabled = false;
                tbbtnLineDelete.Enabled = false;
                tbbtnLineAdd.Enabled = false;
                return;
            }

            mnuExtractLineData.Enabled = true;
            tbbtnLineExtract.Enabled = true;
            tbbtnLineProperties.Enabled = true;
            tbbtnLineCheck.Enabled = true;
            tbbtnLineMoveUp.Enabled = true;
            tbbtnLineMoveDown.Enabled = true;
            tbbtnLineDelete.Enabled = true;
            tbbtnLineAdd.Enabled = true;
        }

        private void mnuExtractLineData_Click(object sender, EventArgs e)
        {
            ExtractLineLevelData();
        }

        private void SetReidentifyControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuReidentify.Enabled = benabled;
        }

        /// <summary>
        /// Deleting a template also requires TemplateExists to return true. TemplateExists is
        /// called even when the controls will be disabled anyway.
        /// </summary>
        private void SetTemplateDeleteControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            bool bexists = TemplateExists();
            mnuDeleteTemplate.Enabled = bexists && benabled;
        }

        private void SetExtractTagsControls(bool benabled)
        {
            benabled = (m_remotedocument != null) && benabled;

            mnuExtractTags.Enabled = benabled;
        }

        private void mnuExtractTags_Click(object sender, EventArgs e)
        {
            ExtractTagDataAll();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Routes a double-click on an annotation by its Tag, compared in upper case. Document
        /// filter mode takes priority: a caption double-click moves to the bounding stage, a
        /// bounding double-click finalizes the filter and leaves filter mode, and any other tag is
        /// ignored. Outside filter mode, pseudo tags act only for the last clicked grid. A tag
        /// matching no branch ends in SelectAnchorFromDblClick.
        /// </summary>
        private void uctlImageDisplay_AnnotationDoubleClicked(object sender, EventArgs e, Annotation annot, int annotidx)
        {
            System.Console.WriteLine("######## uctlImageDisplay_AnnotationDoubleClicked EVENT started");

            Annotation annotation = uctlImageDisplay.Annotations[annotidx];

            if (m_documentfiltermode) // goal is to create pseudo anchor
            {
                if (annotation.Tag.ToString().ToUpper() == "PSEUDO_CAPTION_EXTRACT")
                {
                    m_operationfiltermode = OperationModeEnum.PSEUDO_BOUNDING;

                    DisplayConfigure(true);
                }
                else if (annotation.Tag.ToString().ToUpper() == "PSEUDO_BOUNDING")
                {
                    UpdateDocumentFilterMark();
                    m_documentfiltermode = false;
                    DisplayConfigure(true);
                }

                return;
            }
            else if (annotation.Tag.ToString().ToUpper() == "PSEUDO_CAPTION_EXTRACT" && m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
            {
                m_operationmode = OperationModeEnum.PSEUDO_BOUNDING;

                DisplayConfigure(true);
            }
            else if (annotation.Tag.ToString().ToUpper() == "PSEUDO_CAPTION_EXTRACT" && m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
            {
                m_operationlinemode = OperationModeEnum.PSEUDO_BOUNDING;

                DisplayConfigure(true);
            }
            else if (annotation.Tag.ToString().ToUpper() == "PSEUDO_BOUNDING" && m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
            {
                // m_cfgtagnew chooses between creating a new tag pseudo anchor and updating the
                // existing one. Tag mode then returns to DEFAULT.
                if (m_cfgtagnew)
                    CreateTagPseudoAnchor();
                else
                    UpdateTagPseudoAnchor();
                m_operationmode = OperationModeEnum.DEFAULT;

                DisplayConfigure(true);
            }
            else if (annotation.Tag.ToString().ToUpper() == "PSEUDO_BOUNDING" && m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
            {
                if (m_cfglinenew)
                    CreateLinePseudoAnchor();
                else
                    UpdateLinePseudoAnchor();

                // Finishing a line pseudo anchor returns line mode to the table region mode and
                // records it as the last line mode too.
                m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
                m_operationlinelast = m_operationlinemode;

                DisplayConfigure(true);
            }
            else if (annotation.Tag.ToUpper() == "TOP_ANCHOR_REF")
            {
                SelectLineAnchor(true);
            }
            else if (annotation.Tag.ToUpper() == "BOTTOM_ANCHOR_REF")
            {
                SelectLineAnchor(false);
            }
            else if (annotation.Tag.ToUpper() == "TABLE_COLUMN_UNSELECTED")
            {
                SelectLineColumn(annotation.Name);
            }
            else if (annotation.Tag.ToUpper() == "TABLE_EXTRACT")
            {
                // m_bviewallcolumns chooses whether all columns or only the active one are shown
                // once the table region is double-clicked.
                if (m_bviewallcolumns)
                    m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ALL;
                else
                    m_operationlinemode = OperationModeEnum.TABLE_COLUMNS_ACTIVE;
                m_operationlinelast = m_operationlinemode;
                DisplayConfigure(true);
            }
            else if (annotation.Tag.ToUpper() == "CANDIDATE")
            {
                ApplyCandidate(annotation.Name);
            }
            else
            {
                System.Console.WriteLine("######## About to select anchor");
                SelectAnchorFromDblClick();
            }

            System.Console.WriteLine("######## uctlImageDisplay_AnnotationDoubleClicked EVENT ended");
        }

        /// <summary>
        /// Applies an OCR candidate whose annotation name has the form "&lt;group
        /// ref&gt;\n&lt;index&gt;". For example, "Total\n2" picks candidate 2 of the group found
        /// under "Total". Names without exactly two parts, a non-numeric index, an unknown group or
        /// an index outside 0..Count-1 are ignored.
        /// </summary>
        private void ApplyCandidate(string annotname)
        {
            Char[] delimiters = new Char[] { '\n' };
            string[] arr = annotname.Split(delimiters);
            if (arr.Length != 2)
            {
                return;
            }

            int icandidx = -1;
            if (!Int32.TryParse(arr[1], out icandidx))
            {
                return;
            }

            DbCapCommon.CandidatesGroup objcandidatesgroup = m_candidates.FindByRef(arr[0]);
            if (objcandidatesgroup == null)
            {
                return;
            }

            if (icandidx > (objcandidatesgroup.Count -1) || icandidx < 0)
            {
                return;
            }

            DbCapCommon.OCRText item = objcandidatesgroup[icandidx];

            // Selection and mode are set to the tag grid and DEFAULT before RecordZone, so the
            // zone is handled as a tag extraction.
            m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;
            m_operationmode = OperationModeEnum.DEFAULT;

            int rotation = CurrentPageRotation();
            int ileft = item.Left;
            int itop = item.Top;
            int iwidth = item.Width;
            int iheight = item.Height;
            // Candidate rectangles are stored in OCR coordinates. Here they go back to display
            // coordinates, the reverse of the ActualToOCRCoords step the recording methods apply.
            OCRCoordsToActual(rotation, ref ileft, ref itop, ref iwidth, ref iheight);

            RecordZone(m_pageidx, ileft, itop, iwidth, iheight);
        }

        /// <summary>
        /// Selects the cell in the current line row whose column belongs to the named header. An
        /// unknown header name does nothing and skips the redraw.
        /// </summary>
        private void SelectLineColumn(string hdrname)
        {
            LineHeaderKey objheaderkey = m_lineheaderkeys.FindLineHeaderKey(hdrname);
            if (objheaderkey == null)
            {
                return;
            }

            SelectLineDataCell(m_selectedlinerowindex, objheaderkey.ColIndex, false, false);

            DisplayConfigure(true);
        }

        /// <summary>
        /// Expects m_selectedtagentity in the form "TAG\n&lt;name&gt;". For example,
        /// "TAG\nInvoiceNo" selects the anchor of tag InvoiceNo. Any other shape, or a first part
        /// other than "TAG", is ignored.
        /// </summary>
        private void SelectAnchorFromDblClick()
        {
            string strtagname = null;

            Char[] delimiters = new Char[] { '\n' };
            string[] arr = m_selectedtagentity.Split(delimiters);
            if (arr.Length != 2)
            {
                return;
            }

            if (arr[0] != "TAG")
            {
                return;
            }

            strtagname = arr[1];
            SelectTagAnchor(strtagname);
        }

        /// <summary>
        /// Opens a context menu for a right-clicked annotation at the mouse position in screen
        /// coordinates. The menu depends on the annotation's Tag and on the current mode. Only the
        /// primary and secondary tags are compared in upper case; the others must match exactly.
        /// </summary>
        private void uctlImageDisplay_AnnotationSelected(object sender, MouseEventArgs e, Annotation annot, int annotidx)
        {
            string strerrmsg = "";
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            Annotation annotation = uctlImageDisplay.Annotations[annotidx];

            // Both context strings are cleared first, so after routing at most one of them
            // describes the annotation the menu was opened for.
            m_contextmenutag = "";
            m_contextmenuline = "";

            Control ctl = uctlImageDisplay as System.Windows.Forms.Control;
            Point pt = ctl.PointToScreen(new Point(e.X, e.Y));

            if (annotation.Tag.ToUpper() == "#~PRIMARY~#" || annotation.Tag.ToUpper() == "#~SECONDARY~#")
            {
                ConfigureDocIdPopup();

                m_contextmenutag = "DOCUMENTID";
                mnuTagFromGrid.Show(pt);
            }
            else if (annotation.Tag == "TAG_EXTRACT")
            {
                mnurctagDisplayAnchors.Checked = m_displayanchors;

                TagKey objtagkey = null;
                objtagkey = m_tagkeys.FindTagKey(annotation.Name);
                if (objtagkey == null)
                {
                    ErrorAlert("Get Tag Data", "Unable to find tag key");
                    return;
                }

                // The tag data is fetched by the index stored in the tag key, so that index must
                // be valid for GetTagData.
                TagData objtagdata = GetTagData(objtagkey.TagIndex, ref strerrmsg);
                if (objtagdata == null)
                {
                    ErrorAlert("Get Tag Data", strerrmsg);
                    return;
                }

                ConfigureTagExtractionTypePopup(objtagdata, objtagkey.TagIndex);

                // m_contextmenutag uses the same "TAG\n<name>" layout that
                // SelectAnchorFromDblClick parses.
                m_contextmenutag = "TAG\n" + objtagkey.Name;
                mnuTagFromGrid.Show(pt);
            }
            else if (annotation.Tag == "PSEUDO_CAPTION_EXTRACT" && m_documentfiltermode)
            {
                ConfigurePseudoPopup();

                m_contextmenutag = "PSEUDOTAG\n" + annotation.Name;
                mnuPseudo.Show(pt);
            }
            else if (annotation.Tag == "PSEUDO_BOUNDING" && m_documentfiltermode)
            {
                ConfigurePseudoPopup();

                m_contextmenutag = "PSEUDOTAG\n" + annotation.Name;
                mnuPseudo.Show(pt);
            }
            else if (annotation.Tag == "PSEUDO_CAPTION_EXTRACT" && m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
            {
                ConfigurePseudoPopup();

                m_contextmenutag = "PSEUDOTAG\n" + annotation.Name;
                mnuPseudo.Show(pt);
            }
            else if (annotation.Tag == "PSEUDO_BOUNDING" && m_gridselected == GridSelectedEnum.TAGGRID_LASTCLICKED)
            {
                ConfigurePseudoPopup();

                m_contextmenutag = "PSEUDOTAG\n" + annotation.Name;
                mnuPseudo.Show(pt);
            }
            else if (annotation.Tag == "PSEUDO_CAPTION_EXTRACT" && m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
            {
                ConfigurePseudoPopup();

                m_contextmenuline = "PSEUDOTAG\n" + annotation.Name;
                mnuPseudo.Show(pt);
            }
            else if (annotation.Tag == "PSEUDO_BOUNDING" && m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
            {
                ConfigurePseudoPopup();

                m_contextmenuline = "PSEUDOTAG\n" + annotation.Name;
                mnuPseudo.Show(pt);
            }
            else if (annotation.Tag == "TABLE_EXTRACT")
            {
                m_contextmenuline = "TABLE_EXTRACT";

                // Anchor select, delete and attach items are usable only while anchors are
                // displayed.
                mnurctableselecttopanchor.Enabled = m_displayanchors;
                mnurctabledeletetopanchor.Enabled = m_displayanchors;
                mnurctableattacttopanchor.Enabled = m_displayanchors;

                mnurctableselectbottomanchor.Enabled = m_displayanchors;
                mnurctabledeletebottomanchor.Enabled = m_displayanchors;
                mnurctableattachbottomanchor.Enabled = m_displayanchors;

                Anchors topanchors = null;
                Anchors bottomanchors = null;
                // If the line anchors cannot be read, the menu is not shown, but the enabled
                // states set above stay in place.
                if (!GetLineAnchors(ref topanchors, ref bottomanchors))
                {
                    return;
                }

                ConfigureTableAnchorContextMenu(mnurcTableExtract, topanchors, true);
                ConfigureTableAnchorContextMenu(mnurcTableExtract, bottomanchors, false);
                mnurctabledisplayanchors.Checked = m_displayanchors;
                mnurcTableExtract.Show(pt);
            }
            else if (annotation.Tag == "TABLE_COLUMN_SELECTED_DEFAULT" || annotation.Tag == "TABLE_COLUMN_SELECTED_MULTICOLS")
            {
                LineHeaderKey objheaderkey = null;
                objheaderkey = m_lineheaderkeys.FindLineHeaderKey(annotation.Name);
                if (objheaderkey == null)
                {
                    ErrorAlert("Get Header Data", "Unable to find line header key");
                    return;
                }

                mnurctablecolallcols.Checked = m_bviewallcolumns;

                // The header name is stored as "HEADER\n<name>", in the same two-part form used
                // for tags and pseudo anchors.
                m_contextmenuline = "HEADER\n" + objheaderkey.Name;
                mnurcTableExtractCol.Show(pt);
            }
        }
    }
}
