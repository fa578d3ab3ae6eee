/*
 * Holds one anchor's name, value, display name, rectangle, a second "icept" rectangle, data
 * location and category, filled from a string array fetched through DbCapCommon.ClientIf. GetData
 * and GetTableExtractData each call a ClientIf Try method and, only when it succeeds, hand the
 * returned array to SetData. On failure they write a console line and return false without
 * touching any field. Every field is also exposed as a read/write property, and Selected is
 * changed only through its property, never by a fetch.
 */
using System;
using DbCapCommon;

namespace DbCapClient
{
    public class Anchor
    {
        string m_name = "";
        string m_displayname = "";
        string m_value = "";
        int m_left = 0;
        int m_top = 0;
        int m_width = 0;
        int m_height = 0;
		int m_catagory = 0;

		bool m_selected = false;

        /// <summary>
        /// Kept as an int rather than the enum, so SetData can store the parsed integer directly; a
        /// fresh anchor starts at AnchorLocation.none.
        /// </summary>
        int m_datalocation = (int)DbCapCommon.AnchorLocation.none;
        /// <summary>
        /// These four fields are a second rectangle, separate from m_left..m_height, filled from
        /// the icpt* slots of the fetched array.
        /// </summary>
        int m_iceptleft = 0;
        int m_icepttop = 0;
        int m_iceptwidth = 0;
        int m_iceptheight = 0;

        public Anchor()
        {

        }
        /// <summary>
        /// Fetches the table anchor for page pageidx of objdoc, passing btop through unchanged;
        /// returns true only after SetData has run.
        /// </summary>
        public bool GetTableExtractData(object objdoc, int pageidx, bool btop, ref string strerrmsg) 
        {
            string[] arrdata = null;
            if (!DbCapCommon.ClientIf.TryGetTableAnchor(objdoc, pageidx, btop, out arrdata, ref strerrmsg))
            {
                Console.WriteLine("Get remote tag anchor, TryGetAnchors failed");
                return false;
            }
            SetData(arrdata);
            return true;
        }

        /// <summary>
        /// Fetches anchor number tagidx of the document definition objdocdef and loads it into this
        /// instance on success.
        /// </summary>
        public bool GetData(object objdocdef, int tagidx, ref string strerrmsg)
        {
            string[] arrdata = null;
            if (!DbCapCommon.ClientIf.TryGetAnchor(objdocdef, tagidx, out arrdata, ref strerrmsg))
            {
                Console.WriteLine("Get remote tag anchor, TryGetAnchors failed");
                return false;
            }
            SetData(arrdata);
            return true;
        }
        /// <summary>
        /// Assumes arrdata is non-null and long enough for every AnchorParams index; a null array
        /// throws NullReferenceException and a short one throws IndexOutOfRangeException. The three
        /// strings are copied as-is. Each numeric slot is parsed with int.TryParse and only
        /// overwrites its field on success, so "12" sets 12, but "" or "12.5" leaves the previous
        /// value (0 on a fresh anchor).
        /// </summary>
        void SetData(string[] arrdata) 
        {
            // One scratch variable is reused for every parse, which is why each assignment sits
            // inside its own TryParse check.
            int val = 0;
            m_name = arrdata[(int)DbCapCommon.AnchorParams.name];
            m_value = arrdata[(int)DbCapCommon.AnchorParams.value];
            m_displayname = arrdata[(int)DbCapCommon.AnchorParams.dsplyname];
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.left], out val))
            {
                m_left = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.top], out val))
            {
                m_top = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.width], out val))
            {
                m_width = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.height], out val))
            {
                m_height = val;
            }

            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.icptleft], out val))
            {
                m_iceptleft = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.icpttop], out val))
            {
                m_icepttop = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.icptwidth], out val))
            {
                m_iceptwidth = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.icptheight], out val))
            {
                m_iceptheight = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.datalocation], out val))
            {
                m_datalocation = val;
            }
            if (int.TryParse(arrdata[(int)DbCapCommon.AnchorParams.catagory], out val))
            {
                m_catagory = val;
            }


        }

        public int IceptLeft
        {
            get { return m_iceptleft; }
            set { m_iceptleft = value; }
        }
        public int IceptTop
        {
            get { return m_icepttop; }
            set { m_icepttop = value; }
        }
        public int IceptWidth
        {
            get { return m_iceptwidth; }
            set { m_iceptwidth = value; }
        }
        public int IceptHeight
        {
            get { return m_iceptheight; }
            set { m_iceptheight = value; }
        }
        public int DataLocation
        {
            get { return m_datalocation; }
            set { m_datalocation = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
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

        public int Left
        {
            get { return m_left; }
            set { m_left = value; }
        }
        public int Top
        {
            get { return m_top; }
            set { m_top = value; }
        }
        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
        public int Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        public int Catagory
        {
            get { return m_catagory; }
            set { m_catagory = value; }
        }
        public bool Selected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }

    }
}
