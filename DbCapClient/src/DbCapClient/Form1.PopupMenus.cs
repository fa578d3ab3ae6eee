/*
 * Builds and handles the right-click menus for the tag grid, the pseudo-anchor editor and table
 * anchors, and turns menu choices into remote anchor and data-type changes. A right mouse-up on a
 * tag cell selects that row, then ExecuteTagPopup picks one of three layouts (document id row,
 * extraction tag, keyed-in tag), stores "DOCUMENTID" or "TAG\n<name>" in m_contextmenutag and
 * shows mnuTagFromGrid. Submenus are rebuilt each time, and every item carries a newline-separated
 * Tag string that its click handler splits again; the tag handlers also read m_contextmenutag, so
 * that field must be set by the popup before they run. Successful changes call ClientIf, then
 * reload through GetDocumentDataEx or GetTableExtraction and show the configure panel. The
 * create-anchor handlers reset the m_cfgtag or m_cfgline capture fields and switch to
 * PSEUDO_CAPTION, which ConfigurePseudoPopup later reads when it decides which pseudo menu items
 * to show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Resources;
using System.ComponentModel;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;

using COA.Globalization;

using DbCapCommon;
using DbCapClient;
using DbCapRemote;

namespace DbCapClient
{
	public partial class Form1 : BaseForm, Infragistics.Win.IUIElementDrawFilter
	{
        /**
         * private function area
         * */
        /**
         * pseudo popup function
         * */
        private void ConfigurePseudoPopup()
        {
            // Each flag controls one pseudo menu item or separator; all start false, so any item
            // the switch below does not turn on stays hidden.
            bool bsearchregion = false;
            bool bseppseudo = false;
            bool bseppseudopost = false;
            bool bdelpseudo = false;
            bool bproperties = false;
            bool bpseudotext = false;
            bool bsaverow = false;
            bool bcancelrow = false;
            bool bsepcancel = false;
            bool bdocumentseppseudo = false;
            // TAG_CAPTION is only the starting value; each branch of the if chain below replaces
            // it, along with the new-capture flag.
            OperationModeEnum mode = OperationModeEnum.TAG_CAPTION;
            bool bnewcapture = false;
            /**
             * get current mode for execution
             * */
            //update for document filter mode
            if (m_documentfiltermode) {
                // Document filter mode is checked first, ahead of the last-clicked grid, and each
                // branch reads the mode and new-capture flag of the same configuration set:
                // filter, line, or tag.
                mode =  m_operationfiltermode;
                bnewcapture = m_cfgdemnew;
            }
            else if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
                mode = m_operationlinemode;
                bnewcapture = m_cfglinenew;
            }
            else {
                mode = m_operationmode;
                bnewcapture = m_cfgtagnew;
            }
            // Only PSEUDO_CAPTION shows the search-region item; every other mode takes the default
            // branch, which shows the pseudo-text item and, for a new capture, Save with its
            // separator. For example, a tag in PSEUDO_BOUNDING with m_cfgtagnew true shows Text,
            // Sep3, Save, Sep4 and Cancel, and hides Delete, Sep1, Properties and Sep2.
            switch (mode) {
                case OperationModeEnum.PSEUDO_CAPTION:{
                    bsearchregion = true;
                    // Delete and its separator appear only when editing an existing capture, never
                    // for a new one.
                    if (!bnewcapture) {
                        bseppseudo = true;
                        bdelpseudo = true;
                    }
                    // Properties and its separator appear only in document filter mode, in both
                    // branches.
                    if (m_documentfiltermode) {
                        bdocumentseppseudo = true;
                        bproperties = true;
                    }
                    bseppseudopost = true;
                    bcancelrow = true;
                    break;
                }

                default: {
                    bpseudotext = true;
                    if (!bnewcapture) {
                        bseppseudo = true;
                        bdelpseudo = true;
                    }
                    else {
                        bsepcancel = true;
                        bsaverow = true;
                    }
                    if (m_documentfiltermode) {
                        bdocumentseppseudo = true;
                        bproperties = true;
                    }
                    bseppseudopost = true;
                    bcancelrow = true;
                    break;
                }
            }
            // All visibility is applied here in one block, after the switch has settled every
            // flag.
            mnurcPseudoDelete.Visible = bdelpseudo;
            mnurcPseudoProperties.Visible = bproperties;
            mnurcPseudoSearchRegion.Visible = bsearchregion;
            mnurcPseudoText.Visible = bpseudotext;
            mnurcPseudoSave.Visible = bsaverow;
            mnurcPseudoCancel.Visible = bcancelrow;
            mnurcPseudoSep1.Visible = bseppseudo;
            mnurcPseudoSep2.Visible = bdocumentseppseudo;
            mnurcPseudoSep3.Visible = bsepcancel;
            mnurcPseudoSep4.Visible = bseppseudopost;
            // The same item serves as Cancel while a new capture is in progress and as Exit when
            // an existing one is being edited.
            if (bnewcapture)
            {
                mnurcPseudoCancel.Text = MessageFactory.GetString("PseaudoCancel", "Cancel");
            }
            else
            {
                mnurcPseudoCancel.Text = MessageFactory.GetString("PseaudoExit", "Exit");
            }
        }
        /**
		 * get tag data popup
		 * */
        private void ultraGridTags_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mouse-down only writes a trace line; selection and the popup are handled on
            // mouse-up.
            System.Console.WriteLine("ultraGridTags_MouseDown");
        }
        private void ultraGridTags_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Console.WriteLine(" ultraGridTags_MouseUp");
            // The event gives coordinates relative to the grid, which is what the layout's UI
            // element hit test expects.
            Point mousePosition = new Point(e.X, e.Y);
            UIElement elem = ((UIElement)((UltraGridBase)(UltraGrid)sender).DisplayLayout.UIElement).ElementFromPoint(mousePosition);
            // A point over no element ends the handler with nothing selected and no popup.
            if (elem == null)
            {
                return;
            }
            // GetContext returns the cell under the point, so clicks on headers or empty grid
            // space give null and are ignored.
            UltraGridCell cell = elem.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell != null)
            {
                // The row is selected before the popup is built, so the menu matches the clicked
                // row; the selection call is skipped when the cell is already active.
                if (cell != ultraGridTags.ActiveCell)
                {
                    SelectTagCell(cell.Row.Index, false, false);
                }
                // A left click only selects; a right click also opens the tag popup.
                if (e.Button == MouseButtons.Right)
                {
                    ExecuteTagPopup(cell, e.X, e.Y);
                }
            }
        }
        private void ExecuteTagPopup(UltraGridCell cell, int x, int y)
        {
            string strerror = "";
            // ContextMenuStrip.Show with a Point expects screen coordinates, so the grid-relative
            // mouse point is converted here.
            Point pt = this.ultraGridTags.PointToScreen(new Point(x, y));

            // The marker is cleared first so a failed lookup below cannot leave the previous
            // popup's tag behind; with an empty marker the handlers that require "TAG" do nothing.
            m_contextmenutag = "";
            // Both the primary and the secondary document id rows get the reduced document id
            // layout instead of tag settings.
            if (cell.Row.Index == m_primaryrowidx || cell.Row.Index == m_secondaryrowidx)
            {
                ConfigureDocIdPopup();
                m_contextmenutag = ("DOCUMENTID");
            }
            else
            {
                // The grid row index is mapped to a tag key whose TagIndex is what the remote
                // lookups take.
                TagKey tagkey = m_tagkeys.FindTagKeyFromRowIdx(cell.Row.Index);
                if (tagkey == null)
                {
                    ErrorAlert("Get Tag Data", "Unable to find tag key");
                    return;
                }
                TagData objtagdata = GetTagData(tagkey.TagIndex, ref strerror);
                if (objtagdata == null)
                {
                    ErrorAlert("Get Tag Data", strerror);
                    return;
                }
                // The check mark mirrors the current anchor display flag each time the menu opens.
                mnurctagDisplayAnchors.Checked = m_displayanchors;
                // DataLocation of -1 or above, or exactly -10 or -11, selects the extraction
                // layout; any other value, such as -2 or -12, selects the keyed-in layout.
                if (objtagdata.DataLocation >= -1 || objtagdata.DataLocation == -10 || objtagdata.DataLocation == -11)
                {
                    ConfigureTagExtractionTypePopup(objtagdata, tagkey.TagIndex);
                }
                else
                {
                    ConfigureTagKeyedInTypePopup(objtagdata);
                }
                // Handlers split this marker on newline and require exactly two parts, so a tag
                // name containing a newline would make every tag handler return without acting.
                m_contextmenutag = ("TAG\n" + objtagdata.Name);
            }
            //show popup
            this.mnuTagFromGrid.Show(pt);
        }
        /// <summary>
        /// Extraction-type tags get every anchor and execution item; the anchor edit items are
        /// shown but enabled only while anchors are displayed.
        /// </summary>
        private void ConfigureTagExtractionTypePopup(TagData objtagdata, int tagidx)
        {
            TagEditAnchorRCMenuControlVisible(true);
            TagExecutionRCMenuControlVisible(true);
            TagDisplayAnchorsRCMenuControlVisible(true);
            mnurctagSelectAnchor.Enabled = m_displayanchors;
            mnurctagDeleteAnchor.Enabled = m_displayanchors;
            mnurctagAttachAnchor.Enabled = m_displayanchors;
            // DataType 500 and DataLocation -2 to -5 hide the manual template item; otherwise it
            // is visible when CandidateExtractionEnabled allows it and is checked when
            // AutoTemplate is 0.
            if (objtagdata.DataType == 500)
            {
                TagManualTemplateRCMenuControlVisible(false);
            }
            else if (objtagdata.DataLocation == -2 || objtagdata.DataLocation == -3 || objtagdata.DataLocation == -4 || objtagdata.DataLocation == -5)
            {
                TagManualTemplateRCMenuControlVisible(false);
            }
            else
            {
                TagManualTemplateRCMenuControlVisible(CandidateExtractionEnabled());
                if (objtagdata.ExtractionData.AutoTemplate == 0)
                {
                    mnurcManualTpl.Checked = true;
                }
                else
                {
                    mnurcManualTpl.Checked = false;
                }
            }
            // These codes are the ones the menu labels as date formats and fill the format submenu
            // from that group; the next branch handles the numeric group, and any other type hides
            // the submenu.
            if (objtagdata.DataType == 3 ||
                objtagdata.DataType == 100 ||
                objtagdata.DataType == 101 ||
                objtagdata.DataType == 102 ||
                objtagdata.DataType == 103 ||
                objtagdata.DataType == 104 ||
                objtagdata.DataType == 105 ||
                objtagdata.DataType == 106 ||
                objtagdata.DataType == 107 
                ) {
                TagDataFormatRCMenuControlVisible(true, false);
                mnurctagDataFormat.Text = MessageFactory.GetString("TagDateFormats", "Date Formats");
                // Items[10] is taken by position as the data format submenu, so reordering
                // mnuTagFromGrid would make this cast pick the wrong item or fail.
                ConfigureMenuAvailableDataFormats((ToolStripMenuItem)mnuTagFromGrid.Items[10], (object)objtagdata);
            }
            else if (objtagdata.DataType == 2 ||
                objtagdata.DataType == 4 ||
                objtagdata.DataType == 200 ||
                objtagdata.DataType == 300
                )
            {
                TagDataFormatRCMenuControlVisible(true, false);
                mnurctagDataFormat.Text = MessageFactory.GetString("TagNumericFormats", "Numeric Formats");
                ConfigureMenuAvailableDataFormats((ToolStripMenuItem)mnuTagFromGrid.Items[10], (object)objtagdata);
            }
            else
            {
                // Pattern override is passed as true only when the profile has a field with this
                // tag's name and its PatternAllowOverride is 1; a missing field gives false.
                bool btagpatternallowoverride = false;
                FieldData fd = m_profiledata.FindField(objtagdata.Name);
                if (fd != null && fd.PatternAllowOverride == 1)
                {
                    btagpatternallowoverride = true;
                }
                TagDataFormatRCMenuControlVisible(false, btagpatternallowoverride);
                // This label is a literal string, unlike the two group labels above, which go
                // through MessageFactory.
                mnurctagDataFormat.Text = "Data Format";
            }
            mnuittagProperties.Visible = true;
            // The anchor submenu is rebuilt for this tag on every popup, so its check marks
            // reflect the current anchor.
            ConfigureTagAnchorContextMenu(tagidx);
        }
        /// <summary>
        /// Fills a format submenu with the codes of the group that the current data type belongs
        /// to; data must be a LineHeader or a TagData, because anything else fails the cast to
        /// TagData.
        /// </summary>
        private void ConfigureMenuAvailableDataFormats(ToolStripMenuItem objdataformats, object data)
		{
			int[] arrFormatCodes = null;
			int  i = 0;
			int idxsubitem = 0;
			int tagdatatype = 0;
            bool blineheader = false;

            if (data is DbCapCommon.LineHeader)
            {
                blineheader = true;
                tagdatatype = ((DbCapCommon.LineHeader)data).DataType;
            }
            else
            {
                tagdatatype = ((TagData)data).DataType;
            }
			// Clearing happens before the type check, so a type outside both groups leaves the
			// submenu empty.
			objdataformats.DropDownItems.Clear();
			switch(tagdatatype)
			{
				case 3:
				case 100:
				case 101:
				case 102:
				case 103:
				case 104:
                case 105:
                case 106:
                case 107:
				{
					// The date list offers only 3 and 100 to 103, so a type of 104 to 107 still
					// fills the submenu but no item gets checked; type 101, for example, gives
					// five items with the third checked.
					arrFormatCodes = new int[] {3, 100, 101, 102, 103};
					break;
				}
				case 2:
				case 4:
				case 200:
				case 300:
				{
					// The numeric group is listed in the order 4, 200, 2, 300, and the current
					// type among them is checked.
					arrFormatCodes = new int[] {4, 200, 2, 300};
					break;
				}
			}
			// A null array means the type matched neither group.
			if (arrFormatCodes == null)
			{
				return;
			}
			if (arrFormatCodes.Length == 0)
			{
				return;
			}
            for (i = 0; i < arrFormatCodes.Length; i++)
            {
                // The Tag holds the code as a string, which the click handler parses back with
                // int.TryParse; because the submenu was just cleared, idxsubitem always equals i
                // and points at the item just added.
                objdataformats.DropDownItems.Add(GetDataTypeDescFormatString(arrFormatCodes[i]));
                objdataformats.DropDownItems[idxsubitem].Tag = arrFormatCodes[i].ToString();
                // Line header items go to a separate handler that finds its target through
                // m_selectedlinecolindex rather than m_contextmenutag.
                if (blineheader)
                {
                    objdataformats.DropDownItems[idxsubitem].Click += new System.EventHandler(OnMnuItLineHeaderApplyDataFormat);
                }
                else
                {
                    objdataformats.DropDownItems[idxsubitem].Click += new System.EventHandler(OnMnuItApplyDataFormat);
                }
                if (tagdatatype == arrFormatCodes[i])
                {
                    ToolStripMenuItem mnuitpopup = (ToolStripMenuItem)objdataformats.DropDownItems[idxsubitem];
                    mnuitpopup.Checked = true;
                }
                idxsubitem++;
            }
		}
		/// <summary>
		/// Keyed-in tags hide anchor editing, execution and manual template items but still show
		/// Display Anchors; the format submenu is built the same way as for extraction tags, and
		/// the anchor submenu is not rebuilt.
		/// </summary>
		private void ConfigureTagKeyedInTypePopup(TagData objtagdata)
        {
            TagEditAnchorRCMenuControlVisible(false);
            TagExecutionRCMenuControlVisible(false);
            TagDisplayAnchorsRCMenuControlVisible(true);
            TagManualTemplateRCMenuControlVisible(false);
            if (objtagdata.DataType == 3 ||
                objtagdata.DataType == 100 ||
                objtagdata.DataType == 101 ||
                objtagdata.DataType == 102 ||
                objtagdata.DataType == 103 ||
                objtagdata.DataType == 104 ||
                objtagdata.DataType == 105 ||
                objtagdata.DataType == 106 ||
                objtagdata.DataType == 107
                )
            {
                TagDataFormatRCMenuControlVisible(true, false);
                mnurctagDataFormat.Text = MessageFactory.GetString("TagDateFormats", "Date Formats");
                ConfigureMenuAvailableDataFormats((ToolStripMenuItem)mnuTagFromGrid.Items[10], (object)objtagdata);
            }
            else if (objtagdata.DataType == 2 ||
                objtagdata.DataType == 4 ||
                objtagdata.DataType == 200 ||
                objtagdata.DataType == 300
                )
            {
                TagDataFormatRCMenuControlVisible(true, false);
                mnurctagDataFormat.Text = MessageFactory.GetString("TagNumericFormats", "Numeric Formats");
                ConfigureMenuAvailableDataFormats((ToolStripMenuItem)mnuTagFromGrid.Items[10], (object)objtagdata);
            }
            else
            {
                bool btagpatternallowoverride = false;
                FieldData fd = m_profiledata.FindField(objtagdata.Name);
                if (fd != null && fd.PatternAllowOverride == 1)
                {
                    btagpatternallowoverride = true;
                }
                TagDataFormatRCMenuControlVisible(false, btagpatternallowoverride);
                mnurctagDataFormat.Text = "Data Format";
            }
            mnuittagProperties.Visible = true;
        }
        /// <summary>
        /// Document id rows show Display Anchors only when TemplateExtractionConfigureEnabled
        /// allows it, and hide the properties item, its separator, data formats and manual
        /// template.
        /// </summary>
        private void ConfigureDocIdPopup() {
            TagEditAnchorRCMenuControlVisible(false);
            TagExecutionRCMenuControlVisible(false);
            bool bdisplayanchor = TemplateExtractionConfigureEnabled();
            mnurctagDisplayAnchors.Visible = bdisplayanchor;
            mnurctagSep2.Visible = false;
            mnuittagProperties.Visible = false;
            TagDataFormatRCMenuControlVisible(false, false);
            TagManualTemplateRCMenuControlVisible(false);
        }
        /**
         * context menu option selection routine
         * for table configuration
         * */
        private void AttachTableToAvailableAnchor(object sender, EventArgs e) {
            // Item tags come from ConfigureTableAnchorContextMenu as "DOCUMENTID\n<pos>",
            // "TAG\n<name>\n<pos>" or "PSEUDO\n<name>\n<pos>", with pos either TOP or BOTTOM.
            char[] seperator = {'\n'};
            string strerror = "";
            ToolStripMenuItem n = (ToolStripMenuItem)sender;
            bool btop = false;

            if (n == null) {
                return;
            }
            string[] sarr = n.Tag.ToString().Split(seperator);
            string type = "";
            string selected = "";
            // Keywords are compared in upper case, but the anchor name is kept as written;
            // "TAG\nTotal\nTOP" gives type "Total" and btop true, while "DOCUMENTID\nBOTTOM" gives
            // an empty type and btop false.
            if (sarr.Length == 2 && sarr[0].ToUpper() == "DOCUMENTID")
            {
                type = "";
                selected = sarr[1].ToUpper();
            }
            else if (sarr.Length == 3 && sarr[0].ToUpper() == "TAG")
            {
                type = sarr[1];
                selected = sarr[2].ToUpper();
            }
            else if (sarr.Length == 3 && sarr[0].ToUpper() == "PSEUDO")
            {
                type = sarr[1];
                selected = sarr[2].ToUpper();
            }
            else
            {
                return;
            }
            // A position other than TOP or BOTTOM ends the handler without a remote call.
            if (selected == "TOP")
            {
                btop = true;
            }
            else if (selected == "BOTTOM")
            {
                btop = false;
            }
            else
            {
                return;
            }
            // The anchor is set for the current page; an empty type stands for the document id
            // anchor.
            if (!ClientIf.TrySetTableAnchor(m_remotedocument, m_pageidx, btop, type, ref strerror)) {
                ErrorAlert("Set Anchor", strerror);
                return;
            }
            // GetTableExtraction signals failure with -1; the configure panel is still shown after
            // that error.
            if (GetTableExtraction(ref strerror) == -1) {
                ErrorAlert("Set Anchor", strerror);
            }
            //display configure panel
            DisplayConfigure(true);
        }
		/// <summary>
		/// Attaches the tag named in m_contextmenutag to the anchor chosen in its submenu; unlike
		/// the table version, the keywords here are compared case-sensitively and carry no
		/// position.
		/// </summary>
		private void AttachToAvailableAnchor(object sender, EventArgs e)
		{
            string strerror = "";
            ToolStripMenuItem n = (ToolStripMenuItem)sender;
            if (n == null) {
                return;
            }
            char[] seperator = {'\n'};
            // A popup opened on a document id row stores a one-part marker, so this handler
            // returns without acting.
            string[] sarrtagsource = m_contextmenutag.Split(seperator);
            if (sarrtagsource.Length != 2)
            {
                return;
            }
            if (sarrtagsource[0] != "TAG")
            {
                return;
            }
            string type = "";
            string[] sarrsplit = n.Tag.ToString().Split(seperator); ;
            if (sarrsplit.Length == 0)
            {
                return;
            }
            // Both TAG and PSEUDO items pass their anchor name as the type; DOCUMENTID passes an
            // empty type.
            if (sarrsplit.Length == 2 && sarrsplit[0] == "TAG")
            {
                type = sarrsplit[1];
            }
            else if (sarrsplit.Length == 2 && sarrsplit[0] == "PSEUDO")
            {
                type = sarrsplit[1];
            }
            else if (sarrsplit.Length == 1 && sarrsplit[0] == "DOCUMENTID")
            {
                type = "";
            }
            else
            {
                return;
            }
            // The tag is found again by name rather than by row, because only the name is kept in
            // the marker.
            TagKey tagkey = m_tagkeys.FindTagKey(sarrtagsource[1]);
            if (tagkey == null)
            {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }
            if (!ClientIf.TrySetAnchor(m_remotedocument, tagkey.TagIndex, type, ref strerror))
            {
                ErrorAlert("Set Anchor", strerror);
                return;
            }
            // The document data is reloaded so the grid shows the new anchor before the configure
            // panel opens.
            if (!GetDocumentDataEx(ref strerror))
            {
                ErrorAlert("Delete Anchor", strerror);
                return;
            }
            //display configure panel
            DisplayConfigure(true);
            System.Console.WriteLine(m_contextmenutag);
            System.Console.WriteLine(n.Tag);
		}
        /// <summary>
        /// Starts capturing a new table anchor: every line extraction, intercept and bounding value
        /// is zeroed, the value emptied, and the page and top or bottom side recorded before the
        /// line mode becomes PSEUDO_CAPTION.
        /// </summary>
        private void CreateNewTableAnchorAndAttachMode(object sender, EventArgs e, bool btop)
        {
            m_cfglinepageidx = m_pageidx;
            m_cfglinenew = true;
            m_cfglineextractleft = 0;
            m_cfglineextracttop = 0;
            m_cfglineextractwidth = 0;
            m_cfglineextractheight = 0;
            m_cfglineiceptleft = 0;
            m_cfglineicepttop = 0;
            m_cfglineiceptwidth = 0;
            m_cfglineiceptheight = 0;
            m_cfglineboundingleft = 0;
            m_cfglineboundingtop = 0;
            m_cfglineboundingwidth = 0;
            m_cfglineboundingheight = 0;
            m_cfglinevalue = "";
            // The lock makes the pseudo text box's change handler ignore this programmatic
            // assignment; it must be released straight after, or typed text would be ignored too.
            m_locktxtpseudochangeevt = true;
            tbtxtPseudoData.Text = m_cfglinevalue;
            m_locktxtpseudochangeevt = false;
            
            m_cfglinetop = btop;
            m_operationlinemode = OperationModeEnum.PSEUDO_CAPTION;
            DisplayConfigure(true);
        }
        /// <summary>
        /// Tag counterpart of the table version; it acts only when the popup was opened on a tag
        /// row and records that tag's name as the capture source.
        /// </summary>
        private void CreateNewAnchorAndAttachMode(object sender, EventArgs e)
        {
            char[] seperator = {'\n'};
            string[] sarr = m_contextmenutag.Split(seperator);
            if (sarr.Length != 2)
            {
                return;
            }
            if (sarr[0] != "TAG")
            {
                return;
            }
            m_cfgtagsource = sarr[1];
            m_cfgtagpageidx = m_pageidx;
            m_cfgtagnew = true;
            m_cfgtagextractleft = 0;
            m_cfgtagextracttop = 0;
            m_cfgtagextractwidth = 0;
            m_cfgtagextractheight = 0;
            m_cfgtagiceptleft = 0;
            m_cfgtagicepttop = 0;
            m_cfgtagiceptwidth = 0;
            m_cfgtagiceptheight = 0;
            m_cfgtagboundingleft = 0;
            m_cfgtagboundingtop = 0;
            m_cfgtagboundingwidth = 0;
            m_cfgtagboundingheight = 0;
            m_cfgtagvalue = "";
            m_locktxtpseudochangeevt = true;
            tbtxtPseudoData.Text = m_cfgtagvalue;
            m_locktxtpseudochangeevt = false;
            
            // With m_cfgtagnew set and the mode PSEUDO_CAPTION, ConfigurePseudoPopup will show
            // Search Region and a Cancel item instead of Delete.
            m_operationmode = OperationModeEnum.PSEUDO_CAPTION;
            DisplayConfigure(true);
        }
        /// <summary>
        /// A grid column index is mapped through m_lineheaderkeys to the header's own HeaderIndex
        /// in m_lineheaders; an out-of-range column or a null key gives null.
        /// </summary>
        private DbCapCommon.LineHeader GetLineHeader(int colidx) {
            DbCapCommon.LineHeader objlineheader = null;
            if (colidx >= 0 && colidx < m_lineheaderkeys.Count) {
                LineHeaderKey lhkey = m_lineheaderkeys[colidx];
            if (lhkey != null) {
                objlineheader = m_lineheaders[lhkey.HeaderIndex];
            }
            }
            return objlineheader;
        }
        /// <summary>
        /// Uses the same column-to-HeaderIndex mapping, but reads the profile's line headers, and
        /// gives null when no profile is loaded.
        /// </summary>
        private DbCapCommon.LineHeader GetDefaultLineHeader(int colidx) {
            if (m_profiledata == null) {
                return null;
            }
            DbCapCommon.LineHeader retvalue = null;
            if (colidx >= 0 && colidx < m_lineheaderkeys.Count) {
                LineHeaderKey lhkey = m_lineheaderkeys[colidx];
                if (lhkey != null) {
                    retvalue = m_profiledata.LineHeaders[lhkey.HeaderIndex];
                }
            }
            return retvalue;
        }
        /// <summary>
        /// The new type is parsed from the item's Tag and written into the selected line header,
        /// then all headers are serialized and sent together.
        /// </summary>
        private void OnMnuItLineHeaderApplyDataFormat(object sender, EventArgs e) {
            ToolStripMenuItem n = (ToolStripMenuItem)sender;
            if (n == null) {
                return;
            }

            int customtype = 0;
            if (!int.TryParse(n.Tag.ToString(), out customtype)) {
                return;
            }
            DbCapCommon.LineHeader objlineheader = GetLineHeader(m_selectedlinecolindex);
            if (objlineheader == null) {
                ErrorAlert("Set Data Type", "Unable to find line header key");
                return;
            }
            // The header object returned from m_lineheaders is changed in place, so the local
            // value changes before the remote call and stays changed even if that call fails.
            objlineheader.DataType = customtype;
            bool bresults = false;
            string strerror = "";
            string[] sarrdata = DataProcessing.GetLineHeaderData(m_lineheaders);
            WaitCursorEnabled(true);
            bresults = ClientIf.TrySetLineHeadersProperties(m_remotedocument, sarrdata, ref strerror);
            WaitCursorEnabled(false);
            // A failed send is reported, but the reload below still runs.
            if (!bresults) {
                ErrorAlert("Set Data Type", strerror);
            }
            if (!GetDocumentDataEx(ref strerror))
            {
                ErrorAlert("Set Data Type", strerror);
                return;
            }
        }
        /// <summary>
        /// Sets the data type of the tag named in m_contextmenutag; clicking the item tagged "101"
        /// on a date tag, for example, calls TrySetDataType with 101 for that tag's index.
        /// </summary>
        private void OnMnuItApplyDataFormat(object sender, EventArgs e)
		{
            ToolStripMenuItem n = (ToolStripMenuItem)sender;
            if (n == null) {
                return;
            }
			int customtype; 
            string strerror = "";
            char[] seperator = { '\n' };
			
            string[] sarr;

			if (int.TryParse(n.Tag.ToString(), out customtype))
			{
				sarr = m_contextmenutag.Split(seperator);
				if (sarr.Length != 2)
				{
					return;
				}
				if (sarr[0] != "TAG")
				{
					return;
				}
                TagKey tagkey = m_tagkeys.FindTagKey(sarr[1]);
                if (tagkey == null)
                {
                    ErrorAlert("Get Tag Data", "Unable to find tag key");
                    return;
                }
                if (!int.TryParse(n.Tag.ToString(), out customtype))
                {
					return;
				}
                // The wait cursor covers only the remote call and is turned off on both paths
                // before any alert.
                WaitCursorEnabled(true);
                if (!ClientIf.TrySetDataType(m_remotedocument, tagkey.TagIndex, customtype, ref strerror))
                {
                    WaitCursorEnabled(false);
                    ErrorAlert("Set Data Type", strerror);
                    return;
                }
                WaitCursorEnabled(false);
                if (!GetDocumentDataEx(ref strerror))
                {
                    ErrorAlert("Set Data Type", strerror);
                    return;
                }
                // After the reload succeeds, extraction is run again for this tag by name.
                ExtractTagData(tagkey.Name);
			}
		}
        /// <summary>
        /// "CREATEANCHOR\nTOP" or "CREATEANCHOR\nBOTTOM" enters new table anchor capture; every
        /// other tag is passed on to AttachTableToAvailableAnchor, which checks its format itself.
        /// </summary>
        private void OnMnuItTableAttachAnchorClick(object sender, EventArgs e)
        {
            char[] seperator;
            seperator = new char[] { '\n' };

            ToolStripMenuItem n = (ToolStripMenuItem)sender;
            if (n == null)
            {
                return;
            }
            string[] sarr = n.Tag.ToString().Split(seperator);
            if (sarr.Length == 2 && sarr[0].ToUpper() == "CREATEANCHOR")
            {
                bool btop = false;
                if (sarr[1].ToUpper() == "TOP")
                {
                    btop = true;
                }
                else if (sarr[1].ToUpper() == "BOTTOM")
                {
                    btop = false;
                }
                else
                {
                    return;
                }
                CreateNewTableAnchorAndAttachMode(sender, e, btop);
                System.Console.WriteLine("create new table anchor mode");
            }
            else
            {
                AttachTableToAvailableAnchor(sender, e);
                System.Console.WriteLine("attact to available anchor");
            }
        }
        private void OnMnuItAttachAnchorClick(object sender, EventArgs e)
        {
            ToolStripMenuItem n = (ToolStripMenuItem)sender;
            if (n == null)
            {
                return;
            }
            // Only the exact tag "CREATEANCHOR" starts a new capture; every other item is passed
            // to AttachToAvailableAnchor.
            if (n.Tag.ToString() == "CREATEANCHOR")
            {
                CreateNewAnchorAndAttachMode(sender, e);
                System.Console.WriteLine("create new anchor mode");
            }
            else
            {
                AttachToAvailableAnchor(sender, e);
                System.Console.WriteLine("attact to available anchor");
            }
        }
        /// <summary>
        /// obj is either the menu itself or a menu item whose dropdown holds the anchor submenu; if
        /// it is neither, objanchoritem stays null and the Clear call throws.
        /// </summary>
        private void ConfigureTableAnchorContextMenu(object obj, Anchors objanchors, bool btop)
        {
            int i = 0;
            // document index item is always declared
            int idxindex = 0;
            ToolStripMenuItem mnuitpopup = null;
            bool bselected = false;
            int anchoritemindex = 0;
            if (btop)
            {
                // The top anchor submenu is taken from position 3 and the bottom one from position
                // 7 of the parent's items.
                anchoritemindex = 3;
            }
            else
            {
                anchoritemindex = 7;
            }
            ContextMenuStrip objContextMenuStrip = null;
            ToolStripMenuItem objanchoritem = null;
            if (obj is ContextMenuStrip)
            {
                objContextMenuStrip = (ContextMenuStrip)obj;
                objanchoritem = (ToolStripMenuItem)objContextMenuStrip.Items[anchoritemindex];
            }
            else if (obj is ToolStripMenuItem)
            {
                ToolStripMenuItem objtoolstripmenuitem = (ToolStripMenuItem)obj;
                objanchoritem = (ToolStripMenuItem)objtoolstripmenuitem.DropDown.Items[anchoritemindex];
            }
            string type = "";
            if (btop)
            {
                type = "TOP";
            }
            else
            {
                type = "BOTTOM";
            }
            // i is the index of the next item; every Add, separators included, increments it, so
            // DropDownItems[i] is always the item just added. Two tag anchors, one of them without
            // a tag key, plus one pseudo give Create 0, separator 1, Document Id 2, separator 3,
            // tag 4, separator 5, pseudo 6.
            objanchoritem.DropDownItems.Clear();
            objanchoritem.DropDownItems.Add(MessageFactory.GetString("AnchorConfig_CreateAnchor", "Create new anchor..."));
            objanchoritem.DropDownItems[i].Tag = "CREATEANCHOR" + "\n" + type;
            objanchoritem.DropDownItems[i].Click += new System.EventHandler(OnMnuItTableAttachAnchorClick);
            i++;
            objanchoritem.DropDownItems.Add("-");
            i++;
            idxindex = i;
            objanchoritem.DropDownItems.Add(MessageFactory.GetString("AnchorConfig_DocumentId", "Document Id"));
            objanchoritem.DropDownItems[i].Tag = "DOCUMENTID" + "\n" + type;
            objanchoritem.DropDownItems[i].Click += new System.EventHandler(OnMnuItTableAttachAnchorClick);
            i++;
            // A separator is added only when the anchors list has tags, so an empty list puts no
            // separator after Document Id.
            if (objanchors.Tags.Count > 0)
            {
                objanchoritem.DropDownItems.Add("-");
                i++;
            }
            foreach (Anchor anchor in objanchors.Tags)
            {
                string tag = anchor.Name;
                TagKey tagkey = m_tagkeys.FindTagKey(anchor.Name);
                // Anchors whose name has no tag key get no item, and i is not advanced for them.
                if (tagkey != null)
                {
                    tag = tagkey.DisplayName;
                    objanchoritem.DropDownItems.Add(tag);
                    mnuitpopup = (ToolStripMenuItem)objanchoritem.DropDownItems[i];
                    // Only the first selected anchor is checked; once one is found, later items
                    // are left unchecked even if marked selected.
                    if (!bselected)
                    {
                        if (anchor.Selected)
                        {
                            bselected = true;
                        }
                        mnuitpopup.Checked = anchor.Selected;
                    }
                    mnuitpopup.Tag = "TAG" + "\n" + anchor.Name + "\n" + type;
                    mnuitpopup.Click += new System.EventHandler(OnMnuItTableAttachAnchorClick);
                    i++;
                }
            }
            if (objanchors.Pseudos.Count > 0)
            {
                objanchoritem.DropDownItems.Add("-");
                i++;
            }
            foreach (Anchor objpseudoanchor in objanchors.Pseudos)
            {
                // Pseudo anchors are shown by their quoted value but identified in the Tag by
                // name.
                objanchoritem.DropDownItems.Add("\"" + objpseudoanchor.Value + "\"");
                mnuitpopup = (ToolStripMenuItem)objanchoritem.DropDownItems[i];
                if (!bselected)
                {
                    if (objpseudoanchor.Selected)
                    {
                        bselected = true;
                    }
                    mnuitpopup.Checked = objpseudoanchor.Selected;
                }
                mnuitpopup.Tag = "PSEUDO" + "\n" + objpseudoanchor.Name + "\n" + type;
                mnuitpopup.Click += new System.EventHandler(OnMnuItTableAttachAnchorClick);
                i++;
            }
            // Document Id is checked when no listed anchor is selected.
            mnuitpopup = (ToolStripMenuItem)objanchoritem.DropDownItems[idxindex];
            mnuitpopup.Checked = (!bselected);
        }
        private void ConfigureTagAnchorContextMenu(int tagidx)
        {
            string strerror = "";
            Anchors objanchors = null;
            // With anchors hidden, a new Anchors object is used instead of calling GetAnchors, so
            // no anchor lookup happens.
            if (m_displayanchors)
            {
                objanchors = GetAnchors(tagidx, ref strerror);
                if (objanchors == null)
                {
                    ErrorAlert("Get Anchor Data", strerror);
                    return;
                }
            }
            else
            {
                objanchors = new Anchors();
            }
            ConfigureTagAnchorContextMenu(objanchors, tagidx);
        }
        private void ConfigureTagAnchorContextMenu(Anchors objanchors, int tagidx)
        {
            int i = 0;
            // document index item is always declared
            int idxindex = 0;
            ToolStripMenuItem mnuitpopup = null;
            bool bselected = false;
            // The tag anchor submenu is taken by position as Items[2] of the tag popup.
            ToolStripMenuItem objpopup = (ToolStripMenuItem)mnuTagFromGrid.Items[2];
            objpopup.DropDownItems.Clear();
            objpopup.DropDownItems.Add(MessageFactory.GetString("AnchorConfig_CreateAnchor", "Create new anchor..."));
            // Tags here omit the position part, which is how OnMnuItAttachAnchorClick and
            // AttachToAvailableAnchor tell them apart from table items.
            objpopup.DropDownItems[i].Tag = "CREATEANCHOR";
            objpopup.DropDownItems[i].Click += new System.EventHandler(OnMnuItAttachAnchorClick);
            i++;
            objpopup.DropDownItems.Add("-");
            i++;
            idxindex = i;
            objpopup.DropDownItems.Add(MessageFactory.GetString("AnchorConfig_DocumentId", "Document Id"));
            objpopup.DropDownItems[i].Tag = "DOCUMENTID";
            objpopup.DropDownItems[i].Click += new System.EventHandler(OnMnuItAttachAnchorClick);
            i++;
            if (objanchors.Tags.Count > 0)
            {
                objpopup.DropDownItems.Add("-");
                i++;
            }
            // Same rules as the table menu: anchors without a tag key are skipped, and only the
            // first selected anchor is checked.
            foreach (Anchor objanchor in objanchors.Tags)
            {
                string tag = objanchor.Name;
                TagKey tagkey = m_tagkeys.FindTagKey(objanchor.Name);
                if (tagkey != null)
                {
                    tag = tagkey.DisplayName;
                    objpopup.DropDownItems.Add(tag);
                    mnuitpopup = (ToolStripMenuItem)objpopup.DropDownItems[i];
                    if (!bselected)
                    {
                        if (objanchor.Selected)
                        {
                            bselected = true;
                        }
                        mnuitpopup.Checked = objanchor.Selected;
                    }
                    mnuitpopup.Tag = "TAG" + "\n" + objanchor.Name;
                    mnuitpopup.Click += new System.EventHandler(OnMnuItAttachAnchorClick);
                    i++;
                }
            }
            if (objanchors.Pseudos.Count > 0)
            {
                objpopup.DropDownItems.Add("-");
                i++;
            }
            foreach (Anchor objpseudoanchor in objanchors.Pseudos)
            {
                objpopup.DropDownItems.Add("\"" + objpseudoanchor.Value + "\"");
                mnuitpopup = (ToolStripMenuItem)objpopup.DropDownItems[i];
                if (!bselected)
                {
                    if (objpseudoanchor.Selected)
                    {
                        bselected = true;
                    }
                    mnuitpopup.Checked = objpseudoanchor.Selected;
                }
                mnuitpopup.Tag = "PSEUDO" + "\n" + objpseudoanchor.Name;
                mnuitpopup.Click += new System.EventHandler(OnMnuItAttachAnchorClick);
                i++;
            }
            // Document Id is checked as the fallback when no tag or pseudo anchor is selected.
            mnuitpopup = (ToolStripMenuItem)objpopup.DropDownItems[idxindex];
            mnuitpopup.Checked = (!bselected);
        }
        private void mnurctagSelectAnchor_Click(object sender, System.EventArgs e)
        {
            SelectAnchorFromPopup();
        }
        private void SelectAnchorFromPopup()
        {
            char[] seperator = { '\n' };
            // Only a popup opened on a tag row carries a marker with a tag name, so document id
            // popups do nothing here.
            string[] sarr = m_contextmenutag.Split(seperator);
            if (sarr.Length != 2)
            {
                return;
            }
            if (sarr[0] != "TAG")
            {
                return;
            }
            SelectTagAnchor(sarr[1]);
            return;
        }
        /// <summary>
        /// The current top or bottom line anchor is fetched; a pseudo anchor opens pseudo editing,
        /// a tag anchor selects that tag's cell, and any other category does nothing.
        /// </summary>
        private void SelectLineAnchor(bool btop){
        string strerror = "";
            Anchor objanchor = GetLineAnchor(btop, ref strerror);
            if (objanchor == null)
            {
                ErrorAlert("Retrieve Anchor Data", strerror);
                return;
            }
            if (objanchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_PSEUDO)
            {
                SelectLinePseudoAnchorMode(btop, objanchor, objanchor.Name);
            }
            else if(objanchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_TAG){
                SelectTagCell(objanchor.Name, false);
            }
        }
        /// <summary>
        /// A pseudo anchor of the named tag opens pseudo editing for that tag, while a tag anchor
        /// moves selection to the anchoring tag's cell.
        /// </summary>
        private void SelectTagAnchor(string name)
        {
        TagKey tagkey = m_tagkeys.FindTagKey(name);
            if (tagkey == null)
            {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }
            if (tagkey == null)
            {
                ErrorAlert("Get Tag Data", "Unable to find tag key");
                return;
            }
        string strerror = "";
            int tagindex = tagkey.TagIndex;
            Anchor objanchor = GetAnchor(tagindex, ref strerror);
            if (objanchor == null)
            {
                ErrorAlert("Retrieve Anchor Data", strerror);
                return;
            }
            if (objanchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_PSEUDO)
            {
                SelectTagPseudoAnchorMode(name, objanchor, objanchor.Name);
            }
            else if(objanchor.Catagory == AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_TAG){
                SelectTagCell(objanchor.Name, false);
            }
        }
        /// <summary>
        /// Loads an existing pseudo anchor into the line capture fields and marks the capture as
        /// not new.
        /// </summary>
        private void SelectLinePseudoAnchorMode(bool btop, Anchor objanchor, string pseudoname){
            m_cfglineiceptleft = objanchor.IceptLeft;
            m_cfglineicepttop = objanchor.IceptTop;
            m_cfglineiceptwidth = objanchor.IceptWidth;
            m_cfglineiceptheight = objanchor.IceptHeight;
            // The extraction rectangle starts as a copy of the intercept rectangle, while the
            // bounding rectangle comes from the anchor's own position and size.
            m_cfglineextractleft = m_cfglineiceptleft;
            m_cfglineextracttop = m_cfglineicepttop;
            m_cfglineextractwidth = m_cfglineiceptwidth;
            m_cfglineextractheight = m_cfglineiceptheight;
            m_cfglineboundingleft = objanchor.Left;
            m_cfglineboundingtop = objanchor.Top;
            m_cfglineboundingwidth = objanchor.Width;
            m_cfglineboundingheight = objanchor.Height;
            m_cfglinetop = btop;
            // The anchor's DataLocation is used as the page index of the capture.
            m_cfglinepageidx = objanchor.DataLocation;
            m_cfglinevalue = objanchor.Value;
            m_cfglinenew = false;
            // An all-zero intercept rectangle selects PSEUDO_BOUNDING; any non-zero part, such as
            // a width of 40, selects PSEUDO_CAPTION.
            if (m_cfglineiceptleft == 0 && m_cfglineicepttop == 0 && m_cfglineiceptwidth == 0
                && m_cfglineiceptheight == 0)
            {
                m_operationlinemode = OperationModeEnum.PSEUDO_BOUNDING;
            }
            else
            {
                m_operationlinemode = OperationModeEnum.PSEUDO_CAPTION;
            }
            // The pseudo controls are refreshed from the loaded fields before the configure panel
            // is shown.
            SetLinePseudoDataControl();
            DisplayConfigure(true);
        }
	}
}
