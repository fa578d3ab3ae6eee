// Stand-in for the DbCapture capture server's template side: zones, anchors, table boundaries and
// columns, filter marks, properties and the template store. There is no OCR engine: every extraction
// reads the document's page text (ServerState) that lies under its zone.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using DbCapCommon;

namespace DbCaptureServer
{
    public partial class CaptureService
    {
        #region helpers

        static string[] Numbers(params int[] values)
        {
            return values.Select(v => v.ToString()).ToArray();
        }

        /// <summary>
        /// Anchor.SetData layout, in DbCapCommon.AnchorParams order.
        /// </summary>
        string[] AnchorParamsData(string anchorname)
        {
            AnchorDef a = Tpl().FindAnchor(anchorname ?? "");
            if (a != null)
                return new string[] { a.Name, a.Caption, a.Caption }.Concat(Numbers(a.Area.Left, a.Area.Top, a.Area.Width, a.Area.Height,
                    a.Intercept.Left, a.Intercept.Top, a.Intercept.Width, a.Intercept.Height, a.Area.Page, AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_PSEUDO)).ToArray();
            int category;
            string[] t = TagAnchorFields(anchorname ?? "", out category);
            return new string[] { t[0], t[6], t[1], t[2], t[3], t[4], t[5], t[2], t[3], t[4], t[5], t[7], category.ToString() };
        }

        /// <summary>
        /// Anchors.SetData layout: tag anchors (other tags holding a value) then pseudo anchors, 8
        /// entries each, selected as True/False.
        /// </summary>
        void AddAvailableAnchors(List<string> a, string exclude, string selected)
        {
            List<FieldDef> tags = DocProfile().Tags.Where(f => f.Name != exclude && m_doc.Values[f.Name].Value != "").ToList();
            a.Add(tags.Count.ToString());
            foreach (FieldDef f in tags)
            {
                TagValue v = m_doc.Values[f.Name];
                a.AddRange(new string[] { f.Name, v.Value }.Concat(Numbers(v.Area.Left, v.Area.Top, v.Area.Width, v.Area.Height, v.Area.Page)));
                a.Add(Bool(string.Equals(f.Name, selected, StringComparison.OrdinalIgnoreCase)));
            }
            List<AnchorDef> pseudos = Tpl().Anchors;
            a.Add(pseudos.Count.ToString());
            foreach (AnchorDef p in pseudos)
            {
                a.AddRange(new string[] { p.Name, p.Caption }.Concat(Numbers(p.Area.Left, p.Area.Top, p.Area.Width, p.Area.Height, p.Area.Page)));
                a.Add(Bool(string.Equals(p.Name, selected, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Creates or updates the pseudo anchor named name with the caption and boxes sent.
        /// </summary>
        void StoreAnchor(string name, string caption, int page, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight)
        {
            Template t = Tpl();
            AnchorDef a = t.FindAnchor(name);
            if (a == null)
            {
                a = new AnchorDef { Name = name };
                t.Anchors.Add(a);
            }
            a.Caption = caption ?? "";
            a.Area = new Box(page, left, top, width, height);
            a.Intercept = new Box(page, iceptleft, icepttop, iceptwidth, iceptheight);
        }

        /// <summary>
        /// Removes a pseudo anchor made for one owner once nothing refers to it any more.
        /// </summary>
        void DropUnusedAnchor(string name)
        {
            Template t = Tpl();
            if (!t.TagAnchors.ContainsValue(name) && !t.TableAnchors.ContainsValue(name) && t.FilterAnchor != name)
                t.Anchors.RemoveAll(a => a.Name == name);
        }

        static string TableKey(int pageidx, bool btop)
        {
            return pageidx + (btop ? "top" : "bottom");
        }

        /// <summary>
        /// The page text under a box: the words that overlap it, in reading order.
        /// </summary>
        string TextUnder(Box b)
        {
            return string.Join(" ", m_doc.Text.Where(w => w.Area.Page == b.Page && w.Area.Left < b.Left + b.Width && b.Left < w.Area.Left + w.Area.Width
                && w.Area.Top < b.Top + b.Height && b.Top < w.Area.Top + w.Area.Height).OrderBy(w => w.Area.Top).ThenBy(w => w.Area.Left).Select(w => w.Text));
        }

        static bool Inside(Box word, Box region)
        {
            int x = word.Left + word.Width / 2, y = word.Top + word.Height / 2;
            return word.Page == region.Page && x >= region.Left && x < region.Left + region.Width && y >= region.Top && y < region.Top + region.Height;
        }

        /// <summary>
        /// The line rows of the table regions: the page text inside a region, one row for each line
        /// of words, split into cells by the region's column boundaries.
        /// </summary>
        List<LineRow> ReadLines()
        {
            Template t = Tpl();
            List<LineRow> rows = new List<LineRow>();
            foreach (var table in t.Tables.OrderBy(kv => kv.Key))
            {
                Dictionary<string, Box> columns;
                t.Columns.TryGetValue(table.Key, out columns);
                foreach (var line in m_doc.Text.Where(w => Inside(w.Area, table.Value)).GroupBy(w => w.Area.Top).OrderBy(g => g.Key))
                {
                    LineRow row = new LineRow { Area = new Box(table.Value.Page, table.Value.Left, line.Key, table.Value.Width, line.Max(w => w.Area.Height)) };
                    foreach (var column in columns ?? new Dictionary<string, Box>())
                    {
                        row.Names.Add(column.Key);
                        row.Values.Add(string.Join(" ", line.Where(w => Inside(w.Area, column.Value)).OrderBy(w => w.Area.Left).Select(w => w.Text)));
                    }
                    NormaliseRow(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Processing, as the server's OCR does it: each zoned tag reads the text under its zone,
        /// any other tag takes its reading from the page as loaded, the table regions give the
        /// lines, empty tags take the template's user data; then the document is validated. A
        /// document whose primary id has no template reads no zones and is given none.
        /// </summary>
        void Process()
        {
            Template t = DocProfile().FindTemplate(m_doc.PrimaryId) ?? new Template();
            foreach (var kv in t.Zones)
            {
                kv.Value.Extracted = true;
                if (m_doc.Values.ContainsKey(kv.Key))
                {
                    m_doc.Values[kv.Key].Value = TextUnder(kv.Value.Area);
                    m_doc.Values[kv.Key].Area = kv.Value.Area.Copy();
                }
            }
            foreach (var kv in m_doc.Read.Where(r => !t.Zones.ContainsKey(r.Key)))
            {
                m_doc.Values[kv.Key].Value = kv.Value.Value;
                m_doc.Values[kv.Key].Area = kv.Value.Area.Copy();
            }
            if (t.Tables.Count > 0)
                m_doc.Lines = ReadLines();
            foreach (var kv in t.UserValues)
                if (m_doc.Values.ContainsKey(kv.Key) && m_doc.Values[kv.Key].Value == "")
                    m_doc.Values[kv.Key].Value = kv.Value;
            ValidateDocument();
        }

        #endregion

        #region extraction

        public int wcfGetTemplateExtractType()
        {
            RequireDocument();
            return Tpl().ExtractType;
        }

        /// <summary>
        /// Marks the document for processing; it is extracted again before it is next handed out.
        /// </summary>
        public bool wcfRefreshOCR(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            m_doc.Reprocess = true;
            return true;
        }

        public bool wcfProcessOCRData(ref string strerrmsg)
        {
            return wcfProcessOCRData2(false, ref strerrmsg);
        }

        /// <summary>
        /// Processes the open document at once; bpresavetemplate makes the current template the
        /// roll-back point.
        /// </summary>
        public bool wcfProcessOCRData2(bool bpresavetemplate, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (bpresavetemplate)
                m_savedtemplate = Tpl().Copy();
            Process();
            return true;
        }

        /// <summary>
        /// Extracts one tag, every tag ("#~ALL~#") or none ("#~NONE~#", the client's choice when
        /// the user may not edit tags): a zoned tag reads the text under its zone, a tag without a
        /// zone keeps its value.
        /// </summary>
        public bool wcfExtractTagData(string fieldname, bool validate, bool reset, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Zone z;
            List<string> names = fieldname == "#~ALL~#" ? m_doc.Values.Keys.ToList()
                : fieldname == "#~NONE~#" ? new List<string>() : new List<string> { fieldname ?? "" };
            foreach (string name in names)
            {
                if (!m_doc.Values.ContainsKey(name))
                {
                    strerrmsg = "No tag " + name;
                    return false;
                }
                if (!Tpl().Zones.TryGetValue(name, out z))
                    continue;
                z.Extracted = true;
                TagValue v = m_doc.Values[name];
                v.Value = TextUnder(z.Area);
                v.Area = z.Area.Copy();
                if (reset)
                {
                    v.Status = 0;
                    v.Message = "";
                }
            }
            if (validate)
                ValidateDocument();
            return true;
        }

        public bool wcfExtractLineLevelData(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (Tpl().Tables.Count == 0)
            {
                strerrmsg = "No table boundary has been set";
                return false;
            }
            m_doc.Lines = ReadLines();
            return true;
        }

        public bool wcfExtractPrimaryData(int datalocation, int left, int top, int width, int height, ref string value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Tpl().Zones["PrimaryId"] = new Zone { Area = new Box(datalocation, left, top, width, height), Extracted = true };
            value = TextUnder(Tpl().Zones["PrimaryId"].Area);
            return true;
        }

        public bool wcfExtractSecondaryData(int datalocation, int left, int top, int width, int height, ref string value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            t.Zones["SecondaryId"] = new Zone { Area = new Box(datalocation, left, top, width, height), Extracted = true };
            value = TextUnder(t.Zones["SecondaryId"].Area);
            return true;
        }

        public bool wcfExtractToNonZonalTag(string name, int datalocation, int left, int top, int width, int height, ref int iceptleft, ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (!m_doc.Values.ContainsKey(name ?? ""))
            {
                strerrmsg = "No tag " + name;
                return false;
            }
            TagValue v = m_doc.Values[name];
            v.Value = TextUnder(new Box(datalocation, left, top, width, height));
            v.Area = new Box(datalocation, left, top, width, height);
            iceptleft = left; icepttop = top; iceptwidth = width; iceptheight = height;
            value = v.Value;
            return true;
        }

        public bool wcfExtractGenericData(int datalocation, int left, int top, int width, int height, ref int iceptleft, ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            iceptleft = left; icepttop = top; iceptwidth = width; iceptheight = height;
            value = TextUnder(new Box(datalocation, left, top, width, height));
            return true;
        }

        public bool wcfAddTagExtraction(string fieldname, int datalocation, int left, int top, int width, int height, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (!m_doc.Values.ContainsKey(fieldname ?? ""))
            {
                strerrmsg = "No tag " + fieldname;
                return false;
            }
            Tpl().Zones[fieldname] = new Zone { Area = new Box(datalocation, left, top, width, height) };
            return true;
        }

        public bool wcfTagApplyAutoTemplate(int tagidx, int value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Zone z;
            if (!Tpl().Zones.TryGetValue(TagAt(tagidx).Name, out z))
            {
                strerrmsg = "Tag " + TagAt(tagidx).Name + " has no extraction zone";
                return false;
            }
            z.AutoTemplate = value;
            return true;
        }

        public bool wcfTagDeleteExtraction(int tagidx, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            string name = TagAt(tagidx).Name;
            Tpl().Zones.Remove(name);
            return wcfTagDeleteAnchor(tagidx, ref strerrmsg);
        }

        public void wcfTagSetDataType(int tagidx, int value)
        {
            RequireDocument();
            TagAt(tagidx).DataType = value;
        }

        public int wcfTagSetPattern(int tagidx, string pattern, int patternmode, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return 0;
            if (!wcfPatternSpecificationValid(pattern))
            {
                strerrmsg = "The pattern " + pattern + " is not valid";
                return 0;
            }
            FieldDef f = TagAt(tagidx);
            f.Pattern = pattern ?? "";
            f.PatternMode = patternmode;
            return 1;
        }

        public bool wcfPatternSpecificationValid(string pattern)
        {
            try
            {
                new Regex(pattern ?? "");
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// DataProcessing.GetLineHeaderData layout: count, then 10 entries per header.
        /// </summary>
        public void wcfSetLineHeadersProperties(string[] lineheadersdata)
        {
            RequireDocument();
            int count = int.Parse(lineheadersdata[0]);
            List<FieldDef> headers = DocProfile().LineHeaders;
            for (int i = 0, idx = 1; i < count; i++, idx += 10)
            {
                FieldDef h = headers.Find(x => string.Equals(x.Name, lineheadersdata[idx], StringComparison.OrdinalIgnoreCase));
                if (h == null)
                    continue;
                h.DisplayName = lineheadersdata[idx + 1];
                h.DataType = int.Parse(lineheadersdata[idx + 2]);
                h.Flags = int.Parse(lineheadersdata[idx + 3]);
                h.ValidationLevel = int.Parse(lineheadersdata[idx + 4]);
                h.Hidden = int.Parse(lineheadersdata[idx + 5]);
                h.ReadOnly = int.Parse(lineheadersdata[idx + 6]);
                h.PatternAllowOverride = int.Parse(lineheadersdata[idx + 7]);
                h.Pattern = lineheadersdata[idx + 8] ?? "";
                h.PatternMode = int.Parse(lineheadersdata[idx + 9]);
            }
        }

        #endregion

        #region tag anchors

        string TagAnchorName(int tagidx)
        {
            string name = "";
            Tpl().TagAnchors.TryGetValue(TagAt(tagidx).Name, out name);
            return name ?? "";
        }

        public string[] wcfTagGetAvailableAnchors(int tagidx)
        {
            RequireDocument();
            List<string> a = new List<string>();
            AddAvailableAnchors(a, TagAt(tagidx).Name, TagAnchorName(tagidx));
            return a.ToArray();
        }

        public string[] wcfTagGetAnchorData(int tagidx)
        {
            RequireDocument();
            return AnchorParamsData(TagAnchorName(tagidx));
        }

        public bool wcfTagSetAnchor(int tagidx, string name, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            int category;
            if (Tpl().FindAnchor(name) == null && TagAnchorFields(name, out category)[0] == "")
            {
                strerrmsg = "No anchor " + name;
                return false;
            }
            string old = TagAnchorName(tagidx);
            Tpl().TagAnchors[TagAt(tagidx).Name] = name;
            DropUnusedAnchor(old);
            return true;
        }

        public bool wcfTagCreateAnchor(int tagidx, string caption, int datalocation, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            string name = "anchor_" + TagAt(tagidx).Name;
            StoreAnchor(name, caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight);
            return wcfTagSetAnchor(tagidx, name, ref strerrmsg);
        }

        public bool wcfTagUpdateAnchor(int tagidx, string caption, int datalocation, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (Tpl().FindAnchor(TagAnchorName(tagidx)) == null)
            {
                strerrmsg = "Tag " + TagAt(tagidx).Name + " has no anchor of its own to update";
                return false;
            }
            StoreAnchor(TagAnchorName(tagidx), caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight);
            return true;
        }

        public bool wcfTagDeleteAnchor(int tagidx, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            string old = TagAnchorName(tagidx);
            Tpl().TagAnchors.Remove(TagAt(tagidx).Name);
            DropUnusedAnchor(old);
            return true;
        }

        #endregion

        #region table extraction

        public string[] wcfGetExtractTableAvailableAnchors(int pageidx, bool btop, ref string strerrmsg)
        {
            RequireDocument();
            List<string> a = new List<string>();
            string selected = "";
            Tpl().TableAnchors.TryGetValue(TableKey(pageidx, btop), out selected);
            AddAvailableAnchors(a, null, selected);
            return a.ToArray();
        }

        public string[] wcfGetExtractTableAvailableAnchors2(int pageidx, ref string strerrmsg)
        {
            return wcfGetExtractTableAvailableAnchors(pageidx, true, ref strerrmsg).Concat(wcfGetExtractTableAvailableAnchors(pageidx, false, ref strerrmsg)).ToArray();
        }

        public string[] wcfGetTableAnchorData(int pageidx, bool btop, ref string strerrmsg)
        {
            RequireDocument();
            string name = "";
            Tpl().TableAnchors.TryGetValue(TableKey(pageidx, btop), out name);
            return AnchorParamsData(name);
        }

        public bool wcfCreateTableAnchor(int pageidx, bool btop, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            string name = "table_" + TableKey(pageidx, btop);
            StoreAnchor(name, caption, pageidx, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight);
            return wcfSetTableAnchor(pageidx, btop, name, ref strerrmsg);
        }

        public bool wcfUpdateTableAnchor(int pageidx, bool btop, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            string name = "";
            if (!Tpl().TableAnchors.TryGetValue(TableKey(pageidx, btop), out name) || Tpl().FindAnchor(name) == null)
            {
                strerrmsg = "The table has no anchor of its own to update";
                return false;
            }
            StoreAnchor(name, caption, pageidx, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight);
            return true;
        }

        public bool wcfSetTableAnchor(int pageidx, bool btop, string name, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            int category;
            if (Tpl().FindAnchor(name) == null && TagAnchorFields(name, out category)[0] == "")
            {
                strerrmsg = "No anchor " + name;
                return false;
            }
            string old = "";
            Tpl().TableAnchors.TryGetValue(TableKey(pageidx, btop), out old);
            Tpl().TableAnchors[TableKey(pageidx, btop)] = name;
            if (old != null && old != name)
                DropUnusedAnchor(old);
            return true;
        }

        public bool wcfDeleteTableAnchor(int pageidx, bool btop, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            string old = "";
            if (Tpl().TableAnchors.TryGetValue(TableKey(pageidx, btop), out old))
            {
                Tpl().TableAnchors.Remove(TableKey(pageidx, btop));
                DropUnusedAnchor(old);
            }
            return true;
        }

        public bool wcfSaveTableExtractionBoundary(int pageidx, int left, int top, int width, int height, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Tpl().Tables[pageidx] = new Box(pageidx, left, top, width, height);
            return true;
        }

        public bool wcfSaveTableExtractionColumnBoundary(int pageidx, string name, int left, int top, int width, int height, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            if (!t.Tables.ContainsKey(pageidx))
            {
                strerrmsg = "Page " + pageidx + " has no table boundary";
                return false;
            }
            if (!t.Columns.ContainsKey(pageidx))
                t.Columns[pageidx] = new Dictionary<string, Box>(StringComparer.OrdinalIgnoreCase);
            t.Columns[pageidx][name] = new Box(pageidx, left, top, width, height);
            return true;
        }

        public bool wcfDeleteTableExtractionBoundary(int pageidx, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Tpl().Tables.Remove(pageidx);
            Tpl().Columns.Remove(pageidx);
            return true;
        }

        public bool wcfDeleteTableExtractionBoundaryColumn(int pageidx, string name, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (Tpl().Columns.ContainsKey(pageidx))
                Tpl().Columns[pageidx].Remove(name);
            return true;
        }

        public bool wcfSetTableExtractLocation(int pos, int newdatalocation, int newsheetidMainx, int newpageextract, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Tpl().TableLocations[pos] = new int[] { newdatalocation, newsheetidMainx, newpageextract };
            return true;
        }

        /// <summary>
        /// Table of a page: ["0"] when none, else page, left, top, width, height, data location,
        /// sheet index, page extract, column count, then name, left, top, width, height per column.
        /// </summary>
        public string[] wcfGetAnchoredTableExtractData(int pos)
        {
            RequireDocument();
            Template t = Tpl();
            Box b;
            if (!t.Tables.TryGetValue(pos, out b))
                return new string[] { "0" };
            int[] loc;
            if (!t.TableLocations.TryGetValue(pos, out loc))
                loc = new int[] { pos, pos - 1, 0 };
            Dictionary<string, Box> cols = t.Columns.ContainsKey(pos) ? t.Columns[pos] : new Dictionary<string, Box>();
            List<string> a = Numbers(b.Page, b.Left, b.Top, b.Width, b.Height, loc[0], loc[1], loc[2], cols.Count).ToList();
            foreach (var kv in cols)
                a.AddRange(new string[] { kv.Key }.Concat(Numbers(kv.Value.Left, kv.Value.Top, kv.Value.Width, kv.Value.Height)));
            return a.ToArray();
        }

        #endregion

        #region filter mark and properties

        /// <summary>
        /// DocumentFilterMark.SetData layout: 13 anchor entries, inclusive, page extract; ["0"] when
        /// no mark is set.
        /// </summary>
        public string[] wcfGetDocumentFilterMark()
        {
            RequireDocument();
            Template t = Tpl();
            if (t.FindAnchor(t.FilterAnchor) == null)
                return new string[] { "0" };
            return AnchorParamsData(t.FilterAnchor).Concat(Numbers(t.FilterInclusive, t.FilterPageExtract)).ToArray();
        }

        public bool wcfUpdateDocumentFilterMark(int pageidx, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, int docinclusive, int pageextract, ref int lastsheetidx, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            if (t.FilterAnchor == "")
                t.FilterAnchor = "filtermark";
            StoreAnchor(t.FilterAnchor, caption, pageidx, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight);
            t.FilterInclusive = docinclusive;
            t.FilterPageExtract = pageextract;
            lastsheetidx = LastSheetIndex(m_doc);
            return true;
        }

        public bool wcfDeleteDocumentFilterMark(ref int lastsheetidx, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            string old = t.FilterAnchor;
            t.FilterAnchor = "";
            DropUnusedAnchor(old);
            lastsheetidx = LastSheetIndex(m_doc);
            return true;
        }

        public string[] wcfGetMainProperties()
        {
            RequireDocument();
            return Numbers(Tpl().Main);
        }

        public bool wcfSaveMainProperties(int ocrpages, int flattenduplex, int linelevel, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Tpl().Main = new int[] { ocrpages, flattenduplex, linelevel };
            return true;
        }

        /// <summary>
        /// LineLevelProperties.SetData layout: five settings, then header conditions, footer
        /// conditions and rules, each a count followed by three entries per item.
        /// </summary>
        public string[] wcfGetLineLevelProperties(ref string strerrmsg)
        {
            RequireDocument();
            Template t = Tpl();
            List<string> a = new List<string>(t.LineProps);
            foreach (List<string[]> list in new[] { t.HeaderConditions, t.FooterConditions, t.Rules })
            {
                a.Add(list.Count.ToString());
                foreach (string[] item in list)
                    a.AddRange(item.Take(3));
            }
            return a.ToArray();
        }

        public bool wcfSaveLineLevelProperties(int rowpartitionmode, int discardheader, int discardfooter, string entityspacemax, string subrowspacemax, List<string[]> headerconditions, List<string[]> footerconditions, List<string[]> rules, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            t.LineProps = new string[] { rowpartitionmode.ToString(), discardheader.ToString(), discardfooter.ToString(), entityspacemax ?? "", subrowspacemax ?? "" };
            t.HeaderConditions = headerconditions ?? new List<string[]>();
            t.FooterConditions = footerconditions ?? new List<string[]>();
            t.Rules = rules ?? new List<string[]>();
            return true;
        }

        #endregion

        #region reset, roll back and the template store

        public bool wcfResetTagExtractions(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            t.Zones.Clear();
            List<string> anchors = t.TagAnchors.Values.ToList();
            t.TagAnchors.Clear();
            anchors.ForEach(DropUnusedAnchor);
            return true;
        }

        public bool wcfResetLineLevelExtractions(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            t.Tables.Clear();
            t.Columns.Clear();
            t.TableLocations.Clear();
            List<string> anchors = t.TableAnchors.Values.ToList();
            t.TableAnchors.Clear();
            anchors.ForEach(DropUnusedAnchor);
            return true;
        }

        public bool wcfResetExtractions(ref string strerrmsg)
        {
            if (!wcfResetTagExtractions(ref strerrmsg) || !wcfResetLineLevelExtractions(ref strerrmsg))
                return false;
            int last = 0;
            return wcfDeleteDocumentFilterMark(ref last, ref strerrmsg);
        }

        /// <summary>
        /// Puts back the template as it was when the document was opened (or last pre-saved).
        /// </summary>
        public bool wcfRollBackTemplate(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            lock (ServerState.Sync)
            {
                List<Template> list = DocProfile().Templates;
                list.Remove(Tpl());
                list.Add(m_savedtemplate.Copy());
            }
            return true;
        }

        static readonly string[] TemplateColumns = { "PrimaryIdentifier", "SecondaryIdentifier", "UserData", "UserName", "DetectionText", "TemplateType", "Country", "TemplateCatagory" };

        /// <summary>
        /// A template the open document's work made but nothing was recorded in is not stored.
        /// </summary>
        static bool Stored(Template t)
        {
            return t != null && t.Zones.Count + t.Anchors.Count + t.Tables.Count > 0;
        }

        static string[] TemplateRow(Template t)
        {
            // A primary template ("0" secondary) has no secondary id in the store.
            string[] row = new string[] { t.PrimaryId }.Concat(t.Info.Take(7)).Concat(new string[] { "1" }).ToArray();
            if (row[1] == "0")
                row[1] = "";
            return row;
        }

        /// <summary>
        /// Rows as TplClient.Search reads them; each condition is a column name, an operation (=,
        /// &lt;&gt; or LIKE with % wildcards) and a value.
        /// </summary>
        public bool wcfTMSearch(string strprofile, string strtemplatetype, List<string> names, List<string> ops, List<string> values, bool alwaysretstruct, ref List<string[]> results, ref string strerrmsg)
        {
            ProfileDef p = ServerState.FindProfile(strprofile);
            if (p == null)
            {
                strerrmsg = "Profile " + strprofile + " does not exist";
                return false;
            }
            List<string[]> rows = p.Templates.Where(Stored).Select(TemplateRow).Where(r => string.IsNullOrEmpty(strtemplatetype) || r[5] == strtemplatetype).ToList();
            for (int i = 0; names != null && i < names.Count; i++)
            {
                int col = Array.FindIndex(TemplateColumns, c => string.Equals(c, names[i], StringComparison.OrdinalIgnoreCase));
                string op = (ops[i] ?? "").Trim().ToUpperInvariant();
                if (col < 0 || (op != "=" && op != "<>" && op != "LIKE"))
                {
                    strerrmsg = "Cannot search on " + names[i] + " " + ops[i];
                    return false;
                }
                string like = "^" + Regex.Escape(values[i] ?? "").Replace("%", ".*").Replace("_", ".") + "$";
                rows = rows.Where(r => op == "=" ? string.Equals(r[col], values[i], StringComparison.OrdinalIgnoreCase)
                    : op == "<>" ? !string.Equals(r[col], values[i], StringComparison.OrdinalIgnoreCase)
                    : Regex.IsMatch(r[col], like, RegexOptions.IgnoreCase)).ToList();
            }
            results = rows;
            return true;
        }

        public bool wcfTMDelete(string strusername, string strprofile, string strtemplatetype, string strprimaryid, string strsecondaryid, ref string strerrmsg)
        {
            ProfileDef p = ServerState.FindProfile(strprofile);
            lock (ServerState.Sync)
            {
                int n = p == null ? 0 : p.Templates.RemoveAll(t => string.Equals(t.PrimaryId, strprimaryid, StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(strsecondaryid) || t.Info[0] == strsecondaryid)
                    && (string.IsNullOrEmpty(strtemplatetype) || t.Info[4] == strtemplatetype));
                if (n == 0)
                {
                    strerrmsg = "No template " + strprimaryid + " in profile " + strprofile;
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
