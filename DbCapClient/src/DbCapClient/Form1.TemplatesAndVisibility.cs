/*
 * Handles the main form's template commands, its line-data grid menus and the visibility of its
 * menus, toolbars and right-click items, based on the user's access rights. Template commands
 * (search, delete, properties) are sent through TemplateManager.TplClient using the current
 * document's primary and secondary identifiers. They return early on servers older than version
 * 107. The visibility helpers each read the access-level checks and set Visible on a group of
 * controls. Each one also shows a separator only when at least one item next to it is shown, so
 * menus never show an empty divider.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.Collections.Generic;
using System.Resources;

using DbCapCommon;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;

using DbImageViewer;


using TemplateManager;

namespace DbCapClient {
	public partial class Form1 : BaseForm, IUIElementDrawFilter {
		#region LINE DATA UI
		/// <summary>
		/// Resets line-grid columns according to the bit flags in mode. COLUMN_ORDER puts each
		/// column back at its index position, and COLUMN_VISIBILITY unhides it. For example,
		/// passing only COLUMN_VISIBILITY unhides every column but keeps the user's order. The
		/// header display indexes are refreshed afterwards so they match the new layout.
		/// </summary>
		private void RestoreLineColumnDefaultsDefaults(int mode)
		{
			int i;

			for (i = 0; i < ultraGridLineData.DisplayLayout.Bands[0].Columns.Count; i++) {
				if ((mode & (int)RestoreGridDefaultsEnum.COLUMN_ORDER) > 0) {
					ultraGridLineData.DisplayLayout.Bands[0].Columns[i].Header.VisiblePosition = i;
				}
				if ((mode & (int)RestoreGridDefaultsEnum.COLUMN_VISIBILITY) > 0) {
					ultraGridLineData.DisplayLayout.Bands[0].Columns[i].Hidden = false;
				}
			}
			RefreshHeaderDisplayIndexes();
		}
		private void mnurcColumnsDefault_Click(object sender, EventArgs e)
		{
			// Both flags are combined, so this menu item restores column order and visibility in
			// one pass.
			RestoreLineColumnDefaultsDefaults((int)(RestoreGridDefaultsEnum.COLUMN_ORDER | RestoreGridDefaultsEnum.COLUMN_VISIBILITY));
		}

		private void tbbtnLineProperties_Click(object sender, EventArgs e)
		{
			// The line grid is selected first so that the properties dialog and the check below
			// act on line data rather than on the tag grid.
			SelectLineDataGrid();
			Properties((int)frmProperties.ConfigModeEnum.LineLevel);
		}

		private void tbbtnLineCheck_Click(object sender, EventArgs e)
		{
			SelectLineDataGrid();
			CheckOnLineData();
		}
		#endregion

		/// <summary>
		/// Opens the template query form without blocking, because Show returns at once. It hands
		/// the form the same remote connection and profile names this form uses.
		/// </summary>
		private void TMGui() {
			TemplateManager.frmdbctQuery query;
			query = new TemplateManager.frmdbctQuery();
			query.RemoteClient = m_remoteclient;
			query.ProfileName = m_profiledata.Name;
			query.ProfileDisplayName = m_profiledata.DisplayName;
			query.Show();

			return;
		}

		/// <summary>
		/// Asks the server whether a template is stored for the current document's primary
		/// identifier. It builds a single-condition search (PRIMARYIDENTIFIER = primary) within the
		/// document class. It answers false without contacting the server when the server version
		/// is below 107. Callers run it on every menu opening and command, so each call costs one
		/// server round trip.
		/// </summary>
		private bool TemplateExists() {
			string errmsg = "";
			List<TemplateKey> results;
			if (m_serverversion < 107 ) {
				return false;
			}

			string primary = m_documentdata.PrimaryData.Value;
			string docclass = m_documentdata.PrimaryData.DataType.ToString();
			string secondary = "";
			if (!string.IsNullOrEmpty(m_documentdata.SecondaryData.Value) && (m_documentdata.SecondaryData.Value != "0") ) {
				secondary = m_documentdata.SecondaryData.Value;
			}

			List<string> inames = new List<string>();
			List<string> iops = new List<string>();
			List<string> ivalues = new List<string>();

			inames.Add("PRIMARYIDENTIFIER");
			iops.Add("=");
			ivalues.Add(primary);

			// The wait cursor is shown only around the server call and is switched off again once
			// Search returns.
			this.WaitCursorEnabled(true);
			TemplateManager.TplClient.Search(m_remoteclient, m_profilename, docclass, inames, iops, ivalues, true, out results, ref errmsg);
			this.WaitCursorEnabled(false);

			return (results.Count > 0 );
		}
		/// <summary>
		/// A document counts as secondary when its secondary value is non-empty and not "0". For
		/// example, "0" or "" means primary, while "12" means secondary.
		/// </summary>
		private bool TemplateIsSecondary()
		{
			return ( (!string.IsNullOrEmpty(m_documentdata.SecondaryData.Value)) && (m_documentdata.SecondaryData.Value != "0") );
		}

		/// <summary>
		/// Deletes the stored template for the current document after version, connection and user
		/// confirmation checks. It then reprocesses and redraws the document so the result of the
		/// deletion shows at once.
		/// </summary>
		private void TMDelete() {
			string errmsg = "";
			int retval = 0;

			if (m_serverversion < 107) {
				ErrorAlert(COA.Globalization.MessageFactory.GetString("DeleteTemplate_Title", "Delete Template"),
						 COA.Globalization.MessageFactory.GetString("Error_DbCapComms_Ver_Restricted", "DbCapComms server version does not support functionality."));

				return;
			}

			if (m_remoteclient == null) {
				ErrorAlert(COA.Globalization.MessageFactory.GetString("DeleteTemplate_Title", "Delete Template"),
						 COA.Globalization.MessageFactory.GetString("Error_DbCapture_Server_Not_Available", "DbCapture server connection not available"));
				return;
			}

			string primary = m_documentdata.PrimaryData.Value;
			string docclass = m_documentdata.PrimaryData.DataType.ToString();

			string secondary = "";
			if (!string.IsNullOrEmpty(m_documentdata.SecondaryData.Value) && (m_documentdata.SecondaryData.Value != "0")) {
				secondary = m_documentdata.SecondaryData.Value;
			}

			string delmsg = "";
			// Deleting a primary template also removes the secondaries that reference it, so that
			// case gets the stronger warning. A secondary gets the plain confirmation.
			if (!TemplateIsSecondary()) {
				delmsg = COA.Globalization.MessageFactory.GetString("Template_Deletion_SecondariesAlso_Prompt",
						                                            "Any secondary templates referencing this template will also be deleted.\r\nDo you wish to continue?");
			} else {
				delmsg = COA.Globalization.MessageFactory.GetString("Template_Deletion_Prompt", "Are you sure you want to delete template?");
			}

			DialogResult result = MessageBox.Show(delmsg,
												 COA.Globalization.MessageFactory.GetString("DeleteTemplate_Title", "Delete Template" ), 
				                                 MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (result == DialogResult.No) {
				return;
			}

			// The delete request is sent only when a template is found. When none exists, the
			// reprocess and redisplay below still run.
			if (TemplateExists()) {
				this.WaitCursorEnabled(true);
				retval = TemplateManager.TplClient.DeleteTemplate(m_remoteclient, m_username, m_profilename, docclass, primary, secondary, ref errmsg);
				this.WaitCursorEnabled(false);
				// A return value of zero or less is treated as failure, and the error text filled
				// in by DeleteTemplate is shown. The reprocess step is then skipped.
				if (retval <= 0) {
					ErrorAlert(COA.Globalization.MessageFactory.GetString("DeleteTemplate_Title", "Delete Template"), errmsg);
					return;
				}
			}

			ReprocessGetExecute(false);
			DisplayCurrentPage(true);
		}

		/// <summary>
		/// Runs a template search through ClientIf.TryTMSearch. results is set to a new empty list
		/// before the call, so callers receive a list object even before the call fills it. The
		/// bool returned is passed straight back from TryTMSearch.
		/// </summary>
		private bool Search(object remoteclient, string strprofilename, string templatetype,
							List<string> names, List<string> ops, List<string> values, bool alwaysreturnstruct,
							out List<string[]> results, ref string strerrmsg)
		{
			bool retval = false;
			results = new List<string[]>();

			retval = ClientIf.TryTMSearch(remoteclient, strprofilename, templatetype, names, ops, values, alwaysreturnstruct, ref results, ref strerrmsg);
			return retval;
		}

		/// <summary>
		/// Shows a message describing the current document's template. It gives the template type
		/// and the identifier that applies to it (the secondary value for secondaries, the primary
		/// value otherwise), then lists every key returned by a search on the primary identifier.
		/// </summary>
		private void TMProperties() {
			string errmsg = "";
			List<TemplateKey> results;
			string msg;

			if (m_serverversion < 107) {
                ErrorAlert("Template Manager Search",
						 COA.Globalization.MessageFactory.GetString("Error_DbCapComms_Ver_Restricted", "DbCapComms server version does not support functionality."));

				return;
			}

			// A missing template is reported as a warning and ends the command before any message
			// is built.
			if (!TemplateExists()) {
				WarningAlert(COA.Globalization.MessageFactory.GetString("Template_Properties_Title", "Template Properties"),
						     "Document currently does not have a stored template.");
				return;
			}

			string primary = m_documentdata.PrimaryData.Value;
			string docclass = m_documentdata.PrimaryData.DataType.ToString();
			string secondary = "";
			if (!string.IsNullOrEmpty(m_documentdata.SecondaryData.Value) && (m_documentdata.SecondaryData.Value != "0")) {
				secondary = m_documentdata.SecondaryData.Value;
			}

			List<string> inames = new List<string>();
			List<string> iops = new List<string>();
			List<string> ivalues = new List<string>();

			
			inames.Add("PRIMARYIDENTIFIER");
			iops.Add("=");
			ivalues.Add(primary);

			if (TemplateIsSecondary()) {
				msg = COA.Globalization.MessageFactory.GetString("Template_Type_Secondary", "Template Type:Secondary");
				msg += "\r\n";
				msg += string.Format(COA.Globalization.MessageFactory.GetString("Template_Id", "Id:{0}"), secondary);
				msg += "\r\n";
			} else {
				msg = COA.Globalization.MessageFactory.GetString("Template_Type_Primary", "Template Type:Primary");
				msg += "\r\n";
				msg += string.Format(COA.Globalization.MessageFactory.GetString("Template_Id", "Id:{0}"), primary);
				msg += "\r\n";
			}
			msg += "\r\n";
			msg += COA.Globalization.MessageFactory.GetString("Template_Structure_Title", "Template Structure");

			this.WaitCursorEnabled(true);
			// The search is filtered only on the primary identifier, so results may include the
			// primary template and any secondaries that share it.
			TemplateManager.TplClient.Search(m_remoteclient, m_profilename, docclass, inames, iops, ivalues, true, out results, ref errmsg);
			this.WaitCursorEnabled(false);

			if (!TemplateExists()) {
				ErrorAlert(COA.Globalization.MessageFactory.GetString("Template_Properties_Title", "Template Properties"), errmsg);

				return;
			}

			// Each key adds one line to the message. A key with a SecondaryID is shown as
			// SECONDARY:id, and one without is shown as PRIMARY:id.
			foreach( TemplateKey curkey in results) {
				string key2;

				msg += "\r\n";

				if (!string.IsNullOrEmpty(curkey.SecondaryID)) {
					key2 = string.Format(COA.Globalization.MessageFactory.GetString("Template_Struct_Secondary_Value", "SECONDARY:{0}"), curkey.SecondaryID);
				}
				else {
					key2 = string.Format(COA.Globalization.MessageFactory.GetString("Template_Struct_Primary_Value", "PRIMARY:{0}"), curkey.PrimaryID);
				}
				msg += key2;

			}

			// WarningAlert is used here as the display box for the collected properties text.
			WarningAlert(COA.Globalization.MessageFactory.GetString("Template_Properties_Title", "Template Properties"), msg);
		}
		#region Menu Tool Strings

		// Operation Menu // 
		private void mnuDeleteTemplate_Click(object sender, EventArgs e) {
			TMDelete();
		} // void mnuDeleteTemplate_Click()

		/// <summary>
		/// While anchor mode is active, the template-delete and reidentify controls are disabled
		/// each time the Tools menu opens.
		/// </summary>
		private void toolsToolStripMenuItem_DropDownOpening(object sender, EventArgs e) {
			SetTemplateDeleteControls(!AnchorModeActivated());
			SetReidentifyControls(!AnchorModeActivated());
		} // void toolsToolStripMenuItem_DropDownOpening()

		/// <summary>
		/// The state is worked out each time the Help menu opens, so TemplateExists makes a server
		/// search on every opening. Template properties is enabled only when a template exists and
		/// a remote document is loaded.
		/// </summary>
		private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e) {
			bool templateexists = TemplateExists();

			mnuhelpTemplateProperties.Enabled = (templateexists && (m_remotedocument != null));

			// The environment, user, password and language items all depend on the same
			// authentication flag.
			mnuChangeEnvironment.Enabled = m_dbliauthenticated;
			mnuChangeUser.Enabled = m_dbliauthenticated;
			mnuChangePassword.Enabled = m_dbliauthenticated;
			mnuChangeLanguage.Enabled = m_dbliauthenticated;

		} // void helpToolStripMenuItem_DropDownOpening()
		#endregion
		#region Line Data menu

		private void mnurcInsertLine_Click(object sender, EventArgs e)
		{
			InsertLineRowRequested(false);
		}

		private void mnurcAppendLine_Click(object sender, EventArgs e)
		{
			InsertLineRowRequested(true);
		}

		private void mnurcDeleteLine_Click(object sender, EventArgs e)
		{
			DeleteActiveLineDataRow();
		}

		/// <summary>
		/// Records the index of the column that is about to be hidden, or -1 for any other position
		/// change. The value is reset on every event so an index from an earlier hide does not
		/// carry over. Only the first header in the event is looked at.
		/// </summary>
		private void ultraGridLineData_BeforeColPosChanged(object sender, BeforeColPosChangedEventArgs e) {
			m_headerhidepropose = -1;
			if (e.PosChanged == PosChanged.Hidden) {
				m_headerhidepropose = e.ColumnHeaders[0].Column.Index;
			}
		}
		/// <summary>
		/// Counts the columns in the line grid's first band that are not hidden.
		/// </summary>
		private int NonHiddenCount() {
			int retval = 0;
			foreach (UltraGridColumn curcol in ultraGridLineData.DisplayLayout.Bands[0].Columns) {
				if (!curcol.Hidden) {
					retval += 1;
				}
			}

			return retval;
		}

		#endregion

		#region Sizes and visibles
		/// <summary>
		/// Sizes the split between the document area and the line-data area. The saved top height
		/// is read from the user's registry settings. When nothing is saved, it defaults to the
		/// client height minus 260, so a 900-pixel client gives 640. A negative value is clamped to
		/// 0. The minimum panel sizes are set before SplitterDistance so the distance is applied
		/// against the new limits.
		/// </summary>
		private void SetLineLevelSplitter() {
			int topheight;

			int dockareaheight = this.ClientRectangle.Height - (260);
			topheight = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\MainForm", "TopPanelHeight", dockareaheight);
			if (topheight < 0) {
				topheight = 0;
			}

			int miniimageandstatus = StatusAreaHeightMins();
			int splitterpaneheightofs = 100;
			// The top panel must fit the status area's minimum height plus a 100-pixel allowance.
			// For example, a status minimum of 120 gives a top panel minimum of 220.
			int mindocheight = miniimageandstatus + splitterpaneheightofs;
			splitContainer1.Panel1MinSize = mindocheight;
			splitContainer1.Panel2MinSize = 80;
			splitContainer1.SplitterDistance = topheight;
		}
		private void LineLevelMainControlsVisible() {
			tbbtnLineLevel.Visible = m_linelevelenabled;
		}
		/// <summary>
		/// Sets the visibility of the main menu items from the user's rights. Most items depend on
		/// template extraction configuration being enabled. The line-level items also need line
		/// level enabled and the line-extract right. Reidentify needs both reprocessing and tag
		/// editing.
		/// </summary>
		private void MainMenuControlsVisible() {
			bool hasdeleteright = DeleteAllowedInAccessLevel();
			bool hasmoderight = TemplateExtractionConfigureEnabled();
			bool hasconfigureright = TemplateExtractionConfigureEnabled();
			bool hasextractright = (TemplateExtractionConfigureEnabled() && (EditTagAllowedInAccessLevel()));
			bool haseditlineright = (m_linelevelenabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());
			bool haslinelevelright = (m_linelevelenabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());
			bool hasfilterright = TemplateExtractionConfigureEnabled();
			bool hasprocessingright = TemplateExtractionConfigureEnabled();
			bool hastemplatedeleteright = EditTemplateInAccessLevel();
			bool hastemplatepropright = TemplateExtractionConfigureEnabled();
			bool hashelpsep1 = TemplateExtractionConfigureEnabled();
			bool hassettingrights = SaveUserDataAllowedInAccessLevel();
			bool hasshowhiddenrights = ShowHiddenAllowedInAccessLevel();
			bool hasreidentifyrights = (ReprocessEnabled() && EditTagAllowedInAccessLevel());
			// separators //
			toolStripSeparator2.Visible = (hasdeleteright || hassettingrights);
			// This separator stays visible while any item in the configuration group below it is
			// visible.
			toolStripSeparator4.Visible = hasmoderight || hasconfigureright || hasextractright || haseditlineright || hasfilterright || hasprocessingright || hastemplatedeleteright || hastemplatepropright || hasreidentifyrights;
			// menu operations //
			mnuDelete.Visible = hasdeleteright;
			mnuSaveUserData.Visible = hassettingrights;
			mnuSecondary.Visible = hasconfigureright;
			mnuDisplayAnchors.Visible = hasconfigureright;
			mnuExtractTags.Visible = hasextractright;
			mnuExtractLineData.Visible = haseditlineright;
			mnuReidentify.Visible = hasreidentifyrights;
			mnuFilterDocument.Visible = hasconfigureright;
			mnuExtractionProcessing.Visible = hasconfigureright;
			mnuResetLineExtraction.Visible = haslinelevelright;
			mnuResetAllExtraction.Visible = haslinelevelright;
			mnuDeleteTemplate.Visible = hastemplatedeleteright;
			mnuProperties.Visible = hastemplatepropright;

			mnuShowHidden.Visible = hasshowhiddenrights;
			mnuhelpTemplateProperties.Visible = hashelpsep1;
			// The second Help separator follows the template properties item, so both use the same
			// flag.
			mnuHelpSep2.Visible = hashelpsep1 ;

		}

		/// <summary>
		/// Sets toolbar button visibility from rights and groups the buttons with separators. A
		/// separator is shown when any button in its group is shown. Separator 9 is always visible
		/// because hasseparator9 is fixed at true.
		/// </summary>
		private void MainToolbarControlsVisible() {
			// determine rights //
			bool hasconfigureright = TemplateExtractionConfigureEnabled();
			bool hasdeleteright = DeleteAllowedInAccessLevel();
			bool hasreprocessright = ReprocessEnabled();
			bool hasdotmatrixright = ReprocessEnabled();
			bool hasimagereprocessright = ReprocessEnabled();
			bool haszoommode = TemplateExtractionConfigureEnabled();
			bool hasselectmode = TemplateExtractionConfigureEnabled();
			bool hashidezones = TemplateExtractionConfigureEnabled();
			bool hassecondaryrights = TemplateExtractionConfigureEnabled();
			bool hasfilterright = TemplateExtractionConfigureEnabled();
			bool hasseparator9 = true;

			// Tool buttons //
			tbbtnProperties.Visible = hasconfigureright;
			tbmainSeparator9.Visible = hasconfigureright || hasseparator9;


			tbbtnDeleteDocument.Visible = hasdeleteright;
			tbbtnReprocess.Visible = hasreprocessright;
			tbbtnDotMatrix.Visible = hasdotmatrixright;
			tbbtnReprocessImage.Visible = hasimagereprocessright;
			// separator 4 //
			tbmainSeparator4.Visible = hasdeleteright || hasreprocessright || hasdotmatrixright || hasimagereprocessright;
			// tool buttons //
			tbbtnZoomMode.Visible = haszoommode;
			tbbtnSelectMode.Visible = hasselectmode;
			tbbtnDisplayZones.Visible = hashidezones;
			// separator //
			tbmainSeparator5.Visible = haszoommode || hasselectmode || hashidezones;
			// tool buttons //
			tbbtnSecondaryId.Visible = hassecondaryrights;
			tbbtnFilterDocument.Visible = hasfilterright;
			// separator //
			tbmainSeparator6.Visible = hassecondaryrights || hasfilterright;

			// The attachments button depends on the OCR flag rather than an access right.
			tbbtnAttachments.Visible = m_ocrenabled;
		}
		/// <summary>
		/// Switches the hold button between its two meanings. On servers at version 107 or above, a
		/// rejected document shows Reinstate with the unlock image and enables the
		/// change-hold-reason controls. Any other document shows On hold with the lock image and
		/// those controls disabled.
		/// </summary>
		private void SetOnHoldReinstateChoiceControls() {
			if (m_serverversion >= 107 && m_documentdata.Reject) {
				cmdOnHold.Text = COA.Globalization.MessageFactory.GetString("REINSTATE", "Reinstate");
				tbbtnOnHold.Text = COA.Globalization.MessageFactory.GetString("REINSTATE", "Reinstate");
				tbbtnOnHold.Image = DbCapClient.Properties.Resources.Unlock24;
				cmdChangeHoldReason.Enabled = true;
				tbbtnChangeHold.Enabled = true;
			} else {
				cmdOnHold.Text = COA.Globalization.MessageFactory.GetString("ONHOLD", "On hold");
				tbbtnOnHold.Text = COA.Globalization.MessageFactory.GetString("ONHOLD", "On hold");
				tbbtnOnHold.Image = DbCapClient.Properties.Resources.Lock24;
				cmdChangeHoldReason.Enabled = false;
				tbbtnChangeHold.Enabled = false;
			}
			// The tooltip is copied after the text is set so it always matches whichever caption
			// was chosen.
			tbbtnOnHold.ToolTipText = tbbtnOnHold.Text;
		}
		/// <summary>
		/// Shows the check, hold and accept toolbar buttons from rights. For a rejected document on
		/// a version 107 or later server, the hold button acts as Reinstate, so the reinstate right
		/// decides whether it is shown. The change-hold button follows the same right.
		/// </summary>
		private void DocumentActionToolbarControlsVisible() {
			bool hascheckright = CheckAllowedInAccessLevel();
			bool hasacceptright = AcceptAllowedInAccessLevel();
			bool hasonholdright = OnHoldAllowedInAccessLevel();
			
			// reinstate is handled here.
			if(m_serverversion >= 107 && m_documentdata.Reject) {
				hasonholdright = ReinstateAllowedInAccessLevel();
			} else {
				hasonholdright = OnHoldAllowedInAccessLevel();
			}

			tbbtnCheck.Visible = hascheckright;
			tbbtnOnHold.Visible = hasonholdright;
			tbbtnChangeHold.Visible = hasonholdright;
			tbbtnAccept.Visible = hasacceptright;
		}
		/// <summary>
		/// Shows the document action buttons allowed by bvisible and the user's rights, then lays
		/// out the visible ones in a column. The first is placed at the top of the status box, and
		/// each later one sits 2 pixels below the previous button. All of them line up with the
		/// left edge of the skip button. For example, if accept is not allowed, check moves up to
		/// the top.
		/// </summary>
		private void DocumentActionButtonsVisible(bool bvisible) {
			bool hasacceptright = bvisible && AcceptAllowedInAccessLevel();
			bool hascheckright = bvisible && CheckAllowedInAccessLevel();
			bool hasonholdright = false;
			// reinstate is handled here.
			if (m_serverversion >= 107 && m_documentdata.Reject) {
				hasonholdright = bvisible && ReinstateAllowedInAccessLevel();
			} else {
				hasonholdright = bvisible && OnHoldAllowedInAccessLevel();
			}

			// The list holds only the buttons that will be visible, in display order, so hidden
			// buttons leave no gap in the stacking below.
			List<Control> curcontrol = new List<Control>();
			if (hasacceptright) {
				curcontrol.Add(this.cmdAccept);
			}
			if (hascheckright) {
				curcontrol.Add(this.cmdCheck);
			}
			if (hasonholdright) {
				curcontrol.Add(this.cmdOnHold);
			}
			if (hasonholdright) {
				curcontrol.Add(this.cmdChangeHoldReason);
			}

			cmdAccept.Visible = hasacceptright;
			cmdCheck.Visible = hascheckright;
			cmdOnHold.Visible = hasonholdright;
			cmdChangeHoldReason.Visible = hasonholdright;

			int i;
			for (i = 0; i < curcontrol.Count; i++ ) {
				if (i == 0) {
					curcontrol[i].Top = this.txtStatus.Top;
				}
				else {
					curcontrol[i].Top = curcontrol[i-1].Top + curcontrol[i-1].Height + 2;
				}
				curcontrol[i].Left = this.cmdSkip.Left;
			}

			bool showattach = bvisible && m_ocrenabled;
			picImageSelect.Visible = showattach;
			// With the attachment picture hidden, the status box stretches down to the picture's
			// bottom edge. Otherwise it stops 6 pixels above the picture's top, because Bottom
			// minus Height equals Top.
			if (showattach == false) {
				txtStatus.Height = picImageSelect.Bottom - txtStatus.Top;
			} else {
                txtStatus.Height = picImageSelect.Bottom - picImageSelect.Height - 6 - txtStatus.Top;
			}
		}

		// title explains purpose //
		private void AnchorConfigurationControlsVisible(bool benabled) {
			// All six anchor-configuration items use the same condition, so the anchor toolbar
			// appears only when benabled is true and template configuration is enabled.
			bool hasvisible = (benabled && TemplateExtractionConfigureEnabled());
			bool hastextboxvisible = (benabled && TemplateExtractionConfigureEnabled());
			bool hasbuttontextvisible = (benabled && TemplateExtractionConfigureEnabled());
			bool hassymbolvisible = (benabled && TemplateExtractionConfigureEnabled());
			bool hasokvisible = (benabled && TemplateExtractionConfigureEnabled());
			bool hascancelvisible = (benabled && TemplateExtractionConfigureEnabled());

			tblblPseudoData.Visible = hasvisible;
			tbtxtPseudoData.Visible = hastextboxvisible;
			tbbtnAnchorText.Visible = hasbuttontextvisible;
			tbbtnPseudoOperation.Visible = hassymbolvisible;
			tbbtnPseudoOK.Visible = hasokvisible;
			tbbtnPseudoCancel.Visible = hascancelvisible;

			// toolbar vertical seperator 1 //
			tbsepPseudoSep1.Visible = hasvisible || hastextboxvisible || hasbuttontextvisible || hassymbolvisible || hasokvisible || hascancelvisible;
			tlbAnchorConfig.Visible = hasvisible || hastextboxvisible || hasbuttontextvisible || hassymbolvisible || hasokvisible || hascancelvisible;
		}

		/// <summary>
		/// Shows the line-data toolbar buttons in two groups. The first group is editing (add,
		/// delete, move, check). The second group is extraction configuration, which needs
		/// configure and line-extract rights. The toolbar is shown if either group has a visible
		/// button.
		/// </summary>
		private void LineToolbarControlsVisible(bool benabled) {
			bool hasaddlinedatarights = (benabled && AddLineDataAllowedInAccessLevel());
			bool hasdeletelinedata = (benabled && DeleteLineDataAllowedInAccessLevel());
			bool hasmoveuprights = (benabled && ReorderLineDataAllowedInAccessLevel());
			bool hasmovedownrights = (benabled && ReorderLineDataAllowedInAccessLevel());
			// Check is offered whenever the user holds any of the line-data rights, not just one
			// particular right.
			bool haschecklinedata = (benabled && (EditLineDataAllowedInAccessLevel() || AddLineDataAllowedInAccessLevel() ||
													DeleteLineDataAllowedInAccessLevel() || ReorderLineDataAllowedInAccessLevel() || ExtractLineDataAllowedInAccessLevel()));

			bool hasdefaultbtn = (benabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());
			bool hasexbtnvisible = (benabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());
			bool hasbndbtnvisible = (benabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());
			bool hascolbtnvisible = (benabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());

			bool haspropertybtnvisible = (benabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());
			bool hasextractbtnvisible = (benabled && TemplateExtractionConfigureEnabled() && ExtractLineDataAllowedInAccessLevel());

			bool group1vis = hasaddlinedatarights || hasdeletelinedata || hasmoveuprights || hasmovedownrights || haschecklinedata;
			bool group2vis = hasdefaultbtn || hasexbtnvisible || hasbndbtnvisible || hascolbtnvisible || haspropertybtnvisible || hasextractbtnvisible;

			// The divider between the two groups is visible only when both groups have a visible
			// button. The expression is the same as group1vis && group2vis.
			tbbtnLineSep1.Visible = (!group1vis ? false : group2vis);
			tlbLineData.Visible = (group1vis || group2vis);

			tbbtnLineAdd.Visible = hasaddlinedatarights;
			tbbtnLineDelete.Visible = hasdeletelinedata;
			tbbtnLineMoveUp.Visible = hasmoveuprights;
			tbbtnLineMoveDown.Visible = hasmovedownrights;
			tbbtnLineCheck.Visible = haschecklinedata;
			btnLineDataDefault.Visible = hasdefaultbtn;
			btnLineExtractConfig.Visible = hasexbtnvisible;
			btnLineExtractBoundary.Visible = hasbndbtnvisible;
			btnLineExtractColumns.Visible = hascolbtnvisible;
			tbbtnLineProperties.Visible = haspropertybtnvisible;
			tbbtnLineExtract.Visible = hasextractbtnvisible;
			// Toolstrip rows are rearranged after the visibility changes, so the layout is based
			// on the final set of visible buttons.
			ShowToolStripRows();
		}
		/**********************************
		* Purpose: Controls the visibility of the line data pop-up menu (along with other menu pop-ups that use these controls). *
		***************************************/
		private void LineLineLevelRCMenuControlVisible(bool bgridcolumns, bool beditvisible, bool bdataformatvisible, bool bpatternvisible) {
			// Insert and append both depend on the add-line right, and delete depends on the
			// delete-line right. The format and pattern items need template configuration as well
			// as their caller flags. The table-extract root item is always hidden here.
			bool hasinsertright = (beditvisible && AddLineDataAllowedInAccessLevel());
			bool hasappendright = (beditvisible && AddLineDataAllowedInAccessLevel());
			bool hasdeleteright = (beditvisible && DeleteLineDataAllowedInAccessLevel());

			bool hasformatright = (bdataformatvisible && TemplateExtractionConfigureEnabled());
			bool haspatternright = (bpatternvisible && TemplateExtractionConfigureEnabled());

			mnurcInsertLine.Visible = hasinsertright;
			mnurcAppendLine.Visible = hasappendright;
			mnurcDeleteLine.Visible = hasdeleteright;
			mnurcLineHeaderDataFormat.Visible = hasformatright;
			mnurcLinePatternFormatting.Visible = haspatternright;
			mnurcTableExtractRoot.Visible = false;

			// Separator 2 needs grid column items and at least one line item. Separator 1 needs
			// either of them. Separator 3 appears only when both an edit item and a format or
			// pattern item are shown, so it always sits between two groups.
			mnurcUltraLineGridSep2.Visible = bgridcolumns && (hasinsertright || hasappendright || hasdeleteright || hasformatright || haspatternright);
			mnurcUltraLineGridSep1.Visible = bgridcolumns || hasinsertright || hasappendright || hasdeleteright || hasformatright || haspatternright;
			mnurcUltraLineGridSep3.Visible = (hasinsertright || hasappendright || hasdeleteright) && (hasformatright || haspatternright);
		} // void LineLineLevelRCMenuControlVisible()

		/******************************
		* Purpose:Owner of handling tag level right click menu items  *
		***************************************/
		private void TagZoningRCMenuControlVisible(bool bvisible) {
		    // The same flag is passed to every tag menu group, including both the data-format and
		    // the pattern arguments.
		    TagDisplayAnchorsRCMenuControlVisible(bvisible);
		    TagManualTemplateRCMenuControlVisible(bvisible);
		    TagExecutionRCMenuControlVisible(bvisible);
		    TagEditAnchorRCMenuControlVisible(bvisible);
		    TagDataFormatRCMenuControlVisible(bvisible, bvisible);
		} // void TagZoningRCMenuControlVisible()

		/************************************
		* Purpose: controls groups of right click menu items   *
		*/
		private void TagDisplayAnchorsRCMenuControlVisible(bool bvisible) {
		    // The separator follows the display-anchors item so the two appear and disappear
		    // together.
		    bool hasanchors = (bvisible && TemplateExtractionConfigureEnabled());

		    mnurctagSep2.Visible = hasanchors;
		    mnurctagDisplayAnchors.Visible = hasanchors;
		} // void TagDisplayAnchorsRCMenuControlVisible()

		/***************************
		* Purpose: controls group of right click menu items   *
		* Called from: TagZoningRCMenuControlVisible()					 *
		* Calls: None													 *
		* Access: private											 *
		*/
		private void TagManualTemplateRCMenuControlVisible(bool bvisible) {
		    bool hastemplatemanual = (bvisible && TemplateExtractionConfigureEnabled());

		    mnurctagSep6.Visible = hastemplatemanual;
		    mnurcManualTpl.Visible = hastemplatemanual;
		} // void TagManualTemplateRCMenuControlVisible()

		private void TagExecutionRCMenuControlVisible(bool bvisible) {
		    // Delete-all and execute-all extraction need both template configuration and the
		    // tag-edit right, and each has its own separator.
		    bool hasdeleteall = (bvisible && TemplateExtractionConfigureEnabled() && EditTagAllowedInAccessLevel());
		    bool hasexecuteall = (bvisible && TemplateExtractionConfigureEnabled() && EditTagAllowedInAccessLevel());

		    mnurctagSep3.Visible = hasdeleteall;
		    mnurctagSep4.Visible = hasexecuteall;

		    mnuittagDeleteExtraction.Visible = hasdeleteall;
		    mnuittagExecuteExtraction.Visible = hasexecuteall;
		} // void TagExecutionRCMenuControlVisible()

		private void TagEditAnchorRCMenuControlVisible(bool bvisible) {
		    bool selectvisibility = (bvisible && TemplateExtractionConfigureEnabled());
		    bool deletevisibility = (bvisible && TemplateExtractionConfigureEnabled());
		    bool attachvisibility = (bvisible && TemplateExtractionConfigureEnabled());

		    // The separator is shown when any of the three anchor items is shown.
		    mnurctagSep1.Visible = selectvisibility || deletevisibility || attachvisibility;
		    mnurctagSelectAnchor.Visible = selectvisibility;
		    mnurctagDeleteAnchor.Visible = deletevisibility;
		    mnurctagAttachAnchor.Visible = attachvisibility;
		} // void TagEditAnchorRCMenuControlVisible()

		private void TagDataFormatRCMenuControlVisible(bool bdataformatvisible, bool bpatternvisible) {
		    bool hasformatrights = (bdataformatvisible && TemplateExtractionConfigureEnabled() && EditTagAllowedInAccessLevel());
		    bool haspatternrights = (bpatternvisible && TemplateExtractionConfigureEnabled() && EditTagAllowedInAccessLevel());

		    // The shared separator is shown when either the format item or the pattern item is
		    // visible.
		    mnurctagSep5.Visible = (hasformatrights || haspatternrights);
		    mnurctagDataFormat.Visible = hasformatrights;

		    mnurctagPatternFormatting.Visible = haspatternrights;
		} // void TagDataFormatRCMenuControlVisible()



		// ****************
		// TEMPLATE MANAGER SERVER
		// ****************
		#endregion

		private void mnuhelpTemplateProperties_Click(object sender, EventArgs e) {
			TMProperties();
		}
		/// <summary>
		/// Chooses the line operation mode when a document opens. With configuration rights, any
		/// mode other than DEFAULT becomes TABLE_EXTRACT_REGION, and DEFAULT is left alone. Without
		/// those rights the mode is forced to DEFAULT. The last-mode field is set to match in every
		/// branch where the mode is assigned.
		/// </summary>
		private void SetLineLevelModeOnDocumentOpen() {
			if (TemplateExtractionConfigureEnabled()) {
				if (m_operationlinemode != OperationModeEnum.DEFAULT) {
					m_operationlinemode = OperationModeEnum.TABLE_EXTRACT_REGION;
					m_operationlinelast = m_operationlinemode;
				}
			}
			else {
				m_operationlinemode = OperationModeEnum.DEFAULT;
				m_operationlinelast = m_operationlinemode;
			}
		}

		private void mnuReidentify_Click(object sender, EventArgs e) {
			// Calls the same reprocess routine as TMDelete, but with true where TMDelete passes
			// false.
			ReprocessGetExecute(true);
		}

		/// <summary>
		/// Shows the tag grid's Image column only when thumbnails are in use. Form1 is attached as
		/// the grid's draw filter at the same time, so its IUIElementDrawFilter drawing runs only
		/// while thumbnails are shown. Otherwise the filter is removed.
		/// </summary>
		private void ApplyTagsThumbnails() {
			string strcolname = "Image";
			ultraGridTags.DisplayLayout.Bands[0].Columns[strcolname].Hidden = !UseGridThumbnails();
			if (UseGridThumbnails()) {
				ultraGridTags.DrawFilter = this;
			}
			else {
				ultraGridTags.DrawFilter = null;
			}
		}

		private void mnuhelpConnectionProperties_Click(object sender, EventArgs e) {
			// The connection details for the current profile, server, port, user and environment
			// are shown in a WarningAlert box. The port is converted to text first.
			WarningAlert(COA.Globalization.MessageFactory.GetString("Session_Properties_Title", "Session Details"),
						 GetConnectionString(m_profilename, m_server, m_port.ToString(), m_username, m_runningEvn));
		}

		/// <summary>
		/// Builds the access-denied message from the server's lock data. Element 0 of "1" marks a
		/// lock, and element 1 gives its kind. A value of "1" means a client lock: it names the
		/// owner from element 2 when that is given, and otherwise uses the generic locked message.
		/// A value of "2" means the document is owned by the background processor. For example,
		/// {"1","2"} for document 5 gives the processor message for 5. Null, empty, unflagged or
		/// unknown data returns defaultmsg.
		/// </summary>
		private string LockedOutMessage(int ndocid, string[] lockedoutdata, string defaultmsg) {
			string retval = "";
			
			if ((lockedoutdata == null) || (lockedoutdata.Length == 0)) {
				return defaultmsg;
			}
			string[] curstr;
			curstr = lockedoutdata;
			// Once element 0 is "1", the data must have at least two elements, and at least three
			// when element 1 is "1", because those indexes are read without bounds checks.
			if (curstr[0].ToString().ToUpper() == "1") {
				if (curstr[1] == "1") {
					if (!string.IsNullOrEmpty(curstr[2])) {
						retval = string.Format(COA.Globalization.MessageFactory.GetString("Access_Denied_OwnedByClientUser", "Access denied on document {0}, reported owner {1}"), ndocid,curstr[2]);
					}
					else {
						retval = string.Format(COA.Globalization.MessageFactory.GetString("Access_Denied", "Access denied, document {0} was locked at the time of access"), ndocid);
					}
				}
				else if (curstr[1] == "2") {
					retval = string.Format(COA.Globalization.MessageFactory.GetString("Access_Denied_OwnedByProcessor", "Access denied, document {0} reported to be owned by background processor."), ndocid);
				}
				else {
					retval = defaultmsg;
				}
			}
			else {
				retval = defaultmsg;
			}
			
			return retval;
		}

		private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e) {
			// With no document loaded, the view options are disabled and unchecked. With a
			// document, they are enabled, and only the show-hidden check is worked out again
			// through SetHiddenFieldsMenuItem.
			if (m_remotedocument == null) {
				mnuDisplayRowIndexes.Enabled = false;
				mnuDisplayRowIndexes.Checked = false;
				mnuShowLineFilterBar.Enabled = false;
				mnuShowLineFilterBar.Checked = false;
				mnuShowHidden.Checked = false;
				mnuShowHidden.Enabled = false;
			}
			else {
				mnuDisplayRowIndexes.Enabled = true;
				mnuShowLineFilterBar.Enabled = true;
				mnuShowHidden.Enabled = true;
				SetHiddenFieldsMenuItem();
			}
		}

		/// <summary>
		/// These toolbar drop-down items mirror the Help menu account items and use the same
		/// authentication flag.
		/// </summary>
		private void tbbtnUserConfig_DropDownOpening(object sender, EventArgs e) {
			tbmnuChangeEnvironment.Enabled = m_dbliauthenticated;
			tbmnuChangeUser.Enabled = m_dbliauthenticated;
			tbmnuChangePassword.Enabled = m_dbliauthenticated;
			tbmnuChangeLanguage.Enabled = m_dbliauthenticated;
		}
		/// <summary>
		/// The column chooser is owned by this form, lists columns in alphabetical order and opens
		/// at the mouse cursor. Because of that ownership, it is one of the forms CloseOwnedForms
		/// closes.
		/// </summary>
		private void ultraGridLineData_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e) {
			e.Dialog.Owner = this;
			e.Dialog.ColumnChooserControl.ColumnDisplayOrder = Infragistics.Win.UltraWinGrid.ColumnDisplayOrder.Alphabetical;
			e.Dialog.Location = Control.MousePosition;
		}
		/// <summary>
		/// Closes every form this form owns. An exception from any single Close is swallowed, so
		/// one failing form does not stop the rest from closing.
		/// </summary>
		private void CloseOwnedForms() {
			foreach( Form curform in this.OwnedForms) {
				try {
					curform.Close();
				}
				catch {
				}
			}
		}
		/// <summary>
		/// Ctrl+Shift+F cycles the image fit mode backwards and Ctrl+F cycles it forwards. Each
		/// test matches the exact key combination, so neither shortcut triggers the other. The key
		/// is still passed to the base class, and its result decides whether the key counts as
		/// handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			if (keyData == (Keys.Control | Keys.Shift | Keys.F)) /* shift ctrl F */ {
				cycleFitModeBackwards();
			}
			else if (keyData == (Keys.Control | Keys.F)) /* ctrl F */ {
				cycleFitModeForwards();
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		private void tbbtnMail_Click(object sender, EventArgs e)
		{
			MailAll();
		}
		/// <summary>
		/// The designer's component container is disposed only on an explicit dispose, before the
		/// base form cleans up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	} // class Form1
}
