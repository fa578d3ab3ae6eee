using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using DbCapCommon;

namespace DbCapClient
{
    /// <summary>
    /// High-level form that oversees the UI for the DbCapture client.
    /// </summary>
    public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
    {
		/// <summary>
		/// Creates and lays out all controls; layout is suspended first and resumed last so sizes
		/// settle once.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 0");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 1", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Column 2");
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
			this.tlbLineData = new System.Windows.Forms.ToolStrip();
			this.tbbtnLineAdd = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineDelete = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineMoveUp = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineMoveDown = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineCheck = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnLineDataDefault = new System.Windows.Forms.ToolStripButton();
			this.btnLineExtractConfig = new System.Windows.Forms.ToolStripButton();
			this.btnLineExtractBoundary = new System.Windows.Forms.ToolStripButton();
			this.btnLineExtractColumns = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineProperties = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineExtract = new System.Windows.Forms.ToolStripButton();
			this.sbMain = new System.Windows.Forms.StatusStrip();
			this.sblblCurEnv = new System.Windows.Forms.ToolStripStatusLabel();
			this.sblblMain = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.uctlImageDisplay = new DbImageViewer.uctlImageViewer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.ultraGridTags = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.toolStripContainerStatus = new System.Windows.Forms.ToolStripContainer();
			this.sbDocStat = new System.Windows.Forms.StatusStrip();
			this.sblblDocStat = new System.Windows.Forms.ToolStripStatusLabel();
			this.cmdChangeHoldReason = new System.Windows.Forms.Button();
			this.cmdQuit = new System.Windows.Forms.Button();
			this.cmdSkip = new System.Windows.Forms.Button();
			this.cmdOnHold = new System.Windows.Forms.Button();
			this.cmdCheck = new System.Windows.Forms.Button();
			this.cmdAccept = new System.Windows.Forms.Button();
			this.picImageSelect = new System.Windows.Forms.PictureBox();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.tlbAnchorConfig = new System.Windows.Forms.ToolStrip();
			this.tblblPseudoData = new System.Windows.Forms.ToolStripLabel();
			this.tbtxtPseudoData = new System.Windows.Forms.ToolStripTextBox();
			this.tbbtnAnchorText = new System.Windows.Forms.ToolStripButton();
			this.tbbtnPseudoOperation = new System.Windows.Forms.ToolStripButton();
			this.tbsepPseudoSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnPseudoOK = new System.Windows.Forms.ToolStripButton();
			this.tbbtnPseudoCancel = new System.Windows.Forms.ToolStripButton();
			this.ultraGridLineData = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisplayRowIndexes = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowLineFilterBar = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowHidden = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowDocumentActionToolbar = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuServerConnection = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveUserData = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSecondary = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisplayAnchors = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExtractTags = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExtractLineData = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFilterDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExtractionProcessing = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuResetTagExtraction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuResetLineExtraction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuResetAllExtraction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUndoAllChanges = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuReidentify = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.gotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuhelpConnectionProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpSep3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuhelpTemplateProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpSep2 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChangeEnvironment = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChangeUser = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChangePassword = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChangeLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.tlbImageDisplay = new System.Windows.Forms.ToolStrip();
			this.tbbtnPrint = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnProperties = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLineLevel = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnZoomIn = new System.Windows.Forms.ToolStripButton();
			this.tbbtnZoomOut = new System.Windows.Forms.ToolStripButton();
			this.tbbtnZoom100 = new System.Windows.Forms.ToolStripButton();
			this.tbbtnFitPage = new System.Windows.Forms.ToolStripButton();
			this.tbbtnFitWidth = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnRotateLeft = new System.Windows.Forms.ToolStripButton();
			this.tbbtnRotateRight = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnFirst = new System.Windows.Forms.ToolStripButton();
			this.tbbtnPrevious = new System.Windows.Forms.ToolStripButton();
			this.tbbtnNext = new System.Windows.Forms.ToolStripButton();
			this.tbbtnLast = new System.Windows.Forms.ToolStripButton();
			this.tbbtnAttachments = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnDeleteDocument = new System.Windows.Forms.ToolStripButton();
			this.tbbtnReprocess = new System.Windows.Forms.ToolStripButton();
			this.tbbtnDotMatrix = new System.Windows.Forms.ToolStripButton();
			this.tbbtnReprocessImage = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnZoomMode = new System.Windows.Forms.ToolStripButton();
			this.tbbtnSelectMode = new System.Windows.Forms.ToolStripButton();
			this.tbbtnDisplayZones = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnSecondaryId = new System.Windows.Forms.ToolStripButton();
			this.tbbtnFilterDocument = new System.Windows.Forms.ToolStripButton();
			this.tbmainSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.tbbtnAbout = new System.Windows.Forms.ToolStripButton();
			this.tbbtnUserConfig = new System.Windows.Forms.ToolStripSplitButton();
			this.tbmnuCurrentStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.tbmnuChangeEnvironment = new System.Windows.Forms.ToolStripMenuItem();
			this.tbmnuChangeUser = new System.Windows.Forms.ToolStripMenuItem();
			this.tbmnuChangePassword = new System.Windows.Forms.ToolStripMenuItem();
			this.tbmnuChangeLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.tlbDocumentAction = new System.Windows.Forms.ToolStrip();
			this.tbbtnCheck = new System.Windows.Forms.ToolStripButton();
			this.tbbtnOnHold = new System.Windows.Forms.ToolStripButton();
			this.tbbtnChangeHold = new System.Windows.Forms.ToolStripButton();
			this.tbbtnNextDocument = new System.Windows.Forms.ToolStripButton();
			this.tbbtnAccept = new System.Windows.Forms.ToolStripButton();
			this.mnuTagFromGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnurctagSelectAnchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagDeleteAnchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagAttachAnchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctagDisplayAnchors = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagSep2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuittagDeleteExtraction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagSep3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuittagExecuteExtraction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagSep4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctagDataFormat = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagPatternFormatting = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagSep5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcManualTpl = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctagSep6 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuittagProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPseudo = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnurcPseudoSearchRegion = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcPseudoText = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcPseudoSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcPseudoDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcPseudoSep2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcPseudoProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcPseudoSep3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcPseudoSave = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcPseudoSep4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcPseudoCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcTableExtract = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnurctableeditcolumns = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablesep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctableselecttopanchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctableattacttopanchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctabledeletetopanchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablesep2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctableselectbottomanchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctableattachbottomanchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctabledeletebottomanchor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablesep3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctabledisplayanchors = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablesep4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctabledelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablesep5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctableproperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcTableExtractCol = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnurctablecoleditgrid = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablecolsep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctablecolallcols = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurctablecolsep2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurctablecoldelete = new System.Windows.Forms.ToolStripMenuItem();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.ctxmnuNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuNtyAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuNtyExit = new System.Windows.Forms.ToolStripMenuItem();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.tmCloseAllowed = new System.Windows.Forms.Timer(this.components);
			this.mnurcUltraLineGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnurcColumnsDefault = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcUltraLineGridSep2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcInsertLine = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcAppendLine = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcDeleteLine = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcUltraLineGridSep3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcTableExtractRoot = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcLineHeaderDataFormat = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcLinePatternFormatting = new System.Windows.Forms.ToolStripMenuItem();
			this.mnurcUltraLineGridSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnurcLineHeaderStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.tbbtnMail = new System.Windows.Forms.ToolStripButton();
			this.toolStripContainerMain.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainerMain.ContentPanel.SuspendLayout();
			this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
			this.toolStripContainerMain.SuspendLayout();
			this.tlbLineData.SuspendLayout();
			this.sbMain.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGridTags)).BeginInit();
			this.toolStripContainerStatus.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainerStatus.ContentPanel.SuspendLayout();
			this.toolStripContainerStatus.TopToolStripPanel.SuspendLayout();
			this.toolStripContainerStatus.SuspendLayout();
			this.sbDocStat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImageSelect)).BeginInit();
			this.tlbAnchorConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGridLineData)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.tlbImageDisplay.SuspendLayout();
			this.tlbDocumentAction.SuspendLayout();
			this.mnuTagFromGrid.SuspendLayout();
			this.mnuPseudo.SuspendLayout();
			this.mnurcTableExtract.SuspendLayout();
			this.mnurcTableExtractCol.SuspendLayout();
			this.ctxmnuNotify.SuspendLayout();
			this.mnurcUltraLineGrid.SuspendLayout();
			this.SuspendLayout();
			//
			// toolStripContainerMain
			//
			// 
			// toolStripContainerMain.BottomToolStripPanel
			// 
			this.toolStripContainerMain.BottomToolStripPanel.Controls.Add(this.tlbLineData);
			this.toolStripContainerMain.BottomToolStripPanel.Controls.Add(this.sbMain);
			// 
			// toolStripContainerMain.ContentPanel
			// 
			this.toolStripContainerMain.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainerMain.ContentPanel.Size = new System.Drawing.Size(1246, 529);
			this.toolStripContainerMain.ContentPanel.Load += new System.EventHandler(this.toolStripContainer1_ContentPanel_Load);
			this.toolStripContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainerMain.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainerMain.Name = "toolStripContainerMain";
			this.toolStripContainerMain.Size = new System.Drawing.Size(1246, 664);
			this.toolStripContainerMain.TabIndex = 22;
			this.toolStripContainerMain.Text = "toolStripContainer1";
			// 
			// toolStripContainerMain.TopToolStripPanel
			// 
			this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.menuStrip1);
			this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.tlbImageDisplay);
			this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.tlbDocumentAction);
			this.toolStripContainerMain.TopToolStripPanel.Resize += new System.EventHandler(this.toolStripContainerMain_TopToolStripPanel_Resize);
			// 
			// tlbLineData
			// 
			this.tlbLineData.Dock = System.Windows.Forms.DockStyle.None;
			this.tlbLineData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbtnLineAdd,
            this.tbbtnLineDelete,
            this.tbbtnLineMoveUp,
            this.tbbtnLineMoveDown,
            this.tbbtnLineCheck,
            this.tbbtnLineSep1,
            this.btnLineDataDefault,
            this.btnLineExtractConfig,
            this.btnLineExtractBoundary,
            this.btnLineExtractColumns,
            this.tbbtnLineProperties,
            this.tbbtnLineExtract});
			this.tlbLineData.Location = new System.Drawing.Point(3, 0);
			this.tlbLineData.Name = "tlbLineData";
			this.tlbLineData.Size = new System.Drawing.Size(271, 25);
			this.tlbLineData.TabIndex = 27;
			// 
			// tbbtnLineAdd
			// 
			this.tbbtnLineAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineAdd.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineAdd.Image")));
			this.tbbtnLineAdd.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineAdd.Name = "tbbtnLineAdd";
			this.tbbtnLineAdd.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineAdd.Text = "Add Line";
			this.tbbtnLineAdd.Click += new System.EventHandler(this.tbbtnLineAdd_Click);
			// 
			// tbbtnLineDelete
			// 
			this.tbbtnLineDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineDelete.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineDelete.Image")));
			this.tbbtnLineDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineDelete.Name = "tbbtnLineDelete";
			this.tbbtnLineDelete.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineDelete.Text = "Delete Line";
			this.tbbtnLineDelete.Click += new System.EventHandler(this.tbbtnLineDelete_Click);
			// 
			// tbbtnLineMoveUp
			// 
			this.tbbtnLineMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineMoveUp.Image")));
			this.tbbtnLineMoveUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineMoveUp.Name = "tbbtnLineMoveUp";
			this.tbbtnLineMoveUp.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineMoveUp.Text = "Move Line Up";
			this.tbbtnLineMoveUp.Click += new System.EventHandler(this.tbbtnLineMoveUp_Click);
			// 
			// tbbtnLineMoveDown
			// 
			this.tbbtnLineMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineMoveDown.Image")));
			this.tbbtnLineMoveDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineMoveDown.Name = "tbbtnLineMoveDown";
			this.tbbtnLineMoveDown.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineMoveDown.Text = "Move Line Down";
			this.tbbtnLineMoveDown.Click += new System.EventHandler(this.tbbtnLineMoveDown_Click);
			// 
			// tbbtnLineCheck
			// 
			this.tbbtnLineCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineCheck.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineCheck.Image")));
			this.tbbtnLineCheck.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineCheck.Name = "tbbtnLineCheck";
			this.tbbtnLineCheck.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineCheck.Text = "Check";
			this.tbbtnLineCheck.Click += new System.EventHandler(this.tbbtnLineCheck_Click);
			// 
			// tbbtnLineSep1
			// 
			this.tbbtnLineSep1.Name = "tbbtnLineSep1";
			this.tbbtnLineSep1.Size = new System.Drawing.Size(6, 25);
			// 
			// btnLineDataDefault
			// 
			this.btnLineDataDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLineDataDefault.Image = ((System.Drawing.Image)(resources.GetObject("btnLineDataDefault.Image")));
			this.btnLineDataDefault.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnLineDataDefault.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLineDataDefault.Name = "btnLineDataDefault";
			this.btnLineDataDefault.Size = new System.Drawing.Size(23, 22);
			this.btnLineDataDefault.Text = "Line level data standard viewing/editing";
			this.btnLineDataDefault.Click += new System.EventHandler(this.btnLineDataDefault_Click);
			// 
			// btnLineExtractConfig
			// 
			this.btnLineExtractConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLineExtractConfig.Image = ((System.Drawing.Image)(resources.GetObject("btnLineExtractConfig.Image")));
			this.btnLineExtractConfig.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnLineExtractConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLineExtractConfig.Name = "btnLineExtractConfig";
			this.btnLineExtractConfig.Size = new System.Drawing.Size(23, 22);
			this.btnLineExtractConfig.Text = "Configure line level extraction";
			this.btnLineExtractConfig.Click += new System.EventHandler(this.btnLineExtractConfig_Click);
			// 
			// btnLineExtractBoundary
			// 
			this.btnLineExtractBoundary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLineExtractBoundary.Image = ((System.Drawing.Image)(resources.GetObject("btnLineExtractBoundary.Image")));
			this.btnLineExtractBoundary.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnLineExtractBoundary.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLineExtractBoundary.Name = "btnLineExtractBoundary";
			this.btnLineExtractBoundary.Size = new System.Drawing.Size(23, 22);
			this.btnLineExtractBoundary.Text = "Configure table extraction boundary";
			this.btnLineExtractBoundary.Click += new System.EventHandler(this.btnLineExtractBoundary_Click);
			// 
			// btnLineExtractColumns
			// 
			this.btnLineExtractColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLineExtractColumns.Image = ((System.Drawing.Image)(resources.GetObject("btnLineExtractColumns.Image")));
			this.btnLineExtractColumns.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnLineExtractColumns.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLineExtractColumns.Name = "btnLineExtractColumns";
			this.btnLineExtractColumns.Size = new System.Drawing.Size(23, 22);
			this.btnLineExtractColumns.Text = "Configure table extraction columns";
			this.btnLineExtractColumns.Click += new System.EventHandler(this.btnLineExtractColumns_Click);
			// 
			// tbbtnLineProperties
			// 
			this.tbbtnLineProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineProperties.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineProperties.Image")));
			this.tbbtnLineProperties.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineProperties.Name = "tbbtnLineProperties";
			this.tbbtnLineProperties.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineProperties.Text = "Properties";
			this.tbbtnLineProperties.Click += new System.EventHandler(this.tbbtnLineProperties_Click);
			// 
			// tbbtnLineExtract
			// 
			this.tbbtnLineExtract.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineExtract.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineExtract.Image")));
			this.tbbtnLineExtract.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineExtract.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineExtract.Name = "tbbtnLineExtract";
			this.tbbtnLineExtract.Size = new System.Drawing.Size(23, 22);
			this.tbbtnLineExtract.Text = "Extract Lines";
			this.tbbtnLineExtract.Click += new System.EventHandler(this.tbbtnLineExtract_Click);
			// 
			// sbMain
			// 
			this.sbMain.Dock = System.Windows.Forms.DockStyle.None;
			this.sbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sblblCurEnv,
            this.sblblMain});
			this.sbMain.Location = new System.Drawing.Point(0, 25);
			this.sbMain.Name = "sbMain";
			this.sbMain.Size = new System.Drawing.Size(1246, 24);
			this.sbMain.TabIndex = 24;
			this.sbMain.Text = "statusStrip1";
			// 
			// sblblCurEnv
			// 
			this.sblblCurEnv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.sblblCurEnv.Name = "sblblCurEnv";
			this.sblblCurEnv.Size = new System.Drawing.Size(0, 19);
			// 
			// sblblMain
			// 
			this.sblblMain.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
			this.sblblMain.Name = "sblblMain";
			this.sblblMain.Size = new System.Drawing.Size(63, 19);
			this.sblblMain.Text = "sblblMain";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.ultraGridLineData);
			this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
			this.splitContainer1.Size = new System.Drawing.Size(1246, 529);
			this.splitContainer1.SplitterDistance = 330;
			this.splitContainer1.TabIndex = 0;
			this.splitContainer1.TabStop = false;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.uctlImageDisplay);
			this.splitContainer2.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer2_Panel1_Paint);
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
			this.splitContainer2.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer2_Panel2_Paint);
			this.splitContainer2.Size = new System.Drawing.Size(1246, 330);
			this.splitContainer2.SplitterDistance = 516;
			this.splitContainer2.TabIndex = 0;
			this.splitContainer2.TabStop = false;
			// 
			// uctlImageDisplay
			// 
			this.uctlImageDisplay.AnnotationContextMenu = true;
			this.uctlImageDisplay.BandingMode = DbImageViewer.uctlImageViewer.BandingEnums.None;
			this.uctlImageDisplay.DisplayAnnotations = false;
			this.uctlImageDisplay.DisplayHeader = true;
			this.uctlImageDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uctlImageDisplay.FileName = "";
			this.uctlImageDisplay.FitPage = true;
			this.uctlImageDisplay.FontName = "Arial";
			this.uctlImageDisplay.FontSize = 20;
			this.uctlImageDisplay.HighlightAlpha = ((short)(100));
			this.uctlImageDisplay.HighlightAnnotations = false;
			this.uctlImageDisplay.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
			this.uctlImageDisplay.Location = new System.Drawing.Point(0, 0);
			this.uctlImageDisplay.MultiPage = false;
			this.uctlImageDisplay.Name = "uctlImageDisplay";
			this.uctlImageDisplay.NewAnnotationMode = DbImageViewer.uctlImageViewer.AnnotationEnum.Zoom;
			this.uctlImageDisplay.NoteBackColor = System.Drawing.Color.Yellow;
			this.uctlImageDisplay.NoteForeColor = System.Drawing.Color.Black;
			this.uctlImageDisplay.PageIdx = 0;
			this.uctlImageDisplay.PagesCount = 0;
			this.uctlImageDisplay.Rotation = DbImageViewer.uctlImageViewer.RotationEnums.None;
			this.uctlImageDisplay.Size = new System.Drawing.Size(516, 330);
			this.uctlImageDisplay.TabIndex = 0;
			this.uctlImageDisplay.Tag = "XC";
			this.uctlImageDisplay.Load += new System.EventHandler(this.uctlImageDisplay_Load);
			this.uctlImageDisplay.AnnotationEdited += new DbImageViewer.AnnotationEdited(this.uctlImageDisplay_AnnotationEdited);
			this.uctlImageDisplay.AnnotationSelected += new DbImageViewer.AnnotationSelected(this.uctlImageDisplay_AnnotationSelected);
			this.uctlImageDisplay.AnnotationCreated += new DbImageViewer.AnnotationCreated(this.uctlImageDisplay_AnnotationCreated);
			this.uctlImageDisplay.AnnotationDoubleClicked += new DbImageViewer.AnnotationDoubleClicked(this.uctlImageDisplay_AnnotationDoubleClicked);
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.ultraGridTags);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.toolStripContainerStatus);
			this.splitContainer3.Size = new System.Drawing.Size(726, 330);
			this.splitContainer3.SplitterDistance = 93;
			this.splitContainer3.TabIndex = 0;
			this.splitContainer3.TabStop = false;
			// 
			// ultraGridTags
			// 
			appearance10.BackColor = System.Drawing.SystemColors.Window;
			appearance10.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.ultraGridTags.DisplayLayout.Appearance = appearance10;
			ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			ultraGridColumn4.Header.VisiblePosition = 0;
			ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			ultraGridColumn7.Header.VisiblePosition = 1;
			ultraGridColumn7.Width = 86;
			ultraGridColumn8.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			ultraGridColumn8.Header.VisiblePosition = 2;
			ultraGridColumn8.Width = 86;
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn4,
            ultraGridColumn7,
            ultraGridColumn8});
			this.ultraGridTags.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.ultraGridTags.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.ultraGridTags.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance11.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance11.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGridTags.DisplayLayout.GroupByBox.Appearance = appearance11;
			appearance12.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGridTags.DisplayLayout.GroupByBox.BandLabelAppearance = appearance12;
			this.ultraGridTags.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance13.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance13.BackColor2 = System.Drawing.SystemColors.Control;
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGridTags.DisplayLayout.GroupByBox.PromptAppearance = appearance13;
			this.ultraGridTags.DisplayLayout.MaxColScrollRegions = 1;
			this.ultraGridTags.DisplayLayout.MaxRowScrollRegions = 1;
			this.ultraGridTags.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ultraGridTags.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance16.BackColor = System.Drawing.SystemColors.Window;
			this.ultraGridTags.DisplayLayout.Override.CardAreaAppearance = appearance16;
			appearance17.BorderColor = System.Drawing.Color.Silver;
			appearance17.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.ultraGridTags.DisplayLayout.Override.CellAppearance = appearance17;
			this.ultraGridTags.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.ultraGridTags.DisplayLayout.Override.CellPadding = 0;
			appearance18.BackColor = System.Drawing.SystemColors.Control;
			appearance18.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance18.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance18.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGridTags.DisplayLayout.Override.GroupByRowAppearance = appearance18;
			appearance3.TextHAlignAsString = "Left";
			this.ultraGridTags.DisplayLayout.Override.HeaderAppearance = appearance3;
			this.ultraGridTags.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.ultraGridTags.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance4.BackColor = System.Drawing.SystemColors.Window;
			appearance4.BorderColor = System.Drawing.Color.Silver;
			this.ultraGridTags.DisplayLayout.Override.RowAppearance = appearance4;
			this.ultraGridTags.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGridTags.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
			appearance5.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ultraGridTags.DisplayLayout.Override.TemplateAddRowAppearance = appearance5;
			this.ultraGridTags.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.ultraGridTags.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.ultraGridTags.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.ultraGridTags.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ultraGridTags.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGridTags.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ultraGridTags.Location = new System.Drawing.Point(0, 0);
			this.ultraGridTags.Name = "ultraGridTags";
			this.ultraGridTags.Size = new System.Drawing.Size(726, 93);
			this.ultraGridTags.TabIndex = 23;
			this.ultraGridTags.Text = "ultraGrid1";
			this.ultraGridTags.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.ultraGridTags_BeforeEnterEditMode);
			this.ultraGridTags.AfterExitEditMode += new System.EventHandler(this.ultraGridTags_AfterExitEditMode);
			this.ultraGridTags.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.ultraGridTags_Error);
			this.ultraGridTags.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridTags_MouseDown);
			this.ultraGridTags.Enter += new System.EventHandler(this.ultraGridTags_Enter);
			this.ultraGridTags.Click += new System.EventHandler(this.ultraGridTags_Click);
			this.ultraGridTags.AfterEnterEditMode += new System.EventHandler(this.ultraGridTags_AfterEnterEditMode);
			this.ultraGridTags.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraGridTags_KeyDown);
			this.ultraGridTags.AfterCellActivate += new System.EventHandler(this.ultraGridTags_AfterCellActivate);
			this.ultraGridTags.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraGridTags_MouseUp);
			this.ultraGridTags.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ultraGridTags_BeforeCellActivate);
			this.ultraGridTags.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraGridTags_KeyPress);
			this.ultraGridTags.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGridTags_InitializeLayout);
			this.ultraGridTags.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.ultraGridTags_DoubleClickCell);
			this.ultraGridTags.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ultraGridTags_KeyUp);
			// 
			// toolStripContainerStatus
			// 
			// 
			// toolStripContainerStatus.BottomToolStripPanel
			// 
			this.toolStripContainerStatus.BottomToolStripPanel.Controls.Add(this.sbDocStat);
			// 
			// toolStripContainerStatus.ContentPanel
			// 
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.cmdChangeHoldReason);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.cmdQuit);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.cmdSkip);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.cmdOnHold);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.cmdCheck);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.cmdAccept);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.picImageSelect);
			this.toolStripContainerStatus.ContentPanel.Controls.Add(this.txtStatus);
			this.toolStripContainerStatus.ContentPanel.Size = new System.Drawing.Size(726, 186);
			this.toolStripContainerStatus.ContentPanel.Load += new System.EventHandler(this.toolStripContainerStatus_ContentPanel_Load_1);
			this.toolStripContainerStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainerStatus.LeftToolStripPanelVisible = false;
			this.toolStripContainerStatus.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainerStatus.Name = "toolStripContainerStatus";
			this.toolStripContainerStatus.RightToolStripPanelVisible = false;
			this.toolStripContainerStatus.Size = new System.Drawing.Size(726, 233);
			this.toolStripContainerStatus.TabIndex = 0;
			this.toolStripContainerStatus.Text = "toolStripContainer1";
			// 
			// toolStripContainerStatus.TopToolStripPanel
			// 
			this.toolStripContainerStatus.TopToolStripPanel.Controls.Add(this.tlbAnchorConfig);
			// 
			// sbDocStat
			// 
			this.sbDocStat.Dock = System.Windows.Forms.DockStyle.None;
			this.sbDocStat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sblblDocStat});
			this.sbDocStat.Location = new System.Drawing.Point(0, 0);
			this.sbDocStat.Name = "sbDocStat";
			this.sbDocStat.Size = new System.Drawing.Size(726, 22);
			this.sbDocStat.SizingGrip = false;
			this.sbDocStat.TabIndex = 0;
			// 
			// sblblDocStat
			// 
			this.sblblDocStat.Name = "sblblDocStat";
			this.sblblDocStat.Size = new System.Drawing.Size(118, 17);
			this.sblblDocStat.Text = "toolStripStatusLabel1";
			// 
			// cmdChangeHoldReason
			// 
			this.cmdChangeHoldReason.Enabled = false;
			this.cmdChangeHoldReason.Location = new System.Drawing.Point(287, 83);
			this.cmdChangeHoldReason.Name = "cmdChangeHoldReason";
			this.cmdChangeHoldReason.Size = new System.Drawing.Size(103, 23);
			this.cmdChangeHoldReason.TabIndex = 7;
			this.cmdChangeHoldReason.Text = "Change Hold";
			this.cmdChangeHoldReason.UseVisualStyleBackColor = true;
			this.cmdChangeHoldReason.Click += new System.EventHandler(this.cmdChangeHoldReason_Click);
			// 
			// cmdQuit
			// 
			this.cmdQuit.Location = new System.Drawing.Point(287, 138);
			this.cmdQuit.Name = "cmdQuit";
			this.cmdQuit.Size = new System.Drawing.Size(103, 23);
			this.cmdQuit.TabIndex = 6;
			this.cmdQuit.Text = "Quit";
			this.cmdQuit.UseVisualStyleBackColor = true;
			this.cmdQuit.Click += new System.EventHandler(this.cmdQuit_Click);
			// 
			// cmdSkip
			// 
			this.cmdSkip.Location = new System.Drawing.Point(287, 109);
			this.cmdSkip.Name = "cmdSkip";
			this.cmdSkip.Size = new System.Drawing.Size(103, 23);
			this.cmdSkip.TabIndex = 5;
			this.cmdSkip.Text = "Skip";
			this.cmdSkip.UseVisualStyleBackColor = true;
			this.cmdSkip.Click += new System.EventHandler(this.cmdSkip_Click);
			// 
			// cmdOnHold
			// 
			this.cmdOnHold.Location = new System.Drawing.Point(287, 57);
			this.cmdOnHold.Name = "cmdOnHold";
			this.cmdOnHold.Size = new System.Drawing.Size(103, 23);
			this.cmdOnHold.TabIndex = 4;
			this.cmdOnHold.Text = "On Hold";
			this.cmdOnHold.UseVisualStyleBackColor = true;
			this.cmdOnHold.Click += new System.EventHandler(this.cmdOnHold_Click);
			// 
			// cmdCheck
			// 
			this.cmdCheck.Location = new System.Drawing.Point(287, 30);
			this.cmdCheck.Name = "cmdCheck";
			this.cmdCheck.Size = new System.Drawing.Size(103, 23);
			this.cmdCheck.TabIndex = 3;
			this.cmdCheck.Text = "Check";
			this.cmdCheck.UseVisualStyleBackColor = true;
			this.cmdCheck.Click += new System.EventHandler(this.cmdCheck_Click);
			// 
			// cmdAccept
			// 
			this.cmdAccept.Location = new System.Drawing.Point(287, 3);
			this.cmdAccept.Name = "cmdAccept";
			this.cmdAccept.Size = new System.Drawing.Size(103, 25);
			this.cmdAccept.TabIndex = 2;
			this.cmdAccept.Text = "Accept";
			this.cmdAccept.UseVisualStyleBackColor = true;
			this.cmdAccept.Click += new System.EventHandler(this.cmdAccept_Click);
			// 
			// picImageSelect
			// 
			this.picImageSelect.BackColor = System.Drawing.SystemColors.Window;
			this.picImageSelect.Location = new System.Drawing.Point(2, 114);
			this.picImageSelect.Name = "picImageSelect";
			this.picImageSelect.Size = new System.Drawing.Size(279, 47);
			this.picImageSelect.TabIndex = 1;
			this.picImageSelect.TabStop = false;
			this.picImageSelect.Tag = "XC";
			this.picImageSelect.Click += new System.EventHandler(this.picImageSelect_Click);
			this.picImageSelect.Paint += new System.Windows.Forms.PaintEventHandler(this.picImageSelect_Paint);
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(2, 3);
			this.txtStatus.Multiline = true;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.Size = new System.Drawing.Size(279, 105);
			this.txtStatus.TabIndex = 0;
			// 
			// tlbAnchorConfig
			// 
			this.tlbAnchorConfig.Dock = System.Windows.Forms.DockStyle.None;
			this.tlbAnchorConfig.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.tlbAnchorConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tblblPseudoData,
            this.tbtxtPseudoData,
            this.tbbtnAnchorText,
            this.tbbtnPseudoOperation,
            this.tbsepPseudoSep1,
            this.tbbtnPseudoOK,
            this.tbbtnPseudoCancel});
			this.tlbAnchorConfig.Location = new System.Drawing.Point(3, 0);
			this.tlbAnchorConfig.Name = "tlbAnchorConfig";
			this.tlbAnchorConfig.Size = new System.Drawing.Size(278, 25);
			this.tlbAnchorConfig.TabIndex = 3;
			this.tlbAnchorConfig.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tlbAnchorConfig_ItemClicked);
			// 
			// tblblPseudoData
			// 
			this.tblblPseudoData.Name = "tblblPseudoData";
			this.tblblPseudoData.Size = new System.Drawing.Size(46, 22);
			this.tblblPseudoData.Text = "Anchor";
			// 
			// tbtxtPseudoData
			// 
			this.tbtxtPseudoData.Name = "tbtxtPseudoData";
			this.tbtxtPseudoData.Size = new System.Drawing.Size(120, 25);
			this.tbtxtPseudoData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbtxtPseudoData_KeyPress);
			this.tbtxtPseudoData.TextChanged += new System.EventHandler(this.tbtxtPseudoData_TextChanged);
			this.tbtxtPseudoData.Click += new System.EventHandler(this.tbtxtPseudoData_Click);
			// 
			// tbbtnAnchorText
			// 
			this.tbbtnAnchorText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnAnchorText.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnAnchorText.Image")));
			this.tbbtnAnchorText.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnAnchorText.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnAnchorText.Name = "tbbtnAnchorText";
			this.tbbtnAnchorText.Size = new System.Drawing.Size(23, 22);
			this.tbbtnAnchorText.Text = "Configure Text";
			this.tbbtnAnchorText.Click += new System.EventHandler(this.tbbtnAnchorText_Click);
			// 
			// tbbtnPseudoOperation
			// 
			this.tbbtnPseudoOperation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnPseudoOperation.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnPseudoOperation.Image")));
			this.tbbtnPseudoOperation.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnPseudoOperation.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnPseudoOperation.Name = "tbbtnPseudoOperation";
			this.tbbtnPseudoOperation.Size = new System.Drawing.Size(23, 22);
			this.tbbtnPseudoOperation.Text = "Configure Boundary";
			this.tbbtnPseudoOperation.Click += new System.EventHandler(this.tbbtnPseudoOperation_Click);
			// 
			// tbsepPseudoSep1
			// 
			this.tbsepPseudoSep1.Name = "tbsepPseudoSep1";
			this.tbsepPseudoSep1.Size = new System.Drawing.Size(6, 25);
			// 
			// tbbtnPseudoOK
			// 
			this.tbbtnPseudoOK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnPseudoOK.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnPseudoOK.Image")));
			this.tbbtnPseudoOK.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnPseudoOK.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnPseudoOK.Name = "tbbtnPseudoOK";
			this.tbbtnPseudoOK.Size = new System.Drawing.Size(23, 22);
			this.tbbtnPseudoOK.Text = "Accept Anchor";
			this.tbbtnPseudoOK.Click += new System.EventHandler(this.tbbtnPseudoOK_Click);
			// 
			// tbbtnPseudoCancel
			// 
			this.tbbtnPseudoCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnPseudoCancel.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnPseudoCancel.Image")));
			this.tbbtnPseudoCancel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnPseudoCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnPseudoCancel.Name = "tbbtnPseudoCancel";
			this.tbbtnPseudoCancel.Size = new System.Drawing.Size(23, 22);
			this.tbbtnPseudoCancel.Text = "Cancel Anchor";
			this.tbbtnPseudoCancel.Click += new System.EventHandler(this.tbbtnPseudoCancel_Click);
			// 
			// ultraGridLineData
			// 
			this.ultraGridLineData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.ultraGridLineData.DisplayLayout.Appearance = appearance1;
			this.ultraGridLineData.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.ultraGridLineData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGridLineData.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGridLineData.DisplayLayout.GroupByBox.BandLabelAppearance = appearance14;
			this.ultraGridLineData.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance15.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance15.BackColor2 = System.Drawing.SystemColors.Control;
			appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGridLineData.DisplayLayout.GroupByBox.PromptAppearance = appearance15;
			this.ultraGridLineData.DisplayLayout.MaxColScrollRegions = 1;
			this.ultraGridLineData.DisplayLayout.MaxRowScrollRegions = 1;
			this.ultraGridLineData.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ultraGridLineData.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance6.BackColor = System.Drawing.SystemColors.Window;
			this.ultraGridLineData.DisplayLayout.Override.CardAreaAppearance = appearance6;
			appearance7.BorderColor = System.Drawing.Color.Silver;
			appearance7.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.ultraGridLineData.DisplayLayout.Override.CellAppearance = appearance7;
			this.ultraGridLineData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.ultraGridLineData.DisplayLayout.Override.CellPadding = 0;
			appearance8.BackColor = System.Drawing.SystemColors.Control;
			appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance8.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGridLineData.DisplayLayout.Override.GroupByRowAppearance = appearance8;
			appearance9.TextHAlignAsString = "Left";
			this.ultraGridLineData.DisplayLayout.Override.HeaderAppearance = appearance9;
			this.ultraGridLineData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.ultraGridLineData.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance19.BackColor = System.Drawing.SystemColors.Window;
			appearance19.BorderColor = System.Drawing.Color.Silver;
			this.ultraGridLineData.DisplayLayout.Override.RowAppearance = appearance19;
			this.ultraGridLineData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGridLineData.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
			appearance20.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ultraGridLineData.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
			this.ultraGridLineData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.ultraGridLineData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.ultraGridLineData.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ultraGridLineData.Location = new System.Drawing.Point(47, 6);
			this.ultraGridLineData.Name = "ultraGridLineData";
			this.ultraGridLineData.Size = new System.Drawing.Size(1152, 174);
			this.ultraGridLineData.TabIndex = 22;
			this.ultraGridLineData.Text = "ultraGrid1";
			this.ultraGridLineData.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.ultraGridLineData_BeforeEnterEditMode);
			this.ultraGridLineData.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.ultraGridLineData_Error);
			this.ultraGridLineData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridLineData_MouseDown);
			this.ultraGridLineData.BeforeColumnChooserDisplayed += new Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventHandler(this.ultraGridLineData_BeforeColumnChooserDisplayed);
			this.ultraGridLineData.BeforeRowEditTemplateClosed += new Infragistics.Win.UltraWinGrid.BeforeRowEditTemplateClosedEventHandler(this.ultraGridLineData_BeforeRowEditTemplateClosed);
			this.ultraGridLineData.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.ultraGridLineData_AfterColPosChanged);
			this.ultraGridLineData.Enter += new System.EventHandler(this.ultraGridLineData_Enter);
			this.ultraGridLineData.Click += new System.EventHandler(this.ultraGridLineData_Click);
			this.ultraGridLineData.AfterEnterEditMode += new System.EventHandler(this.ultraGridLineData_AfterEnterEditMode);
			this.ultraGridLineData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraGridLineData_KeyDown);
			this.ultraGridLineData.DragDrop += new System.Windows.Forms.DragEventHandler(this.ultraGridLineData_DragDrop);
			this.ultraGridLineData.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.ultraGridLineData_BeforeRowDeactivate);
			this.ultraGridLineData.AfterCellActivate += new System.EventHandler(this.ultraGridLineData_AfterCellActivate);
			this.ultraGridLineData.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ultraGridLineData_InitializeRow);
			this.ultraGridLineData.BeforeRowFixedStateChanged += new Infragistics.Win.UltraWinGrid.BeforeRowFixedStateChangedEventHandler(this.ultraGridLineData_BeforeRowFixedStateChanged);
			this.ultraGridLineData.BeforeRowInsert += new Infragistics.Win.UltraWinGrid.BeforeRowInsertEventHandler(this.ultraGridLineData_BeforeRowInsert);
			this.ultraGridLineData.DragOver += new System.Windows.Forms.DragEventHandler(this.ultraGridLineData_DragOver);
			this.ultraGridLineData.SelectionDrag += new System.ComponentModel.CancelEventHandler(this.ultraGridLineData_SelectionDrag);
			this.ultraGridLineData.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.ultraGridLineData_BeforeRowUpdate);
			this.ultraGridLineData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraGridLineData_MouseUp);
			this.ultraGridLineData.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ultraGridLineData_BeforeCellActivate);
			this.ultraGridLineData.AfterRowFixedStateChanged += new Infragistics.Win.UltraWinGrid.AfterRowFixedStateChangedEventHandler(this.ultraGridLineData_AfterRowFixedStateChanged);
			this.ultraGridLineData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraGridLineData_KeyPress);
			this.ultraGridLineData.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ultraGridLineData_AfterRowInsert);
			this.ultraGridLineData.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGridLineData_InitializeLayout);
			this.ultraGridLineData.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.ultraGridLineData_DoubleClickCell);
			this.ultraGridLineData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ultraGridLineData_KeyUp);
			this.ultraGridLineData.AfterRowEditTemplateClosed += new Infragistics.Win.UltraWinGrid.AfterRowEditTemplateClosedEventHandler(this.ultraGridLineData_AfterRowEditTemplateClosed);
			this.ultraGridLineData.BeforeColPosChanged += new Infragistics.Win.UltraWinGrid.BeforeColPosChangedEventHandler(this.ultraGridLineData_BeforeColPosChanged);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.gotoToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1246, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPrint,
            this.mnuFileSeparator1,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// mnuPrint
			// 
			this.mnuPrint.Name = "mnuPrint";
			this.mnuPrint.Size = new System.Drawing.Size(99, 22);
			this.mnuPrint.Text = "Print";
			this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
			// 
			// mnuFileSeparator1
			// 
			this.mnuFileSeparator1.Name = "mnuFileSeparator1";
			this.mnuFileSeparator1.Size = new System.Drawing.Size(96, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDisplayRowIndexes,
            this.mnuShowLineFilterBar,
            this.mnuShowHidden,
            this.mnuShowDocumentActionToolbar});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.viewToolStripMenuItem.Text = "&View";
			this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
			// 
			// mnuDisplayRowIndexes
			// 
			this.mnuDisplayRowIndexes.Name = "mnuDisplayRowIndexes";
			this.mnuDisplayRowIndexes.Size = new System.Drawing.Size(255, 22);
			this.mnuDisplayRowIndexes.Text = "Display line indexes";
			this.mnuDisplayRowIndexes.Click += new System.EventHandler(this.mnuDisplayRowIndexes_Click);
			// 
			// mnuShowLineFilterBar
			// 
			this.mnuShowLineFilterBar.Name = "mnuShowLineFilterBar";
			this.mnuShowLineFilterBar.Size = new System.Drawing.Size(255, 22);
			this.mnuShowLineFilterBar.Text = "Show Line Level Filter Bar";
			this.mnuShowLineFilterBar.Click += new System.EventHandler(this.mnuShowLineFilterBar_Click);
			// 
			// mnuShowHidden
			// 
			this.mnuShowHidden.Name = "mnuShowHidden";
			this.mnuShowHidden.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
			this.mnuShowHidden.Size = new System.Drawing.Size(255, 22);
			this.mnuShowHidden.Text = "Show hidden fields";
			this.mnuShowHidden.Click += new System.EventHandler(this.mnuShowHidden_Click);
			// 
			// mnuShowDocumentActionToolbar
			// 
			this.mnuShowDocumentActionToolbar.Name = "mnuShowDocumentActionToolbar";
			this.mnuShowDocumentActionToolbar.Size = new System.Drawing.Size(255, 22);
			this.mnuShowDocumentActionToolbar.Text = "Show document actioning toolbar";
			this.mnuShowDocumentActionToolbar.Click += new System.EventHandler(this.mnuShowDocumentActionToolbar_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuServerConnection,
            this.toolStripSeparator2,
            this.mnuDelete,
            this.mnuSaveUserData,
            this.toolStripSeparator4,
            this.mnuSecondary,
            this.mnuDisplayAnchors,
            this.mnuExtractTags,
            this.mnuExtractLineData,
            this.mnuFilterDocument,
            this.mnuExtractionProcessing,
            this.mnuDeleteTemplate,
            this.mnuReidentify,
            this.mnuProperties});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.toolsToolStripMenuItem.Text = "&Tools";
			this.toolsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.toolsToolStripMenuItem_DropDownOpening);
			// 
			// mnuServerConnection
			// 
			this.mnuServerConnection.Name = "mnuServerConnection";
			this.mnuServerConnection.Size = new System.Drawing.Size(202, 22);
			this.mnuServerConnection.Text = "Server Connection";
			this.mnuServerConnection.Click += new System.EventHandler(this.mnuServerConnection_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(199, 6);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.Size = new System.Drawing.Size(202, 22);
			this.mnuDelete.Text = "Delete Document";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// mnuSaveUserData
			// 
			this.mnuSaveUserData.Name = "mnuSaveUserData";
			this.mnuSaveUserData.Size = new System.Drawing.Size(202, 22);
			this.mnuSaveUserData.Text = "Save User Data";
			this.mnuSaveUserData.Click += new System.EventHandler(this.mnuSaveUserData_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(199, 6);
			// 
			// mnuSecondary
			// 
			this.mnuSecondary.Name = "mnuSecondary";
			this.mnuSecondary.Size = new System.Drawing.Size(202, 22);
			this.mnuSecondary.Text = "Secondary Identification";
			this.mnuSecondary.Click += new System.EventHandler(this.mnuSecondary_Click);
			// 
			// mnuDisplayAnchors
			// 
			this.mnuDisplayAnchors.Name = "mnuDisplayAnchors";
			this.mnuDisplayAnchors.Size = new System.Drawing.Size(202, 22);
			this.mnuDisplayAnchors.Text = "Display Anchors";
			this.mnuDisplayAnchors.Click += new System.EventHandler(this.mnuDisplayAnchors_Click);
			// 
			// mnuExtractTags
			// 
			this.mnuExtractTags.Name = "mnuExtractTags";
			this.mnuExtractTags.Size = new System.Drawing.Size(202, 22);
			this.mnuExtractTags.Text = "Extract Tags";
			this.mnuExtractTags.Click += new System.EventHandler(this.mnuExtractTags_Click);
			// 
			// mnuExtractLineData
			// 
			this.mnuExtractLineData.Name = "mnuExtractLineData";
			this.mnuExtractLineData.Size = new System.Drawing.Size(202, 22);
			this.mnuExtractLineData.Text = "Extract Line Data";
			this.mnuExtractLineData.Click += new System.EventHandler(this.mnuExtractLineData_Click);
			// 
			// mnuFilterDocument
			// 
			this.mnuFilterDocument.Name = "mnuFilterDocument";
			this.mnuFilterDocument.Size = new System.Drawing.Size(202, 22);
			this.mnuFilterDocument.Text = "Filter Document";
			this.mnuFilterDocument.Click += new System.EventHandler(this.mnuFilterDocument_Click);
			// 
			// mnuExtractionProcessing
			// 
			this.mnuExtractionProcessing.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuResetTagExtraction,
            this.mnuResetLineExtraction,
            this.mnuResetAllExtraction,
            this.mnuUndoAllChanges});
			this.mnuExtractionProcessing.Name = "mnuExtractionProcessing";
			this.mnuExtractionProcessing.Size = new System.Drawing.Size(202, 22);
			this.mnuExtractionProcessing.Text = "Extraction processing";
			this.mnuExtractionProcessing.Click += new System.EventHandler(this.mnuExtractionProcessing_Click);
			// 
			// mnuResetTagExtraction
			// 
			this.mnuResetTagExtraction.Name = "mnuResetTagExtraction";
			this.mnuResetTagExtraction.Size = new System.Drawing.Size(206, 22);
			this.mnuResetTagExtraction.Text = "Reset tags";
			this.mnuResetTagExtraction.Click += new System.EventHandler(this.mnuResetTagExtraction_Click);
			// 
			// mnuResetLineExtraction
			// 
			this.mnuResetLineExtraction.Name = "mnuResetLineExtraction";
			this.mnuResetLineExtraction.Size = new System.Drawing.Size(206, 22);
			this.mnuResetLineExtraction.Text = "Reset line level extraction";
			this.mnuResetLineExtraction.Click += new System.EventHandler(this.mnuResetLineExtraction_Click);
			// 
			// mnuResetAllExtraction
			// 
			this.mnuResetAllExtraction.Name = "mnuResetAllExtraction";
			this.mnuResetAllExtraction.Size = new System.Drawing.Size(206, 22);
			this.mnuResetAllExtraction.Text = "Reset all extraction";
			this.mnuResetAllExtraction.Click += new System.EventHandler(this.mnuResetAllExtraction_Click);
			// 
			// mnuUndoAllChanges
			// 
			this.mnuUndoAllChanges.Name = "mnuUndoAllChanges";
			this.mnuUndoAllChanges.Size = new System.Drawing.Size(206, 22);
			this.mnuUndoAllChanges.Text = "Undo all changes";
			this.mnuUndoAllChanges.Click += new System.EventHandler(this.mnuUndoAllChanges_Click);
			// 
			// mnuDeleteTemplate
			// 
			this.mnuDeleteTemplate.Name = "mnuDeleteTemplate";
			this.mnuDeleteTemplate.Size = new System.Drawing.Size(202, 22);
			this.mnuDeleteTemplate.Text = "Delete Template";
			this.mnuDeleteTemplate.Click += new System.EventHandler(this.mnuDeleteTemplate_Click);
			// 
			// mnuReidentify
			// 
			this.mnuReidentify.Name = "mnuReidentify";
			this.mnuReidentify.Size = new System.Drawing.Size(202, 22);
			this.mnuReidentify.Text = "Re-identify and extract";
			this.mnuReidentify.Click += new System.EventHandler(this.mnuReidentify_Click);
			// 
			// mnuProperties
			// 
			this.mnuProperties.Name = "mnuProperties";
			this.mnuProperties.Size = new System.Drawing.Size(202, 22);
			this.mnuProperties.Text = "Properties";
			this.mnuProperties.Click += new System.EventHandler(this.mnuProperties_Click);
			// 
			// gotoToolStripMenuItem
			// 
			this.gotoToolStripMenuItem.Name = "gotoToolStripMenuItem";
			this.gotoToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
			this.gotoToolStripMenuItem.Text = "&Goto";
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelp,
            this.mnuHelpSep1,
            this.mnuhelpConnectionProperties,
            this.mnuHelpSep3,
            this.mnuhelpTemplateProperties,
            this.mnuHelpSep2,
            this.aboutToolStripMenuItem,
            this.mnuChangeEnvironment,
            this.mnuChangeUser,
            this.mnuChangePassword,
            this.mnuChangeLanguage});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			this.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(this.helpToolStripMenuItem_DropDownOpening);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.mnuHelp.Size = new System.Drawing.Size(192, 22);
			this.mnuHelp.Text = "DbCapture Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// mnuHelpSep1
			// 
			this.mnuHelpSep1.Name = "mnuHelpSep1";
			this.mnuHelpSep1.Size = new System.Drawing.Size(189, 6);
			// 
			// mnuhelpConnectionProperties
			// 
			this.mnuhelpConnectionProperties.Name = "mnuhelpConnectionProperties";
			this.mnuhelpConnectionProperties.Size = new System.Drawing.Size(192, 22);
			this.mnuhelpConnectionProperties.Text = "Connection Properties";
			this.mnuhelpConnectionProperties.Click += new System.EventHandler(this.mnuhelpConnectionProperties_Click);
			// 
			// mnuHelpSep3
			// 
			this.mnuHelpSep3.Name = "mnuHelpSep3";
			this.mnuHelpSep3.Size = new System.Drawing.Size(189, 6);
			// 
			// mnuhelpTemplateProperties
			// 
			this.mnuhelpTemplateProperties.Name = "mnuhelpTemplateProperties";
			this.mnuhelpTemplateProperties.Size = new System.Drawing.Size(192, 22);
			this.mnuhelpTemplateProperties.Text = "Template Properties";
			this.mnuhelpTemplateProperties.Click += new System.EventHandler(this.mnuhelpTemplateProperties_Click);
			// 
			// mnuHelpSep2
			// 
			this.mnuHelpSep2.Name = "mnuHelpSep2";
			this.mnuHelpSep2.Size = new System.Drawing.Size(189, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.aboutToolStripMenuItem.Text = "&About...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// mnuChangeEnvironment
			// 
			this.mnuChangeEnvironment.Name = "mnuChangeEnvironment";
			this.mnuChangeEnvironment.Size = new System.Drawing.Size(192, 22);
			this.mnuChangeEnvironment.Text = "Change Environment";
			this.mnuChangeEnvironment.Click += new System.EventHandler(this.mnuChangeEnvironment_Click);
			// 
			// mnuChangeUser
			// 
			this.mnuChangeUser.Name = "mnuChangeUser";
			this.mnuChangeUser.Size = new System.Drawing.Size(192, 22);
			this.mnuChangeUser.Text = "Change User";
			this.mnuChangeUser.Click += new System.EventHandler(this.mnuChangeUser_Click);
			// 
			// mnuChangePassword
			// 
			this.mnuChangePassword.Name = "mnuChangePassword";
			this.mnuChangePassword.Size = new System.Drawing.Size(192, 22);
			this.mnuChangePassword.Text = "Change Password";
			this.mnuChangePassword.Visible = false;
			this.mnuChangePassword.Click += new System.EventHandler(this.mnuChangePassword_Click);
			// 
			// mnuChangeLanguage
			// 
			this.mnuChangeLanguage.Name = "mnuChangeLanguage";
			this.mnuChangeLanguage.Size = new System.Drawing.Size(192, 22);
			this.mnuChangeLanguage.Text = "Change Language";
			this.mnuChangeLanguage.Click += new System.EventHandler(this.mnuChangeLanguage_Click);
			// 
			// tlbImageDisplay
			// 
			this.tlbImageDisplay.Dock = System.Windows.Forms.DockStyle.None;
			this.tlbImageDisplay.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tlbImageDisplay.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.tlbImageDisplay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbtnPrint,
            this.tbbtnMail,
            this.tbmainSeparator9,
            this.tbbtnProperties,
            this.tbbtnLineLevel,
            this.tbmainSeparator1,
            this.tbbtnZoomIn,
            this.tbbtnZoomOut,
            this.tbbtnZoom100,
            this.tbbtnFitPage,
            this.tbbtnFitWidth,
            this.tbmainSeparator2,
            this.tbbtnRotateLeft,
            this.tbbtnRotateRight,
            this.tbmainSeparator3,
            this.tbbtnFirst,
            this.tbbtnPrevious,
            this.tbbtnNext,
            this.tbbtnLast,
            this.tbbtnAttachments,
            this.tbmainSeparator4,
            this.tbbtnDeleteDocument,
            this.tbbtnReprocess,
            this.tbbtnDotMatrix,
            this.tbbtnReprocessImage,
            this.tbmainSeparator5,
            this.tbbtnZoomMode,
            this.tbbtnSelectMode,
            this.tbbtnDisplayZones,
            this.tbmainSeparator6,
            this.tbbtnSecondaryId,
            this.tbbtnFilterDocument,
            this.tbmainSeparator7,
            this.tbbtnAbout,
            this.tbbtnUserConfig});
			this.tlbImageDisplay.Location = new System.Drawing.Point(3, 24);
			this.tlbImageDisplay.Name = "tlbImageDisplay";
			this.tlbImageDisplay.Size = new System.Drawing.Size(817, 31);
			this.tlbImageDisplay.TabIndex = 2;
			// 
			// tbbtnPrint
			// 
			this.tbbtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnPrint.Image")));
			this.tbbtnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnPrint.Name = "tbbtnPrint";
			this.tbbtnPrint.Size = new System.Drawing.Size(28, 28);
			this.tbbtnPrint.Text = "Print";
			this.tbbtnPrint.Click += new System.EventHandler(this.tbbtnPrint_Click);
			// 
			// tbmainSeparator9
			// 
			this.tbmainSeparator9.Name = "tbmainSeparator9";
			this.tbmainSeparator9.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnProperties
			// 
			this.tbbtnProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnProperties.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnProperties.Image")));
			this.tbbtnProperties.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnProperties.Name = "tbbtnProperties";
			this.tbbtnProperties.Size = new System.Drawing.Size(28, 28);
			this.tbbtnProperties.Text = "Properties";
			this.tbbtnProperties.Click += new System.EventHandler(this.tbbtnProperties_Click);
			// 
			// tbbtnLineLevel
			// 
			this.tbbtnLineLevel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLineLevel.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLineLevel.Image")));
			this.tbbtnLineLevel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLineLevel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLineLevel.Name = "tbbtnLineLevel";
			this.tbbtnLineLevel.Size = new System.Drawing.Size(28, 28);
			this.tbbtnLineLevel.Text = "Line Level Display";
			this.tbbtnLineLevel.ToolTipText = "Line-level grid (Ctrl-L)";
			this.tbbtnLineLevel.Click += new System.EventHandler(this.tbbtnLineLevel_Click);
			// 
			// tbmainSeparator1
			// 
			this.tbmainSeparator1.Name = "tbmainSeparator1";
			this.tbmainSeparator1.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnZoomIn
			// 
			this.tbbtnZoomIn.AutoSize = false;
			this.tbbtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnZoomIn.Image")));
			this.tbbtnZoomIn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnZoomIn.Name = "tbbtnZoomIn";
			this.tbbtnZoomIn.Size = new System.Drawing.Size(28, 28);
			this.tbbtnZoomIn.Text = "Zoom In";
			this.tbbtnZoomIn.Click += new System.EventHandler(this.tbbtnZoomIn_Click);
			// 
			// tbbtnZoomOut
			// 
			this.tbbtnZoomOut.AutoSize = false;
			this.tbbtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnZoomOut.Image")));
			this.tbbtnZoomOut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnZoomOut.Name = "tbbtnZoomOut";
			this.tbbtnZoomOut.Size = new System.Drawing.Size(28, 28);
			this.tbbtnZoomOut.Text = "Zoom Out";
			this.tbbtnZoomOut.Click += new System.EventHandler(this.tbbtnZoomOut_Click);
			// 
			// tbbtnZoom100
			// 
			this.tbbtnZoom100.AutoSize = false;
			this.tbbtnZoom100.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnZoom100.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnZoom100.Image")));
			this.tbbtnZoom100.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnZoom100.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnZoom100.Name = "tbbtnZoom100";
			this.tbbtnZoom100.Size = new System.Drawing.Size(28, 28);
			this.tbbtnZoom100.Text = "Actual Size";
			this.tbbtnZoom100.Click += new System.EventHandler(this.tbbtnZoom100_Click);
			// 
			// tbbtnFitPage
			// 
			this.tbbtnFitPage.AutoSize = false;
			this.tbbtnFitPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnFitPage.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnFitPage.Image")));
			this.tbbtnFitPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnFitPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnFitPage.Name = "tbbtnFitPage";
			this.tbbtnFitPage.Size = new System.Drawing.Size(28, 28);
			this.tbbtnFitPage.Text = "Fit Page";
			this.tbbtnFitPage.Click += new System.EventHandler(this.tbbtnFitPage_Click);
			// 
			// tbbtnFitWidth
			// 
			this.tbbtnFitWidth.AutoSize = false;
			this.tbbtnFitWidth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnFitWidth.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnFitWidth.Image")));
			this.tbbtnFitWidth.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnFitWidth.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnFitWidth.Name = "tbbtnFitWidth";
			this.tbbtnFitWidth.Size = new System.Drawing.Size(28, 28);
			this.tbbtnFitWidth.Text = "Fit Width";
			this.tbbtnFitWidth.Click += new System.EventHandler(this.tbbtnFitWidth_Click);
			// 
			// tbmainSeparator2
			// 
			this.tbmainSeparator2.Name = "tbmainSeparator2";
			this.tbmainSeparator2.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnRotateLeft
			// 
			this.tbbtnRotateLeft.AutoSize = false;
			this.tbbtnRotateLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnRotateLeft.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnRotateLeft.Image")));
			this.tbbtnRotateLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnRotateLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnRotateLeft.Name = "tbbtnRotateLeft";
			this.tbbtnRotateLeft.Size = new System.Drawing.Size(28, 28);
			this.tbbtnRotateLeft.Text = "Rotate Left";
			this.tbbtnRotateLeft.Click += new System.EventHandler(this.tbbtnRotateLeft_Click);
			// 
			// tbbtnRotateRight
			// 
			this.tbbtnRotateRight.AutoSize = false;
			this.tbbtnRotateRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnRotateRight.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnRotateRight.Image")));
			this.tbbtnRotateRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnRotateRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnRotateRight.Name = "tbbtnRotateRight";
			this.tbbtnRotateRight.Size = new System.Drawing.Size(28, 28);
			this.tbbtnRotateRight.Text = "Rotate Right";
			this.tbbtnRotateRight.Click += new System.EventHandler(this.tbbtnRotateRight_Click);
			// 
			// tbmainSeparator3
			// 
			this.tbmainSeparator3.Name = "tbmainSeparator3";
			this.tbmainSeparator3.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnFirst
			// 
			this.tbbtnFirst.AutoSize = false;
			this.tbbtnFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnFirst.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnFirst.Image")));
			this.tbbtnFirst.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnFirst.Name = "tbbtnFirst";
			this.tbbtnFirst.Size = new System.Drawing.Size(28, 28);
			this.tbbtnFirst.Text = "First Page";
			this.tbbtnFirst.Click += new System.EventHandler(this.tbbtnFirst_Click);
			// 
			// tbbtnPrevious
			// 
			this.tbbtnPrevious.AutoSize = false;
			this.tbbtnPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnPrevious.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnPrevious.Image")));
			this.tbbtnPrevious.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnPrevious.Name = "tbbtnPrevious";
			this.tbbtnPrevious.Size = new System.Drawing.Size(28, 28);
			this.tbbtnPrevious.Text = "Previous Page";
			this.tbbtnPrevious.Click += new System.EventHandler(this.tbbtnPrevious_Click);
			// 
			// tbbtnNext
			// 
			this.tbbtnNext.AutoSize = false;
			this.tbbtnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnNext.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnNext.Image")));
			this.tbbtnNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnNext.Name = "tbbtnNext";
			this.tbbtnNext.Size = new System.Drawing.Size(28, 28);
			this.tbbtnNext.Text = "Next Page";
			this.tbbtnNext.Click += new System.EventHandler(this.tbbtnNext_Click);
			// 
			// tbbtnLast
			// 
			this.tbbtnLast.AutoSize = false;
			this.tbbtnLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnLast.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnLast.Image")));
			this.tbbtnLast.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnLast.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnLast.Name = "tbbtnLast";
			this.tbbtnLast.Size = new System.Drawing.Size(28, 28);
			this.tbbtnLast.Text = "Last Page";
			this.tbbtnLast.Click += new System.EventHandler(this.tbbtnLast_Click);
			// 
			// tbbtnAttachments
			// 
			this.tbbtnAttachments.AutoSize = false;
			this.tbbtnAttachments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnAttachments.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnAttachments.Image")));
			this.tbbtnAttachments.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnAttachments.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnAttachments.Name = "tbbtnAttachments";
			this.tbbtnAttachments.Size = new System.Drawing.Size(23, 28);
			this.tbbtnAttachments.Text = "Display Attachments";
			this.tbbtnAttachments.Click += new System.EventHandler(this.tbbtnAttachments_Click);
			// 
			// tbmainSeparator4
			// 
			this.tbmainSeparator4.Name = "tbmainSeparator4";
			this.tbmainSeparator4.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnDeleteDocument
			// 
			this.tbbtnDeleteDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnDeleteDocument.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnDeleteDocument.Image")));
			this.tbbtnDeleteDocument.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnDeleteDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnDeleteDocument.Name = "tbbtnDeleteDocument";
			this.tbbtnDeleteDocument.Size = new System.Drawing.Size(28, 28);
			this.tbbtnDeleteDocument.Text = "Delete Document";
			this.tbbtnDeleteDocument.Click += new System.EventHandler(this.tbbtnDeleteDocument_Click);
			// 
			// tbbtnReprocess
			// 
			this.tbbtnReprocess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnReprocess.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnReprocess.Image")));
			this.tbbtnReprocess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnReprocess.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnReprocess.Name = "tbbtnReprocess";
			this.tbbtnReprocess.Size = new System.Drawing.Size(28, 28);
			this.tbbtnReprocess.Text = "Reprocess";
			this.tbbtnReprocess.Click += new System.EventHandler(this.tbbtnReprocess_Click);
			// 
			// tbbtnDotMatrix
			// 
			this.tbbtnDotMatrix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnDotMatrix.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnDotMatrix.Image")));
			this.tbbtnDotMatrix.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnDotMatrix.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnDotMatrix.Name = "tbbtnDotMatrix";
			this.tbbtnDotMatrix.Size = new System.Drawing.Size(28, 28);
			this.tbbtnDotMatrix.Text = "Reprocess With Dot Matrix Bias";
			this.tbbtnDotMatrix.Click += new System.EventHandler(this.tbbtnDotMatrix_Click);
			// 
			// tbbtnReprocessImage
			// 
			this.tbbtnReprocessImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnReprocessImage.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnReprocessImage.Image")));
			this.tbbtnReprocessImage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnReprocessImage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnReprocessImage.Name = "tbbtnReprocessImage";
			this.tbbtnReprocessImage.Size = new System.Drawing.Size(28, 28);
			this.tbbtnReprocessImage.Text = "Reprocess As Image";
			this.tbbtnReprocessImage.Click += new System.EventHandler(this.tbbtnReprocessImage_Click);
			// 
			// tbmainSeparator5
			// 
			this.tbmainSeparator5.Name = "tbmainSeparator5";
			this.tbmainSeparator5.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnZoomMode
			// 
			this.tbbtnZoomMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnZoomMode.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnZoomMode.Image")));
			this.tbbtnZoomMode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnZoomMode.Name = "tbbtnZoomMode";
			this.tbbtnZoomMode.Size = new System.Drawing.Size(28, 28);
			this.tbbtnZoomMode.Text = "Zoom Mode";
			this.tbbtnZoomMode.Click += new System.EventHandler(this.tbbtnZoomMode_Click);
			// 
			// tbbtnSelectMode
			// 
			this.tbbtnSelectMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnSelectMode.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnSelectMode.Image")));
			this.tbbtnSelectMode.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnSelectMode.Name = "tbbtnSelectMode";
			this.tbbtnSelectMode.Size = new System.Drawing.Size(28, 28);
			this.tbbtnSelectMode.Text = "Identify Fields";
			this.tbbtnSelectMode.Click += new System.EventHandler(this.tbbtnSelectMode_Click);
			// 
			// tbbtnDisplayZones
			// 
			this.tbbtnDisplayZones.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnDisplayZones.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnDisplayZones.Image")));
			this.tbbtnDisplayZones.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnDisplayZones.Name = "tbbtnDisplayZones";
			this.tbbtnDisplayZones.Size = new System.Drawing.Size(28, 28);
			this.tbbtnDisplayZones.Text = "Display Zones";
			this.tbbtnDisplayZones.Click += new System.EventHandler(this.tbbtnDisplayZones_Click);
			// 
			// tbmainSeparator6
			// 
			this.tbmainSeparator6.Name = "tbmainSeparator6";
			this.tbmainSeparator6.Size = new System.Drawing.Size(6, 31);
			// 
			// tbbtnSecondaryId
			// 
			this.tbbtnSecondaryId.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnSecondaryId.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnSecondaryId.Image")));
			this.tbbtnSecondaryId.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnSecondaryId.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnSecondaryId.Name = "tbbtnSecondaryId";
			this.tbbtnSecondaryId.Size = new System.Drawing.Size(28, 28);
			this.tbbtnSecondaryId.Text = "Enable Secondary Identification";
			this.tbbtnSecondaryId.Click += new System.EventHandler(this.tbbtnSecondaryId_Click);
			// 
			// tbbtnFilterDocument
			// 
			this.tbbtnFilterDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnFilterDocument.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnFilterDocument.Image")));
			this.tbbtnFilterDocument.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnFilterDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnFilterDocument.Name = "tbbtnFilterDocument";
			this.tbbtnFilterDocument.Size = new System.Drawing.Size(28, 28);
			this.tbbtnFilterDocument.Text = "Filter Attachments";
			this.tbbtnFilterDocument.Click += new System.EventHandler(this.tbbtnFilterDocument_Click);
			// 
			// tbmainSeparator7
			// 
			this.tbmainSeparator7.Name = "tbmainSeparator7";
			this.tbmainSeparator7.Size = new System.Drawing.Size(6, 31);
			this.tbmainSeparator7.Visible = false;
			// 
			// tbbtnAbout
			// 
			this.tbbtnAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnAbout.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnAbout.Image")));
			this.tbbtnAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnAbout.Name = "tbbtnAbout";
			this.tbbtnAbout.Size = new System.Drawing.Size(28, 28);
			this.tbbtnAbout.Text = "About";
			this.tbbtnAbout.Click += new System.EventHandler(this.tbbtnAbout_Click);
			// 
			// tbbtnUserConfig
			// 
			this.tbbtnUserConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnUserConfig.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbmnuCurrentStatus,
            this.tbmnuChangeEnvironment,
            this.tbmnuChangeUser,
            this.tbmnuChangePassword,
            this.tbmnuChangeLanguage});
			this.tbbtnUserConfig.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnUserConfig.Image")));
			this.tbbtnUserConfig.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnUserConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnUserConfig.Name = "tbbtnUserConfig";
			this.tbbtnUserConfig.Size = new System.Drawing.Size(40, 28);
			this.tbbtnUserConfig.ButtonClick += new System.EventHandler(this.tbbtnUserConfig_ButtonClick);
			this.tbbtnUserConfig.DropDownOpening += new System.EventHandler(this.tbbtnUserConfig_DropDownOpening);
			// 
			// tbmnuCurrentStatus
			// 
			this.tbmnuCurrentStatus.Name = "tbmnuCurrentStatus";
			this.tbmnuCurrentStatus.Size = new System.Drawing.Size(186, 22);
			this.tbmnuCurrentStatus.Text = "Current Status";
			this.tbmnuCurrentStatus.Click += new System.EventHandler(this.tbmnuCurrentStatus_Click);
			// 
			// tbmnuChangeEnvironment
			// 
			this.tbmnuChangeEnvironment.Name = "tbmnuChangeEnvironment";
			this.tbmnuChangeEnvironment.Size = new System.Drawing.Size(186, 22);
			this.tbmnuChangeEnvironment.Text = "Change Environment";
			this.tbmnuChangeEnvironment.Click += new System.EventHandler(this.tbmnuChangeEnvironment_Click);
			// 
			// tbmnuChangeUser
			// 
			this.tbmnuChangeUser.Name = "tbmnuChangeUser";
			this.tbmnuChangeUser.Size = new System.Drawing.Size(186, 22);
			this.tbmnuChangeUser.Text = "Change User";
			this.tbmnuChangeUser.Click += new System.EventHandler(this.tbmnuChangeUser_Click);
			// 
			// tbmnuChangePassword
			// 
			this.tbmnuChangePassword.Name = "tbmnuChangePassword";
			this.tbmnuChangePassword.Size = new System.Drawing.Size(186, 22);
			this.tbmnuChangePassword.Text = "Change Password";
			this.tbmnuChangePassword.Visible = false;
			this.tbmnuChangePassword.Click += new System.EventHandler(this.tbmnuChangePassword_Click);
			// 
			// tbmnuChangeLanguage
			// 
			this.tbmnuChangeLanguage.Name = "tbmnuChangeLanguage";
			this.tbmnuChangeLanguage.Size = new System.Drawing.Size(186, 22);
			this.tbmnuChangeLanguage.Text = "Change Language";
			this.tbmnuChangeLanguage.Click += new System.EventHandler(this.tbmnuChangeLanguage_Click);
			// 
			// tlbDocumentAction
			// 
			this.tlbDocumentAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tlbDocumentAction.Dock = System.Windows.Forms.DockStyle.None;
			this.tlbDocumentAction.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tlbDocumentAction.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.tlbDocumentAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbtnCheck,
            this.tbbtnOnHold,
            this.tbbtnChangeHold,
            this.tbbtnNextDocument,
            this.tbbtnAccept});
			this.tlbDocumentAction.Location = new System.Drawing.Point(7, 55);
			this.tlbDocumentAction.Name = "tlbDocumentAction";
			this.tlbDocumentAction.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.tlbDocumentAction.Size = new System.Drawing.Size(143, 31);
			this.tlbDocumentAction.TabIndex = 3;
			// 
			// tbbtnCheck
			// 
			this.tbbtnCheck.AutoSize = false;
			this.tbbtnCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnCheck.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnCheck.Image")));
			this.tbbtnCheck.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnCheck.Name = "tbbtnCheck";
			this.tbbtnCheck.Size = new System.Drawing.Size(28, 28);
			this.tbbtnCheck.Text = "Check";
			this.tbbtnCheck.Click += new System.EventHandler(this.tbbtnCheck_Click);
			// 
			// tbbtnOnHold
			// 
			this.tbbtnOnHold.AutoSize = false;
			this.tbbtnOnHold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnOnHold.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnOnHold.Image")));
			this.tbbtnOnHold.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnOnHold.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnOnHold.Name = "tbbtnOnHold";
			this.tbbtnOnHold.Size = new System.Drawing.Size(28, 28);
			this.tbbtnOnHold.Text = "Put Document On Hold";
			this.tbbtnOnHold.Click += new System.EventHandler(this.tbbtnOnHold_Click);
			// 
			// tbbtnChangeHold
			// 
			this.tbbtnChangeHold.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbbtnChangeHold.BackgroundImage")));
			this.tbbtnChangeHold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnChangeHold.Enabled = false;
			this.tbbtnChangeHold.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnChangeHold.Image")));
			this.tbbtnChangeHold.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnChangeHold.Name = "tbbtnChangeHold";
			this.tbbtnChangeHold.Size = new System.Drawing.Size(28, 28);
			this.tbbtnChangeHold.Text = "Change Hold";
			this.tbbtnChangeHold.Click += new System.EventHandler(this.tbbtnChangeHold_Click);
			// 
			// tbbtnNextDocument
			// 
			this.tbbtnNextDocument.AutoSize = false;
			this.tbbtnNextDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnNextDocument.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnNextDocument.Image")));
			this.tbbtnNextDocument.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnNextDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnNextDocument.Name = "tbbtnNextDocument";
			this.tbbtnNextDocument.Size = new System.Drawing.Size(28, 28);
			this.tbbtnNextDocument.Text = "Next Document";
			this.tbbtnNextDocument.Click += new System.EventHandler(this.tbbtnNextDocument_Click);
			// 
			// tbbtnAccept
			// 
			this.tbbtnAccept.AutoSize = false;
			this.tbbtnAccept.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnAccept.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnAccept.Image")));
			this.tbbtnAccept.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tbbtnAccept.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnAccept.Name = "tbbtnAccept";
			this.tbbtnAccept.Size = new System.Drawing.Size(28, 28);
			this.tbbtnAccept.Text = "Accept Document";
			this.tbbtnAccept.Click += new System.EventHandler(this.tbbtnAccept_Click);
			// 
			// mnuTagFromGrid
			// 
			this.mnuTagFromGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnurctagSelectAnchor,
            this.mnurctagDeleteAnchor,
            this.mnurctagAttachAnchor,
            this.mnurctagSep1,
            this.mnurctagDisplayAnchors,
            this.mnurctagSep2,
            this.mnuittagDeleteExtraction,
            this.mnurctagSep3,
            this.mnuittagExecuteExtraction,
            this.mnurctagSep4,
            this.mnurctagDataFormat,
            this.mnurctagPatternFormatting,
            this.mnurctagSep5,
            this.mnurcManualTpl,
            this.mnurctagSep6,
            this.mnuittagProperties});
			this.mnuTagFromGrid.Name = "contextMenuStrip1";
			this.mnuTagFromGrid.Size = new System.Drawing.Size(196, 260);
			this.mnuTagFromGrid.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTagFromGrid_Opening);
			// 
			// mnurctagSelectAnchor
			// 
			this.mnurctagSelectAnchor.Name = "mnurctagSelectAnchor";
			this.mnurctagSelectAnchor.Size = new System.Drawing.Size(195, 22);
			this.mnurctagSelectAnchor.Text = "Select Anchor";
			this.mnurctagSelectAnchor.Click += new System.EventHandler(this.mnurctagSelectAnchor_Click);
			// 
			// mnurctagDeleteAnchor
			// 
			this.mnurctagDeleteAnchor.Name = "mnurctagDeleteAnchor";
			this.mnurctagDeleteAnchor.Size = new System.Drawing.Size(195, 22);
			this.mnurctagDeleteAnchor.Text = "Delete Anchor";
			this.mnurctagDeleteAnchor.Click += new System.EventHandler(this.mnurctagDeleteAnchor_Click);
			// 
			// mnurctagAttachAnchor
			// 
			this.mnurctagAttachAnchor.Name = "mnurctagAttachAnchor";
			this.mnurctagAttachAnchor.Size = new System.Drawing.Size(195, 22);
			this.mnurctagAttachAnchor.Text = "Attach Anchor";
			this.mnurctagAttachAnchor.Click += new System.EventHandler(this.mnurctagAttachAnchor_Click);
			// 
			// mnurctagSep1
			// 
			this.mnurctagSep1.Name = "mnurctagSep1";
			this.mnurctagSep1.Size = new System.Drawing.Size(192, 6);
			// 
			// mnurctagDisplayAnchors
			// 
			this.mnurctagDisplayAnchors.Name = "mnurctagDisplayAnchors";
			this.mnurctagDisplayAnchors.Size = new System.Drawing.Size(195, 22);
			this.mnurctagDisplayAnchors.Text = "Display Anchors";
			this.mnurctagDisplayAnchors.Click += new System.EventHandler(this.mnurctagDisplayAnchors_Click);
			// 
			// mnurctagSep2
			// 
			this.mnurctagSep2.Name = "mnurctagSep2";
			this.mnurctagSep2.Size = new System.Drawing.Size(192, 6);
			// 
			// mnuittagDeleteExtraction
			// 
			this.mnuittagDeleteExtraction.Name = "mnuittagDeleteExtraction";
			this.mnuittagDeleteExtraction.Size = new System.Drawing.Size(195, 22);
			this.mnuittagDeleteExtraction.Text = "Delete Extraction";
			this.mnuittagDeleteExtraction.Click += new System.EventHandler(this.mnuittagDeleteExtraction_Click);
			// 
			// mnurctagSep3
			// 
			this.mnurctagSep3.Name = "mnurctagSep3";
			this.mnurctagSep3.Size = new System.Drawing.Size(192, 6);
			// 
			// mnuittagExecuteExtraction
			// 
			this.mnuittagExecuteExtraction.Name = "mnuittagExecuteExtraction";
			this.mnuittagExecuteExtraction.Size = new System.Drawing.Size(195, 22);
			this.mnuittagExecuteExtraction.Text = "Execute Extraction";
			this.mnuittagExecuteExtraction.Click += new System.EventHandler(this.mnuittagExecuteExtraction_Click);
			// 
			// mnurctagSep4
			// 
			this.mnurctagSep4.Name = "mnurctagSep4";
			this.mnurctagSep4.Size = new System.Drawing.Size(192, 6);
			// 
			// mnurctagDataFormat
			// 
			this.mnurctagDataFormat.Name = "mnurctagDataFormat";
			this.mnurctagDataFormat.Size = new System.Drawing.Size(195, 22);
			this.mnurctagDataFormat.Text = "Data Format";
			this.mnurctagDataFormat.Click += new System.EventHandler(this.mnurctagDataFormat_Click);
			// 
			// mnurctagPatternFormatting
			// 
			this.mnurctagPatternFormatting.Name = "mnurctagPatternFormatting";
			this.mnurctagPatternFormatting.Size = new System.Drawing.Size(195, 22);
			this.mnurctagPatternFormatting.Text = "Pattern Formatting";
			this.mnurctagPatternFormatting.Click += new System.EventHandler(this.mnurctagPatternFormatting_Click);
			// 
			// mnurctagSep5
			// 
			this.mnurctagSep5.Name = "mnurctagSep5";
			this.mnurctagSep5.Size = new System.Drawing.Size(192, 6);
			// 
			// mnurcManualTpl
			// 
			this.mnurcManualTpl.Name = "mnurcManualTpl";
			this.mnurcManualTpl.Size = new System.Drawing.Size(195, 22);
			this.mnurcManualTpl.Text = "Manual Template Only";
			this.mnurcManualTpl.Click += new System.EventHandler(this.mnurcManualTpl_Click);
			// 
			// mnurctagSep6
			// 
			this.mnurctagSep6.Name = "mnurctagSep6";
			this.mnurctagSep6.Size = new System.Drawing.Size(192, 6);
			// 
			// mnuittagProperties
			// 
			this.mnuittagProperties.Name = "mnuittagProperties";
			this.mnuittagProperties.Size = new System.Drawing.Size(195, 22);
			this.mnuittagProperties.Text = "Properties";
			this.mnuittagProperties.Click += new System.EventHandler(this.mnuittagProperties_Click);
			// 
			// mnuPseudo
			// 
			this.mnuPseudo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnurcPseudoSearchRegion,
            this.mnurcPseudoText,
            this.mnurcPseudoSep1,
            this.mnurcPseudoDelete,
            this.mnurcPseudoSep2,
            this.mnurcPseudoProperties,
            this.mnurcPseudoSep3,
            this.mnurcPseudoSave,
            this.mnurcPseudoSep4,
            this.mnurcPseudoCancel});
			this.mnuPseudo.Name = "mnuTagPseudo";
			this.mnuPseudo.Size = new System.Drawing.Size(173, 160);
			this.mnuPseudo.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTagPseudo_Opening);
			// 
			// mnurcPseudoSearchRegion
			// 
			this.mnurcPseudoSearchRegion.Name = "mnurcPseudoSearchRegion";
			this.mnurcPseudoSearchRegion.Size = new System.Drawing.Size(172, 22);
			this.mnurcPseudoSearchRegion.Text = "Edit Search Region";
			this.mnurcPseudoSearchRegion.Click += new System.EventHandler(this.mnurcPseudoSearchRegion_Click);
			// 
			// mnurcPseudoText
			// 
			this.mnurcPseudoText.Name = "mnurcPseudoText";
			this.mnurcPseudoText.Size = new System.Drawing.Size(172, 22);
			this.mnurcPseudoText.Text = "Edit Floating Text";
			this.mnurcPseudoText.Click += new System.EventHandler(this.mnurcPseudoText_Click);
			// 
			// mnurcPseudoSep1
			// 
			this.mnurcPseudoSep1.Name = "mnurcPseudoSep1";
			this.mnurcPseudoSep1.Size = new System.Drawing.Size(169, 6);
			// 
			// mnurcPseudoDelete
			// 
			this.mnurcPseudoDelete.Name = "mnurcPseudoDelete";
			this.mnurcPseudoDelete.Size = new System.Drawing.Size(172, 22);
			this.mnurcPseudoDelete.Text = "Delete";
			this.mnurcPseudoDelete.Click += new System.EventHandler(this.mnurcPseudoDelete_Click);
			// 
			// mnurcPseudoSep2
			// 
			this.mnurcPseudoSep2.Name = "mnurcPseudoSep2";
			this.mnurcPseudoSep2.Size = new System.Drawing.Size(169, 6);
			// 
			// mnurcPseudoProperties
			// 
			this.mnurcPseudoProperties.Name = "mnurcPseudoProperties";
			this.mnurcPseudoProperties.Size = new System.Drawing.Size(172, 22);
			this.mnurcPseudoProperties.Text = "Properties";
			this.mnurcPseudoProperties.Click += new System.EventHandler(this.mnurcTagPseudoProperties_Click);
			// 
			// mnurcPseudoSep3
			// 
			this.mnurcPseudoSep3.Name = "mnurcPseudoSep3";
			this.mnurcPseudoSep3.Size = new System.Drawing.Size(169, 6);
			// 
			// mnurcPseudoSave
			// 
			this.mnurcPseudoSave.Name = "mnurcPseudoSave";
			this.mnurcPseudoSave.Size = new System.Drawing.Size(172, 22);
			this.mnurcPseudoSave.Text = "Save";
			this.mnurcPseudoSave.Click += new System.EventHandler(this.mnurcPseudoSave_Click);
			// 
			// mnurcPseudoSep4
			// 
			this.mnurcPseudoSep4.Name = "mnurcPseudoSep4";
			this.mnurcPseudoSep4.Size = new System.Drawing.Size(169, 6);
			// 
			// mnurcPseudoCancel
			// 
			this.mnurcPseudoCancel.Name = "mnurcPseudoCancel";
			this.mnurcPseudoCancel.Size = new System.Drawing.Size(172, 22);
			this.mnurcPseudoCancel.Text = "Cancel";
			this.mnurcPseudoCancel.Click += new System.EventHandler(this.mnurcPseudoCancel_Click);
			// 
			// mnurcTableExtract
			// 
			this.mnurcTableExtract.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnurctableeditcolumns,
            this.mnurctablesep1,
            this.mnurctableselecttopanchor,
            this.mnurctableattacttopanchor,
            this.mnurctabledeletetopanchor,
            this.mnurctablesep2,
            this.mnurctableselectbottomanchor,
            this.mnurctableattachbottomanchor,
            this.mnurctabledeletebottomanchor,
            this.mnurctablesep3,
            this.mnurctabledisplayanchors,
            this.mnurctablesep4,
            this.mnurctabledelete,
            this.mnurctablesep5,
            this.mnurctableproperties});
			this.mnurcTableExtract.Name = "mnurcTableExtract";
			this.mnurcTableExtract.Size = new System.Drawing.Size(236, 254);
			this.mnurcTableExtract.Opening += new System.ComponentModel.CancelEventHandler(this.mnurcTableExtract_Opening);
			// 
			// mnurctableeditcolumns
			// 
			this.mnurctableeditcolumns.Name = "mnurctableeditcolumns";
			this.mnurctableeditcolumns.Size = new System.Drawing.Size(235, 22);
			this.mnurctableeditcolumns.Text = "Edit columns";
			this.mnurctableeditcolumns.Click += new System.EventHandler(this.mnurctableeditcolumns_Click);
			// 
			// mnurctablesep1
			// 
			this.mnurctablesep1.Name = "mnurctablesep1";
			this.mnurctablesep1.Size = new System.Drawing.Size(232, 6);
			// 
			// mnurctableselecttopanchor
			// 
			this.mnurctableselecttopanchor.Name = "mnurctableselecttopanchor";
			this.mnurctableselecttopanchor.Size = new System.Drawing.Size(235, 22);
			this.mnurctableselecttopanchor.Text = "Select top anchor";
			this.mnurctableselecttopanchor.Click += new System.EventHandler(this.mnurctableselecttopanchor_Click);
			// 
			// mnurctableattacttopanchor
			// 
			this.mnurctableattacttopanchor.Name = "mnurctableattacttopanchor";
			this.mnurctableattacttopanchor.Size = new System.Drawing.Size(235, 22);
			this.mnurctableattacttopanchor.Text = "Attach top anchor to table";
			this.mnurctableattacttopanchor.Click += new System.EventHandler(this.mnurctableattacttopanchor_Click);
			// 
			// mnurctabledeletetopanchor
			// 
			this.mnurctabledeletetopanchor.Name = "mnurctabledeletetopanchor";
			this.mnurctabledeletetopanchor.Size = new System.Drawing.Size(235, 22);
			this.mnurctabledeletetopanchor.Text = "Delete top anchor";
			this.mnurctabledeletetopanchor.Click += new System.EventHandler(this.mnurctabledeletetopanchor_Click);
			// 
			// mnurctablesep2
			// 
			this.mnurctablesep2.Name = "mnurctablesep2";
			this.mnurctablesep2.Size = new System.Drawing.Size(232, 6);
			// 
			// mnurctableselectbottomanchor
			// 
			this.mnurctableselectbottomanchor.Name = "mnurctableselectbottomanchor";
			this.mnurctableselectbottomanchor.Size = new System.Drawing.Size(235, 22);
			this.mnurctableselectbottomanchor.Text = "Select bottom anchor";
			this.mnurctableselectbottomanchor.Click += new System.EventHandler(this.mnurctableselectbottomanchor_Click);
			// 
			// mnurctableattachbottomanchor
			// 
			this.mnurctableattachbottomanchor.Name = "mnurctableattachbottomanchor";
			this.mnurctableattachbottomanchor.Size = new System.Drawing.Size(235, 22);
			this.mnurctableattachbottomanchor.Text = "Attach bottom anchor to table";
			// 
			// mnurctabledeletebottomanchor
			// 
			this.mnurctabledeletebottomanchor.Name = "mnurctabledeletebottomanchor";
			this.mnurctabledeletebottomanchor.Size = new System.Drawing.Size(235, 22);
			this.mnurctabledeletebottomanchor.Text = "Delete bottom anchor";
			this.mnurctabledeletebottomanchor.Click += new System.EventHandler(this.mnurctabledeletebottomanchor_Click);
			// 
			// mnurctablesep3
			// 
			this.mnurctablesep3.Name = "mnurctablesep3";
			this.mnurctablesep3.Size = new System.Drawing.Size(232, 6);
			// 
			// mnurctabledisplayanchors
			// 
			this.mnurctabledisplayanchors.Name = "mnurctabledisplayanchors";
			this.mnurctabledisplayanchors.Size = new System.Drawing.Size(235, 22);
			this.mnurctabledisplayanchors.Text = "Display anchor mode";
			this.mnurctabledisplayanchors.Click += new System.EventHandler(this.mnurctabledisplayanchors_Click);
			// 
			// mnurctablesep4
			// 
			this.mnurctablesep4.Name = "mnurctablesep4";
			this.mnurctablesep4.Size = new System.Drawing.Size(232, 6);
			// 
			// mnurctabledelete
			// 
			this.mnurctabledelete.Name = "mnurctabledelete";
			this.mnurctabledelete.Size = new System.Drawing.Size(235, 22);
			this.mnurctabledelete.Text = "Delete";
			this.mnurctabledelete.Click += new System.EventHandler(this.mnurctabledelete_Click);
			// 
			// mnurctablesep5
			// 
			this.mnurctablesep5.Name = "mnurctablesep5";
			this.mnurctablesep5.Size = new System.Drawing.Size(232, 6);
			// 
			// mnurctableproperties
			// 
			this.mnurctableproperties.Name = "mnurctableproperties";
			this.mnurctableproperties.Size = new System.Drawing.Size(235, 22);
			this.mnurctableproperties.Text = "Properties";
			this.mnurctableproperties.Click += new System.EventHandler(this.mnurctableproperties_Click);
			// 
			// mnurcTableExtractCol
			// 
			this.mnurcTableExtractCol.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnurctablecoleditgrid,
            this.mnurctablecolsep1,
            this.mnurctablecolallcols,
            this.mnurctablecolsep2,
            this.mnurctablecoldelete});
			this.mnurcTableExtractCol.Name = "mnurcTableExtractCol";
			this.mnurcTableExtractCol.Size = new System.Drawing.Size(174, 82);
			this.mnurcTableExtractCol.Opening += new System.ComponentModel.CancelEventHandler(this.mnurcTableExtractCol_Opening);
			// 
			// mnurctablecoleditgrid
			// 
			this.mnurctablecoleditgrid.Name = "mnurctablecoleditgrid";
			this.mnurctablecoleditgrid.Size = new System.Drawing.Size(173, 22);
			this.mnurctablecoleditgrid.Text = "Edit grid bounding";
			this.mnurctablecoleditgrid.Click += new System.EventHandler(this.mnurctablecoleditgrid_Click);
			// 
			// mnurctablecolsep1
			// 
			this.mnurctablecolsep1.Name = "mnurctablecolsep1";
			this.mnurctablecolsep1.Size = new System.Drawing.Size(170, 6);
			// 
			// mnurctablecolallcols
			// 
			this.mnurctablecolallcols.Name = "mnurctablecolallcols";
			this.mnurctablecolallcols.Size = new System.Drawing.Size(173, 22);
			this.mnurctablecolallcols.Text = "View all columns";
			this.mnurctablecolallcols.Click += new System.EventHandler(this.mnurctablecolallcols_Click);
			// 
			// mnurctablecolsep2
			// 
			this.mnurctablecolsep2.Name = "mnurctablecolsep2";
			this.mnurctablecolsep2.Size = new System.Drawing.Size(170, 6);
			// 
			// mnurctablecoldelete
			// 
			this.mnurctablecoldelete.Name = "mnurctablecoldelete";
			this.mnurctablecoldelete.Size = new System.Drawing.Size(173, 22);
			this.mnurctablecoldelete.Text = "Delete";
			this.mnurctablecoldelete.Click += new System.EventHandler(this.mnurctablecoldelete_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Information16.png");
			this.imageList1.Images.SetKeyName(1, "Error16.png");
			// 
			// ctxmnuNotify
			// 
			this.ctxmnuNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNtyAbout,
            this.toolStripSeparator1,
            this.mnuNtyExit});
			this.ctxmnuNotify.Name = "contextMenuStrip1";
			this.ctxmnuNotify.Size = new System.Drawing.Size(108, 54);
			// 
			// mnuNtyAbout
			// 
			this.mnuNtyAbout.Name = "mnuNtyAbout";
			this.mnuNtyAbout.Size = new System.Drawing.Size(107, 22);
			this.mnuNtyAbout.Text = "About";
			this.mnuNtyAbout.ToolTipText = "About";
			this.mnuNtyAbout.Click += new System.EventHandler(this.mnuNtyAbout_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(104, 6);
			// 
			// mnuNtyExit
			// 
			this.mnuNtyExit.Name = "mnuNtyExit";
			this.mnuNtyExit.Size = new System.Drawing.Size(107, 22);
			this.mnuNtyExit.Text = "Exit";
			this.mnuNtyExit.Click += new System.EventHandler(this.mnuNtyExit_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.ctxmnuNotify;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "DbCapture Client";
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// timer2
			// 
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// tmCloseAllowed
			// 
			this.tmCloseAllowed.Tick += new System.EventHandler(this.tmCloseAllowed_Tick);
			// 
			// mnurcUltraLineGrid
			// 
			this.mnurcUltraLineGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnurcColumnsDefault,
            this.mnurcUltraLineGridSep2,
            this.mnurcInsertLine,
            this.mnurcAppendLine,
            this.mnurcDeleteLine,
            this.mnurcUltraLineGridSep3,
            this.mnurcTableExtractRoot,
            this.mnurcLineHeaderDataFormat,
            this.mnurcLinePatternFormatting,
            this.mnurcUltraLineGridSep1,
            this.mnurcLineHeaderStatus});
			this.mnurcUltraLineGrid.Name = "mnurcUltraLineGrid";
			this.mnurcUltraLineGrid.Size = new System.Drawing.Size(203, 198);
			// 
			// mnurcColumnsDefault
			// 
			this.mnurcColumnsDefault.Name = "mnurcColumnsDefault";
			this.mnurcColumnsDefault.Size = new System.Drawing.Size(202, 22);
			this.mnurcColumnsDefault.Text = "Restore default columns";
			this.mnurcColumnsDefault.Click += new System.EventHandler(this.mnurcColumnsDefault_Click);
			// 
			// mnurcUltraLineGridSep2
			// 
			this.mnurcUltraLineGridSep2.Name = "mnurcUltraLineGridSep2";
			this.mnurcUltraLineGridSep2.Size = new System.Drawing.Size(199, 6);
			// 
			// mnurcInsertLine
			// 
			this.mnurcInsertLine.Name = "mnurcInsertLine";
			this.mnurcInsertLine.Size = new System.Drawing.Size(202, 22);
			this.mnurcInsertLine.Text = "Insert Line";
			this.mnurcInsertLine.Click += new System.EventHandler(this.mnurcInsertLine_Click);
			// 
			// mnurcAppendLine
			// 
			this.mnurcAppendLine.Name = "mnurcAppendLine";
			this.mnurcAppendLine.Size = new System.Drawing.Size(202, 22);
			this.mnurcAppendLine.Text = "Append Line";
			this.mnurcAppendLine.Click += new System.EventHandler(this.mnurcAppendLine_Click);
			// 
			// mnurcDeleteLine
			// 
			this.mnurcDeleteLine.Name = "mnurcDeleteLine";
			this.mnurcDeleteLine.Size = new System.Drawing.Size(202, 22);
			this.mnurcDeleteLine.Text = "Delete Line";
			this.mnurcDeleteLine.Click += new System.EventHandler(this.mnurcDeleteLine_Click);
			// 
			// mnurcUltraLineGridSep3
			// 
			this.mnurcUltraLineGridSep3.Name = "mnurcUltraLineGridSep3";
			this.mnurcUltraLineGridSep3.Size = new System.Drawing.Size(199, 6);
			// 
			// mnurcTableExtractRoot
			// 
			this.mnurcTableExtractRoot.Name = "mnurcTableExtractRoot";
			this.mnurcTableExtractRoot.Size = new System.Drawing.Size(202, 22);
			this.mnurcTableExtractRoot.Text = "Extract Region";
			this.mnurcTableExtractRoot.ToolTipText = "Line Extract Region";
			// 
			// mnurcLineHeaderDataFormat
			// 
			this.mnurcLineHeaderDataFormat.Name = "mnurcLineHeaderDataFormat";
			this.mnurcLineHeaderDataFormat.Size = new System.Drawing.Size(202, 22);
			this.mnurcLineHeaderDataFormat.Text = "Data type";
			this.mnurcLineHeaderDataFormat.ToolTipText = "Data Format";
			this.mnurcLineHeaderDataFormat.Click += new System.EventHandler(this.mnurcLineHeaderDataFormat_Click);
			// 
			// mnurcLinePatternFormatting
			// 
			this.mnurcLinePatternFormatting.Name = "mnurcLinePatternFormatting";
			this.mnurcLinePatternFormatting.Size = new System.Drawing.Size(202, 22);
			this.mnurcLinePatternFormatting.Text = "Pattern Formatting";
			this.mnurcLinePatternFormatting.Click += new System.EventHandler(this.mnurcLinePatternFormatting_Click);
			// 
			// mnurcUltraLineGridSep1
			// 
			this.mnurcUltraLineGridSep1.Name = "mnurcUltraLineGridSep1";
			this.mnurcUltraLineGridSep1.Size = new System.Drawing.Size(199, 6);
			// 
			// mnurcLineHeaderStatus
			// 
			this.mnurcLineHeaderStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.mnurcLineHeaderStatus.Name = "mnurcLineHeaderStatus";
			this.mnurcLineHeaderStatus.Size = new System.Drawing.Size(202, 22);
			this.mnurcLineHeaderStatus.Text = "Data Type:String";
			// 
			// tbbtnMail
			// 
			this.tbbtnMail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnMail.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnMail.Image")));
			this.tbbtnMail.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnMail.Name = "tbbtnMail";
			this.tbbtnMail.Size = new System.Drawing.Size(28, 28);
			this.tbbtnMail.Text = "Mail";
			this.tbbtnMail.Click += new System.EventHandler(this.tbbtnMail_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1246, 664);
			this.Controls.Add(this.toolStripContainerMain);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(1035, 670);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "DbCapture Client";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.toolStripContainerMain.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainerMain.BottomToolStripPanel.PerformLayout();
			this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
			this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
			this.toolStripContainerMain.ResumeLayout(false);
			this.toolStripContainerMain.PerformLayout();
			this.tlbLineData.ResumeLayout(false);
			this.tlbLineData.PerformLayout();
			this.sbMain.ResumeLayout(false);
			this.sbMain.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGridTags)).EndInit();
			this.toolStripContainerStatus.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainerStatus.BottomToolStripPanel.PerformLayout();
			this.toolStripContainerStatus.ContentPanel.ResumeLayout(false);
			this.toolStripContainerStatus.ContentPanel.PerformLayout();
			this.toolStripContainerStatus.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainerStatus.TopToolStripPanel.PerformLayout();
			this.toolStripContainerStatus.ResumeLayout(false);
			this.toolStripContainerStatus.PerformLayout();
			this.sbDocStat.ResumeLayout(false);
			this.sbDocStat.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImageSelect)).EndInit();
			this.tlbAnchorConfig.ResumeLayout(false);
			this.tlbAnchorConfig.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGridLineData)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.tlbImageDisplay.ResumeLayout(false);
			this.tlbImageDisplay.PerformLayout();
			this.tlbDocumentAction.ResumeLayout(false);
			this.tlbDocumentAction.PerformLayout();
			this.mnuTagFromGrid.ResumeLayout(false);
			this.mnuPseudo.ResumeLayout(false);
			this.mnurcTableExtract.ResumeLayout(false);
			this.mnurcTableExtractCol.ResumeLayout(false);
			this.ctxmnuNotify.ResumeLayout(false);
			this.mnurcUltraLineGrid.ResumeLayout(false);
			this.ResumeLayout(false);
		}
    }
}
