/*
 * Sets up the main capture window and handles the ways a document leaves it. The constructor reads
 * command-line switches, restores window and panel layout from per-user registry settings,
 * configures the tag and line-data grids, and turns off every document control until a document is
 * loaded. Close, reprocess, delete, accept, dot-matrix and image-mode actions follow one order:
 * take pending grid edits, push tags and then line data to the remote document, stop if either
 * push fails, run the remote call under a wait cursor, then save grid settings. Close then clears
 * the display; the other actions hand off to PostDocumentCloseNextAction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinToolbars;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using COA.Globalization;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
    {
        #region Private member variables

        /// <summary>
        /// Drop-downs built for the tag and line-data grids; SetClosedDocumentDisplay disposes both
        /// lists when the document is released.
        /// </summary>
        private List<Infragistics.Win.UltraWinGrid.UltraDropDown> m_ultralinedatadropdowns = new List<Infragistics.Win.UltraWinGrid.UltraDropDown>();
        private List<Infragistics.Win.UltraWinGrid.UltraDropDown> m_ultratagdropdowns = new List<Infragistics.Win.UltraWinGrid.UltraDropDown>();

        /// <summary>
        /// Current page index, starting at 1.
        /// </summary>
        private int m_pageidx = 1;
        private string m_docid = "";

        private string m_parentname = "";
        private int m_secondaryrowidx = 1;
        private string m_contextmenutag = "";
        private string m_contextmenuline = "";
        private string m_selectedtagentity = "";
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int m_selectedrowindex = -1;			// Keep track of the selected row

        private string m_selectedlinehdrname = "";			// Used to keep track of which column is active when performing default line level
        private int m_selectedlinecolindex = -1;			// column index to use to populate header related data
        private int m_selectedlinerowindex = -1;			// row index the there is an active line, used to determine if we are on the first

        /// <summary>
        /// Operation modes start with these values, but the constructor resets the line mode to
        /// DEFAULT and copies it into m_operationlinelast.
        /// </summary>
        private OperationModeEnum m_operationfiltermode = OperationModeEnum.PSEUDO_CAPTION;
        private OperationModeEnum m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;			// if set to 0, then default state of moves is default, 1 table extraction, 2, default line extraction,

        private string m_cfgtagvalue = "";
        private string m_cfgtagsource = "";

        private string m_cfglinevalue = "";

        private string m_cfgdemvalue = "";

        private bool m_ocrlicensed = true;
        private string m_licensenumber = "";
        private string m_companyname = "";

        private string m_specifieddbcstate = "";
        private string m_specifiedcmddbcstate = "";

        private string m_csvstatesallowed = "";
        private string m_accdesc = "";

        private int m_clientversion = 104;
        private string m_server = "localhost";
        private int m_port = 31450;

        private string m_dsparg_servername = "";
        private string m_dsparg_serverport = "";
        private string m_dsparg_username = "";
        private string m_dsparg_password = "";
        private string m_dsparg_sid = "";
        private string m_dsparg_envname = "";
        private string m_dsparg_profilename = "";
        private string m_dsparg_dbcstate = "";
        private string m_dsparg_docid = "";
        private string m_dsparg_parentname = "";

        /// <summary>
        /// Filled by the constructor from the -sid, -STATE, -app, -env and -d command-line
        /// switches.
        /// </summary>
        private string m_cmd_arg_sid = "";
        private  string m_cmd_arg_specifiedstate = "";
        private string m_cmd_arg_parentname = "";
        private string m_cmd_arg_envname = "";
        private string m_cmd_arg_docid = "";

        private object m_lock = new object();

        private int m_headerhidepropose = -1;

        dbcStates m_dbcstatesallowed = new dbcStates();
        List<dbcStateKey> m_dbcstatekeys = new List<dbcStateKey>();
        private DbCapCommon.AccessLevel m_accesslevel = new DbCapCommon.AccessLevel();

        private CliCandidates m_candidates = new CliCandidates();
        private DbLoginLib.Session m_dblilogon = new DbLoginLib.Session();
        private int m_dbliversion = 1; 
        private string m_runningEvn = "";
        private string m_runningLanguage = "";
        private string m_username = "";
        private DbPrint.DbPrintHandler m_printhandler = new DbPrint.DbPrintHandler();
        private string m_profilename = "DbCapture";
        private string m_profilesallowed = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Switches are read before InitializeComponent because the one-shot flag and the session
        /// id are needed once the notify icon exists.
        /// </summary>
        public Form1(String[] args)
        {
            DbCapCommon.Globals.LogClientDebugMessage("Client starting..");

            m_args = args;

            m_cmd_arg_sid = DbCapCommon.Globals.GetSwitch(m_args, "-sid", false);
            m_cmd_arg_specifiedstate = DbCapCommon.Globals.GetSwitch(m_args, "-STATE", false);
            m_cmd_arg_parentname = DbCapCommon.Globals.GetSwitch(m_args, "-app", false);
            m_cmd_arg_envname = DbCapCommon.Globals.GetSwitch(m_args, "-env", false);
            // The -d switch is the only one read with true as the last argument.
            m_cmd_arg_docid = DbCapCommon.Globals.GetSwitch(m_args, "-d", true);

            int n = 0;
            int d = 0;
            // One-shot mode needs a non-zero integer document id. For example "-d 42" gives d = 42
            // and one-shot mode on, while "-d abc" or "-d 0" leave d at 0 and one-shot mode off.
            if (int.TryParse(m_cmd_arg_docid, out n))
                d = n;
            m_oneshotmode = d != 0;

            InitializeComponent();
            // Mono sizes a tool strip text box to its text; the anchor caption box keeps its designed width.
            tbtxtPseudoData.TextBox.MinimumSize = tbtxtPseudoData.TextBox.MaximumSize = new System.Drawing.Size(120, 0);

            // The tray icon is shown according to UseSingleInstance, which is passed whether a
            // -sid was supplied and whether the form runs in one-shot mode.
            notifyIcon1.Visible = DbCapCommon.SessionHandler.UseSingleInstance(string.IsNullOrEmpty(m_cmd_arg_sid) == false, m_oneshotmode);
            notifyIcon1.Icon = this.Icon;

            mnuPrint.Enabled = true;
            mnuPrint.Visible = true;
            this.tbbtnPrint.Visible = true;
            this.tbbtnMail.Visible = true;
            tbmainSeparator9.Visible = true;
            mnuPrint.ShortcutKeys = Keys.P | Keys.Control;

            UIFactory.Instance.AddForm(this);
            // The docstatusposition setting defaults to 1. A value of 1 puts the document status
            // strip under the anchor toolbar, and 2 puts it above that toolbar at the left edge. A
            // value of 3 replaces the strip with a new grip-less top tool strip that holds only
            // m_tblbldocstatlbl. Zero, negative values or values above 3 leave the strip where the
            // designer placed it.
            int  nStatusbarLocation = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "docstatusposition", 1);
            if (nStatusbarLocation > 0)
            {
                if (nStatusbarLocation == 1)
                {
                    toolStripContainerStatus.TopToolStripPanel.Controls.Add(this.sbDocStat);
                    toolStripContainerStatus.BottomToolStripPanel.Controls.Remove(sbDocStat);
                    sbDocStat.Left = this.tlbAnchorConfig.Left;
                    sbDocStat.Top = this.tlbAnchorConfig.Top + tlbAnchorConfig.Height;
                }
                else if (nStatusbarLocation == 2)
                {
                    toolStripContainerStatus.TopToolStripPanel.Controls.Add(this.sbDocStat);
                    toolStripContainerStatus.BottomToolStripPanel.Controls.Remove(this.sbDocStat);
                    sbDocStat.Left = 0;
                    sbDocStat.Top = this.tlbAnchorConfig.Top - this.sbDocStat.Height;
                }
                else if (nStatusbarLocation == 3)
                {
                    toolStripContainerStatus.BottomToolStripPanel.Controls.Remove(this.sbDocStat);
                    ToolStrip ats = new ToolStrip();
                    ats.SuspendLayout();
                    toolStripContainerStatus.TopToolStripPanel.Controls.Add(ats);
                    m_tblbldocstatlbl = new ToolStripLabel();
                    m_tblbldocstatlbl.Size = new System.Drawing.Size(64, 22);
                    m_tblbldocstatlbl.Visible = true;
                    ats.Items.Add(m_tblbldocstatlbl);
                    ats.GripStyle = ToolStripGripStyle.Hidden;
                    ats.ResumeLayout();
                }

            }
            // Mono's tool strip panel gives the status strip it takes overflow layout, where a status wider
            // than the strip is not drawn; the status strip's own table layout cuts it at the strip's edge.
            sbDocStat.LayoutStyle = ToolStripLayoutStyle.Table;

            // Starts in the "Document unavailable" state because no document is open yet.
            UpdateDocumentStatusControl(MessageFactory.GetString("MainStatus_DocUnavailable", "Document unavailable"));

            // The custom draw filter is attached only when the no-rows prompt option is on.
            if (this.UseLineGridNoRowsPrompt())
            {
                ultraGridLineData.DrawFilter = new UltraGridLineDataDrawFilter();
            }
            
            
            Size msize = new Size();
            msize.Height = 600;
            msize.Width = 900;
            // Keeps the window at least 900 by 600.
            this.MinimumSize = msize;

            //If no actions configured, hide the actions toolbar
            SetDocumentActionControlsVisibility();
            this.tlbImageDisplay.GripStyle = ToolStripGripStyle.Hidden;
            this.tlbDocumentAction.GripStyle = ToolStripGripStyle.Hidden;
            this.tlbAnchorConfig.GripStyle = ToolStripGripStyle.Hidden;
            this.tlbLineData.GripStyle = ToolStripGripStyle.Hidden;

            // Calculate the middle of the screen...
            int desktopWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int desktopHeight = Screen.PrimaryScreen.WorkingArea.Height;
            // These defaults are used only when the registry holds no saved position or size, so
            // the first run fills the primary screen's working area.
            int screenLeft = (Screen.PrimaryScreen.WorkingArea.Width - Screen.PrimaryScreen.WorkingArea.X) / 2 - desktopWidth / 2;
            int screenTop = (Screen.PrimaryScreen.WorkingArea.Height - Screen.PrimaryScreen.WorkingArea.Y) / 2 - desktopHeight / 2;

            //Window Top, Left is saved last Windows Position...
            this.Left = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Left", screenLeft);
            this.Top = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Top", screenTop);
            
            //Default height / Width is full screen width / height...
            this.Width = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Width", desktopWidth);
            this.Height = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "Height", desktopHeight);

            // Only a saved Maximized state is restored. Normal or Minimized values are ignored, so
            // the window opens normal with the saved bounds.
            FormWindowState WindowState = (FormWindowState)QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "State", (int)FormWindowState.Maximized);
            if (WindowState == FormWindowState.Maximized)
                this.WindowState = WindowState;

            int nTagStatusWidth = 450;
            // The tag status panel must fit the status text box, the Accept button and the gap
            // between them on both sides. For example, a 75-pixel button, a 300-pixel box and a
            // 10-pixel gap give 75 + 300 + 2*10 = 395, and this value overwrites the initial 450.
            nTagStatusWidth = (cmdAccept.Width + txtStatus.Width + ((cmdAccept.Left - (txtStatus.Left + txtStatus.Width)) * 2));

            int nBottomStatusPanelHeight = StatusAreaHeightMins();

            // A saved width for the tag status pane overrides the computed minimum when the
            // splitter is positioned below.
            int nPaneWidth = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "TagStatPanelWidth", nTagStatusWidth);
            QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "StatusPanelHeight", nBottomStatusPanelHeight);

            this.SetLineLevelSplitter();

            // Panel2 cannot be dragged narrower than the computed status width, so the Accept
            // button stays visible.
            splitContainer2.Panel2MinSize = nTagStatusWidth;

            // The splitter distance is measured from the left, so the saved pane width is taken
            // from the client width. For example, 1200 - 450 = 750, but a 500-pixel client gives
            // 50, which is clamped to 100.
            int nSpPosition = this.splitContainer2.ClientRectangle.Width - nPaneWidth;
            if (nSpPosition > 100)
            {
                splitContainer2.SplitterDistance = nSpPosition;
            }
            else
                splitContainer2.SplitterDistance = 100;
            
            // With no document open, every document, page, extraction and printing control is
            // disabled; SetClosedDocumentDisplay repeats this same list when a document closes, so
            // the two lists should be kept in step.
            DocumentEditingControlsVisible(false);
            SetPageNavigationControls(false);
            SetImageViewingControls(false);
            SetAttachmentControl(false);
            SetDocumentProcessingControls(false);
            SetViewerOperationControls(false);
            SetSecondaryConfigureControls(null, false);
            SetDisplayAnchorsControls(false);
            SetDeleteExtractionControls(false);
            SetTableExtractionPropsControls(false);
            SetDataFormatControls(false);
            SetExecuteExtractionControl(false);
            SetLineHeaderDataFormatControls(false);
            SetManualTemplateControls(false);
            SetUserDataControls(false);
            SetDocumentFilteringControls(false);
            SetExtractionProcessingControls(false);
            SetExtractTagsControls(false);
            SetExtractLineDataControls(false);
            SetPropertiesControls(false);
            SetPrintingControls(false);
            SetLineDataViewButtonEnabled(false);
            SetLineLevelExractionRegionsControls(false);

            // Controls are sized after the splitter distance is set, so each panel's final size is
            // used.
            SizeControlsTags(splitContainer2.Panel2);
            SizeControlsLineData(splitContainer1.Panel2);
            SizeControlsImageDisplay(splitContainer2.Panel1);

            uctlImageDisplay.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            // Tag grid cells are single-select and a click enters edit mode; row selection is off
            // and group-by is hidden.
            ultraGridTags.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            ultraGridTags.DisplayLayout.Override.SelectTypeCol = SelectType.Extended;
            // Keep Line level processing seperate...
            ultraGridTags.DisplayLayout.GroupByBox.Hidden = true;

            // not sure what this controls...
            ultraGridTags.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            ultraGridTags.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            ultraGridTags.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;

            ultraGridTags.DisplayLayout.Override.DefaultRowHeight = 24;

            this.ultraGridTags.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;


            // The add-row is pinned at the top of the line grid as a template row, styled with the
            // prompt text set just below.
            ultraGridLineData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedSingleOnTop;

            this.ultraGridLineData.DisplayLayout.Override.SpecialRowSeparator = Infragistics.Win.UltraWinGrid.SpecialRowSeparator.FilterRow;
            this.ultraGridLineData.DisplayLayout.Override.SpecialRowSeparatorHeight = -1;
            this.ultraGridLineData.DisplayLayout.Override.SpecialRowSeparatorAppearance.BackColor = SystemColors.Control;

            this.ultraGridLineData.DisplayLayout.Override.TemplateAddRowCellAppearance.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ultraGridLineData.DisplayLayout.Override.TemplateAddRowCellAppearance.ForeColor = System.Drawing.Color.Black;          
            
            this.ultraGridLineData.DisplayLayout.Override.TemplateAddRowPromptAppearance.ForeColor = System.Drawing.Color.Maroon;
            this.ultraGridLineData.DisplayLayout.Override.TemplateAddRowPromptAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridLineData.DisplayLayout.Override.TemplateAddRowPrompt = MessageFactory.GetString("LineData_AddRow", "Enter additional line data...");

            this.ultraGridLineData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridLineData.DisplayLayout.Override.SelectTypeCol = SelectType.Extended;
            // Keep Line level processing seperate...
            this.ultraGridLineData.DisplayLayout.GroupByBox.Hidden = true;

            // Row selectors carry the column chooser button; DisplayRowIndex later decides whether
            // they also show numbers.
            this.ultraGridLineData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridLineData.DisplayLayout.Override.RowSizing = RowSizing.AutoFixed;
            this.ultraGridLineData.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;

            // not sure what this controls...
            this.ultraGridLineData.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridLineData.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGridLineData.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGridLineData.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ultraGridLineData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.Default;
            this.ultraGridLineData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;

            this.ultraGridLineData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;

            // Dropping onto the line grid is enabled.
            this.ultraGridLineData.AllowDrop = true;
            this.ultraGridLineData.DisplayLayout.Override.DefaultRowHeight = 24;

            // Tag columns are laid out only after the tag grid's override settings are in place.
            DisplayTagColumnsUltra();


            uctlImageDisplay.AnnotationContextMenu = false;

            // Key collections start empty; SetClosedDocumentDisplay clears them again when a
            // document closes.
            m_tagkeys = new TagKeys();
            m_ultralineheaderkeys = new LineHeaderKeys();
            m_lineheaderkeys = new LineHeaderKeys();

            // The line operation mode starts as DEFAULT, with the last mode matching it so the
            // first change is seen as a change.
            m_operationlinemode = OperationModeEnum.DEFAULT;
            m_operationlinelast = m_operationlinemode;

            // The document action toolbar follows the menu item's designed checked state.
            this.SetDocumentActionToolbar(this.mnuShowDocumentActionToolbar.Checked);
        }


        /// <summary>
        /// When line-level processing is off, the menu item is hidden and the grid filter setting
        /// is left as it is. Otherwise the showlinefilterbar setting ("1" or "true" in any case;
        /// default "0") sets the check mark, and the grid is configured to match.
        /// </summary>
        private void DisplayLineFilterBar()
        {
            if (m_linelevelenabled == false)
            {
                mnuShowLineFilterBar.Visible = false;
                return;
            }
            mnuShowLineFilterBar.Visible = true;

            string sFilter = (QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "showlinefilterbar", "0"));
            if (sFilter == "1" || sFilter.ToUpper() == "TRUE")
            {
                mnuShowLineFilterBar.Checked = true;
            }
            else
            {
                mnuShowLineFilterBar.Checked = false;
            }
            DisplayLineFilterBar(mnuShowLineFilterBar.Checked);
        }

        /// <summary>
        /// Works the same way as DisplayLineFilterBar, using the displayrowindexes setting and the
        /// row index menu item.
        /// </summary>
        private void DisplayRowIndexMenu()
        {
            if (m_linelevelenabled == false)
            {
                mnuDisplayRowIndexes.Visible = false;
                return;
            }
            mnuDisplayRowIndexes.Visible = true;

            string sshowrowindex = (QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "displayrowindexes", "0"));
            
            if (sshowrowindex == "1" || sshowrowindex.ToUpper() == "TRUE")
            {
                mnuDisplayRowIndexes.Checked = true;
            }
            else
            {
                mnuDisplayRowIndexes.Checked = false;
            }
            DisplayRowIndex(mnuDisplayRowIndexes.Checked);
        }

        /// <summary>
        /// Shows each row's index in the line grid's row selectors when on, and shows no number
        /// when off.
        /// </summary>
        private void DisplayRowIndex(bool bindexeson)
        {
            if (bindexeson == true)
            {
                this.ultraGridLineData.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            }
            else
            {
                this.ultraGridLineData.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.None;
            }
        }


            /// <summary>
            /// On gives the line grid a filter row; off turns filtering off and returns the filter
            /// UI to its default.
            /// </summary>
            private void DisplayLineFilterBar(bool bfilteron)
        {
            if (bfilteron == true)
            {
                ultraGridLineData.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
                ultraGridLineData.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            }
            else
            {
                ultraGridLineData.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
                ultraGridLineData.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.Default; 
            }
        }
        #endregion

        #region methods


        private void Form1_Load(object sender, EventArgs e)
        {
            

        }

        /// <summary>
        /// Does nothing when there is no remote client or document. Grid edits are pushed to the
        /// remote document before closing; if either push fails, the method returns without closing
        /// and shows no alert of its own.
        /// </summary>
        private void CloseDocument()
        {
            string errinfo = "";

            if (m_remoteclient == null)
                return;

            if (m_remotedocument == null)
                return;

            TryUpdateDataFromGrids();

            if (CliToRemTagsUltra() == false)
                return;

            if (CliToRemLineDataUltra() == false)
                return;

            WaitCursorEnabled(true);
            // A failed remote close is reported, but the local display is still cleared below.
            bool ret = DbCapCommon.ClientIf.TryCloseDocument(m_remoteclient, ref errinfo);
            WaitCursorEnabled(false);

            if (ret == false)
            {
                ErrorAlert("Close document", errinfo);
            }

            // Grid settings are saved before SetClosedDocumentDisplay, because that method empties
            // the grids and disposes their drop-downs.
            RegSaveTagsColumns();
            SaveLineGridSettings();
            SetClosedDocumentDisplay();
        }

        /// <summary>
        /// Returns at once when no document is held, so a second call does nothing. Otherwise it
        /// disables the same controls the constructor disables, and also the state menu.
        /// </summary>
        private void SetClosedDocumentDisplay()
        {
            if (m_remotedocument == null)
                return;

            this.SetDbcStatesMenu(false);
            DocumentEditingControlsVisible(false);
            SetPageNavigationControls(false);
            SetAttachmentControl(false);
            SetImageViewingControls(false);
            SetDocumentProcessingControls(false);
            SetViewerOperationControls(false);
            SetSecondaryConfigureControls(null, false);
            SetDisplayAnchorsControls(false);
            SetDeleteExtractionControls(false);
            SetTableExtractionPropsControls(false);
            SetDataFormatControls(false);
            SetExecuteExtractionControl(false);
            SetLineHeaderDataFormatControls(false);
            SetManualTemplateControls(false);
            SetUserDataControls(false);
            SetDocumentFilteringControls(false);
            SetExtractionProcessingControls(false);
            SetExtractTagsControls(false);
            SetExtractLineDataControls(false);
            SetPropertiesControls(false);
            SetPrintingControls(false);
            SetLineDataViewButtonEnabled(false);
            SetLineLevelExractionRegionsControls(false);

            // Only the rows are cleared, so the tables keep their columns for the next document.
            // The line table may be unset, while the tag table is always cast and cleared.
            System.Data.DataTable dt = (System.Data.DataTable)ultraGridTags.DataSource;
            dt.Rows.Clear();
            System.Data.DataTable ltdt = (System.Data.DataTable)ultraGridLineData.DataSource;
            if (ltdt != null)
                ltdt.Rows.Clear();

            if (m_tagkeys != null)
                m_tagkeys.Clear();

            if (m_ultralineheaderkeys != null)
                m_ultralineheaderkeys.Clear();

            if (m_lineheaderkeys != null)
                m_lineheaderkeys.Clear();


            // The document reference is released before the image and page data are purged.
            m_remotedocument = null;
            ClearBitmap();
            uctlImageDisplay.FileName = "";
            uctlImageDisplay.RefreshImage();
            PurgeLocalImages();
            m_pages = null;
            DisposeOfUltraDropDowns(m_ultratagdropdowns);
            DisposeOfUltraDropDowns(m_ultralinedatadropdowns);

            // The caption and main status are refreshed last, once no document is held.
            SetWindowsCaption();
            UpdateMainStatusControl(MessageFactory.GetString("MainStatus_SelectDoc", "Select document to process"));

        }


        /// <summary>
        /// Asks for confirmation before doing anything. A remote failure is reported and the method
        /// returns without saving grid settings or moving to the next document.
        /// </summary>
        private void Reprocess()
        {
            string sError = "";
            DialogResult dlgresult = MessageBox.Show(MessageFactory.GetString("DocReprocess_Prompt", "Are you sure you want to reprocess document?"), MessageFactory.GetString("Prompt_Reprocess", "Reprocess"), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (dlgresult == DialogResult.No)
                return;

            if (m_remotedocument == null)
            {
                ErrorAlert("Reprocess Document", "Unable to access remote document data");
                return;
            }

            TryUpdateDataFromGrids();

            if (CliToRemTagsUltra() == false)
                return;

            if (CliToRemLineDataUltra() == false)
                return;

            WaitCursorEnabled(true);

            bool bresult = DbCapCommon.ClientIf.TryReprocess(m_remotedocument, ref sError);

            WaitCursorEnabled(false);

            if (bresult == false)
            {
                ErrorAlert("Reprocess Document", sError);
                return;
            }

            RegSaveTagsColumns();
            SaveLineGridSettings();
            PostDocumentCloseNextAction();
        }
        
        /// <summary>
        /// Grid edits are taken only when a document exists, but tags and line data are always
        /// pushed. Success saves grid settings and moves to the next document through
        /// PostDocumentCloseNextAction.
        /// </summary>
        private bool SetDotMatrix(bool benabled)
        {
            string sError = "";

            if (m_remotedocument != null)
                TryUpdateDataFromGrids();

            if (CliToRemTagsUltra() == false)
                return false;

            if (CliToRemLineDataUltra() == false)
                return false;

            WaitCursorEnabled(true);

            bool bresult = DbCapCommon.ClientIf.TrySetDotMatrix(m_remotedocument, benabled, ref sError); ;

            WaitCursorEnabled(false);
            
            if (bresult == false)
            {
                ErrorAlert("Set Dot Matrix", sError);
                return false;
            }
            RegSaveTagsColumns();
            SaveLineGridSettings();
            PostDocumentCloseNextAction();
            return true;
            
        }

        /// <summary>
        /// An alert is shown only when a failure comes with error text. A failure with an empty
        /// message falls through, saves settings, advances and returns true.
        /// </summary>
        private bool SetImageMode(bool benabled)
        {
            string sError = "";

            if (m_remotedocument != null)
                TryUpdateDataFromGrids();

            if (CliToRemTagsUltra() == false)
                return false;

            if (CliToRemLineDataUltra() == false)
                return false;

            WaitCursorEnabled(true);

            bool bresult = DbCapCommon.ClientIf.TrySetImageMode(m_remotedocument, benabled, ref sError); ;

            WaitCursorEnabled(false);

            if (bresult == false && string.IsNullOrEmpty(sError) == false)
            {
                ErrorAlert("Set Image Mode", sError);
                return false;
            }
            RegSaveTagsColumns();
            SaveLineGridSettings();
            PostDocumentCloseNextAction();
            return true;
        }


        /// <summary>
        /// Edits are pushed before the reason dialog opens, so a cancelled delete has still sent
        /// them to the remote document. Cancelling returns silently, and an empty reason is refused
        /// with an alert.
        /// </summary>
        private void Delete()
        {
            int nStatus = 0;
            string sError = "";
            string sErrorMsg = "";
            

            if (m_remotedocument == null)
            {
                ErrorAlert(MessageFactory.GetString("DELETE", "Delete"), "Unable to access remote document data");
                return;
            }

            TryUpdateDataFromGrids();

            if (CliToRemTagsUltra() == false)
                return;

            if (CliToRemLineDataUltra() == false)
                return;

            frmEnterReason dlg = new frmEnterReason(MessageFactory.GetString("DeletePrompt_Title", "Delete document"));
            dlg.Reasons = m_profiledata.DeleteReasons;
            dlg.ShowDialog();
            if (dlg.OkClicked == false)
                return;
            string sreason = dlg.Reason;
            if (sreason == "")
            {
                ErrorAlert(MessageFactory.GetString("DELETE", "Delete"), MessageFactory.GetString("Delete_NoReason", "No reason was given for deleting document"));
                return;
            }
     
            WaitCursorEnabled(true);
            bool bResult = DbCapCommon.ClientIf.TryDeleteDocument(m_remotedocument, sreason, ref nStatus, ref sError, ref sErrorMsg);
            
            WaitCursorEnabled(false);

            if (!bResult)
            {
                // The alert shows sErrorMsg; the sError value returned by the same call is not
                // shown.
                ErrorAlert(MessageFactory.GetString("DELETE", "Delete"), sErrorMsg);
                return;
            }
            RegSaveTagsColumns();
            SaveLineGridSettings();
            PostDocumentCloseNextAction();
        }

        /// <summary>
        /// Submits with mode 0, then reloads the document whatever the result, so the grids show
        /// the remote state before the status is handled. Status 0, 1 and 4 stop here with an
        /// alert, leaving the document open. Status 2 alerts and then goes on to close. Status 3
        /// asks whether to override warnings. Any other value goes straight to saving and the next
        /// action.
        /// </summary>
        private void Accept()
        {
            int nStatus = 0;
            string sError = "";
            string sInfo = "";

            if (m_remotedocument == null)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), "Unable to access remote document data");
                return;
            }
            TryUpdateDataFromGrids();

            if (CliToRemTagsUltra() == false)
                return;

            if (CliToRemLineDataUltra() == false)
                return;

            WaitCursorEnabled(true);
            nStatus = DbCapCommon.ClientIf.TryAccept(m_remotedocument, 0, ref sError, ref sInfo);

            WaitCursorEnabled(false);
            
            string serr = "";
            string slerr = "";
            // If the reload fails, the method stops before the status is looked at.
            if (GetDocumentDataEx(ref serr) == false)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), serr);
                return;
            }
            // Line data is reloaded under its own wait cursor. A failure is reported but does not
            // stop the status handling.
            RemToCliTagsUltra(true);
            WaitCursorEnabled(true);
            if (RemToCliLineDataUltra(ref slerr) == false)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), slerr);
            }
            WaitCursorEnabled(false);

            // Focus is chosen after the reload, so it follows the statuses the remote side
            // returned.
            PostAcceptSelectTagsOrLines();
            DisplayDocumentStatusData();

            if (nStatus == 0)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), "Manual accept failed. " + sInfo);
                return;
            }
            if (nStatus == 1)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), "Manual accept failed. " + sInfo);
                return;
            }
            // No return here: the hold message is shown and the document then closes like a
            // success.
            if (nStatus == 2)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), string.Format(MessageFactory.GetString("Accept_PostAction_PlacedOnHold", "Document placed on hold {0}"), sError));
            }
            if (nStatus == 4)
            {
                ErrorAlert(MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), MessageFactory.GetString("Accept_Error_ValidationFailed", "Data failed validation."));
                return;
            }
            if (nStatus == 3)
            {

                // Choosing Yes calls TryAccept again with mode 5. Its return value is not checked,
                // and the method goes on to close the document.
                DialogResult dlgresult = MessageBox.Show(MessageFactory.GetString("Accept_Warning_Suppress_Prompt", "Warnings have been reported,\ndo you wish to override warnings?"), MessageFactory.GetString("Accept_Dialogs_Title", "Accept"), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (dlgresult == DialogResult.Yes)
                {
                    DbCapCommon.ClientIf.TryAccept(m_remotedocument, 5, ref sError, ref sInfo);
                }
                else
                    return;

            }
            RegSaveTagsColumns();
            SaveLineGridSettings();
            PostDocumentCloseNextAction();
        } 

        /// <summary>
        /// With the line grid hidden, the tag grid is always chosen. Otherwise the grid whose
        /// highest status is greater wins and the other grid's cell selection is cleared. For
        /// example, line status 3 against tag status 1 picks the line grid. Equal statuses leave
        /// m_gridselected as it was before SelectNextCell runs.
        /// </summary>
        private void PostAcceptSelectTagsOrLines()
        {
            int ntagstatus = 0;
            int nlinestatus = 0;

            if(m_linelevelvisible == false)
            {
                this.m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;
            }
            else
            {
                nlinestatus = CurrentLinesStatus();
                ntagstatus = CurrentTagsStatus();
                if (nlinestatus > ntagstatus)
                {
                    this.m_gridselected = GridSelectedEnum.LINEDATAGRID_LASTCLICKED;
                    this.ultraGridTags.Selected.Cells.Clear();
                }
                    
                if (ntagstatus > nlinestatus)
                {
                    this.m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;
                    this.ultraGridLineData.Selected.Cells.Clear();
                }      
            }
            
            SelectNextCell();           
        }

        /// <summary>
        /// Returns the highest Status among the document's lines. It starts at 0, so no lines, or
        /// only lines with negative statuses, give 0.
        /// </summary>
        private int CurrentLinesStatus()
        {
            int nStatus = 0;

            foreach (LineData ld in m_documentdata.LineData)
            {
                if (ld.Status > nStatus)
                {
                    nStatus = ld.Status;
                }
            }

            return nStatus;
        }
        #endregion
    }
}
