/*
 * Holds one primary data field of a document: name, value, display name, format, bounding box,
 * data location, data type and text. GetData fetches the field through ClientIf and parses it from
 * index 0. SetData can also parse a record embedded at any offset of a larger array and report
 * where the next record starts.
 */
using DbCapCommon;
using System;

namespace DbCapClient
{
    public class PrimaryData
    {
        int m_left = 0;
        int m_top = 0;
        int m_width = 0;
        int m_height = 0;
        string m_name = "";
        string m_displayname = "";
        string m_value = "";
        string m_country = "";
        string m_format = "";
        int m_datalocation = 0;
        int m_datatype = 0;
        string m_text = "";
        public PrimaryData()
        {
        }

        /// <summary>
        /// Returns false after a console message when the fetch fails. The next index is discarded
        /// because only one record is read.
        /// </summary>
        public bool GetData(object objdoc, ref string strerrmsg)
        {
            string[] arrdata;
            int nextidx = 0;
            if (ClientIf.TryGetPrimaryData(objdoc, out arrdata, ref strerrmsg) == false)
            {
                System.Console.WriteLine("Get remote primary data, TryGetPrimaryData failed");
                return false;
            }
            SetData(arrdata, 0, ref nextidx);
            return true;
        }

        /// <summary>
        /// Reads 11 consecutive strings starting at noffset and sets nextidx just past them, so
        /// noffset 0 gives nextidx 11 and noffset 11 gives 22. Numbers that do not parse keep the
        /// previous field value. Country is not part of the record and is left as it was.
        /// </summary>
        public void SetData(string[] strdata, int noffset, ref int nextidx)
		{
            int realval = 0;
            m_name = strdata[noffset++];
            m_value = strdata[noffset++];
            m_displayname = strdata[noffset++];
            m_format = strdata[noffset++];
            if (Int32.TryParse(strdata[noffset++], out realval))
            {
                m_left = realval;
            }
            if (Int32.TryParse(strdata[noffset++], out realval))
            {
                m_top = realval;
            }
            if (Int32.TryParse(strdata[noffset++], out realval))
            {
                m_width = realval;
            }
            if (Int32.TryParse(strdata[noffset++], out realval))
            {
                m_height = realval;
            }
            if (Int32.TryParse(strdata[noffset++], out realval))
            {
                m_datalocation = realval;
            }
            if (Int32.TryParse(strdata[noffset++], out realval))
            {
                m_datatype = realval;
            }
            m_text = strdata[noffset++];
            nextidx = noffset;
        }

        /// <summary>
        /// True unless the data type is 1 to 255. A type of 0, a negative type or 256 or more gives
        /// true, while 12 gives false.
        /// </summary>
        public bool FloatingTextIdRequired()
        {
            bool ret = true;
		    if (m_datatype > 0 && m_datatype < 256)
		    {
			    ret = false;
		    }
		    return ret;
        }

        #region Accessors
        public Int32 Left { get { return m_left; } set { m_left = value; } }
        public Int32 Top { get { return m_top; } set { m_top = value; } }
        public Int32 Width { get { return m_width; } set { m_width = value; } }
        public Int32 Height { get { return m_height; } set { m_height = value; } }
        public Int32 DataLocation { get { return m_datalocation; } set { m_datalocation = value; } }
        public Int32 DataType { get { return m_datatype; } set { m_datatype = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string DisplayName { get { return m_displayname; } set { m_displayname = value; } }
        public string Value { get { return m_value; } set { m_value = value; } }
        public string Country { get { return m_country; } set { m_country = value; } }
        public string Format { get { return m_format; } set { m_format = value; } }
        public string Text { get { return m_text; } set { m_text = value; } }
    #endregion
    }
}
