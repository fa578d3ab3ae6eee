/*
 * Holds the state and controls of the document capture main window, and a few helpers that shape
 * its layout and read user settings. The fields fall into groups: remote service and connection
 * objects, tag and line grid keys, saved zone rectangles for tag, line and dem extraction,
 * per-letter keyboard modifier flags, and the designer-created toolbars, menus, grids and buttons.
 * DocumentEditingControlsVisible switches the splitters, image area, tag area and line-level area
 * together in one pass. StatusAreaHeightMins derives a minimum height for the status area from the
 * live sizes and positions of its controls. UseGridThumbnails and UseLineGridNoRowsPrompt read
 * per-user registry values, where only the exact text "1" counts as on.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


using COA;

using V1DocumentList;
using DbCapRemote;



using DbCapClient.Properties;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
    {		
        /// <summary>
        /// Native export called with a recipient name, an address, a subject, a message body, a
        /// files string and a separate file count, returning an Int32. No CharSet is given, so the
        /// strings are marshalled with the P/Invoke default of ANSI. Callers must keep numfiles in
        /// step with how many files the files string names, because the two are passed
        /// independently.
        /// </summary>
        [DllImport("dbmapi.dll")]
        public static extern Int32 MailSend(String name, String address, String subject, String message, String files, Int32 numfiles);

        /// <summary>
        /// Application name constant, kept apart from the registry path below.
        /// </summary>
        private const string APPLICATION_NAME = "DbCapture";
        /// <summary>
        /// Per-user settings key. UseGridThumbnails and UseLineGridNoRowsPrompt spell out the same
        /// path as literals rather than using this constant, so changing this value alone does not
        /// move where those two methods read.
        /// </summary>
        private const string DEF_REGISTRY_NAME = "HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings";
        //
        // Additional fields for parameters required in the DocumentData("DocumentInstance") request
        private bool m_systemshutdown;												// to allow the platform to close the app on user log off
        /// <summary>
        /// Toolbar label that shows the lock status of the current document.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel m_tblbldocstatlbl;		        // to display document lock status
        /// <summary>
        /// The remote document, template, client and file transfer handles are typed as object, so
        /// each use has to cast them to the type it expects before calling them.
        /// </summary>
        private object m_remotedocument;
        private object m_remotetemplate;
        /// <summary>
        /// WCF client service that carries the connection to the server, kept next to the remote
        /// object handles.
        /// </summary>
        private DbCapCommon.wcfClientService m_wcfconnection;
        private object m_remoteclient;
        private object m_filetransfer;
        /// <summary>
        /// Class factory from the remote library, held as its concrete type rather than as object.
        /// </summary>
        private DbCapRemote.DbCapClassFactoryDef m_dbcapclassfactory;

        /// <summary>
        /// Column keys for the tag grid, the counterpart of the line header keys below.
        /// </summary>
        private TagKeys m_tagkeys;					//IcrEzColumnDef
        /// <summary>
        /// Two separate LineHeaderKeys instances are kept, one for each kind of grid named in the
        /// trailing comments. Lookups for one grid must use its own instance, because column keys
        /// can differ between the two.
        /// </summary>
        private LineHeaderKeys m_lineheaderkeys;		//IcrEzColumnDef
        private LineHeaderKeys m_ultralineheaderkeys;	//UltraGrid
        /// <summary>
        /// Line header definitions from the common library, kept as a typed list next to the key
        /// maps that index into it.
        /// </summary>
        private List<DbCapCommon.LineHeader> m_lineheaders;

        // Form Management        
        private uint m_wmmsg;
        
        // ==============================
        // Image Support
        // ==============================
        /// <summary>
        /// Image view starts fitted to the whole page. Zoom buttons can move it to fit width or a
        /// custom zoom.
        /// </summary>
        private FitMode m_fitMode = FitMode.FIT_PAGE;
        /// <summary>
        /// Records which grid last had the selection and starts at None, so code that acts on the
        /// selected grid finds no target until a grid is chosen.
        /// </summary>
        private GridSelectedEnum m_gridselected = GridSelectedEnum.None;

        // ==============================
        // Sheet Iteration Support
        // ==============================
        private V1DocumentList.DListBase m_pages;                               // the list of pages in the document, can't access icrez pages (protected) that are not available in derived classes
        /// <summary>
        /// Index of the last sheet shown. It starts at -1, which lies outside any zero-based index,
        /// so it marks that no sheet has been recorded yet.
        /// </summary>
        private int m_lastsheetidx = -1;
        private bool m_oneshotmode;                                             // when in batch capture mode, doesn't rotate or filter through to next tag after first use
        private bool m_displayattachments;                                      // ZoneSets are Anchors
        private bool m_displayanchors;                                          // should display anchor tags when not in select mode
        private bool m_displaytagzones;                                         // should draw zone boundaries for validation/debugging 
        /// <summary>
        /// Image mouse selection starts in ZOOM mode, so dragging on the image zooms rather than
        /// selecting until the mode is switched.
        /// </summary>
        private SelectionModeEnum m_imageselectionmode = SelectionModeEnum.ZOOM;
        /// <summary>
        /// The tag grid row of the primary identification (the first row; the secondary row follows).
        /// </summary>
        private int m_primaryrowidx = 0;

        // ==============================
        // User Action and Flow Control
        // ==============================
        // give feedback on mode of operations
        /// <summary>
        /// Starts as DEFAULT until a document is loaded and a mode is chosen. m_operationlinelast
        /// keeps the previous line mode so it can be restored after a temporary switch.
        /// </summary>
        private OperationModeEnum m_operationmode = OperationModeEnum.DEFAULT;
        /// <summary>
        /// Holds the previous line mode alongside m_operationmode. It starts as DEFAULT, so a
        /// restore before any line mode has been set returns to DEFAULT.
        /// </summary>
        private OperationModeEnum m_operationlinelast = OperationModeEnum.DEFAULT;
        // keeps track of recent operations
        private int m_cfgtagextractleft;
        /// <summary>
        /// With the left field above, each group of four int fields here (extract, intercept,
        /// bounding) stores one rectangle as left, top, width and height for the tag configuration.
        /// All four values of a group describe one rectangle and should be updated together.
        /// </summary>
        private int m_cfgtagextracttop;
        private int m_cfgtagextractwidth;
        private int m_cfgtagextractheight;
        /// <summary>
        /// Intercept rectangle for the tag configuration, in the same left, top, width, height
        /// layout as the extract group.
        /// </summary>
        private int m_cfgtagiceptleft;
        private int m_cfgtagicepttop;
        private int m_cfgtagiceptwidth;
        private int m_cfgtagiceptheight;
        /// <summary>
        /// Bounding rectangle for the tag configuration, in the same four-field layout.
        /// </summary>
        private int m_cfgtagboundingleft;
        private int m_cfgtagboundingtop;
        private int m_cfgtagboundingwidth;
        private int m_cfgtagboundingheight;
        private int m_cfgtagpageidx;			// For performance tuning of demonstrations
        /// <summary>
        /// Flags whether the tag configuration being captured is new rather than an existing one.
        /// </summary>
        private bool m_cfgtagnew;
        /// <summary>
        /// Line-level counterpart of the tag configuration groups: extract, intercept and bounding
        /// rectangles plus a page index, each as four ints in left, top, width, height order.
        /// </summary>
        private int m_cfglineextractleft;
        private int m_cfglineextracttop;
        private int m_cfglineextractwidth;
        private int m_cfglineextractheight;
        /// <summary>
        /// Intercept rectangle for the line configuration.
        /// </summary>
        private int m_cfglineiceptleft;
        private int m_cfglineicepttop;
        private int m_cfglineiceptwidth;
        private int m_cfglineiceptheight;
        /// <summary>
        /// Bounding rectangle for the line configuration.
        /// </summary>
        private int m_cfglineboundingleft;
        private int m_cfglineboundingtop;
        private int m_cfglineboundingwidth;
        private int m_cfglineboundingheight;
        private int m_cfglinepageidx;
        /// <summary>
        /// Flags whether the line configuration being captured is new.
        /// </summary>
        private bool m_cfglinenew;
        /// <summary>
        /// A line-only flag with no tag or dem counterpart.
        /// </summary>
        private bool m_cfglinetop;
        private int m_cfgdemextractleft;			// For performance tuning of demonstrations
        private int m_cfgdemextracttop;			// For performance tuning of demonstrations
        private int m_cfgdemextractwidth;			// For performance tuning of demonstrations
        private int m_cfgdemextractheight;			// For performance tuning of demonstrations
        /// <summary>
        /// Intercept rectangle of the dem group, in the same four-field layout as the tag and line
        /// groups.
        /// </summary>
        private int m_cfgdemiceptleft;
        private int m_cfgdemicepttop;
        private int m_cfgdemiceptwidth;
        private int m_cfgdemiceptheight;
        /// <summary>
        /// Bounding rectangle of the dem group.
        /// </summary>
        private int m_cfgdemboundingleft;
        private int m_cfgdemboundingtop;
        private int m_cfgdemboundingwidth;
        private int m_cfgdemboundingheight;
        private int m_cfgdempageidx;			// For performance tuning of demonstrations
        /// <summary>
        /// Flags whether the dem configuration being captured is new.
        /// </summary>
        private bool m_cfgdemnew;
        /// <summary>
        /// Held as an int rather than a bool, unlike the other dem flags, so it can carry more than
        /// two values.
        /// </summary>
        private int m_cfgdeminclusive;
        /// <summary>
        /// Page extract setting for the dem group, also held as an int.
        /// </summary>
        private int m_cfgdempageextract;	
        
        // user preferences 
        private bool m_bviewallcolumns;
        //
        //        
        private bool m_locktxtpseudochangeevt;
        /// <summary>
        /// Document filter mode flag, paired with the filter toolbar button and menu item.
        /// </summary>
        private bool m_documentfiltermode;
        private bool m_ocrenabled;			// receive from server, instructs how to display OCR TAG candidates etc
        /// <summary>
        /// The line-level state uses three flags: visible for display, enabled (see its note) for
        /// which view is shown, and licensed for whether the feature may be used at all.
        /// </summary>
        private bool m_linelevelvisible;
        private bool m_linelevelenabled;			// true, to only show MAIN, false only shows TABLE
        /// <summary>
        /// Whether line-level capture is licensed for this installation.
        /// </summary>
        private bool m_linelevellicensed;
        /// <summary>
        /// Server version held as an int, so version checks are plain number comparisons.
        /// </summary>
        private int m_serverversion;
        
        //
        // picture box support
        private Bitmap m_bitmap_page;           // added for 64 bit support
                        
        /// <summary>
        /// Left, top, width and height of the main tag selection rectangle in the picture box, in
        /// the same four-field layout as the configuration groups.
        /// </summary>
        private int m_pictagmainleft;
        private int m_pictagmaintop;
        private int m_pictagmainwidth;
        private int m_pictagmainheight;
        //
        // ==============================
        // Keyboard Modification and Manipulation
        // ==============================
        //
        // Tag Key watches for windows key combinations that change the command context
        private bool m_linedatakeydown;																// match to linedata alt down
        /// <summary>
        /// Tag keyboard flags: general key down plus the Ctrl, Shift and Alt modifier states.
        /// </summary>
        private bool m_tagkeydown;
        private bool m_tagctrldown;
        private bool m_tagshiftdown;
        private bool m_tagaltdown;
        /// <summary>
        /// One flag for each letter a to z, 26 in all, for Ctrl-letter combinations in the tag
        /// area. The line data area has a parallel set of 26, so a new shortcut needs a flag added
        /// in both sets to stay matched.
        /// </summary>
        private bool m_tagctrl_a;
        private bool m_tagctrl_b;
        private bool m_tagctrl_c;
        private bool m_tagctrl_d;
        private bool m_tagctrl_e;
        private bool m_tagctrl_f;
        private bool m_tagctrl_g;
        private bool m_tagctrl_h;
        private bool m_tagctrl_i;
        private bool m_tagctrl_j;
        private bool m_tagctrl_k;
        private bool m_tagctrl_l;
        private bool m_tagctrl_m;
        private bool m_tagctrl_n;
        private bool m_tagctrl_o;
        private bool m_tagctrl_p;
        private bool m_tagctrl_q;
        private bool m_tagctrl_r;
        private bool m_tagctrl_s;
        private bool m_tagctrl_t;
        private bool m_tagctrl_u;
        private bool m_tagctrl_v;
        private bool m_tagctrl_w;
        private bool m_tagctrl_x;
        private bool m_tagctrl_y;
        private bool m_tagctrl_z;
        
        /// <summary>
        /// Flag for whether the base is in use.
        /// </summary>
        private bool m_usedbase;
        // linedata key watches for windows key combinations that change the command context
        private bool m_linedatactrldown;																// match to tag ctrl down
        private bool m_linedatashiftdown;																// match to tag shift down
        private bool m_linedataaltdown;                                                                 // match to tag alt down
        /// <summary>
        /// Line data Ctrl-letter flags, a to z, mirroring the tag set above one for one.
        /// </summary>
        private bool m_linedatactrl_a;
        private bool m_linedatactrl_b;
        private bool m_linedatactrl_c;
        private bool m_linedatactrl_d;
        private bool m_linedatactrl_e;
        private bool m_linedatactrl_f;
        private bool m_linedatactrl_g;
        private bool m_linedatactrl_h;
        private bool m_linedatactrl_i;
        private bool m_linedatactrl_j;
        private bool m_linedatactrl_k;
        private bool m_linedatactrl_l;
        private bool m_linedatactrl_m;
        private bool m_linedatactrl_n;
        private bool m_linedatactrl_o;
        private bool m_linedatactrl_p;
        private bool m_linedatactrl_q;
        private bool m_linedatactrl_r;
        private bool m_linedatactrl_s;
        private bool m_linedatactrl_t;
        private bool m_linedatactrl_u;
        private bool m_linedatactrl_v;
        private bool m_linedatactrl_w;
        private bool m_linedatactrl_x;
        private bool m_linedatactrl_y;
        private bool m_linedatactrl_z;

        // ==============================
        // Data / State Management
        // ==============================
        private DocumentData m_documentdata;
        /// <summary>
        /// Profile data, with the permissions value next to it held as a plain int.
        /// </summary>
        private ProfileData m_profiledata;
        private int m_permissions;
        /// <summary>
        /// Set while moving on to the next document, so handlers can tell that transition apart
        /// from normal editing.
        /// </summary>
        private bool m_goingtonextdocument;

        /// <summary>
        /// Set when the capture state has changed and may need to be saved or sent.
        /// </summary>
        private bool m_dbcstatechanged;

        /// <summary>
        /// Whether OCR candidates are enabled for display.
        /// </summary>
        private bool m_candidatesenabled;
        
        // for commandline parameter handling
        private string[] m_args;     
        /// <summary>
        /// Non-generic Hashtable, so keys and values come back as object and must be cast when
        /// read.
        /// </summary>
        private System.Collections.Hashtable m_hasParam;
        /// <summary>
        /// Whether an image is available for the current document.
        /// </summary>
        private bool m_imageavailable;
        
        /// <summary>
        /// Whether authentication has succeeded.
        /// </summary>
        private bool m_dbliauthenticated;

        /// <summary>
        /// Whether the dispatcher is running.
        /// </summary>
        private bool m_dispatcherrunning;

        /// <summary>
        /// Set once the application has finished loading.
        /// </summary>
        private bool m_apploaded;

        // ===============================
        // Filtered grid view management fields
        // ==============================
        // needed to find filtered rows in the unfiltered returned result set
        private TableExtractData m_tableextract;
        /// <summary>
        /// Whether the user has already been warned about rotating.
        /// </summary>
        private bool m_rotatewarned;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Main container that hosts the toolbars around the central split layout.
        /// </summary>
        private System.Windows.Forms.ToolStripContainer toolStripContainerMain;
        /// <summary>
        /// DocumentEditingControlsVisible passes splitContainer2.Panel1 for the image display
        /// controls and Panel2 for the tag controls, so those panels hold those areas.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// UltraGrid for line data; ultraGridTags below is the grid for tags.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridLineData;
        /// <summary>
        /// Image viewer control that shows the page; the zoom, fit, rotate and page buttons below
        /// belong to its toolbar.
        /// </summary>
        private DbImageViewer.uctlImageViewer uctlImageDisplay;
        private System.Windows.Forms.ToolStrip tlbImageDisplay;
        private System.Windows.Forms.ToolStripButton tbbtnZoomIn;
        private System.Windows.Forms.ToolStripButton tbbtnZoomOut;
        private System.Windows.Forms.ToolStripButton tbbtnZoom100;
        private System.Windows.Forms.ToolStripButton tbbtnFitPage;
        private System.Windows.Forms.ToolStripButton tbbtnRotateLeft;
        private System.Windows.Forms.ToolStripButton tbbtnRotateRight;
        private System.Windows.Forms.ToolStripButton tbbtnFirst;
        private System.Windows.Forms.ToolStripButton tbbtnPrevious;
        private System.Windows.Forms.ToolStripButton tbbtnNext;
        private System.Windows.Forms.ToolStripButton tbbtnLast;
        private System.Windows.Forms.ToolStripButton tbbtnAttachments;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator1;
        private System.Windows.Forms.ToolStripButton tbbtnZoomMode;
        private System.Windows.Forms.ToolStripButton tbbtnSelectMode;
        private System.Windows.Forms.ToolStripButton tbbtnDisplayZones;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveUserData;
        private System.Windows.Forms.ToolStripMenuItem mnuSecondary;
        private System.Windows.Forms.ToolStripMenuItem mnuDisplayAnchors;
        private System.Windows.Forms.ToolStripMenuItem mnuExtractTags;
        private System.Windows.Forms.ToolStripMenuItem mnuExtractLineData;
        /// <summary>
        /// Right-click menu for the tag grid with anchor, extraction, format and property items.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mnuTagFromGrid;
        private System.Windows.Forms.ToolStripMenuItem mnurctagSelectAnchor;
        private System.Windows.Forms.ToolStripMenuItem mnurctagDeleteAnchor;
        private System.Windows.Forms.ToolStripMenuItem mnurctagAttachAnchor;
        private System.Windows.Forms.ToolStripSeparator mnurctagSep1;
        private System.Windows.Forms.ToolStripMenuItem mnurctagDisplayAnchors;
        private System.Windows.Forms.ToolStripSeparator mnurctagSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuittagDeleteExtraction;
        private System.Windows.Forms.ToolStripSeparator mnurctagSep3;
        private System.Windows.Forms.ToolStripMenuItem mnuittagExecuteExtraction;
        private System.Windows.Forms.ToolStripSeparator mnurctagSep4;
        private System.Windows.Forms.ToolStripMenuItem mnuittagProperties;
        /// <summary>
        /// Right-click menu for pseudo data: search region, text, delete, properties, save and
        /// cancel.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mnuPseudo;
        private System.Windows.Forms.ToolStripMenuItem mnurcPseudoSearchRegion;
        private System.Windows.Forms.ToolStripMenuItem mnurcPseudoText;
        private System.Windows.Forms.ToolStripMenuItem mnurcPseudoDelete;
        private System.Windows.Forms.ToolStripMenuItem mnurcPseudoProperties;
        private System.Windows.Forms.ToolStripMenuItem mnurcPseudoSave;
        private System.Windows.Forms.ToolStripSeparator mnurcPseudoSep1;
        private System.Windows.Forms.ToolStripSeparator mnurcPseudoSep2;
        private System.Windows.Forms.ToolStripSeparator mnurcPseudoSep3;
        private System.Windows.Forms.ToolStripMenuItem mnurctagDataFormat;
        private System.Windows.Forms.ToolStripSeparator mnurctagSep5;
        private System.Windows.Forms.ToolStripSeparator mnurcPseudoSep4;
        private System.Windows.Forms.ToolStripMenuItem mnurcPseudoCancel;
        private System.Windows.Forms.StatusStrip sbMain;
        private System.Windows.Forms.ToolStripStatusLabel sblblMain;
        /// <summary>
        /// Right-click menus for table extraction, one for the table and one for its columns.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mnurcTableExtract;
        private System.Windows.Forms.ContextMenuStrip mnurcTableExtractCol;
        private System.Windows.Forms.ToolStripMenuItem mnurctableeditcolumns;
        private System.Windows.Forms.ToolStripSeparator mnurctablesep1;
        private System.Windows.Forms.ToolStripMenuItem mnurctableselecttopanchor;
        private System.Windows.Forms.ToolStripMenuItem mnurctableattacttopanchor;
        private System.Windows.Forms.ToolStripSeparator mnurctablesep2;
        private System.Windows.Forms.ToolStripMenuItem mnurctableselectbottomanchor;
        private System.Windows.Forms.ToolStripMenuItem mnurctableattachbottomanchor;
        private System.Windows.Forms.ToolStripSeparator mnurctablesep3;
        private System.Windows.Forms.ToolStripMenuItem mnurctabledisplayanchors;
        private System.Windows.Forms.ToolStripSeparator mnurctablesep4;
        private System.Windows.Forms.ToolStripMenuItem mnurctabledelete;
        private System.Windows.Forms.ToolStripSeparator mnurctablesep5;
        private System.Windows.Forms.ToolStripMenuItem mnurctableproperties;
        private System.Windows.Forms.ToolStripMenuItem mnurctablecoleditgrid;
        private System.Windows.Forms.ToolStripSeparator mnurctablecolsep1;
        private System.Windows.Forms.ToolStripMenuItem mnurctablecolallcols;
        private System.Windows.Forms.ToolStripSeparator mnurctablecolsep2;
        private System.Windows.Forms.ToolStripMenuItem mnurctablecoldelete;
        private System.Windows.Forms.ToolStripMenuItem mnurctabledeletetopanchor;
        private System.Windows.Forms.ToolStripMenuItem mnurctabledeletebottomanchor;
        private System.Windows.Forms.ToolStripMenuItem mnuProperties;
        private System.Windows.Forms.ToolStripMenuItem mnuFilterDocument;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridTags;
        /// <summary>
        /// Status container whose top and bottom toolstrip panel heights feed StatusAreaHeightMins.
        /// </summary>
        private System.Windows.Forms.ToolStripContainer toolStripContainerStatus;
        private System.Windows.Forms.ToolStrip tlbAnchorConfig;
        private System.Windows.Forms.ToolStripLabel tblblPseudoData;
        private System.Windows.Forms.ToolStripTextBox tbtxtPseudoData;
        private System.Windows.Forms.ToolStripButton tbbtnPseudoOperation;
        /// <summary>
        /// Picture box below the status text; its top, together with the text box bottom, sets the
        /// gap used in StatusAreaHeightMins.
        /// </summary>
        private System.Windows.Forms.PictureBox picImageSelect;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.ToolStripMenuItem mnuServerConnection;
        private System.Windows.Forms.ToolStripMenuItem mnuExtractionProcessing;
        private System.Windows.Forms.ToolStripMenuItem mnuResetTagExtraction;
        private System.Windows.Forms.ToolStripMenuItem mnuResetLineExtraction;
        private System.Windows.Forms.ToolStripMenuItem mnuResetAllExtraction;
        private System.Windows.Forms.ToolStripMenuItem mnuUndoAllChanges;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripButton tbbtnDeleteDocument;
        private System.Windows.Forms.ToolStripButton tbbtnReprocess;
        private System.Windows.Forms.ToolStripButton tbbtnDotMatrix;
        private System.Windows.Forms.ToolStripButton tbbtnReprocessImage;
        private System.Windows.Forms.ToolStripButton tbbtnProperties;
        private System.Windows.Forms.ToolStripButton tbbtnSecondaryId;
        private System.Windows.Forms.ToolStripButton tbbtnFilterDocument;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator2;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator3;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator4;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator5;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator6;
        /// <summary>
        /// Form buttons for quit, skip, on hold, check and accept, several of which have toolbar
        /// counterparts below such as tbbtnAccept.
        /// </summary>
        private System.Windows.Forms.Button cmdQuit;
        private System.Windows.Forms.Button cmdSkip;
        private System.Windows.Forms.Button cmdOnHold;
        private System.Windows.Forms.Button cmdCheck;
        private System.Windows.Forms.Button cmdAccept;
        /// <summary>
        /// Line data toolbar with move, delete, extract, add, properties and check buttons.
        /// </summary>
        private System.Windows.Forms.ToolStrip tlbLineData;
        private System.Windows.Forms.ToolStripButton tbbtnLineMoveUp;
        private System.Windows.Forms.ToolStripButton tbbtnLineMoveDown;
        private System.Windows.Forms.ToolStripButton tbbtnLineDelete;
        private System.Windows.Forms.ToolStripButton tbbtnLineExtract;
        private System.Windows.Forms.ToolStripButton tbbtnPseudoOK;
        private System.Windows.Forms.ToolStripButton tbbtnPseudoCancel;
        private System.Windows.Forms.ToolStripSeparator tbsepPseudoSep1;
        private System.Windows.Forms.ToolStripButton tbbtnAbout;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator7;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripMenuItem mnurcManualTpl;
        private System.Windows.Forms.ToolStripSeparator mnurctagSep6;
        private System.Windows.Forms.ToolStripButton tbbtnFitWidth;
        private System.Windows.Forms.ToolStripButton tbbtnLineLevel;
        private System.Windows.Forms.ToolStripSeparator tbbtnLineSep1;
        /// <summary>
        /// Document action toolbar carrying accept, check, on hold and next document buttons.
        /// </summary>
        private System.Windows.Forms.ToolStrip tlbDocumentAction;
        private System.Windows.Forms.ToolStripButton tbbtnAccept;
        private System.Windows.Forms.ToolStripButton tbbtnCheck;
        private System.Windows.Forms.ToolStripButton tbbtnOnHold;
        private System.Windows.Forms.ToolStripButton tbbtnNextDocument;
        private System.Windows.Forms.StatusStrip sbDocStat;
        private System.Windows.Forms.ToolStripStatusLabel sblblDocStat;
        private System.Windows.Forms.ToolStripButton tbbtnAnchorText;
        private System.Windows.Forms.ToolStripMenuItem gotoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuChangeEnvironment;
        private System.Windows.Forms.ToolStripMenuItem mnuChangeUser;
        private System.Windows.Forms.ToolStripMenuItem mnuChangePassword;
        private System.Windows.Forms.ToolStripMenuItem mnuChangeLanguage;
        /// <summary>
        /// Split button whose drop-down items mirror the change environment, user, password and
        /// language menu items.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton tbbtnUserConfig;
        private System.Windows.Forms.ToolStripMenuItem tbmnuCurrentStatus;
        private System.Windows.Forms.ToolStripMenuItem tbmnuChangeEnvironment;
        private System.Windows.Forms.ToolStripMenuItem tbmnuChangeUser;
        private System.Windows.Forms.ToolStripMenuItem tbmnuChangePassword;
        private System.Windows.Forms.ToolStripMenuItem tbmnuChangeLanguage;
        private System.Windows.Forms.ToolStripButton tbbtnPrint;
        private System.Windows.Forms.ToolStripMenuItem mnuPrint;
        private System.Windows.Forms.ToolStripSeparator mnuFileSeparator1;
        private System.Windows.Forms.ToolStripSeparator tbmainSeparator9;
        /// <summary>
        /// Notify area icon with its own context menu offering about and exit.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ctxmnuNotify;
        private System.Windows.Forms.ToolStripMenuItem mnuNtyAbout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuNtyExit;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        /// <summary>
        /// Additional timers; tmCloseAllowed sits beside m_systemshutdown among the close-related
        /// members.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Timer tmCloseAllowed;
        private System.Windows.Forms.ToolStripMenuItem mnurctagPatternFormatting;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripSeparator mnuHelpSep1;
        private System.Windows.Forms.ToolStripButton tbbtnLineAdd;
        /// <summary>
        /// Right-click menu for the line grid with table extraction, format, status and line
        /// insert, append and delete items.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mnurcUltraLineGrid;
        private System.Windows.Forms.ToolStripMenuItem mnurcTableExtractRoot;
        private System.Windows.Forms.ToolStripSeparator mnurcUltraLineGridSep1;
        private System.Windows.Forms.ToolStripMenuItem mnurcLineHeaderDataFormat;
        private System.Windows.Forms.ToolStripMenuItem mnurcLineHeaderStatus;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuShowHidden;
        private System.Windows.Forms.ToolStripMenuItem mnuDisplayRowIndexes;
        private System.Windows.Forms.ToolStripMenuItem mnurcLinePatternFormatting;
        private System.Windows.Forms.ToolStripButton btnLineDataDefault;
        private System.Windows.Forms.ToolStripButton btnLineExtractConfig;
        private System.Windows.Forms.ToolStripButton btnLineExtractBoundary;
        private System.Windows.Forms.ToolStripButton btnLineExtractColumns;
        private System.Windows.Forms.ToolStripMenuItem mnurcColumnsDefault;
        private System.Windows.Forms.ToolStripSeparator mnurcUltraLineGridSep2;
        private System.Windows.Forms.ToolStripButton tbbtnLineProperties;
        private System.Windows.Forms.ToolStripButton tbbtnLineCheck;
        private System.Windows.Forms.ToolStripMenuItem mnuShowLineFilterBar;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteTemplate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnurcInsertLine;
        private System.Windows.Forms.ToolStripMenuItem mnurcAppendLine;
        private System.Windows.Forms.ToolStripSeparator mnurcUltraLineGridSep3;
        private System.Windows.Forms.ToolStripMenuItem mnurcDeleteLine;
        private System.Windows.Forms.ToolStripMenuItem mnuhelpTemplateProperties;
        private System.Windows.Forms.ToolStripSeparator mnuHelpSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuReidentify;
        private System.Windows.Forms.ToolStripMenuItem mnuhelpConnectionProperties;
        private System.Windows.Forms.ToolStripSeparator mnuHelpSep3;
        private System.Windows.Forms.ToolStripMenuItem mnuShowDocumentActionToolbar;
        private System.Windows.Forms.ToolStripStatusLabel sblblCurEnv;
        private System.Windows.Forms.Button cmdChangeHoldReason;
        private System.Windows.Forms.ToolStripButton tbbtnChangeHold;
        private System.Windows.Forms.ToolStripButton tbbtnMail;

        /// <summary>
        /// Exposes m_wmmsg with no checking, so any uint can be stored and read back.
        /// </summary>
        public uint WMMSG
        {
            get { return m_wmmsg; }
            set { m_wmmsg = value; }
        }

        /// <summary>
        /// Shows or hides every document editing area from one flag, in the order splitters, image
        /// area (splitContainer2.Panel1), tag area (Panel2), then line-level controls. Calling it
        /// with false hides the whole editing surface at once.
        /// </summary>
        private void DocumentEditingControlsVisible(bool benabled)
        {
            SplittersVisible(benabled);
            ImageDisplayControlsVisible(splitContainer2.Panel1, benabled);
            TagControlsVisible(splitContainer2.Panel2, benabled);
            LineLevelControlsVisible(benabled);
        }

        private void SetDocumentActionControlsVisibility()
        {
        }

        /// <summary>
        /// Reports whether any control docked in a toolstrip panel is visible. It returns true at
        /// the first visible control and false for an empty panel. Control.Visible reads false
        /// while a parent is hidden, so a panel on a hidden form reports false even if its toolbars
        /// are switched on.
        /// </summary>
        private bool IsPanelVisible(System.Windows.Forms.ToolStripPanel ctlpanel)
        {
            foreach (System.Windows.Forms.Control ctl in ctlpanel.Controls)
            {
                if (ctl.Visible)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Computes the smallest height the status area can take: both status toolstrip panel
        /// heights, the text box height, the picture box height, the gap between them and a fixed
        /// 12 pixels of margin. Example: panels 25 and 25, text box Top 40 and Height 60, picture
        /// Top 110 and Height 100 give a gap of 110 - 100 = 10 and a result of 25 + 25 + 60 + 100 +
        /// 10 + 12 = 232.
        /// </summary>
        private int StatusAreaHeightMins()
        {
            // The zero start value is replaced by the full sum before it is returned.
            int heightmin = 0;
            // Space between the bottom of the text box and the top of the picture box. If the
            // controls overlap this comes out negative and lowers the minimum.
            int gap = picImageSelect.Top - (txtStatus.Top + txtStatus.Height);
            heightmin = toolStripContainerStatus.TopToolStripPanel.Height + toolStripContainerStatus.BottomToolStripPanel.Height + txtStatus.Height + picImageSelect.Height + gap + 12;
            return heightmin;
        }

        /// <summary>
        /// Decides whether the tag grid shows thumbnails. With OCR off it returns false at once
        /// without reading the registry; otherwise the setting decides.
        /// </summary>
        private bool UseGridThumbnails()
        {
            if (!m_ocrenabled)
                return false;
            // A missing value defaults to "1", so thumbnails are on unless the user has stored
            // something else. Only the exact string "1" turns them on; "true" or " 1" read as off.
            string setting = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "taggridthumbnails", "1");
            bool buse = false;
            if (setting == "1")
                buse = true;
            return buse;
        }

        /// <summary>
        /// Decides whether the line grid prompts when it has no rows. The default "0" leaves the
        /// prompt off until the registry value is set to exactly "1".
        /// </summary>
        private bool UseLineGridNoRowsPrompt()
        {
            string setting = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "linelevelnorowsprompt", "0");
            bool buse = false;
            if (setting == "1")
                buse = true;
            return buse;
        }
    }
}
