using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace DbPrint
{
    /// <summary>
    /// Prints the image files named in PrintRefs, one file per page, in list order. Each image is
    /// scaled to fit the page margins and keeps its aspect ratio.
    /// </summary>
    public class DbPrintHandler : PrintDocument
    {
        private List<string> m_printrefs = new List<string>();
        private int m_printidx = 0;

        public DbPrintHandler()
        {
        }

        public List<string> PrintRefs
        {
            get { return m_printrefs; }
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            m_printidx = 0;
            base.OnBeginPrint(e);
        }

        /// <summary>
        /// An empty list prints one blank page. A file that cannot be loaded throws, which ends
        /// the print job.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            if (m_printidx < m_printrefs.Count)
            {
                using (Image img = Image.FromFile(m_printrefs[m_printidx]))
                {
                    Rectangle area = e.MarginBounds;
                    float scale = Math.Min((float)area.Width / img.Width, (float)area.Height / img.Height);
                    int width = (int)(img.Width * scale);
                    int height = (int)(img.Height * scale);
                    int left = area.Left + (area.Width - width) / 2;
                    int top = area.Top + (area.Height - height) / 2;
                    e.Graphics.DrawImage(img, left, top, width, height);
                }
                m_printidx++;
            }
            e.HasMorePages = (m_printidx < m_printrefs.Count);
        }
    }
}
