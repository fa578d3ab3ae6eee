using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using DbCapCommon;
using DbCapRemote;
using DbImageViewer;
using QuaneRo;



namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        /// <summary>
        /// Returns the highest tag status, or 0 when there are no tags.
        /// </summary>
        private int CurrentTagsStatus()
        {
            int nstatus = 0;

            foreach(TagData item in m_documentdata.Tags)
            {
                if(item.Status > nstatus)
                {
                    nstatus = item.Status;
                }
            }
            return(nstatus);
        }
		/// <summary>
		/// In one-shot mode the document is closed and the form exits without saving grids to the
		/// server; otherwise tags and line data are pushed first and any push failure stops the
		/// move to the next document.
		/// </summary>
		private void PostDocumentCloseNextAction()
		{
			if(m_oneshotmode == true)
			{
				CloseDocument();
				Close();
				return;
			}

			// update data on server
			if(!CliToRemTagsUltra())	return;
			if(!CliToRemLineDataUltra())	return;

			// Fill in what was in the edit box before going on
			TryUpdateDataFromGrids();

			GotoNextDocument();
		}

		/// <summary>
		/// Returns false and closes the form when no document could be opened and the operator
		/// cancels or fails the profile prompt. m_goingtonextdocument is true only while this runs.
		/// </summary>
		private bool GotoNextDocument()
		{
			int nret = 0;

			m_goingtonextdocument = true;

			// We should always close the document display if we get here
			SetClosedDocumentDisplay();

			nret = OpenFirstAvailableDocument();

			if(nret < 0)
			{
				SetClosedDocumentDisplay();
				this.Close();
				m_goingtonextdocument = false;
				return(false);
			}
			else if(nret == 0)
			{
				// A zero result means nothing was available, so the operator is asked to pick a
				// profile or state and try again.
				if(!SelectNextDocumentWithPrompt(""))
				{
					SetClosedDocumentDisplay();
					this.Close();
					m_goingtonextdocument = false;
					return(false);
				}
			}

			InsertDummyLineRowIfNeeded();

			m_goingtonextdocument = false;

			return(true);
		}

		// display a profile selection dialog
		private bool SelectNextDocumentWithPrompt(string prompt)
		{
			int nret;

			bool result = false;

			frmSelectNextOption objdialog = new frmSelectNextOption();

			List<string[]> rstprofiles = new List<string[]>();

			string statusmessage = "";

			// Check validity of remote client
			if(m_remoteclient == null)
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("Prompt_SelectProfile","Select Profile"),COA.Globalization.MessageFactory.GetString("Error_DbCapture_Server_Not_Available","DbCapture server connection not available"));
				return(false);
			}

			bool bret = false;
			if(UseDbLogin())
			{
				bret = ClientIf.TryDbLIGetProfiles(m_remoteclient,ref rstprofiles,ref statusmessage);
			}
			else
			{
				bret = ClientIf.TryfileGetProfiles(m_remoteclient,ref rstprofiles,ref statusmessage);
			}

			if(!bret)
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("Prompt_SelectProfile","Select Profile"), statusmessage);
				return(false);
			}

			if(rstprofiles.Count == 0)
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("Prompt_SelectProfile","Select Profile"),COA.Globalization.MessageFactory.GetString("Error_No_Profiles_Available","There are no profiles available to connect to."));
				return(false);
			}


			// Collect information user wants
			Profiles profiles = new Profiles(rstprofiles);


			// Manage selection of profile, and DbC State if enabled
			objdialog.Prompt = prompt;

			// The state combo is hidden when a state came from the command line or no states are
			// visible.
			if(m_specifiedcmddbcstate != "" || (m_dbcstatekeys.Count == 0))
			{
				objdialog.SetDbcStatesVisible(false);
			}
			else
			{
				objdialog.SetDbcStatesVisible(true);
				LoadDbcStatesIntoDialog(objdialog);
			}

			// Profiles
            objdialog.ComboClearItems();
			for(int i = 0; i < profiles.Count; i++)
			{
				objdialog.ComboAddItem(profiles.GetProfileDisplayName(i));
			}


            // Falls back to the first profile when the remembered one is no longer offered;
            // rstprofiles is non-empty here, so index 0 exists.
            if(profiles.FindProfile(m_profilename) == null)
            {
			    objdialog.ComboText = profiles.GetProfileDisplayName(0);
            }
            else
            {
				objdialog.ComboText = profiles.FindProfileDisplayName(m_profilename);
            }

			string saveprofilename = m_profilename;


			// Go to next document
			while(true)
			{
				// Reset before each showing so a previous OK is not read again after a cancel.
				objdialog.OKClicked = false;
				objdialog.ShowDialog();


				if(objdialog.OKClicked == false)
				{
					m_profilename = saveprofilename;
					break;
				}

				if(objdialog.OKClicked == true)
				{
					// No matter what we did save off the profile
					string newprofilename = profiles.GetProfileName(objdialog.ComboItemIdx);


					// See what happened in the dialog
					// something changed, clear out the dbcstates selection if visible
					// but must be the same profile
					if(newprofilename != m_profilename)
					{
						objdialog.SetDbcStatesVisible(false);
						m_specifieddbcstate = "";
						m_specifiedcmddbcstate = "";
						m_dbcstatechanged = true;
					}
					else if(objdialog.DbcStatesVisible == true)
					{
						int idx = objdialog.ComboDbcStatesItemIdx;

						// An index at or past the visible key count can only be the appended "To
						// be checked" entry, which maps to state "1".
						if(idx >= m_dbcstatekeys.Count)
						{
							// the ones not shown
							m_specifieddbcstate = "1"; // to be checked
						}
						else
						{
							dbcStateKey ent = m_dbcstatekeys[idx];

							admdbcStateData tent = m_dbcstatesallowed[ent.StateIdx];
				
							m_specifieddbcstate = tent.State.ToString();
						}

						m_dbcstatechanged = true;
					}



					// set to new profile
					m_profilename = newprofilename;

					// Switch Profile
					bret = SelectProfile(ref m_profilename);
			    	if(bret == false)
			    	{
						m_profilename = saveprofilename;
						break;
					}

					// select next document
					nret = OpenFirstAvailableDocument();

					// The changed flag only applies to the open call just made, so it is cleared
					// whatever the result.
					m_dbcstatechanged = false;

					if(nret < 0)
					{
						// reset the save back so it doesn't think we changed profile

						m_profilename = saveprofilename;
						break;
					}
					else if(nret > 0)
					{
						result = true;
			    		break;
			    	}
			    }
			}

			if(result)
			{
				RegEdit.SaveSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings","profile",m_profilename);
			}

			return(result);
		}


        private void SetDisambiguation(bool benabled)
        {
            string errormsg = "";

            // -1 means no secondary row exists in the tags grid.
            if(m_secondaryrowidx == -1)
            {
                ErrorAlert("Set Disambiguation","Functionality has not been enabled");
                return;
            }


            if(m_remotedocument == null)
            {
                ErrorAlert("Set Disambiguation","Unable to access remote document data");
                return;
            }

            WaitCursorEnabled(true);
            bool bret = ClientIf.TrySetDisambiguation(m_remotedocument,benabled, ref errormsg);

            WaitCursorEnabled(false);
            if(!bret)
            {
                ErrorAlert("Set Disambiguation", errormsg);
            }

            // The row is refreshed even when the server call failed, so it reflects the server's
            // current value.
            DisplaySecondaryRowUpdate();

        }

        // Only updates the secondary row in the basic grid
        private void DisplaySecondaryRowUpdate()
        {
			string strerrmsg = "";
			int widx = 0;

			SecondaryData objrstsecdata = GetSecondaryData(ref strerrmsg);
			if(objrstsecdata == null)
			{
				ErrorAlert("Secondary Data", strerrmsg);
				return;
			}


			if(objrstsecdata.SecondaryIdDisplayable())
			{
                this.ultraGridTags.Rows[m_secondaryrowidx].Cells[widx].Value = COA.Globalization.MessageFactory.GetString("SecondaryId_Description", "Secondary Identification");
                this.ultraGridTags.Rows[m_secondaryrowidx].Cells[this.CellValueIndex()].Value = objrstsecdata.Text;
                this.SelectTagCell(m_secondaryrowidx, false,false);
			}
			else
			{
                this.ultraGridTags.Rows[m_secondaryrowidx].Cells[widx].Value = "";
                this.ultraGridTags.Rows[m_secondaryrowidx].Cells[this.CellValueIndex()].Value = "";

			}
		}

		/// <summary>
		/// Returns a negative value on error, 0 when no document was opened, and a positive value
		/// once a document is fully loaded and the controls are set up.
		/// </summary>
		private int OpenFirstAvailableDocument()
		{
			int nret = 0;

			int objrstdocid = 0;

			List<string[]> rstdocpages = new List<string[]>();


			string[] arrdocoptions = null;

			string strerrmsg = "";
			string statusmessage = "";

		    m_rotatewarned = false;

 			// Reset Window Caption
			SetWindowsCaption();

			// Close Document and Disable Controls
			UpdateDocumentStatusControl(COA.Globalization.MessageFactory.GetString("MainStatus_DocUnavailable", "Document unavailable"));
		

			if(m_remoteclient == null)
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),COA.Globalization.MessageFactory.GetString("Error_DbCapture_Server_Not_Available","DbCapture server connection not available"));
				return(-1);
			}


			UpdateMainStatusControl(COA.Globalization.MessageFactory.GetString("MainStatus_OpeningFirstAvailableDoc", "Opening first available document"));

			// See if we should relock with a document filter
			bool usedocfilter = false;

			int tempfilter = 0;
			string strfilter = "";

			// A registry filter is used only when it parses as an integer; other text is ignored.
			strfilter = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings","docfilter","");

			if(strfilter != "")
			{
				if(int.TryParse(strfilter,out tempfilter) == true)
				{
					usedocfilter = true;
				}
			}

			bool tempdbcstate = true;

			// Save this off so we can turn it off again if needed
			tempdbcstate = m_dbcstatechanged;

			WaitCursorEnabled(true);
			if(usedocfilter)
			{
				nret = ClientIf.TryOpenFirstAvailableDocument(m_remoteclient, ref objrstdocid, ref rstdocpages, tempfilter, ref arrdocoptions, m_csvstatesallowed, ref m_specifieddbcstate, tempdbcstate, ref statusmessage, ref strerrmsg);
			}
			else
			{
				nret = ClientIf.TryOpenFirstAvailableDocument(m_remoteclient, ref objrstdocid, ref rstdocpages, ref arrdocoptions, m_csvstatesallowed, ref m_specifieddbcstate, tempdbcstate, ref statusmessage, ref strerrmsg);
			}
			WaitCursorEnabled(false);

			// Fix up size of the tags grid columns
			SizeTagColumsUltra();

			if(nret <= 0)
			{
				if(nret == 0)
				{
					// Even with no document the server may return profile options, which refresh
					// the allowed states for the selection dialog.
					if(arrdocoptions != null)
					{
						// No profile was given - not a failure

						// Setup (or Update) profile data with options
						// This gets the "just checked states" for the GUI
						if(m_profiledata == null)
						{
							m_profiledata = new ProfileData();
						}
						m_profiledata.SetData(m_serverversion, arrdocoptions);


						m_dbcstatesallowed.AddStates(m_profiledata.DbcStates,m_csvstatesallowed);
						LoadDbcStateKeys();
					}
				}

				if(nret < 0)
				{
					// real error
					ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),strerrmsg);
				}

				return(nret);
			}

			// Create new remote document
			UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_CreatingRemoteObjects", "Creating remote objects for {0}"),objrstdocid));

			if(!SynchroniseProxyObjects())
			{
				return(-1);
			}

			// save off document title
			m_docid = objrstdocid.ToString();

			Globals.LogClientDebugMessage(string.Format("About to load document {0}",m_docid));

			// Load all pages
			if(!BindPages(rstdocpages, ref strerrmsg))
			{
				CloseDocument();
				return(-1);
			}

			// Goto first page - but check it exists
			m_pageidx = 1;
			if(DisplayCurrentPage(false) == false)
			{
				CloseDocument();
				return(-1);
			}


			Globals.LogClientDebugMessage("About to load image viewer");

			ViewerSetEnvironmentForNewDoc();

			Globals.LogClientDebugMessage("Image loaded successfully");


			// Setup (or Update) profile data with options
			if(m_profiledata == null)
			{
				m_profiledata = new ProfileData();
			}
			// Profile data must be set before OCR, line level and state menus below, which read
			// it.
			m_profiledata.SetData(m_serverversion, arrdocoptions);

			m_dbcstatesallowed.AddStates(m_profiledata.DbcStates,m_csvstatesallowed);
			LoadDbcStateKeys();

			SetDbcStatesMenu(true);

			SetWindowsCaption();

			UpdateMainStatusControl(string.Format(COA.Globalization.MessageFactory.GetString("MainStatus_RetrievingRemoteData", "Retrieving remote data for {0}"),objrstdocid));

			// Pull over document data
            if(!GetDocumentDataEx(ref strerrmsg))
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),strerrmsg);

				CloseDocument( );
				return(-1);
			}


            // Get a handle on the primary and secondary data now.
            // These are required when selecting the initial cell to display
            PrimaryData objrstprimdata = null;
            // Both are read after GetDocumentDataEx; the initial cell and secondary controls need
            // them.
            SecondaryData objrstsecdata = null;
           
            objrstprimdata = m_documentdata.PrimaryData;
            objrstsecdata = m_documentdata.SecondaryData;  


			// Run Candidate Extractions - or re-get candidate data
			if(CandidateExtractionEnabled())
			{
				GetCandidates();
			}

			// Remember whether OCR was enabled
			m_ocrenabled = m_ocrlicensed && m_profiledata.OCREnabled==1;

			// Remember whether Line Level was enabled
			m_linelevelenabled = m_linelevellicensed && m_profiledata.LineLevelEnabled==1;



			// Setup Grids
			if(RebuildGrids(mnuShowHidden.Checked,ref strerrmsg) == false)
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),strerrmsg);
				CloseDocument();
				return(-1);
			}

			// All new columns will have received the English locale, so need to refresh
			RefreshUltraGridTagsForLanguageChange();

			// Now update enabled states and controls for what is enabled in the template
			LineLevelEnabledInTemplate();

			m_operationmode = OperationModeEnum.DEFAULT;

			// lastly used grid
			m_gridselected = GridSelectedEnum.TAGGRID_LASTCLICKED;

			m_documentfiltermode = false;
			m_bviewallcolumns = false;

			// Set up line level mode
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

			// Set Document Action Toolbar mode
			SetDocumentActionToolbar(mnuShowDocumentActionToolbar.Checked);

			// Load imaging tools
			SelectionModeEnum bselectmode = (SelectionModeEnum)RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings","SelectionMode",0);
			SetImageSelectionMode(bselectmode);


            // All the rest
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

			SetSecondaryConfigureControls(objrstsecdata, true);
			

			SetDisplayAnchorsControls(true);

			SetDeleteExtractionControls(true);
			SetTableExtractionPropsControls(true);
			SetDataFormatControls(true);
			SetExecuteExtractionControl(true);
			SetLineHeaderDataFormatControls(true);

			SetManualTemplateControls(true);


			SetUserDataControls(true);


			SetDocumentFilteringControls(true);

			SetExtractionProcessingControls(true);
			SetExtractTagsControls(true);
			SetExtractLineDataControls(true);
			SetPropertiesControls(true);
			SetPrintingControls(true);

			// When opening a new document set this back to on otherwise you can't get
			// the line level drawn
			SetLineDataViewButtonEnabled(true);

			// Reset the line level check box
			tbbtnLineLevel.Checked = m_linelevelvisible;


			SelectInitialCell(objrstprimdata);


			// This setting controls whether new rows can be added to the line grid
			// min requirement server version is 1.06
			string uselinelevelfixedaddrow = RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings","UseLineLevelFixedAddRow","0");

			// A fixed add row needs server version 106 or later, the registry value "1" or "TRUE"
			// in any case, and add rights in the access level; otherwise adding line rows is off.
			if(m_serverversion >= 106)
			{
                if(uselinelevelfixedaddrow == "1" || uselinelevelfixedaddrow.ToUpper() == "TRUE")
				{
					if(!AddLineDataAllowedInAccessLevel())
					{
        			    this.ultraGridLineData.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
					}
					else
					{
        			    this.ultraGridLineData.DisplayLayout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
					}
				}
				else
				{
        			this.ultraGridLineData.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
				}
			}
			else
			{
        		this.ultraGridLineData.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
			}


			if(statusmessage != "")
			{
				MessageBox.Show(statusmessage, COA.Globalization.MessageFactory.GetString("DocOpen_RejectDialog_Title","DbCapture Client") , MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			AnchorControlsSetState(false);

			// Set up status bar

			DisplayDocumentStatusData();

			// -1 means no line cell is selected in the new document.
			m_selectedlinecolindex = -1;
			m_selectedlinerowindex = -1;

			return(nret);
		}

		private void RefreshUltraGridTagsForLanguageChange()
		{
			((Infragistics.Win.UltraWinGrid.HeaderBase)this.ultraGridTags.DisplayLayout.Bands[0].Columns["Name"].Header).Caption = COA.Globalization.MessageFactory.GetString("Tag_Column_Name", "Name");
			((Infragistics.Win.UltraWinGrid.HeaderBase)this.ultraGridTags.DisplayLayout.Bands[0].Columns["Image"].Header).Caption = COA.Globalization.MessageFactory.GetString("Tag_Column_Image","Image");
			((Infragistics.Win.UltraWinGrid.HeaderBase)this.ultraGridTags.DisplayLayout.Bands[0].Columns["Value"].Header).Caption = COA.Globalization.MessageFactory.GetString("Tag_Column_Value","Value");
		}

		/// <summary>
		/// Builds one key per visible state, mapping its position in the dialog and menu (ViewIdx)
		/// to its index in m_dbcstatesallowed (StateIdx). With states visible, hidden, visible the
		/// keys are (0,0) and (1,2). The dialog and menu rely on this order, so it must be rebuilt
		/// whenever the allowed states change.
		/// </summary>
		private void LoadDbcStateKeys()
		{
			int viewidx=0;
			int stateidx=0;


			m_dbcstatekeys.Clear();

			foreach(admdbcStateData item in m_dbcstatesallowed)
			{
				if(item.Visible == true)
				{
					dbcStateKey objdbcstatekey = new dbcStateKey();

					objdbcstatekey.ViewIdx = viewidx;
					objdbcstatekey.StateIdx = stateidx;

					m_dbcstatekeys.Add(objdbcstatekey);

					viewidx++;
				}

				stateidx++;
			}
		}


		private void SetDbcStatesMenu(bool benabled)
		{
			gotoToolStripMenuItem.DropDownItems.Clear();

			ToolStripMenuItem tmnuitem;

			// don't show it if the dbcstates is disabled or the command
			// line has been used to specify the dbcstate

			if(!benabled)
			{
				gotoToolStripMenuItem.Enabled = false;
				return;
			}

			if( (m_specifiedcmddbcstate != "") ||
			    (m_dbcstatekeys.Count == 0) )
			{
				gotoToolStripMenuItem.Enabled = false;
				return;
			}

			gotoToolStripMenuItem.Enabled = true;

			int nidx = 0;
			admdbcStateData dbcstatedata = null;

			foreach(dbcStateKey item in m_dbcstatekeys)
			{
				// since status is visible show it in the menu
				dbcstatedata = m_dbcstatesallowed[item.StateIdx];

				gotoToolStripMenuItem.DropDownItems.Add(dbcstatedata.TbcDisplayMessage);
				// The item Tag carries the state as text; the click handler copies it straight
				// into m_specifieddbcstate.
				gotoToolStripMenuItem.DropDownItems[nidx].Tag = dbcstatedata.State.ToString();
				gotoToolStripMenuItem.DropDownItems[nidx].Click += new EventHandler(OnMnuItGotoClick);

				nidx++;

			}

			gotoToolStripMenuItem.DropDownItems.Add(COA.Globalization.MessageFactory.GetString("TO_BE_CHECKED","To be checked"));
			// Tag "1" matches the state the profile dialog assigns for its "To be checked" choice.
			gotoToolStripMenuItem.DropDownItems[nidx].Tag = "1";
			gotoToolStripMenuItem.DropDownItems[nidx].Click += new EventHandler(OnMnuItGotoClick);

			nidx++;



			// now find the one that matches current status
			bool selected = false;



			dbcstatedata = m_dbcstatesallowed.FindDbcStateEntry(m_specifieddbcstate);

			if(dbcstatedata != null)
			{
				foreach(ToolStripMenuItem menuitem in gotoToolStripMenuItem.DropDownItems)
				{
					if(menuitem.Tag.ToString() == dbcstatedata.State.ToString())
					{
						// Got a match, change it
						menuitem.Checked = true;
						selected = true;
					}
				}
			}


			// Now default to the last entry if it was not found
			int count = gotoToolStripMenuItem.DropDownItems.Count;

			if(!selected && (count > 0))
			{
				tmnuitem = (ToolStripMenuItem) gotoToolStripMenuItem.DropDownItems[count-1];
				tmnuitem.Checked = true;
			}
		}

		// Handler for menu option within goto
		void OnMnuItGotoClick(object sender, EventArgs e)
		{
			ToolStripMenuItem mnu = (ToolStripMenuItem)sender;

			if(mnu == null)
			{
				return;
			}


			// update the dbcstate to goto
			m_specifieddbcstate = mnu.Tag.ToString();
			m_dbcstatechanged = true;

			GotoNextDocument();


			m_dbcstatechanged = false;
		}


		// Function to load Dbc-states into the Dbc-states combobox
		private void LoadDbcStatesIntoDialog(frmSelectNextOption objdialog)
		{
			admdbcStateData objdbcstatedata = null;

            objdialog.ComboDbcStatesClearItems();

			// Do the standard ones first
			foreach(dbcStateKey ent in m_dbcstatekeys)
			{
				objdbcstatedata = m_dbcstatesallowed[ent.StateIdx];

				objdialog.ComboDbcStatesAddItem(objdbcstatedata.TbcDisplayMessage);
			}


			// Now do "to be checked"
            objdialog.ComboDbcStatesAddItem(COA.Globalization.MessageFactory.GetString("TO_BE_CHECKED","To be checked"));


			// Set the current state, otherwise the default item
			objdbcstatedata = m_dbcstatesallowed.FindDbcStateEntry(m_specifieddbcstate);

			if(objdbcstatedata != null)
			{
				objdialog.ComboDbcStatesText = objdbcstatedata.TbcDisplayMessage;
			}
			else
			{
				// Selects the trailing "To be checked" entry; with three visible keys the combo
				// holds indices 0..3 and this picks 3.
				objdialog.ComboDbcStatesItemIdx =  m_dbcstatekeys.Count+1 - 1;
			}
		}

		/// <summary>
		/// The first entry must be a two-item header of the pages' folder and last sheet index; the
		/// remaining entries are the pages. An empty list throws here.
		/// </summary>
		private bool BindPages(List<string[]> arrpages, ref string strerrmsg)
		{
			int nsheetidx;
			string strfolder;

			string[] temppage;

			temppage = arrpages[0];

			if(temppage.Length != 2)
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),"Document list data binding error.");
				return(false);
			}

			// get the number of sheets
			if(!int.TryParse(temppage[1], out nsheetidx))
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),"Document list data binding error.");
				return(false);
			}

			// the folder holding the pages
			strfolder=temppage[0];

			// Fill document from list
			m_pages = new V1DocumentList.DListBase();
			// On failure m_pages is cleared so no partly loaded list remains.
			if(!m_pages.LoadPages(strfolder,arrpages.GetRange(1,arrpages.Count-1), ref strerrmsg))
			{
				m_pages = null;
				ErrorAlert(COA.Globalization.MessageFactory.GetString("OpenPrompt_Title","Open Document"),strerrmsg);
				return(false);
			}

			m_lastsheetidx = nsheetidx;

			return(true);
		}

		// Gets correct sheet
		private int GetDocPage(int sheetidx, bool bback)
		{
            Console.WriteLine("shtidx="+sheetidx+" bback="+bback);

			if( (sheetidx < 0) || (sheetidx >= m_pages.Pages.Count))
			{
				sheetidx = m_pages.Pages.Count - 1;
			}

			V1DocumentList.Page temppage = m_pages.Pages[sheetidx];

			if(bback && !String.IsNullOrEmpty(temppage.BackName))
			{
				return(temppage.BackPosition);
			}

			return(temppage.FrontPosition);
		}

		private void SetUserData()
		{
			string errormsg = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("Set User Data","Unable to access remote document data");
				return;
			}

			TryUpdateDataFromGrids();

			if(!CliToRemTagsUltra())
			{
				return;
			}

			WaitCursorEnabled(true);
			bool bret = ClientIf.TrySetUserData(m_remotedocument,ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("Set User Data", errormsg);
			}
		}

		// When updating documents we need to make sure the grids are synched
		// up with the database data.
		// If we are in the middle of an edit when we press F4 for example,
		// we don't want the edit data to remain on the screen
		private void TryUpdateDataFromGrids()
		{
			// normally just drops out
			try
			{
				this.ultraGridTags.PerformAction(UltraGridAction.ExitEditMode);
			}
			catch
			{}

			// normally just drops out
			try
			{
				this.ultraGridLineData.PerformAction(UltraGridAction.ExitEditMode);
			}
			catch
			{}
		}

        /// <summary>
        /// Pushes only line data before the check and then reloads only line data.
        /// </summary>
        private void CheckOnLineData()
        {
            string errormsg = "";

            

            if (m_remotedocument == null)
            {
                ErrorAlert("Check","Unable to access remote document data");
                return;
            }

            TryUpdateDataFromGrids();

            if (!CliToRemLineDataUltra())
            {
                return;
            }

            WaitCursorEnabled(true);
            bool bret = ClientIf.TryCheck(m_remotedocument,ref errormsg);

            WaitCursorEnabled(false);
            if (!bret)
            {
                ErrorAlert("Check", errormsg);
                return;
            }

            WaitCursorEnabled(true);
            if (!RemToCliLineDataUltra(ref errormsg))
            {
                ErrorAlert("Check", errormsg);
            }
            WaitCursorEnabled(false);

            SelectNextLineDataCell();

            return;
        }

		private void Check(bool bselectcell)
		{
            string errormsg = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("Check","Unable to access remote document data");
				return;
			}

            // Grid layouts are saved before the check rebuilds the grids.
            RegSaveTagsColumns();
            SaveLineGridSettings();

			TryUpdateDataFromGrids();

			if(!CliToRemTagsUltra())
			{
				return;
			}

			if(!CliToRemLineDataUltra())
			{
				return;
			}


			WaitCursorEnabled(true);
			bool bret = ClientIf.TryCheck(m_remotedocument,ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("Check", errormsg);
				return;
			}

			 // Re-get data
			if(!GetDocumentDataEx(ref errormsg))
			{
				ErrorAlert("Check", errormsg);
				return;
			}

			RemToCliTagsUltra(true);

			WaitCursorEnabled(true);
			if(!RemToCliLineDataUltra(ref errormsg))
			{
				ErrorAlert("Check", errormsg);
			}
			WaitCursorEnabled(false);

            // Reorient on first non check-okay item
           
            if(bselectcell)
            {
                SelectNextCell();
                DisplayDocumentStatusData();
            }

		}

		private void ExtractTagData(string name)
		{
			string errormsg = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("Extract Tag","Unable to access remote document data");
				return;
			}

			if(!CliToRemTagsUltra())
			{
				return;
			}


			WaitCursorEnabled(true);
            bool bret = ClientIf.TryExtractTagData(m_remotedocument, name, false, false, ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("Extract Tag", errormsg);
				return;
			}

			if(!GetDocumentDataEx(ref errormsg))
			{
				ErrorAlert("Extract Tag", errormsg);
				return;
			}

			RemToCliTagsUltra(true);
		}

		private void ExtractTagDataAll()
		{
			string errormsg = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("Extract Tags","Unable to access remote document data");
				return;
			}

			if(!CliToRemTagsUltra())
			{
				return;
			}


			WaitCursorEnabled(true);
            // "#~ALL~#" asks the server to extract every tag.
            bool bret = ClientIf.TryExtractTagData(m_remotedocument, "#~ALL~#", true, true, ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("Extract Tags", errormsg);
				return;
			}

			if(!GetDocumentDataEx(ref errormsg))
			{
				ErrorAlert("Extract Tags", errormsg);
				return;
			}

			RemToCliTagsUltra(true);

			SelectNextTagCell(false);
			DisplayDocumentStatusData();
		}


		private void ExtractLineLevelData()
		{
			string errormsg = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("Extract Line Data","Unable to access remote document data");
				return;
			}

			if(!CliToRemLineDataUltra())
			{
				return;
			}

			// The line cell selection is reset to the first cell before extraction replaces the
			// rows.
			m_selectedlinecolindex = 0;
			m_selectedlinerowindex = 0;

			WaitCursorEnabled(true);
			bool bret = ClientIf.TryExtractLineLevelData(m_remotedocument, ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("Extract Line Data", errormsg);
				return;
			}

			if(!GetDocumentDataEx(ref errormsg))
			{
				ErrorAlert("Extract Line Data", errormsg);
				return;
			}

			WaitCursorEnabled(true);
			if(!RemToCliLineDataUltra(ref errormsg))
			{
				ErrorAlert("Extract Line Data", errormsg);
			}
			WaitCursorEnabled(false);


			SelectNextLineDataCell();
		}
		private void SelectCurrentCell()
		{
			if(m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
			{
				SelectLineDataCell(m_selectedlinerowindex,m_selectedlinecolindex,false,false);
			}
			else
			{
				SelectTagCell(m_selectedrowindex,false,false);
			}
		}

		private void SelectNextCell()
		{
			if(m_gridselected == GridSelectedEnum.LINEDATAGRID_LASTCLICKED)
			{
				SelectNextLineDataCell();
			}
			else
			{
				SelectNextTagCell(false);
			}
		}


		#region On Document Ops

		/// <summary>
		/// Local edits are pushed before the reason dialog, so they reach the server even if the
		/// hold is then cancelled. An empty reason is rejected.
		/// </summary>
		private void OnHold()
		{
			string errormsg = "";
			string holdreason = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("On Hold", "Unable to access remote document data");
				return;
			}

   			TryUpdateDataFromGrids();

			//save data to remote doc here
			if(!CliToRemTagsUltra())
			{
				return;
			}

			if(!CliToRemLineDataUltra())
			{
				return;
			}

			frmEnterReason objdialog = new frmEnterReason(COA.Globalization.MessageFactory.GetString("OnHoldPrompt_Title","Place document on hold"));

			objdialog.Reasons = m_profiledata.OnHoldReasons;

			objdialog.ShowDialog();

			if(objdialog.OkClicked == false)
			{
				SelectCurrentCell();
				return;
			}

			holdreason = objdialog.Reason;

            if (holdreason == "")
			{
				ErrorAlert(COA.Globalization.MessageFactory.GetString("ONHOLD","On Hold"), COA.Globalization.MessageFactory.GetString("OnHold_NoReason","No reason was given for placing document on hold"));
				SelectCurrentCell();
				return;
			}

			WaitCursorEnabled(true);
			bool bret = ClientIf.TryOnHold(m_remotedocument,holdreason,ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("On Hold", errormsg);
				SelectCurrentCell();
				return;
			}

            // Grid layouts are saved before moving on, while this document's grids are still
            // loaded.
            RegSaveTagsColumns();
            SaveLineGridSettings();


			PostDocumentCloseNextAction();

			return;
		}


		private void Reinstate()
		{
			string errormsg = "";

			if(m_remotedocument == null)
			{
				ErrorAlert("On Hold", "Unable to access remote document data");
				return;
			}

			TryUpdateDataFromGrids();

			//save data to remote doc here
			if(!CliToRemTagsUltra())
			{
				return;
			}

			if(!CliToRemLineDataUltra())
			{
				return;
			}

			WaitCursorEnabled(true);
			bool bret = ClientIf.TryReinstate(m_remotedocument, ref errormsg);

			WaitCursorEnabled(false);
			if(!bret)
			{
				ErrorAlert("Reinstate", errormsg);
				SelectCurrentCell();
				return;
			}

            RegSaveTagsColumns();
            SaveLineGridSettings();

			PostDocumentCloseNextAction();

			return;
		}

		#endregion

		/// <summary>
		/// Server version 106 or later supplies headers per document; older servers take them from
		/// the profile.
		/// </summary>
		private void SetLineHeaders()
		{
			// This is retrieved from the document if the server supports it
			// Otherwise the profile supplies it as per previous versions
			if(m_serverversion >= 106)
			{
				m_lineheaders = m_documentdata.LineHeaders;
			}
			else
			{
				m_lineheaders = m_profiledata.LineHeaders;
			}
		}

	}



}
