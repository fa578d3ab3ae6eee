using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DbCapClient;
using DbCapCommon;
using DbImageViewer;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// Template configuration jobs, run from behind the licence check on the
    /// real Form1 against the capture server stand-in.
    /// </summary>
    [Collection("Sequential")]
    public class TemplateConfigTests
    {
        static uctlImageViewer Viewer(ClientHarness h)
        {
            return h.Get<uctlImageViewer>("uctlImageDisplay");
        }

        static Control Canvas(ClientHarness h)
        {
            return Viewer(h).Controls.OfType<Panel>().First().Controls[0];
        }

        /// <summary>A mouse event on the viewer's canvas at this canvas point, as the user makes it.</summary>
        static void Mouse(ClientHarness h, string handler, MouseButtons button, int clicks, Point canvas)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Canvas(h), new object[] { new MouseEventArgs(button, clicks, canvas.X, canvas.Y, 0) });
        }

        /// <summary>The canvas point just inside this point of the page image.</summary>
        static Point OnCanvas(ClientHarness h, int x, int y)
        {
            float zoom = (float)typeof(uctlImageViewer).GetField("m_zoom", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Viewer(h));
            return new Point((int)Math.Round(x * zoom) + 1, (int)Math.Round(y * zoom) + 1);
        }

        /// <summary>The canvas rectangle over this part of the page image.</summary>
        static Rectangle OnCanvas(ClientHarness h, int left, int top, int right, int bottom)
        {
            Point from = OnCanvas(h, left, top), to = OnCanvas(h, right, bottom);
            return new Rectangle(from.X, from.Y, to.X - from.X, to.Y - from.Y);
        }

        /// <summary>A left-button drag over the viewer's canvas, as the user draws a region.</summary>
        static Annotation Drag(ClientHarness h, Rectangle r)
        {
            Annotation drawn = null;
            AnnotationCreated seen = (a, idx) => drawn = a.Copy();
            Viewer(h).AnnotationCreated += seen;
            try
            {
                Mouse(h, "OnMouseDown", MouseButtons.Left, 1, r.Location);
                Mouse(h, "OnMouseMove", MouseButtons.Left, 0, new Point(r.Right, r.Bottom));
                Mouse(h, "OnMouseUp", MouseButtons.Left, 1, new Point(r.Right, r.Bottom));
            }
            finally
            {
                Viewer(h).AnnotationCreated -= seen;
            }
            Assert.True(drawn != null, "the drag made no region; dialogs: " + h.DialogLog);
            return drawn;
        }

        static Annotation Shown(ClientHarness h, string tag, string name = null)
        {
            return Viewer(h).Annotations.FirstOrDefault(a => a.Tag == tag && (name == null || a.Name == name));
        }

        /// <summary>
        /// A licensed session of alice (level 5, with the template rights) and the profile's first
        /// document opened.
        /// </summary>
        static void Open(ClientHarness h, string profile = "INVOICES")
        {
            Assert.True(h.OpenLicensedSession(profile), h.DialogLog);
        }

        static Annotation ShownOrFail(ClientHarness h, string tag)
        {
            Annotation a = Shown(h, tag);
            Assert.True(a != null, "no " + tag + " annotation shown");
            return a;
        }

        /// <summary>Double-clicks the annotation shown with this tag.</summary>
        static void DoubleClick(ClientHarness h, string tag)
        {
            Annotation a = ShownOrFail(h, tag);
            Mouse(h, "OnMouseDoubleClick", MouseButtons.Left, 2, OnCanvas(h, a.Left, a.Top));
        }

        /// <summary>Right-clicks the annotation shown with this tag, as the user opens its menu.</summary>
        static void RightClick(ClientHarness h, string tag)
        {
            Annotation a = ShownOrFail(h, tag);
            Mouse(h, "OnMouseDown", MouseButtons.Right, 1, OnCanvas(h, a.Left, a.Top));
            Mouse(h, "OnMouseUp", MouseButtons.Right, 1, OnCanvas(h, a.Left, a.Top));
        }

        static void SameBox(Annotation drawn, int left, int top, int width, int height)
        {
            Assert.Equal(new Rectangle(drawn.Left, drawn.Top, drawn.Width, drawn.Height), new Rectangle(left, top, width, height));
        }

        /// <summary>Fills a dialog's controls by name and presses its OK button.</summary>
        static Action<Form> Fill(Action<Form> fill, string ok = "btnOK")
        {
            return f =>
            {
                fill(f);
                Button button = f.Controls.Find(ok, true).OfType<Button>().First();
                // A dialog that opened another is enabled again once that one has gone.
                for (int i = 0; i < 100 && !button.CanSelect; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                button.PerformClick();
            };
        }

        /// <summary>
        /// Answers the next dialog of type T that a scripted answer opens (the harness's timer is
        /// busy while that answer runs), filling it and pressing its OK button.
        /// </summary>
        static void AnswerNested<T>(ClientHarness h, Action<Form> fill, string ok) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Dispose();
                h.Dialogs.Add(new ClientHarness.Dialog { Caption = dialog.Text, Type = typeof(T) });
                Fill(fill, ok)(dialog);
            };
            timer.Start();
        }

        static T Ctl<T>(Form f, string name) where T : Control
        {
            return f.Controls.Find(name, true).OfType<T>().First();
        }

        /// <summary>
        /// The table region and a column drawn on the page, a bottom anchor attached from the
        /// region's menu and the table properties reach the server's template, lines are
        /// extracted, and all come back as annotations when the document is opened again.
        /// </summary>
        [Fact]
        public void LineTableExtractionIsRecordedAndShownAgain()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Call("tbbtnSelectMode_Click", null, EventArgs.Empty);
                h.Call("btnLineExtractConfig_Click", null, EventArgs.Empty);
                // The region over 1001's second line alone, the Quantity column over its quantity.
                Annotation region = Drag(h, OnCanvas(h, 30, 335, 810, 359));

                LineHeaderKeys keys = h.Get<LineHeaderKeys>("m_lineheaderkeys");
                int col = Enumerable.Range(0, keys.Count).First(i => ((LineHeaderKey)keys[i]).Name == "Quantity");
                Infragistics.Win.UltraWinGrid.UltraGrid lines = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridLineData");
                lines.ActiveCell = lines.Rows[0].Cells[col];
                h.Call("btnLineExtractColumns_Click", null, EventArgs.Empty);
                Annotation column = Drag(h, OnCanvas(h, 362, 335, 470, 359));

                h.Call("mnurctabledisplayanchors_Click", null, EventArgs.Empty);
                h.Call("btnLineExtractBoundary_Click", null, EventArgs.Empty);
                RightClick(h, "TABLE_EXTRACT");
                ToolStripMenuItem attach = h.Get<ToolStripMenuItem>("mnurctableattachbottomanchor");
                attach.DropDownItems.OfType<ToolStripMenuItem>().First(m => (string)m.Tag == "PSEUDO\nlblPage\nBOTTOM").PerformClick();
                h.Get<ContextMenuStrip>("mnurcTableExtract").Hide();

                h.Answer(Fill(f => { Ctl<NumericUpDown>(f, "numDataLocation").Value = 2; Ctl<CheckBox>(f, "chkPageExtract").Checked = true; }));
                h.Call("mnurctableproperties_Click", null, EventArgs.Empty);
                h.Call("tbbtnLineExtract_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count(d => d.Type != typeof(frmTableExtractProperties)) == 0, h.DialogLog);
                // That line alone is extracted, split into cells by the column boundaries.
                Assert.Equal("Service/1/250.00/250.00", string.Join(";", h.Get<DocumentData>("m_documentdata").LineData.Select(l => string.Join("/", l.LineItems.Select(c => c.Value)))));

                Assert.True((bool)h.Call("OpenDocument", "1001"), h.DialogLog);
                h.Call("btnLineExtractConfig_Click", null, EventArgs.Empty);
                TableExtractData table = h.Get<TableExtractData>("m_tableextract");
                Assert.Equal(new Rectangle(region.Left, region.Top, region.Width, region.Height), new Rectangle(table.Left, table.Top, table.Width, table.Height));
                Assert.Equal(2, table.DataLocation);
                Assert.Equal(1, table.PageExtract);
                Assert.Equal("lblPage", table.BottomAnchor.Name);
                Assert.Equal("lblItems", table.TopAnchor.Name);
                SameBox(Shown(h, "TABLE_EXTRACT"), region.Left, region.Top, region.Width, region.Height);
                Assert.NotNull(Shown(h, "BOTTOM_ANCHOR_REF", "lblPage"));
                h.Call("btnLineExtractColumns_Click", null, EventArgs.Empty);
                lines.ActiveCell = lines.Rows[0].Cells[col];
                Annotation quantity = Viewer(h).Annotations.First(a => a.Name == "Quantity");
                SameBox(quantity, column.Left, region.Top, column.Width, region.Height);
            }
        }

        /// <summary>
        /// In filter mode the caption and the search boundary drawn for the document filter
        /// mark, and its properties, reach the server's template and come back with the document.
        /// </summary>
        [Fact]
        public void DocumentFilterMarkIsRecordedAndShownAgain()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Call("tbbtnSelectMode_Click", null, EventArgs.Empty);
                h.Call("mnuFilterDocument_Click", null, EventArgs.Empty);
                Annotation caption = Drag(h, new Rectangle(40, 700, 120, 30));
                DoubleClick(h, "PSEUDO_CAPTION_EXTRACT");
                Annotation boundary = Drag(h, new Rectangle(20, 650, 300, 150));
                h.Answer(Fill(f => { Ctl<CheckBox>(f, "chkDocumentInclusive").Checked = true; Ctl<CheckBox>(f, "chkPageExtract").Checked = false; }));
                h.Call("mnurcTagPseudoProperties_Click", null, EventArgs.Empty);
                h.Call("mnurcPseudoSave_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 1 && h.Dialogs[0].Type == typeof(frmDocFilterProperties), h.DialogLog);
                Assert.False(h.Get<bool>("m_documentfiltermode"));

                Assert.True((bool)h.Call("OpenDocument", "1001"), h.DialogLog);
                DocumentFilterMark mark = new DocumentFilterMark();
                string err = "";
                Assert.Equal(1, mark.GetData(h.Get<object>("m_remotedocument"), ref err));
                Assert.Equal(new Rectangle(boundary.Left, boundary.Top, boundary.Width, boundary.Height), new Rectangle(mark.Anchor.Left, mark.Anchor.Top, mark.Anchor.Width, mark.Anchor.Height));
                Assert.Equal(new Rectangle(caption.Left, caption.Top, caption.Width, caption.Height), new Rectangle(mark.Anchor.IceptLeft, mark.Anchor.IceptTop, mark.Anchor.IceptWidth, mark.Anchor.IceptHeight));
                Assert.Equal(1, mark.DocMarkInclusive);
                Assert.Equal(0, mark.PageExtract);
                h.Call("mnuFilterDocument_Click", null, EventArgs.Empty);
                SameBox(Shown(h, "PSEUDO_CAPTION_EXTRACT"), caption.Left, caption.Top, caption.Width, caption.Height);
            }
        }

        /// <summary>
        /// The template properties changed in frmProperties (flatten duplex, multi-line rows
        /// with a header condition built in frmLineConditions, a new line-data rule) reach the
        /// server's template.
        /// </summary>
        [Fact]
        public void TemplatePropertiesAreSaved()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Answer(Fill(f =>
                {
                    Ctl<CheckBox>(f, "chkFlattenDuplex").Checked = true;
                    Ctl<TabControl>(f, "tabControl1").SelectedIndex = 1;
                    Ctl<RadioButton>(f, "optMultiLine").Checked = true;
                    Ctl<CheckBox>(f, "chkHeader").Checked = true;
                    Ctl<RadioButton>(f, "optHdrMultiCondition").Checked = true;
                    AnswerNested<frmLineConditions>(h, g =>
                    {
                        Infragistics.Win.UltraWinGrid.UltraGrid grid = Ctl<Infragistics.Win.UltraWinGrid.UltraGrid>(g, "ultraGridHdrConditions");
                        grid.Rows.First(r => (string)r.Cells[0].Value == "Quantity").Cells[1].Value = "NOT EMPTY";
                    }, "cmdOK");
                    Ctl<Button>(f, "cmdHdrMultiCondition").PerformClick();
                    Ctl<Button>(f, "btnAddRule").PerformClick();
                }, "cmdOK"));
                h.Call("mnuProperties_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 2 && h.Dialogs[1].Type == typeof(frmLineConditions), h.DialogLog);

                string err = "";
                object doc = h.Get<object>("m_remotedocument");
                DocumentProperties main = new DocumentProperties();
                LineLevelProperties line = new LineLevelProperties();
                Assert.True(main.GetData(doc, ref err) && line.GetData(doc, ref err), err);
                Assert.Equal(1, main.FlattenDuplex);
                Assert.Equal(1, main.LineLevel);
                Assert.Equal(1 + 8, line.RowPartitionMode);
                Assert.Equal("Description EQUALS;Quantity NOT EMPTY", string.Join(";", line.HeaderConditions.Select(c => c.Name + " " + c.Operation)));
                Assert.Equal("Description>LineTotal:LAST;Description>Description:FIRST", string.Join(";", line.LineDataRules.Select(r => r.PropagateFrom + ">" + r.PropagateTo + ":" + r.PropagateRows)));
            }
        }

        static TagData Tag(ClientHarness h, string name)
        {
            TagKey key = h.Get<TagKeys>("m_tagkeys").FindTagKey(name);
            string err = "";
            TagData tag = (TagData)h.Call("GetTagData", key.TagIndex, err);
            Assert.True(tag != null, err);
            return tag;
        }

        static int FilterMark(ClientHarness h)
        {
            string err = "";
            return new DocumentFilterMark().GetData(h.Get<object>("m_remotedocument"), ref err);
        }

        /// <summary>
        /// Resetting the line extraction, then all extraction, clears the table, the tag
        /// anchors and the filter mark in the server's template; undoing all changes puts back
        /// the template the document was opened with.
        /// </summary>
        [Fact]
        public void ResetAndUndoChangeTheTemplate()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Call("btnLineExtractConfig_Click", null, EventArgs.Empty);
                Assert.NotNull(Shown(h, "TABLE_EXTRACT"));
                h.Call("mnuResetLineExtraction_Click", null, EventArgs.Empty);
                Assert.Null(Shown(h, "TABLE_EXTRACT"));
                Assert.Equal(0, h.Call("GetTableExtraction", ""));
                Assert.Equal("lblInvoice", Tag(h, "InvoiceNo").Anchor.Name);

                h.Call("mnuResetAllExtraction_Click", null, EventArgs.Empty);
                Assert.Equal("", Tag(h, "InvoiceNo").Anchor.Name);
                Assert.Equal(0, FilterMark(h));

                h.Call("mnuUndoAllChanges_Click", null, EventArgs.Empty);
                Assert.Empty(h.Dialogs);
                Assert.Equal("lblInvoice", Tag(h, "InvoiceNo").Anchor.Name);
                Assert.Equal(1, FilterMark(h));
                h.Call("btnLineExtractConfig_Click", null, EventArgs.Empty);
                SameBox(Shown(h, "TABLE_EXTRACT"), 33, 317, 767, 500);
            }
        }

        /// <summary>
        /// Re-identify and extract sends the edited values, reprocesses the document on the
        /// server and shows the result while the same document stays open.
        /// </summary>
        [Fact]
        public void ReidentifyKeepsTheDocumentOpenWithTheServerResult()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                TagKeys keys = h.Get<TagKeys>("m_tagkeys");
                Infragistics.Win.UltraWinGrid.UltraGrid tags = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridTags");
                tags.Rows[keys.FindTagKey("InvoiceNo").RowIndex].Cells[(int)h.Call("CellValueIndex")].Value = "INV-12";
                tags.Rows[keys.FindTagKey("Supplier").RowIndex].Cells[(int)h.Call("CellValueIndex")].Value = "Acme Trading";

                h.Call("mnuReidentify_Click", null, EventArgs.Empty);
                Assert.Empty(h.Dialogs);
                Assert.Equal("1001", h.Get<DocumentData>("m_documentdata").Name);
                // The zoned InvoiceNo is read from the page again; Supplier, without a zone, has its reading from the page.
                Assert.Equal("INV-0001", Tag(h, "InvoiceNo").Value);
                Assert.Equal("Acme Ltd", Tag(h, "Supplier").Value);
                TagKey key = h.Get<TagKeys>("m_tagkeys").FindTagKey("InvoiceNo");
                Assert.Equal("INV-0001", tags.Rows[key.RowIndex].Cells[(int)h.Call("CellValueIndex")].Value);
            }
        }

        static List<TemplateManager.TemplateKey> Stored(ClientHarness h)
        {
            List<TemplateManager.TemplateKey> keys;
            string err = "";
            TemplateManager.TplClient.Search(h.Get<object>("m_remoteclient"), "INVOICES", "", new List<string>(), new List<string>(), new List<string>(), true, out keys, ref err);
            Assert.Equal("", err);
            return keys;
        }

        /// <summary>
        /// With the Tools menu offering Delete Template, deleting it after the confirmation
        /// removes the stored template from the server, and the reprocessed document no longer
        /// shows its table.
        /// </summary>
        [Fact]
        public void DeleteTemplateRemovesTheStoredTemplate()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Call("toolsToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.True(h.Get<ToolStripMenuItem>("mnuDeleteTemplate").Enabled);
                Assert.Contains(Stored(h), k => k.PrimaryID == "ACME");

                h.Answer(DialogResult.Yes);
                h.Call("mnuDeleteTemplate_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 1 && h.Saw("secondary templates"), h.DialogLog);
                Assert.DoesNotContain(Stored(h), k => k.PrimaryID == "ACME");
                h.Call("toolsToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.False(h.Get<ToolStripMenuItem>("mnuDeleteTemplate").Enabled);
                h.Call("btnLineExtractConfig_Click", null, EventArgs.Empty);
                Assert.Null(Shown(h, "TABLE_EXTRACT"));
            }
        }

        /// <summary>
        /// Template Properties shows the stored template's type and structure; the template
        /// manager window lists the profile's stored templates.
        /// </summary>
        [Fact]
        public void TemplatePropertiesAndTemplateManagerShowTheStoredTemplate()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Call("helpToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.True(h.Get<ToolStripMenuItem>("mnuhelpTemplateProperties").Enabled);
                h.Call("mnuhelpTemplateProperties_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 1, h.DialogLog);
                Assert.Equal("Template Type:Primary\r\nId:ACME\r\n\r\nTemplate Structure\r\nPRIMARY:ACME", h.Dialogs[0].Text);

                h.Call("TMGui");
                TemplateManager.frmdbctQuery query = Application.OpenForms.OfType<TemplateManager.frmdbctQuery>().Single();
                try
                {
                    ListView list = query.Controls.OfType<ListView>().Single();
                    Assert.Equal("ACME||1|GB|alice", string.Join(";", list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text)))));
                }
                finally
                {
                    query.Close();
                }
            }
        }

        /// <summary>
        /// The tag's Properties item, from the menu a right-click on its cell opens, shows
        /// where the tag is read from, its type and pattern and its anchor.
        /// </summary>
        [Fact]
        public void TagPropertiesShowTheTagsTemplating()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                Infragistics.Win.UltraWinGrid.UltraGrid tags = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridTags");
                // Opens the tag's menu as a right click on its value cell does, then runs the item.
                Action<string, string> menu = (tag, item) =>
                {
                    h.Call("ExecuteTagPopup", tags.Rows[h.Get<TagKeys>("m_tagkeys").FindTagKey(tag).RowIndex].Cells[2], 5, 5);
                    h.Get<ContextMenuStrip>("mnuTagFromGrid").Hide();
                    if (item != null)
                        h.Call(item, null, EventArgs.Empty);
                };
                menu("InvoiceNo", "mnuittagProperties_Click");
                Assert.True(h.Dialogs.Count == 1 && h.Dialogs[0].Type == typeof(frmTagProperties), h.DialogLog);
                Assert.Contains("^INV-[0-9]{4}$", h.Dialogs[0].Text);
                Assert.Contains("\"Invoice No:\"", h.Dialogs[0].Text);
                Assert.Contains("Anchor succeeded", h.Dialogs[0].Text);

                // Its anchor's caption changed to a text the page does not hold, the anchor is not found.
                h.Call("tbbtnSelectMode_Click", null, EventArgs.Empty);
                menu("InvoiceNo", "mnurctagSelectAnchor_Click");
                h.Get<ToolStripTextBox>("tbtxtPseudoData").Text = "Invoice Number:";
                h.Call("tbbtnPseudoOperation_Click", null, EventArgs.Empty);
                h.Call("tbbtnPseudoOK_Click", null, EventArgs.Empty);
                menu("InvoiceNo", "mnuittagProperties_Click");
                Assert.True(h.Dialogs.Count == 2 && h.Dialogs[1].Type == typeof(frmTagProperties), h.DialogLog);
                Assert.Contains("Anchor failed", h.Dialogs[1].Text);

                // Total attached to the InvoiceNo tag from its anchor list names that tag.
                h.Get<ToolStripMenuItem>("mnuDisplayAnchors").PerformClick();
                menu("Total", null);
                ToolStripMenuItem attach = (ToolStripMenuItem)h.Get<ContextMenuStrip>("mnuTagFromGrid").Items[2];
                attach.DropDownItems.Cast<ToolStripItem>().First(x => (x.Tag as string) == "TAG\nInvoiceNo").PerformClick();
                menu("Total", "mnuittagProperties_Click");
                Assert.True(h.Dialogs.Count == 3 && h.Dialogs[2].Type == typeof(frmTagProperties), h.DialogLog);
                Assert.Contains("InvoiceNo", h.Dialogs[2].Text);
                Assert.Contains("Anchor succeeded", h.Dialogs[2].Text);
            }
        }

        /// <summary>
        /// Rule of the line table extraction: with all columns in view every stored column is drawn over the table's
        /// height, the active line column as selected and the others unselected; Delete from the
        /// active column's menu removes that column only.
        /// </summary>
        [Fact]
        public void TableColumnsAreShownAndDeletedByTheActiveColumn()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                LineHeaderKeys keys = h.Get<LineHeaderKeys>("m_lineheaderkeys");
                int col = Enumerable.Range(0, keys.Count).First(i => ((LineHeaderKey)keys[i]).Name == "UnitPrice");
                Infragistics.Win.UltraWinGrid.UltraGrid lines = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridLineData");
                h.Call("btnLineExtractColumns_Click", null, EventArgs.Empty);
                lines.ActiveCell = lines.Rows[0].Cells[col];
                h.Call("mnurctablecolallcols_Click", null, EventArgs.Empty);
                Assert.Equal("Description:TABLE_COLUMN_UNSELECTED,LineTotal:TABLE_COLUMN_UNSELECTED,Quantity:TABLE_COLUMN_UNSELECTED,UnitPrice:TABLE_COLUMN_SELECTED_MULTICOLS",
                    string.Join(",", Viewer(h).Annotations.Select(a => a.Name + ":" + a.Tag).OrderBy(x => x)));
                SameBox(Viewer(h).Annotations.First(a => a.Name == "Quantity"), 367, 317, 100, 500);

                RightClick(h, "TABLE_COLUMN_SELECTED_MULTICOLS");
                h.Get<ContextMenuStrip>("mnurcTableExtractCol").Hide();
                h.Call("mnurctablecoldelete_Click", null, EventArgs.Empty);
                Assert.Empty(h.Dialogs);
                Assert.Equal("Description,LineTotal,Quantity", string.Join(",", Viewer(h).Annotations.Select(a => a.Name).OrderBy(x => x)));
                Assert.Equal("Description,Quantity,LineTotal", string.Join(",", h.Get<TableExtractData>("m_tableextract").Columns.Select(c => c.Name)));
            }
        }

        /// <summary>
        /// Rule of the template properties: multi-line rows with neither a header nor a footer rule are questioned;
        /// No keeps the dialog open with nothing saved, Yes saves single-line rows.
        /// </summary>
        [Fact]
        public void MultiLineRowsWithoutRulesAreQuestioned()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                Action<Form> multiline = f =>
                {
                    Ctl<TabControl>(f, "tabControl1").SelectedIndex = 1;
                    Ctl<RadioButton>(f, "optMultiLine").Checked = true;
                    Ctl<CheckBox>(f, "chkHeader").Checked = false;
                    Ctl<CheckBox>(f, "chkFooter").Checked = false;
                };
                bool stillopen = false;
                h.Answer(Fill(f =>
                {
                    multiline(f);
                    h.AnswerNestedMessage(DialogResult.No);
                    Ctl<Button>(f, "cmdOK").PerformClick();
                    stillopen = f.Visible && !((frmProperties)f).OKClicked;
                    f.DialogResult = DialogResult.Cancel;
                }, "cmdCancel"));
                h.Call("mnuProperties_Click", null, EventArgs.Empty);
                Assert.True(stillopen && h.Saw("Line Level Confiuration"), h.DialogLog);
                string err = "";
                LineLevelProperties line = new LineLevelProperties();
                Assert.True(line.GetData(h.Get<object>("m_remotedocument"), ref err), err);
                Assert.Equal(2, line.HeaderConditions.Count + line.FooterConditions.Count);

                h.Dialogs.Clear();
                h.Answer(Fill(f =>
                {
                    multiline(f);
                    h.AnswerNestedMessage(DialogResult.Yes);
                }, "cmdOK"));
                h.Call("mnuProperties_Click", null, EventArgs.Empty);
                Assert.True(h.Saw("Line Level Confiuration"), h.DialogLog);
                line = new LineLevelProperties();
                Assert.True(line.GetData(h.Get<object>("m_remotedocument"), ref err), err);
                Assert.Equal(0, line.RowPartitionMode);
                Assert.Empty(line.HeaderConditions);
                Assert.Empty(line.FooterConditions);
            }
        }

        /// <summary>
        /// Rules of Delete Template and Template Properties: the template search is by the document's primary id, so on a
        /// document without a stored template the menus are off, Template Properties says so,
        /// and Delete Template deletes nothing (another profile template stays) and reports no
        /// error.
        /// </summary>
        [Fact]
        public void NoStoredTemplateIsReportedAndNothingDeleted()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                Assert.True((bool)h.Call("OpenDocument", "1002"), h.DialogLog);
                Assert.Equal("GLOBEX", h.Get<DocumentData>("m_documentdata").PrimaryData.Value);
                h.Call("helpToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.False(h.Get<ToolStripMenuItem>("mnuhelpTemplateProperties").Enabled);
                h.Call("toolsToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.False(h.Get<ToolStripMenuItem>("mnuDeleteTemplate").Enabled);

                h.Call("mnuhelpTemplateProperties_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 1 && h.Saw("does not have a stored template"), h.DialogLog);
                h.Answer(DialogResult.Yes);
                h.Call("mnuDeleteTemplate_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 2, h.DialogLog);
                Assert.Contains(Stored(h), k => k.PrimaryID == "ACME");
                Assert.Equal("1002", h.Get<DocumentData>("m_documentdata").Name);
            }
        }

        /// <summary>
        /// Rule of the line table extraction: extracting lines needs a table boundary; without one the server's refusal
        /// is shown and the line rows stay as they were.
        /// </summary>
        [Fact]
        public void ExtractLinesWithoutTableIsRefused()
        {
            using (ClientHarness h = new ClientHarness())
            {
                Open(h);
                h.Call("mnuResetLineExtraction_Click", null, EventArgs.Empty);
                int rows = h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridLineData").Rows.Count;
                h.Call("tbbtnLineExtract_Click", null, EventArgs.Empty);
                Assert.True(h.Dialogs.Count == 1 && h.Saw("Extract Line Data") && h.Saw("No table boundary"), h.DialogLog);
                Assert.Equal(rows, h.Get<Infragistics.Win.UltraWinGrid.UltraGrid>("ultraGridLineData").Rows.Count);
            }
        }
    }
}
