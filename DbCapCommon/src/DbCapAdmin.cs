/*
 * Holds field and line-header settings, forwards document operations to a session, and flattens
 * headers into strings. admField fills itself from a positional string array whose length depends
 * on a server version, reading from a caller-held index that it advances. wcfDocumentProxy keeps
 * one IWCFClient and hands each call, with its ref and out arguments, straight to a wcf-prefixed
 * method on it. LineHeader is a data-contract column definition with a clone and an override
 * count, and DataProcessing.GetLineHeaderData writes a list of them into a flat, count-prefixed
 * array of ten slots per header.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DbCapCommon
{
    /// <summary>
    /// Field definition whose values come either from the property setters or from SetData reading
    /// a positional string array; the three pattern members are filled by SetData only when the
    /// server version is 105 or higher.
    /// </summary>
    public class admField
    {
        public int Hidden
        {
            get
            {
                return m_hidden;
            }
            set
            {
                m_hidden = value;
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
        public string DisplayName
        {
            get
            {
                return m_displayname;
            }
            set
            {
                m_displayname = value;
            }
        }

        /// <summary>
        /// The string fields start as "" so Name, DisplayName and Pattern read as empty rather than
        /// null until set; the int fields start at 0.
        /// </summary>
        string m_name = "";
        string m_displayname = "";
        int m_datatype;
        int m_datalocation;
        int m_hidden;
        string m_pattern = "";
        int m_patternmode;
        int m_patternallowoverride;


        /// <summary>
        /// Reads this field's values from strdata starting at dataidx and leaves dataidx on the
        /// first unread slot, so several fields can be read in turn from one array with the same
        /// index. Five slots are read in the order name, display name, data location, data type,
        /// hidden; version 105 and up reads three more: pattern, pattern mode, allow override.
        /// Example: dataidx 0 with version 104 ends at 5, with version 105 ends at 8. An array
        /// shorter than that throws IndexOutOfRangeException.
        /// </summary>
        public void SetData(int serverversion, string[] strdata, ref int dataidx)
        {
            int nvalue = 0;

            m_name = strdata[dataidx++];
            m_displayname = strdata[dataidx++];
            // The index moves on inside the call whether or not parsing succeeds, so a bad number
            // never shifts the later slots; on failure the field keeps its old value, because
            // nvalue is only assigned when TryParse returns true.
            if (int.TryParse(strdata[dataidx++], out nvalue))
                m_datalocation = nvalue;
            if (int.TryParse(strdata[dataidx++], out nvalue))
                m_datatype = nvalue;
            if (int.TryParse(strdata[dataidx++], out nvalue))
                m_hidden = nvalue;

            // Below 105 the three pattern slots are not read, so Pattern, PatternMode and
            // PatternAllowOverride keep their current values ("" and 0 by default).
            if (serverversion >= 105)
            {
                // The pattern is taken as-is without parsing, so an empty slot gives an empty
                // pattern and a null slot a null one.
                m_pattern = strdata[dataidx++];
                if (int.TryParse(strdata[dataidx++], out nvalue))
                    m_patternmode = nvalue;
                if (int.TryParse(strdata[dataidx++], out nvalue))
                    m_patternallowoverride = nvalue;
            }
        }

        public string Pattern
        {
            get
            {
                return m_pattern;
            }
            set
            {
                m_pattern = value;
            }
        }
        public int PatternMode
        {
            get
            {
                return m_patternmode;
            }
            set
            {
                m_patternmode = value;
            }
        }
        public int PatternAllowOverride
        {
            get
            {
                return m_patternallowoverride;
            }
            set
            {
                m_patternallowoverride = value;
            }
        }

    }



    /// <summary>
    /// Thin wrapper over one IWCFClient: every method passes its arguments straight to a session
    /// method of similar name and returns that method's result, adding no checks, caching or error
    /// handling, so exceptions from the session reach the caller.
    /// </summary>
    public class wcfDocumentProxy
    {
        /// <summary>
        /// Set once in the constructor and never replaced; a null session is stored as given and
        /// makes the first call throw NullReferenceException.
        /// </summary>
        IWCFClient m_session;

        public wcfDocumentProxy(IWCFClient session)
        {
            m_session = session;
        }

        /// <summary>
        /// The session's array is returned as received, with no copy or null check.
        /// </summary>
        public string[] GetDataEx()
        {
            return m_session.wcfGetDocumentData();
        }


        /// <summary>
        /// Returns the session's int result; state and name are out parameters, so whatever the
        /// caller's variables held before is overwritten by the session's values.
        /// </summary>
        public int TagInMostError(bool bincludereadonly, out int state, out string name)
        {
            return m_session.wcfTagInMostError( bincludereadonly,  out  state,  out  name);
        }


        /// <summary>
        /// The overload taking a starting row and column maps to wcfLineDataCellInMostError2; the
        /// one without them maps to wcfLineDataCellInMostError. Both are void and report only
        /// through their four out values.
        /// </summary>
        public void LineDataCellInMostError(int rowidxin, int colidxin,
                                        out int state, out int rowidx, out int colidx, out string name )
        {
            m_session.wcfLineDataCellInMostError2(rowidxin, colidxin,
                                                        out  state, out  rowidx, out  colidx,out name );

        }

        public void LineDataCellInMostError( out int state, out int rowidx, out int colidx, out string name)
        {
            m_session.wcfLineDataCellInMostError(out state, out rowidx, out colidx, out name);

        }

       


        /// <summary>
        /// Both GetLineData overloads take lists by ref, so callers must pass assigned variables
        /// (null is allowed) and the session call can replace the lists they refer to. This
        /// four-list form maps to wcfGetLineData.
        /// </summary>
        public void GetLineData(ref List<string[]>    rownames, ref List<string[]>  rowvalues,
                                ref List<int[]>       rowcellstatus, ref List<int> rowstatus)
        {
            m_session.wcfGetLineData(ref  rownames, ref  rowvalues,
                                     ref  rowcellstatus, ref  rowstatus);
        }
        /// <summary>
        /// Seventeen-list form mapping to wcfGetLineData2. Many arguments share a type (seven
        /// List&lt;int&gt;, four List&lt;int[]&gt;, three List&lt;string[]&gt;, three
        /// List&lt;string&gt;), so the compiler cannot catch two of them swapped in the forwarding
        /// call; the order below must match the session method position by position.
        /// </summary>
        public void GetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues,
                                ref List<int[]> rowcellstatus, ref List<string[]> rowcellstatusmessage, ref List<int[]> rowcelldataentrytype,
                                ref List<int> rowstatus, ref List<string> rowstatusmessage,
                                ref List<int>   rowlocation,  
                                        ref List<int>   rowleft,
                                        ref List<int>   rowtop,
                                        ref List<int>   rowwidth,
                                        ref List<int>   rowheight,
                                        ref List<int> rowindex,
                                ref List<int[]> celloptionsfrom, ref List<int[]> celloptionsto,
                                ref List<string>  optionnames, ref List<string>  optionvalues
                                        )
        {
            m_session.wcfGetLineData2(ref rownames, ref rowvalues, ref rowcellstatus, ref rowcellstatusmessage, ref rowcelldataentrytype,
                                            ref rowstatus, ref rowstatusmessage, ref rowlocation, ref rowleft, ref rowtop,
                                            ref rowwidth, ref rowheight, ref rowindex,ref celloptionsfrom, ref celloptionsto,
                                            ref optionnames, ref optionvalues);
        }

        /// <summary>
        /// The two-list overload maps to wcfSetLineDataCOMSupport and the longer one, with
        /// bsyncdotnet first, to wcfSetLineDataCOMSupport3. Lists go by value here, so the session
        /// gets the caller's list references but cannot replace them.
        /// </summary>
        public void SetLineDataCOMSupport(List<string[]> rownames, List<string[]> rowvalues)
        {
            m_session.wcfSetLineDataCOMSupport(rownames, rowvalues);
        }

        /// <summary>
        /// Six of these arguments are List&lt;int&gt; (status, location and the four geometry
        /// lists), so their order in the forwarding call is not checked by the compiler.
        /// </summary>
        public void SetLineDataCOMSupport(bool bsyncdotnet, List<string[]> rownames, List<string[]> rowvalues,
                                List<int[]> rowcellstatus, List<string[]> rowcellstatusmessage,
                                List<int> rowstatus, List<string> rowstatusmessage,List<int>rowlocations,
                                        List<int> rowlefts,
                                        List<int> rowtops,
                                        List<int> rowwidths,
                                        List<int> rowheights
            )
        {
            m_session.wcfSetLineDataCOMSupport3(bsyncdotnet, rownames, rowvalues,
                                            rowcellstatus, rowcellstatusmessage ,
                                rowstatus, rowstatusmessage, rowlocations, rowlefts, rowtops, rowwidths, rowheights);
        }

       

        /// <summary>
        /// Many operations from here share one shape: a bool or int result from the session plus a
        /// strerrmsg passed by ref, which the session can overwrite with a message; the caller must
        /// give it an assigned string before calling.
        /// </summary>
        public bool RefreshOCR(ref string strerrmsg)
        {
            return m_session.wcfRefreshOCR(ref strerrmsg);
        }
        public bool SetDisambiguateFlag(bool enabled, ref string strerrmsg)
        {
            return m_session.wcfSetDisambiguateFlag(enabled, ref strerrmsg);
        }
        public bool SetDotMatrix(bool value, ref string strerrmsg)
        {
            return m_session.wcfSetDotMatrix(value, ref strerrmsg);
        }

        /// <summary>
        /// Accept returns the session's int rather than a bool, and both strrejectmsg and strerrmsg
        /// are ref strings that must be initialised by the caller.
        /// </summary>
        public int Accept(ref string strrejectmsg, int nstate, ref string strerrmsg)
        {
            return m_session.wcfAccept(ref strrejectmsg, nstate, ref strerrmsg);
        }


        public bool Validate(ref string strerrmsg)
        {
            return m_session.wcfValidate(ref strerrmsg);
        }
        public bool ExtractLineLevelData( ref string strerrmsg)
        {
            return m_session.wcfExtractLineLevelData(ref strerrmsg);
        }

        public bool OnHold(string message, ref string strerrmsg)
        {
            return m_session.wcfOnHold(message,ref strerrmsg);
        }
        public bool Reinstate(ref string strerrmsg)
        {
            return m_session.wcfReinstate(ref strerrmsg);
        }
        /// <summary>
        /// Besides the bool result, Delete reports through three ref values: deletestatus,
        /// deletestatusmsg and strerrmsg.
        /// </summary>
        public bool Delete(string message, ref int deletestatus, ref string deletestatusmsg, ref string strerrmsg)
        {
            return m_session.wcfDelete(message, ref deletestatus, ref deletestatusmsg, ref strerrmsg);
        }

        public bool SetUserData(ref string strerrmsg)
        {
            return m_session.wcfSetUserData(ref strerrmsg);
        }
        public bool ProcessOCRData(ref string strerrmsg)
        {
            return m_session.wcfProcessOCRData(ref strerrmsg);
        }

        /// <summary>
        /// The overload with bpresavetemplate maps to wcfProcessOCRData2; the one without maps to
        /// wcfProcessOCRData.
        /// </summary>
        public bool ProcessOCRData(bool bpresavetemplate,ref string strerrmsg)
        {
            return m_session.wcfProcessOCRData2(bpresavetemplate,ref strerrmsg);
        }

        public bool ExtractTagData(string fieldname, bool validate, bool reset, ref string strerrmsg)
        {
            return m_session.wcfExtractTagData(fieldname,validate,reset,ref strerrmsg);
        }

        /// <summary>
        /// ExtractPrimaryData and ExtractSecondaryData take the same datalocation and region (left,
        /// top, width, height, in that order) and return text through the ref value; they differ
        /// only in which session method receives the call.
        /// </summary>
        public bool ExtractPrimaryData(int datalocation,
                                        int left,
                                        int top,
                                        int width,
                                        int height,
                                        ref string value, ref string strerrmsg)
        {
            return m_session.wcfExtractPrimaryData(datalocation, left, top, width, height,ref value, ref strerrmsg);
        }

        public bool ExtractSecondaryData(int datalocation,
                                        int left,
                                        int top,
                                        int width,
                                        int height,
                                        ref string value, ref string strerrmsg)
        {
            return m_session.wcfExtractSecondaryData(datalocation, left, top, width, height, ref value, ref strerrmsg);
        }

        /// <summary>
        /// The icept values are ref, so they go to the session with the caller's values and come
        /// back with whatever the session leaves in them; the region itself is passed by value.
        /// </summary>
        public bool ExtractToNonZonalTag(string name,
                                        int datalocation,
                                        int left,
                                        int top,
                                        int width,
                                        int height,
                                        ref int iceptleft,
                                        ref int icepttop,
                                        ref int iceptwidth,
                                        ref int iceptheight,
                                        ref string value, ref string strerrmsg)
        {
            return m_session.wcfExtractToNonZonalTag(name,datalocation, left, top, width, height, ref iceptleft, ref icepttop,
                                                ref iceptwidth,ref iceptheight, ref value, ref strerrmsg);
        }

        /// <summary>
        /// Same shape as ExtractToNonZonalTag without a tag name, mapping to wcfExtractGenericData.
        /// </summary>
        public bool ExtractGenericData(int datalocation,
                                        int left,
                                        int top,
                                        int width,
                                        int height,
                                        ref int iceptleft,
                                        ref int icepttop,
                                        ref int iceptwidth,
                                        ref int iceptheight,
                                        ref string value, ref string strerrmsg)
        {
            return m_session.wcfExtractGenericData(datalocation, left, top, width, height, ref iceptleft, ref icepttop,
                                                ref iceptwidth, ref iceptheight, ref value, ref strerrmsg);
        }

        public string[] GetPrimaryData()
        {
            return m_session.wcfGetPrimaryData();
        }

        public string[] GetSecondaryData()
        {
            return m_session.wcfGetSecondaryData();
        }

        public bool AddTagExtraction(string fieldname, int datalocation,
                                        int left,
                                        int top,
                                        int width,
                                        int height,
                                        ref string strerrmsg)
        {
            return m_session.wcfAddTagExtraction(fieldname,datalocation, left, top, width, height, ref strerrmsg);
        }

        public bool SetRotation(int posidx, int value, ref string strerrmsg)
        {
            return m_session.wcfSetRotation(posidx, value, ref strerrmsg);
        }

        /// <summary>
        /// pos is not range-checked here.
        /// </summary>
        public string[] GetAnchoredTableExtractData(int pos)
        {

            return m_session.wcfGetAnchoredTableExtractData(pos);
        }


        public bool SaveTableExtractionBoundary(int pageidx, int left, int top, int width, int height, ref string strerrmsg)
        {
            return m_session.wcfSaveTableExtractionBoundary(pageidx, left, top, width, height, ref strerrmsg);
        }

        public string[] GetMainProperties()
        {

            return m_session.wcfGetMainProperties();
        }

        public string[] GetLineLevelProperties(ref string strerrmsg)
        {

            return m_session.wcfGetLineLevelProperties(ref strerrmsg);
        }
        public bool SaveTableExtractionColumnBoundary(int pageidx, string name, int left, int top, int width, int height, ref string strerrmsg)
        {
            return m_session.wcfSaveTableExtractionColumnBoundary(pageidx, name, left, top, width, height, ref strerrmsg);
        }

        /// <summary>
        /// The overload with btop maps to wcfGetExtractTableAvailableAnchors; the one without maps
        /// to wcfGetExtractTableAvailableAnchors2.
        /// </summary>
        public string[] GetExtractTableAvailableAnchors(int pageidx, bool btop, ref string strerrmsg)
        {

            return m_session.wcfGetExtractTableAvailableAnchors(pageidx, btop, ref strerrmsg);
        }

        public string[] GetExtractTableAvailableAnchors(int pageidx, ref string strerrmsg)
        {

            return m_session.wcfGetExtractTableAvailableAnchors2(pageidx,ref  strerrmsg);
        }

        public string[] GetTableAnchorData(int pageidx, bool btop, ref string strerrmsg)
        {

            return m_session.wcfGetTableAnchorData(pageidx, btop, ref strerrmsg);
        }

        /// <summary>
        /// CreateTableAnchor and UpdateTableAnchor take the same eleven values plus strerrmsg; here
        /// the icept values are passed by value, unlike the ref icept values of the Extract
        /// methods, so the session cannot hand back changed ones.
        /// </summary>
        public bool CreateTableAnchor(int pageidx, bool btop,
                                string caption,
                                int left,
                                int top,
                                int width,
                                int height,
                                int iceptleft,
                                int icepttop,
                                int iceptwidth,
                                int iceptheight, ref string strerrmsg)
        {

            return m_session.wcfCreateTableAnchor(pageidx, btop, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
        }

        public bool UpdateTableAnchor(int pageidx, bool btop,
                               string caption,
                               int left,
                               int top,
                               int width,
                               int height,
                               int iceptleft,
                               int icepttop,
                               int iceptwidth,
                               int iceptheight, ref string strerrmsg)
        {

            return m_session.wcfUpdateTableAnchor(pageidx, btop, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
        }

        public bool SetTableAnchor(int pageidx, bool btop,
                                string name, ref string strerrmsg)
        {

            return m_session.wcfSetTableAnchor(pageidx, btop, name, ref  strerrmsg);
        }

        public bool DeleteTableExtractionBoundary(int pageidx, ref string strerrmsg)
        {

            return m_session.wcfDeleteTableExtractionBoundary(pageidx, ref strerrmsg);
        }
        public bool DeleteTableExtractionBoundaryColumn(int pageidx, string name, ref string strerrmsg)
        {

            return m_session.wcfDeleteTableExtractionBoundaryColumn(pageidx,name, ref strerrmsg);
        }

        public bool DeleteTableAnchor(int pageidx, bool btop, ref string strerrmsg)
        {

            return m_session.wcfDeleteTableAnchor(pageidx, btop, ref strerrmsg);
        }

        /// <summary>
        /// All four int arguments are forwarded in the order pos, newdatalocation, newsheetidx,
        /// newpageextract; a swap of two of them would still compile.
        /// </summary>
        public bool SetTableExtractLocation(int pos, int newdatalocation,int newsheetidx, int newpageextract, ref string strerrmsg)
        {
            return m_session.wcfSetTableExtractLocation(pos, newdatalocation,newsheetidx,newpageextract,ref strerrmsg);
        }

        /// <summary>
        /// The three ints are forwarded in the order ocrpages, flattenduplex, linelevel with no
        /// check of their values.
        /// </summary>
        public bool SaveMainProperties(int ocrpages, int flattenduplex, int linelevel, ref string strerrmsg)
        {
            return m_session.wcfSaveMainProperties(ocrpages, flattenduplex,linelevel,ref strerrmsg);
        }

        /// <summary>
        /// The two space limits are strings, not numbers, and the condition and rule lists go by
        /// value; nothing is parsed or checked before forwarding.
        /// </summary>
        public bool SaveLineLevelProperties(int rowpartitionmode, int discardheader, int discardfooter,
                        string entityspacemax,
                        string subrowspacemax,
                        List<string[]> headerconditions,
                        List<string[]> footerconditions,
                        List<string[]> rules,
                        ref string strerrmsg)
        {
            return m_session.wcfSaveLineLevelProperties(rowpartitionmode, discardheader, discardfooter,
                                                            entityspacemax, subrowspacemax,
                                                            headerconditions, footerconditions,rules,
                                                            ref strerrmsg);
        }

        public string[] GetDocumentFilterMark()
        {
            return m_session.wcfGetDocumentFilterMark();
        }

        /// <summary>
        /// Twelve values describe the mark; lastsheetidx is ref, so it goes in with the caller's
        /// value and comes back with the session's, the same way DeleteDocumentFilterMark reports
        /// it.
        /// </summary>
        public bool UpdateDocumentFilterMark(int pageidx,
                                            string caption,
                                            int left,
                                            int top,
                                            int width,
                                            int height,
                                            int iceptleft,
                                            int icepttop,
                                            int iceptwidth,
                                            int iceptheight,
                                            int docinclusive,
                                            int pageextract,
                                            ref int lastsheetidx,
                                            ref string strerrmsg)
        {
            return m_session.wcfUpdateDocumentFilterMark(pageidx, caption, left, top, width, height, iceptleft, icepttop,
                                                            iceptwidth, iceptheight, docinclusive, pageextract, ref lastsheetidx, ref strerrmsg);
        }

        public bool DeleteDocumentFilterMark(ref int lastsheetidx, ref string strerrmsg)
        {
            return m_session.wcfDeleteDocumentFilterMark(ref lastsheetidx, ref strerrmsg);
        }


        /// <summary>
        /// Argument order is column first, then row, the reverse of LineDataCellInMostError, which
        /// takes row first.
        /// </summary>
        public string[] GetLineItemData(int colidx, int rowidx)
        {
            return m_session.wcfGetLineItemData(colidx, rowidx);
        }

        public bool RollBackTemplate(ref string strerrmsg)
        {
            return m_session.wcfRollBackTemplate(ref strerrmsg);
        }

        /// <summary>
        /// The three reset calls (tag, line-level and plain ResetExtractions) each go to their own
        /// session method; none of them calls another.
        /// </summary>
        public bool ResetTagExtractions(ref string strerrmsg)
        {

            return m_session.wcfResetTagExtractions( ref  strerrmsg);
        }

        public bool ResetLineLevelExtractions(ref string strerrmsg)
        {

            return m_session.wcfResetLineLevelExtractions(ref  strerrmsg);
        }

        public bool ResetExtractions(ref string strerrmsg)
        {

            return m_session.wcfResetExtractions(ref  strerrmsg);
        }


        /// <summary>
        /// arrcandidates is ref, so the caller's array goes in and the session can replace it with
        /// a different one.
        /// </summary>
        public bool GetCandidates(ref string[] arrcandidates, ref string strerrmsg)
        {

            return m_session.wcfGetCandidates(ref  arrcandidates,ref  strerrmsg);
        }


        /// <summary>
        /// The Tag methods address a tag by its int index, and none of them checks that index here.
        /// </summary>
        public void TagSetValue(int tagidx, string strvalue)
        {
            m_session.wcfTagSetValue(tagidx, strvalue);
        }
        /// <summary>
        /// Sends the whole array in one session call rather than one TagSetValue call per tag.
        /// </summary>
        public void TagsSetValues(string[] strdata)
        {
            m_session.wcfTagsSetValues(strdata);
        }
        public List<string[]> TagGetOptionItems(int tagidx)
        {
            return m_session.wcfTagGetOptionItems(tagidx);
        }
        public string[] TagGetData(int tagidx)
        {
            return m_session.wcfTagGetData(tagidx);
        }
        public string[] TagGetAvailableAnchors(int tagidx)
        {
            return m_session.wcfTagGetAvailableAnchors(tagidx);
        }
        public bool TagApplyAutoTemplate(int tagidx, int value, ref string strerrmsg)
        {
            return m_session.wcfTagApplyAutoTemplate(tagidx, value ,ref strerrmsg);
        }
        public bool TagDeleteExtraction(int tagidx, ref string strerrmsg)
        {
            return m_session.wcfTagDeleteExtraction(tagidx, ref strerrmsg);
        }
        public bool TagSetAnchor(int tagidx, string name, ref string strerrmsg)
        {
            return m_session.wcfTagSetAnchor(tagidx, name, ref strerrmsg);
        }

        public bool TagCreateAnchor(int tagidx, string caption,
                                int datalocation,
                                int left,
                                int top,
                                int width,
                                int height,
                                int iceptleft,
                                int icepttop,
                                int iceptwidth,
                                int iceptheight, ref string strerrmsg)
        {
            return m_session.wcfTagCreateAnchor(tagidx, caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
        }

        public bool TagUpdateAnchor(int tagidx, string caption,
                               int datalocation,
                               int left,
                               int top,
                               int width,
                               int height,
                               int iceptleft,
                               int icepttop,
                               int iceptwidth,
                               int iceptheight, ref string strerrmsg)
        {
            return m_session.wcfTagUpdateAnchor(tagidx, caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
        }
        public bool TagDeleteAnchor(int tagidx, ref string strerrmsg)
        {
            return m_session.wcfTagDeleteAnchor(tagidx,ref strerrmsg);
        }

        public string[] TagGetAnchorData(int tagidx)
        {
            return m_session.wcfTagGetAnchorData(tagidx);
        }

        public void TagSetDataType(int tagidx, int value)
        {
            m_session.wcfTagSetDataType(tagidx, value);
        }
        public void SetLineHeadersProperties(string[] lineheadersdata)
        {
            m_session.wcfSetLineHeadersProperties(lineheadersdata);
        }

        /// <summary>
        /// Returns the session's int status rather than a bool.
        /// </summary>
        public int TagSetPattern(int tagidx, string pattern,int patternmode, ref string strerrmsg)
        {
            return m_session.wcfTagSetPattern(tagidx,pattern,patternmode,ref strerrmsg);
        }

        public int GetReprocessImageMode()
        {
            return m_session.wcfGetReprocessImageMode();
        }

        public bool SetImageMode(bool value, ref string strerrmsg)
        {
            return m_session.wcfSetImageMode(value, ref strerrmsg);
        }
    }


    /// <summary>
    /// This class represents the in-mem version of a Line Data Header definition
    /// </summary>
    [DataContract]
    public class LineHeader
    {
        [DataMember(IsRequired=false)] 
        public string Pattern
        {
            get
            {
                return m_pattern;
            }
            set
            {
                m_pattern = value;
            }
        }

        /// <summary>
        /// PatternMode and Flags carry no DataMember attribute, so data contract serialisation
        /// neither sends nor restores them; on the receiving side they hold 0.
        /// </summary>
        public int PatternMode
        {
            get
            {
                return m_patternmode;
            }
            set
            {
                m_patternmode = value;
            }
        }

        [DataMember(IsRequired = false)] 
        public int PatternAllowOverride
        {
            get
            {
                return m_patternallowoverride;
            }
            set
            {
                m_patternallowoverride = value;
            }
        }

        /// <summary>
        /// Indicates that the header column has symbolic values only
        /// </summary>
        [DataMember(IsRequired=false)]
        public int ReadOnlyData
        {
            get
            {
                return m_readonlydata;
            }
            set
            {
                m_readonlydata = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int InternalValidationLevel
        {
            get
            {
                return m_internalvalidationlevel;
            }
            set
            {
                m_internalvalidationlevel = value;
            }
        }

        /// <summary>
        /// Indicates that the header column is not visible to the end-user
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Hidden
        {
            get
            {
                return m_hidden;
            }
            set
            {
                m_hidden = value;
            }
        }

        /// <summary>
        /// Column or header name, used to refer to the header
        /// in the rules an other name-based operations.
        /// This name should be unique.
        /// </summary>
        [DataMember(IsRequired = false)]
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

        /// <summary>
        /// Header or column display name. This is the UI element for
        /// display and user operations
        /// </summary>
        [DataMember(IsRequired = false)]
        public string DisplayName
        {
            get
            {
                return m_displayname;
            }
            set
            {
                m_displayname = value;
            }
        }

        /// <summary>
        /// Data Type for data within the line line.
        /// This brings consistency for operations against this datatype (such as ocr correction or validation)
        /// </summary>
        [DataMember(IsRequired = false)]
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

        /// <summary>
        /// Not part of the data contract (no DataMember), but copied by Copy and written by
        /// GetLineHeaderData.
        /// </summary>
        public int Flags
        {
            get
            {
                return m_flags;
            }
            set
            {
                m_flags = value;
            }
        }

        /// <summary>
        /// These initialisers run for headers made with new, as in Copy; DataContractSerializer
        /// creates objects without running them, so a deserialised header that lacks Name or
        /// Pattern gets null, and one lacking InternalValidationLevel gets 0 instead of -100.
        /// </summary>
        string m_name = "";
        string m_displayname = "";
        int m_datatype;
        int m_flags;
        int m_hidden;
        int m_internalvalidationlevel = -100;
        int m_readonlydata;
        string m_pattern = "";
        int m_patternmode;
        int m_patternallowoverride;

        /// <summary>
        /// Builds a new header with all ten fields copied through the public setters; the string
        /// members refer to the same string instances as the source.
        /// </summary>
        public LineHeader Copy()
        {

            return new LineHeader()
            {
                Name = m_name,
                DisplayName = m_displayname,
                DataType = m_datatype,
                Flags = m_flags,
                Hidden = m_hidden,
                ReadOnlyData = m_readonlydata,
                InternalValidationLevel = m_internalvalidationlevel,
                Pattern = m_pattern,
                PatternMode = m_patternmode,
                PatternAllowOverride = m_patternallowoverride,
            };

        }


        /// <summary>
        /// Counts how many of three settings differ from their marker values: DataType and
        /// PatternMode count when not -100, Pattern counts when not "##USE_DEFAULT_PROPERTY##",
        /// giving 0 to 3. Example: a header made with new has DataType 0, PatternMode 0 and Pattern
        /// "", so it returns 3; setting both ints to -100 and Pattern to the marker string gives 0.
        /// No other member affects the count.
        /// </summary>
        public int OverrideCount()
        {
            int ocnt = 0;
            if (m_datatype != -100)
                ocnt++;
            if (m_patternmode != -100)
                ocnt++;
            // String != is ordinal and case-sensitive, so a differently cased marker or a null
            // Pattern counts as an override.
            if (m_pattern != "##USE_DEFAULT_PROPERTY##" )
                ocnt++;
            return ocnt;
        }
       


    }

    /// <summary>
    /// Holds three strings, each starting as ""; nothing in this class checks or parses them.
    /// </summary>
    public class LineDataRule
    {
        public string PropagateFrom
        {
            get
            {
                return m_propagatefrom;
            }
            set
            {
                m_propagatefrom = value;
            }
        }
        public string PropagateTo
        {
            get
            {
                return m_propagateto;
            }
            set
            {
                m_propagateto = value;
            }
        }
        public string PropagateRows
        {
            get
            {
                return m_propagaterows;
            }
            set
            {
                m_propagaterows = value;
            }
        }

        string m_propagatefrom = "";
        string m_propagateto = "";
        string m_propagaterows = "";
        
    }

    public class DataProcessing
    {
         
        

        /// <summary>
        /// Writes the headers to one flat array: slot 0 holds the count, then ten slots per header
        /// in the order name, display name, data type, flags, internal validation level, hidden,
        /// read-only data, allow override, pattern, pattern mode. Example: two headers give 21
        /// slots, the first in 1 to 10 and the second in 11 to 20. The layout is positional, so
        /// adding, removing or reordering a slot changes what every reader sees. An empty list
        /// gives one slot holding "0"; a null list throws.
        /// </summary>
        public static string[] GetLineHeaderData( List<LineHeader> lineheaders)
        {
            int nsize;
            int idx = 0;
            // The 10 must equal the number of writes in the loop; fewer writes leave trailing null
            // slots and more throw IndexOutOfRangeException.
            nsize = lineheaders.Count * 10 + 1; //add one more at the front for the number of header rows
            string[] arrheaderdata = new string[nsize];

            arrheaderdata[idx++] = lineheaders.Count.ToString();

            foreach (LineHeader objlineheader in lineheaders)
            {
            
                // Name, DisplayName and Pattern are stored without conversion, so a null member
                // leaves a null slot.
                arrheaderdata[idx++] = objlineheader.Name;
                arrheaderdata[idx++] = objlineheader.DisplayName;
                arrheaderdata[idx++] = objlineheader.DataType.ToString();
                arrheaderdata[idx++] = objlineheader.Flags.ToString();
                arrheaderdata[idx++] = objlineheader.InternalValidationLevel.ToString();
                arrheaderdata[idx++] = objlineheader.Hidden.ToString();
                arrheaderdata[idx++] = objlineheader.ReadOnlyData.ToString();
                arrheaderdata[idx++] = objlineheader.PatternAllowOverride.ToString();
                arrheaderdata[idx++] = objlineheader.Pattern;
                arrheaderdata[idx++] = objlineheader.PatternMode.ToString();
                
            }


            return arrheaderdata;
        }



    }
}
