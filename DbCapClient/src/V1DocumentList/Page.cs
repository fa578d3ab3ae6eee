/*
 * Plain data holder for one document sheet: every property reads and writes its own field with no
 * checks, no conversion and no link between the front and back values.
 */
namespace V1DocumentList
{
    /// <summary>
    /// One sheet of a document: its front side and, for a two-sided sheet, its back side, each
    /// with a name, a local file, a rotation and a side position. The back name stays null for a
    /// one-sided sheet.
    /// </summary>
    public class Page
    {
        /// <summary>
        /// A new Page has null names and file names and zero rotations and positions until the
        /// caller sets them.
        /// </summary>
        private string m_frontname;
        private string m_frontfilename;
        /// <summary>
        /// Rotation and position values are stored as given, with no range check or normalisation,
        /// so any int, negative included, is accepted.
        /// </summary>
        private int m_frontrotation;
        private int m_frontposition;
        private string m_backname;
        private string m_backfilename;
        private int m_backrotation;
        private int m_backposition;

        public Page()
        {
        }

        /// <summary>
        /// Front and back properties are independent pairs of accessors; setting a front value
        /// never changes a back one.
        /// </summary>
        public string FrontName
        {
            get
            {
                return m_frontname;
            }
            set
            {
                m_frontname = value;
            }
        }

        public string FrontFileName
        {
            get
            {
                return m_frontfilename;
            }
            set
            {
                m_frontfilename = value;
            }
        }

        public int FrontRotation
        {
            get
            {
                return m_frontrotation;
            }
            set
            {
                m_frontrotation = value;
            }
        }

        public int FrontPosition
        {
            get
            {
                return m_frontposition;
            }
            set
            {
                m_frontposition = value;
            }
        }

        /// <summary>
        /// The int back fields read 0 whether or not a back side exists, so BackName is the value
        /// that tells the two cases apart.
        /// </summary>
        public string BackName
        {
            get
            {
                return m_backname;
            }
            set
            {
                m_backname = value;
            }
        }

        public string BackFileName
        {
            get
            {
                return m_backfilename;
            }
            set
            {
                m_backfilename = value;
            }
        }

        public int BackRotation
        {
            get
            {
                return m_backrotation;
            }
            set
            {
                m_backrotation = value;
            }
        }

        public int BackPosition
        {
            get
            {
                return m_backposition;
            }
            set
            {
                m_backposition = value;
            }
        }
    }
}
