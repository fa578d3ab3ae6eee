using System.Drawing;

namespace DbImageViewer
{
    /// <summary>
    /// A zone drawn over the viewer's image. Left, Top, Width and Height are image pixels of the
    /// page as displayed (after rotation).
    /// </summary>
    public class Annotation
    {
        public int Type = 0;
        public string Name = "";
        public string Tag = "";
        public int Left = 0;
        public int Top = 0;
        public int Width = 0;
        public int Height = 0;
        public bool Selected = false;
        public bool Enabled = true;
        public bool Deleted = false;
        public bool Visible = true;
        public bool IsHighlighted = false;
        public Color BackColor = Color.Yellow;
        public int BackAlpha = 150;

        /// <summary>
        /// Returns a detached copy of this annotation.
        /// </summary>
        public Annotation Copy()
        {
            return (Annotation)MemberwiseClone();
        }
    }
}
