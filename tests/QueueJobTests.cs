/*
 * Drives the capture client's main form through its document queue and checks each outcome against
 * the form's fields, grids, menus and saved settings. The queue actions covered are opening,
 * skipping, going to a state, one-shot runs, paging, rotating and reconnecting. Each test builds a
 * ClientHarness in a using block and opens a session, either for a profile or for a document id
 * given as a command-line argument. It then calls the form's handlers by name and reads its
 * members by name, so renaming any of them breaks these tests. Settings the form persists are read
 * back from the registry key held in Settings. Answers for modal dialogs are queued before the
 * call that shows them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DbCapClient;
using DbImageViewer;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// Working the queue, run from behind the licence check on the
    /// real Form1 against the capture server stand-in (INVOICES: 1001 with one page and one attachment,
    /// 1002, 1003 on hold, 1004 rejected in state 10, 1007 in state 10; ORDERS: 1005, 1006).
    /// </summary>
    [Collection("Sequential")]
    public class QueueJobTests
    {
        /// <summary>
        /// Registry key the form saves its settings under; every GetSetting here passes "" as the
        /// default, so a setting that was never written reads as "" and fails the equality checks.
        /// </summary>
        const string Settings = @"HKEY_CURRENT_USER\Software\ElviRa\DbCapture\Settings";

        /// <summary>
        /// The id of the open document, read from the form; the one-shot error test expects "" when
        /// nothing is open.
        /// </summary>
        static string DocId(ClientHarness h)
        {
            return h.Get<string>("m_docid");
        }

        /// <summary>
        /// Wraps the tag grid so tests can search all of its cell texts with a single Contains.
        /// </summary>
        static UltraGridText TagGrid(ClientHarness h)
        {
            return new UltraGridText(h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridTags"));
        }

        /// <summary>The tag grid's cell texts, one string.</summary>
        sealed class UltraGridText
        {
            /// <summary>
            /// Every cell of every row joined with "|". For example, a row with the cells
            /// "InvoiceNo" and "INV-0001" contributes "InvoiceNo|INV-0001". A null cell value
            /// becomes an empty string through Convert.ToString.
            /// </summary>
            public readonly string Text;
            public UltraGridText(Infragistics.Win.UltraWinGrid.UltraGrid grid)
            {
                Text = string.Join("|", grid.Rows.Cast<Infragistics.Win.UltraWinGrid.UltraGridRow>()
                    .SelectMany(r => r.Cells.Cast<Infragistics.Win.UltraWinGrid.UltraGridCell>()).Select(c => Convert.ToString(c.Value)));
            }
        }

        /// <summary>
        /// The Goto menu entry whose text matches exactly, or null when the menu does not offer it;
        /// the allowed-states test relies on that null.
        /// </summary>
        static ToolStripItem GotoItem(ClientHarness h, string text)
        {
            return h.Get<ToolStripMenuItem>("gotoToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == text);
        }

        /// <summary>
        /// Searches the whole control tree of the form; Single throws when the name matches no
        /// control or more than one, so a renamed or duplicated control fails loudly.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Answers frmSelectNextOption: picks the profile shown as this and confirms.</summary>
        static Action<Form> PickProfile(string displayname)
        {
            // Builds an answer for the profile prompt rather than acting at once, so it can be
            // queued and run when the dialog appears.
            return f =>
            {
                ComboBox combo = Find<ComboBox>(f, "cboProfile");
                // FindStringExact returns -1 for a name not in the list, which leaves no profile
                // selected before OK is pressed.
                combo.SelectedIndex = combo.FindStringExact(displayname);
                Find<Button>(f, "btnOK").PerformClick();
            };
        }

        [Fact]
        public void GotoNextDocument_OpensTheProfilesFirstAvailableDocument()
        {
            using (ClientHarness h = new ClientHarness())
            {
                // The dialog log is passed as the failure message so an unexpected prompt is
                // visible in the test output.
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);

                // 1001 is the first document of the profile, so opening a session lands on it with
                // no prompt.
                Assert.Equal("1001", DocId(h));
                Assert.Empty(h.Dialogs);
                Assert.Contains("INV-0001", TagGrid(h).Text);
                // The viewer shows the page file stored under the document's own id folder, and a
                // width above zero shows the image actually loaded.
                Assert.EndsWith(Path.Combine("1001", "page1.png"), h.Get<uctlImageViewer>("uctlImageDisplay").FileName);
                Assert.True(h.Get<uctlImageViewer>("uctlImageDisplay").ImageWidth > 0);
                Assert.Contains("1001", h.Form.Text);
                Assert.True(h.Get<ToolStripMenuItem>("gotoToolStripMenuItem").Enabled);
                // Opening the session also stores the chosen profile for the next start.
                Assert.Equal("INVOICES", QuaneRo.RegEdit.GetSetting(Settings, "profile", ""));
            }
        }

        [Fact]
        public void SelectProfile_UnknownProfileAsksForAnotherAndOpensItsDocument()
        {
            // The -r argument names a profile that the server does not know.
            using (ClientHarness h = new ClientHarness("-u" + ClientHarness.User, "-p" + ClientHarness.Password, "-rNOSUCH"))
            {
                h.ConnectBehindLicence();
                // OnFormShown: SelectProfileProcess fails, so the operator is asked for another profile.
                Assert.False((bool)h.Call("SelectProfileProcess"));
                // The failure is reported to the user before any other profile is offered.
                Assert.True(h.Saw("Profile NOSUCH does not exist"), h.DialogLog);
                // Queued before the prompting call, because that call shows the profile dialog
                // modally and would otherwise wait for it.
                h.Answer(PickProfile("Purchase orders"));
                Assert.True((bool)h.Call("SelectNextDocumentWithPrompt", "Please select another profile"));

                // The last dialog confirms the profile prompt, and not some other form, answered
                // the call.
                Assert.Equal(typeof(frmSelectNextOption), h.Dialogs.Last().Type);
                Assert.Equal("1005", DocId(h));
                Assert.Equal("ORDERS", h.Get<string>("m_profilename"));
                // The tag grid was refilled for the orders document, not left showing invoice
                // data.
                Assert.Contains("PO10005", TagGrid(h).Text);
                Assert.Equal("ORDERS", QuaneRo.RegEdit.GetSetting(Settings, "profile", ""));
            }
        }

        [Fact]
        public void GotoMenu_OpensTheNextDocumentOfTheChosenState()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Assert.Equal("1001", DocId(h));

                // Going to a state skips 1004, which is rejected although in state 10, and lands
                // on 1007.
                GotoItem(h, "Invoices queried").PerformClick();

                // The chosen state is kept as a string on the form, which later moves through the
                // queue read in that state.
                Assert.Equal("1007", DocId(h));
                Assert.Equal("10", h.Get<string>("m_specifieddbcstate"));
                Assert.Contains("INV-0007", TagGrid(h).Text);
                // The menu marks which state is being worked.
                Assert.True(((ToolStripMenuItem)GotoItem(h, "Invoices queried")).Checked);
                Assert.Empty(h.Dialogs);
            }
        }

        [Fact]
        public void Skip_MovesOnToTheNextDocumentAndReleasesTheLastOne()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Assert.Equal("1001", DocId(h));

                // Skip leaves 1001 for the next document in the queue.
                h.Call("cmdSkip_Click", null, EventArgs.Empty);
                Assert.Equal("1002", DocId(h));
                Assert.Contains("INV-0002", TagGrid(h).Text);

                // Next Document passes 1003 (on hold), 1004 (rejected) and the ORDERS documents,
                // reaching 1007.
                h.Call("tbbtnNextDocument_Click", null, EventArgs.Empty);
                Assert.Equal("1007", DocId(h));
                // The queue has no more; skipping starts again at the first document, which the skips released.
                h.Call("cmdSkip_Click", null, EventArgs.Empty);
                Assert.Equal("1001", DocId(h));
                Assert.Empty(h.Dialogs);
            }
        }

        [Fact]
        public void OneShot_OpensTheGivenDocumentAndClosesTheFormAfterIt()
        {
            // The -d argument opens one document by id instead of working the queue.
            using (ClientHarness h = new ClientHarness("-u" + ClientHarness.User, "-p" + ClientHarness.Password, "-d1001"))
            {
                // The one-shot flag is set from the arguments alone, before any session exists.
                Assert.True(h.Get<bool>("m_oneshotmode"));
                // No profile is passed; the check below shows it is taken from the document.
                Assert.True(h.OpenLicensedSession(), h.DialogLog);
                Assert.Equal("1001", DocId(h));
                Assert.Equal("INVOICES", h.Get<string>("m_profilename"));
                Assert.False(h.Get<ToolStripMenuItem>("gotoToolStripMenuItem").Enabled);
                // Skip must not be usable in one-shot mode; either disabled or hidden passes.
                Assert.False(h.Get<Button>("cmdSkip").Enabled && h.Get<Button>("cmdSkip").Visible);

                // A finishing action ends the one-shot run: the document is closed and so is the form.
                h.Call("tbbtnAccept_Click", null, EventArgs.Empty);
                // Lets the window messages queued by the accept run, since closing the form
                // happens through them.
                h.Pump(50);

                // Either outcome counts as closed, because a form that was closed may be disposed
                // or only hidden.
                Assert.True(h.Form.IsDisposed || !h.Form.Visible, h.DialogLog);
                Assert.Null(h.Get<object>("m_remotedocument"));
            }
        }

        [Fact]
        public void OneShot_UnknownDocumentIdShowsTheErrorAndClearsTheDisplay()
        {
            // 9999 is not in the server's queue, so the session open itself reports failure.
            using (ClientHarness h = new ClientHarness("-u" + ClientHarness.User, "-p" + ClientHarness.Password, "-d9999"))
            {
                Assert.False(h.OpenLicensedSession(), h.DialogLog);

                Assert.True(h.Saw("Document 9999 is not in the queue"), h.DialogLog);
                // The display is cleared to an empty id, and no remote document handle is kept.
                Assert.Equal("", DocId(h));
                Assert.Null(h.Get<object>("m_remotedocument"));
            }
        }

        [Fact]
        public void DbcStatesAllowed_OnlyDocumentsInAllowedStatesAreOpened()
        {
            using (ClientHarness h = new ClientHarness())
            {
                // The user's DbLogin field allows state 10 only.
                File.WriteAllLines(h.UsersFile, File.ReadAllLines(h.UsersFile)
                    .Select(l => l == "appfield|alice|PROD|DbCapture|DbcStatesAllowed|1,10" ? "appfield|alice|PROD|DbCapture|DbcStatesAllowed|10" : l));
                // The users file is rewritten before the session opens, so the login reads the
                // narrowed state list.
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                // The allowed states reach the form as the comma-separated text from the users
                // file.
                Assert.Equal("10", h.Get<string>("m_csvstatesallowed"));

                // 1001 and 1002 (state 1) are passed over for 1007 (state 10), and the Goto menu offers state 10 only.
                Assert.Equal("1007", DocId(h));
                Assert.NotNull(GotoItem(h, "Invoices queried"));
                Assert.Null(GotoItem(h, "Invoices to be checked"));

                // Opening a state 1 document by its id is refused.
                h.Call("CloseDocument");
                // The document is closed first so the refusal is about 1001's state and not an
                // open document.
                Assert.False((bool)h.Call("OpenDocument", "1001"));
                Assert.True(h.Saw("Document 1001 is in state 1, which is not allowed"), h.DialogLog);
                Assert.Null(h.Get<object>("m_remotedocument"));
            }
        }

        [Fact]
        public void EmptyQueue_AsksForAnotherProfileAndClosesWhenCancelled()
        {
            using (ClientHarness h = new ClientHarness())
            {
                // State 5 matches no document in either profile, so the queue is empty from the
                // start.
                File.WriteAllLines(h.UsersFile, File.ReadAllLines(h.UsersFile)
                    .Select(l => l == "appfield|alice|PROD|DbCapture|DbcStatesAllowed|1,10" ? "appfield|alice|PROD|DbCapture|DbcStatesAllowed|5" : l));

                // Opening reports failure because no document could be taken.
                Assert.False(h.OpenLicensedSession("ORDERS"), h.DialogLog);

                // Exactly one dialog, the profile prompt; with no profile picked, the form ends up
                // closed or hidden.
                Assert.Single(h.Dialogs);
                Assert.Equal(typeof(frmSelectNextOption), h.Dialogs[0].Type);
                Assert.Null(h.Get<object>("m_remotedocument"));
                Assert.True(h.Form.IsDisposed || !h.Form.Visible);
            }
        }

        [Fact]
        public void PageNavigation_AttachmentsZoomAndFit()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                uctlImageViewer viewer = h.Get<uctlImageViewer>("uctlImageDisplay");

                // 1001's second page is an attachment: Next and Last stay on page 1 until attachments are shown.
                h.Call("tbbtnNext_Click", null, EventArgs.Empty);
                // Both Next and Last stop at the last front page while attachments are hidden; the
                // page index is 1-based.
                h.Call("tbbtnLast_Click", null, EventArgs.Empty);
                Assert.Equal(1, h.Get<int>("m_pageidx"));

                h.Call("tbbtnAttachments_Click", null, EventArgs.Empty);
                // Showing attachments moves straight to the first attachment, page 2, and the
                // title counts it separately from the front pages.
                Assert.Equal(2, h.Get<int>("m_pageidx"));
                Assert.EndsWith("page2.png", viewer.FileName);
                Assert.Contains("Attachment 1 of 1", h.Form.Text);

                h.Call("tbbtnPrevious_Click", null, EventArgs.Empty);
                Assert.EndsWith("page1.png", viewer.FileName);
                h.Call("tbbtnLast_Click", null, EventArgs.Empty);
                Assert.Equal(2, h.Get<int>("m_pageidx"));
                h.Call("tbbtnFirst_Click", null, EventArgs.Empty);
                Assert.Equal(1, h.Get<int>("m_pageidx"));
                // The title again counts only front pages: 1 of 1.
                Assert.Contains("Page 1 of 1", h.Form.Text);

                // Zoom is compared through the viewer's private field. Zoom In multiplies it by
                // 1.25 and Zoom Out divides it back, so starting at 0.8 gives 1.0 and then 0.8.
                // Values are compared to three decimals.
                float zoom = Zoom(viewer);
                h.Call("tbbtnZoomIn_Click", null, EventArgs.Empty);
                Assert.Equal(zoom * 1.25f, Zoom(viewer), 3);
                h.Call("tbbtnZoomOut_Click", null, EventArgs.Empty);
                Assert.Equal(zoom, Zoom(viewer), 3);
                h.Call("tbbtnZoom100_Click", null, EventArgs.Empty);
                // Zoom 100 sets an absolute zoom of 1 whatever the earlier value was.
                Assert.Equal(1f, Zoom(viewer), 3);

                h.Call("tbbtnFitPage_Click", null, EventArgs.Empty);
                Assert.True(viewer.FitPage);
                // The fit modes are saved as their names; switching to Fit Width overwrites the
                // same setting.
                Assert.Equal("FitPage", QuaneRo.RegEdit.GetSetting(Settings, "ImageDisplayMode", ""));
                h.Call("tbbtnFitWidth_Click", null, EventArgs.Empty);
                Assert.Equal("FitWidth", QuaneRo.RegEdit.GetSetting(Settings, "ImageDisplayMode", ""));
            }
        }

        /// <summary>
        /// Reads the viewer's private zoom field by reflection; if the field is renamed GetField
        /// returns null and this throws.
        /// </summary>
        static float Zoom(uctlImageViewer viewer)
        {
            return (float)typeof(uctlImageViewer).GetField("m_zoom", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(viewer);
        }

        [Fact]
        public void Rotate_TurnsThePageInTheViewerAndOnTheServer()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                uctlImageViewer viewer = h.Get<uctlImageViewer>("uctlImageDisplay");

                // Right, right, left nets one quarter turn to the right.
                h.Call("tbbtnRotateRight_Click", null, EventArgs.Empty);
                h.Call("tbbtnRotateRight_Click", null, EventArgs.Empty);
                h.Call("tbbtnRotateLeft_Click", null, EventArgs.Empty);
                // Only one dialog is shown, although the page was turned three times.
                Assert.Equal(uctlImageViewer.RotationEnums.ndegrees090, viewer.Rotation);
                // With OCR on, the reprocess warning is shown once.
                Assert.Single(h.Dialogs);
                Assert.Equal("Rotate", h.Dialogs[0].Caption);

                // The server kept the turn: 1001 opened again comes with its page turned.
                h.Call("CloseDocument");
                Assert.True((bool)h.Call("OpenDocument", "1001"), h.DialogLog);
                // After a reopen the page list comes from the server; FrontRotation 1 matches the
                // single quarter turn to the right the viewer shows.
                Assert.Equal(1, h.Get<V1DocumentList.DListBase>("m_pages").Pages[0].FrontRotation);
                Assert.Equal(uctlImageViewer.RotationEnums.ndegrees090, viewer.Rotation);
            }
        }

        [Fact]
        public void LineLevelButton_HidesAndShowsTheLineGrid()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Control linegrid = h.Get<Control>("ultraGridLineData");
                Assert.True(h.Get<bool>("m_linelevelvisible"));
                Assert.True(linegrid.Visible);

                // Each click toggles the line level both on the form and on the server document,
                // read back below.
                h.Call("tbbtnLineLevel_Click", null, EventArgs.Empty);
                Assert.False(h.Get<bool>("m_linelevelvisible"));
                Assert.False(linegrid.Visible);
                // 0 on the server while the line grid is hidden, 1 once it is shown again.
                Assert.Equal(0, LineLevelOnServer(h));

                h.Call("tbbtnLineLevel_Click", null, EventArgs.Empty);
                Assert.True(h.Get<bool>("m_linelevelvisible"));
                Assert.True(linegrid.Visible);
                Assert.Equal(1, LineLevelOnServer(h));
                Assert.Empty(h.Dialogs);
            }
        }

        static int LineLevelOnServer(ClientHarness h)
        {
            // Reads the document's properties fresh from the server through the open remote
            // document; err carries the message when GetData fails.
            DocumentProperties props = new DocumentProperties();
            string err = "";
            Assert.True(props.GetData(h.Get<object>("m_remotedocument"), ref err), err);
            return props.LineLevel;
        }

        [Fact]
        public void ViewPreferences_AreSavedAndReadBack()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Infragistics.Win.UltraWinGrid.UltraGrid linegrid = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridLineData");

                // Each of these menus flips a view option and saves it as "1" or "0".
                h.Call("mnuDisplayRowIndexes_Click", null, EventArgs.Empty);
                h.Call("mnuShowLineFilterBar_Click", null, EventArgs.Empty);
                h.Call("mnuShowDocumentActionToolbar_Click", null, EventArgs.Empty);
                Assert.Equal("1", QuaneRo.RegEdit.GetSetting(Settings, "displayrowindexes", ""));
                Assert.Equal("1", QuaneRo.RegEdit.GetSetting(Settings, "showlinefilterbar", ""));
                Assert.Equal("1", QuaneRo.RegEdit.GetSetting(Settings, "showactiontoolbar", ""));
                Assert.Equal(Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex, linegrid.DisplayLayout.Override.RowSelectorNumberStyle);
                Assert.Equal(Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow, linegrid.DisplayLayout.Override.FilterUIType);

                // The next document (and the next start) reads them back.
                h.Get<ToolStripMenuItem>("mnuDisplayRowIndexes").Checked = false;
                // The checks are cleared directly, without their handlers, so the saved settings
                // stay "1" and the form's state differs from them.
                h.Get<ToolStripMenuItem>("mnuShowLineFilterBar").Checked = false;
                h.Get<ToolStripMenuItem>("mnuShowDocumentActionToolbar").Checked = false;
                h.Call("cmdSkip_Click", null, EventArgs.Empty);
                // After skipping to the next document, these calls and the document change must
                // set the menus back from the saved settings.
                h.Call("DisplayRowIndexMenu");
                h.Call("DisplayLineFilterBar");
                Assert.True(h.Get<ToolStripMenuItem>("mnuDisplayRowIndexes").Checked);
                Assert.True(h.Get<ToolStripMenuItem>("mnuShowLineFilterBar").Checked);
                Assert.True(h.Get<ToolStripMenuItem>("mnuShowDocumentActionToolbar").Checked);
                Assert.True(h.Get<ToolStrip>("tlbDocumentAction").Visible);

                // A second click turns row indexes off again, saving "0" and removing the row
                // numbers from the line grid.
                h.Call("mnuDisplayRowIndexes_Click", null, EventArgs.Empty);
                Assert.Equal("0", QuaneRo.RegEdit.GetSetting(Settings, "displayrowindexes", ""));
                Assert.Equal(Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.None, linegrid.DisplayLayout.Override.RowSelectorNumberStyle);
            }
        }

        [Fact]
        public void ServerConnection_ReconnectsToTheGivenServerAndMeetsItsLicenceCheck()
        {
            // A second server on its own port gives the connection dialog something else to switch
            // to; both are disposed at the end of the test.
            using (ClientHarness h = new ClientHarness())
            using (CaptureServer other = new CaptureServer())
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);

                // OK on the read-only details changes nothing.
                h.Answer(DialogResult.OK);
                // With OK queued, the connection details dialog closes unchanged, and the open
                // document stays as it was.
                h.Call("mnuServerConnection_Click", null, EventArgs.Empty);
                Assert.Equal(typeof(frmInput), h.Dialogs.Last().Type);
                Assert.Contains(h.Server.Port.ToString(), h.Dialogs.Last().Text);
                Assert.Equal("1001", DocId(h));
                Assert.NotNull(h.Get<object>("m_remotedocument"));

                // This answer presses Change to make the fields editable, enters the second
                // server's address, and confirms.
                h.Answer(new Action<Form>(f =>
                {
                    Find<Button>(f, "btnChange").PerformClick();
                    Find<TextBox>(f, "txtValue1").Text = "localhost";
                    Find<TextBox>(f, "txtValue2").Text = other.Port.ToString();
                    Find<Button>(f, "btnOK").PerformClick();
                }));
                h.Call("mnuServerConnection_Click", null, EventArgs.Empty);

                // Connected to the other server and saved; its licence check refuses, so no document opens.
                Assert.Equal(other.Port, h.Get<int>("m_port"));
                // The new port is saved and used for the connection; the second server's licence
                // check then refuses with a License dialog, and no document is opened.
                Assert.Equal(other.Port.ToString(), QuaneRo.RegEdit.GetSetting(Settings, "serverport", ""));
                Assert.Equal("License", h.Dialogs.Last().Caption);
                Assert.Null(h.Get<object>("m_remotedocument"));
            }
        }
    }
}
