/*
 * Plain holder for a tag key: a name, a display name, a data type, and row and tag indexes, with
 * no logic. All values start empty or zero.
 */
using System;

namespace DbCapClient
{
    public class TagKey
    {
        string m_name = "";
        string m_displayname = "";
        int m_rowindex = 0;
        int m_tagindex = 0;
        int m_datatype = 0;
        public TagKey()
        {
        }

        public Int32 DataType { get { return m_datatype; }set { m_datatype = value; } }
        public string DisplayName { get { return m_displayname; } set { m_displayname = value; } }
        public Int32 RowIndex { get { return m_rowindex; } set { m_rowindex = value; } }
        public Int32 TagIndex { get { return m_tagindex; } set { m_tagindex = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
    
    }
}
