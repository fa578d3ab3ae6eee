/*
 * A user control stacks a header label over a scrolling panel that holds a canvas sized to the
 * zoomed, turned image. Setting FileName or Rotation rebuilds the shown image, and every size,
 * zoom or fit change goes through LayoutCanvas, which recomputes zoom, canvas size, position and
 * header text. Annotations are stored in unturned-image pixels; Turn maps them into the shown
 * image, and ToCanvas and ToImage convert between shown-image and canvas pixels. The mouse
 * handlers run a drag state machine (band, move, resize) that is set on press, updated on move and
 * cleared on release, which then raises the created or edited event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DbImageViewer
{
    /// <summary>
    /// Page viewer: shows one image fitted, zoomed or rotated in a scrolling view, draws the
    /// annotations over it and lets the user band a zoom rectangle, draw new regions and move or
    /// resize the selected ones. Annotation coordinates, ImageWidth and ImageHeight are pixels of
    /// the unturned image; the view turns them with the page.
    /// </summary>
    public class uctlImageViewer : UserControl
    {
        /// <summary>
        /// The values 0 to 3 line up with RotateFlipType's RotateNoneFlipNone, Rotate90FlipNone,
        /// Rotate180FlipNone and Rotate270FlipNone, which BuildImage relies on when it casts; None
        /// and ndegrees000 are the same value.
        /// </summary>
        public enum RotationEnums { None = 0, ndegrees000 = 0, ndegrees090, ndegrees180, ndegrees270 }
        public enum BandingEnums { None, Zoom, SelectRegion }
        public enum AnnotationEnum { Zoom }

        enum FitEnum { None, Page, Width }
        enum DragEnum { None, Band, Move, Resize }

        /// <summary>Drawing surface the size of the zoomed image.</summary>
        class Canvas : Control
        {
            public Canvas()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            }
        }

        public event AnnotationCreated AnnotationCreated;
        public event AnnotationEdited AnnotationEdited;
        public event AnnotationSelected AnnotationSelected;
        public event AnnotationDoubleClicked AnnotationDoubleClicked;

        /// <summary>
        /// Half the side of the resize grip square, in canvas pixels; the grip is centred on an
        /// annotation's bottom-right corner.
        /// </summary>
        const int GRIP = 5;

        Label m_header = new Label();
        Panel m_view = new Panel();
        Canvas m_canvas = new Canvas();
        Annotations m_annotations = new Annotations();
        /// <summary>
        /// m_original is the unturned image owned by this control; m_image is what is drawn, the
        /// same object when there is no rotation and a separately disposed turned copy otherwise.
        /// </summary>
        Image m_original = null;
        Image m_image = null;
        string m_filename = "";
        RotationEnums m_rotation = RotationEnums.ndegrees000;
        FitEnum m_fit = FitEnum.Page;
        /// <summary>
        /// Canvas pixels per image pixel, kept between 0.02 and 20 by SetZoom; LayoutCanvas
        /// overwrites it while a fit mode is on.
        /// </summary>
        float m_zoom = 1f;
        bool m_multipage = false;
        int m_pageidx = 0;
        int m_pagescount = 0;
        InterpolationMode m_interpolation = InterpolationMode.Default;

        /// <summary>
        /// m_dragstart and m_band are in canvas pixels, m_dragorig holds the dragged annotation in
        /// shown-image pixels, and m_dragidx indexes m_annotations.
        /// </summary>
        DragEnum m_drag = DragEnum.None;
        Point m_dragstart;
        Rectangle m_band;
        Rectangle m_dragorig;
        int m_dragidx = -1;
        /// <summary>
        /// Set once a move or resize has shifted by at least one image pixel, so a plain click on a
        /// selected annotation raises no edit event.
        /// </summary>
        bool m_dragchanged = false;

        public uctlImageViewer()
        {
            m_header.Dock = DockStyle.Top;
            m_header.Height = 18;
            m_view.Dock = DockStyle.Fill;
            m_view.AutoScroll = true;
            m_view.BackColor = SystemColors.AppWorkspace;
            m_canvas.Visible = false;
            m_view.Controls.Add(m_canvas);
            // m_header is added last, so it is docked first along the top and m_view fills the
            // space left below it.
            Controls.Add(m_view);
            Controls.Add(m_header);
            m_view.Resize += delegate { LayoutCanvas(); };
            m_canvas.Paint += Canvas_Paint;
            m_canvas.MouseDown += Canvas_MouseDown;
            m_canvas.MouseMove += Canvas_MouseMove;
            m_canvas.MouseUp += Canvas_MouseUp;
            m_canvas.MouseDoubleClick += Canvas_MouseDoubleClick;
        }

        #region Properties

        /// <summary>
        /// Image file shown; "" clears the view. With MultiPage the frame PageIdx is shown.
        /// </summary>
        public string FileName
        {
            get { return m_filename; }
            set
            {
                m_filename = value ?? "";
                if (m_original != null) m_original.Dispose();
                m_original = null;
                m_pagescount = 0;
                if (m_filename != "")
                {
                    // Read through a copy so the file is not kept locked while it is shown.
                    using (Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes(m_filename))))
                    {
                        m_pagescount = img.GetFrameCount(FrameDimension.Page);
                        // Frame 0 is already active after loading, so only a later frame that
                        // exists is selected; an out-of-range PageIdx falls back to the first
                        // frame.
                        if (m_multipage && m_pageidx > 0 && m_pageidx < m_pagescount)
                            img.SelectActiveFrame(FrameDimension.Page, m_pageidx);
                        // new Bitmap copies the selected frame into a single-frame bitmap, so the
                        // source image can be disposed at the end of the using block.
                        m_original = new Bitmap(img);
                    }
                }
                BuildImage();
            }
        }

        /// <summary>Quarter turns clockwise.</summary>
        public RotationEnums Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; BuildImage(); }
        }

        /// <summary>Width of the unturned image, -1 with no image.</summary>
        public int ImageWidth { get { return m_original == null ? -1 : m_original.Width; } }

        /// <summary>Height of the unturned image, -1 with no image.</summary>
        public int ImageHeight { get { return m_original == null ? -1 : m_original.Height; } }

        public bool FitPage
        {
            get { return m_fit == FitEnum.Page; }
            // Setting false also turns off fit to width, since both share m_fit; the change takes
            // effect at the next layout.
            set { m_fit = value ? FitEnum.Page : FitEnum.None; }
        }

        public Annotations Annotations { get { return m_annotations; } }
        public bool DisplayAnnotations { get; set; }
        public BandingEnums BandingMode { get; set; }
        public AnnotationEnum NewAnnotationMode { get; set; }
        public bool AnnotationContextMenu { get; set; }
        public string FontName { get; set; } = "Arial";
        public int FontSize { get; set; } = 20;
        public Color NoteBackColor { get; set; } = Color.Yellow;
        public Color NoteForeColor { get; set; } = Color.Black;
        public short HighlightAlpha { get; set; } = 100;
        public bool HighlightAnnotations { get; set; }

        public bool DisplayHeader
        {
            get { return m_header.Visible; }
            set { m_header.Visible = value; }
        }

        public InterpolationMode InterpolationMode
        {
            get { return m_interpolation; }
            set { m_interpolation = value; m_canvas.Invalidate(); }
        }

        public bool MultiPage { get { return m_multipage; } set { m_multipage = value; } }
        /// <summary>
        /// Changing PageIdx or MultiPage does not reload; the frame is picked only when FileName is
        /// next set, and each load overwrites PagesCount.
        /// </summary>
        public int PageIdx { get { return m_pageidx; } set { m_pageidx = value; } }
        public int PagesCount { get { return m_pagescount; } set { m_pagescount = value; } }

        #endregion

        #region Zoom and view

        public void ZoomBy(float factor)
        {
            // The centre is read before the zoom changes and restored after, so zooming keeps the
            // same image point in the middle of the view.
            Point c = ViewCentre();
            // Fit mode is dropped first, or LayoutCanvas would replace the new zoom with the
            // fitted one.
            m_fit = FitEnum.None;
            SetZoom(m_zoom * factor);
            CentreOn(c);
        }

        public void FitToWidth()
        {
            m_fit = FitEnum.Width;
            LayoutCanvas();
        }

        public void ActualSize()
        {
            m_fit = FitEnum.None;
            SetZoom(1f);
        }

        /// <summary>
        /// Lays the image out again (applying FitPage or fit to width) and repaints it with the
        /// annotations.
        /// </summary>
        public void RefreshImage()
        {
            LayoutCanvas();
            m_canvas.Invalidate();
        }

        /// <summary>
        /// Scrolls the view so the given image rectangle is visible, when it is not already.
        /// </summary>
        public void AdjustViewPort(int left, int top, int width, int height)
        {
            if (m_image == null) return;
            // The request is in unturned-image pixels; seen is the visible part of the canvas,
            // since a scrolled canvas has a negative Left and Top.
            Rectangle r = ToCanvas(Turn(new Rectangle(left, top, width, height)));
            Rectangle seen = new Rectangle(new Point(-m_canvas.Left, -m_canvas.Top), ViewSize());
            if (seen.Contains(r)) return;
            // When any part is hidden, the view scrolls to put the rectangle's top-left 20 canvas
            // pixels in from the corner, but never below zero.
            m_view.AutoScrollPosition = new Point(Math.Max(0, r.Left - 20), Math.Max(0, r.Top - 20));
        }

        void BuildImage()
        {
            // Only a turned copy is disposed here; when m_image is the original, that image
            // belongs to FileName.
            if (m_image != null && m_image != m_original) m_image.Dispose();
            m_image = m_original;
            if (m_original != null && m_rotation != RotationEnums.ndegrees000)
            {
                m_image = new Bitmap(m_original);
                // Example: with ndegrees090 the cast gives Rotate90FlipNone, turning a 1000 by 600
                // page into 600 by 1000.
                m_image.RotateFlip((RotateFlipType)(int)m_rotation);
            }
            LayoutCanvas();
            m_canvas.Invalidate();
        }

        void SetZoom(float zoom)
        {
            m_zoom = Math.Max(0.02f, Math.Min(20f, zoom));
            LayoutCanvas();
            m_canvas.Invalidate();
        }

        /// <summary>
        /// Works out the zoom for the fit mode, sizes the canvas to the zoomed image and centres
        /// it where it is smaller than the view.
        /// </summary>
        void LayoutCanvas()
        {
            if (m_image == null) { m_header.Text = ""; m_canvas.Visible = false; return; }
            Size avail = m_view.Size;
            if (avail.Width < 1 || avail.Height < 1) return;
            // Example: an 800 by 600 view and a 1600 by 1000 image give min(0.5, 0.6) = 0.5, an
            // 800 by 500 canvas.
            if (m_fit == FitEnum.Page)
                m_zoom = Math.Min((float)avail.Width / m_image.Width, (float)avail.Height / m_image.Height);
            else if (m_fit == FitEnum.Width)
            {
                m_zoom = (float)avail.Width / m_image.Width;
                // If the fitted height needs a vertical scroll bar, that bar takes up width, so
                // the zoom is worked out again on the narrower area.
                if (m_image.Height * m_zoom > avail.Height)
                    m_zoom = (float)(avail.Width - SystemInformation.VerticalScrollBarWidth) / m_image.Width;
            }
            Size sz = new Size(Math.Max(1, (int)(m_image.Width * m_zoom)), Math.Max(1, (int)(m_image.Height * m_zoom)));
            m_canvas.Size = sz;
            m_view.AutoScrollMinSize = sz;
            Size client = ViewSize();
            // A canvas smaller than the view is centred, 50 pixels down in the example above; a
            // larger one sits at AutoScrollPosition, which the panel reports as negative offsets,
            // so the current scroll is kept.
            m_canvas.Location = new Point(sz.Width < client.Width ? (client.Width - sz.Width) / 2 : m_view.AutoScrollPosition.X,
                sz.Height < client.Height ? (client.Height - sz.Height) / 2 : m_view.AutoScrollPosition.Y);
            m_canvas.Visible = true;
            m_header.Text = string.Format("{0}  {1} x {2}  {3}%",
                Path.GetFileName(m_filename), ImageWidth, ImageHeight, (int)Math.Round(m_zoom * 100));
        }

        /// <summary>
        /// Part of the view the image shows in: the view less the scroll bars the canvas needs.
        /// </summary>
        Size ViewSize()
        {
            Size avail = m_view.Size;
            // The scroll bars depend on each other: a vertical bar narrows the width so a
            // horizontal one may be needed, which in turn shortens the height, so v is tested
            // again.
            bool v = m_canvas.Height > avail.Height;
            bool h = m_canvas.Width > avail.Width - (v ? SystemInformation.VerticalScrollBarWidth : 0);
            v = v || m_canvas.Height > avail.Height - (h ? SystemInformation.HorizontalScrollBarHeight : 0);
            return new Size(avail.Width - (v ? SystemInformation.VerticalScrollBarWidth : 0),
                avail.Height - (h ? SystemInformation.HorizontalScrollBarHeight : 0));
        }

        /// <summary>Image point at the centre of the view.</summary>
        Point ViewCentre()
        {
            Size view = ViewSize();
            // Subtracting m_canvas.Left turns the view centre into a canvas point, since Left is
            // negative when scrolled and positive when centred.
            return ToImage(new Point(view.Width / 2 - m_canvas.Left, view.Height / 2 - m_canvas.Top));
        }

        /// <summary>Scrolls so the image point is at the centre of the view.</summary>
        void CentreOn(Point pt)
        {
            Size view = ViewSize();
            // The AutoScrollPosition setter takes positive offsets, the reverse of what its getter
            // returns.
            m_view.AutoScrollPosition = new Point(Math.Max(0, (int)(pt.X * m_zoom) - view.Width / 2),
                Math.Max(0, (int)(pt.Y * m_zoom) - view.Height / 2));
        }

        Point ToImage(Point pt)
        {
            // The result is in shown-image pixels, not unturned ones; callers compare it with
            // Turn(...) rectangles or pass it through Unturn.
            return new Point((int)Math.Round(pt.X / m_zoom), (int)Math.Round(pt.Y / m_zoom));
        }

        /// <summary>
        /// Turns a rectangle of the unturned image into the shown image (quarters clockwise turns
        /// of a w x h image); Unturn maps it back.
        /// </summary>
        static Rectangle Turn(Rectangle r, int quarters, int w, int h)
        {
            for (int i = 0; i < quarters; i++)
            {
                // One clockwise quarter turn maps a point (x, y) to (h - y, x). Example: in a 100
                // by 50 image, (10, 5, 20, 10) becomes (35, 10, 10, 20) in the 50 by 100 result,
                // and w and h swap for the next turn.
                r = new Rectangle(h - r.Bottom, r.Left, r.Height, r.Width);
                int t = w; w = h; h = t;
            }
            return r;
        }

        Rectangle Turn(Rectangle r) { return Turn(r, (int)m_rotation, m_original.Width, m_original.Height); }

        /// <summary>
        /// Turning the rest of the way round undoes the rotation: 90 degrees is undone by three
        /// more turns, starting from the turned image's size.
        /// </summary>
        Rectangle Unturn(Rectangle r) { return Turn(r, (4 - (int)m_rotation) % 4, m_image.Width, m_image.Height); }

        Rectangle ToCanvas(Rectangle r)
        {
            return Rectangle.FromLTRB((int)Math.Round(r.Left * m_zoom), (int)Math.Round(r.Top * m_zoom),
                (int)Math.Round(r.Right * m_zoom), (int)Math.Round(r.Bottom * m_zoom));
        }

        #endregion

        #region Drawing

        void Canvas_Paint(object sender, PaintEventArgs e)
        {
            if (m_image == null) return;
            Graphics g = e.Graphics;
            g.InterpolationMode = m_interpolation;
            // The image is stretched over the whole canvas, so the canvas size set by LayoutCanvas
            // is what applies the zoom.
            g.DrawImage(m_image, new Rectangle(Point.Empty, m_canvas.Size));
            if (DisplayAnnotations)
            {
                foreach (Annotation a in m_annotations)
                {
                    if (a.Deleted || !a.Visible) continue;
                    Rectangle r = ToCanvas(Turn(new Rectangle(a.Left, a.Top, a.Width, a.Height)));
                    // Color.FromArgb rejects alpha outside 0 to 255, so BackAlpha and
                    // HighlightAlpha are clamped first.
                    using (Brush b = new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, a.BackAlpha)), a.BackColor)))
                        g.FillRectangle(b, r);
                    if (HighlightAnnotations && a.IsHighlighted)
                        using (Brush b = new SolidBrush(Color.FromArgb(Math.Max((short)0, Math.Min((short)255, HighlightAlpha)), Color.Red)))
                            g.FillRectangle(b, r);
                    using (Pen p = new Pen(a.Selected ? Color.Blue : a.BackColor, a.Selected ? 2 : 1))
                        g.DrawRectangle(p, r);
                    if (a.Selected)
                        g.FillRectangle(Brushes.Blue, r.Right - GRIP, r.Bottom - GRIP, GRIP * 2, GRIP * 2);
                }
            }
            if (m_drag == DragEnum.Band)
                using (Pen p = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                    g.DrawRectangle(p, m_band);
        }

        #endregion

        #region Mouse

        /// <summary>
        /// Index of the top-most shown annotation under the image point, or -1. A disabled
        /// annotation is still clicked and double-clicked; it only cannot be moved or resized.
        /// </summary>
        int HitAnnotation(Point pt)
        {
            if (!DisplayAnnotations) return -1;
            // The search runs from the end because later annotations are painted later and so lie
            // on top.
            for (int i = m_annotations.Count - 1; i >= 0; i--)
            {
                Annotation a = m_annotations[i];
                if (!a.Deleted && a.Visible
                    && Turn(new Rectangle(a.Left, a.Top, a.Width, a.Height)).Contains(pt))
                    return i;
            }
            return -1;
        }

        /// <summary>The mouse event in this control's client coordinates.</summary>
        MouseEventArgs ToControl(MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X + m_canvas.Left + m_view.Left, e.Y + m_canvas.Top + m_view.Top, e.Delta);
        }

        void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_image == null) return;
            Point pt = ToImage(e.Location);
            int idx = HitAnnotation(pt);
            if (idx < 0)
            {
                // The grip of a selected annotation lies partly outside it.
                for (int i = m_annotations.Count - 1; i >= 0 && idx < 0; i--)
                {
                    Annotation a = m_annotations[i];
                    Rectangle r = ToCanvas(Turn(new Rectangle(a.Left, a.Top, a.Width, a.Height)));
                    // The grip is tested in canvas pixels against the raw mouse point, so its size
                    // stays GRIP on screen at any zoom.
                    if (DisplayAnnotations && a.Selected && a.Enabled && a.Visible && !a.Deleted
                        && new Rectangle(r.Right - GRIP, r.Bottom - GRIP, GRIP * 2, GRIP * 2).Contains(e.Location))
                        idx = i;
                }
            }
            // Selection is reported for any mouse button and before any drag starts; dragging
            // itself is only for the left button.
            if (idx >= 0 && AnnotationSelected != null)
                AnnotationSelected(this, ToControl(e), m_annotations[idx], idx);
            if (e.Button != MouseButtons.Left) return;
            m_dragstart = e.Location;
            m_dragchanged = false;
            // Only an annotation already selected and enabled can be dragged; a press on another
            // one, or on empty canvas, starts a band if a banding mode is set.
            if (idx >= 0 && idx < m_annotations.Count && m_annotations[idx].Selected && m_annotations[idx].Enabled)
            {
                Annotation a = m_annotations[idx];
                m_dragidx = idx;
                m_dragorig = Turn(new Rectangle(a.Left, a.Top, a.Width, a.Height));
                Rectangle r = ToCanvas(m_dragorig);
                // Within GRIP pixels of the bottom-right corner in both directions means resize;
                // anywhere else on the annotation means move.
                m_drag = Math.Abs(e.X - r.Right) <= GRIP && Math.Abs(e.Y - r.Bottom) <= GRIP ? DragEnum.Resize : DragEnum.Move;
            }
            else if (BandingMode != BandingEnums.None)
            {
                m_drag = DragEnum.Band;
                m_band = new Rectangle(e.Location, Size.Empty);
            }
        }

        void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_drag == DragEnum.None) return;
            Point p = new Point(Math.Max(0, Math.Min(m_canvas.Width, e.X)), Math.Max(0, Math.Min(m_canvas.Height, e.Y)));
            if (m_drag == DragEnum.Band)
            {
                m_band = Rectangle.FromLTRB(Math.Min(m_dragstart.X, p.X), Math.Min(m_dragstart.Y, p.Y),
                    Math.Max(m_dragstart.X, p.X), Math.Max(m_dragstart.Y, p.Y));
            }
            else if (m_dragidx < m_annotations.Count)
            {
                Annotation a = m_annotations[m_dragidx];
                // The offset is measured from the press point and applied to m_dragorig each time,
                // so rounding does not build up over many moves. Example: at zoom 0.5 a 30-pixel
                // mouse move is 60 image pixels.
                int dx = (int)Math.Round((p.X - m_dragstart.X) / m_zoom);
                int dy = (int)Math.Round((p.Y - m_dragstart.Y) / m_zoom);
                Rectangle r = m_dragorig;
                if (m_drag == DragEnum.Move)
                {
                    r.X = Math.Max(0, Math.Min(m_image.Width - r.Width, r.Left + dx));
                    r.Y = Math.Max(0, Math.Min(m_image.Height - r.Height, r.Top + dy));
                }
                else
                {
                    r.Width = Math.Max(1, r.Width + dx);
                    r.Height = Math.Max(1, r.Height + dy);
                }
                // The result is turned back so the annotation keeps unturned-image coordinates
                // whatever the rotation.
                r = Unturn(r);
                a.Left = r.Left;
                a.Top = r.Top;
                a.Width = r.Width;
                a.Height = r.Height;
                m_dragchanged = m_dragchanged || dx != 0 || dy != 0;
            }
            m_canvas.Invalidate();
        }

        void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            DragEnum drag = m_drag;
            if (drag == DragEnum.None) return;
            // Replaying the move applies the release position, in case no move event arrived for
            // it.
            Canvas_MouseMove(sender, e);
            m_drag = DragEnum.None;
            m_canvas.Invalidate();
            if (drag == DragEnum.Band)
            {
                // A click without a drag makes no region.
                if (m_band.Width < 3 || m_band.Height < 3) return;
                Point tl = ToImage(m_band.Location);
                // The bottom-right corner is limited to the image; the top-left is already
                // non-negative because the band was clamped to the canvas.
                Point br = ToImage(new Point(m_band.Right, m_band.Bottom));
                br = new Point(Math.Min(m_image.Width, br.X), Math.Min(m_image.Height, br.Y));
                if (BandingMode == BandingEnums.Zoom)
                {
                    m_fit = FitEnum.None;
                    // The zoomed image will mostly need both scroll bars.
                    Size view = m_view.Size - new Size(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
                    // Example: with 800 by 600 left after the bars and a band covering 200 by 100
                    // image pixels, the zoom is min(4, 6) = 4, and the band's centre is then
                    // scrolled to the middle.
                    SetZoom(Math.Min((float)view.Width / Math.Max(1, br.X - tl.X), (float)view.Height / Math.Max(1, br.Y - tl.Y)));
                    CentreOn(new Point((tl.X + br.X) / 2, (tl.Y + br.Y) / 2));
                }
                else if (BandingMode == BandingEnums.SelectRegion)
                {
                    // The band is in shown-image pixels and is turned back before it is stored,
                    // like any other annotation.
                    Rectangle r = Unturn(Rectangle.FromLTRB(tl.X, tl.Y, br.X, br.Y));
                    Annotation a = new Annotation();
                    a.Type = 5;
                    a.Left = r.Left;
                    a.Top = r.Top;
                    a.Width = r.Width;
                    a.Height = r.Height;
                    a.Selected = true;
                    m_annotations.Add(a);
                    m_canvas.Invalidate();
                    // The new annotation is last in the list, so Count - 1 is its index.
                    if (AnnotationCreated != null)
                        AnnotationCreated(a, m_annotations.Count - 1);
                }
            }
            else if (m_dragchanged && m_dragidx < m_annotations.Count && AnnotationEdited != null)
            {
                // An edit event is raised only for a move or resize that changed something, and
                // only once, at release.
                AnnotationEdited(m_annotations[m_dragidx], m_dragidx);
            }
        }

        void Canvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_image == null) return;
            int idx = HitAnnotation(ToImage(e.Location));
            if (idx >= 0 && AnnotationDoubleClicked != null)
                AnnotationDoubleClicked(this, ToControl(e), m_annotations[idx], idx);
        }

        #endregion
    }
}
