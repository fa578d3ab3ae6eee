/*
 * Exercises the drawing side of the capture client: identification and tag zones drawn on the page
 * viewer, anchors to tags or to pseudo anchors, running and deleting extraction, and data formats
 * and patterns. Each test checks that its change survives closing and reopening the document, so
 * the values come from the server. The helpers act at the control level: Draw and DoubleClick call
 * Control's protected mouse handlers on the viewer's canvas through reflection. TagMenu and
 * LineMenu build the grid context menus as a right click does, before a menu item is clicked.
 * Every test starts from Open, in region-select mode. Draw reports rectangles in pixels of the
 * unturned image, which the rotation test maps to turned-page coordinates.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DbCapClient;
using DbImageViewer;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// Zones, secondary identification, tag anchors, extraction and
    /// patterns, from behind the licence check on the real Form1 against the capture server
    /// stand-in (document 1001 of INVOICES; its page image is 850 x 1100).
    /// </summary>
    [Collection("Sequential")]
    public class ZoneAnchorTests
    {
        #region helpers

        /// <summary>A licensed session with OCR, line level and template rights, in Identify Fields mode.</summary>
        static ClientHarness Open()
        {
            // The harness is handed to the caller's using block only after setup succeeds.
            ClientHarness h = new ClientHarness();
            // If the session or the mode switch fails, the harness is disposed here before the
            // failure is rethrown, since the caller never receives it.
            try
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Click(h, "tbbtnSelectMode");
                Assert.Equal(uctlImageViewer.BandingEnums.SelectRegion, Viewer(h).BandingMode);
            }
            catch
            {
                // Disposing the harness here closes the form and session the caller would
                // otherwise never dispose.
                h.Dispose();
                throw;
            }
            return h;
        }

        static uctlImageViewer Viewer(ClientHarness h)
        {
            return h.Get<uctlImageViewer>("uctlImageDisplay");
        }

        /// <summary>
        /// The drawing surface is taken as the first child of the viewer's first Panel; mouse
        /// events and canvas sizes are measured on it.
        /// </summary>
        static Control Canvas(ClientHarness h)
        {
            return Viewer(h).Controls.OfType<Panel>().First().Controls[0];
        }

        /// <summary>
        /// Raises a mouse event as if it came from Windows, by calling Control's protected
        /// OnMouse... method named in handler on the canvas.
        /// </summary>
        static void Mouse(ClientHarness h, string handler, int clicks, Point p)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Canvas(h), new object[] { new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0) });
        }

        /// <summary>
        /// Drags over the canvas as the user draws a region and returns the rectangle the viewer
        /// reported with AnnotationCreated (pixels of the unturned image).
        /// </summary>
        static Rectangle Draw(ClientHarness h, Rectangle canvas)
        {
            // Stays empty unless the viewer raises AnnotationCreated during the drag.
            Rectangle drawn = Rectangle.Empty;
            AnnotationCreated seen = (a, idx) => drawn = new Rectangle(a.Left, a.Top, a.Width, a.Height);
            // The handler is removed in the finally block so later draws in the same test do not
            // overwrite an earlier result.
            Viewer(h).AnnotationCreated += seen;
            try
            {
                // A press at the top-left corner, a move and a release at the bottom-right corner
                // make one drag over the canvas rectangle.
                Mouse(h, "OnMouseDown", 1, canvas.Location);
                Mouse(h, "OnMouseMove", 0, new Point(canvas.Right, canvas.Bottom));
                Mouse(h, "OnMouseUp", 1, new Point(canvas.Right, canvas.Bottom));
            }
            finally
            {
                Viewer(h).AnnotationCreated -= seen;
            }
            // An empty result means the viewer made no annotation, for example when it was not in
            // select mode.
            Assert.False(drawn.IsEmpty, "the drag made no region; dialogs: " + h.DialogLog);
            return drawn;
        }

        /// <summary>Double-clicks the middle of a shown (unturned page) annotation rectangle.</summary>
        static void DoubleClick(ClientHarness h, Rectangle image)
        {
            // Image pixels are converted to canvas pixels by the ratio of canvas width to image
            // width. With a canvas 425 wide and the 850-pixel image, zoom is 0.5. The rectangle
            // (400, 77, 133, 20) then has its middle at (466, 87) and is clicked at (233, 43).
            float zoom = (float)Canvas(h).Width / Viewer(h).ImageWidth;
            Point p = new Point((int)((image.Left + image.Width / 2) * zoom), (int)((image.Top + image.Height / 2) * zoom));
            Mouse(h, "OnMouseDoubleClick", 2, p);
        }

        /// <summary>The shown annotation's rectangle; fails naming what is shown when there is none.</summary>
        static Rectangle Shown(ClientHarness h, string tag, string name)
        {
            // Annotations are matched on both tag and name, because one name can appear under
            // several tags, such as a zone and a candidate.
            Annotation a = Viewer(h).Annotations.FirstOrDefault(x => x.Tag == tag && x.Name == name);
            // The failure message lists every annotation shown and the dialog log, to tell a wrong
            // name from a missing draw.
            Assert.True(a != null, "no " + tag + " " + name + " among: " + string.Join(" ; ", Viewer(h).Annotations.Select(x => x.Tag + " " + x.Name)) + "; dialogs: " + h.DialogLog);
            return new Rectangle(a.Left, a.Top, a.Width, a.Height);
        }

        static int Row(ClientHarness h, string tag)
        {
            // Grid row of a tag, found through the form's tag keys.
            return h.Get<TagKeys>("m_tagkeys").FindTagKey(tag).RowIndex;
        }

        static void SelectRow(ClientHarness h, int row)
        {
            // Selects the row the same way as a click on its cell.
            h.Call("SelectTagCell", row, false, false);
        }

        static TagData Tag(ClientHarness h, string tag)
        {
            string err = "";
            // Tag data is fetched by the tag's index, not its grid row.
            TagData data = (TagData)h.Call("GetTagData", h.Get<TagKeys>("m_tagkeys").FindTagKey(tag).TagIndex, err);
            // A missing result fails the test with err as the message.
            Assert.True(data != null, err);
            return data;
        }

        /// <summary>
        /// The tag's extraction zone; Rectangle.Empty when no extraction is stored.
        /// </summary>
        static Rectangle Zone(TagData t)
        {
            return new Rectangle(t.ExtractionData.Left, t.ExtractionData.Top, t.ExtractionData.Width, t.ExtractionData.Height);
        }

        /// <summary>
        /// Where the tag's value sits on the page, kept apart from its extraction zone.
        /// </summary>
        static Rectangle Value(TagData t)
        {
            return new Rectangle(t.Left, t.Top, t.Width, t.Height);
        }

        /// <summary>Closes the document and opens it, or the one named, again, so everything shown comes from the server.</summary>
        static void Reopen(ClientHarness h, string docid = null)
        {
            // Without a docid the current document is reopened.
            docid = docid ?? h.Get<string>("m_docid");
            h.Call("CloseDocument");
            Assert.True((bool)h.Call("OpenDocument", docid), h.DialogLog);
            // The reopened document must be the requested one, or later reads would check another
            // document.
            Assert.Equal(docid, h.Get<string>("m_docid"));
        }

        /// <summary>Opens the tag context menu as a right click on the tag's value cell does.</summary>
        static ContextMenuStrip TagMenu(ClientHarness h, string tag)
        {
            UltraGrid grid = h.Get<UltraGrid>("ultraGridTags");
            SelectRow(h, Row(h, tag));
            // Column 2 is the value cell; the popup is raised at offset (5, 5) within it.
            h.Call("ExecuteTagPopup", grid.Rows[Row(h, tag)].Cells[2], 5, 5);
            ContextMenuStrip menu = h.Get<ContextMenuStrip>("mnuTagFromGrid");
            // The menu is closed at once: its items stay built for the current tag and can be
            // clicked, without a popup left open.
            menu.Close();
            return menu;
        }

        /// <summary>Clicks a button or menu item the user can see and use.</summary>
        static void Click(ClientHarness h, string item)
        {
            ToolStripItem it = h.Get<ToolStripItem>(item);
            // Refuses to click an item a user could not reach, so the tests cover what the menus
            // actually offer.
            Assert.True(it.Available && it.Enabled, item + " is hidden or disabled");
            it.PerformClick();
            // Lets the messages raised by the click run before the test reads the result.
            h.Pump(20);
        }

        /// <summary>Opens the line grid's context menu on a column, as a right click on its cell does.</summary>
        static void LineMenu(ClientHarness h, string column)
        {
            // The column is located by header name through the form's line header keys.
            int col = h.Get<LineHeaderKeys>("m_lineheaderkeys").FindLineHeaderKey(column).ColIndex;
            // Row 0 is selected first, so the popup has an active cell to open on.
            Assert.True((bool)h.Call("SelectLineDataCell", 0, col, false, false), h.DialogLog);
            h.Call("ExecuteLineDataPopup", h.Get<UltraGrid>("ultraGridLineData").ActiveCell, 5, 5, false);
            // As with TagMenu, the menu is closed and only its built items are used.
            h.Get<ContextMenuStrip>("mnurcUltraLineGrid").Close();
        }

        static DbCapCommon.LineHeader Header(ClientHarness h, string column)
        {
            // Line headers are read as an untyped sequence and cast, then matched by column name;
            // First throws when the column is missing.
            return ((System.Collections.IEnumerable)h.Get<object>("m_lineheaders")).Cast<DbCapCommon.LineHeader>().First(x => x.Name == column);
        }

        static ToolStripItem Item(ToolStripMenuItem menu, string tag)
        {
            // Submenu items are matched on their string Tag, such as "CREATEANCHOR" or
            // "TAG\nInvoiceNo", since their texts differ.
            return menu.DropDownItems.Cast<ToolStripItem>().First(x => (x.Tag as string) == tag);
        }

        #endregion

        [Fact]
        public void ZonesDrawnForTheIdsAndATagAndAnAppliedCandidateComeBackFromTheServer()
        {
            using (ClientHarness h = Open())
            {
                // Primary and secondary ids have their own rows, read from the form, before any
                // tag rows.
                SelectRow(h, h.Get<int>("m_primaryrowidx"));
                Rectangle primary = Draw(h, new Rectangle(20, 30, 100, 40));
                SelectRow(h, h.Get<int>("m_secondaryrowidx"));
                Rectangle secondary = Draw(h, new Rectangle(20, 90, 120, 30));
                // InvoiceNo is anchored (lblInvoice), so its drawn zone is its extraction zone.
                SelectRow(h, Row(h, "InvoiceNo"));
                Rectangle invoiceno = Draw(h, new Rectangle(300, 40, 150, 30));
                // An empty log means no dialog interrupted any of the three drawings.
                Assert.Equal("", h.DialogLog);

                // Reopening makes the checks below compare with what the server stored.
                Reopen(h);
                string err = "";
                PrimaryData p = (PrimaryData)h.Call("GetPrimaryData", err);
                Assert.Equal(primary, new Rectangle(p.Left, p.Top, p.Width, p.Height));
                SecondaryData s = (SecondaryData)h.Call("GetSecondaryData", err);
                Assert.Equal(secondary, new Rectangle(s.Left, s.Top, s.Width, s.Height));
                Assert.Equal(invoiceno, Zone(Tag(h, "InvoiceNo")));

                // Display Zones shows the stored zone where it was drawn.
                if (!h.Get<ToolStripButton>("tbbtnDisplayZones").Checked)
                {
                    // The button toggles, so it is clicked only when zones are not already on.
                    Click(h, "tbbtnDisplayZones");
                }
                // The zone is drawn for the selected tag, so the row is selected again.
                SelectRow(h, Row(h, "InvoiceNo"));
                Assert.Equal(invoiceno, Shown(h, "TAG_EXTRACT", "InvoiceNo"));

                // 1002 has no template, so InvoiceDate's anchor to the document id fails: a drawn
                // zone only moves where its value sits, here to blank paper. Opened again, its OCR
                // candidate is still its reading from the page, shown and applied by double-clicking it.
                Reopen(h, "1002");
                // Reopening leaves select mode, so it is switched on again before drawing.
                Click(h, "tbbtnSelectMode");
                SelectRow(h, Row(h, "InvoiceDate"));
                // The drawn rectangle is not the candidate's, showing the draw did not snap to the
                // printed value.
                Assert.NotEqual(new Rectangle(400, 77, 133, 20), Draw(h, new Rectangle(400, 600, 200, 40)));
                Reopen(h);
                // The drawing set no value: blank paper under the zone reads as "".
                Assert.Equal("", Tag(h, "InvoiceDate").Value);
                Click(h, "tbbtnSelectMode");
                SelectRow(h, Row(h, "InvoiceDate"));
                // The first OCR candidate carries the tag name, a line break and its index 0.
                Rectangle candidate = Shown(h, "CANDIDATE", "InvoiceDate\n0");
                Assert.Equal(new Rectangle(400, 77, 133, 20), candidate);
                // A double click on the candidate applies it to the tag.
                DoubleClick(h, candidate);
                Assert.Equal("", h.DialogLog);
                Reopen(h);
                // The applied value keeps the candidate's rectangle as its position along with the
                // text read there.
                Assert.Equal(candidate, Value(Tag(h, "InvoiceDate")));
                Assert.Equal("02/12/2026", Tag(h, "InvoiceDate").Value);
            }
        }

        // Extraction reads the page text under the zone: InvoiceNo's zone drawn over the printed
        // invoice date reads the date.
        [Fact]
        public void ExecutedExtraction_ReadsThePageTextUnderTheZone()
        {
            using (ClientHarness h = Open())
            {
                // The zone is given in image pixels and converted to canvas pixels. With zoom 0.5
                // the region (405, 80, 120, 14) is drawn as (202, 40, 60, 7) on the canvas.
                float zoom = (float)Canvas(h).Width / Viewer(h).ImageWidth;
                SelectRow(h, Row(h, "InvoiceNo"));
                Draw(h, new Rectangle((int)(405 * zoom), (int)(80 * zoom), (int)(120 * zoom), (int)(14 * zoom)));
                TagMenu(h, "InvoiceNo");
                // Extraction runs on the zone just drawn and replaces the tag's value with the
                // text found there.
                Click(h, "mnuittagExecuteExtraction");
                Assert.Equal("01/12/2026", Tag(h, "InvoiceNo").Value);
                Assert.Equal("", h.DialogLog);
            }
        }

        [Fact]
        public void SecondaryIdentificationIsSwitchedOnAndOffOnTheServer()
        {
            using (ClientHarness h = Open())
            {
                // Secondary identification starts off, and its grid row shows no caption in column
                // 0.
                ToolStripMenuItem menu = h.Get<ToolStripMenuItem>("mnuSecondary");
                UltraGrid grid = h.Get<UltraGrid>("ultraGridTags");
                int row = h.Get<int>("m_secondaryrowidx");
                Assert.True(menu.Enabled);
                Assert.False(menu.Checked);
                Assert.Equal("", "" + grid.Rows[row].Cells[0].Value);

                // Each click toggles the setting; the reopen shows it was stored on the server,
                // not only in the menu.
                Click(h, "mnuSecondary");
                Reopen(h);
                Assert.True(menu.Checked, h.DialogLog);
                // The toolbar button follows the menu after reopening.
                Assert.True(h.Get<ToolStripButton>("tbbtnSecondaryId").Checked);
                Assert.Equal("Secondary Identification", "" + grid.Rows[row].Cells[0].Value);

                Click(h, "mnuSecondary");
                Reopen(h);
                Assert.False(menu.Checked);
                Assert.Equal("", "" + grid.Rows[row].Cells[0].Value);
                Assert.Equal("", h.DialogLog);
            }
        }

        [Fact]
        public void APseudoAnchorIsCreatedFromCaptionAndRegionThenAttachedSelectedShownAndDeleted()
        {
            using (ClientHarness h = Open())
            {
                // Anchors must be displayed for the anchor submenu to offer what these steps use.
                Click(h, "mnuDisplayAnchors");
                // Item 2 of the tag menu is the anchor submenu; the test relies on that position.
                ToolStripMenuItem attach = (ToolStripMenuItem)TagMenu(h, "Supplier").Items[2];
                Item(attach, "CREATEANCHOR").PerformClick();
                // The first drawing is the caption area, whose text is given in the pseudo text
                // box.
                Rectangle caption = Draw(h, new Rectangle(100, 300, 80, 20));
                h.Get<ToolStripTextBox>("tbtxtPseudoData").Text = "Total";
                // The pseudo operation button moves from the caption step to the bounding region
                // step.
                Click(h, "tbbtnPseudoOperation");
                // The region is drawn around the caption; it is shown as the pseudo anchor's
                // bounding annotation.
                Rectangle region = Draw(h, new Rectangle(90, 290, 300, 60));
                Assert.Equal(region, Shown(h, "PSEUDO_BOUNDING", "Pseudo1Bounding"));
                Click(h, "tbbtnPseudoOK");

                // The anchor is found where its caption stands on the page (the printed "Total").
                Reopen(h);
                // The stored anchor is the pseudo anchor just made, with the caption text as its
                // value.
                Anchor anchor = Tag(h, "Supplier").Anchor;
                Assert.Equal("Total", anchor.Value);
                // The anchor's position is where "Total" was found on the page, not the drawn
                // caption rectangle.
                Assert.Equal(new Rectangle(33, 827, 100, 16), new Rectangle(anchor.Left, anchor.Top, anchor.Width, anchor.Height));
                SelectRow(h, Row(h, "Supplier"));
                Assert.Equal(new Rectangle(33, 827, 100, 16), Shown(h, "ANCHOR_REF", anchor.Name));

                // Select Anchor opens the pseudo anchor for editing: its caption, then its region.
                TagMenu(h, "Supplier");
                // Select Anchor shows the caption step first; the pseudo operation button then
                // moves on to the region.
                Click(h, "mnurctagSelectAnchor");
                Assert.Equal("Total", h.Get<ToolStripTextBox>("tbtxtPseudoData").Text);
                Assert.Equal(caption, Shown(h, "PSEUDO_CAPTION_EXTRACT", "Pseudo1Extract"));
                Click(h, "tbbtnPseudoOperation");
                Assert.Equal(region, Shown(h, "PSEUDO_BOUNDING", "Pseudo1Bounding"));
                // Cancel is called directly to leave editing without changing the anchor.
                h.Call("mnurcPseudoCancel_Click", null, EventArgs.Empty);

                // Attach Currency to the new anchor from the tag's anchor list.
                attach = (ToolStripMenuItem)TagMenu(h, "Currency").Items[2];
                // Pseudo anchors are listed in the submenu under "PSEUDO", a line break and the
                // anchor's name.
                Item(attach, "PSEUDO\n" + anchor.Name).PerformClick();
                Assert.Equal(anchor.Name, Tag(h, "Currency").Anchor.Name);

                // Deleting Supplier's anchor leaves Currency still attached, as checked after the
                // reopen.
                TagMenu(h, "Supplier");
                Click(h, "mnurctagDeleteAnchor");
                Reopen(h);
                Assert.Equal("", Tag(h, "Supplier").Anchor.Name);
                Assert.Equal(anchor.Name, Tag(h, "Currency").Anchor.Name);
                Assert.Equal("", h.DialogLog);
            }
        }

        [Fact]
        public void ExtractionIsExecutedDeletedAndSetToManualTemplate()
        {
            using (ClientHarness h = Open())
            {
                // Document 1001 starts with this extraction zone for InvoiceNo.
                Rectangle zone = new Rectangle(400, 50, 133, 20);
                Assert.Equal(zone, Zone(Tag(h, "InvoiceNo")));

                TagMenu(h, "InvoiceNo");
                // Manual template starts checked, and the click below clears it.
                Assert.True(h.Get<ToolStripMenuItem>("mnurcManualTpl").Checked);
                Click(h, "mnurcManualTpl");
                // With manual template cleared, AutoTemplate reads 1.
                Assert.Equal(1, Tag(h, "InvoiceNo").ExtractionData.AutoTemplate);

                TagMenu(h, "InvoiceNo");
                // Executing one tag and extracting all tags must both finish without a dialog.
                Click(h, "mnuittagExecuteExtraction");
                Click(h, "mnuExtractTags");
                Assert.Equal("", h.DialogLog);

                TagMenu(h, "InvoiceNo");
                // Deleting the extraction removes both the zone and the anchor, as the reopen
                // shows.
                Click(h, "mnuittagDeleteExtraction");
                Reopen(h);
                TagData t = Tag(h, "InvoiceNo");
                Assert.Equal(Rectangle.Empty, Zone(t));
                Assert.Equal("", t.Anchor.Name);
                Assert.Equal("", h.DialogLog);
            }
        }

        [Fact]
        public void DataFormatAndPatternOfATagAndALineColumnReachTheServer()
        {
            using (ClientHarness h = Open())
            {
                // Date format of a date tag: the Data Format submenu built for it.
                ContextMenuStrip menu = TagMenu(h, "InvoiceDate");
                // Item 10 of the tag menu is the Data Format submenu, built for the tag's type;
                // the test relies on that position.
                ToolStripMenuItem formats = (ToolStripMenuItem)menu.Items[10];
                // Format items carry their code in Tag; the tag is read through "" + so a
                // non-string tag still compares.
                formats.DropDownItems.Cast<ToolStripItem>().First(x => "101".Equals("" + x.Tag)).PerformClick();
                Assert.Equal(101, Tag(h, "InvoiceDate").DataType);

                // Pattern of a tag: frmPatternConfig, OK with a new pattern.
                TagMenu(h, "Supplier");
                // Queued before the click, since the click shows the pattern dialog modally.
                h.Answer((Action<Form>)(f => SetPattern(f, "^[A-Z].*$")));
                Click(h, "mnurctagPatternFormatting");

                // Data type of a numeric line column, and pattern of a text one.
                LineMenu(h, "Quantity");
                // A line column takes its format code from the same kind of tagged submenu.
                h.Get<ToolStripMenuItem>("mnurcLineHeaderDataFormat").DropDownItems.Cast<ToolStripItem>().First(x => "200".Equals("" + x.Tag)).PerformClick();
                LineMenu(h, "Description");
                h.Answer((Action<Form>)(f => SetPattern(f, "^[A-Za-z ]+$")));
                Click(h, "mnurcLinePatternFormatting");

                Reopen(h);
                Assert.Equal(101, Tag(h, "InvoiceDate").DataType);
                Assert.Equal("^[A-Z].*$", Tag(h, "Supplier").Pattern);
                Assert.Equal(200, Header(h, "Quantity").DataType);
                Assert.Equal("^[A-Za-z ]+$", Header(h, "Description").Pattern);
                // The only dialogs are the two pattern dialogs; anything else fails the test.
                Assert.True(h.Dialogs.All(d => d.Type == typeof(frmPatternConfig)), h.DialogLog);
            }
        }

        [Fact]
        public void Pattern_AnInvalidPatternIsRefusedAndTheDialogShownAgainWithTheReason()
        {
            using (ClientHarness h = Open())
            {
                // Records the error the dialog shows when it is opened again.
                string shownagain = null;
                TagMenu(h, "Supplier");
                // Two answers are queued in order: the first enters a broken pattern, the second
                // handles the dialog when it is shown again.
                h.Answer((Action<Form>)(f => SetPattern(f, "^[A-Z")),
                    (Action<Form>)(f => { shownagain = Error(f); f.DialogResult = DialogResult.Cancel; }));
                Click(h, "mnurctagPatternFormatting");
                // The reason for refusing is shown on the reopened dialog.
                Assert.Equal("Invalid pattern specification", shownagain);

                shownagain = null;
                LineMenu(h, "Description");
                // Here the second answer enters a valid pattern, so this pattern is saved.
                h.Answer((Action<Form>)(f => SetPattern(f, "(A|B")),
                    (Action<Form>)(f => { shownagain = Error(f); SetPattern(f, "^(A|B)$"); }));
                Click(h, "mnurcLinePatternFormatting");
                Assert.Equal("Invalid pattern specification", shownagain);

                Reopen(h);
                // The tag whose dialog was cancelled keeps an empty pattern.
                Assert.Equal("", Tag(h, "Supplier").Pattern);
                Assert.Equal("^(A|B)$", Header(h, "Description").Pattern);
                // Two dialogs per pattern edit, one refused and one shown again, give four.
                Assert.Equal(4, h.Dialogs.Count);
            }
        }

        [Fact]
        public void DrawnZone_ForATagIsItsTemplateZoneOnlyOnceItIsAnchored()
        {
            using (ClientHarness h = Open())
            {
                // Unanchored (1002 has no template to anchor to): the zone only says where the
                // value sits, the template gets no zone.
                Reopen(h, "1002");
                // The reopen left select mode, so it is switched on again.
                Click(h, "tbbtnSelectMode");
                SelectRow(h, Row(h, "Supplier"));
                // With no anchor, the drawing sets the value position only, and the extraction
                // zone stays empty.
                Rectangle first = Draw(h, new Rectangle(400, 600, 200, 40));
                Assert.Equal(first, Value(Tag(h, "Supplier")));
                Assert.Equal(Rectangle.Empty, Zone(Tag(h, "Supplier")));

                // Anchors are displayed so the anchor submenu offers other tags.
                Click(h, "mnuDisplayAnchors");
                ToolStripMenuItem attach = (ToolStripMenuItem)TagMenu(h, "Supplier").Items[2];
                // Tags are listed under "TAG", a line break and the tag name; attaching to
                // InvoiceNo gives Supplier an anchor.
                Item(attach, "TAG\nInvoiceNo").PerformClick();
                SelectRow(h, Row(h, "Supplier"));
                Rectangle second = Draw(h, new Rectangle(300, 500, 150, 30));
                Reopen(h);
                // Once anchored, a drawing becomes the extraction zone.
                Assert.Equal(second, Zone(Tag(h, "Supplier")));
                Assert.Equal("", h.DialogLog);
            }
        }

        /// <summary>
        /// With the page turned a quarter right or left, the zone the user draws is stored in the
        /// coordinates of the page as shown (the page the server reads after turning it), and shows
        /// where it was drawn after the document is opened again.
        /// </summary>
        [Fact]
        public void Rotation_AZoneDrawnOnATurnedPageIsStoredInThePageAsShown()
        {
            using (ClientHarness h = Open())
            {
                // The unturned image size, used below to map the drawn rectangle into the turned
                // page.
                int w = Viewer(h).ImageWidth, ht = Viewer(h).ImageHeight;
                foreach (string button in new[] { "tbbtnRotateRight", "tbbtnRotateLeft" })
                {
                    Click(h, button);
                    // In the second pass the page is still turned right from the first, so left is
                    // clicked twice: once back to 0, once to 3.
                    if (button == "tbbtnRotateLeft")
                    {
                        Click(h, button);
                    }
                    // Rotation 1 is a quarter right and 3 a quarter left.
                    int rotation = button == "tbbtnRotateRight" ? 1 : 3;
                    Assert.Equal(rotation, (int)Viewer(h).Rotation);
                    // A turn can leave select mode, so it is switched on again when needed.
                    if (Viewer(h).BandingMode != uctlImageViewer.BandingEnums.SelectRegion)
                    {
                        Click(h, "tbbtnSelectMode");
                    }
                    SelectRow(h, Row(h, "InvoiceNo"));
                    // The canvas rectangle starts halfway across and an eighth of the way down
                    // times the rotation, so the two passes draw at different heights.
                    Rectangle canvas = new Rectangle(Canvas(h).Width / 2, Canvas(h).Height * rotation / 8, Canvas(h).Width / 4, Canvas(h).Height / 16);
                    Rectangle drawn = Draw(h, canvas);
                    Reopen(h);
                    Assert.Equal(rotation, (int)Viewer(h).Rotation);

                    Rectangle stored = Zone(Tag(h, "InvoiceNo"));
                    // The drawn rectangle is mapped from unturned pixels into the page as shown.
                    // With drawn (400, 50, 133, 20), height 1100 and width 850, a turn right gives
                    // (1030, 400, 20, 133). A turn left gives (50, 317, 20, 133).
                    Rectangle shown = rotation == 1 ? new Rectangle(ht - drawn.Bottom, drawn.Left, drawn.Height, drawn.Width)
                        : new Rectangle(drawn.Top, w - drawn.Right, drawn.Height, drawn.Width);
                    Assert.Equal(shown, stored);
                    // On a turned page the shown width is the image height, so the zoom is taken
                    // against it.
                    float zoom = (float)Canvas(h).Width / ht;
                    // A tolerance of 3 canvas pixels covers rounding in the integer conversions.
                    Assert.InRange(stored.Left * zoom, canvas.Left - 3, canvas.Left + 3);
                    Assert.InRange(stored.Width * zoom, canvas.Width - 3, canvas.Width + 3);

                    if (!h.Get<ToolStripButton>("tbbtnDisplayZones").Checked)
                    {
                        Click(h, "tbbtnDisplayZones");
                    }
                    // Another row is selected first, so selecting InvoiceNo again is a change of
                    // row.
                    SelectRow(h, Row(h, "Total"));
                    SelectRow(h, Row(h, "InvoiceNo"));
                    Assert.Equal(drawn, Shown(h, "TAG_EXTRACT", "InvoiceNo"));
                }
                // The only dialogs allowed are the rotate warnings.
                Assert.True(h.Dialogs.All(d => d.Caption == "Rotate"), h.DialogLog);
            }
        }

        static string Error(Form f)
        {
            Label error = f.Controls.OfType<Label>().First(l => l.Name == "lblError");
            // Returns null while the error label is hidden, so a dialog shown with no error reads
            // as null.
            return error.Visible ? error.Text : null;
        }

        static void SetPattern(Form f, string pattern)
        {
            // Fails at once when the dialog answered is not the pattern dialog.
            Assert.IsType<frmPatternConfig>(f);
            ((frmPatternConfig)f).Pattern = pattern;
            // The OK button is found by name among the form's direct child controls.
            f.Controls.OfType<Button>().First(b => b.Name == "btnOK").PerformClick();
        }
    }
}
