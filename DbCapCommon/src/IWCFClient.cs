/*
 * Declares a WCF service contract that needs a session, through which callers drive a remote
 * engine: initialising it, logging on, choosing profiles, opening and closing documents, editing
 * tag, line and template data, managing queue entries and moving files. Nearly every operation is
 * request-reply and reports failure through a ref or out error string next to a bool or int
 * result, so callers must check both. A ref parameter is serialized into both the request and the
 * reply, while an out parameter travels only in the reply, so that choice sets message size in
 * each direction. All calls made through one client channel belong to one session, so any
 * per-session state the service keeps links later calls on that channel to earlier ones.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data;

namespace DbCapCommon
{
    /// <summary>
    /// SessionMode.Required makes WCF refuse, when the host opens or a channel is created, any
    /// binding that cannot carry a session, such as basic HTTP binding. Endpoints for this contract
    /// therefore need a binding that supports sessions. No Namespace is set, so the default
    /// contract namespace is used; setting one would change every action name on the wire.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IWCFClient
    {
        /// <summary>
        /// Operation names default to method names, and parameter names become message element
        /// names. Renaming either breaks callers built against the existing contract. The out
        /// values state and name are sent only in the reply.
        /// </summary>
        [OperationContract]
        int wcfTagInMostError(bool bincludereadonly, out int state, out string name);

        /// <summary>
        /// The three licence-validation operations are distinct wire operations, not overloads, and
        /// each adds ref flags to the one before it. Every ref argument is sent in the request and
        /// overwritten from the reply, so the same variables carry both the caller's inputs and the
        /// service's results.
        /// </summary>
        [OperationContract]
        int wcfLicenceValidation(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref string strerrmsg);

        [OperationContract]
        int wcfLicenceValidation2(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool pdfsupport, ref string strerrmsg);

        [OperationContract]
        int wcfLicenceValidation3(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool ocrenabled, ref bool pdfsupport, ref string strerrmsg);

        /// <summary>
        /// The three engine-initialisation operations differ only in extra inputs. The Ex form also
        /// returns usedbase by ref. strerrmsg is the failure channel for all three.
        /// </summary>
        [OperationContract]
        bool wcfEngineInit(int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg);

        [OperationContract]
        bool wcfEngineInit2(string dblienvironment, int dbliversion, int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg);

        [OperationContract]
        bool wcfEngineInitEx(string dblienvironment, int dbliversion, int cliversion, bool uselocalpath, string server, int port, ref bool usedbase, ref string strerrmsg);

        [OperationContract]
        int wcfGetVersion();

        [OperationContract]
        bool wcfDbLISelectProfile(ref string name, ref string strerrmsg);

        [OperationContract]
        bool wcfFileSelectProfile(ref string name, ref string strerrmsg);

        /// <summary>
        /// A ref List&lt;string[]&gt; is serialized as nested string arrays in both directions. Any
        /// entries the caller already placed in the list are sent to the service, and the caller's
        /// list is then replaced by the one in the reply.
        /// </summary>
        [OperationContract]
        bool wcfDbLIGetProfiles(ref List<string[]> profiles, ref string strerrmsg);

        [OperationContract]
        bool wcfFileGetProfiles(ref List<string[]> profiles, ref string strerrmsg);

        /// <summary>
        /// docid and dbcstatesallowed are inputs only, while profilename, pages, profile and the
        /// two message strings are round-tripped. The Ex form below adds a ref lockedoutdata array.
        /// </summary>
        [OperationContract]
        bool wcfOpenDocument(int docid, ref string profilename, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string strrejectmsg, ref string strerrmsg);

        [OperationContract]
        bool wcfOpenDocumentEx(int docid, ref string profilename, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string[] lockedoutdata, ref string strrejectmsg, ref string strerrmsg);

        /// <summary>
        /// WCF rejects a contract in which two operations share a name. This C# overload of
        /// wcfOpenFirstAvailableDocument is therefore exposed as
        /// wcfOpenFirstAvailableDocumentFilter, and differs from the other overload only by the
        /// nfilter input. Removing the Name would stop the service host from opening.
        /// </summary>
        [OperationContract(Name = "wcfOpenFirstAvailableDocumentFilter")]
        int wcfOpenFirstAvailableDocument(ref int docid, ref List<string[]> pages, int nfilter, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg);

        /// <summary>
        /// This overload keeps the default wire name, so callers of the form without a filter are
        /// not affected by the filtered form above.
        /// </summary>
        [OperationContract]
        int wcfOpenFirstAvailableDocument(ref int docid, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg);

        /// <summary>
        /// wcfFileLogon returns an int and perms by ref. The token forms return a bool, with either
        /// an int perms or an AccessLevel by ref, and AccessLevel must be serializable for those
        /// calls to work.
        /// </summary>
        [OperationContract]
        int wcfFileLogon(string username, string password, ref int perms, ref string strerrmsg);

        [OperationContract]
        bool wcfDbLISetLogonTokenSystemMaintenance(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref AccessLevel accesslevel, ref string strerrmsg);

        [OperationContract]
        bool wcfDbLISetLogonToken(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref int perms, ref string strerrmsg);

        [OperationContract]
        bool wcfDbLISetLogonTokenEx(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref AccessLevel accesslevel, ref string strerrmsg);

        [OperationContract]
        bool wcfCloseDocument(ref string strerrmsg);

        /// <summary>
        /// This operation returns void but is not marked IsOneWay, so the client still blocks until
        /// the service sends an empty reply.
        /// </summary>
        [OperationContract]
        void wcfCloseSession();

        [OperationContract]
        string[] wcfGetDateFormats();

        [OperationContract]
        string[] wcfGetNumericFormats();

        [OperationContract]
        string wcfFileDependances(ref string strerrmsg);

        [OperationContract]
        string[] wcfGetDocumentData();

        /// <summary>
        /// Nothing is returned directly; the reply carries only the four out values. The 2 variant
        /// also sends a starting row and column index as inputs.
        /// </summary>
        [OperationContract]
        void wcfLineDataCellInMostError(out int state, out int rowidx, out int colidx, out string name);

        [OperationContract]
        void wcfLineDataCellInMostError2(int rowidxin, int colidxin, out int state, out int rowidx, out int colidx, out string name);

        /// <summary>
        /// The seventeen ref lists are independent collections, and the contract does not tie their
        /// lengths or order together, so any alignment by row comes from the service. Because each
        /// list is ref, anything the caller puts in it is also serialized into the request, and
        /// populated lists roughly double the traffic.
        /// </summary>
        [OperationContract]
        void wcfGetLineData2(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<string[]> rowcellstatusmessage, ref List<int[]> rowcelldataentrytype, ref List<int> rowstatus, ref List<string> rowstatusmessage, ref List<int> rowlocation, ref List<int> rowleft, ref List<int> rowtop, ref List<int> rowwidth, ref List<int> rowheight, ref List<int> rowindex, ref List<int[]> rowcelloptionsfrom, ref List<int[]> rowcelloptionsto, ref List<string> optionnames, ref List<string> optionvalues);

        /// <summary>
        /// The explicit Name matches the method name, so the wire name is unchanged, and renaming
        /// the C# method would not alter it.
        /// </summary>
        [OperationContract(Name = "wcfGetLineData")]
        void wcfGetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<int> rowstatus);

        /// <summary>
        /// The set operations take lists by value, so data flows only to the service, and the reply
        /// only signals completion.
        /// </summary>
        [OperationContract]
        void wcfSetLineDataCOMSupport(List<string[]> rownames, List<string[]> rowvalues);

        [OperationContract]
        void wcfSetLineDataCOMSupport3(bool bsyncdotnet, List<string[]> rownames, List<string[]> rowvalues, List<int[]> rowcellstatus, List<string[]> rowcellstatusmessage, List<int> rowstatus, List<string> rowstatusmessage, List<int> rowlocations, List<int> rowlefts, List<int> rowtops, List<int> rowwidths, List<int> rowheights);

        [OperationContract]
        bool wcfRefreshOCR(ref string strerrmsg);

        [OperationContract]
        bool wcfSetDisambiguateFlag(bool enabled, ref string strerrmsg);

        [OperationContract]
        bool wcfSetDotMatrix(bool value, ref string strerrmsg);

        [OperationContract]
        bool wcfSetImageMode(bool value, ref string strerrmsg);

        /// <summary>
        /// nstate is an input only, while strrejectmsg and strerrmsg can both come back changed
        /// alongside the int result.
        /// </summary>
        [OperationContract]
        int wcfAccept(ref string strrejectmsg, int nstate, ref string strerrmsg);

        [OperationContract]
        bool wcfValidate(ref string strerrmsg);

        [OperationContract]
        bool wcfExtractLineLevelData(ref string strerrmsg);

        [OperationContract]
        bool wcfOnHold(string message, ref string strerrmsg);

        [OperationContract]
        bool wcfReinstate(ref string strerrmsg);

        [OperationContract]
        bool wcfDelete(string message, ref int deletestatus, ref string deletestatusmsg, ref string strerrmsg);

        [OperationContract]
        bool wcfSetUserData(ref string strerrmsg);

        [OperationContract]
        bool wcfProcessOCRData(ref string strerrmsg);

        [OperationContract]
        bool wcfProcessOCRData2(bool bpresavetemplate, ref string strerrmsg);

        [OperationContract]
        bool wcfExtractTagData(string fieldname, bool validate, bool reset, ref string strerrmsg);

        /// <summary>
        /// Extraction operations take a rectangle (left, top, width, height) plus a datalocation.
        /// Where icept values appear, a second rectangle comes back through four ref ints that are
        /// also sent in the request.
        /// </summary>
        [OperationContract]
        bool wcfExtractPrimaryData(int datalocation, int left, int top, int width, int height, ref string value, ref string strerrmsg);

        [OperationContract]
        bool wcfExtractSecondaryData(int datalocation, int left, int top, int width, int height, ref string value, ref string strerrmsg);

        [OperationContract]
        bool wcfExtractToNonZonalTag(string name, int datalocation, int left, int top, int width, int height, ref int iceptleft, ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg);

        [OperationContract]
        bool wcfExtractGenericData(int datalocation, int left, int top, int width, int height, ref int iceptleft, ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetPrimaryData();

        [OperationContract]
        string[] wcfGetSecondaryData();

        [OperationContract]
        bool wcfAddTagExtraction(string fieldname, int datalocation, int left, int top, int width, int height, ref string strerrmsg);

        [OperationContract]
        bool wcfSetRotation(int posidx, int value, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetAnchoredTableExtractData(int pos);

        [OperationContract]
        bool wcfSaveTableExtractionBoundary(int pageidx, int left, int top, int width, int height, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetMainProperties();

        [OperationContract]
        string[] wcfGetLineLevelProperties(ref string strerrmsg);

        [OperationContract]
        bool wcfSaveTableExtractionColumnBoundary(int pageidx, string name, int left, int top, int width, int height, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetExtractTableAvailableAnchors(int pageidx, bool btop, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetExtractTableAvailableAnchors2(int pageidx, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetTableAnchorData(int pageidx, bool btop, ref string strerrmsg);

        /// <summary>
        /// Creating and updating a table anchor take identical parameters. Here both rectangles are
        /// inputs only, unlike the extraction calls, where the icept rectangle is returned.
        /// </summary>
        [OperationContract]
        bool wcfCreateTableAnchor(int pageidx, bool btop, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);

        [OperationContract]
        bool wcfUpdateTableAnchor(int pageidx, bool btop, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);

        [OperationContract]
        bool wcfSetTableAnchor(int pageidx, bool btop, string name, ref string strerrmsg);

        [OperationContract]
        bool wcfDeleteTableExtractionBoundary(int pageidx, ref string strerrmsg);

        [OperationContract]
        bool wcfDeleteTableExtractionBoundaryColumn(int pageidx, string name, ref string strerrmsg);

        [OperationContract]
        bool wcfDeleteTableAnchor(int pageidx, bool btop, ref string strerrmsg);

        [OperationContract]
        bool wcfSetTableExtractLocation(int pos, int newdatalocation, int newsheetidMainx, int newpageextract, ref string strerrmsg);

        [OperationContract]
        bool wcfSaveMainProperties(int ocrpages, int flattenduplex, int linelevel, ref string strerrmsg);

        [OperationContract]
        bool wcfSaveLineLevelProperties(int rowpartitionmode, int discardheader, int discardfooter, string entityspacemax, string subrowspacemax, List<string[]> headerconditions, List<string[]> footerconditions, List<string[]> rules, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetDocumentFilterMark();

        /// <summary>
        /// lastsheetidx is round-tripped by ref here and in the delete operation below, so the
        /// caller should pass its current value and read the new one.
        /// </summary>
        [OperationContract]
        bool wcfUpdateDocumentFilterMark(int pageidx, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight,
            int docinclusive, int pageextract, ref int lastsheetidx, ref string strerrmsg);
        [OperationContract]
        bool wcfDeleteDocumentFilterMark(ref int lastsheetidx, ref string strerrmsg);

        [OperationContract]
        string[] wcfGetLineItemData(int colidx, int rowidx);

        [OperationContract]
        bool wcfRollBackTemplate(ref string strerrmsg);

        [OperationContract]
        bool wcfResetTagExtractions(ref string strerrmsg);

        [OperationContract]
        bool wcfResetLineLevelExtractions(ref string strerrmsg);

        [OperationContract]
        bool wcfResetExtractions(ref string strerrmsg);

        [OperationContract]
        bool wcfGetCandidates(ref string[] arrcandidates, ref string strerrmsg);

        /// <summary>
        /// wcfTagSetValue and wcfTagsSetValues are void and take only inputs, with no error string,
        /// so a failure reaches the client only as a fault.
        /// </summary>
        [OperationContract]
        void wcfTagSetValue(int tagidx, string strvalue);

        [OperationContract]
        void wcfTagsSetValues(string[] strdata);

        [OperationContract]
        List<string[]> wcfTagGetOptionItems(int tagidx);

        [OperationContract]
        string[] wcfTagGetData(int tagidx);

        [OperationContract]
        string[] wcfTagGetAvailableAnchors(int tagidx);

        [OperationContract]
        bool wcfTagApplyAutoTemplate(int tagidx, int value, ref string strerrmsg);

        [OperationContract]
        bool wcfTagDeleteExtraction(int tagidx, ref string strerrmsg);

        [OperationContract]
        bool wcfTagSetAnchor(int tagidx, string name, ref string strerrmsg);

        [OperationContract]
        bool wcfTagCreateAnchor(int tagidx, string caption, int datalocation, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);

        [OperationContract]
        bool wcfTagUpdateAnchor(int tagidx, string caption, int datalocation, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);

        [OperationContract]
        bool wcfTagDeleteAnchor(int tagidx, ref string strerrmsg);

        [OperationContract]
        string[] wcfTagGetAnchorData(int tagidx);

        [OperationContract]
        void wcfTagSetDataType(int tagidx, int value);

        [OperationContract]
        void wcfSetLineHeadersProperties(string[] lineheadersdata);

        /// <summary>
        /// wcfTagSetPattern reports through an int and strerrmsg, while
        /// wcfPatternSpecificationValid returns just a bool with no error text.
        /// </summary>
        [OperationContract]
        int wcfTagSetPattern(int tagidx, string pattern, int patternmode, ref string strerrmsg);

        [OperationContract]
        int wcfGetTemplateExtractType();

        [OperationContract]
        int wcfGetReprocessImageMode();

        [OperationContract]
        bool wcfPatternSpecificationValid(string pattern);

        /// <summary>
        /// There is no error string here, so the int result is the only failure signal.
        /// </summary>
        [OperationContract]
        int wcfSetupDatabase(bool queueupdate, bool createdatabase);

        /// <summary>
        /// docid is ref, so the caller's value is sent and then replaced by the value in the reply.
        /// </summary>
        [OperationContract]
        bool wcfAllocateQueueID(ref int docid, ref string strerrmsg);

        [OperationContract]
        bool wcfAddQueueEntry(int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, ref string strerrmsg);

        [OperationContract]
        bool wcfAddQueueEntryEx(int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, int priority, int dbtype, string password, ref string strerrmsg);

        [OperationContract]
        string wcfGetRemotePath();

        /// <summary>
        /// Single-document operations come in pairs that address a document by docid and slot; each
        /// Ex form adds a ref lockedoutdata array.
        /// </summary>
        [OperationContract]
        bool wcfValidateDocument(int docid, int slot, ref string strerrmsg);

        [OperationContract]
        bool wcfValidateDocumentEx(int docid, int slot, ref string[] lockedoutdata, ref string strerrmsg);

        /// <summary>
        /// Batch operations take docids as List&lt;string[]&gt; inputs and report through one
        /// concatenated error string rather than per-document results, so the contract alone gives
        /// no way to tell which document failed.
        /// </summary>
        [OperationContract]
        bool wcfValidateDocuments(List<string[]> docids, ref string strerrconcat);

        [OperationContract]
        bool wcfClearLocks(List<string[]> docids, ref string strerrconcat);

        [OperationContract]
        bool wcfReprocessDocuments(List<string[]> docids, ref string strerrconcat);

        [OperationContract]
        bool wcfAcceptDocument(int docid, int slot, ref string strerrmsg);

        [OperationContract]
        bool wcfAcceptDocumentEx(int docid, int slot, ref string[] lockedoutdata, ref string strerrmsg);

        [OperationContract]
        bool wcfAcceptDocuments(List<string[]> docids, ref string strerrconcat);

        [OperationContract]
        bool wcfReinstateDocument(int docid, int slot, string strmsg, ref string strerrmsg);

        [OperationContract]
        bool wcfReinstateDocumentEx(int docid, int slot, string strmsg, ref string[] lockedoutdata, ref string strerrmsg);

        [OperationContract]
        bool wcfReinstateDocuments(List<string[]> docids, ref string strerrconcat);

        [OperationContract]
        bool wcfDeleteDocuments(List<string[]> docids, string delmsg, ref string strerrconcat);

        [OperationContract]
        bool wcfOnHoldDocumentSet(int docid, int slot, string strmsg, ref string strerrmsg);

        [OperationContract]
        bool wcfOnHoldDocumentSetEx(int docid, int slot, string strmsg, ref string[] lockedoutdata, ref string strerrmsg);

        [OperationContract]
        bool wcfOnHoldDocumentsSet(List<string[]> docids, string strmsg, ref string strerrconcat);

        [OperationContract]
        bool wcfChangeDocumentState(List<string[]> docids, int newstate, ref string strerrconcat);

        [OperationContract]
        int wcfGetRejectMessage(int docid, ref string strmsg, ref string strerrmsg);

        [OperationContract]
        bool wcfGetLockedQueueEntrySlots(ref List<string> qslots, ref string strerrmsg);

        [OperationContract]
        bool wcfGetLockedQueueEntrySlots2(ref string[] qslots, ref string[] lockedowners, ref string[] lockedtimes, ref string[] ocrrequests, ref string strerrmsg);

        [OperationContract]
        bool wcfGetQueue(ref string[] queue, ref string[] documents, ref string[] profiles, ref string strerrmsg);

        /// <summary>
        /// dbcstate and rejected are ref, so they are sent as inputs and may come back changed.
        /// Every result array is ref as well, so populated arrays are also sent in the request.
        /// </summary>
        [OperationContract]
        int wcfSQLGetQueue(ref int dbcstate, ref bool rejected, ref int[] docids, ref int[] dbcstates, ref bool[] onholds, ref string[] onholdmsgs, ref int[] pagecounts, ref int[] datastates, ref string[] datastatemsgs, ref string[] datesscanned, ref string[] docs, ref string strerrmsg);

        [OperationContract]
        int wcfSQLGetQueue2(ref int dbcstate, ref bool rejected, ref int[] docids, ref int[] dbcstates, ref bool[] onholds, ref string[] onholdmsgs, ref int[] pagecounts, ref int[] datastates, ref string[] datastatemsgs, ref string[] datesscanned, ref string[] primarytemplateids, ref string[] primarytemplatetexts, ref int[] secondarytemplateids, ref string[] secondarytemplatetexts, ref int[] templatetypes, ref string[] templatetypedisplays, ref string[] docs, ref string strerrmsg);

        /// <summary>
        /// This operation is exposed under its own method name, without the wcf prefix, and its
        /// error parameter is named errmessage; renaming either changes the wire format.
        /// </summary>
        [OperationContract]
        bool TryGetDocumentChangeFlag(int docid, int dbcstate, bool reject, ref string errmessage);

        [OperationContract]
        bool wcfSQLResetFailedEntries(ref string strerrmsg);

        [OperationContract]
        bool wcfResetQueueFailedEntries(ref string[] queue, ref string[] documents, ref string[] profiles, ref string strerrmsg);

        [OperationContract]
        bool wcfResetQueueAllEntries(ref string[] queue, ref string[] documents, ref string[] profiles, ref string strerrmsg);

        /// <summary>
        /// The Name values on these four operations are needed because each shares its C# name with
        /// an overload declared below; the Ref suffix keeps every wire name unique.
        /// </summary>
        [OperationContract(Name = "wcfFileSelectProfileRef")]
        bool wcfFileSelectProfile(ref string name, ref string[] profiledata, ref string strerrmsg);

        [OperationContract(Name = "wcfDbLISelectProfileRef")]
        bool wcfDbLISelectProfile(ref string name, ref string[] profiledata, ref string strerrmsg);

        [OperationContract(Name = "wcfDbLISelectProfileByNameRef")]
        int wcfDbLISelectProfileByName(string name, ref string[] profiledata, ref string strerrmsg);

        [OperationContract(Name = "wcfFileSelectProfileByNameRef")]
        int wcfFileSelectProfileByName(string name, ref string[] profiledata, ref string strerrmsg);

        /// <summary>
        /// These overloads keep their default names, so their wire names match the C# method names.
        /// </summary>
        [OperationContract]
        int wcfDbLISelectProfileByName(string name, ref string strerrmsg);

        [OperationContract]
        int wcfFileSelectProfileByName(string name, ref string strerrmsg);

        /// <summary>
        /// Parameter order as declared fixes the element order in each message. The Ex delete form
        /// places lockedoutdata before the status values, unlike the Ex export form.
        /// </summary>
        [OperationContract]
        bool wcfExportDocumentPost(int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref string strerrmsg);

        [OperationContract]
        bool wcfExportDocumentPostEx(int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref string[] lockedoutdata, ref string strerrmsg);

        [OperationContract]
        bool wcfDeleteDocument(int docid, string message, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg);

        [OperationContract]
        bool wcfDeleteDocumentEx(int docid, string message, ref string[] lockedoutdata, ref int nstatus, ref string strstatus, ref int dbcstate,  ref string strerrmsg);

        [OperationContract]
        bool wcfGetTemplateDetectionTypes(string strprofile, ref List<string[]> results, ref string strerrmsg);

        [OperationContract]
        bool wcfReidentifyAndExtractDocument(int docid, ref string[] lockedoutdata, ref string strerrmsg);

        [OperationContract]
        bool wcfTMDelete(string strusername, string strprofile, string strtemplatetype, string strprimaryid, string strsecondaryid, ref string strerrmsg);

        [OperationContract]
        bool wcfTMSearch(string strprofile, string strtemplatetype, List<string> names, List<string> ops, List<string> values, bool alwaysretstruct, ref List<string[]> results, ref string strerrmsg);

        /// <summary>
        /// The access-level list is returned through out, so nothing is sent for it in the request,
        /// while the save operation sends its list only in the request.
        /// </summary>
        [OperationContract]
        bool wcfGetAccessLevels(out List<AccessLevel> accesslevels, ref string strerrmsg);

        [OperationContract]
        bool wcfSaveAccessLevels(List<AccessLevel> accesslevels, ref string strerrmsg);

        [OperationContract]
        int wcfGetProfiles(out List<Profile> profiles, out List<TemplateDetectTypes> templatedetection, ref string strerrmsg);

        /// <summary>
        /// Many out values are gathered into one reply. Profile, TemplateDetectTypes and Candidates
        /// must all serialize, and a failure in any of them fails the whole call.
        /// </summary>
        [OperationContract]
        int wcfGetSupportDataForProfileMgr(out string profilesdir, out string queuedir, out string templatedir,
            out string dbformdir, out string dbformcmd, out string postcapturedir, out List<Profile> profiles,
            out List<TemplateDetectTypes> templatedetections, out Candidates candidaterefs, out List<string> dbformsriptnames,
            out bool usedbase, ref string strerrmsg);

        [OperationContract]
        void wcfSetEnvironment(string username);

        /// <summary>
        /// The profile and detection objects are inputs only; the 2 form adds a bforcesavetplconfig
        /// flag.
        /// </summary>
        [OperationContract]
        bool wcfSaveProfile(Profile profile, TemplateDetectTypes templatedection, ref string strerrmsg);

        [OperationContract]
        bool wcfSaveProfile2(Profile profile, TemplateDetectTypes templatedection, bool bforcesavetplconfig, ref string strerrmsg);

        [OperationContract]
        bool wcfDeleteProfile(Profile profile, ref string strerrmsg);

        [OperationContract]
        int wcfUpdateProfile(Profile objprofile, ref string strerrmsg);

        [OperationContract]
        int wcfUpdateDocumentAddTableTags(Profile objprofile, string strdocname, ref string strerrmsg);

        /// <summary>
        /// WCF serializes a DataSet as XML that includes its schema. Being ref, the caller's
        /// DataSet is sent in the request as well as returned.
        /// </summary>
        [OperationContract]
        int wcfSQLExecuteQueryData(string sql, ref DataSet ds, ref string strerrmsg);

        /// <summary>
        /// The ref byte array is sent in the request and returned, while wcfDiagGetData2 only
        /// returns bytes and wcfDiagPutData only sends them. The contract does not check numbytes
        /// against any array length.
        /// </summary>
        [OperationContract]
        void wcfDiagGetData(Int32 numbytes, ref Byte[] gotbytes);

        [OperationContract]
        byte[] wcfDiagGetData2(Int32 numbytes);

        [OperationContract]
        void wcfDiagPutData(Int32 numbytes, Byte[] putbytes);

        /// <summary>
        /// Only the two file operations declare a fault contract, so only they can deliver a typed
        /// FaultException&lt;DbCapWCFException&gt;. Faults whose detail type is not declared reach
        /// clients as a plain FaultException.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DbCapWCFException))]
        RemoteFileInfo wcfGetFile(DocumentImageRequest pageidx);

        [OperationContract]
        [FaultContract(typeof(DbCapWCFException))]
        void wcfPutFile(RemoteFileInfo info);
    }
}
