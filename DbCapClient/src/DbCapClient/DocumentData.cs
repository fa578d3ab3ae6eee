/*
 * Fills a document's fields from the flat string array that ClientIf.TryGetDocumentDataEx returns.
 * GetDataEx fetches the array, then SetDataEx walks it with one running index. The primary data,
 * secondary data, each tag and the line headers all read from that same index and advance it by
 * ref, so the reads must follow exactly the order in which the entries were written. The server
 * version decides which optional blocks are present: 107 or above adds five fields after the
 * status message, and 106 or above appends line headers after the tags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DbCapCommon;

namespace DbCapClient
{
    public class DocumentData
    {
        String m_name = "";
        String m_displayname = "";
        Int32 m_status = 0;
        String m_statusmessage = "";
        Int32 m_primaryfieldstatus = 0;
        String m_primaryfieldstatusmessage = "";
        Int32 m_lastsheetindex = 0;
        Int32 m_dbcstate = 0;
        Boolean m_reject = false;

        PrimaryData m_primarydata = new PrimaryData();
        SecondaryData m_secondarydata = new SecondaryData();

        List<TagData> m_tags = new List<TagData>();

        List<LineHeader> m_lineheaders = new List<LineHeader>();

        /// <summary>
        /// The default of 100 skips both the 106 and 107 blocks unless the version constructor or
        /// the setter raises it. It must match the server that produced the array, or every later
        /// index shifts.
        /// </summary>
        Int32 m_serverversion = 100;

        /// <summary>
        /// The parsing methods here never touch this field or the list below. They change only
        /// through their properties.
        /// </summary>
        LineData m_lineentryrow = null;

        List<LineData> m_linedata = new List<LineData>();

        public DocumentData()
        {
        }

        public DocumentData(Int32 serverversion)
        {
            m_serverversion = serverversion;
        }

        /// <summary>
        /// Reads only positions 0 to 3. An unparsable status leaves m_status at its previous value
        /// instead of resetting it.
        /// </summary>
        private void SetData(String[] strdata)
        {
            m_name = strdata[0];
            m_displayname = strdata[1];
            Int32 status;
            if (Int32.TryParse(strdata[2], out status))
            {
                m_status = status;
            }
            m_statusmessage = strdata[3];
        }

        /// <summary>
        /// When the fetch fails, it returns false and leaves every field as it was. The error text
        /// reaches the caller through strerrmsg.
        /// </summary>
        public Boolean GetDataEx(object objdoc, ref string strerrmsg) {
            String[] strdata;
            if (!ClientIf.TryGetDocumentDataEx(objdoc, out strdata, ref strerrmsg)) {
                Console.WriteLine("Get remote document data, TryGetDocDataEx failed");
                return false;
            }
            SetDataEx(strdata);
            return true;
        }

        /// <summary>
        /// Traced layout: at version 100, entries 0 to 3 hold the name, display name, status and
        /// message, and primary data starts at entry 4. At version 107, entries 4 to 8 hold the
        /// extra status fields, and primary data starts at entry 9. An array shorter than the
        /// layout needs throws IndexOutOfRangeException partway, leaving the earlier fields already
        /// updated.
        /// </summary>
        private void SetDataEx(String[] strdata)
        {
            Int32 val;
            Int32 idx = 0;
            Int32 i = 0;
            Int32 tagcount = 0;
            m_name = strdata[idx++];
            m_displayname = strdata[idx++];
            if (Int32.TryParse(strdata[idx++], out val))
            {
                m_status = val;
            }
            m_statusmessage = strdata[idx++]; 

            if (m_serverversion >= 107)
            {
                if (Int32.TryParse(strdata[idx++], out val))
                {
                    m_primaryfieldstatus = val;
                }
                m_primaryfieldstatusmessage = strdata[idx++]; 
                if (Int32.TryParse(strdata[idx++], out val))
                {
                    m_lastsheetindex = val;
                }
                if (Int32.TryParse(strdata[idx++], out val))
                {
                    m_dbcstate = val;
                }
                // Boolean.TryParse accepts "True" or "False" in any case. A value such as "1"
                // fails to parse and leaves m_reject unchanged.
                if (Boolean.TryParse(strdata[idx++], out Boolean val2))
                {
                    m_reject = val2;
                }
            }

            // The second argument is the start position and the ref argument receives the position
            // after the consumed entries. The secondary data therefore begins right where the
            // primary data ended.
            m_primarydata.SetData(strdata, idx, ref idx);
            m_secondarydata.SetData(strdata, idx, ref idx);

            if (Int32.TryParse(strdata[idx++], out val))
            {
                tagcount = val;
            }

            // A missing or unparsable count leaves tagcount at 0, so no tags are read. The list is
            // cleared first, so a second call replaces the existing tags.
            m_tags.Clear();
            for (i = 0; i < tagcount; i++)
            {
                // Each tag is built with the current server version and reads its entries from the
                // shared index in turn.
                TagData tagdata = new TagData(m_serverversion);
                tagdata.SetData(strdata, idx, ref idx);
                m_tags.Add(tagdata);
            }

            // On servers older than 106 the line headers are not read, so the list keeps whatever
            // it held before.
            if (m_serverversion >= 106)
            {
                SetLineHeaderData(strdata, ref idx);
            }
        }

        /// <summary>
        /// Reads a count, then exactly ten entries per header: name, display name, six integers,
        /// the pattern string and the pattern mode. For example, a count of 2 consumes 1 + 20 = 21
        /// entries. An unparsable integer leaves that property at the value a new LineHeader starts
        /// with.
        /// </summary>
        private void SetLineHeaderData(String[] strdata, ref Int32 dataidx)
        {
            Int32 val = 0;
            Int32 numlinehdrs = 0;
            // Cleared first, like the tag list, so re-reading replaces the headers rather than
            // adding duplicates.
            m_lineheaders.Clear();

            if (Int32.TryParse(strdata[dataidx++], out val))
            {
                numlinehdrs = val;
            }
            // A negative count fails the loop test at once and reads no headers, the same as zero.
            for (Int32 i = 0; i < numlinehdrs; i++)
            {
                LineHeader hdr = new LineHeader();
                hdr.Name = strdata[dataidx++];
                hdr.DisplayName = strdata[dataidx++];
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.DataType = val;
                }
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.Flags = val;
                }
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.InternalValidationLevel = val;
                }
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.Hidden = val;
                }
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.ReadOnlyData = val;
                }
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.PatternAllowOverride = val;
                }
                hdr.Pattern = strdata[dataidx++];
                if (Int32.TryParse(strdata[dataidx++], out val))
                {
                    hdr.PatternMode = val;
                }
                m_lineheaders.Add(hdr);
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string DisplayName
        {
            get { return m_displayname; }
            set { m_displayname = value; }
        }
        public Int32 Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        public string StatusMessage
        {
            get { return m_statusmessage; }
            set { m_statusmessage = value; }
        }
        public Int32 PrimaryFieldStatus
        {
            get { return m_primaryfieldstatus; }
            set { m_primaryfieldstatus = value; }
        }
        public string PrimaryFieldStatusMessage
        {
            get { return m_primaryfieldstatusmessage; }
            set { m_primaryfieldstatusmessage = value; }
        }
        public PrimaryData PrimaryData
        {
            get { return m_primarydata; }
            set { m_primarydata = value; }
        }
        public SecondaryData SecondaryData
        {
            get { return m_secondarydata; }
            set { m_secondarydata = value; }
        }
        /// <summary>
        /// The setter swaps in another list. A later GetDataEx then clears and refills that new
        /// list, not the old one.
        /// </summary>
        public List<TagData> Tags
        {
            get { return m_tags; }
            set { m_tags = value; }
        }
        public List<LineHeader> LineHeaders
        {
            get { return m_lineheaders; }
            set { m_lineheaders = value; }
        }
        public Int32 ServerVersion
        {
            get { return m_serverversion; }
            set { m_serverversion = value; }
        }
        public LineData LineEntryRow
        {
            get { return m_lineentryrow; }
            set { m_lineentryrow = value; }
        }
        public List<LineData> LineData
        {
            get { return m_linedata; }
            set { m_linedata = value; }
        }
        public Int32 LastSheetIndex
        {
            get { return m_lastsheetindex; }
            set { m_lastsheetindex = value; }
        }
        public Int32 DBCState
        {
            get { return m_dbcstate; }
            set { m_dbcstate = value; }
        }
        /// <summary>
        /// This flag is filled only from version 107 data. On older servers it stays false unless
        /// set here.
        /// </summary>
        public Boolean Reject
        {
            get { return m_reject; }
            set { m_reject = value; }
        }
    }
}
