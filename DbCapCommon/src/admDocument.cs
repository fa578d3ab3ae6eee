/*
 * Holds a list of admTag entries with a status code and message, and looks up tags by name.
 */
using System;
using System.Collections.Generic;

namespace DbCapCommon
{
    public class admDocument
    {
        private string m_statusmessage = "";
        private int m_status = 0;
        private List<admTag> m_tags = new List<admTag>();
        public List<admTag> Tags
        {
            get { return (m_tags); }
            set { m_tags = value; }
        }
        public int Status
        {
            get { return (m_status); }
            set { m_status = value; }
        }
        public string StatusMessage
        {
            get { return (m_statusmessage); }
            set { m_statusmessage = value; }
        }
        /// <summary>
        /// Matches names case-insensitively by upper-casing both sides. With duplicate names the
        /// first in list order wins, and null is returned when none match.
        /// </summary>
        public admTag FindTag(string name)
        {
            List<admTag> list = m_tags.FindAll(tagtest => tagtest.Name.ToUpper() == name.ToUpper());
            if (list.Count == 0)
            {
                return null;
            }
            return list[0];
        }
    }
}
