using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DbCapClient;
using DbCapCommon;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// Jobs on an open document, taken from behind the licence check on the
    /// real Form1 against the capture server stand-in (INVOICES: 1001 valid, two lines, two pages;
    /// 1003 on hold).
    /// </summary>
    [Collection("Sequential")]
    public class DocumentActionTests
    {
        static ClientHarness Open()
        {
            ClientHarness h = new ClientHarness();
            try
            {
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                Assert.Equal(1001, DocId(h));
                return h;
            }
            catch
            {
                h.Dispose();
                throw;
            }
        }

        static DocumentData Doc(ClientHarness h)
        {
            return h.Get<DocumentData>("m_documentdata");
        }

        static int DocId(ClientHarness h)
        {
            return int.Parse(Doc(h).Name);
        }

        static TagData Tag(ClientHarness h, string name)
        {
            return Doc(h).Tags.First(t => t.Name == name);
        }

        static int TagRow(ClientHarness h, string name)
        {
            return h.Get<TagKeys>("m_tagkeys").FindTagKey(name).RowIndex;
        }

        static void SetTag(ClientHarness h, string name, string value)
        {
            h.Get<UltraGrid>("ultraGridTags").PerformAction(UltraGridAction.ExitEditMode);
            h.Get<UltraGrid>("ultraGridTags").Rows[TagRow(h, name)].Cells[(int)h.Call("CellValueIndex")].Value = value;
        }

        static void Click(ClientHarness h, string handler)
        {
            h.Call(handler, null, EventArgs.Empty);
        }

        /// <summary>Answer for frmEnterReason: types the reason and clicks OK.</summary>
        static Action<Form> Reason(string reason)
        {
            return f =>
            {
                f.Controls.Find("cboReason", true)[0].Text = reason;
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
        }

        /// <summary>
        /// The server's view of a document, read through a second session: its data array
        /// (GetDocumentDataEx layout) and hold message; null data when it cannot be opened.
        /// </summary>
        internal static string[] ServerDoc(ClientHarness h, int docid, out string holdmsg, out string err, Action<wcfDocumentProxy> before = null)
        {
            int version = 0;
            string profile = "INVOICES";
            err = "";
            holdmsg = "";
            object session = h.Server.Logon(ClientHarness.User, ClientHarness.Password, ref version);
            try
            {
                List<string[]> pages = new List<string[]>();
                string[] profiledata = null;
                Array locked = null;
                if (!ClientIf.TryOpenDocumentEx(session, docid, ref profile, ref pages, ref profiledata, "0,1,2,3,4,5,10", ref locked, ref holdmsg, ref err))
                {
                    return null;
                }
                string[] data;
                wcfDocumentProxy doc = new wcfDocumentProxy((IWCFClient)session);
                if (before != null)
                {
                    before(doc);
                }
                Assert.True(ClientIf.TryGetDocumentDataEx(doc, out data, ref err), err);
                ClientIf.TryCloseDocument(session, ref err);
                return data;
            }
            finally
            {
                ClientIf.TryCloseSession(session, ref err);
            }
        }

        static string[] ServerDoc(ClientHarness h, int docid)
        {
            string holdmsg, err;
            string[] data = ServerDoc(h, docid, out holdmsg, out err);
            Assert.True(data != null, err);
            return data;
        }

        // An edited value reaches the server through Check and comes back with its status.
        [Fact]
        public void Check_SendsTheEditedTagAndShowsTheServersVerdict()
        {
            using (ClientHarness h = Open())
            {
                SetTag(h, "InvoiceNo", "12345");
                Click(h, "tbbtnCheck_Click");

                Assert.Equal("12345", Tag(h, "InvoiceNo").Value);
                Assert.Equal((int)StatusCode.VALIDATION_ERROR, Tag(h, "InvoiceNo").Status);
                Assert.Equal(TagRow(h, "InvoiceNo"), h.Get<int>("m_selectedrowindex"));
                Assert.StartsWith("Document validation error", h.Get<TextBox>("txtStatus").Text);
            }
        }

        // Rule: a field needing input wins over errors and warnings and shows its own message; then
        // the error comes before the warning; when all is valid the status says so.
        [Fact]
        public void Check_StatusesAndTheNextCellChoice()
        {
            using (ClientHarness h = Open())
            {
                SetTag(h, "InvoiceNo", "12345");   // pattern error
                SetTag(h, "Total", "1250.0");      // pattern warning
                SetTag(h, "Supplier", "");         // required: needs input
                Click(h, "cmdCheck_Click");

                Assert.Equal((int)StatusCode.VALIDATION_ERROR, Tag(h, "InvoiceNo").Status);
                Assert.Equal((int)StatusCode.VALIDATION_WARNING, Tag(h, "Total").Status);
                Assert.Equal((int)StatusCode.NEEDS_USER_INPUT, Tag(h, "Supplier").Status);
                Assert.Equal(TagRow(h, "Supplier"), h.Get<int>("m_selectedrowindex"));
                Assert.Contains("Supplier: a value is required", h.Get<TextBox>("txtStatus").Text);

                SetTag(h, "Supplier", "Acme Ltd");
                Click(h, "cmdCheck_Click");
                Assert.Equal(TagRow(h, "InvoiceNo"), h.Get<int>("m_selectedrowindex"));

                SetTag(h, "InvoiceNo", "INV-0001");
                Click(h, "cmdCheck_Click");
                Assert.Equal(TagRow(h, "Total"), h.Get<int>("m_selectedrowindex"));
                Assert.StartsWith("Document validation warning", h.Get<TextBox>("txtStatus").Text);

                SetTag(h, "Total", "1250.00");
                Click(h, "cmdCheck_Click");
                Assert.StartsWith("Data appears valid", h.Get<TextBox>("txtStatus").Text);
                Assert.Equal(Color.White, h.Get<TextBox>("txtStatus").BackColor);
                Assert.Empty(h.Dialogs);
            }
        }

        static void SetLine(ClientHarness h, int row, string column, string value)
        {
            UltraGrid grid = h.Get<UltraGrid>("ultraGridLineData");
            grid.PerformAction(UltraGridAction.ExitEditMode);
            grid.Rows[row].Cells[h.Get<LineHeaderKeys>("m_lineheaderkeys").FindLineHeaderKey(column).ColIndex].Value = value;
        }

        static string Lines(ClientHarness h)
        {
            return string.Join(";", Doc(h).LineData.Select(l => l.LineItems[0].Value + "/" + l.LineItems[1].Value));
        }

        // Insert, move, delete and append rows in the line grid, then Check: the server holds
        // the new rows and the cell still needing input is selected.
        [Fact]
        public void LineRows_EditThenCheck()
        {
            using (ClientHarness h = Open())
            {
                int desc = h.Get<LineHeaderKeys>("m_lineheaderkeys").FindLineHeaderKey("Description").ColIndex;
                h.Call("SelectLineDataCell", 1, desc, false, false);
                Click(h, "mnurcInsertLine_Click");
                SetLine(h, 1, "Description", "Nuts");
                SetLine(h, 1, "Quantity", "5");
                SetLine(h, 1, "LineTotal", "10.00");
                h.Call("SelectLineDataCell", 1, desc, false, false);
                Click(h, "tbbtnLineMoveUp_Click");
                h.Call("SelectLineDataCell", 2, desc, false, false);
                Click(h, "tbbtnLineDelete_Click");
                h.Call("SelectLineDataCell", 1, desc, false, false);
                Click(h, "tbbtnLineAdd_Click");
                SetLine(h, 2, "Description", "Bolts");
                Click(h, "tbbtnLineCheck_Click");

                Assert.True("Nuts/5;Widgets/10;Bolts/" == Lines(h), Lines(h) + " " + h.DialogLog);
                Assert.Equal((int)StatusCode.NEEDS_USER_INPUT, Doc(h).LineData[2].LineItems[1].Status);
                UltraGridCell active = h.Get<UltraGrid>("ultraGridLineData").ActiveCell;
                Assert.Equal(2, active.Row.Index);
                Assert.Equal(h.Get<LineHeaderKeys>("m_lineheaderkeys").FindLineHeaderKey("Quantity").ColIndex, active.Column.Index);

                // From a server that sends no line entry row, every row that has data is still sent.
                Doc(h).LineEntryRow = null;
                SetLine(h, 2, "Description", "Washers");
                Click(h, "tbbtnLineCheck_Click");
                Assert.True("Nuts/5;Widgets/10;Washers/" == Lines(h), Lines(h) + " " + h.DialogLog);
            }
        }

        // Every row of the tool strip panels, the anchor and document status strips of the tag pane
        // among them, shows: each strip lies inside its panel, as wide as its buttons and clear of
        // the others, once the window is shown, with a document open, with the document action tool
        // bar shown and after the window is resized; with the document open the anchor caption box
        // has its width and the line grid lies inside its pane.
        [Fact]
        public void ToolStrips_EveryStripShowsInsideItsPanel()
        {
            using (ClientHarness h = new ClientHarness())
            {
                ToolStripContainer container = h.Get<ToolStripContainer>("toolStripContainerMain");
                Action check = () =>
                {
                    h.Pump(100);
                    foreach (ToolStripPanel panel in new[] { container.TopToolStripPanel, container.BottomToolStripPanel, h.Get<ToolStripContainer>("toolStripContainerStatus").TopToolStripPanel })
                    {
                        List<ToolStrip> strips = panel.Controls.OfType<ToolStrip>().Where(s => s.Visible).ToList();
                        foreach (ToolStrip strip in strips)
                        {
                            Assert.True(panel.ClientRectangle.Contains(strip.Bounds), strip.Name + " " + strip.Bounds + " outside " + panel.ClientRectangle);
                            Assert.True(strip.Stretch || strip.Width >= strip.PreferredSize.Width, strip.Name + " narrower than its buttons");
                            Assert.DoesNotContain(strips, s => s != strip && s.Bounds.IntersectsWith(strip.Bounds));
                        }
                    }
                };
                check();
                Assert.True(h.OpenLicensedSession("INVOICES"), h.DialogLog);
                check();
                Assert.Equal(120, h.Get<ToolStripTextBox>("tbtxtPseudoData").Width);
                // An anchor status wider than its strip is placed, cut at the strip's edge.
                h.Get<ToolStripMenuItem>("mnuDisplayAnchors").PerformClick();
                h.Call("SelectTagCell", TagRow(h, "InvoiceNo"), false, false);
                check();
                ToolStripStatusLabel status = h.Get<ToolStripStatusLabel>("sblblDocStat");
                Assert.True(status.GetPreferredSize(Size.Empty).Width > status.Owner.Width, status.Text);
                Assert.Equal(ToolStripItemPlacement.Main, status.Placement);
                Control lines = h.Get<Control>("ultraGridLineData");
                Assert.True(lines.Parent.ClientRectangle.Contains(lines.Bounds), "line grid " + lines.Bounds + " outside its pane " + lines.Parent.ClientRectangle);
                h.Get<ToolStripMenuItem>("mnuShowDocumentActionToolbar").PerformClick();
                Assert.True(h.Get<ToolStrip>("tlbDocumentAction").Visible);
                check();
                h.Form.Width = h.Get<ToolStrip>("tlbDocumentAction").Right + 50;
                check();
            }
        }

        // Rule of the accept: errors block the accept (4) and the document stays; warnings (3) prompt, No
        // keeps it, Yes accepts with mode 5 and moves on.
        [Fact]
        public void Accept_ErrorsBlockWarningsPromptYesAccepts()
        {
            using (ClientHarness h = Open())
            {
                SetTag(h, "InvoiceNo", "12345");
                Click(h, "tbbtnAccept_Click");
                Assert.True(h.Saw("Data failed validation"), h.DialogLog);
                Assert.Equal(1001, DocId(h));

                SetTag(h, "InvoiceNo", "INV-0001");
                SetTag(h, "Total", "1250.0");
                h.Answer(DialogResult.No);
                Click(h, "cmdAccept_Click");
                Assert.True(h.Saw("Warnings have been reported"), h.DialogLog);
                Assert.Equal(1001, DocId(h));

                h.Answer(DialogResult.Yes);
                Click(h, "cmdAccept_Click");
                Assert.NotEqual(1001, DocId(h));
                Assert.Equal(Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED.ToString(), ServerDoc(h, 1001)[7]);
            }
        }

        // An accept the server answers with a hold (2) is reported and the document moves on, held.
        [Fact]
        public void Accept_OnHoldResultIsReportedAndTheDocumentMovesOn()
        {
            using (ClientHarness h = Open())
            {
                SetTag(h, "Total", "1300.00");
                h.Call("CliToRemTagsUltra"); h.Call("CliToRemLineDataUltra");
                Click(h, "tbbtnAccept_Click");
                Assert.True(h.Saw("Document placed on hold"), h.DialogLog);
                Assert.NotEqual(1001, DocId(h));
                string holdmsg, err;
                string[] data = ServerDoc(h, 1001, out holdmsg, out err);
                Assert.Equal("True", data[8]);
                Assert.Contains("total does not match", holdmsg);
            }
        }

        // On hold with a reason moves on; an empty reason is refused and the document stays.
        [Fact]
        public void OnHold_NeedsAReasonAndHoldsTheDocument()
        {
            using (ClientHarness h = Open())
            {
                h.Answer(Reason("  "));
                Click(h, "tbbtnOnHold_Click");
                Assert.True(h.Saw("No reason was given for placing document on hold"), h.DialogLog);
                Assert.Equal(1001, DocId(h));

                h.Answer(Reason("Query with supplier"));
                Click(h, "cmdOnHold_Click");
                Assert.NotEqual(1001, DocId(h));
                string holdmsg, err;
                Assert.Equal("True", ServerDoc(h, 1001, out holdmsg, out err)[8]);
                Assert.Equal("Query with supplier", holdmsg);
            }
        }

        // Change hold reason, then reinstate, on the held document 1003.
        [Fact]
        public void HeldDocument_ChangeReasonThenReinstate()
        {
            using (ClientHarness h = Open())
            {
                Assert.True((bool)h.Call("OpenDocument", "1003"), h.DialogLog);
                Assert.True(h.Get<ToolStripButton>("tbbtnChangeHold").Enabled);
                Assert.Equal("Reinstate", h.Get<ToolStripButton>("tbbtnOnHold").Text);

                h.Answer(Reason("Query with supplier"));
                Click(h, "tbbtnChangeHold_Click");
                Assert.True(1003 != DocId(h), h.DialogLog);
                string holdmsg, err;
                ServerDoc(h, 1003, out holdmsg, out err);
                Assert.Equal("Query with supplier", holdmsg);

                Assert.True((bool)h.Call("OpenDocument", "1003"), h.DialogLog);
                int shown = h.Dialogs.Count;
                Click(h, "tbbtnOnHold_Click");
                Assert.Equal(shown, h.Dialogs.Count);
                Assert.True((bool)h.Call("OpenDocument", "1001"), h.DialogLog);
                Assert.Equal("False", ServerDoc(h, 1003)[8]);
            }
        }

        // Delete asks for a reason from the profile's list; the document leaves the queue.
        [Fact]
        public void Delete_WithReasonRemovesTheDocument()
        {
            using (ClientHarness h = Open())
            {
                h.Answer(Reason("Duplicate"));
                Click(h, "tbbtnDeleteDocument_Click");
                Assert.NotEqual(1001, DocId(h));
                string holdmsg, err;
                Assert.Null(ServerDoc(h, 1001, out holdmsg, out err));
                Assert.Contains("not in the queue", err);
            }
        }

        // Dot-matrix and image mode are switched on the server after confirmation and the
        // toggles follow; reprocess runs and hands on to the next document.
        [Fact]
        public void Reprocess_DotMatrixAndImageMode()
        {
            using (ClientHarness h = Open())
            {
                h.Answer(DialogResult.Yes);
                Click(h, "tbbtnDotMatrix_Click");
                Assert.True(h.Get<ToolStripButton>("tbbtnDotMatrix").Checked, h.DialogLog);

                Assert.True((bool)h.Call("OpenDocument", "1001"), h.DialogLog);
                Assert.True(h.Get<ToolStripButton>("tbbtnDotMatrix").Checked);
                h.Answer(DialogResult.Yes);
                Click(h, "tbbtnReprocessImage_Click");
                Assert.True(h.Get<ToolStripButton>("tbbtnReprocessImage").Checked, h.DialogLog);

                Assert.True((bool)h.Call("OpenDocument", "1001"), h.DialogLog);
                Assert.True(h.Get<ToolStripButton>("tbbtnReprocessImage").Checked);
                SetTag(h, "InvoiceNo", "INV-9999");
                SetTag(h, "Supplier", "Edited Co");
                h.Answer(DialogResult.Yes);
                Click(h, "tbbtnReprocess_Click");
                Assert.True(h.Saw("Are you sure you want to reprocess document?"), h.DialogLog);
                Assert.Equal(3, h.Dialogs.Count);
                // The others taken, 1001 is handed out next, processed again first: the value under
                // InvoiceNo's zone is back, and Supplier (no zone) has its reading from the page.
                Assert.Equal(1001, DocId(h));
                Assert.Equal("INV-0001", Tag(h, "InvoiceNo").Value);
                Assert.Equal("Acme Ltd", Tag(h, "Supplier").Value);
            }
        }

        // The values saved as user data fill a tag another document of the same template leaves
        // empty (1003 prints no currency) when that one is reprocessed (read through a second session).
        [Fact]
        public void SaveUserData_FillsEmptyTagsOnReprocess()
        {
            using (ClientHarness h = Open())
            {
                SetTag(h, "Currency", "GBP");
                Click(h, "mnuSaveUserData_Click");
                Assert.Empty(h.Dialogs);

                string holdmsg, err;
                ServerDoc(h, 1003, out holdmsg, out err, doc =>
                {
                    string e = "";
                    Assert.True(ClientIf.TryReprocess(doc, ref e), e);
                });
                string[] data = ServerDoc(h, 1003);
                Assert.Equal("GBP", data[Array.IndexOf(data, "Currency") + 2]);
            }
        }

        // Print resolves every page image of the document and prints one page per image, here
        // through a preview controller (Mono still needs the CUPS printer test.sh starts for the page settings).
        [Fact]
        public void Print_PrintsEveryPage()
        {
            using (ClientHarness h = Open())
            {
                DbPrint.DbPrintHandler printer = h.Get<DbPrint.DbPrintHandler>("m_printhandler");
                PreviewPrintController preview = new PreviewPrintController();
                printer.PrintController = preview;
                h.Answer(DialogResult.OK);
                Click(h, "tbbtnPrint_Click");
                Assert.True(2 == printer.PrintRefs.Count, h.DialogLog);
                Assert.True(printer.PrintRefs.All(File.Exists));
                Assert.True(1 == h.Dialogs.Count, h.DialogLog);
                Assert.Equal(2, preview.GetPreviewPageInfo().Length);
            }
        }

        // Mail hands every page image to MailSend, which puts the message in the outbox.
        [Fact]
        public void Mail_PutsTheMessageWithEveryPageInTheOutbox()
        {
            string outbox = Path.Combine(Path.GetTempPath(), "dbmapi_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("DBMAPI_OUTBOX", outbox);
            try
            {
                using (ClientHarness h = Open())
                {
                    Click(h, "tbbtnMail_Click");
                    Assert.Empty(h.Dialogs);
                    string[] mails = Directory.GetFiles(outbox);
                    Assert.Single(mails);
                    string mail = File.ReadAllText(mails[0]);
                    Assert.Contains("Files: 2", mail);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DBMAPI_OUTBOX", null);
                if (Directory.Exists(outbox))
                {
                    Directory.Delete(outbox, true);
                }
            }
        }
    }
}
