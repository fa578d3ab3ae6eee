/*
 * Fetches the document filter mark for a document definition through ClientIf and unpacks the
 * returned string array into an Anchor plus two integer settings. GetData tells apart a failed
 * fetch, an empty result and a filled one, and only the filled case reaches SetData, which fills
 * the same Anchor instance in place.
 */
using DbCapCommon;
using System;

namespace DbCapClient
{
    public class DocumentFilterMark
    {
        /// <summary>
        /// Created up front so SetData can write into it. If it is replaced through the Anchor
        /// property, later GetData calls fill the new instance.
        /// </summary>
        Anchor m_anchor = new Anchor();
        int m_pageextract = 0;
        int m_docmarkinclusive = 0;
        public DocumentFilterMark()
        {
        }

        #region Accessors
        public Int32 PageExtract { get { return m_pageextract; } set { m_pageextract = value; } }
        public Int32 DocMarkInclusive { get { return m_docmarkinclusive; } set { m_docmarkinclusive = value; } }
        public Anchor Anchor { get { return m_anchor; } set { m_anchor = value; } }
        #endregion

        /// <summary>
        /// Returns -1 when the fetch fails, after a console message, with strerrmsg left as
        /// ClientIf set it. Returns 0 when nothing is stored and 1 after the fields are filled.
        /// </summary>
        public int GetData(object objdocdef, ref string strerrmsg)
        {
            string[] arrdata;
            if (ClientIf.TryGetDocFilterMark(objdocdef, out arrdata, ref strerrmsg) == false)
            {
                System.Console.WriteLine("Get document filter, GetData failed");
                return -1;
            }
            // A single-element array is the no-data reply. Any longer array is read as a full
            // record and must hold at least 15 elements.
            if (arrdata.Length == 1)
                return 0; //No data
            SetData(arrdata);
            return 1;
        }
        private void SetData(string[] arrdata)
        {
            int realval = 0;
            m_anchor.Name = arrdata[0];
            m_anchor.Value = arrdata[1];
            m_anchor.DisplayName = arrdata[2];
            // A value that does not parse leaves the field at its previous value, because the zero
            // TryParse writes into realval is never stored.
            if (Int32.TryParse(arrdata[3], out realval))
            {
                m_anchor.Left = realval;
            }
            if (Int32.TryParse(arrdata[4], out realval))
            {
                m_anchor.Top = realval;
            }
            if (Int32.TryParse(arrdata[5], out realval))
            {
                m_anchor.Width = realval;
            }
            if (Int32.TryParse(arrdata[6], out realval))
            {
                m_anchor.Height = realval;
            }
            if (Int32.TryParse(arrdata[7], out realval))
            {
                m_anchor.IceptLeft = realval;
            }
            if (Int32.TryParse(arrdata[8], out realval))
            {
                m_anchor.IceptTop = realval;
            }
            if (Int32.TryParse(arrdata[9], out realval))
            {
                m_anchor.IceptWidth = realval;
            }
            if (Int32.TryParse(arrdata[10], out realval))
            {
                m_anchor.IceptHeight = realval;
            }
            if (Int32.TryParse(arrdata[11], out realval))
            {
                m_anchor.DataLocation = realval;
            }
            if (Int32.TryParse(arrdata[12], out realval))
            {
                m_anchor.Catagory = realval;
            }
            // Positions 13 and 14 belong to this mark itself, not to the anchor.
            if (Int32.TryParse(arrdata[13], out realval))
            {
                m_docmarkinclusive = realval;
            }
            if (Int32.TryParse(arrdata[14], out realval))
            {
                m_pageextract = realval;
            }
        }
    }
}
