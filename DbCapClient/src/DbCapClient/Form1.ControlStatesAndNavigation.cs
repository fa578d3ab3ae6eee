/*
 * Manages the main capture window's toolbar and menu states, page and attachment navigation,
 * window captions, environment switching and the anchor (pseudo) configuration modes. Most actions
 * change a shared field such as m_pageidx, m_displayattachments or one of the operation-mode
 * fields, then run the same refresh sequence: redraw the page, reset the caption, reset the
 * navigation buttons and call DisplayConfigure. DisplayConfigure, ConfigurePseudoControls and
 * AnchorModeActivated check the same modes in the same order: document filter first, then the
 * line-data grid if it was clicked last, then the tag grid. Line-item status comes from the
 * locally held document data on server version 106 and above, and from the remote document on
 * older servers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Net.Sockets;

using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using DbCapClient;
using DbCapCommon;
using SyriRia;

using DbLoginLib;
using COA.Globalization;

namespace DbCapClient
{
	public partial class Form1 : DbCapClient.BaseForm , Infragistics.Win.IUIElementDrawFilter
	{
		private void RotateRecord(bool clockwise)
		{
			bool isback = false;	// side of page back=true
			string errmsg = "";

			// The overload with two refs reports whether m_pageidx points at the back side, so the
			// rotation is read from and written to the side being shown.
			V1DocumentList.Page p = m_pages.GetPageBySidePosition(m_pageidx, ref isback);
			
			int ang = 0;
			if (isback) {
				ang = p.BackRotation;
			} else {
				ang = p.FrontRotation;
			}

			// Rotation wraps through the four values 0 to 3. Clockwise from 3 gives 4, which the
			// modulo turns into 0; anticlockwise from 0 gives -1, which is turned into 3.
			if (clockwise) {
				ang++;
			} else {
				ang--;
				if (ang < 0) {
					ang = 3;
				}
			}
			ang %= 4;

			// The local page object is updated before the remote document is checked, so the local
			// value has already changed by the time either of the error returns below is reached.
			if (isback) {
				p.BackRotation = ang;
			} else {
				p.FrontRotation = ang;
			}

			if (m_remotedocument == null) {
				ErrorAlert("Set Disambiguation", "Unable to access remote document data");
				return;
			}

			this.WaitCursorEnabled(true);
			// The wait cursor is cleared before the result is checked, so it is turned off on both
			// the success and the failure path.
			bool blnsuccess = ClientIf.TrySetRotation(m_remotedocument, m_pageidx, ang, ref errmsg);
			this.WaitCursorEnabled(false);

			if (!blnsuccess) {
				ErrorAlert("Set Rotation", errmsg);
				return;
			}
		}

		private bool AttachmentsExist()
		{
			bool retval = false;
			if (m_pages == null) {
				return retval;
			}

			// Entries at and after index m_lastsheetidx in Pages are attachments. For example, 5
			// pages with m_lastsheetidx 3 gives 2 attachments.
			int nattachments = m_pages.Pages.Count - m_lastsheetidx;
			if (nattachments > 0) {
				retval = true;
			}

			return retval;
		}

		private bool CurrentPageIsAttachment()
		{
			int page = 0;
			bool isback = false;	// side of page back=true
			bool isattachment = false;

			if (m_pages == null) {
				return isattachment;
			}

			// This overload also returns the zero-based page index. A page is an attachment when
			// that index is m_lastsheetidx or higher; with m_lastsheetidx 3, index 3 is the first
			// attachment.
			m_pages.GetPageBySidePosition(m_pageidx, ref isback, ref page);
			if (page > m_lastsheetidx - 1) {
				isattachment = true;
			}
			return isattachment;
		}

		private void SetWindowsCaption()
		{
			int page = 0;
			bool isback = false;	// side of page back=true
			string strcaption = "";

			if (m_pages == null) {
				this.Text = MessageFactory.GetString("MainWindow_Title_Initial", "DbCapture Client");
				return;
			}

			int nattachments = m_pages.Pages.Count - m_lastsheetidx;
			int lastsheet = m_lastsheetidx;

			// page is zero-based. Document pages are shown as page + 1 out of m_lastsheetidx.
			// Attachments are numbered from 1 as page - (m_lastsheetidx - 1); with m_lastsheetidx
			// 3, index 3 is shown as attachment 1.
			V1DocumentList.Page p = m_pages.GetPageBySidePosition(m_pageidx, ref isback, ref page);

			if (CurrentPageIsAttachment()) {
				// attachment
				if (p.BackName == null || p.BackName == "") {
					// either front (back side not available)
					strcaption = String.Format(MessageFactory.GetString("MainWindow_Title_Attachment", "DbCapture Client. DocId:{0} - Attachment {1} of {2}"),
						m_docid.ToString(), (page - (m_lastsheetidx - 1)).ToString(), nattachments.ToString());
				} else {
					// either front or back but specify which side is being displayed
					if (isback) {
						strcaption = String.Format(MessageFactory.GetString("MainWindow_Title_Attachment_Back", "DbCapture Client. DocId:{0} - Attachment {1} [back] of {2}"),
							m_docid.ToString(), (page - (m_lastsheetidx - 1)).ToString(), nattachments.ToString());
					} else {
						strcaption = String.Format(MessageFactory.GetString("MainWindow_Title_Attachment_Front", "DbCapture Client. DocId:{0} - Attachment {1} [front] of {2}"),
							m_docid.ToString(), (page - (m_lastsheetidx - 1)).ToString(), nattachments.ToString());
					}
				}
			} else {
				// document
				if (p.BackName == null || p.BackName =="") {
					// either front (back side not available)
					strcaption = String.Format(MessageFactory.GetString("MainWindow_Title_Page", "DbCapture Client. DocId:{0} - Page {1} of {2}"),
						m_docid.ToString(), (page + 1).ToString(), lastsheet.ToString());
				} else {
					// either front or back but specify which side is being displayed
					if (isback) {
						strcaption = String.Format(MessageFactory.GetString("MainWindow_Title_Page_Back", "DbCapture Client. DocId:{0} - Page {1} [back] of {2}"),
							m_docid.ToString(), (page + 1).ToString(), lastsheet.ToString());
					} else {
						strcaption = String.Format(MessageFactory.GetString("MainWindow_Title_Page_Front", "DbCapture Client. DocId:{0} - Page {1} [front] of {2}"),
							m_docid.ToString(), (page + 1).ToString(), lastsheet.ToString());
					}
				}
			}
			// The user and environment text is always appended, so the caption changes after an
			// environment switch even when the page stays the same.
			strcaption = strcaption + " " + GetUserConnectionString();
			this.Text = strcaption;
		}

		private String GetUserConnectionString() {
			string retval = "";
			retval = String.Format(COA.Globalization.MessageFactory.GetString("App_Connection_Main_Caption", "User:-{0} Environment:-{1}"),
					m_username, m_runningEvn);
			return retval;
		}

		/// <summary>
		/// Each empty argument is shown as "-". The port is shown only as part of the server text,
		/// so it is dropped when server is empty. The four parts are joined with CRLF in the order
		/// user, environment, profile, server.
		/// </summary>
		private String GetConnectionString(string profile, string server, string port, string username, string env) {
			string retval;
			string strprofile = "-";
			string strserver = "-";
			string struser = "-";
			string strenv = "-";

			if (!String.IsNullOrEmpty(profile)) {
				strprofile = String.Format(COA.Globalization.MessageFactory.GetString("Profile_Connection_String", "Profile:-{0}"), profile);
			}
			if (!String.IsNullOrEmpty(server)) {
				strserver = String.Format(COA.Globalization.MessageFactory.GetString("Server_Connection_String", "Server:-{0}:{1}"), server, port);
			}
			if (!String.IsNullOrEmpty(username)) {
				struser = String.Format(COA.Globalization.MessageFactory.GetString("User_Connection_String", "User:-{0}"), username);
			}
			if (!String.IsNullOrEmpty(env)) {
				strenv = String.Format(COA.Globalization.MessageFactory.GetString("Env_Connection_String", "Environment:-{0}"), env);
			}

			retval = String.Format("{0}\r\n{1}\r\n{2}\r\n{3}", struser, strenv, strprofile, strserver);
			return retval;
		}

		private void SetAttachmentControl(bool benabled)
		{
			if (m_pages == null || !benabled) {
				this.tbbtnAttachments.Enabled = false;
				return;
			}
			
			// The button is enabled only when a document is loaded, the caller allows it and at
			// least one page lies beyond the last sheet.
			if (AttachmentsExist()) {
				this.tbbtnAttachments.Enabled = true;
				return;
			}
			this.tbbtnAttachments.Enabled = false;
		}

		private void SetDocumentProcessingControls(bool benabled)
		{
			// Without a remote document every processing control is disabled, whatever the caller
			// asked for.
			benabled =  (m_remotedocument == null ? false : benabled);

			this.tbbtnAccept.Enabled = benabled;
			this.cmdAccept.Enabled = benabled;
			this.tbbtnCheck.Enabled = benabled;
			this.cmdCheck.Enabled = benabled;
			this.tbbtnDeleteDocument.Enabled = benabled;
			this.mnuDelete.Enabled = benabled;
			this.tbbtnOnHold.Enabled = benabled;
			this.cmdOnHold.Enabled = benabled;
			// Changing the hold reason needs both enabled controls and a document whose data has
			// Reject set.
			bool bdocchangehold = (benabled && (m_documentdata != null && m_documentdata.Reject));
			this.tbbtnChangeHold.Enabled = bdocchangehold;
			this.cmdChangeHoldReason.Enabled = bdocchangehold;

			SetSkipProcessingControls(benabled);

			this.tbbtnDotMatrix.Enabled = benabled;
            this.tbbtnReprocessImage.Enabled = benabled;
			this.tbbtnReprocess.Enabled = benabled;
		}

		private void SetSkipProcessingControls(bool benabled)
		{
			// In one-shot mode skipping to the next document is never allowed, so this overrides
			// benabled.
			if (m_oneshotmode) {
				this.tbbtnNextDocument.Enabled = false;
				cmdSkip.Enabled = false;
			} else {
				this.tbbtnNextDocument.Enabled = benabled;
				cmdSkip.Enabled = benabled;
			}
		}

		private void SetDotMatrixControlValue()
		{
			string errmsg = "";
			int extracttype = 0;

			if (m_remotetemplate == null) {
				return;
			}

			// If the template query fails, the button keeps its previous checked state. Only
			// extract type 1 checks it.
			if (!ClientIf.TryGetExtractType(m_remotetemplate, out extracttype, ref errmsg)) {
				return;
			}

			if (extracttype == 1) {
				this.tbbtnDotMatrix.Checked = true;
			} else {
				this.tbbtnDotMatrix.Checked = false;
			}
		}

        private void SetReprocessImageControlValue()
        {
            string errmsg = "";
            int reprocimagetype = 0;

            if (m_remotetemplate == null)
            {
                return;
            }

            // The guard above looks at the template, but the reprocess type is read from the
            // remote document. If the query fails, the checked state is left as it was; only type
            // 1 checks the button.
            if (!ClientIf.TryGetReprocessImageType(m_remotedocument, out reprocimagetype, ref errmsg))
            {
                return;
            }

            if (reprocimagetype == 1)
            {
                this.tbbtnReprocessImage.Checked = true;
            }
            else
            {
                this.tbbtnReprocessImage.Checked = false;
            }
        }

		private void SetImageViewingControls(bool benabled)
		{
			// Viewing tools are only enabled when page data is loaded.
			benabled = (m_pages == null ? false : benabled)  ;
			this.tbbtnRotateLeft.Enabled = benabled;
			this.tbbtnRotateRight.Enabled = benabled;
			this.tbbtnZoom100.Enabled = benabled;
			this.tbbtnFitPage.Enabled = benabled;
			this.tbbtnFitWidth.Enabled = benabled;

			this.tbbtnZoomIn.Enabled = benabled;		
			this.tbbtnZoomOut.Enabled = benabled;		

		}

		private void SetPageNavigationControls(bool benabled)
		{
			int page = 0;
			bool isback = false;	// side of page back=true
			int available = 0;		// pages available for viewing

			bool bnext = false;		// next button
			bool bprev = false;		// previous button
			bool blast = false;		// last button
			bool bfirst = false;	// first button

			if (m_pages == null || !benabled) {
				tbbtnFirst.Enabled = false;
				tbbtnLast.Enabled = false;
				tbbtnNext.Enabled = false;
				tbbtnPrevious.Enabled = false;
				return;
			}
			// available is the side position of the last viewable page. It includes attachments
			// only while they are shown.
			if (m_displayattachments) {
				available = GetDocPage(m_pages.Pages.Count - 1, true);
			} else {
				available = GetDocPage(m_lastsheetidx - 1, true);
			}

			// m_pageidx is a 1-based side position. Any value outside 1..available disables all
			// four buttons instead of guessing a position.
			if (m_pageidx < 1 || m_pageidx > available) {
				// not positioned correctly
				tbbtnFirst.Enabled = false;
				tbbtnLast.Enabled = false;
				tbbtnNext.Enabled = false;
				tbbtnPrevious.Enabled = false;
				return;
			}

			// For example, with available 4 and m_pageidx 1, only Next and Last are enabled; at 4,
			// only First and Previous are.
			if (m_pageidx > 1) {
				bfirst = true;
				bprev = true;
			}

			if (m_pageidx < available) {
				blast = true;
				bnext = true;
			}
			tbbtnFirst.Enabled = bfirst;
			tbbtnLast.Enabled = blast;
			tbbtnNext.Enabled = bnext;
			tbbtnPrevious.Enabled = bprev;

		}

		private void tbbtnNext_Click(object sender, System.EventArgs e)
		{
			NextPage();
		}

		private void tbbtnPrevious_Click(object sender, System.EventArgs e)
		{
			PreviousPage();
		}

		private void tbbtnFirst_Click(object sender, System.EventArgs e)
		{
			FirstPage();
		}

		private void tbbtnLast_Click(object sender, System.EventArgs e)
		{
			LastPage();
		}

		/// <summary>
		/// Unlike NextPage, this does not check m_pages for null. A position of 0 or less leaves
		/// the display unchanged, although m_pageidx has already been overwritten.
		/// </summary>
		private void LastPage()
		{
			if (m_displayattachments) {
				m_pageidx = GetDocPage(m_pages.Pages.Count - 1, true);
			} else {
				m_pageidx = GetDocPage(m_lastsheetidx - 1, true);
			}
			if (m_pageidx <= 0) {
				return;
			}

			// Redraw, caption and buttons all read m_pageidx, so they must run after it has been
			// set. DisplayConfigure then restores the overlays for the current mode.
			DisplayCurrentPage(true);
			SetWindowsCaption();
			SetPageNavigationControls(true);
			DisplayConfigure(true);
			return;
		}

		private void NextPage()
		{
			int available = 0;		// pages available for viewing
			if (m_displayattachments) {
				available = GetDocPage(m_pages.Pages.Count - 1, true);
			} else {
				available = GetDocPage(m_lastsheetidx - 1, true);
			}
			if (available <= 0) {
				return;
			}

			// At the last page the index stays where it is, but the page is still redrawn.
			if (m_pageidx < available) {
				m_pageidx++;
			}
			DisplayCurrentPage(true);
			SetWindowsCaption();
			SetPageNavigationControls(true);
			DisplayConfigure(true);
			return;
		}
		private void PreviousPage()
		{
			// The index never drops below 1. At the first page the call only refreshes the
			// display.
			if (m_pageidx > 1) {
				m_pageidx--;
			}
			DisplayCurrentPage(true);
			SetWindowsCaption();
			SetPageNavigationControls(true);
			DisplayConfigure(true);
			return;
		}

		private void FirstPage()
		{
			// Sets the position to the first side without checking that any pages are loaded.
			m_pageidx = 1;
			DisplayCurrentPage(true);
			SetWindowsCaption();
			SetPageNavigationControls(true);
			DisplayConfigure(true);
			return;
		}

		private void FirstAttachment()
		{
			if (m_pages == null) {
				return;
			}
			if (m_lastsheetidx >= m_pages.Pages.Count) {
				// no attachments
				return;
			}
			// Pages is zero-based, so index m_lastsheetidx is the first attachment. Navigation
			// goes to the side position of its front.
			V1DocumentList.Page p = m_pages.Pages[m_lastsheetidx];
			m_pageidx = p.FrontPosition;
			DisplayCurrentPage(true);
			SetWindowsCaption();
			SetPageNavigationControls(true);
			DisplayConfigure(true);
			return;
		}

		private void tbbtnAttachments_Click(object sender, System.EventArgs e)
		{
			// The button's checked state is toggled by hand, and m_displayattachments follows it.
			this.tbbtnAttachments.Checked = !this.tbbtnAttachments.Checked;
			if (this.tbbtnAttachments.Checked) {
				m_displayattachments = true;
				FirstAttachment();
			} else {
				// The flag is cleared before LastPage runs, so LastPage moves to the last document
				// page instead of the last attachment.
				m_displayattachments = false;
				if (CurrentPageIsAttachment()) {
					LastPage();
				}
			}
			DisplayConfigure(true);
		}

		private void tbbtnNextDocument_Click(object sender, System.EventArgs e)
		{
			NextDocument();
		}

		private void NextDocument()
		{
			// Grid edits are copied back first. If either transfer to the remote document fails,
			// the move is cancelled so the edits stay on screen; grid layouts are saved only after
			// both transfers succeed.
			TryUpdateDataFromGrids();
			if (!CliToRemTagsUltra()) {
				return;
			}
			if (!CliToRemLineDataUltra())
			{
				return;
			}
			RegSaveTagsColumns();
			SaveLineGridSettings();

			GotoNextDocument();
		}

		private void tbbtnCheck_Click(object sender, System.EventArgs e)
		{
			Check(true);
		}

		private void tbbtnAccept_Click(object sender, System.EventArgs e)
		{
			Accept();
		}

		private void tbbtnOnHold_Click(object sender, System.EventArgs e)
		{
			// From server version 107 on, the same button reinstates a rejected document;
			// otherwise it puts the document on hold. m_documentdata must be set when the version
			// check passes.
			if (m_serverversion >= 107 && m_documentdata.Reject) {
				Reinstate();
			} else {
				OnHold();
			}
		}

		private void tbbtnChangeHold_Click(object sender, System.EventArgs e)
		{
			OnHold();
		}

		private void tbmnuChangeEnvironment_Click(object sender, System.EventArgs e)
		{
			ChangeEnvironmentRequest();
		}

		private void ChangeEnvironmentRequest()
		{
			// Environment switching needs version 2 or later of the login library.
			if (m_dbliversion < 2) {
				MessageBox.Show("Not supported");
				return;
			}
			m_hasParam = new Hashtable();
			m_hasParam.Add("UserName", m_username);
			m_hasParam.Add("CurrEnv", m_runningEvn);
			m_hasParam.Add("DefaultEnv", m_dblilogon.GetCurDefaultEnv());
			m_hasParam.Add("AppName", APPLICATION_NAME);
			m_hasParam.Add("CurrLanguage", m_runningLanguage);

			DbLoginLib.frmChangeEnvironment frm = new DbLoginLib.frmChangeEnvironment(m_hasParam);
			// The handler is attached before the modal dialog opens, so ChangeEnvironmentEvent
			// runs while the dialog is showing.
			frm.changeEnvironment += new DbLoginLib.Util.ChangeEnvironment(ChangeEnvironmentEvent);
			frm.ShowDialog(this);
		}

		protected void ChangeEnvironmentEvent(string EvnName)
		{
			// The dialog reports the current environment when nothing was chosen, and this is
			// treated as a cancel.
			if (EvnName == m_runningEvn) {		// nothing changed, that's "cancel"
				return;
			}
			m_runningEvn = EvnName;
			this.sblblCurEnv.Text = m_runningEvn;

			this.DbLIGetSettings();

			string svr = "";
			int port = 0;

			// The server and port are replaced only when a server is found for the new
			// environment. Otherwise the reconnect uses the previous server.
			svr = SyriRia.DbLoginIf.FindServer(m_runningEvn, APPLICATION_NAME, "capclient", ref port);
			if (!String.IsNullOrEmpty(svr)) {
				m_server = svr;
				m_port = port;
			}

			// Any state chosen from the document queue is cleared so that the reconnect does not
			// keep it. The changed flag is cleared only if the reconnect succeeds.
			m_dbcstatechanged = true;	// flag that we need to make sure we have correct RejectType if there's a change
			m_specifieddbcstate = "";	// we may have setup for a specific RejectType if coming from document queue
			m_specifiedcmddbcstate = "";	// we may have setup for a specific RejectType if coming from document queue
			bool ret = ServerReconnectNextDocument(m_server, m_port.ToString());
			if (ret) {
				if (m_oneshotmode) {
					SetDbcStatesMenu(false);
				}
				m_dbcstatechanged = false;
				// The language and caption are refreshed only after a successful reconnect; the
				// caption reads m_runningEvn.
				ChangeLanguage(m_dblilogon.GetCurLanguage(m_runningEvn));
				SetWindowsCaption();
			}
		}

		private void tbbtnZoomMode_Click(object sender, System.EventArgs e)
		{
			// This checks the button's checked state to pick the mode. Clicking an unchecked Zoom
			// button selects zoom, and clicking it when already checked switches to select. The
			// two buttons are then resynced and the viewer updated.
			if (!this.tbbtnZoomMode.Checked) {
				// make the click effective
				SetImageSelectionMode(Form1.SelectionModeEnum.ZOOM);
			} else {
				SetImageSelectionMode(Form1.SelectionModeEnum.SELECT);
			}
			SetViewerSelectModeControls();
			ViewerSetSelectMode();
		}

		private void tbbtnSelectMode_Click(object sender, System.EventArgs e)
		{
			if (!this.tbbtnSelectMode.Checked) {
				// make the click effective
				SetImageSelectionMode(Form1.SelectionModeEnum.SELECT);
			} else {
				SetImageSelectionMode(Form1.SelectionModeEnum.ZOOM);
			}
			SetViewerSelectModeControls();
			ViewerSetSelectMode();
		}

		private void SetViewerOperationControls(bool benabled)
		{
			benabled = (m_pages == null ? false : benabled)  ;
			this.tbbtnZoomMode.Enabled = benabled;
			this.tbbtnSelectMode.Enabled = benabled;
			this.tbbtnDisplayZones.Enabled = benabled;
		}

		private void SetViewerDisplayTagZoneControls()
		{
			if (m_displaytagzones) {
				this.tbbtnDisplayZones.Checked = true;
			} else {
				this.tbbtnDisplayZones.Checked = false;
			}
		}
		private void SetViewerSelectModeControls()
		{
			// The Zoom and Select buttons are kept mutually exclusive. Any mode other than ZOOM
			// counts as select.
			if (m_imageselectionmode == Form1.SelectionModeEnum.ZOOM) {
				this.tbbtnZoomMode.Checked = true;
				this.tbbtnSelectMode.Checked = false;
			} else {
				this.tbbtnZoomMode.Checked = false;
				this.tbbtnSelectMode.Checked = true;
			}
		}

		private void ViewerSetSelectMode()
		{
			// Annotations are turned on in both modes. Only the banding behaviour of the viewer
			// changes.
			this.uctlImageDisplay.DisplayAnnotations = true;
			if (m_imageselectionmode == Form1.SelectionModeEnum.ZOOM) {
				this.uctlImageDisplay.BandingMode = DbImageViewer.uctlImageViewer.BandingEnums.Zoom;
			} else {
				this.uctlImageDisplay.BandingMode = DbImageViewer.uctlImageViewer.BandingEnums.SelectRegion;
			}
		}

		private void ultraGridTags_AfterCellActivate(object sender, System.EventArgs e)
		{
			Console.WriteLine("ultraGridTags_AfterCellActivate");
			UltraGridTagsCellSelected();
		}

		private void SetActiveLineLevelColumnName()
		{
			// All three selections are reset first, so a failed lookup leaves no stale column, row
			// or header name behind.
			m_selectedlinecolindex = -1;
			m_selectedlinehdrname = "";
			m_selectedlinerowindex = -1;

			if (this.ultraGridLineData.ActiveCell == null) {
				ErrorAlert("Line Level Cell Select", "Unable to record active cell column index");
				return;
			}
			m_selectedlinerowindex = this.ultraGridLineData.ActiveCell.Row.Index;

			int colidx = this.ultraGridLineData.ActiveCell.Column.Index;
			m_selectedlinecolindex = colidx;
			// The column index is stored even when it has no header key. In that case the header
			// name stays empty.
			if (colidx < 0 || colidx >= m_lineheaderkeys.Count) {
				return;
			}
			
			LineHeaderKey headerkey = m_lineheaderkeys[colidx];
			m_selectedlinehdrname = headerkey.Name;
		}

		private void SetActiveTagEntityName()
		{
			m_selectedtagentity = "";
			m_selectedrowindex = -1;

			if (this.ultraGridTags.ActiveRow == null) {
				ErrorAlert("Tag Cell Select", "Unable to record active cell row index");
				return;
			}
			int selrowidx = this.ultraGridTags.ActiveRow.Index;

			// The primary and secondary rows both map to the DOCUMENTID entity. Other rows must
			// match a tag key, or the selection stays unset at -1.
			if (selrowidx == m_primaryrowidx || selrowidx == m_secondaryrowidx) {
				m_selectedrowindex = selrowidx;
				m_selectedtagentity = "DOCUMENTID";
				return;
			}

			TagKey key = m_tagkeys.FindTagKeyFromRowIdx(selrowidx);
			if (key == null) {
				return;
			}
			m_selectedrowindex = selrowidx;
			// The entity string is "TAG", a newline, then the tag name.
			m_selectedtagentity = "TAG\n" + key.Name;
			return;
		}

		private object GetData(ref string strerrmsg)
		{
			int idx = 0;

			// Uses the row recorded by SetActiveTagEntityName. The primary and secondary rows have
			// their own readers, and every other row is treated as a tag.
			if (m_selectedrowindex < 0) {
				strerrmsg = "Get remote data, no active cell";
				Console.WriteLine(strerrmsg);
				return null;
			}
			idx = m_selectedrowindex;

			if (idx == m_primaryrowidx) {
				return GetPrimaryData(ref strerrmsg);
			}
			if (idx == m_secondaryrowidx) {
				return GetSecondaryData(ref strerrmsg);
			}
			return GetTagData(ref strerrmsg);
		}

		private void AdjustStatePanelSplitter()
		{
			int mintargetheight = 0;

			mintargetheight = this.StatusAreaHeightMins();

			this.splitContainer3.FixedPanel = FixedPanel.Panel2;
			this.splitContainer3.IsSplitterFixed = true;
			// Panel 2 keeps a fixed minimum height. For example, a client height of 600 and a
			// minimum of 150 puts the splitter at 450.
			this.splitContainer3.SplitterDistance = this.splitContainer3.ClientRectangle.Height - mintargetheight;
		}

		private void ConfigurePseudoControls()
		{
			if (m_documentfiltermode) {
				// In document filter mode, a mode that is not pseudo leaves the anchor controls as
				// they are. In the other two branches they are turned off.
				if (m_operationfiltermode == OperationModeEnum.PSEUDO_CAPTION || m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING) {
					this.AnchorControlsSetState(true);
					this.SetDocFilterPseudoDataControl();
					if (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING) {
						this.UpdateAnchorStatus(MessageFactory.GetString("AnchorConfig_DocFilterBoundary", "Document filter - highlight the boundary where identified text will be searched"));
					} else {
						this.UpdateAnchorStatus(MessageFactory.GetString("AnchorConfig_DocFilterText", "Document filter - locate identification text"));
					}
				}
				AdjustStatePanelSplitter();
				return;
			}
		
			if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
				if (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION || m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING) {
					this.AnchorControlsSetState(true);
					this.SetLinePseudoDataControl();
					if (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING) {
						// Line-level pseudo messages go to the main status control, while the
						// filter and tag messages go to the anchor status.
						this.UpdateMainStatusControl(MessageFactory.GetString("AnchorConfig_LineLevelBoundary", "Line level table extraction - highlight the boundary where identified text will be searched"));
					} else {
						this.UpdateMainStatusControl(MessageFactory.GetString("AnchorConfig_LineLevelText", "Line level table extraction - locate identification text"));
					}
				} else {
					this.AnchorControlsSetState(false);
				}
				AdjustStatePanelSplitter();
				return;
			}
		
			if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION || m_operationmode == OperationModeEnum.PSEUDO_BOUNDING) {
				this.AnchorControlsSetState(true);
				this.SetTagPseudoDataControl();
				if (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING) {
					this.UpdateAnchorStatus(MessageFactory.GetString("AnchorConfig_TagBoundary", "Tag anchor - highlight the boundary where identified text will be searched"));
				} else {
					this.UpdateAnchorStatus(MessageFactory.GetString("AnchorConfig_TagText", "Tag anchor - locate identification text"));
				}
			} else {
				this.AnchorControlsSetState(false);
			}
			AdjustStatePanelSplitter();
		}

		private bool AnchorModeActivated()
		{
			// This uses the same order as DisplayConfigure: the document filter wins over the line
			// grid, which wins over the tag grid. Only the two pseudo modes count as anchoring.
			if (m_documentfiltermode) {
				if (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING) {
					return true;
				}
				if (m_operationfiltermode == OperationModeEnum.PSEUDO_CAPTION) {
					return true;
				}
				return false;
			}
		
			if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
				if (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING) {
					return true;
				}
				if (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION) {
					return true;
				}
				return false;
			}
		
			if (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING) {
				return true;
			}
			if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION) {
				return true;
			}
			return false;
		}

		private void SetFocus(Control ctl)
		{
			// http://support.microsoft.com/kb/931445/en-us
			try	{
                this.ActiveControl = ctl;
			}
			catch	{
			}
		}

		private void DisplayConfigure(bool bcurrentpageonly)
		{

			if (m_documentfiltermode) {
				// In document filter mode, any mode other than PSEUDO_BOUNDING is handled as
				// caption entry.
				if (m_operationfiltermode == OperationModeEnum.PSEUDO_BOUNDING) {
					DisplayDocFilterPseudoBounding(PseudoModeEnum.PSEUDO_BOUNDING, bcurrentpageonly);
					SetFocus(this.tlbAnchorConfig);
				} else {	//  PSEUDO_CAPTION
					DisplayDocFilterPseudoBounding(PseudoModeEnum.PSEUDO_CAPTION, bcurrentpageonly);
					SetFocus(this.tbtxtPseudoData.Control);
				}
				AnchoringAvailabilityControls(false);
				ConfigurePseudoControls();
				return;
			}
		
			if (m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED) {
				DisplayLineItemStatusData();
				// Line-level pseudo modes always redraw the current page only, whatever
				// bcurrentpageonly says. A line mode not listed here only refreshes the status and
				// pseudo controls.
				if (m_operationlinemode == OperationModeEnum.TABLE_EXTRACT_REGION) {
					DisplayLineLevelTableExtraction();
					AnchoringAvailabilityControls(true);
					SetFocus(this.ultraGridLineData);
				} else if (m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ALL) {
					DisplayLineLevelColumns();
					AnchoringAvailabilityControls(true);
					SetFocus(this.ultraGridLineData);
				} else if (m_operationlinemode == OperationModeEnum.TABLE_COLUMNS_ACTIVE) {
					DisplayLevelColumnActive();
					AnchoringAvailabilityControls(true);
					SetFocus(this.ultraGridLineData);
				} else if (m_operationlinemode == OperationModeEnum.NONE) {
					DisplayLineLevelDefault(bcurrentpageonly);
					AnchoringAvailabilityControls(true);
					SetFocus(this.ultraGridLineData);
				} else if (m_operationlinemode == OperationModeEnum.PSEUDO_BOUNDING) {
					DisplayLinePseudoBounding(PseudoModeEnum.PSEUDO_BOUNDING, true);
					AnchoringAvailabilityControls(false);
					SetFocus(this.tlbAnchorConfig);
				} else if (m_operationlinemode == OperationModeEnum.PSEUDO_CAPTION) {
					DisplayLinePseudoBounding(PseudoModeEnum.PSEUDO_CAPTION, true);
					AnchoringAvailabilityControls(false);
					SetFocus(this.tbtxtPseudoData.Control);
				}
				ConfigurePseudoControls();
				return;
			}
		
			if (m_operationmode == OperationModeEnum.PSEUDO_CAPTION) {
				DisplayTagPseudoBounding(PseudoModeEnum.PSEUDO_CAPTION, bcurrentpageonly);
				AnchoringAvailabilityControls(false);
				SetFocus(this.tbtxtPseudoData.Control);
			} else if (m_operationmode == OperationModeEnum.PSEUDO_BOUNDING) {
				DisplayTagPseudoBounding(PseudoModeEnum.PSEUDO_BOUNDING, bcurrentpageonly);
				AnchoringAvailabilityControls(false);
				SetFocus(this.tlbAnchorConfig);
			} else {
				DisplayDocumentMainExtraction(bcurrentpageonly);
				AnchoringAvailabilityControls(true);
				SetFocus(this.ultraGridTags);
			}
			ConfigurePseudoControls();
			// The line move and delete buttons are disabled only on the tag-grid path.
			this.tbbtnLineMoveUp.Enabled = false;
			this.tbbtnLineMoveDown.Enabled = false;
			this.tbbtnLineDelete.Enabled = false;
		}

		private void AnchoringAvailabilityControls(bool benabled)
		{
			// While anchoring, everything except the anchor controls is disabled. The secondary
			// data is read from m_documentdata only when the controls are enabled.
			this.ultraGridTags.Enabled = benabled;
			this.ultraGridLineData.Enabled = benabled;
			this.SetLineLevelExractionRegionsControls(benabled);
			this.SetDocumentProcessingControls(benabled);
			this.SetUserDataControls(benabled);
			if (benabled) {
				this.SetSecondaryConfigureControls(m_documentdata.SecondaryData, benabled);
			} else {
				this.SetSecondaryConfigureControls(null, false);
			}
			this.SetDisplayAnchorsControls(benabled);
			this.SetExtractTagsControls(benabled);
			this.SetDocumentFilteringControls(benabled);
			this.SetExtractionProcessingControls(benabled);
			this.SetPropertiesControls(benabled);
			this.SetAttachmentControl(benabled);
			this.SetSkipProcessingControls(benabled);
			this.SetExtractLineDataControls(benabled);
		}

		private LineData GetLineData()
		{
			int rowidx = m_selectedlinerowindex;		// row index into LineData tree

			int tmprowidx = 0;
			try {
				// The grid row's Tag holds the index into LineData. If it does not parse, the grid
				// row index is used; any exception, such as a missing row or a null Tag, returns
				// null.
				if (int.TryParse(this.ultraGridLineData.Rows[m_selectedlinerowindex].Tag.ToString(), out tmprowidx)) {
					rowidx = tmprowidx;
				}
			} catch {
				return null;
			}

			// Line data is only held locally from server version 106 on. Older servers get null
			// here.
			if (m_serverversion >= 106) {
				if (rowidx < 0 || rowidx >= m_documentdata.LineData.Count) {
					return null;
				}
				return m_documentdata.LineData[rowidx];
			}
			return null;
		}

		private LineItemData GetLineItemData()
		{
			string errmsg = "";
			LineData linedata = null;
			LineItemData lineitemdata = null;
			int colidx = m_selectedlinecolindex;		// column index
			int rowidx = m_selectedlinerowindex;		// row index into LineData tree

			int tmprowidx = 0;
			try {
				if (int.TryParse(this.ultraGridLineData.Rows[m_selectedlinerowindex].Tag.ToString(), out tmprowidx)) {
					rowidx = tmprowidx;
				}
			} catch {
				return null;
			}

			// On 106 and later the item comes from the local document data. Older servers are
			// queried remotely, where a result of -1 raises an alert and 0 returns null silently.
			if (m_serverversion >= 106) {
				if (rowidx < 0 || rowidx >= m_documentdata.LineData.Count) {
					return null;
				}
				linedata = m_documentdata.LineData[rowidx];

				// The column is checked against the header keys, and the header key's HeaderIndex
				// is checked against LineItems.Count before the item is fetched.
				if (colidx < 0 || colidx >= m_lineheaderkeys.Count) {
					return null;
				}
				LineHeaderKey headerkey = m_lineheaderkeys[colidx];
				if (headerkey.HeaderIndex < 0 || headerkey.HeaderIndex >= linedata.LineItems.Count) {
					return null;
				}
				lineitemdata = linedata.LineItems[headerkey.HeaderIndex];
			} else {
				lineitemdata = new LineItemData();
				int ret = lineitemdata.GetData(m_remotedocument, colidx, rowidx, ref errmsg);

				if (ret <= 0) {
					if (ret == -1) {
						ErrorAlert("Get line item status", errmsg);
					}
					return null;
				}
			}
			return lineitemdata;
		}

		private void DisplayLineItemStatusData()
		{
			LineItemData itemdata = GetLineItemData();
			// A missing item, including every bad index case in GetLineItemData, is shown as not
			// yet validated.
			if (itemdata == null) {
				this.txtStatus.Text = MessageFactory.GetString("LineData_Row_Not_Validated", "Line has not been validated.");
                this.txtStatus.BackColor = System.Drawing.Color.White;
			}
			else {
				string itemmsg = "";
				// Cells that need user input show the server's instruction, or "Enter data" if
				// there is none, always on white.
				if (itemdata.Status == (int)StatusCode.NEEDS_USER_INPUT) {
					if (!String.IsNullOrEmpty(itemdata.StatusMessage)) {
						itemmsg = InterpretServerMessageLanguageVariant(itemdata.StatusMessage);
					} else {
						itemmsg = MessageFactory.GetString("Missing_Status3_Cell_Instruction", "Enter data");
					}
					this.txtStatus.Text = itemmsg;
                    this.txtStatus.BackColor = System.Drawing.Color.White;
				} else {
					// When both messages are empty the text is "-". Otherwise the item message
					// comes first, and the row message is added on a new line only when it is
					// non-empty.
					if (itemdata.RowStatusMessage == "" && itemdata.StatusMessage == "") {
						itemmsg = "-";
					} else {
						itemmsg = String.Format(MessageFactory.GetString("LineItemStatus", "Line item:"), InterpretServerMessageLanguageVariant(itemdata.StatusMessage));
						if (itemdata.RowStatusMessage != "") {
							itemmsg = itemmsg + "\r\n" + String.Format(MessageFactory.GetString("LineStatus", "Line:"), InterpretServerMessageLanguageVariant(itemdata.RowStatusMessage));
						}
					}
					System.Drawing.Color rowcolor;
					// The background colour follows the row status, not the item status: an error
					// colour, a warning colour, or white.
					if (itemdata.RowStatus == (int)StatusCode.VALIDATION_ERROR) {
						rowcolor = DataErrorColor();
					} else if (itemdata.RowStatus == (int)StatusCode.VALIDATION_WARNING) {
						rowcolor = DataWarningColor();
					} else {
                        rowcolor = System.Drawing.Color.White;
					}
					this.txtStatus.Text = itemmsg;
					this.txtStatus.BackColor = rowcolor;
				}
			}
		}
	}
}
