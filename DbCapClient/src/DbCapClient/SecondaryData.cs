using DbCapCommon;
using System;

namespace DbCapClient
{
    /// <summary>
    /// Holds the secondary identification of a document: its name, value, box on the page, data
    /// location and text, and whether it is switched on and may be switched, all filled from a
    /// flat string array sent by the remote service.
    /// </summary>
    public class SecondaryData
    {
        int m_left = 0;
        int m_top = 0;
        int m_width = 0;
        int m_height = 0;
        string m_name = "";
        string m_displayname = "";
        string m_value = "";
        int m_datalocation = 0;
        bool m_enabled = false;
        bool m_invokeallowed = false;
        string m_text = "";
        public SecondaryData()
        {
        }

        /// <summary>
        /// Returns false and leaves every field unchanged when the remote call fails, so defaults
        /// or older values stay in place.
        /// </summary>
        public bool GetData(object objdoc, out string strerrmsg)
        {
            string[] arrdata;
            int nextidx = 0;
            strerrmsg = "";
            if (ClientIf.TryGetSecondaryData(objdoc, out arrdata, ref strerrmsg) == false)
            {
                System.Console.WriteLine("Get remote secondary data, TryGetSecondaryData failed");
                return false;
            }
            SetData(arrdata, 0, ref nextidx);
            return true;
        }

        /// <summary>
        /// Reads exactly 11 entries starting at noffset, in PrimaryData's positions: name, value,
        /// display name, enabled flag (where PrimaryData has the format), left, top, width, height,
        /// data location, invoke-allowed flag (where PrimaryData has the data type) and text. A
        /// flag is "True"/"False" or a number, non-zero meaning true. nextidx is left on the first
        /// unread entry. An array shorter than noffset + 11 throws IndexOutOfRangeException.
        /// </summary>
        public void SetData(string[] strdata, int noffset, ref int nextidx)
        {
            int realval = 0;
            bool flag = false;
            m_name = strdata[noffset++];
            m_value = strdata[noffset++];
            m_displayname = strdata[noffset++];
            // A number or flag that does not parse keeps the field's current value.
            if (ParseFlag(strdata[noffset++], out flag))
            {
                m_enabled = flag;
            }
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
            if (ParseFlag(strdata[noffset++], out flag))
            {
                m_invokeallowed = flag;
            }
            m_text = strdata[noffset++];
            nextidx = noffset;
        }

        private static bool ParseFlag(string strflag, out bool flag)
        {
            int realval = 0;
            if (Boolean.TryParse(strflag, out flag))
            {
                return true;
            }
            if (Int32.TryParse(strflag, out realval))
            {
                flag = (realval != 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The secondary identification row shows its text only while secondary identification
        /// is switched on.
        /// </summary>
        public bool SecondaryIdDisplayable()
        {
            return m_enabled;
        }

        /// <summary>
        /// True when the server lets the user switch secondary identification on or off for this
        /// document.
        /// </summary>
        public bool SecondaryInvokeAllowed()
        {
            return m_invokeallowed;
        }

        #region Accessors
        public Int32 Left { get { return m_left; } set { m_left = value; } }
        public Int32 Top { get { return m_top; } set { m_top = value; } }
        public Int32 Width { get { return m_width; } set { m_width = value; } }
        public Int32 Height { get { return m_height; } set { m_height = value; } }
        public Int32 DataLocation { get { return m_datalocation; } set { m_datalocation = value; } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string DisplayName { get { return m_displayname; } set { m_displayname = value; } }
        public string Value { get { return m_value; } set { m_value = value; } }
        public string Text { get { return m_text; } set { m_text = value; } }
        #endregion
    }
}
