/*
 * Opens a server document into the main form and keeps page images, line grids and print or mail
 * output in step with it. OpenDocument asks the remote client to open the document and then
 * synchronises proxy objects. It binds and shows the first page, loads profile data and document
 * data, rebuilds the grids and finally sets every control group for an open document. Page images
 * are found through ResolveImage: it tries a local file, downloads the image when needed and
 * records the downloaded path on the page. PrintAll, MailAll and DisplayCurrentPage all go through
 * ResolveImage, and PurgeLocalImages later deletes those recorded files. Line-level helpers build
 * the line grid columns from m_lineheaders, restore and save column widths in the registry, and
 * fill the line entry row from parallel per-cell arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.IO;

using COA.Globalization;

using QuaneRo;
using V1DocumentList;
using DbCapCommon;
using DbCapRemote;
using DbLoginLib;
using TemplateManager;

#region Using directives

using DbCapClient;
using System.Resources;


using SkinSoft.VisualStyler;

#endregion

namespace DbCapClient
{
    public partial class Form1 : DbCapClient.BaseForm, Infragistics.Win.IUIElementDrawFilter
    {
        #region Services

        #region Service callers

        #region DbCapture

        /// <summary>
        /// Returns false on the first failed step. Failures after BindPages call CloseDocument so
        /// that no half-loaded document stays open. The window caption and status are reset before
        /// any check, so a failed open still leaves the form showing no document.
        /// </summary>
        private bool OpenDocument(string docid)
        {
            string strwarningmsg = "";
            string strerrmsg = "";

            List<string[]> pagedata = new List<string[]>();
            string[] arrprofiledata = null;

            // Cleared for each document so that the rotation warning can be shown again for the
            // new one.
            m_rotatewarned = false;

            SetWindowsCaption();
            UpdateDocumentStatusControl(MessageFactory.GetString("MainStatus_DocUnavailable", "Document unavailable"));

            // A server connection is required for everything below, so the method stops before
            // touching any state.
            if (m_remoteclient == null)
            {
                ErrorAlert(MessageFactory.GetString("OpenPrompt_Title", "Open Document"), MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
                return false;
            }

            int intdocid = 0;

            if (!int.TryParse(docid, out intdocid))
            {
                ErrorAlert(MessageFactory.GetString("OpenPrompt_Title", "Open Document"), "Invalid docid");
                return false;
            }

            string profilename = "";

            UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_OpeningDoc", "Opening document {0}"), intdocid));

            // Servers from version 107 on also return the primary states that were ratified. These
            // let LockedOutMessage explain why the document could not be opened. Older servers
            // only return an error string.
            if (m_serverversion >= 107)
            {
                Array arrprimarystatesratified = null;

                WaitCursorEnabled(true);
                if (!ClientIf.TryOpenDocumentEx(m_remoteclient, intdocid, ref profilename, ref pagedata, ref arrprofiledata, m_csvstatesallowed, ref arrprimarystatesratified, ref strwarningmsg, ref strerrmsg))
                {
                    WaitCursorEnabled(false);
                    ErrorAlert(MessageFactory.GetString("OpenPrompt_Title", "Open Document"), LockedOutMessage(intdocid, (string[])arrprimarystatesratified, strerrmsg));
                    return false;
                }

                WaitCursorEnabled(false);
            }
            else
            {
                WaitCursorEnabled(true);
                if (!ClientIf.TryOpenDocument(m_remoteclient, intdocid, ref profilename, ref pagedata, ref arrprofiledata, m_csvstatesallowed, ref strwarningmsg, ref strerrmsg))
                {
                    WaitCursorEnabled(false);
                    ErrorAlert(MessageFactory.GetString("OpenPrompt_Title", "Open Document"), strerrmsg);
                    return false;
                }

                WaitCursorEnabled(false);
            }

            // Remote proxy objects are synchronised only after the server has accepted the open
            // and before m_docid is set. If that step fails, the previous document id is left as
            // it was.
            UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_CreatingRemoteObjects", "Creating remote objects for {0}"), intdocid));
            if (!SynchroniseProxyObjects())
            {
                return false;
            }

            m_docid = intdocid.ToString();
            Globals.LogClientDebugMessage(string.Format("About to load document {0}", m_docid));

            m_profilename = profilename;

            SizeTagColumsUltra();

            // Stores the profile of the last opened document in the user's settings key.
            RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "profile", m_profilename);

            // Page positions are 1-based. The first page is selected before binding so that
            // DisplayCurrentPage shows it.
            m_pageidx = 1;
            if (!BindPages(pagedata, ref strerrmsg))
            {
                CloseDocument();
                return false;
            }

            SetWindowsCaption();

            if (!DisplayCurrentPage(false))
            {
                CloseDocument();
                return false;
            }

            Globals.LogClientDebugMessage("About to load image viewer");

            ViewerSetEnvironmentForNewDoc();

            Globals.LogClientDebugMessage("Image loaded successfully");

            // The profile object is reused across documents and only created on the first open.
            // SetData is given the server version so it can read the raw profile array in the
            // matching layout.
            if (m_profiledata == null)
            {
                m_profiledata = new ProfileData();
            }
            m_profiledata.SetData(m_serverversion, arrprofiledata);

            // A profile could add extra DBC states or a configured table could override those states
            m_dbcstatesallowed.AddStates(m_profiledata.DbcStates, m_csvstatesallowed);
            // State keys and the states menu are rebuilt after the merge above, so that they
            // include any states the profile added.
            LoadDbcStateKeys();
            SetDbcStatesMenu(false);

            UpdateMainStatusControl(string.Format(MessageFactory.GetString("MainStatus_RetrievingRemoteData", "Retrieving remote data for {0}"), intdocid));

            if (!GetDocumentDataEx(ref strerrmsg))
            {
                ErrorAlert(MessageFactory.GetString("OpenPrompt_Title", "Open Document"), strerrmsg);
                CloseDocument();
                return false;
            }

            PrimaryData objprimarydata = null;
            SecondaryData objsecondarydata = null;

            objprimarydata = m_documentdata.PrimaryData;
            objsecondarydata = m_documentdata.SecondaryData;

            // Candidates are only fetched when extraction is enabled. They are fetched after
            // document data is loaded because they relate to that data.
            if (CandidateExtractionEnabled())
            {
                GetCandidates();
            }

            // Each feature needs both a licence and a profile flag equal to exactly 1. For
            // example, a licensed client with profile OCREnabled 0 runs with OCR off. These flags
            // are set here before the grids are rebuilt and before SelectInitialCell reads
            // m_ocrenabled.
            m_ocrenabled = m_ocrlicensed && m_profiledata.OCREnabled == 1;
            m_linelevelenabled = m_linelevellicensed && m_profiledata.LineLevelEnabled == 1;

            // The menu's show-hidden check decides whether hidden columns appear in the rebuilt
            // grids.
            if (!RebuildGrids(mnuShowHidden.Checked, ref strerrmsg))
            {
                ErrorAlert(MessageFactory.GetString("OpenPrompt_Title", "Open Document"), strerrmsg);
                CloseDocument();
                return false;
            }

            RefreshUltraGridTagsForLanguageChange();

            LineLevelEnabledInTemplate();

            // Per-document UI modes go back to their defaults, so nothing carries over from the
            // previously open document.
            m_operationmode = OperationModeEnum.DEFAULT;
            m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;

            m_documentfiltermode = false;
            m_bviewallcolumns = false;

            SetLineLevelModeOnDocumentOpen();

           
            
            MainMenuControlsVisible();
            MainToolbarControlsVisible();
            LineToolbarControlsVisible(true);

            LineLevelMainControlsVisible();

            AnchorConfigurationControlsVisible(true);
            TagZoningRCMenuControlVisible(true);
            DocumentEditingControlsVisible(true);

            SetLineLevelSplitter();

            DocumentActionToolbarControlsVisible();
            DocumentActionButtonsVisible(true);

            SetOnHoldReinstateChoiceControls();
            SetDocumentActionToolbar(mnuShowDocumentActionToolbar.Checked);

            // The stored integer is cast straight to the enum. It defaults to 0 when no setting
            // exists.
            SelectionModeEnum selmode = (SelectionModeEnum)RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "SelectionMode", 0);
            SetImageSelectionMode(selmode);
            SetLineLevelExractionRegionsControls(true);

            SetPageNavigationControls(true);
            SetImageViewingControls(true);
            SetDocumentProcessingControls(true);
            SetViewerOperationControls(true);

            SetDotMatrixControlValue();
            SetReprocessImageControlValue();

            SetAttachmentControl(true);

            SetViewerSelectModeControls();
            SetViewerDisplayTagZoneControls();

            ViewerSetSelectMode();

            SetSecondaryConfigureControls(objsecondarydata, true);
            SetDisplayAnchorsControls(true);
            SetDeleteExtractionControls(true);
            SetTableExtractionPropsControls(true);
            SetUserDataControls(true);
            SetDataFormatControls(true);

            SetExecuteExtractionControl(true);

            SetLineHeaderDataFormatControls(true);

            SetManualTemplateControls(true);

            SetDocumentFilteringControls(true);
            SetExtractionProcessingControls(true);
            SetExtractTagsControls(true);

            SetExtractLineDataControls(true);

            SetPropertiesControls(true);

            SetPrintingControls(true);

            SetLineDataViewButtonEnabled(true);

            tbbtnLineLevel.Checked = m_linelevelvisible;

            // Runs after all grids and controls are ready, because it moves the focus to a grid
            // cell.
            SelectInitialCell(objprimarydata);

            // A fixed add-row is used only when all three hold: the server version is at least
            // 106, the setting is "1" or "true" in any case, and the access level allows adding
            // line data. Every other combination turns adding rows off.
            string uselineleveladdrow = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "UseLineLevelFixedAddRow", "0");
            if (m_serverversion >= 106)
            {
                if (uselineleveladdrow == "1" || uselineleveladdrow.ToUpper() == "TRUE")
                {
                    if(!AddLineDataAllowedInAccessLevel())
                    {
                        ultraGridLineData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
                    }
                    else
                    {
                        ultraGridLineData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnBottom;
                    }
                }
                else
                {
                    ultraGridLineData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
                }
            }
            else
            {
                ultraGridLineData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            }

            // The server's warning is shown only after the document is fully loaded. It is
            // informational and does not stop the open.
            if (strwarningmsg != "")
            {
                MessageBox.Show(strwarningmsg, MessageFactory.GetString("DocOpen_RejectDialog_Title", "DbCapture Client"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            AnchorControlsSetState(false);

            // -1 means no line grid cell is selected for the new document.
            m_selectedlinecolindex = -1;
            m_selectedlinerowindex = -1;

            DisplayDocumentStatusData();

            // Called last, once the line grid has its columns and rows.
            InsertDummyLineRowIfNeeded();

            return true;
        }

        /// <summary>
        /// Picks the first cell to focus. Only when OCR is on, the primary field status is not
        /// APPEARS_OKAY and the primary is not configured does it select the primary row. Every
        /// other case moves to the next tag cell.
        /// </summary>
        private void SelectInitialCell(PrimaryData objprimarydata)
        {
            if (!m_ocrenabled)
            {
                SelectNextTagCell(true);
                return;
            }

            if (m_documentdata.PrimaryFieldStatus == (int)StatusCode.APPEARS_OKAY)
            {
                SelectNextTagCell(true);
                return;
            }

            if (!PrimaryConfigured())
            {
                // Focuses the primary row so the user can set up the primary first.
                SelectTagCell(m_primaryrowidx, false, false);
                return;
            }

            SelectNextTagCell(true);
        }

        #region Viewer

        /// <summary>
        /// After a rotation the viewer is given the same fit setup as a newly opened document.
        /// </summary>
        private void ViewerPostRotate()
        {
            ViewerSetEnvironmentForNewDoc();
        }

        /// <summary>
        /// Only the exact value "FitPage" selects page fit. Any other value, including the default
        /// "FitWidth", falls through to fit-to-width. For page fit, the flag is set before the
        /// refresh. For width fit, the image is refreshed first and then fitted to the width. The
        /// chosen mode is recorded in m_fitMode.
        /// </summary>
        private void ViewerSetEnvironmentForNewDoc()
        {
            string strfit = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "ImageDisplayMode", "FitWidth");

            switch (strfit)
            {
                case "FitPage":
                    uctlImageDisplay.FitPage = true;
                    uctlImageDisplay.RefreshImage();
                    m_fitMode = FitMode.FIT_PAGE;
                    break;

                default:
                    uctlImageDisplay.RefreshImage();
                    uctlImageDisplay.FitToWidth();
                    m_fitMode = FitMode.FIT_WIDTH;
                    break;
            }
        }

        /// <summary>
        /// Redraws the viewer's current image. DisplayCurrentPage calls it when asked to refresh.
        /// </summary>
        private void RefreshImageOutOfBoundsReassert()
        {
            uctlImageDisplay.RefreshImage();
        }

        #endregion Viewer

        #region FileTransfer

        /// <summary>
        /// Reads a machine-wide server setting. Only the value "0" disallows downloads. A missing
        /// setting defaults to "1", which allows them.
        /// </summary>
        private bool DownloadAllowed()
        {
            string strsetting;
            strsetting = RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture Server\\Default", "UseWCF", "1");
            if (strsetting == "0")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the local image files recorded on each page side, including those ResolveImage
        /// downloaded. Does nothing when no page list exists.
        /// </summary>
        private void PurgeLocalImages()
        {
            string strtemppath = "";

            if (m_pages == null)
            {
                return;
            }

            // strtemppath ends up holding the last file name deleted. Its folder is then used as
            // the temporary folder to remove.
            foreach (Page pg in m_pages.Pages)
            {
                if (!string.IsNullOrEmpty(pg.FrontFileName))
                {
                    FileHandler.DeleteFile(pg.FrontFileName);
                    strtemppath = pg.FrontFileName;
                }

                if (!string.IsNullOrEmpty(pg.BackFileName))
                {
                    FileHandler.DeleteFile(pg.BackFileName);
                    strtemppath = pg.BackFileName;
                }
            }

            if (!string.IsNullOrEmpty(strtemppath))
            {
                // A position of 0 or less means there is no folder part, so no directory delete is
                // attempted.
                int pos = strtemppath.LastIndexOf("\\");
                if (pos > 0)
                {
                    string tmpdir = strtemppath.Substring(0, pos);
                    try
                    {
                        // Directory.Delete without recursion fails if the folder still holds files
                        // or is in use. Any such failure is ignored.
                        Directory.Delete(tmpdir);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion FileTransfer

        #endregion DbCapture

        #endregion Service callers

        #region DbPrint

        /// <summary>
        /// Prints every page side of the document after the user confirms the print dialog. Each
        /// side is resolved to a local file first.
        /// </summary>
        private void PrintAll()
        {
            int nlastborder = 0;
            int npg = 0;

            string filename = "";
            int rotation = (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees000;

            if (new PrintDialog() { Document = m_printhandler } .ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Clears references left from an earlier print before new ones are added.
            m_printhandler.PrintRefs.Clear();

            // The highest side position is taken from the last page: its back position if it has a
            // back side, otherwise its front position. For example, if the last page's back side
            // is at position 6, sides 1 to 6 are printed. An empty page list would make this index
            // fail.
            Page lastpg = m_pages.Pages[m_pages.Pages.Count - 1];
            if (lastpg.BackName == null || lastpg.BackName == "")
            {
                nlastborder = lastpg.FrontPosition;
            }
            else
            {
                nlastborder = lastpg.BackPosition;
            }

            npg = 1;
            while(npg <= nlastborder)
            {
                // A single side that cannot be resolved cancels the whole print without printing
                // the rest.
                if (!ResolveImage(npg, ref filename, ref rotation))
                {
                    return;
                }

                m_printhandler.PrintRefs.Add(filename);

                npg++;
            }

            if (m_printhandler.PrintRefs.Count == 0)
            {
                ErrorAlert("Print", "Failed to download any images for printing");
                return;
            }

            try
            {
                // Exceptions from printing are reported in an alert instead of being raised.
                m_printhandler.Print();
            }
            catch (Exception ex)
            {
                ErrorAlert("Print Document", ex.ToString());
            }
        }

        #endregion DbPrint

        #region V1app

        /// <summary>
        /// Resolves every page side the same way as PrintAll. It then passes the file names as one
        /// newline-separated list to MailSend, together with the file count.
        /// </summary>
        private void MailAll()
        {
            int nlastborder = 0;
            int npg = 0;

            string filename = "";
            int rotation = (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees000;

            string filelist = "";
            int numfiles = 0;

            Page lastpg = m_pages.Pages[m_pages.Pages.Count - 1];
            if (lastpg.BackName == null || lastpg.BackName == "")
            {
                nlastborder = lastpg.FrontPosition;
            }
            else
            {
                nlastborder = lastpg.BackPosition;
            }

            npg = 1;
            while (npg <= nlastborder)
            {
                // If any side fails to resolve, no mail is sent.
                if (!ResolveImage(npg, ref filename, ref rotation))
                {
                    return;
                }

                if (string.IsNullOrEmpty(filelist))
                {
                    filelist = filename + Environment.NewLine;
                }
                else
                {
                    filelist += filename + Environment.NewLine;
                }

                numfiles++;

                npg++;
            }

            if (numfiles < 1)
            {
                ErrorAlert("Mail", "Failed to download any images for mailing");
                return;
            }

            try
            {
                // Only return codes 0 and 1 count as success. Any other value is shown to the
                // user.
                int nret = MailSend(APPLICATION_NAME, "", "", "", filelist, numfiles);
                if (nret < 0 || nret > 1)
                {
                    ErrorAlert("Mail Document", "Failed to send mail:" + nret);
                }
            }
            catch (Exception ex)
            {
                ErrorAlert("Mail Document", ex.ToString());
            }
        }

        #endregion V1app

        #endregion Services

        #region Action helpers

        #region Document

        /// <summary>
        /// Maps a 1-based side position to a page and side, then returns that side's local file
        /// path and rotation. A file is searched for in this order: the path already recorded on
        /// the page, then the document folder plus the side's name, and last a download from the
        /// server. A machine setting ForceDownload of "1" skips the local search. Returns false
        /// only when there is no page list, no transfer channel, no temp folder, or a failed
        /// download.
        /// </summary>
        private bool ResolveImage(int pageidx, ref string filename, ref int nrot)
        {
            bool backpage = false;

            string folderpath = "";
            string filepath = "";
            string filename_only = "";

            bool bdownload = false;

            string strerr = "";

            if (m_pages == null)
            {
                ErrorAlert("Open Image", "Document list has not been initialised");
                return false;
            }

            // GetPageBySidePosition sets backpage to tell whether the position falls on the front
            // or the back of the returned page.
            Page pg = m_pages.GetPageBySidePosition(pageidx, ref backpage);
            if (backpage)
            {
                filename_only = pg.BackName;
                folderpath = m_pages.Folder + pg.BackName;
                filepath = pg.BackFileName;
                nrot = pg.BackRotation;
            }
            else
            {
                filename_only = pg.FrontName;
                folderpath = m_pages.Folder + pg.FrontName;
                filepath = pg.FrontFileName;
                nrot = pg.FrontRotation;
            }

            if (folderpath == null)
            {
                folderpath = "";
            }

            if (filepath == null)
            {
                filepath = "";
            }

            string strforcedownload = RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture\\Settings", "ForceDownload", "0");
            if (strforcedownload == "1")
            {
                bdownload = true;
            }

            if (!bdownload)
            {
                // The recorded path is tried first. If it is missing, the folder path is tried. If
                // that is missing too, the image is downloaded.
                if (!File.Exists(filepath))
                {
                    filepath = folderpath;
                    if (!File.Exists(filepath))
                    {
                        bdownload = true;
                    }
                }
            }

            if (bdownload)
            {
                // Download from the server ----------------------------------------------------

                if (m_filetransfer == null)
                {
                    ErrorAlert("Download Image", "There is no server channel available");
                    return false;
                }

                // Downloads go into a temp folder named after the document id. The file keeps the
                // side's own file name.
                string temppath = DbCapCommon.FileHandler.GetTempPath("DbCapture\\" + m_docid);
                if (string.IsNullOrEmpty(temppath))
                {
                    ErrorAlert("Download Image", "Unable to create temporary file deposit folder");
                    return false;
                }

                filepath = temppath + filename_only;

                if (!DbCapCommon.FileTransfer.DownloadPage(m_filetransfer, m_docid, pageidx, filename_only, filepath, ref strerr))
                {
                    ErrorAlert("Download Image", strerr);
                    return false;
                }

                // The downloaded path is recorded on the page side. Later calls find it without
                // downloading again, and PurgeLocalImages can delete it.
                if (backpage)
                {
                    pg.BackFileName = filepath;
                }
                else
                {
                    pg.FrontFileName = filepath;
                }
            }

            filename = filepath;

            // If the file still does not exist, the user is alerted but the method still returns
            // true, with filename set to the missing path.
            if (!File.Exists(filename))
            {
                ErrorAlert(MessageFactory.GetString("OpenImage_ErrorDialog_Title", "Open Image"), string.Format(MessageFactory.GetString("OpenImage_NotFoundMessage", "Unable to locate image {0}"), filename));
            }

            return true;
        }

        /// <summary>
        /// Loads the page at m_pageidx into the viewer with its stored rotation. It then rebuilds
        /// the in-memory bitmap and table extraction for that page. It returns false only when no
        /// page list exists. Bitmap and extraction errors do not stop it from returning true.
        /// </summary>
        private bool DisplayCurrentPage(bool brefresh)
        {
            string filename = "";
            int rot = (int)DbImageViewer.uctlImageViewer.RotationEnums.ndegrees000;

            bool exists = false;

            m_imageavailable = false;

            if (m_pages == null)
            {
                ErrorAlert("Open Image", "Document list has not been initialised");
                return false;
            }

            if (ResolveImage(m_pageidx, ref filename, ref rot))
            {
                exists = System.IO.File.Exists(filename);
            }

            // The viewer's file name is cleared first, so an unresolved or missing file leaves the
            // viewer empty rather than showing the previous page.
            uctlImageDisplay.FileName = "";
            if (exists)
            {
                uctlImageDisplay.FileName = filename;
            }

            uctlImageDisplay.Rotation = (DbImageViewer.uctlImageViewer.RotationEnums)rot;

            // OpenDocument passes false because it sets up the viewer afterwards through
            // ViewerSetEnvironmentForNewDoc.
            if (brefresh)
            {
                Globals.LogClientDebugMessage("About to load image viewer");
                RefreshImageOutOfBoundsReassert();
                Globals.LogClientDebugMessage("Image loaded successfully");
            }

            m_imageavailable = true;

            // Create a bitmap for in-memory manipulation

            string strerrmsg = "";

            ClearBitmap();
            if (m_imageavailable)
            {
                // A bitmap that fails to load is only written to the console. Page display goes on
                // without it.
                if (!TryCreateBitmap(filename, ref strerrmsg))
                {
                    Console.WriteLine("Tag selected image has failed to load");
                }
            }

            // A result of -1 from GetTableExtraction means an error. It is reported, but the page
            // stays displayed.
            if (GetTableExtraction(ref strerrmsg) == -1)
            {
                ErrorAlert("Display Page", strerrmsg);
            }

            RefreshTagGridThumbnails();
            return true;
        }

        /// <summary>
        /// Returns true straight away when line level is disabled. Otherwise it rebuilds the line
        /// grid columns, then loads line rows from the remote document. If no line header is
        /// visible, it turns m_linelevelenabled off.
        /// </summary>
        private bool BuildLineLevelData(bool bshowhidden, ref string strerrmsg)
        {
            bool ret = false;
            if (!m_linelevelenabled)
            {
                return true;
            }

            // The column-moved handler is detached while columns are rebuilt and saved settings
            // are applied, so those changes do not reach it. It is attached again before ret is
            // checked, so a failed build does not leave it detached.
            ultraGridLineData.AfterColPosChanged -= ultraGridLineData_AfterColPosChanged;
            ret = BuildLineHeaderDisplayUltra(bshowhidden, ref strerrmsg);
            LoadLineGridSettings();
            RefreshHeaderDisplayIndexes();
            ultraGridLineData.AfterColPosChanged += ultraGridLineData_AfterColPosChanged;

            if (!ret)
            {
                return false;
            }

            // An empty key list, for example when every header is hidden and hidden columns are
            // not shown, disables line level for this document.
            if (m_lineheaderkeys.Count > 0)
            {
                m_linelevelenabled = true;
            }
            else
            {
                m_linelevelenabled = false;
            }

            WaitCursorEnabled(true);
            ret = RemToCliLineDataUltra(ref strerrmsg);
            WaitCursorEnabled(false);

            if (!ret)
            {
                return false;
            }

            ScrollTemplateRowIntoView();

            return true;
        }

        /// <summary>
        /// TemplateAddRow is the grid's add-new row. It is scrolled to only when it exists and is
        /// not hidden, so that the entry row is in view after loading.
        /// </summary>
        private void ScrollTemplateRowIntoView()
        {
            // Set template row visible (if exists)
            Infragistics.Win.UltraWinGrid.UltraGridRow templateRow = ultraGridLineData.Rows.TemplateAddRow;
            if (templateRow != null)
            {
                if (!templateRow.HiddenResolved)
                {
                    ultraGridLineData.ActiveRowScrollRegion.ScrollRowIntoView(templateRow);
                }
            }
        }

        /// <summary>
        /// Both overloads fail with a message when no remote document is open. Otherwise they pass
        /// the lists to the remote call, which fills them.
        /// </summary>
        private bool GetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<int> rowstatus, ref string strerrmsg)
        {
            if (m_remotedocument == null)
            {
                strerrmsg = "Unable to access remote document data";
                return false;
            }

            return ClientIf.TryGetLineData(m_remotedocument, ref rownames, ref rowvalues, ref rowcellstatus, ref rowstatus, ref strerrmsg);
        }

        /// <summary>
        /// This overload also returns per-cell status messages, entry types, option ranges, row
        /// positions and sizes, and the shared option name and value lists.
        /// </summary>
        private bool GetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<string[]> rowcellstatusmessage, ref List<int[]> rowcelldataentrytype, ref List<int> rowstatus, ref List<string> rowstatusmessage, ref List<int> rowlocation, ref List<int> rowleft, ref List<int> rowtop, ref List<int> rowwidth, ref List<int> rowheight, ref List<int> rowindex, ref List<int[]> rowcelloptionsfrom, ref List<int[]> rowcelloptionsto, ref List<string> optionnames, ref List<string> optionvalues, ref string strerrmsg)
        {
            if (m_remotedocument == null)
            {
                strerrmsg = "Unable to access remote document data";
                return false;
            }

            return ClientIf.TryGetLineData(m_remotedocument, ref rownames, ref rowvalues, ref rowcellstatus, ref rowcellstatusmessage, ref rowcelldataentrytype, ref rowstatus, ref rowstatusmessage, ref rowlocation, ref rowleft, ref rowtop, ref rowwidth, ref rowheight, ref rowindex, ref rowcelloptionsfrom, ref rowcelloptionsto, ref optionnames, ref optionvalues, ref strerrmsg);
        }

        private bool BuildLineHeaderDisplayUltra(bool bshowhidden, ref string strerrmsg)
        {
            return BuildLineHeaderDisplayUltraOptimized(bshowhidden, ref strerrmsg);
        }

        /// <summary>
        /// Builds a string-typed DataTable with one column per visible header, named by its display
        /// name, and makes it the grid's data source. nindex counts every header, while
        /// ndisplayindex counts only the shown ones. For example, with headers A, B (hidden) and C
        /// and bshowhidden false, A gets indexes 0 and 0 and C gets 2 and 1. Two shown headers with
        /// the same display name would make Columns.Add throw.
        /// </summary>
        private bool BuildLineHeaderDisplayUltraOptimized(bool bshowhidden, ref string strerrmsg)
        {
            string strcolname = "";
            string strdispname = "";

            int nindex = 0;
            int ndisplayindex = 0;

            m_lineheaderkeys.Clear();

            // The data source is detached before the header keys are rebuilt. A failure part way
            // through therefore leaves the grid without columns rather than with stale ones.
            ultraGridLineData.DataSource = null;

            DataTable tbl = new DataTable();

            foreach (DbCapCommon.LineHeader lineheader in m_lineheaders)
            {
                strcolname = lineheader.Name;
                strdispname = lineheader.DisplayName;

                if (bshowhidden || lineheader.Hidden == 0)
                {
                    if (!TryAddLineHeaderKey(strcolname, strdispname, nindex, ndisplayindex, ref strerrmsg))
                    {
                        return false;
                    }

                    tbl.Columns.Add(strdispname, typeof(string));

                    ndisplayindex++;
                }

                nindex++;
            }

            ultraGridLineData.DataSource = tbl;

            AddHeaderColumns();
            return true;
        }

        /// <summary>
        /// Applies a width and cell layout to the grid column for each line header key. Widths are
        /// read from a registry subkey per profile and default to 150.
        /// </summary>
        private void AddHeaderColumns()
        {
            string name;

            string regpath;
            string regelem;

            int setting;

            foreach (LineHeaderKey key in m_lineheaderkeys)
            {
                name = key.Name;

                regpath = @"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\MainForm\LineColumns\";
                // With no profile name, the path ends at the LineColumns key itself.
                if (!string.IsNullOrEmpty(m_profilename))
                {
                    regpath += m_profilename;
                }

                regelem = name + @"_Width";

                setting = RegEdit.GetSetting(regpath, regelem, 150);

                // Allow column ultra settings to override manual width settings
                if (!XMLForLineGridExists())
                {
                    ultraGridLineData.DisplayLayout.Bands[0].Columns[key.ColIndex].Width = setting;
                }

                ultraGridLineData.DisplayLayout.Bands[0].Columns[key.ColIndex].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                ultraGridLineData.DisplayLayout.Bands[0].Columns[key.ColIndex].CellAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;

                ultraGridLineData.DisplayLayout.Bands[0].Columns[key.ColIndex].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            }
        }

        /// <summary>
        /// Saves each line column's current width under the same per-profile registry path that
        /// AddHeaderColumns reads. It returns without saving when the grid is missing, has no band,
        /// has fewer than three columns, or when no remote client or document is open.
        /// </summary>
        private void RegSaveHeaderColumns()
        {
            // Grid may not have been initialised (e.g. we closed well after login)
            if (ultraGridLineData == null)
            {
                return;
            }

            if (ultraGridLineData.DisplayLayout.Bands.Count == 0)
            {
                return;
            }

            if (ultraGridLineData.DisplayLayout.Bands[0].Columns.Count < 3)
            {
                return;
            }

            if (m_remoteclient == null || m_remotedocument == null)
            {
                return;
            }

            string name;

            string regpath;
            string regelem;

            foreach (LineHeaderKey key in m_lineheaderkeys)
            {
                name = key.Name;

                regpath = @"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\MainForm\LineColumns\";
                if (!string.IsNullOrEmpty(m_profilename))
                {
                    regpath += m_profilename;
                }

                regelem = name + @"_Width";

                RegEdit.SaveSetting(regpath, regelem, ultraGridLineData.DisplayLayout.Bands[0].Columns[key.ColIndex].Width);
            }
        }

        #endregion Document

        #region App

        /// <summary>
        /// Disposes each drop-down, then clears the list so the disposed controls cannot be used
        /// again.
        /// </summary>
        private void DisposeOfUltraDropDowns(List<Infragistics.Win.UltraWinGrid.UltraDropDown> ultradropdowns)
        {
            foreach (Infragistics.Win.UltraWinGrid.UltraDropDown dropdown in ultradropdowns)
            {
                dropdown.Dispose();
            }
            ultradropdowns.Clear();
        }

        #endregion App

        #endregion Action helpers

        #region Line specifics

        /// <summary>
        /// Replaces the document's line entry row with a new LineData built from the row values and
        /// one item per line header. Each array is read at header positions 0 to
        /// m_lineheaders.Count - 1, so every array must hold at least that many entries. The index
        /// counts all headers, including hidden ones.
        /// </summary>
        private void SetLineRowEntry(string[] arrrownames, string[] arrrowvalues, int[] arrrowcellstatuses, string[] rowcellstatusmessages, int rowstatus, string rowstatusmessage, int rowlocation, int rowleft, int rowtop, int rowwidth, int rowheight, int[] rowcelldataentrytypes, int[] arrrowcelloptionsfroms, int[] arrrowcelloptionstos, List<string> optionnames, List<string> optionvalues)
        {
            int indx;

            LineItemData linedata;

            m_documentdata.LineEntryRow = new LineData(m_documentdata);
            m_documentdata.LineEntryRow.Status = rowstatus;
            m_documentdata.LineEntryRow.StatusMessage = rowstatusmessage;
            m_documentdata.LineEntryRow.Location = rowlocation;
            m_documentdata.LineEntryRow.Left = rowleft;
            m_documentdata.LineEntryRow.Top = rowtop;
            m_documentdata.LineEntryRow.Width = rowwidth;
            m_documentdata.LineEntryRow.Height = rowheight;

            for (indx = 0; indx < m_lineheaders.Count; indx++)
            {
                linedata = new LineItemData(m_documentdata.LineEntryRow);
                linedata.Name = arrrownames[indx];
                linedata.Value = arrrowvalues[indx];
                linedata.Status = arrrowcellstatuses[indx];
                linedata.StatusMessage = rowcellstatusmessages[indx];
                linedata.DataEntryType = rowcelldataentrytypes[indx];
                // The options for each cell are the from–to slice of the shared option name and
                // value lists, read according to the header's data type.
                linedata.Options = GetItemOptions(arrrowcelloptionsfroms[indx], arrrowcelloptionstos[indx], m_lineheaders[indx].DataType, optionnames, optionvalues);

                m_documentdata.LineEntryRow.LineItems.Add(linedata);
            }
        }

        #endregion Line specifics

    }
}
