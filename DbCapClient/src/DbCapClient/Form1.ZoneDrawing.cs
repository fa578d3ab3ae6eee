/*
 * Turns extraction, intercept, anchor, candidate and pseudo caption zone data into rectangle
 * annotations on the uctlImageDisplay viewer, and sends rectangles the user draws back into the
 * matching record routine. Stored rectangles are in OCR coordinates, so each Add…Region helper
 * converts them through OCRCoordsToActual using the current page's front or back rotation before
 * building an Annotation. In every Draw… method and region helper, a rectangle whose four values
 * are all zero means "not configured". Colours are chosen per call from the ClassicMode registry
 * setting. When a zone is created or edited in the viewer, RecordZone dispatches it to one record
 * routine based on the document filter, line grid and tag operation modes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using DbCapCommon;
using V1DocumentList;
using DbCapRemote;
using DbImageViewer;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
    {
        /// <summary>
        /// Fills the top and bottom anchor sets used for line (table) extraction and returns false
        /// only after an error alert has been shown. Both arguments are passed by ref so the
        /// caller's variables are replaced rather than filled in place.
        /// </summary>
        private bool GetLineAnchors(ref Anchors objtopanchors, ref Anchors objbottomanchors)
        {
            bool bret = false;
            string strerrmsg = "";

            // When anchors are hidden, empty Anchors objects are handed back with success, so
            // callers can go on without null checks and without any remote call.
            if (!m_displayanchors)
            {
                objtopanchors = new Anchors();
                objbottomanchors = new Anchors();
                return true;
            }

            // With server version 106 or later, one call returns both sets; for older servers the
            // top and bottom sets are fetched separately, selected by the true/false argument. The
            // wait cursor is switched on and off around each remote call.
            if (m_serverversion >= 106)
            {
                WaitCursorEnabled(true);
                bret = GetTableExtractAnchors(ref objtopanchors, ref objbottomanchors, ref strerrmsg);
                WaitCursorEnabled(false);
            }
            else
            {
                WaitCursorEnabled(true);
                objtopanchors = GetTableExtractAnchors(true, ref strerrmsg);
                WaitCursorEnabled(false);
                bret = (objtopanchors != null);
                // The bottom set is requested only when the top set came back non-null, so bret
                // ends up false if either request fails, and strerrmsg then holds the message from
                // the failing call.
                if (objtopanchors != null)
                {
                    WaitCursorEnabled(true);
                    objbottomanchors = GetTableExtractAnchors(false, ref strerrmsg);
                    WaitCursorEnabled(false);
                    bret = (objbottomanchors != null);
                }
            }
            // A failure of either path is reported the same way, using whatever message the
            // failing GetTableExtractAnchors call left in strerrmsg.
            if (!bret)
            {
                ErrorAlert("Get Table Anchor Data", strerrmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches the anchor at tagidx from the remote document into a new Anchor object. It
        /// returns null when pages or the remote document are not loaded, or when Anchor.GetData
        /// fails; strerrmsg is cleared first, so it is empty unless one of those paths sets it.
        /// </summary>
        private Anchor GetAnchor(int tagidx, ref string strerrmsg)
        {
            Anchor capaanchor;
            capaanchor = null;

            strerrmsg = "";

            // Both m_pages and m_remotedocument must be present, even though only the remote
            // document is passed to GetData.
            if (m_pages == null || m_remotedocument == null)
            {
                strerrmsg = "Get remote tag anchor, remote docs not available";
                Console.WriteLine(strerrmsg);
                return null;
            }

            capaanchor = new Anchor();
            // On failure the message written by GetData stays in strerrmsg for the caller, and
            // only a fixed text goes to the console.
            if (!capaanchor.GetData(this.m_remotedocument, tagidx, ref strerrmsg))
            {
                Console.WriteLine("Get remote tag anchor, TryGetAnchors failed");
                return null;
            }
            return capaanchor;

        }

        /// <summary>
        /// Loads the document's primary data from the remote document, or returns null with
        /// strerrmsg set when no remote document is loaded or PrimaryData.GetData fails. The result
        /// is only returned; it is not stored on the form.
        /// </summary>
        private PrimaryData GetPrimaryData(ref string strerrmsg)
        {
            PrimaryData capprimary = null;

            strerrmsg = "";

            if (m_remotedocument == null)
            {
                strerrmsg = "Get remote primary data, remote docs not available";
                Console.WriteLine(strerrmsg);
                return null;
            }

            capprimary = new PrimaryData();
            if (!capprimary.GetData(this.m_remotedocument, ref strerrmsg))
            {
                Console.WriteLine("Get remote primary data, TryGetPrimaryData failed");
                return null;
            }
            return capprimary;
        }

        /// <summary>
        /// Loads secondary data in the same way as GetPrimaryData. It differs in that
        /// SecondaryData.GetData reports its message through an out parameter and a successful
        /// result is also stored in m_documentdata.
        /// </summary>
        private SecondaryData GetSecondaryData(ref string strerrmsg)
        {
            SecondaryData capsecondary = null;

            strerrmsg = "";

            if (m_remotedocument == null)
            {
                strerrmsg = "Get remote secondary data, remote docs not available";
                Console.WriteLine(strerrmsg);
                return null;
            }

            capsecondary = new SecondaryData();
            if (!capsecondary.GetData(m_remotedocument, out strerrmsg))
            {
                Console.WriteLine("Get remote secondary data, TryGetPrimaryData failed");
                return null;
            }
            // Only a successful load replaces m_documentdata.SecondaryData; after a failure the
            // previously stored value is left in place.
            m_documentdata.SecondaryData = capsecondary;
            return capsecondary;
        }

        /// <summary>
        /// Draws the primary data rectangle as an intercept annotation and, when tag zones are
        /// displayed, also as an extraction annotation over the same rectangle. Both use the
        /// "#~PRIMARY~#" name so they can be told apart from per-tag annotations.
        /// </summary>
        private void DrawPrimaryExtraction(PrimaryData objprimarydata)
        {
            Console.WriteLine("About to draw primary extraction regions");
            Color ncol;
            // A rectangle with all four values zero is treated as not configured and nothing is
            // drawn. If only one value is non-zero, the rectangle is still drawn.
            if (objprimarydata.Left != 0 || objprimarydata.Top != 0 ||
                objprimarydata.Width != 0 || objprimarydata.Height != 0)
            {
                {
                    ncol = PrimaryInterceptColor();
                    AddInterceptRegion("#~PRIMARY~#", "TAG_INTERCEPT",
                        objprimarydata.Left, objprimarydata.Top,
                        objprimarydata.Width, objprimarydata.Height, ncol, true);
                    // The intercept is added first with select set, then the extraction;
                    // AddInterceptRegion and AddExtractRegion both still return early when OCR is
                    // disabled.
                    if (m_displaytagzones)
                    {
                        AddExtractRegion("#~PRIMARY~#", "#~PRIMARY~#",
                            objprimarydata.Left, objprimarydata.Top,
                            objprimarydata.Width, objprimarydata.Height, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the four m_pictagmain fields from the primary data rectangle and repaints
        /// picImageSelect so its thumbnail uses them. The fields are zeroed first, so an
        /// unconfigured rectangle clears any earlier tag highlight instead of leaving it in place.
        /// </summary>
        private void MainThumbPrimaryExtraction(PrimaryData objprimarydata)
        {
            Console.WriteLine("About to update main thumbnail with tag data");
            m_pictagmainleft = 0;
            m_pictagmaintop = 0;
            m_pictagmainwidth = 0;
            m_pictagmainheight = 0;
            if (objprimarydata.Left != 0 || objprimarydata.Top != 0 ||
                objprimarydata.Width != 0 || objprimarydata.Height != 0)
            {
                m_pictagmainleft = objprimarydata.Left;
                m_pictagmaintop = objprimarydata.Top;
                m_pictagmainwidth = objprimarydata.Width;
                m_pictagmainheight = objprimarydata.Height;
            }
            picImageSelect.Refresh();
        }

        /// <summary>
        /// Same drawing rules as DrawPrimaryExtraction, applied to the secondary data rectangle
        /// under the "#~SECONDARY~#" name and coloured by SecondaryInterceptColor.
        /// </summary>
        private void DrawSecondaryExtraction(SecondaryData objsecondarydata)
        {
            Console.WriteLine("About to draw secondary extraction regions");
            Color ncol;
            if (objsecondarydata.Left != 0 || objsecondarydata.Top != 0 ||
                objsecondarydata.Width != 0 || objsecondarydata.Height != 0)
            {
                {
                    ncol = SecondaryInterceptColor();
                    AddInterceptRegion("#~SECONDARY~#", "TAG_INTERCEPT",
                        objsecondarydata.Left, objsecondarydata.Top,
                        objsecondarydata.Width, objsecondarydata.Height, ncol, true);
                    if (m_displaytagzones)
                    {
                        AddExtractRegion("#~SECONDARY~#", "#~SECONDARY~#",
                            objsecondarydata.Left, objsecondarydata.Top,
                            objsecondarydata.Width, objsecondarydata.Height, true);
                    }
                }
            }
        }

        /// <summary>
        /// Same thumbnail update as MainThumbPrimaryExtraction, taken from the secondary rectangle;
        /// it overwrites the same four m_pictagmain fields, so whichever of the two ran last
        /// decides the highlight.
        /// </summary>
        private void MainThumbSecondaryExtraction(SecondaryData objsecondarydata)
        {
            Console.WriteLine("About to update main thumbnail with tag data");
            m_pictagmainleft = 0;
            m_pictagmaintop = 0;
            m_pictagmainwidth = 0;
            m_pictagmainheight = 0;
            if (objsecondarydata.Left != 0 || objsecondarydata.Top != 0 ||
                objsecondarydata.Width != 0 || objsecondarydata.Height != 0)
            {
                m_pictagmainleft = objsecondarydata.Left;
                m_pictagmaintop = objsecondarydata.Top;
                m_pictagmainwidth = objsecondarydata.Width;
                m_pictagmainheight = objsecondarydata.Height;
            }
            picImageSelect.Refresh();
        }

        /// <summary>
        /// The document filter, line and tag variants of the pseudo bounding and pseudo caption
        /// draws differ only in which m_cfg… fields they read. All of them reuse the names
        /// "Pseudo1Bounding", "Pseudo1Intercept" and "Pseudo1Extract".
        /// </summary>
        private void DrawDocFilterPseudoBounding()
        {
            AddTagPseudoCaptionBoundingRegion("Pseudo1Bounding", "PSEUDO_BOUNDING",
                m_cfgdemboundingleft, m_cfgdemboundingtop,
                m_cfgdemboundingwidth, m_cfgdemboundingheight);
        }

        /// <summary>
        /// Adds the intercept before the extract. Both helpers may adjust the viewport when their
        /// rectangle is non-zero, and the extract call is the later of the two.
        /// </summary>
        private void DrawDocFilterPseudoCaption()
        {

            AddPseudoCaptionInterceptRegion("Pseudo1Intercept",
                m_cfgdemiceptleft, m_cfgdemicepttop, m_cfgdemiceptwidth, m_cfgdemiceptheight);

            AddPseudoCaptionExtractRegion("Pseudo1Extract", "PSEUDO_CAPTION_EXTRACT",
                m_cfgdemextractleft, m_cfgdemextracttop,
                m_cfgdemextractwidth, m_cfgdemextractheight);
        }

        /// <summary>
        /// Line-mode bounding rectangle, taken from the m_cfgline… bounding fields.
        /// </summary>
        private void DrawLinePseudoBounding()
        {
            AddTagPseudoCaptionBoundingRegion("Pseudo1Bounding", "PSEUDO_BOUNDING",
                m_cfglineboundingleft, m_cfglineboundingtop,
                m_cfglineboundingwidth, m_cfglineboundingheight);
        }

        /// <summary>
        /// Line-mode caption intercept and extract rectangles, taken from the m_cfgline… fields in
        /// the same order as the document filter variant.
        /// </summary>
        private void DrawLinePseudoCaption()
        {

            AddPseudoCaptionInterceptRegion("Pseudo1Intercept",
                m_cfglineiceptleft, m_cfglineicepttop, m_cfglineiceptwidth, m_cfglineiceptheight);

            AddPseudoCaptionExtractRegion("Pseudo1Extract", "PSEUDO_CAPTION_EXTRACT",
                m_cfglineextractleft, m_cfglineextracttop,
                m_cfglineextractwidth, m_cfglineextractheight);
        }

        /// <summary>
        /// Tag-mode bounding rectangle, taken from the m_cfgtag… bounding fields.
        /// </summary>
        private void DrawTagPseudoBounding()
        {
            AddTagPseudoCaptionBoundingRegion("Pseudo1Bounding", "PSEUDO_BOUNDING",
                m_cfgtagboundingleft, m_cfgtagboundingtop,
                m_cfgtagboundingwidth, m_cfgtagboundingheight);
        }

        /// <summary>
        /// Tag-mode caption intercept and extract rectangles, taken from the m_cfgtag… fields.
        /// </summary>
        private void DrawTagPseudoCaption()
        {

            AddPseudoCaptionInterceptRegion("Pseudo1Intercept",
                m_cfgtagiceptleft, m_cfgtagicepttop, m_cfgtagiceptwidth, m_cfgtagiceptheight);

            AddPseudoCaptionExtractRegion("Pseudo1Extract", "PSEUDO_CAPTION_EXTRACT",
                m_cfgtagextractleft, m_cfgtagextracttop,
                m_cfgtagextractwidth, m_cfgtagextractheight);
        }

        /// <summary>
        /// Returns true only when candidate extraction is enabled, a candidate list exists, it
        /// holds a group for this tag's name, and that group has at least one entry. Any missing
        /// piece gives false rather than an exception.
        /// </summary>
        private bool TagHasCandidate(TagData objtagdata)
        {
            if (!CandidateExtractionEnabled())
                return false;

            // Does tag have candidates?
            if (m_candidates == null)
                return false;
            DbCapCommon.CandidatesGroup canda = m_candidates.FindByRef(objtagdata.Name);
            if (canda == null)
                return false;
            if (canda.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Convenience overload for the currently selected tag. It returns false when GetTagData
        /// yields null, and its error message is discarded.
        /// </summary>
        private bool TagHasTemplateExtraction()
        {
            string strerrmsg = "";
            TagData objtagdata = GetTagData(ref strerrmsg);
            if (objtagdata == null)
                return false;
            return TagHasTemplateExtraction(objtagdata);
        }

        /// <summary>
        /// A tag has template extraction when its ExtractionData rectangle is not all zeros. For
        /// example, Left 0, Top 0, Width 120, Height 0 still counts as configured.
        /// </summary>
        private bool TagHasTemplateExtraction(TagData objtagdata)
        {
            // Extraction has been configured?
            if (objtagdata.ExtractionData.Left == 0 && objtagdata.ExtractionData.Top == 0 &&
                objtagdata.ExtractionData.Width == 0 && objtagdata.ExtractionData.Height == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Convenience overload for the currently selected tag, returning false when no tag data is
        /// available.
        /// </summary>
        private bool TagCandidateDerived()
        {
            string strerrmsg = "";
            TagData objtagdata = GetTagData(ref strerrmsg);
            if (objtagdata == null)
                return false;
            return TagCandidateDerived(objtagdata);
        }

        /// <summary>
        /// A tag's value counts as candidate-derived only if three checks pass in order: the
        /// DataLocation test, no template extraction, and at least one candidate.
        /// </summary>
        private bool TagCandidateDerived(TagData objtagdata)
        {
            // DataLocation must be -1 or greater, or exactly -10 or -11. For example, -5 fails
            // here, and the method returns false even if candidates exist.
            if (objtagdata.DataLocation >= -1 || objtagdata.DataLocation == -10 || objtagdata.DataLocation == -11)
            {
                if (!TagHasTemplateExtraction(objtagdata))
                {
                    if (TagHasCandidate(objtagdata))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Draws every zone for one tag in three stages: the configured extraction (with its
        /// intercept), a fallback first candidate when nothing is configured, and the tag's anchor.
        /// </summary>
        private void DrawTagExtraction(TagData objtagdata)
        {
            #region User Configurable Extraction
            bool has_extracted_data = false;
            Console.WriteLine("About to draw tag extraction regions");
            Color ncol;
            // When ExtractionData is all zeros, none of the branches below runs,
            // has_extracted_data stays false and the candidate fallback becomes eligible.
            if (objtagdata.ExtractionData.Left != 0 || objtagdata.ExtractionData.Top != 0 ||
                objtagdata.ExtractionData.Width != 0 || objtagdata.ExtractionData.Height != 0)
            {
                // When DataType is 500, only the extraction rectangle is drawn and the intercept
                // rectangle is ignored, even if it is set. The next branch does the same when no
                // intercept rectangle exists.
                if (objtagdata.DataType == 500)
                {
                    AddExtractRegion(objtagdata.Name, "TAG_EXTRACT",
                        objtagdata.ExtractionData.Left, objtagdata.ExtractionData.Top,
                        objtagdata.ExtractionData.Width, objtagdata.ExtractionData.Height, true);
                    has_extracted_data = true;
                }
                else if (objtagdata.Left == 0 && objtagdata.Top == 0 &&
                    objtagdata.Width == 0 && objtagdata.Height == 0) // No primary intercept bounding box
                {
                    AddExtractRegion(objtagdata.Name, "TAG_EXTRACT",
                        objtagdata.ExtractionData.Left, objtagdata.ExtractionData.Top,
                        objtagdata.ExtractionData.Width, objtagdata.ExtractionData.Height, true);
                    has_extracted_data = true;
                }
                else
                {
                    // With both rectangles present, the intercept is coloured from the tag's
                    // validation status. The extraction is shown only when tag zones are
                    // displayed, but in both cases the tag counts as having extracted data.
                    ncol = InterceptColor(objtagdata);
                    AddInterceptRegion(objtagdata.Name, "TAG_INTERCEPT",
                        objtagdata.Left, objtagdata.Top,
                        objtagdata.Width, objtagdata.Height, ncol, true);
                    if (m_displaytagzones)
                    {
                        AddExtractRegion(objtagdata.Name, "TAG_EXTRACT",
                            objtagdata.ExtractionData.Left, objtagdata.ExtractionData.Top,
                            objtagdata.ExtractionData.Width, objtagdata.ExtractionData.Height, true);
                    }
                    has_extracted_data = true;
                }
            }
            #endregion
            #region Default Candidate Extraction - Tag
            // has_extracted_data is true in every branch above, so candidates are drawn only when
            // ExtractionData is all zeros.
            if (CandidateExtractionEnabled() && !(has_extracted_data))
            {
                // If tag does not have user configured extraction
                // and candidate extraction is enabled
                // Then draw first candidate, if any is defined
                int i = 0;
                DbCapCommon.CandidatesGroup canda = m_candidates.FindByRef(objtagdata.Name);
                if (canda != null)
                {
                    // The first pass always has i equal to 0 and breaks, so only the first
                    // candidate in the group is drawn and i is never incremented. The annotation
                    // name is therefore always the tag name, a newline, then "0".
                    foreach (OCRText ocrtext in canda)
                    {
                        // Only draw the first candidate - assumption
                        // is that the first candidate is the most
                        // accurate
                        if (i == 0)
                        {
                            ncol = InterceptColor(objtagdata);
                            AddCandidateRegion(objtagdata.Name + "\n" + i, ocrtext.Left,
                                ocrtext.Top, ocrtext.Width, ocrtext.Height, ncol, true);
                            break;
                        }
                        i = i + 1;
                    }
                }
            }
            #endregion
            #region Anchor Position

            // The anchor is drawn only while anchors are displayed and its rectangle is not all
            // zeros, under the anchor's own name rather than the tag's.
            if (m_displayanchors)
            {
                if (objtagdata.Anchor.Left != 0 || objtagdata.Anchor.Top != 0 ||
                    objtagdata.Anchor.Width != 0 || objtagdata.Anchor.Height != 0)
                {
                    AddAnchorRegion(objtagdata.Anchor.Name, "ANCHOR_REF",
                        objtagdata.Anchor.Left, objtagdata.Anchor.Top,
                        objtagdata.Anchor.Width, objtagdata.Anchor.Height);
                }
            }
            #endregion
        }

        /// <summary>
        /// Reads ClassicMode from the current user's registry settings (default 0) on every call. A
        /// value of exactly 1 gives yellow; any other value gives OKColor.
        /// </summary>
        private Color PrimaryInterceptColor()
        {

            // In classic mode base color only on zone processing feedback
            long nclassicmode;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                return Color.Yellow;
            }

            return OKColor();
        }

        /// <summary>
        /// Same rule as PrimaryInterceptColor; it is kept as a separate method for the secondary
        /// zone.
        /// </summary>
        private Color SecondaryInterceptColor()
        {

            // In classic mode base color only on zone processing feedback
            long nclassicmode;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                return Color.Yellow;
            }

            return OKColor();
        }

        /// <summary>
        /// Picks an intercept colour from a LineData or TagData status. Any other object type makes
        /// the TagData cast throw InvalidCastException, even in classic mode, because the status is
        /// read before the mode is checked.
        /// </summary>
        private Color InterceptColor(object objtagdata)
        {

            Color ncol = new Color();
            // In classic mode base color only on zone processing feedback
            long nclassicmode;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings"
                , "ClassicMode", 0);
            int status = 0;
            if (objtagdata is LineData)
                status = ((LineData)objtagdata).Status;
            else
                status = ((TagData)objtagdata).Status;

            // Classic mode ignores the status and always gives yellow.
            if (nclassicmode == 1)
            {
                    ncol = Color.Yellow;
            }
            else
            {
                // Only the two validation status codes change the colour; every other status,
                // including unknown ones, falls back to OKColor.
                if (status == (int)StatusCode.VALIDATION_WARNING)
                {
                    ncol = WarningColor();
                }
                else if (status == (int)StatusCode.VALIDATION_ERROR)
                {
                    ncol = ErrorColor();
                }
                else
                {
                    ncol = OKColor();
                }
            }
            return ncol;
        }

        /// <summary>
        /// Returns the rotation of the side of the page at m_pageidx, or 0 when no pages are
        /// loaded. GetPageBySidePosition reports through backpage whether that index is a back
        /// side, which selects BackRotation over FrontRotation.
        /// </summary>
        private int CurrentPageRotation()
        {
            if (m_pages == null)
            {
                return 0;
            }

            int nret = 0;
            bool backpage = false;
            Page capagefile = m_pages.GetPageBySidePosition(m_pageidx, ref backpage);
            if (backpage)
            {
                nret = capagefile.BackRotation;
            }
            else
            {
                nret = capagefile.FrontRotation;
            }
            return nret;
        }

        /// <summary>
        /// Maps a rectangle from viewer coordinates into OCR coordinates for the given rotation,
        /// using the loaded image's width and height. For 90 and 270 degrees, width and height
        /// swap.
        /// </summary>
        private void ActualToOCRCoords(int nrot,
            ref int left, ref int top, ref int width, ref int height)
        {
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;

            int oleft = 0;
            int otop = 0;
            int owidth = 0;
            int oheight = 0;

            int maxwidth;
            int maxheight;
            maxheight = uctlImageDisplay.ImageHeight;
            maxwidth = uctlImageDisplay.ImageWidth;

            // With no image loaded, the method returns before assigning anything, so the ref
            // arguments keep their input values.
            if (maxheight == -1 || maxwidth == -1)
                return; // Image not loaded

            // Example at 270 degrees on a 1000×800 image: left 100, top 50, width 200, height 30
            // becomes left 50, top 1000-100-200 = 700, width 30, height 200.
            if (nrot == (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees270)
            {
                oleft = ttop;
                otop = maxwidth - tleft - twidth;
                owidth = theight;
                oheight = twidth;
            }
            else if (nrot == (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees180)
            {
                // The 180-degree mirror is its own inverse. With the same 1000×800 image, left 100
                // and top 50 with size 200×30 become left 700 and top 720.
                oleft = maxwidth - tleft - twidth;
                otop = maxheight - ttop - theight;
                owidth = twidth;
                oheight = theight;
            }
            else if (nrot == (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees090)
            {
                // Example at 90 degrees on a 1000×800 image: left 100, top 50, width 200, height
                // 30 becomes left 800-50-30 = 720, top 100, width 30, height 200. Any rotation
                // value not matched here passes through unchanged.
                oleft = maxheight - ttop - theight;
                otop = tleft;
                owidth = theight;
                oheight = twidth;
            }
            else
            {
                oleft = tleft;
                otop = ttop;
                owidth = twidth;
                oheight = theight;
            }
            left = oleft;
            top = otop;
            width = owidth;
            height = oheight;
        }

        /// <summary>
        /// Inverse of ActualToOCRCoords: it maps a stored OCR rectangle back to viewer coordinates
        /// for the given rotation. Every Add…Region helper runs it before building an annotation.
        /// </summary>
        private void OCRCoordsToActual(int nrot,
            ref int left, ref int top, ref int width, ref int height)
        {
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;

            int oleft = 0;
            int otop = 0;
            int owidth = 0;
            int oheight = 0;

            int maxwidth;
            int maxheight;
            maxheight = uctlImageDisplay.ImageHeight;
            maxwidth = uctlImageDisplay.ImageWidth;

            if (maxheight == -1 || maxwidth == -1)
                return; // Image not loaded

            if (nrot == (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees270)
            {
                // At 270 degrees, left 50, top 700, width 30, height 200 on a 1000×800 image gives
                // left 1000-700-200 = 100, top 50, width 200, height 30, which undoes the
                // ActualToOCRCoords example.
                oleft = maxwidth - ttop - theight;
                otop = tleft;
                owidth = theight;
                oheight = twidth;
            }
            else if (nrot == (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees180)
            {
                oleft = maxwidth - tleft - twidth;
                otop = maxheight - ttop - theight;
                owidth = twidth;
                oheight = theight;

            }
            else if (nrot == (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees090)
            {
                // At 90 degrees, left 720, top 100, width 30, height 200 gives left 100, top
                // 800-720-30 = 50, width 200, height 30, again restoring the original rectangle.
                oleft = ttop;
                otop = maxheight - tleft - twidth;
                owidth = theight;
                oheight = twidth;

            }
            else
            {
                oleft = tleft;
                otop = ttop;
                owidth = twidth;
                oheight = theight;
            }
            left = oleft;
            top = otop;
            width = owidth;
            height = oheight;
        }

        /// <summary>
        /// Adds the pseudo bounding rectangle as a selected, enabled annotation coloured by
        /// PseudoBoundingZoneColor. Unlike the other region helpers, it neither skips an all-zero
        /// rectangle nor adjusts the viewport.
        /// </summary>
        private void AddTagPseudoCaptionBoundingRegion(string name, string tag,
            int left, int top, int width, int height)
        {
            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);

            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = tag;

            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = true;
            objannot.Enabled = true;
            Color ncol = PseudoBoundingZoneColor();
            objannot.BackColor = ncol;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Adds the pseudo caption extraction rectangle as a selected, enabled annotation. The
        /// annotation is added even when the rectangle is all zeros.
        /// </summary>
        private void AddPseudoCaptionExtractRegion(string name, string tag,
            int left, int top, int width, int height)
        {
            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);

            // The viewport is adjusted only for a non-zero rectangle, tested after rotation. There
            // is no select flag here, so a non-zero rectangle always triggers the adjustment.
            if (tleft != 0 || ttop != 0 || twidth != 0 || theight != 0)
            {
                uctlImageDisplay.AdjustViewPort(tleft, ttop, twidth, theight);
            }

            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = tag;

            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = true;
            objannot.Enabled = true;
            Color ncol = PseudoCaptionExtractZoneColor();
            objannot.BackColor = ncol;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Same ClassicMode rule as PrimaryInterceptColor, used for pseudo caption intercepts.
        /// </summary>
        private Color PseudoInterceptColor()
        {
            Color ncol = new Color();
            // In classic mode base color only on zone processing feedback
            long nclassicmode;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                ncol = Color.Yellow;
            }
            else
            {
                ncol = OKColor();
            }
            return ncol;
        }

        /// <summary>
        /// In classic mode the colour is fixed to GreenYellow. Otherwise it comes from the
        /// ZonePseudoExtractColor registry name (default "Gray"), and Gray is used when DeriveColor
        /// cannot turn the stored name into a colour.
        /// </summary>
        private Color PseudoCaptionExtractZoneColor()
        {
            bool result;
            Color ncol = new Color();
            long nclassicmode;
            string colorname;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                ncol = Color.GreenYellow;
            }
            else
            {
                ncol = new Color();
                colorname = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ZonePseudoExtractColor", "Gray");
                result = DeriveColor(colorname, ref ncol);
                if (!result)
                    ncol = Color.Gray;
            }
            return ncol;
        }

        /// <summary>
        /// Same pattern as PseudoCaptionExtractZoneColor, using the ZonePseudoBoundingColor
        /// registry name, with cyan as the classic colour, the default name and the fallback.
        /// </summary>
        private Color PseudoBoundingZoneColor()
        {
            bool result;
            Color ncol = new Color();
            long nclassicmode;
            string colorname;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                ncol = Color.Cyan;
            }
            else
            {
                ncol = new Color();
                colorname = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ZonePseudoBoundingColor", "Cyan");
                result = DeriveColor(colorname, ref ncol);
                if (!result)
                    ncol = Color.Cyan;
            }
            return ncol;
        }



        /// <summary>
        /// Adds the pseudo caption intercept as an unselected, disabled annotation with the fixed
        /// tag "PSEUDO_CAPTION_INTERCEPT". An all-zero rectangle is skipped entirely.
        /// </summary>
        private void AddPseudoCaptionInterceptRegion(string name,
            int left, int top, int width, int height)
        {
            if (left == 0 && top == 0 && width == 0 && height == 0)
                return;

            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);


            if (tleft != 0 || ttop != 0 || twidth != 0 || theight != 0)
            {
                uctlImageDisplay.AdjustViewPort(tleft, ttop, twidth, theight);
            }
            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = "PSEUDO_CAPTION_INTERCEPT";

            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = false;
            objannot.Enabled = false;
            Color ncol = PseudoInterceptColor();
            objannot.BackColor = ncol;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Adds an intercept annotation with the caller's colour at alpha 150. It does nothing when
        /// OCR is disabled or the rectangle is all zeros, and the viewport is adjusted only when
        /// select is true.
        /// </summary>
        private void AddInterceptRegion(string name, string tag,
            int left, int top, int width, int height, Color color,
            bool select)
        {
            if (!m_ocrenabled)
                return;

            if (left == 0 && top == 0 && width == 0 && height == 0)
                return;

            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);

            if (select)
            {
                if (tleft != 0 || ttop != 0 || twidth != 0 || theight != 0)
                {
                    uctlImageDisplay.AdjustViewPort(tleft, ttop, twidth, theight);
                }
            }
            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = tag;

            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = false;
            objannot.Enabled = false;
            objannot.BackColor = color;
            // Only intercept annotations set BackAlpha; the other helpers leave it at the
            // Annotation default.
            objannot.BackAlpha = 150;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Anchor colour: orange in classic mode; otherwise the AnchorColor registry name (default
        /// "Cyan"), with cyan as the fallback when DeriveColor fails.
        /// </summary>
        private Color AnchorColor()
        {
            bool result;
            Color ncol = new Color();
            long nclassicmode;
            string colorname;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                ncol = Color.Orange;
            }
            else
            {
                ncol = new Color();
                colorname = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "AnchorColor", "Cyan");
                result = DeriveColor(colorname, ref ncol);
                if (!result)
                    ncol = Color.Cyan;
            }
            return ncol;
        }

        /// <summary>
        /// Adds an anchor annotation that is unselected and disabled and never moves the viewport.
        /// An all-zero rectangle is skipped.
        /// </summary>
        private void AddAnchorRegion(string name, string tag,
            int left, int top, int width, int height)
        {
            if (left == 0 && top == 0 && width == 0 && height == 0)
                return;

            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);

            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = tag;
            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = false;
            objannot.Enabled = false;
            Color ncol = AnchorColor();
            objannot.BackColor = ncol;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Adds a candidate annotation tagged "CANDIDATE" in the given colour. Unlike intercept and
        /// extract regions, it is not gated on m_ocrenabled and does not skip an all-zero
        /// rectangle.
        /// </summary>
        private void AddCandidateRegion(string name, int left, int top,
                    int width, int height, Color ncol,
                    bool select)
        {

            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);

            if (select)
            {
                if (tleft != 0 || ttop != 0 || twidth != 0 || theight != 0)
                {
                    uctlImageDisplay.AdjustViewPort(tleft, ttop, twidth, theight);
                }
            }
            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = "CANDIDATE";

            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = false;
            objannot.Enabled = false;
            objannot.BackColor = ncol;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Extraction zone colour: GreenYellow in classic mode; otherwise the ZoneExtractColor
        /// registry name (default "Gray"), with gray as the fallback when DeriveColor fails.
        /// </summary>
        private Color ZoneExtractionColor()
        {
            bool result;
            Color ncol = new Color();
            long nclassicmode;
            string colorname;
            nclassicmode = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ClassicMode", 0);
            if (nclassicmode == 1)
            {
                ncol = Color.GreenYellow;
            }
            else
            {
                ncol = new Color();
                colorname = QuaneRo.RegEdit.GetSetting(
                @"HKEY_CURRENT_USER\Software\Version One" +
                @"\DbCapture\Settings",
                "ZoneExtractColor", "Gray");
                result = DeriveColor(colorname, ref ncol);
                if (!result)
                    ncol = Color.Gray;
            }
            return ncol;
        }

        /// <summary>
        /// Adds an extraction annotation when OCR is enabled. The annotation is marked selected and
        /// enabled, in contrast to the intercept annotations.
        /// </summary>
        private void AddExtractRegion(string name, string tag,
            int left, int top, int width, int height, bool select)
        {
            if (!m_ocrenabled)
                return;

            int nrot = CurrentPageRotation();
            int tleft = left;
            int ttop = top;
            int twidth = width;
            int theight = height;
            OCRCoordsToActual(nrot, ref tleft, ref ttop, ref twidth, ref theight);

            if (select)
            {
                // The viewport moves only for a non-zero rectangle when select is true; an
                // all-zero rectangle is still added as an annotation.
                if (tleft != 0 || ttop != 0 || twidth != 0 || theight != 0)
                {
                    uctlImageDisplay.AdjustViewPort(tleft, ttop, twidth, theight);
                }
            }
            DbImageViewer.Annotation objannot = new DbImageViewer.Annotation();
            objannot.Type = 5;
            objannot.Name = name;
            objannot.Tag = tag;

            objannot.Left = tleft;
            objannot.Top = ttop;
            objannot.Width = twidth;
            objannot.Height = theight;
            objannot.Selected = true;
            objannot.Enabled = true;
            Color ncol = ZoneExtractionColor();
            objannot.BackColor = ncol;
            uctlImageDisplay.Annotations.Add(objannot);
        }

        /// <summary>
        /// Toggles the tag zone display. Checked is flipped here in code, and m_displaytagzones is
        /// set before SetViewerDisplayTagZoneControls and DisplayConfigure run, so both see the new
        /// value.
        /// </summary>
        private void tbbtnDisplayZones_Click(object sender, EventArgs e)
        {
            tbbtnDisplayZones.Checked = !tbbtnDisplayZones.Checked;
            m_displaytagzones = tbbtnDisplayZones.Checked;
            SetViewerDisplayTagZoneControls();
            DisplayConfigure(true);
        }


        #region User Zone Events
        /// <summary>
        /// Called when the user draws a new zone. The drawn annotation is copied before the
        /// viewer's annotation list is cleared, so its coordinates remain readable after Clear, and
        /// the rectangle is then recorded for the current page.
        /// </summary>
        private void uctlImageDisplay_AnnotationCreated(Annotation annot, int annotidx)
        {
            Annotation objnewannot = uctlImageDisplay.Annotations[annotidx].Copy();
            uctlImageDisplay.Annotations.Clear();
            RecordZone(m_pageidx, objnewannot.Left, objnewannot.Top,
                objnewannot.Width, objnewannot.Height);
        }

        /// <summary>
        /// Routes a drawn or edited rectangle to one record routine. Document filter mode is
        /// checked first, then the line grid being the last clicked grid, then the tag operation
        /// mode, so an earlier match hides the later ones.
        /// </summary>
        private void RecordZone(int pageidx, int left, int top,
            int width, int height)
        {
            // In document filter mode, only the pseudo caption and pseudo bounding operations
            // record anything, and any other filter operation ignores the rectangle. The filter
            // mark is updated only when m_cfgdemnew is false.
            if (m_documentfiltermode)
            {
                if (m_operationfiltermode == OperationModeEnum.PSEUDO_CAPTION)
                {
                    RecordDocFilterPseudoCaption(pageidx,
                        left, top, width, height);
                    // Update anchors only if update is enabled
                    if (!m_cfgdemnew) // Do not update if we are configuring a new tag
                    {
                        // Update anchors
                        UpdateDocumentFilterMark();
                        return;
                    }
                }
                else if (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING)
                {
                    RecordDocFilterPseudoBounding(pageidx,
                        left, top, width, height);
                    // Update anchors if user defined anchors not present
                    if (!m_cfgdemnew) // Do not update if we are configuring a new tag
                    {
                        // Update anchors
                        UpdateDocumentFilterMark();
                        return;
                    }
                }
                return;
            }
            else if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
            {
                // Table region and both column modes record the rectangle and then call
                // DisplayConfigure(true). The two column modes share one record routine.
                if (m_operationlinemode == OperationModeEnum.TABLE_EXTRACT_REGION)
                {
                    RecordTableExtractionBoundary(left, top, width, height);
                    DisplayConfigure(true);
                    return;
                }
                else if (m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ALL)
                {
                    RecordTableExtractionColumnBoundary(left, top, width, height);
                    DisplayConfigure(true);
                    return;
                }
                else if (m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ACTIVE)
                {
                    RecordTableExtractionColumnBoundary(left, top, width, height);
                    DisplayConfigure(true);
                    return;
                }
                else if (m_operationlinemode == OperationModeEnum.MOUSE_MODE)
                {
                    // In line mouse mode the rectangle is ignored.
                    return;
                }
                else if (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION)
                {
                    RecordLinePseudoCaption(pageidx,
                        left, top, width, height);
                    // Update anchors only if update is enabled
                    if (!m_cfglinenew) // Do not update if we are configuring a new tag
                    {
                        // Update anchors
                        UpdateLinePseudoAnchor();
                        return;
                    }
                }
                else if (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING)
                {
                    RecordLinePseudoBounding(pageidx,
                        left, top, width, height);
                    // Update anchors if user defined anchors not present
                    if (!m_cfglinenew) // Do not update if we are configuring a new tag
                    {
                        // Update anchors
                        UpdateLinePseudoAnchor();
                        return;
                    }
                }
                return;
            }

            // In tag mode, pseudo caption and pseudo bounding record into the tag's pseudo
            // settings and update the tag anchor unless m_cfgtagnew is set. Every other operation
            // mode records an extraction.
            if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION)
            {
                RecordTagPseudoCaption(pageidx,
                    left, top, width, height);
                // Update anchors only if update is enabled
                if (!m_cfgtagnew) // Do not update if we are configuring a new tag
                {
                    // Update anchors
                    UpdateTagPseudoAnchor();
                    return;
                }
            }
            else if (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING)
            {
                RecordTagPseudoBounding(pageidx,
                    left, top, width, height);
                // Update anchors if user defined anchors not present
                if (!m_cfgtagnew) // Do not update if we are configuring a new tag
                {
                    // Update anchors
                    UpdateTagPseudoAnchor();
                    return;
                }
            }
            else
            {
                RecordExtraction(pageidx, left, top, width, height);
            }
        }

        /// <summary>
        /// Called when the user edits an existing zone. Unlike AnnotationCreated, the annotation is
        /// read in place without copying, and the list is not cleared before RecordZone runs.
        /// </summary>
        private void uctlImageDisplay_AnnotationEdited(Annotation annot, int annotidx)
        {
            Console.WriteLine("######## uctlImageDisplay_AnnotationEdited EVENT started");
            Annotation objnewannot = uctlImageDisplay.Annotations[annotidx];
            RecordZone(m_pageidx, objnewannot.Left, objnewannot.Top,
                objnewannot.Width, objnewannot.Height);
            Console.WriteLine("######## uctlImageDisplay_AnnotationEdited EVENT ended");
        }

        /// <summary>
        /// Sends a primary extraction rectangle to the server, reloads document data, writes the
        /// extracted text into the primary row of the tags grid, and refreshes the tag views.
        /// TryUpdateDataFromGrids runs first, ahead of the remote call.
        /// </summary>
        private void RecordPrimaryExtraction(int datalocation,
            int left, int top, int width, int height)
        {
            string strerrmsg = "";
            string strextval = "";

            TryUpdateDataFromGrids();

            if (!DbCapCommon.ClientIf.TryExtractPrimaryData(m_remotedocument, datalocation,
                left, top, width, height, ref strextval, ref strerrmsg))
            {
                // A failed extraction that returns an empty message exits without any alert or
                // image refresh.
                if (strerrmsg != "")
                {
                    ErrorAlert("Configure Primary Extract", strerrmsg);
                    uctlImageDisplay.RefreshImage();
                }
                return;
            }

            // If reloading document data fails, an alert is shown but execution continues. The
            // grid cell at m_primaryrowidx is still set to the extracted value, and the grids are
            // still refreshed.
            if (!GetDocumentDataEx(ref strerrmsg))
            {
                ErrorAlert("Configure Primary Extract", strerrmsg);
                uctlImageDisplay.RefreshImage();
            }

            // Update the grid cell
            this.ultraGridTags.Rows[m_primaryrowidx].Cells[CellValueIndex()].Value = strextval;

            // Update Document Variables Grid
            RemToCliTagsUltra(true);
            RefreshTagGridThumbnails();
        }

        /// <summary>
        /// Secondary counterpart of RecordPrimaryExtraction. It writes the value into the row at
        /// m_secondaryrowidx and refreshes only the thumbnails, without the RemToCliTagsUltra call
        /// made on the primary path.
        /// </summary>
        private void RecordSecondaryExtraction(int datalocation,
            int left, int top, int width, int height)
        {
            string strerrmsg = "";
            string strextval = "";
            TryUpdateDataFromGrids();
            // Transmitting Data To Server
            if (!DbCapCommon.ClientIf.TryExtractSecondaryData(m_remotedocument, datalocation,
                left, top, width, height, ref strextval, ref strerrmsg))
            {
                // As on the primary path, an empty message makes a failed extraction return
                // silently.
                if (strerrmsg != "")
                {
                    ErrorAlert("Configure Secondary Extract", strerrmsg);
                    uctlImageDisplay.RefreshImage();
                }
                return;
            }

            // Updating Client Document
            if (!GetDocumentDataEx(ref strerrmsg))
            {
                // A failed reload is reported, but the grid cell is still updated afterwards with
                // the value returned by the extraction call.
                ErrorAlert("Configure Secondary Extract", strerrmsg);
                uctlImageDisplay.RefreshImage();
            }

            // Update the grid cell
            this.ultraGridTags.Rows[m_secondaryrowidx].Cells[CellValueIndex()].Value = strextval;

            // Updating User Interface
            RefreshTagGridThumbnails();
        }
        #endregion

    }
}
