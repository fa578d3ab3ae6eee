/*
 * Parses flat string arrays received from the server into client-side objects for a profile, its
 * fields, its line headers, document properties and anchors, and adds two grid helpers. Each
 * parser walks the array with one index that only moves forward, so every version-gated token must
 * be read in exactly the order the sender wrote it. ProfileData.SetData hands that index to
 * FieldData and admdbcStateData by reference, so a wrong token count in any nested reader shifts
 * everything read after it. DocumentProperties and Anchors fetch their arrays through ClientIf
 * before parsing them. The draw filter paints text into empty grid rows, and LineHeaderKey sorts
 * by column display position.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using DbCapCommon;

namespace DbCapClient
{
    /// <summary>
    /// A profile definition built by SetData from a single string array; the Find methods search
    /// the lists it fills.
    /// </summary>
    public class ProfileData
    {
        private List<FieldData> m_fields = new List<FieldData>();
        private List<admdbcStateData> m_dbcstates = new List<admdbcStateData>();
        private List<LineHeader> m_lineheaders = new List<LineHeader>();
        private List<string> m_onholdreasons = new List<string>();
        private List<string> m_deletereasons = new List<string>();
        private string m_name = "";
        private string m_displayname = "";
        /// <summary>
        /// Defaults to 1, and SetData replaces it only for server version 107 and above, so
        /// profiles from older servers keep OCR flagged as enabled.
        /// </summary>
        private int m_ocrenabled = 1;
        private int m_linelevelenabled = 0;

        public List<string> OnHoldReasons { get { return m_onholdreasons; } set { m_onholdreasons = value; } }
        public List<string> DeleteReasons { get { return m_deletereasons; } set { m_deletereasons = value; } }

        public int LineLevelEnabled { get { return m_linelevelenabled; } set { m_linelevelenabled = value; } }
        public int OCREnabled { get { return m_ocrenabled; } set { m_ocrenabled = value; } }
        public List<LineHeader> LineHeaders { get { return m_lineheaders; } set { m_lineheaders = value; } }
        public List<admdbcStateData> DbcStates { get { return m_dbcstates; } set { m_dbcstates = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string DisplayName { get { return m_displayname; } set { m_displayname = value; } }
        public List<FieldData> Fields { get { return m_fields; } set { m_fields = value; } }

        public ProfileData()
        {
        }

        /// <summary>
        /// Reads tokens in this order: name, display name, the two version-107 flags, field count
        /// and fields, state count and states, the version-109 reason lists, then line-header count
        /// and headers. For example, at version 107 the array ["P","Profile","1","0","0","0","0"]
        /// sets OCR to 1, line level to 0 and leaves all lists empty after 7 tokens. At version 109
        /// the same profile needs 9 tokens, because the two reason counts sit between the states
        /// and the line headers.
        /// </summary>
        public void SetData(int serverversion, string[] strdata)
        {
            int dataidx = 0;
            int val = 0;
            int numstates = 0;
            int numfields = 0;
            int numonholdreasons = 0;
            int numdeletereasons = 0;
            int i = 0;
            //name
            m_name = strdata[dataidx++];
            //display name
            m_displayname = strdata[dataidx++];
            // Below version 107 neither token is present, so the field count follows the display
            // name directly.
            if (serverversion >= 107) {
                //OCR enabled
                if (int.TryParse(strdata[dataidx++], out val)) {
                    m_ocrenabled = val;
                }
                //LineLevel enabled
                if (int.TryParse(strdata[dataidx++], out val))
                {
                    m_linelevelenabled = val;
                }
            }
            //# fields and fields
            m_fields.Clear();
            // A count token that does not parse still advances the index and leaves the count at
            // 0, so no fields are read.
            if (int.TryParse(strdata[dataidx++], out val)) {
                numfields = val;
            }
            i = 0;
            for (; i < numfields; i++) {
                FieldData fielddata = new FieldData();
                fielddata.SetData(serverversion, strdata, ref dataidx);
                m_fields.Add(fielddata);
            }

            //# dbc states and states
            m_dbcstates.Clear();
            if (int.TryParse(strdata[dataidx++], out val)) {
                numstates = val;
            }
            i = 0;
            for (; i < numstates; i++) {
                admdbcStateData dbcdata = new admdbcStateData();
                // admdbcStateData advances the same index, so the states must come right after the
                // fields.
                dbcdata.SetData(strdata, ref dataidx);
                m_dbcstates.Add(dbcdata);
            }
            // Each reason list is a count followed by that many raw strings. Below version 109
            // neither list is cleared, so earlier contents stay.
            if (serverversion >= 109) {
                //on-hold reasons
                numonholdreasons = 0;
                m_onholdreasons.Clear();
                if (int.TryParse(strdata[dataidx++], out val)) {
                    numonholdreasons = val;
                }
                i = 0;
                for (; i < numonholdreasons; i++) {
                    m_onholdreasons.Add(strdata[dataidx++]);
                }
                //delete reasons
                numdeletereasons = 0;
                m_deletereasons.Clear();
                if (int.TryParse(strdata[dataidx++], out val))
                {
                    numdeletereasons = val;
                }
                i = 0;
                for (; i < numdeletereasons; i++)
                {
                    m_deletereasons.Add(strdata[dataidx++]);
                }
            }
            //# line headers and line headers
            int numlineheaders = 0;
            m_lineheaders.Clear();
            // Each line header takes 5 tokens (name, display name, data type, flags, hidden), or 8
            // from version 106. Example: 2 headers at version 106 use 1 + 2 × 8 = 17 tokens.
            if (int.TryParse(strdata[dataidx++], out val)) {
                numlineheaders = val;
            }
            i = 0;
            for (; i < numlineheaders; i++) {
                LineHeader linehdr = new LineHeader();
                linehdr.Name = strdata[dataidx++];
                linehdr.DisplayName = strdata[dataidx++];
                if (int.TryParse(strdata[dataidx++], out val)) {
                    linehdr.DataType = val;
                }
                if (int.TryParse(strdata[dataidx++], out val)) {
                    linehdr.Flags = val;
                }
                if (int.TryParse(strdata[dataidx++], out val)) {
                    linehdr.Hidden = val;
                }
                // The pattern string is kept as is; only mode and override must parse as integers
                // to replace the header's values.
                if (serverversion >= 106) {
                    linehdr.Pattern = strdata[dataidx++];
                    if (int.TryParse(strdata[dataidx++], out val))
                    {
                        linehdr.PatternMode = val;
                    }
                    if (int.TryParse(strdata[dataidx++], out val))
                    {
                        linehdr.PatternAllowOverride = val;
                    }
                }
                m_lineheaders.Add(linehdr);
            }
        }

        /// <summary>
        /// Case-insensitive match on Name. When names repeat, the earliest entry wins, and null
        /// means no match. The whole list is scanned even after a hit.
        /// </summary>
        public FieldData FindField(string name) {
            List<FieldData> items = m_fields.FindAll(delegate(FieldData test) {
                return test.Name.ToUpper() == name.ToUpper();
            });
            if (items.Count == 0) {
                return null;
            }
            return items[0];
        }

        public LineHeader FindLineHeader(string name) {
            List<LineHeader> items = m_lineheaders.FindAll(delegate(LineHeader test) {
                return test.Name.ToUpper() == name.ToUpper();
            });
            if (items.Count == 0) {
                return null;
            }
            return items[0];
        }

        /// <summary>
        /// Same case-insensitive match, but stops at the first hit and reports its position. With
        /// three headers and a match on the second, idx is 1; with no match, null is returned and
        /// idx equals the list count, here 3.
        /// </summary>
        public LineHeader FindLineHeader(string name, out int idx) {
            idx = 0;
            foreach (LineHeader lhdr in m_lineheaders) {
                if (lhdr.Name.ToUpper() == name.ToUpper()) {
                    return lhdr;
                }
                idx++;
            }
            return null;
        }
    }

    /// <summary>
    /// One profile field, filled by SetData from the shared array at the index the caller passes
    /// in.
    /// </summary>
    public class FieldData
    {
        private string m_name = "";
        private string m_displayname = "";
        private int m_datatype = 0;
        private int m_datalocation = 0;
        private int m_hidden = 0;
        private string m_pattern = "";
        private int m_patternmode = 0;
        private int m_patternallowoverride = 0;

        public string Pattern { get { return m_pattern; } set { m_pattern = value; } }

        public int PatternMode { get { return m_patternmode; } set { m_patternmode = value; } }
        public int PatternAllowOverride { get { return m_patternallowoverride; } set { m_patternallowoverride = value; } }

        public FieldData()
        {

        }

        public int Hidden { get { return m_hidden; } set { m_hidden = value; } }
        public int DataType { get { return m_datatype; } set { m_datatype = value; } }
        public int DataLocation { get { return m_datalocation; } set { m_datalocation = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string DisplayName { get { return m_displayname; } set { m_displayname = value; } }

        /// <summary>
        /// Reads 5 tokens (name, display name, data location, data type, hidden), or 8 from version
        /// 105, and leaves dataidx on the token after this field. Note that data location comes
        /// before data type here, the reverse of the line-header order. An unparsable number keeps
        /// the previous value, which is 0 for a new instance.
        /// </summary>
        public void SetData(int serverversion, string[] strdata, ref int dataidx)
        {
            int val = 0;
            m_name = strdata[dataidx++];
            m_displayname = strdata[dataidx++];
            if (int.TryParse(strdata[dataidx++], out val)) {
                m_datalocation = val;
            }
            if (int.TryParse(strdata[dataidx++], out val)) {
                m_datatype = val;
            }
            if (int.TryParse(strdata[dataidx++], out val)) {
                m_hidden = val;
            }
            if (serverversion >= 105) {
                m_pattern = strdata[dataidx++];
                if (int.TryParse(strdata[dataidx++], out val))
                {
                    m_patternmode = val;
                }
                if (int.TryParse(strdata[dataidx++], out val))
                {
                    m_patternallowoverride = val;
                }
            }
        }

    }


    /// <summary>
    /// Three document-level integer settings loaded from and saved back through ClientIf.
    /// </summary>
    public class DocumentProperties
    {
        private int m_ocrallpages;
        private int m_flattenduplex;
        private int m_linelevel;

        public int OCRAllPages { get { return m_ocrallpages; } set { m_ocrallpages = value; } }
        public int FlattenDuplex { get { return m_flattenduplex; } set { m_flattenduplex = value; } }
        public int LineLevel { get { return m_linelevel; } set { m_linelevel = value; } }

        /// <summary>
        /// Returns false, leaving the properties unchanged, when the remote read fails; strerrmsg
        /// is passed through to ClientIf for its message.
        /// </summary>
        public bool GetData(Object objdoc, ref string strerrmsg)
        {
            string[] tagdata;

            if (!ClientIf.TryGetMainProperties(objdoc, out tagdata, ref strerrmsg)) {
                Console.WriteLine("Get remote properties, TryGetMainProperties failed");
                return false;
            }
            SetData(tagdata);
            return true;
        }

        /// <summary>
        /// Uses fixed positions 0, 1 and 2 with no count token, so the array must hold at least
        /// three entries. A token that does not parse leaves that property as it was.
        /// </summary>
        private void SetData(string[] strdata)
        {
            int val = 0;
            if (int.TryParse(strdata[0], out val))
            {
                m_ocrallpages = val;
            }
            if (int.TryParse(strdata[1], out val))
            {
                m_flattenduplex = val;
            }
            if (int.TryParse(strdata[2], out val))
            {
                m_linelevel = val;
            }
        }

        /// <summary>
        /// Sends the current in-memory values, so GetData or the setters must run first for the
        /// save to carry meaningful data.
        /// </summary>
        public bool UpdateData(Object objdoc, ref string strerrmsg)
        {
            if (!ClientIf.TrySaveMainProperties(objdoc, m_ocrallpages, m_flattenduplex, m_linelevel, ref strerrmsg))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Two anchor lists, tags and pseudos, filled from the same array in that order.
    /// </summary>
    public class Anchors
    {
        private List<Anchor> m_tags = new List<Anchor>();
        private List<Anchor> m_pseudos = new List<Anchor>();

        public List<Anchor> Tags { get { return m_tags; } set { m_tags = value; } }
        public List<Anchor> Pseudos { get { return m_pseudos; } set { m_pseudos = value; } }

        /// <summary>
        /// A successful call that returns a null array is treated as success with nothing to add,
        /// so the lists keep their current contents.
        /// </summary>
        public bool GetTableExtractData(Object objdoc, int pageidx, bool btop, ref string strerrmsg)
        {
            string[] tagdata;

            if (!ClientIf.TryGetExtractTableAnchors(objdoc, pageidx, btop, out tagdata, ref strerrmsg))
            {
                Console.WriteLine("Get remote table extract anchors, TryGetAnchors failed");
                return false;
            }

            if (tagdata != null)
            {
                SetData(tagdata);
            }
            return true;
        }

        /// <summary>
        /// Unlike the table variant, the array is parsed without a null check once the call reports
        /// success.
        /// </summary>
        public bool GetData(Object objdocdef, int tagidx, ref string strerrmsg)
        {
            string[] tagdata;

            if (!ClientIf.TryGetAnchors(objdocdef, tagidx, out tagdata, ref strerrmsg)) {
                Console.WriteLine("Get remote tag anchors, TryGetAnchors failed");
                return false;
            }
            SetData(tagdata);
            return true;
        }

        /// <summary>
        /// Starts at index 0, for arrays that hold only anchor data.
        /// </summary>
        private void SetData(string[] arrdata)
        {
            int dataidx = 0;
            SetData(arrdata, ref dataidx);
        }

        /// <summary>
        /// Layout: tag count, then 8 tokens per tag (name, value, left, top, width, height, data
        /// location, selected), then pseudo count and 8 tokens per pseudo. For example, 1 tag and 2
        /// pseudos use 1 + 8 + 1 + 16 = 26 tokens. Anchors are appended, never cleared, so calling
        /// this twice on one instance gives duplicates.
        /// </summary>
        public void SetData(string[] arrdata, ref int dataidx)
        {
            int val = 0;
            int numtagpts = 0;
            int numpseudopts = 0;
            int i = 0;

            // Unlike ProfileData, a count that does not parse returns without advancing dataidx,
            // so the caller's index still points at that token.
            if (!int.TryParse(arrdata[dataidx], out val)) {
                return;
            }
            dataidx++;
            numtagpts = val;
            int tryval = 0;
            bool boolval = false;
            for (i = 0; i < numtagpts; i++) {
                Anchor anchor = new Anchor();
                anchor.Name = arrdata[dataidx];
                dataidx++;
                anchor.Value = arrdata[dataidx];
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Left = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Top = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Width = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Height = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval))
                {
                    anchor.DataLocation = tryval;
                }
                dataidx++;
                // bool.TryParse accepts only "true" or "false" in any letter case, so a value such
                // as "1" leaves Selected unset by this parse.
                if (bool.TryParse(arrdata[dataidx], out boolval)) {
                    anchor.Selected = boolval;
                }
                dataidx++;
                m_tags.Add(anchor);
            }
            // If the pseudo count does not parse, the tags already read are kept and dataidx stays
            // on the bad token.
            if (!int.TryParse(arrdata[dataidx], out val)) {
                return;
            }
            dataidx++;
            numpseudopts = val;
            for (i = 0; i < numpseudopts; i++) {
                Anchor anchor = new Anchor();
                anchor.Name = arrdata[dataidx];
                dataidx++;
                anchor.Value = arrdata[dataidx];
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Left = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Top = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Width = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval)) {
                    anchor.Height = tryval;
                }
                dataidx++;
                if (int.TryParse(arrdata[dataidx], out tryval))
                {
                    anchor.DataLocation = tryval;
                }
                dataidx++;
                if (bool.TryParse(arrdata[dataidx], out boolval)) {
                    anchor.Selected = boolval;
                }
                dataidx++;
                m_pseudos.Add(anchor);
            }
        }

    }

    /// <summary>
    /// An Infragistics draw filter for the line-data grid; it must be assigned to the grid's draw
    /// filter to take effect.
    /// </summary>
    public class UltraGridLineDataDrawFilter : IUIElementDrawFilter
    {
        // Before each element is drawn, this method is invoked to determine which
        // of the draw phases it wants to filter.
        DrawPhase IUIElementDrawFilter.GetPhasesToFilter(
            ref UIElementDrawParams drawParams)
        {
            // Empty row cells are filtered before the theme and before the image
            // are drawn; images inside grid cells before the element is drawn.
            if (drawParams.Element is EmptyRowCellUIElement) {
                return DrawPhase.BeforeDrawTheme | DrawPhase.BeforeDrawImage;
            } else if (drawParams.Element is Infragistics.Win.ImageUIElement && drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) != null) {
                return DrawPhase.BeforeDrawElement;
            }
            return DrawPhase.None;
        }
        // Invoked for each phase returned by the GetPhasesToFilter(...) method
        // for a given element.
        bool IUIElementDrawFilter.DrawElement(DrawPhase drawPhase,
            ref UIElementDrawParams drawParams)
        {
            // Make sure the call is for a phase we care about.
            if ((drawPhase != DrawPhase.BeforeDrawTheme) && (drawPhase != DrawPhase.BeforeDrawImage)) {
                return false; // Indicate element not handled entirely.
            }

            // Paint a placeholder into empty row cells.
            if (drawParams.Element.GetType() == typeof(EmptyRowCellUIElement)) {
                EmptyRowCellUIElement er = (EmptyRowCellUIElement)drawParams.Element;
                // Draws gray 8-point Courier New text inside the empty cell's rectangle. Returning
                // true stops the grid from drawing the theme or image for that cell.
                drawParams.Graphics.DrawString("ww", new System.Drawing.Font("Courier New", 8), new System.Drawing.SolidBrush(System.Drawing.Color.Gray), er.Rect);
                return true; // Indicate that the element should not get drawn after this call.
            } else {
                return true; // Indicate that the phase was handled here.
            }
        }
    }
    /// <summary>
    /// Column description for a line header. Sorting a list of these orders them by on-screen
    /// column position, not by header or column index.
    /// </summary>
    public class LineHeaderKey : IComparable<LineHeaderKey>
    {
        private int m_hdrindex = 0;
        private int m_colindex = 0;
        private int m_coldisplayindex = 0;
        private string m_name = "";
        private string m_displayname = "";
        private bool m_ultrahidden = false;

        /// <summary>
        /// Copies every field one by one; all of them are value types or strings, so later changes
        /// to the copy do not change the original.
        /// </summary>
        public LineHeaderKey Copy() {
            LineHeaderKey tmpkey = new LineHeaderKey();
            tmpkey.HeaderIndex = m_hdrindex;
            tmpkey.ColIndex = m_colindex;
            tmpkey.ColDisplayIndex = m_coldisplayindex;
            tmpkey.Name = m_name;
            tmpkey.DisplayName = m_displayname;
            tmpkey.UltraHidden = m_ultrahidden;
            return tmpkey;
        }

        public bool UltraHidden { get { return m_ultrahidden; } set { m_ultrahidden = value; } }
        public int ColDisplayIndex { get { return m_coldisplayindex; } set { m_coldisplayindex = value; } }
        public string DisplayName { get { return m_displayname; } set { m_displayname = value; } }
        public int ColIndex { get { return m_colindex; } set { m_colindex = value; } }
        public int HeaderIndex { get { return m_hdrindex; } set { m_hdrindex = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }

        /// <summary>
        /// Compares only ColDisplayIndex, so keys with the same display index count as equal, and
        /// List.Sort does not keep their input order.
        /// </summary>
        public int CompareTo(LineHeaderKey linehdrkey)
        {
            return this.ColDisplayIndex.CompareTo(linehdrkey.ColDisplayIndex);
        }
    }

    /// <summary>
    /// Plain holder for a column's name, width and left position, with no logic of its own.
    /// </summary>
    public class ColumnData
    {
        private string m_name;
        private int m_width;
        private int m_left;
        public ColumnData() {
        }

        public int Width { get { return m_width; } set { m_width = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public int Left { get { return m_left; } set { m_left = value; } }
    }
}
