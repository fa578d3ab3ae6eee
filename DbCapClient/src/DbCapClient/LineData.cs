/*
 * Holds one line of a document: its position and size, the line items it contains, the owning
 * DocumentData, and a status code with a message. It has no behaviour of its own and is filled by
 * callers through its properties.
 */
using System.Collections.Generic;
using DbCapCommon;

namespace DbCapClient
{
    public class LineData
    {
        int m_status = 0;
        private string m_statusmessage = "";
        DocumentData m_document = null;

        /// <summary>
        /// Starts empty rather than null, so callers can add items without creating the list first.
        /// </summary>
        List<LineItemData> m_lineitems = new List<LineItemData>();

        int m_location = 0;
        int m_left = 0;
        int m_top = 0;
        int m_width = 0;
        int m_height = 0;

        /// <summary>
        /// The owning document is given here and can be swapped later through Document.
        /// </summary>
        public LineData(DocumentData objdocdata)
        {
            m_document = objdocdata;
        }

        public int Location
        {
            get { return m_location; }
            set { m_location = value; }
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

        public List<LineItemData> LineItems
        {
            get { return m_lineitems; }
            set { m_lineitems = value; }
        }

        public DocumentData Document
        {
            get { return m_document; }
            set { m_document = value; }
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
    }
}
