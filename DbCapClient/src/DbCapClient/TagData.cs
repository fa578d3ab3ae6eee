/*
 * Parses one tag record out of a flat string array and keeps its fields, including a nested
 * extraction block, an anchor block and a list of option pairs. SetData walks the array from a
 * start offset, reads fields in a fixed order and returns the index just past the record, so a
 * caller can parse several tags back to back. The server version, set before parsing, decides
 * which optional fields the layout contains. Once the data type is known, the tag value and option
 * values are converted through the DbCapCommon.Globals number and date helpers. dbcStateKey is a
 * separate plain holder for a state index and a view index.
 */
using System.Collections.Generic;

namespace DbCapClient
{
    public class TagData
    {
        private string m_name = "";
        private string m_displayname = "";
        private string m_value = "";
        private int m_status = 0;
        private string m_statusmessage = "";
        private int m_left = 0;
        private int m_top = 0;
        private int m_width = 0;
        private int m_height = 0;
        private int m_datalocation = 0;
        private int m_datatype = 0;
        private int m_hidden = 0;
        private int m_patternmode = 0;

        /// <summary>
        /// Created once and filled in place by SetData; if the setter swaps in another instance,
        /// later parses write into that one.
        /// </summary>
        private ExtractionData m_extractiondata = new ExtractionData();
        private string m_typedescription = "";
        private string m_locationdescription = "";
        /// <summary>
        /// Each entry is a two-element array holding one pair read from the record, with the second
        /// element possibly converted by data type.
        /// </summary>
        private List<string[]> m_optionitems = new List<string[]>();
        /// <summary>
        /// Defaults to 100, the oldest layout SetData knows: no pattern fields and no AutoTemplate
        /// field.
        /// </summary>
        private int m_serverversion = 100;

        public string Pattern
        {
            get { return m_pattern; }
            set { m_pattern = value; }
        }

        public int PatternMode
        {
            get { return m_patternmode; }
            set { m_patternmode = value; }
        }
        
        public int ServerVersion
        {
            get { return m_serverversion; }
            set { m_serverversion = value; }
        }

        private string m_pattern = "";
        private Anchor m_anchor = new Anchor();

        public int Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }

        public List<string[]> OptionItems
        {
            get { return m_optionitems; }
            set { m_optionitems = value; }
        }

        public string TypeDescription
        {
            get { return m_typedescription; }
            set { m_typedescription = value; }
        }

       public string LocationDescription
        {
            get { return m_locationdescription; }
            set { m_locationdescription = value; }
        }

        public string DisplayName
        {
            get { return m_displayname; }
            set { m_displayname = value; }
        }
        
        public Anchor Anchor
        {
            get { return m_anchor; }
            set { m_anchor = value; }
        }

        public ExtractionData ExtractionData
        {
            get { return m_extractiondata; }
            set { m_extractiondata = value; }
        }
        
        public TagData()
        {
        }

        /// <summary>
        /// The version must be set before SetData runs, because it decides how many fields each
        /// record takes.
        /// </summary>
        public TagData(int serverversion)
        {
            m_serverversion = serverversion;
        }
        
        /// <summary>
        /// Field count for one record: 11 header fields, 2 pattern fields from version 105, 1 flag,
        /// 6 extraction fields (7 from version 101), 8 anchor fields, 2 descriptions, hidden, an
        /// item count, then 2 per item. With version 100, noffset 0 and no items, nextidx comes
        /// back as 30; version 106 gives 33.
        /// </summary>
        public void SetData(string[] strdata, int noffset, ref int nextidx)
        {
            int i;
            bool b;
            string strvalue = "";
            int e = noffset;
                        
            m_name = strdata[e++];
            m_displayname = strdata[e++];
            // Kept raw until the end, because its conversion depends on m_datatype, which is read
            // later in the record.
            strvalue = strdata[e++];

            // The index moves on even when parsing fails, since e++ sits in the argument; the
            // field then keeps its earlier value, which is 0 on a new object.
            if (int.TryParse(strdata[e++], out i))
                m_status = i;
			
            m_statusmessage = strdata[e++];
            
            if (int.TryParse(strdata[e++], out i))
                 m_left = i;
            if (int.TryParse(strdata[e++], out i))
                m_top = i;
            if (int.TryParse(strdata[e++], out i))
                m_width = i;
            if (int.TryParse(strdata[e++], out i))
                m_height = i;

            if (int.TryParse(strdata[e++], out i))
                m_datalocation = i;
            if (int.TryParse(strdata[e++], out i))
                m_datatype = i;

            // Versions from 105 insert the pattern text and pattern mode right after the data
            // type.
            if (m_serverversion >= 105)
            {
                m_pattern = strdata[e++];
                if (int.TryParse(strdata[e++], out i))
                    m_patternmode = i;
            }

            // Every branch below takes the same number of fields after the flag (6, or 7 from
            // version 101), so the anchor block stays aligned whether the flag reads true, false
            // or fails to parse.
            if (bool.TryParse(strdata[e++], out b))
            {
                if (b)
                {
                    if (int.TryParse(strdata[e++], out i))
                        m_extractiondata.Left = i; 
                    if (int.TryParse(strdata[e++], out i))
                        m_extractiondata.Top = i; 
                    if (int.TryParse(strdata[e++], out i))
                        m_extractiondata.Width = i; 
                    if (int.TryParse(strdata[e++], out i))
                        m_extractiondata.Height = i; 
                }
                else
                {
                    // When the flag is false, the four rectangle fields are still present and are
                    // skipped, but the location, type and AutoTemplate fields after them are still
                    // read.
                    e += 4;
                }
                
                if (int.TryParse(strdata[e++], out i))
                    m_extractiondata.DataLocation = i;
                if (int.TryParse(strdata[e++], out i))
                    m_extractiondata.DataType = i;
                
                if (m_serverversion >= 101)
                {
                    if (int.TryParse(strdata[e++], out i))
                        m_extractiondata.AutoTemplate = i;
                }
            }
            else
            {
                // An unparsable flag skips the whole block, and the extraction data keeps its
                // earlier values.
                if (m_serverversion >= 101)
                    e += 7;
                else
                    e += 6;
            }

            // The anchor block is always 8 fields: name, display name, four rectangle values,
            // value and category.
            m_anchor.Name = strdata[e++];
            m_anchor.DisplayName = strdata[e++];

            if (int.TryParse(strdata[e++], out i))
                m_anchor.Left = i;
            if (int.TryParse(strdata[e++], out i))
                m_anchor.Top= i;
            if (int.TryParse(strdata[e++], out i))
                m_anchor.Width = i;
            if (int.TryParse(strdata[e++], out i))
                m_anchor.Height = i;

            m_anchor.Value = strdata[e++];

            if (int.TryParse(strdata[e++], out i))
                m_anchor.Catagory = i;
            
            m_locationdescription = strdata[e++];
            m_typedescription = strdata[e++];

            if (int.TryParse(strdata[e++], out i))
                m_hidden = i;

            // If the count does not parse, no option pairs are read, and only the count field
            // itself is used up.
            int nItemCount = 0;
            if (int.TryParse(strdata[e++], out i))
                nItemCount = i;

            // Cleared first so that calling SetData again on the same object replaces the options
            // rather than adding to them.
            m_optionitems.Clear();
            for (int j = 0; j < nItemCount; j++)
            {
                string[] strItem = new string[2];
                strItem[0] = strdata[e++];
                string strItemValue = strdata[e++];
                // Numeric types (2, 4, 200, 300) always go through number conversion, while date
                // types (3 and 100 to 107) are converted only from version 106; before that, date
                // option values pass through as received.
                if ((m_datatype == 2) || (m_datatype == 4) || (m_datatype == 200) || (m_datatype == 300)) // numeric
                {
                    DbCapCommon.Globals.NumberGBToLocale(strItemValue, ref strItemValue);
                }
                else if ((m_datatype == 3) || (m_datatype == 100) || (m_datatype == 101) || (m_datatype == 102) ||
                         (m_datatype == 103) || (m_datatype == 104) || (m_datatype == 105) || (m_datatype == 106) ||
                         (m_datatype == 107))
                {
                    if (m_serverversion >= 106)
                        DbCapCommon.Globals.DateGBToLocale(strItemValue, ref strItemValue);
                }

                strItem[1] = strItemValue;
                m_optionitems.Add(strItem);
            }

            // The main value differs from the options for older servers: below version 106, a date
            // value goes through DateAbsoluteToFormattedClient instead of being left as received.
            // Types outside both lists are stored unchanged.
            if ((m_datatype == 3) || (m_datatype == 100) || (m_datatype == 101) || (m_datatype == 102) ||
                (m_datatype == 103) || (m_datatype == 104) || (m_datatype == 105) || (m_datatype == 106) ||
                (m_datatype == 107))
            {
                if (m_serverversion >= 106)
                    DbCapCommon.Globals.DateGBToLocale(strvalue, ref strvalue);
                else
                    DbCapCommon.Globals.DateAbsoluteToFormattedClient(strvalue, ref strvalue);
            }
            else if ((m_datatype == 2) || (m_datatype == 4) || (m_datatype == 200) || (m_datatype == 300))
            {
                DbCapCommon.Globals.NumberGBToLocale(strvalue, ref strvalue);
            }

            // Set only when the whole record has been read; if the array runs short, an
            // IndexOutOfRangeException leaves nextidx and m_value unchanged, but fields assigned
            // before that point keep their new values.
            nextidx = e;
            m_value = strvalue;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        public int Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        public string StatusMessage
        {
            get
            {
                return m_statusmessage;
            }
            set
            {
                m_statusmessage = value;
            }
        }

        public int Left
        {
            get
            {
                return m_left;
            }
            set
            {
                m_left = value;
            }
        }

        public int Top
        {
            get
            {
                return m_top;
            }
            set
            {
                m_top = value;
            }
        }

        public int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        public int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }

        public int DataLocation
        {
            get
            {
                return m_datalocation;
            }
            set
            {
                m_datalocation = value;
            }
        }

        public int DataType
        {
            get
            {
                return m_datatype;
            }
            set
            {
                m_datatype = value;
            }
        }
    }


    /// <summary>
    /// Holds a state index and a view index. Equals and GetHashCode are not overridden, so two
    /// instances with the same indices compare by reference.
    /// </summary>
    public class dbcStateKey
    {
        int m_stateidx;
        int m_viewidx;

        public int StateIdx
        {
            get { return m_stateidx; }
            set { m_stateidx = value; }
        }

        public int ViewIdx
        {
            get { return m_viewidx; }
            set { m_viewidx = value; }
        }

        public dbcStateKey()
        {
            
        }
    }

}
