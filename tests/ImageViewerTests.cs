/*
 * Tests the uctlImageViewer control inside a real, shown form, using PNG pages written to a
 * per-test temporary folder. Mouse input is simulated by invoking Control's protected mouse
 * handlers through reflection on the canvas, which is the first child of the viewer's Panel, so
 * coordinates are canvas pixels. The tests find where the page is painted by rendering the canvas
 * to a bitmap and scanning for the dark marker. They then check that drags in each banding mode
 * map back to image coordinates, and that clicks and drags on annotations raise the right events
 * with the right index. xUnit builds a new instance per test, so the constructor and Dispose give
 * every test a fresh form, viewer and folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DbImageViewer;
using Xunit;

namespace DbCapture.Tests
{
    [Collection("Sequential")]
    public class ImageViewerTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's files apart, and Dispose deletes the folder
        /// recursively.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "dbiv" + Guid.NewGuid().ToString("N"));
        readonly Form m_form = new Form();
        readonly uctlImageViewer m_viewer = new uctlImageViewer();

        public ImageViewerTests()
        {
            Directory.CreateDirectory(m_dir);
            m_form.ClientSize = new Size(440, 360);
            m_viewer.Dock = DockStyle.Fill;
            m_form.Controls.Add(m_viewer);
            // Showing the form and pumping messages creates handles and runs layout, so
            // View.ClientSize and canvas sizes are real before the tests read them.
            m_form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            m_form.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>A white page of the given size with one black rectangle.</summary>
        string MakeImage(int width, int height, Rectangle marker)
        {
            string path = Path.Combine(m_dir, Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, marker);
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// The first Panel among the viewer's children is taken as the scrolling view; if there is
        /// none, View is null and Canvas throws NullReferenceException.
        /// </summary>
        Panel View { get { foreach (Control c in m_viewer.Controls) if (c is Panel) return (Panel)c; return null; } }
        Control Canvas { get { return View.Controls[0]; } }

        void Mouse(string handler, MouseButtons button, int clicks, int x, int y)
        {
            // Invoking the protected On* method raises the canvas's mouse event directly, without
            // real input, with x and y in canvas coordinates.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Canvas, new object[] { new MouseEventArgs(button, clicks, x, y, 0) });
        }

        void Drag(Rectangle r)
        {
            // Press at the top-left corner, make one move with the left button held to the
            // bottom-right corner, and release there; the move passes 0 clicks, as a real move
            // does.
            Mouse("OnMouseDown", MouseButtons.Left, 1, r.Left, r.Top);
            Mouse("OnMouseMove", MouseButtons.Left, 0, r.Right, r.Bottom);
            Mouse("OnMouseUp", MouseButtons.Left, 1, r.Right, r.Bottom);
        }

        /// <summary>Where the black rectangle is painted on the canvas.</summary>
        Rectangle FindMarker()
        {
            Control canvas = Canvas;
            using (Bitmap bmp = new Bitmap(canvas.Width, canvas.Height))
            {
                // DrawToBitmap captures the canvas as painted, so the marker is found at its
                // on-screen scale and offset.
                canvas.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                // The sentinels stay at -1 when no pixel is dark, which makes the assertion below
                // fail instead of returning a bogus rectangle.
                int l = int.MaxValue, t = int.MaxValue, r = -1, b = -1;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        if (bmp.GetPixel(x, y).R < 100)
                        {
                            l = Math.Min(l, x); t = Math.Min(t, y); r = Math.Max(r, x); b = Math.Max(b, y);
                        }
                Assert.True(r >= 0, "marker not painted");
                // r and b are the last dark pixels, so adding 1 makes the rectangle's right and
                // bottom exclusive, as Rectangle expects.
                return Rectangle.FromLTRB(l, t, r + 1, b + 1);
            }
        }

        /// <summary>Drags over the painted marker in SelectRegion mode and returns what AnnotationCreated reports.</summary>
        Annotation DragOverMarker()
        {
            Annotation created = null;
            // The annotation is copied before the list is cleared, so the result survives and each
            // later drag starts with no annotations.
            AnnotationCreated h = (a, idx) => { created = m_viewer.Annotations[idx].Copy(); m_viewer.Annotations.Clear(); };
            m_viewer.BandingMode = uctlImageViewer.BandingEnums.SelectRegion;
            m_viewer.AnnotationCreated += h;
            Drag(FindMarker());
            // Unhooking stops later drags in the same test from overwriting created through this
            // closure.
            m_viewer.AnnotationCreated -= h;
            Assert.NotNull(created);
            return created;
        }

        static void AssertNear(Rectangle expected, Annotation a, int tol)
        {
            // The tolerance applies separately to left, top, width and height, in image pixels.
            Assert.True(Math.Abs(expected.Left - a.Left) <= tol && Math.Abs(expected.Top - a.Top) <= tol
                && Math.Abs(expected.Width - a.Width) <= tol && Math.Abs(expected.Height - a.Height) <= tol,
                string.Format("expected {0}, got {1},{2},{3},{4}", expected, a.Left, a.Top, a.Width, a.Height));
        }

        [Fact]
        public void FitPageFitWidthAndZoom_ADragOverThePaintedMarkerReportsItsImageRectangle()
        {
            // The page is 800×600 with the marker at (500,300), 100×80 in size; every check below
            // must map the drag back to those image numbers.
            Rectangle marker = new Rectangle(500, 300, 100, 80);
            m_viewer.FileName = MakeImage(800, 600, marker);
            Size client = View.ClientSize;

            m_viewer.FitPage = true;
            m_viewer.RefreshImage();
            // Fit-page keeps the aspect ratio, so the canvas fits inside the view and touches it
            // on at least one side, within 1 pixel.
            Assert.True(Canvas.Width <= client.Width && Canvas.Height <= client.Height);
            Assert.True(Math.Abs(Canvas.Width - client.Width) <= 1 || Math.Abs(Canvas.Height - client.Height) <= 1);
            // The looser tolerance of 4 allows for the shrunk scale, where one canvas pixel spans
            // more than one image pixel.
            AssertNear(marker, DragOverMarker(), 4);

            m_viewer.FitToWidth();
            Assert.InRange(Canvas.Width, View.ClientSize.Width - 1, View.ClientSize.Width);
            AssertNear(marker, DragOverMarker(), 3);

            int width = Canvas.Width;
            m_viewer.ZoomBy(1.25f);
            // With a fitted width of, for example, 420, the zoom must give 525 ± 2.
            Assert.InRange(Canvas.Width, (int)(width * 1.25) - 2, (int)(width * 1.25) + 2);
            AssertNear(marker, DragOverMarker(), 3);

            // In Zoom mode a drag over the marker zooms so that region fills the view. The painted
            // marker then fits the view and covers over 90% of it in one dimension, and at that
            // large scale a SelectRegion drag maps back within 1 pixel.
            m_viewer.BandingMode = uctlImageViewer.BandingEnums.Zoom;
            Drag(FindMarker());
            Rectangle shown = FindMarker();
            Assert.True(shown.Width <= View.Width && shown.Height <= View.Height);
            Assert.True(shown.Width > View.Width * 0.9 || shown.Height > View.Height * 0.9);
            AssertNear(marker, DragOverMarker(), 1);
        }

        [Fact]
        public void Click_OnAnAnnotationRaisesSelectedAndDoubleClickedWithItsIndex()
        {
            m_viewer.FileName = MakeImage(400, 300, new Rectangle(0, 0, 1, 1));
            // At actual size canvas pixels equal image pixels, so the mouse points below are also
            // annotation coordinates.
            m_viewer.ActualSize();
            m_viewer.DisplayAnnotations = true;
            // (140,120) lies only inside the second rectangle (100–180, 100–140), at index 1, and
            // (270,70) lies only inside the third (250–290, 50–90), at index 2.
            foreach (Rectangle r in new[] { new Rectangle(10, 10, 50, 50), new Rectangle(100, 100, 80, 40), new Rectangle(250, 50, 40, 40) })
                m_viewer.Annotations.Add(new Annotation { Type = 5, Left = r.Left, Top = r.Top, Width = r.Width, Height = r.Height });
            m_viewer.RefreshImage();

            int selected = -1, doubled = -1;
            MouseEventArgs args = null;
            m_viewer.AnnotationSelected += (s, e, a, idx) => { selected = idx; args = e; };
            m_viewer.AnnotationDoubleClicked += (s, e, a, idx) => doubled = idx;
            Mouse("OnMouseDown", MouseButtons.Right, 1, 140, 120);
            Mouse("OnMouseUp", MouseButtons.Right, 1, 140, 120);
            Assert.Equal(1, selected);
            Assert.Equal(MouseButtons.Right, args.Button);
            // The event reports the location in the viewer's client coordinates, not the canvas's,
            // so the test converts the canvas point through screen coordinates to compare.
            Assert.Equal(m_viewer.PointToClient(Canvas.PointToScreen(new Point(140, 120))), args.Location);

            Mouse("OnMouseDoubleClick", MouseButtons.Left, 2, 270, 70);
            Assert.Equal(2, doubled);
        }

        [Fact]
        public void Drag_OfASelectedAnnotationMovesOrResizesItAndRaisesEdited()
        {
            m_viewer.FileName = MakeImage(400, 300, new Rectangle(0, 0, 1, 1));
            m_viewer.ActualSize();
            m_viewer.DisplayAnnotations = true;
            m_viewer.BandingMode = uctlImageViewer.BandingEnums.SelectRegion;
            m_viewer.Annotations.Add(new Annotation { Type = 5, Left = 10, Top = 10, Width = 50, Height = 50 });
            m_viewer.Annotations.Add(new Annotation { Type = 5, Left = 100, Top = 100, Width = 80, Height = 40, Selected = true });
            m_viewer.RefreshImage();
            int edited = -1, created = 0;
            m_viewer.AnnotationEdited += (a, idx) => edited = idx;
            m_viewer.AnnotationCreated += (a, idx) => created++;

            // The drag starts inside the selected annotation at (140,120) and ends at (160,130).
            // It moves the annotation by (20,10), from (100,100) to (120,110), and leaves its
            // 80×40 size as it was.
            Drag(new Rectangle(140, 120, 20, 10));
            Assert.Equal(1, edited);
            Assert.Equal(new Rectangle(120, 110, 80, 40), new Rectangle(m_viewer.Annotations[1].Left, m_viewer.Annotations[1].Top, m_viewer.Annotations[1].Width, m_viewer.Annotations[1].Height));

            // The drag starts at (200,150), which is exactly the moved annotation's bottom-right
            // corner (120+80, 110+40). It therefore resizes by (30,20) to 110×60 and keeps the
            // top-left at (120,110).
            Drag(new Rectangle(200, 150, 30, 20));
            Assert.Equal(new Rectangle(120, 110, 110, 60), new Rectangle(m_viewer.Annotations[1].Left, m_viewer.Annotations[1].Top, m_viewer.Annotations[1].Width, m_viewer.Annotations[1].Height));
            // Even in SelectRegion mode, dragging a selected annotation edits it and never creates
            // a new region.
            Assert.Equal(0, created);
        }
    }
}
