using System;
using System.Collections.Generic;
using DbCapCommon;

namespace DbCapClient
{
    /// <summary>
    /// Table extraction of one page: the table box, where its data is read from, the top and
    /// bottom anchors and the column boundaries, filled from the capture service's string arrays.
    /// </summary>
    public class TableExtractData
    {
        int m_left = 0;
        int m_top = 0;
        int m_width = 0;
        int m_height = 0;
        int m_datalocation = 0;
        int m_pageextract = 0;
        Anchor m_topanchor = new Anchor();
        Anchor m_bottomanchor = new Anchor();
        List<ColumnData> m_columns = new List<ColumnData>();

        public TableExtractData()
        {
        }

        /// <summary>
        /// Returns -1 when a remote call fails, 0 when the service returns at most one entry,
        /// meaning the page has no table extraction, and 1 once the table and both anchors are
        /// read.
        /// </summary>
        public int GetData(object objdoc, int pageidx, ref string strerrmsg)
        {
            string[] arrdata;
            if (ClientIf.TryGetTableExtractData(objdoc, pageidx, out arrdata, ref strerrmsg) == false)
            {
                Console.WriteLine("Get remote table extract data, TryGetTableExtractData failed");
                return -1;
            }
            if (arrdata.Length <= 1)
                return 0; //No data
            SetData(arrdata);
            if (!m_topanchor.GetTableExtractData(objdoc, pageidx, true, ref strerrmsg))
            {
                return -1;
            }
            if (!m_bottomanchor.GetTableExtractData(objdoc, pageidx, false, ref strerrmsg))
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Entries 0 to 8 are the table's page, left, top, width, height, data location, sheet
        /// index, page extract and column count; each column then takes name, left, top, width
        /// and height. The page, sheet index and the columns' top and height are skipped, as a
        /// column spans the table's height. A number that does not parse keeps its previous
        /// value; a column count that does not parse reads no columns.
        /// </summary>
        private void SetData(string[] arrdata)
        {
            int idx = 1;
            int val = 0;
            int numcolumns = 0;
            if (int.TryParse(arrdata[idx++], out val))
            {
                m_left = val;
            }
            if (int.TryParse(arrdata[idx++], out val))
            {
                m_top = val;
            }
            if (int.TryParse(arrdata[idx++], out val))
            {
                m_width = val;
            }
            if (int.TryParse(arrdata[idx++], out val))
            {
                m_height = val;
            }
            if (int.TryParse(arrdata[idx++], out val))
            {
                m_datalocation = val;
            }
            idx++;
            if (int.TryParse(arrdata[idx++], out val))
            {
                m_pageextract = val;
            }

            m_columns.Clear();
            if (int.TryParse(arrdata[idx++], out val))
            {
                numcolumns = val;
            }
            for (int i = 0; i < numcolumns; i++)
            {
                ColumnData column = new ColumnData();
                column.Name = arrdata[idx++];
                if (int.TryParse(arrdata[idx++], out val))
                {
                    column.Left = val;
                }
                idx++;
                if (int.TryParse(arrdata[idx++], out val))
                {
                    column.Width = val;
                }
                idx++;
                m_columns.Add(column);
            }
        }

        /// <summary>
        /// Names are matched without regard to case. The first match in list order is returned,
        /// or null when none matches or name is null.
        /// </summary>
        public ColumnData FindColumn(string name)
        {
            if (name == null)
            {
                return null;
            }
            List<ColumnData> list = m_columns.FindAll(delegate(ColumnData test) { return test.Name != null && test.Name.ToUpper() == name.ToUpper(); });
            if (list.Count == 0)
            {
                return null;
            }
            return list[0];
        }

        public int Left { get { return m_left; } }
        public int Top { get { return m_top; } }
        public int Width { get { return m_width; } }
        public int Height { get { return m_height; } }
        public int DataLocation { get { return m_datalocation; } }
        public int PageExtract { get { return m_pageextract; } }
        public Anchor TopAnchor { get { return m_topanchor; } }
        public Anchor BottomAnchor { get { return m_bottomanchor; } }
        public List<ColumnData> Columns { get { return m_columns; } }
    }
}
