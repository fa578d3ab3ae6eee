/*
 * Holds seven integer settings for one extraction: an auto-template value, a rectangle given as
 * left, top, width and height, a data location and a data type.
 */
using System;

namespace DbCapClient
{
    public class ExtractionData
    {
        /// <summary>
        /// AutoTemplate is the only field that starts at a nonzero value (1). All the others start
        /// at 0.
        /// </summary>
        Int32 m_autotemplate = 1;
        Int32 m_left = 0;
        Int32 m_top = 0;
        Int32 m_width = 0;
        Int32 m_height = 0;
        Int32 m_datalocation = 0;
        Int32 m_datatype = 0;

        public ExtractionData()
        {
        }
        public Int32 AutoTemplate
        {
            get { return m_autotemplate; }
            set { m_autotemplate = value; }
        }
        /// <summary>
        /// No setter checks its range, so negative or zero sizes are stored exactly as given.
        /// </summary>
        public Int32 Left
        {
            get { return m_left; }
            set { m_left = value; }
        }
        public Int32 Top
        {
            get { return m_top; }
            set { m_top = value; }
        }
        public Int32 Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
        public Int32 Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        public Int32 DataLocation
        {
            get { return m_datalocation; }
            set { m_datalocation = value; }
        }
        public Int32 DataType
        {
            get { return m_datatype; }
            set { m_datatype = value; }
        }
    }
}
