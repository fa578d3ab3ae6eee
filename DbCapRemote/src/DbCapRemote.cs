/*
 * Declares the abstract remoting contract for a document-capture client. A factory hands out a
 * client session object, and the session opens documents and exposes them as a document object,
 * which in turn exposes a template object. Every type derives from MarshalByRefObject, so a caller
 * that obtains one across an application-domain or remoting boundary holds a proxy, and each
 * member call runs in the object's own domain. Many members return a bool or int status and report
 * failure text through a ref error string. All classes are abstract, so callers work against
 * subclasses.
 */
using System;
using System.Collections.Generic;

namespace DbCapRemote
{
	/// <summary>
	/// Holds a template's ExtractType as a read-write int. Because the class is a
	/// MarshalByRefObject, setting the property through a proxy obtained from
	/// DocumentDef.GetTemplateRemote acts on the remote instance, not a local copy.
	/// </summary>
	public abstract class TemplateDef : MarshalByRefObject
	{
		public abstract int ExtractType
		{
			set;
			get;
		}
	}

	/// <summary>
	/// Declares the session-level operations: logon, profile selection, engine start-up, queue
	/// browsing, opening documents, and single or batch state changes. Per-document work happens on
	/// the DocumentDef that GetDocument returns.
	/// </summary>
	public abstract class ClientInteractiveDef : MarshalByRefObject
	{
		/// <summary>
		/// The two DeleteDocument overloads differ only by the ref lockedoutdata array.
		/// ExportDocumentPost, OnHoldDocumentSet, ReinstateDocument, ValidateDocument and
		/// AcceptDocument follow the same pattern of a plain form plus a lockedoutdata form, so a
		/// caller chooses the overload by whether it passes and receives that extra array.
		/// </summary>
		public abstract bool DeleteDocument(int docid, string message, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg);
		public abstract bool DeleteDocument(int docid, string message, ref System.Array lockedoutdata, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg);
		public abstract bool ExportDocumentPost(int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref string strerrmsg);
		public abstract bool ExportDocumentPost(int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref System.Array lockedoutdata, ref string strerrmsg);
		/// <summary>
		/// The three licence checks share their first three ref outputs. LicenceValidation2 adds a
		/// ref pdfsupport flag. LicenceValidation3 puts ocrenabled before pdfsupport, so a
		/// positional call moved between versions must account for the shifted argument order.
		/// </summary>
		public abstract int LicenceValidation(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref string strerrmsg);
		public abstract int LicenceValidation2(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool pdfsupport, ref string strerrmsg);
		public abstract int LicenceValidation3(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool ocrenabled, ref bool pdfsupport, ref string strerrmsg);
		/// <summary>
		/// fileLogon takes a username and password and returns an int. DbLISetLogonToken instead
		/// takes a server name, port, sid, version and length and returns a bool. Both hand
		/// permissions back through ref perms.
		/// </summary>
		public abstract int fileLogon(string username, string password, ref int perms, ref string strerrmsg);
		public abstract bool DbLISetLogonToken(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref int perms, ref string strerrmsg);
		/// <summary>
		/// Profile selection is declared in file and DbLI pairs. The bool forms pass the name by
		/// ref, so a value can come back in it; the ByName forms take the name by value and return
		/// an int. The later overloads of all four add a ref profiledata array.
		/// </summary>
		public abstract bool fileSelectProfile(ref string name, ref string strerrmsg);
		public abstract bool DbLISelectProfile(ref string name, ref string strerrmsg);
		public abstract int fileSelectProfileByName(string name, ref string strerrmsg);
		public abstract int DbLISelectProfileByName(string name, ref string strerrmsg);
		/// <summary>
		/// OpenDocument and OpenDocumentEx take a docid and a dbcstatesallowed string, and fill the
		/// profile name, page list and profile array. A rejection comes back through strrejectmsg,
		/// kept apart from an error in strerrmsg. The Ex form adds the ref lockedoutdata array.
		/// </summary>
		public abstract bool OpenDocument(int docid, ref string profilename, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string strrejectmsg, ref string strerrmsg);
		public abstract bool OpenDocumentEx(int docid, ref string profilename, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref System.Array lockedoutdata, ref string strrejectmsg, ref string strerrmsg);
		/// <summary>
		/// OpenFirstAvailableDocument takes no fixed document: the chosen id comes back through ref
		/// docid and the state through specifieddbcstate, and it returns an int rather than a bool.
		/// The second overload inserts an nfilter value between pages and profile, which shifts
		/// every later argument.
		/// </summary>
		public abstract int OpenFirstAvailableDocument(ref int docid, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg);
		public abstract int OpenFirstAvailableDocument(ref int docid, ref List<string[]> pages, int nfilter, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg);
		/// <summary>
		/// Neither CloseDocument nor GetDocument takes a docid, so the session object itself must
		/// carry the document they act on. The DocumentDef that GetDocument returns is a
		/// MarshalByRefObject, so across a boundary it arrives as a proxy.
		/// </summary>
		public abstract bool CloseDocument(ref string strerrmsg);
		public abstract DocumentDef GetDocument();
		public abstract bool fileGetProfiles(ref List<string[]> profiles, ref string strerrmsg);
		public abstract bool DbLIGetProfiles(ref List<string[]> profiles, ref string strerrmsg);
		public abstract string[] GetDateFormats();
		public abstract string[] GetNumericFormats();
		/// <summary>
		/// The four EngineInit forms share the trailing uselocalpath, server and port arguments.
		/// The shorter forms leave out dblienvironment and the version numbers. EngineInitEx adds a
		/// ref usedbase flag handed back to the caller.
		/// </summary>
		public abstract bool EngineInitEx(string dblienvironment, int dbliversion, int cliversion, bool uselocalpath, string server, int port, ref bool usedbase, ref string strerrmsg);
		public abstract bool EngineInit(string dblienvironment, int dbliversion, int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg);
		public abstract bool EngineInit(bool uselocalpath, string server, int port, ref string strerrmsg);
		public abstract bool EngineInit(int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg);
		public abstract int GetVersion();
		public abstract string FileDependances(ref string strerrmsg);
		/// <summary>
		/// GetQueue comes in an untyped System.Array form and a typed List&lt;string[]&gt; form of
		/// the same three outputs: queue, documents and profiles.
		/// </summary>
		public abstract bool GetQueue(ref System.Array queue, ref System.Array documents, ref System.Array profiles, ref string strerrmsg);
		public abstract bool GetQueue(ref List<string[]> queue, ref List<string[]> documents, ref List<string[]> profiles, ref string strerrmsg);
		/// <summary>
		/// SQLGetQueue returns queue fields as separate ref arrays, one per field, plus a ref
		/// dbcstate and a rejected flag. SQLGetQueue2 inserts template id, text and type arrays
		/// between datesscanned and docs, so its argument positions differ from the first form
		/// after datesscanned.
		/// </summary>
		public abstract int SQLGetQueue(ref int dbcstate, ref bool rejected, ref System.Array docids, ref System.Array dbcstates, ref System.Array onholds, ref System.Array onholdmsgs, ref System.Array pagecounts, ref System.Array datastates, ref System.Array datastatemsgs, ref System.Array datesscanned, ref System.Array docs, ref string strerrmsg);
		public abstract int SQLGetQueue2(ref int dbcstate, ref bool rejected, ref System.Array docids, ref System.Array dbcstates, ref System.Array onholds, ref System.Array onholdmsgs, ref System.Array pagecounts, ref System.Array datastates, ref System.Array datastatemsgs, ref System.Array datesscanned, ref System.Array primarytplids, ref System.Array primarytpltexts, ref System.Array secondarytplids, ref System.Array secondarytpltexts, ref System.Array templatetypes, ref System.Array templatetypedisplays, ref System.Array docs, ref string strerrmsg);
		public abstract bool TryGetDocumentChangeFlag(int docid, int dbcstate, bool reject, ref string errmessage);
		public abstract bool SQLResetFailedEntries(ref string strerrmsg);
		public abstract int GetRejectMessage(int docid, ref string strmsg, ref string strerrmsg);
		/// <summary>
		/// The batch operations take document ids as List&lt;string[]&gt; rather than ints. They
		/// gather error text into a single ref strerrconcat string instead of the strerrmsg used by
		/// the single-document forms.
		/// </summary>
		public abstract bool ChangeDocumentState(List<string[]> docids, int newstate, ref string strerrconcat);
		public abstract bool OnHoldDocumentSet(int docid, int slot, string strmsg, ref string strerrmsg);
		public abstract bool OnHoldDocumentSet(int docid, int slot, string strmsg, ref System.Array lockedoutdata, ref string strerrmsg);
		public abstract bool OnHoldDocumentsSet(List<string[]> docids, string strmsg, ref string strerrconcat);
		public abstract bool ReinstateDocument(int docid, int slot, string strmsg, ref string strerrmsg);
		public abstract bool ReinstateDocument(int docid, int slot, string strmsg, ref System.Array lockedoutdata, ref string strerrmsg);
		public abstract bool ReinstateDocuments(List<string[]> docids, ref string strerrconcat);
		public abstract bool ReprocessDocuments(List<string[]> docids, ref string strerrconcat);
		public abstract bool ValidateDocument(int docid, int slot, ref string strerrmsg);
		public abstract bool ValidateDocument(int docid, int slot, ref System.Array lockedoutdata, ref string strerrmsg);
		public abstract bool ValidateDocuments(List<string[]> docids, ref string strerrconcat);
		public abstract bool AcceptDocument(int docid, int slot, ref string strerrmsg);
		public abstract bool AcceptDocument(int docid, int slot, ref System.Array lockedoutdata, ref string strerrmsg);
		public abstract bool AcceptDocuments(List<string[]> docids, ref string strerrconcat);
		public abstract bool DeleteDocuments(List<string[]> docids, string delmsg, ref string strerrconcat);
		/// <summary>
		/// Both reset methods fill the same three ref arrays (queue, documents and profiles) as the
		/// System.Array overload of GetQueue.
		/// </summary>
		public abstract bool ResetQueueAllEntries(ref System.Array queue, ref System.Array documents, ref System.Array profiles, ref string strerrmsg);
		public abstract bool ResetQueueFailedEntries(ref System.Array queue, ref System.Array documents, ref System.Array profiles, ref string strerrmsg);
		/// <summary>
		/// GetLockedQueueEntrySlots returns only a list of slots. GetLockedQueueEntrySlots2 returns
		/// owners, lock times and ocrrequests alongside the slots as separate ref arrays.
		/// </summary>
		public abstract bool GetLockedQueueEntrySlots(ref List<string> qslots, ref string strerrmsg);
		public abstract bool GetLockedQueueEntrySlots2(ref System.Array qslots, ref System.Array lockedowners, ref System.Array lockedtimes, ref System.Array ocrrequests, ref string strerrmsg);
		public abstract bool ClearLocks(List<string[]> docids, ref string strerrconcat);
		public abstract bool ReidentifyAndExtractDocument(int docid, ref System.Array lockedoutdata, ref string strerrmsg);
		public abstract string GetRemotePath();
		/// <summary>
		/// AllocateQueueID hands a docid back through its ref argument, while AddQueueEntry and
		/// AddQueueEntryEx each take a docid by value. The Ex form adds priority, dbtype and
		/// password.
		/// </summary>
		public abstract bool AllocateQueueID(ref int docid, ref string strerrmsg);
		public abstract bool AddQueueEntry(int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, ref string strerrmsg);
		public abstract bool AddQueueEntryEx(int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, int priority, int dbtype, string password, ref string strerrmsg);
		public abstract bool fileSelectProfile(ref string name, ref string[] profiledata, ref string strerrmsg);
		public abstract bool DbLISelectProfile(ref string name, ref string[] profiledata, ref string strerrmsg);
		public abstract int fileSelectProfileByName(string name, ref string[] profiledata, ref string strerrmsg);
		public abstract int DbLISelectProfileByName(string name, ref string[] profiledata, ref string strerrmsg);
		public abstract bool PatternSpecificationValid(string pattern);
		public abstract bool GetTemplateDetectionTypes(string strprofile, ref List<string[]> results, ref string strerrmsg);
		public abstract bool TMDelete(string strusername, string strprofile, string strtemplatetype, string strprimaryid, string strsecondaryid, ref string strerrmsg);
		/// <summary>
		/// TMSearch takes names, ops and values as three separate lists plus an alwaysretstruct
		/// flag, and returns matching rows through the ref results list.
		/// </summary>
		public abstract bool TMSearch(string strprofile, string strtemplatetype, List<string> names, List<string> ops, List<string> values, bool alwaysretstruct, ref List<string[]> results, ref string strerrmsg);
		public abstract void CloseSession();
		/// <summary>
		/// DiagGetData is declared both as filling a ref byte array and as returning one, each
		/// taking a numbytes count. DiagPutData sends a numbytes count together with the buffer.
		/// </summary>
		public abstract void DiagGetData(int numbytes, ref byte[] gotbytes);
		public abstract byte[] DiagGetData(int numbytes);
		public abstract void DiagPutData(int numbytes, byte[] putbytes);
	}

	/// <summary>
	/// Declares the per-document operations. Tag values, patterns and anchors are addressed by tag
	/// index. Table boundaries, table anchors and filter marks are addressed by page index.
	/// Line-item grid data is read and written as parallel lists. Document actions such as Accept,
	/// Validate, OnHold and Delete return a status.
	/// </summary>
	public abstract class DocumentDef : MarshalByRefObject
	{
		public abstract TemplateDef GetTemplateRemote();
		/// <summary>
		/// Reports through ref arguments the state and name alongside the int return value;
		/// bincludereadonly controls whether read-only tags are considered.
		/// </summary>
		public abstract int TagInMostError(bool bincludereadonly, ref int state, ref string name);
		public abstract void LineDataCellInMostError(ref int state, ref int rowidx, ref int colidx, ref string name);
		/// <summary>
		/// Overload taking input row and column indexes alongside the ref row and column; callers
		/// receive the resulting position through rowidx and colidx.
		/// </summary>
		public abstract void LineDataCellInMostError(int rowidxin, int colidxin, ref int state, ref int rowidx, ref int colidx, ref string name);
		/// <summary>
		/// The short GetLineData overload fills names, values, cell statuses and row statuses. The
		/// long overload adds messages, entry types, row location, position, size and index, and
		/// the rowcelloptionsfrom and rowcelloptionsto arrays alongside flat optionnames and
		/// optionvalues lists.
		/// </summary>
		public abstract void GetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<int> rowstatus);
		public abstract void GetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<string[]> rowcellstatusmessage, ref List<int[]> rowcelldataentrytype, ref List<int> rowstatus, ref List<string> rowstatusmessage, ref List<int> rowlocation, ref List<int> rowleft, ref List<int> rowtop, ref List<int> rowwidth, ref List<int> rowheight, ref List<int> rowindex, ref List<int[]> rowcelloptionsfrom, ref List<int[]> rowcelloptionsto, ref List<string> optionnames, ref List<string> optionvalues);
		/// <summary>
		/// SetLineDataCOMSupport takes row lists by value in the direction opposite to GetLineData.
		/// The long form starts with a bsyncdotnet flag and adds statuses, messages and row
		/// geometry, but none of the option lists that GetLineData returns.
		/// </summary>
		public abstract void SetLineDataCOMSupport(List<string[]> rownames, List<string[]> rowvalues);
		public abstract void SetLineDataCOMSupport(bool bsyncdotnet, List<string[]> rownames, List<string[]> rowvalues, List<int[]> rowcellstatuses, List<string[]> rowcellstatusmessages, List<int> rowstates, List<string> rowstatusmessages, List<int> rowlocations, List<int> rowlefts, List<int> rowtops, List<int> rowwidths, List<int> rowheights);
		public abstract bool RefreshOCR(ref string strerrmsg);
		public abstract bool SetDisambiguateFlag(bool enabled, ref string strerrmsg);
		public abstract bool SetDotMatrix(bool value, ref string strerrmsg);
		/// <summary>
		/// Accept returns an int rather than a bool and takes an nstate value. Rejection text comes
		/// back through strrejectmsg, kept apart from strerrmsg.
		/// </summary>
		public abstract int Accept(ref string strrejectmsg, int nstate, ref string strerrmsg);
		public abstract bool Validate(ref string strerrmsg);
		public abstract bool ExtractLineLevelData(ref string strerrmsg);
		public abstract bool OnHold(string message, ref string strerrmsg);
		public abstract bool Reinstate(ref string strerrmsg);
		/// <summary>
		/// Delete reports its outcome twice: through the bool return and through ref deletestatus
		/// with its deletestatusmsg.
		/// </summary>
		public abstract bool Delete(string message, ref int deletestatus, ref string deletestatusmsg, ref string strerrmsg);
		public abstract bool SetUserData(ref string strerrmsg);
		public abstract bool ProcessOCRData(ref string strerrmsg);
		public abstract bool ProcessOCRData(bool bpresavetemplate, ref string strerrmsg);
		public abstract bool ExtractTagData(string fieldname, bool validate, bool reset, ref string strerrmsg);
		/// <summary>
		/// ExtractPrimaryData and ExtractSecondaryData take a datalocation and a left, top, width
		/// and height rectangle, and return the text through ref value. ExtractToNonZonalTag and
		/// ExtractGenericData also hand back a second rectangle through the ref icept arguments.
		/// </summary>
		public abstract bool ExtractPrimaryData(int datalocation, int left, int top, int width, int height, ref string value, ref string strerrmsg);
		public abstract bool ExtractSecondaryData(int datalocation, int left, int top, int width, int height, ref string value, ref string strerrmsg);
		public abstract bool ExtractToNonZonalTag(string name, int datalocation, int left, int top, int width, int height, ref int iceptleft, ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg);
		public abstract bool ExtractGenericData(int datalocation, int left, int top, int width, int height, ref int iceptleft, ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg);
		public abstract string[] GetPrimaryData();
		public abstract string[] GetSecondaryData();
		public abstract bool AddTagExtraction(string fieldname, int datalocation, int left, int top, int width, int height, ref string strerrmsg);
		public abstract bool SetRotation(int posidx, int value, ref string strerrmsg);
		public abstract string[] GetAnchoredTableExtractData(int pos);
		public abstract bool SaveTableExtractionBoundary(int pageidx, int left, int top, int width, int height, ref string strerrmsg);
		public abstract string[] GetMainProperties();
		public abstract string[] GetLineLevelProperties(ref string strerrmsg);
		public abstract bool SaveTableExtractionColumnBoundary(int pageidx, string name, int left, int top, int width, int height, ref string strerrmsg);
		public abstract string[] GetExtractTableAvailableAnchors(int pageidx, ref string strerrmsg);
		public abstract string[] GetExtractTableAvailableAnchors(int pageidx, bool btop, ref string strerrmsg);
		public abstract string[] GetTableAnchorData(int pageidx, bool btop, ref string strerrmsg);
		/// <summary>
		/// CreateTableAnchor and UpdateTableAnchor share one signature. The btop flag also appears
		/// on the anchor getter, setter and delete methods, so each call must pass the same btop to
		/// reach the same anchor.
		/// </summary>
		public abstract bool CreateTableAnchor(int pageidx, bool btop, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);
		public abstract bool UpdateTableAnchor(int pageidx, bool btop, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);
		public abstract bool SetTableAnchor(int pageidx, bool btop, string name, ref string strerrmsg);
		public abstract bool DeleteTableExtractionBoundary(int pageidx, ref string strerrmsg);
		public abstract bool DeleteTableExtractionBoundaryColumn(int pageidx, string name, ref string strerrmsg);
		public abstract bool DeleteTableAnchor(int pageidx, bool btop, ref string strerrmsg);
		public abstract bool SetTableExtractLocation(int pos, int newdatalocation, int newsheetidx, int newpageextract, ref string strerrmsg);
		public abstract bool SaveMainProperties(int ocrpages, int flattenduplex, int linelevel, ref string strerrmsg);
		public abstract bool SaveLineLevelProperties(int rowpartitionmode, int discardheader, int discardfooter, string entityspacemax, string subrowspacemax, List<string[]> headerconditions, List<string[]> footerconditions, List<string[]> rules, ref string strerrmsg);
		public abstract string[] GetDocumentFilterMark();
		/// <summary>
		/// UpdateDocumentFilterMark and DeleteDocumentFilterMark both hand back lastsheetidx by
		/// ref, so callers receive it after both changing and removing the mark.
		/// </summary>
		public abstract bool UpdateDocumentFilterMark(int pageidx, string caption, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, int docinclusive, int pageextract, ref int lastsheetidx, ref string strerrmsg);
		public abstract bool DeleteDocumentFilterMark(ref int lastsheetidx, ref string strerrmsg);
		public abstract string[] GetDataEx();
		public abstract string[] GetLineItemData(int colidx, int rowidx);
		public abstract bool RollBackTemplate(ref string strerrmsg);
		public abstract bool ResetTagExtractions(ref string strerrmsg);
		public abstract bool ResetLineLevelExtractions(ref string strerrmsg);
		public abstract bool ResetExtractions(ref string strerrmsg);
		public abstract bool GetCandidates(ref string[] arrcandidates, ref string strerrmsg);
		/// <summary>
		/// TagSetValue sets a single tag by index. TagsSetValues takes one string array with no
		/// index argument.
		/// </summary>
		public abstract void TagSetValue(int tagidx, string strvalue);
		public abstract void TagsSetValues(string[] strdata);
		public abstract List<string[]> TagGetOptionItems(int tagidx);
		public abstract string[] TagGetData(int tagidx);
		public abstract string[] TagGetAvailableAnchors(int tagidx);
		public abstract bool TagApplyAutoTemplate(int tagidx, int value, ref string strerrmsg);
		public abstract bool TagDeleteExtraction(int tagidx, ref string strerrmsg);
		public abstract bool TagSetAnchor(int tagidx, string name, ref string strerrmsg);
		public abstract bool TagCreateAnchor(int tagidx, string caption, int datalocation, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);
		public abstract bool TagUpdateAnchor(int tagidx, string caption, int datalocation, int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, ref string strerrmsg);
		public abstract bool TagDeleteAnchor(int tagidx, ref string strerrmsg);
		public abstract string[] TagGetAnchorData(int tagidx);
		public abstract void TagSetDataType(int tagidx, int value);
		/// <summary>
		/// TagSetPattern returns an int rather than a bool and takes a patternmode. The session's
		/// PatternSpecificationValid checks a pattern string with no tag or document involved.
		/// </summary>
		public abstract int TagSetPattern(int tagidx, string pattern, int patternmode, ref string strerrmsg);
		public abstract void SetLineHeadersProperties(string[] lineheadersdata);
		public abstract int GetReprocessImageMode();
		public abstract bool SetImageMode(bool value, ref string strerrmsg);
	}

	/// <summary>
	/// Serves as the entry point for obtaining sessions. Both CreateClientInteractive forms return
	/// a ClientInteractiveDef, which as a MarshalByRefObject reaches a caller across a boundary as
	/// a proxy. The second form also reports failure text through strerrmsg.
	/// </summary>
	public abstract class DbCapClassFactoryDef : MarshalByRefObject
	{
		public abstract ClientInteractiveDef CreateClientInteractive();
		public abstract ClientInteractiveDef CreateClientInteractive(ref string strerrmsg);
	}
}
