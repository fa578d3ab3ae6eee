/*
 * Holds the values that describe a detection key: an integer display index, plus strings for the
 * type and the display name. Each property reads and writes its own private field directly.
 */
using System;

namespace TemplateManager
{
    public class TemplateDetectKey
    {
        /// <summary>
        /// Starts at 0. The setters below accept any value, with no range or null check.
        /// </summary>
        int m_displayindex = 0;
        public int DisplayIndex
        {
            get ///< get DisplayIndex
            {
                return m_displayindex;
            }
            set ///< set DisplayIndex
            {
                m_displayindex = value;
            }

        }
        private string m_type = "";
        public string Type
        {
            get ///< get Type
            {
                return m_type;
            }
            set ///< set Type
            {
                m_type = value;
            }

        }

        private string m_displayname = "";
        public string DisplayName
        {
            get ///< get DisplayName
            {
                return m_displayname;
            }
            set ///< set DisplayName
            {
                m_displayname = value;
            }

        }

    }
}
