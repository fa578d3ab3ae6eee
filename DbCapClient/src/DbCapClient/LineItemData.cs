using System.Collections.Generic;
using DbCapCommon;

namespace DbCapClient
{
    /// <summary>
    /// One cell of a line: its name, value, status and message, the status of its row, how it is
    /// entered and the options offered for it. LineData is the row it belongs to.
    /// </summary>
    public class LineItemData
    {
        string m_name = "";
        string m_value = "";
        int m_status = 0;
        string m_statusmessage = "";
        int m_rowstatus = 0;
        string m_rowstatusmessage = "";
        int m_dataentrytype = 0;
        LineData m_linedata = null;
        /// <summary>
        /// Each entry is a two-element array: index 0 is the display text and index 1 is the value.
        /// </summary>
        List<string[]> m_options = new List<string[]>();

        public LineItemData()
        {
        }

        public LineItemData(LineData linedata)
        {
            m_linedata = linedata;
        }

        /// <summary>
        /// Reads the cell at colidx, rowidx from the server. Returns -1 when the remote call fails,
        /// 0 when the service returns at most one entry, meaning no such cell, and 1 once the
        /// fields are filled.
        /// </summary>
        public int GetData(object objdoc, int colidx, int rowidx, ref string strerrmsg)
        {
            string[] arrdata;
            if (ClientIf.TryGetLineItemData(objdoc, colidx, rowidx, out arrdata, ref strerrmsg) == false)
            {
                System.Console.WriteLine("Get remote line item data, TryGetLineItemData failed");
                return -1;
            }
            if (arrdata.Length <= 1)
                return 0; //No data
            SetData(arrdata);
            return 1;
        }

        /// <summary>
        /// Needs 6 entries: name, value, status, status message, row status and row status message.
        /// A status that does not parse keeps its previous value.
        /// </summary>
        private void SetData(string[] arrdata)
        {
            int realval = 0;
            m_name = arrdata[0];
            m_value = arrdata[1];
            if (int.TryParse(arrdata[2], out realval))
            {
                m_status = realval;
            }
            m_statusmessage = arrdata[3];
            if (int.TryParse(arrdata[4], out realval))
            {
                m_rowstatus = realval;
            }
            m_rowstatusmessage = arrdata[5];
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public int Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public string StatusMessage
        {
            get { return m_statusmessage; }
            set { m_statusmessage = value; }
        }

        public int RowStatus
        {
            get { return m_rowstatus; }
            set { m_rowstatus = value; }
        }

        public string RowStatusMessage
        {
            get { return m_rowstatusmessage; }
            set { m_rowstatusmessage = value; }
        }

        public int DataEntryType
        {
            get { return m_dataentrytype; }
            set { m_dataentrytype = value; }
        }

        public List<string[]> Options
        {
            get { return m_options; }
            set { m_options = value; }
        }

        public LineData LineData
        {
            get { return m_linedata; }
            set { m_linedata = value; }
        }
    }
}
