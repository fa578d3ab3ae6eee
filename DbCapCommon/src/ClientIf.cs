/*
 * Wraps each client operation of the capture engine in one static facade that picks a back end at
 * run time. A ClientInteractiveDef, DocumentDef or TemplateDef object is called directly, and any
 * other object is cast to IWCFClient, wcfDocumentProxy or wcfTemplateProxy and called over WCF.
 * Each Try method first tests the shared ConnectionFaulted flag and returns its failure value at
 * once if the flag is set. Otherwise it dispatches the call and, on any exception, sets the flag
 * and puts a formatted message in strerrmsg instead of throwing. Inside this class only the
 * document-level TryDeleteDocument assigns false to the flag without testing it first, so one
 * failure blocks all the other wrappers until that call or outside code resets it. Where the WCF
 * contract uses typed arrays but callers hold System.Array, the methods copy through typed
 * temporaries and write the results back.
 */
using System;
using System.Data;
using System.ServiceModel;
using DbCapRemote;

namespace DbCapCommon
{
  /// <summary>
  /// Static-only class with no state per instance. Every caller in the process shares the one
  /// ConnectionFaulted flag, and calls on different threads read and write it without any locking.
  /// </summary>
  public class ClientIf
  {

    /// <summary>
    /// Text placed in strerrmsg whenever a wrapper refuses to run because an earlier call faulted.
    /// It is the same for every method, so the message alone does not say which operation failed
    /// first.
    /// </summary>
    const string commerr = "Communication channel at faulted state";
    /// <summary>
    /// Set to true in the catch block of every wrapper and tested at the top of almost all of them.
    /// Once true, those wrappers return their failure value without reaching the back end. It is
    /// public, so code that rebuilds the connection can clear it.
    /// </summary>
    static public bool ConnectionFaulted = false;
#region CommonInterfacesThrowingExceptions

    /// <summary>
    /// Asks a document object for its candidate list. objdocdef is either a DocumentDef for the
    /// direct path or must be a wcfDocumentProxy. Any other type makes the cast throw
    /// InvalidCastException, and the catch handles that the same way as a lost connection. The bool
    /// and arrcandidates come from the callee unchanged.
    /// </summary>
    static public bool TryGetCandidates(object objdocdef, ref string[] arrcandidates, ref string strerrmsg)
    {
      // Refuse at once when an earlier wrapper has faulted. Nothing is sent and arrcandidates
      // keeps the value the caller passed in.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      bool ret = false;
      try
      {
	// The `is` test is false for null, so a null objdocdef goes to the proxy cast. Casting null
	// succeeds, then the method call throws NullReferenceException and ends in the catch below.
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).GetCandidates(ref arrcandidates, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).GetCandidates(ref arrcandidates, ref strerrmsg);
	return ret; 
      }
      catch (System.Exception e)
      {
	// Every exception counts as a broken channel: transport errors, errors thrown by the callee
	// and bad casts alike. So this single failure disables nearly every later wrapper in the
	// process, not just this one.
	ConnectionFaulted = true;
	// The text is built from the exception object. It replaces anything the callee wrote into
	// strerrmsg by reference before it threw.
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Closes the client session on whichever back end objclidef stands for. The callee returns
    /// nothing, so true here only means that no exception occurred. The debug messages before and
    /// after bracket the call in the client log.
    /// </summary>
    static public bool TryCloseSession(object objclidef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      try
      {
        // Logged before the call and again after it, so a call that hangs or throws shows in the
        // log as a start entry with no matching completion.
        Globals.LogClientDebugMessage("ClientIf.TryCloseSession");
	// ClientInteractiveDef takes the direct path. Every other object, null included, is treated as
	// an IWCFClient, and a wrong type fails at the cast inside the try.
	if (objclidef is ClientInteractiveDef)
	  ((ClientInteractiveDef)objclidef).CloseSession();
	else
	  ((IWCFClient)objclidef).wcfCloseSession();
        Globals.LogClientDebugMessage("ClientIf.TryCloseSession complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    
    /// <summary>
    /// Fills gotbytes with diagnostic data, passing numbytes as the requested amount. The callee
    /// returns void, so true is returned once the call completes, without checking the length or
    /// content of gotbytes.
    /// </summary>
    static public bool TryDiagGetData(object objclidef, int numbytes, ref byte[] gotbytes, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
		strerrmsg = commerr;
		return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ((ClientInteractiveDef)objclidef).DiagGetData(numbytes, ref gotbytes);
	else
	  ((IWCFClient)objclidef).wcfDiagGetData(numbytes, ref gotbytes);
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Same request as the ref overload, but it hands the buffer back as the return value; the WCF
    /// path calls wcfDiagGetData2 for this. null means the call was refused or faulted, with the
    /// reason in strerrmsg. A null that the callee itself returns is passed through with strerrmsg
    /// left as it was, so callers should test ConnectionFaulted as well as the null.
    /// </summary>
    static public byte[] TryDiagGetData(object objclidef, int numbytes, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
        strerrmsg = commerr;
        // null is this overload's failure value, standing in for the false returned by the ref
        // form.
        return null;
      }
      ConnectionFaulted = false;
      try
      {
        if (objclidef is ClientInteractiveDef)
          return ((ClientInteractiveDef)objclidef).DiagGetData(numbytes);
        else
          return ((IWCFClient)objclidef).wcfDiagGetData2(numbytes);
      }
      catch (System.Exception e)
      {
        ConnectionFaulted = true;
        strerrmsg = Globals.FormattedErrorMessage(e);
        return null;
      }
    }

    /// <summary>
    /// Sends putbytes to the back end, with numbytes passed alongside. This wrapper does not
    /// compare numbytes with putbytes.Length; any such check is up to the callee. True means the
    /// call completed without throwing.
    /// </summary>
    static public bool TryDiagPutData(object objclidef, int numbytes, byte[] putbytes,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ((ClientInteractiveDef)objclidef).DiagPutData(numbytes, putbytes);
	else
	  ((IWCFClient)objclidef).wcfDiagPutData(numbytes, putbytes);
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Gets a queue id into docid from the back end. A false return can mean the callee refused,
    /// with its own text in strerrmsg, or that the call faulted locally. Only ConnectionFaulted
    /// tells the two apart: it is true only in the second case.
    /// </summary>
    static public bool TryAllocateQueueID(object objclidef, ref int docid, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).AllocateQueueID(ref docid, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfAllocateQueueID(ref docid, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Adds one queue entry for docid. The scanner profile, capture profile, page count and tag
    /// string are passed through unchanged. If it returns false while ConnectionFaulted is still
    /// false, the callee declined the entry. If the flag is true, the call never completed.
    /// </summary>
    static public bool TryAddQueueEntry(object objclidef, int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).AddQueueEntry(docid, scannerprofile, dbcprofile, pagecount, tags, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfAddQueueEntry(docid, scannerprofile, dbcprofile, pagecount, tags, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Extended form of TryAddQueueEntry that also forwards priority, dbtype and password. It
    /// returns the callee's result straight from inside the try rather than through a local, with
    /// the same effect.
    /// </summary>
    static public bool TryAddQueueEntryEx(object objclidef, int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, int priority, int dbtype, string password, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  return ((ClientInteractiveDef)objclidef).AddQueueEntryEx(docid, scannerprofile, dbcprofile, pagecount, tags, priority, dbtype, password, ref strerrmsg);
	else
	  return ((IWCFClient)objclidef).wcfAddQueueEntryEx(docid, scannerprofile, dbcprofile, pagecount, tags, priority, dbtype, password, ref strerrmsg);
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    
    /// <summary>
    /// Runs the export post step for docid. dbcstate, nstatus and strstatus are filled by the
    /// callee by reference. On failure this wrapper does not reset them, so they may hold the
    /// caller's old values or whatever the callee wrote before throwing.
    /// </summary>
    static public bool TryExportDocumentPost(object objclidef, int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ExportDocumentPost(docid, ref dbcstate, ref nstatus, ref strstatus, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfExportDocumentPost(docid, ref dbcstate, ref nstatus, ref strstatus, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Overload of the export post step that also exchanges lockout data as a System.Array. Over
    /// WCF it converts that array to and from string[] around the call.
    /// </summary>
    static public bool TryExportDocumentPost(object objclidef, int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref System.Array lockedoutdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ExportDocumentPost(docid, ref dbcstate, ref nstatus, ref strstatus, ref strerrmsg);
	else
	{
	  // The WCF contract takes string[], so the caller's System.Array is cast. A non-null array of
	  // another element type throws InvalidCastException here and marks the connection faulted. A
	  // null array passes through as null.
	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfExportDocumentPostEx(docid, ref dbcstate, ref nstatus, ref strstatus, ref tempdata, ref strerrmsg);
	  // Writes the array that came back from the service into the caller's ref parameter. Without
	  // this, the result would stay in the local and the caller would still hold its old
	  // reference.
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // delete a document from the queue
    static public bool TryDeleteDocument(object objclidef, int docid, string message, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg)
    {
      // Refused when the connection has faulted. Otherwise docid and the message text go to the
      // callee, which reports nstatus, strstatus and dbcstate by reference. The bool result is
      // passed through unchanged.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
       // Start and completion entries bracket the back-end call in the client log. A missing
       // completion entry means the call threw or is still running.
       Globals.LogClientDebugMessage("ClientIf.TryDeleteDocument");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).DeleteDocument(docid, message, ref nstatus, ref strstatus, ref dbcstate, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfDeleteDocument(docid, message, ref nstatus, ref strstatus, ref dbcstate, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteDocument completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Queue-deletion variant that also carries lockout data. The direct path passes the
    /// System.Array by reference as it is. The WCF path casts it to string[], and the cast fails
    /// for other element types, then writes the returned array back.
    /// </summary>
    static public bool TryDeleteDocument(object objclidef, int docid, string message,  ref System.Array lockedoutdata, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).DeleteDocument(docid, message, ref lockedoutdata, ref nstatus, ref strstatus, ref dbcstate, ref strerrmsg);
	else
	{
	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfDeleteDocumentEx(docid, message, ref tempdata, ref nstatus, ref strstatus, ref dbcstate, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }





    // get the remote path
    static public string TryGetRemotePath(object objclidef, ref string strerrmsg)
    {
      // Returns null when refused or faulted, and the reason is in strerrmsg. On success it
      // returns the callee's string unchanged.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return null;
      }
      ConnectionFaulted = false;
      // This initial value is never returned: both dispatch branches overwrite it, and the catch
      // returns null.
      string strret = "";

      try
      {
	if (objclidef is ClientInteractiveDef)
	  strret = ((ClientInteractiveDef)objclidef).GetRemotePath();
	else
	  strret = ((IWCFClient)objclidef).wcfGetRemotePath();
	return strret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return null;
      }
    }


    // validate a document in the dbcapture queue
    static public bool TryValidateDocument(object objclidef, int docid, int slot, ref string strerrmsg)
    {
      // Validates the queue entry identified by docid and slot. Both numbers are forwarded exactly
      // as given; this wrapper checks no range.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ValidateDocument(docid, slot, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfValidateDocument(docid, slot, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    
    /// <summary>
    /// Validation overload that also exchanges lockout data. It follows the same cast, call and
    /// write-back pattern as the other lockedoutdata wrappers. A non-string[] array makes the WCF
    /// path throw and set the fault flag.
    /// </summary>
    static public bool TryValidateDocument(object objclidef, int docid, int slot, ref System.Array lockedoutdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ValidateDocument(docid, slot, ref lockedoutdata, ref strerrmsg);
	else
	{
	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfValidateDocumentEx(docid, slot, ref tempdata, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // validate documents in the dbcapture queue
    static public bool TryValidateDocuments(object objclidef, System.Collections.Generic.List<string[]> docids, ref string strerrmsg)
    {
      // Batch form: each entry of docids is a string array whose layout is defined by the back
      // end. The list is passed by reference to the same object, not copied, and an empty or null
      // list reaches the callee as it is.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ValidateDocuments(docids, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfValidateDocuments(docids, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // Clear Locks
    static public bool TryClearLocks(object objclidef, System.Collections.Generic.List<string[]> docids, ref string strerrmsg)
    {
      // Clears locks for the listed entries, using the same list-of-string-arrays shape as the
      // other batch operations. The callee decides what happens to entries that are not locked.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ClearLocks(docids, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfClearLocks(docids, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // reprocess documents in the dbcapture queue
    static public bool TryReprocessDocuments(object objclidef, System.Collections.Generic.List<string[]> docids, ref string strerrmsg)
    {
      // Queues the listed entries for reprocessing. The result and any message come from the
      // callee, and a thrown exception is turned into a fault like everywhere else.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ReprocessDocuments(docids, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfReprocessDocuments(docids, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // accept a document in the dbcapture queue
    static public bool TryAcceptDocument(object objclidef, int docid, int slot, ref string strerrmsg)
    {
      // Accepts the single entry given by docid and slot. false can come from the callee's own
      // refusal or from a fault. Check ConnectionFaulted to tell which.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).AcceptDocument(docid, slot, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfAcceptDocument(docid, slot, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Accept overload carrying lockout data. Over WCF the caller's array is cast to string[]
    /// before the call and replaced with the service's array after it.
    /// </summary>
    static public bool TryAcceptDocument(object objclidef, int docid, int slot, ref System.Array lockedoutdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).AcceptDocument(docid, slot, ref lockedoutdata, ref strerrmsg);
	else
	{
	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfAcceptDocumentEx(docid, slot, ref tempdata, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // accept documents in the dbcapture queue
    static public bool TryAcceptDocuments(object objclidef, System.Collections.Generic.List<string[]> docids, ref string strerrmsg)
    {
      // Batch accept over a list of string-array entries. The back end decides whether the batch
      // is all or nothing; this wrapper only relays its bool.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).AcceptDocuments(docids, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfAcceptDocuments(docids, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Reinstates one entry identified by docid and slot, passing strmsg along as the message text.
    /// </summary>
    static public bool TryReinstateDocument(object objclidef, int docid, int slot, string strmsg, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ReinstateDocument(docid, slot, strmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfReinstateDocument(docid, slot, strmsg, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Reinstate overload carrying lockout data. The WCF path round-trips it through a string[]
    /// local, and a wrong element type faults the connection at the cast.
    /// </summary>
    static public bool TryReinstateDocument(object objclidef, int docid, int slot, string strmsg,  ref System.Array lockedoutdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ReinstateDocument(docid, slot, strmsg, ref lockedoutdata, ref strerrmsg);
	else
	{
	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfReinstateDocumentEx(docid, slot, strmsg, ref tempdata, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Batch reinstate for the listed entries. No message parameter is passed on this form.
    /// </summary>
    static public bool TryReinstateDocuments(object objclidef, System.Collections.Generic.List<string[]> docids, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ReinstateDocuments(docids, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfReinstateDocuments(docids, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Batch delete. The single strmsg is passed once for the whole list rather than per entry.
    /// </summary>
    static public bool TryDeleteDocuments(object objclidef, System.Collections.Generic.List<string[]> docids, string strmsg, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).DeleteDocuments(docids, strmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfDeleteDocuments(docids, strmsg, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Puts one entry, given by docid and slot, on hold with strmsg as the message.
    /// </summary>
    static public bool TryOnHoldDocumentSet(object objclidef, int docid, int slot, string strmsg, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OnHoldDocumentSet(docid, slot, strmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfOnHoldDocumentSet(docid, slot, strmsg, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// On-hold overload that carries lockout data. Over WCF the array goes through the usual
    /// string[] cast and is written back after the call.
    /// </summary>
    static public bool TryOnHoldDocumentSet(object objclidef, int docid, int slot, string strmsg, ref System.Array lockedoutdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OnHoldDocumentSet(docid, slot, strmsg, ref strerrmsg);
	else
	{
	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfOnHoldDocumentSetEx(docid, slot, strmsg, ref tempdata, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // put documents in the dbcapture queue on hold
    static public bool TryOnHoldDocumentsSet(object objclidef, System.Collections.Generic.List<string[]> docids, string strmsg, ref string strerrmsg)
    {
      // Puts every listed entry on hold with the single message strmsg.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OnHoldDocumentsSet(docids, strmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfOnHoldDocumentsSet(docids, strmsg, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Moves the listed entries to newstate. The state is passed as a raw int; no mapping or
    /// checking happens here.
    /// </summary>
    static public bool TryChangeDocumentState(object objclidef, System.Collections.Generic.List<string[]> docids, int newstate, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ChangeDocumentState(docids, newstate, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfChangeDocumentState(docids, newstate, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // get the reject message of a document
    static public int TryGetRejectMessage(object objclidef, int docid,  ref string strmsg, ref string strerrmsg)
    {
      // Reads the reject message of docid into strmsg. The callee's int result is returned as it
      // is. -2 is this wrapper's value for a refused or faulted call, and strerrmsg then holds the
      // reason.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	// -2 is used here rather than the -1 of the other int wrappers.
	return -2;
      }
      ConnectionFaulted = false;
      int ret = 0;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).GetRejectMessage(docid,   ref strmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfGetRejectMessage(docid,  ref strmsg, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -2;
      }
    }


    /// <summary>
    /// Gets the locked slots as a list of strings through GetLockedQueueEntrySlots. The list is
    /// replaced or filled by reference by the callee.
    /// </summary>
    static public bool TryGetLockedQueueSlots(object objclidef, ref System.Collections.Generic.List<string> slots, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).GetLockedQueueEntrySlots(ref slots, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfGetLockedQueueEntrySlots(ref slots, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Gets four parallel arrays describing locked entries: slots, owners, lock times and OCR
    /// requests. On the WCF path they arrive as string[] and the caller receives them as
    /// System.Array.
    /// </summary>
    static public bool TryGetLockedQueueEntrySlots2(object objclidef, ref System.Array qslots, ref System.Array lockedowners, ref System.Array lockedtimes, ref System.Array ocrrequests, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;

      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).GetLockedQueueEntrySlots2(ref qslots, ref lockedowners, ref lockedtimes, ref ocrrequests, ref strerrmsg);
	else
	{
	    // Start from null so that only the service supplies the contents. Whatever arrays the
	    // caller passed in are never sent.
	    string[] tempqslots = null ;
	    string[] templockedowners = null ;
	    string[] templockedtimes = null ;
	    string[] tempocrrequests = null ;
	  ret = ((IWCFClient)objclidef).wcfGetLockedQueueEntrySlots2(ref tempqslots, ref templockedowners, ref templockedtimes, ref tempocrrequests, ref strerrmsg);
        // Copy back only when the service reports success. On false, the caller's four arrays keep
        // the references they had before the call, even if the service returned data.
        if(ret)
        {
	  qslots = tempqslots;
	  lockedowners = templockedowners;
	  lockedtimes = templockedtimes;
	  ocrrequests = tempocrrequests;
        }
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Polls the document change flag through the WCF client only: objclidef is cast straight to
    /// IWCFClient, with no direct branch. A refused call returns false and leaves errmessage as it
    /// was. A thrown call adds a note to errmessage, sets the fault flag and returns true.
    /// </summary>
    static public bool TryGetDocumentChangeFlag(object objclidef, int docid, int dbcstate, bool reject, ref string errmessage)
    {
      bool ret = false;
      if(ConnectionFaulted)
      {
	ret = false;
	return false;
      }

      ConnectionFaulted = false;
      try
      {
	ret = ((IWCFClient)objclidef).TryGetDocumentChangeFlag(docid, dbcstate, reject, ref errmessage);
      }
      catch (System.Exception e)
      {
	// Appends instead of assigning, so text already in errmessage stays in front of this note.
	errmessage += "caught in clientIf " + e.Message;
	ConnectionFaulted = true;
	// A thrown call yields true, a value a successful poll can also return. Only ConnectionFaulted
	// distinguishes the two.
	ret = true;
      }
      return ret;
    }



    /// <summary>
    /// Reads the queue as a set of parallel arrays, including primary and secondary template ids
    /// and texts, template types and their display strings. dbcstate and rejected go in and come
    /// back by reference. The callee's int is returned, with -1 for a refusal or fault.
    /// </summary>
    static public int TrySQLGetQueue2(object objclidef, ref int dbcstate, ref bool rejected, ref System.Array docids, ref System.Array dbcstates, ref System.Array onholds, ref System.Array onholdmsgs, ref System.Array pagecounts, ref System.Array datastates, ref System.Array datastatemsgs, ref System.Array datesscanned, ref System.Array primarytplids, ref System.Array primarytpltexts, ref System.Array secondarytplids, ref System.Array secondarytpltexts, ref System.Array templatetypes, ref System.Array templatetypedisplays, ref System.Array docs, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret = 0;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).SQLGetQueue2(ref dbcstate, ref rejected, ref docids, ref dbcstates, ref onholds, ref onholdmsgs, ref pagecounts, ref datastates, ref datastatemsgs, ref datesscanned, ref primarytplids, ref primarytpltexts, ref secondarytplids, ref secondarytpltexts, ref templatetypes, ref templatetypedisplays, ref docs, ref strerrmsg);
	else
	{
		  // Typed temporaries that match the WCF contract. Document ids, states, page counts, data
		  // states, secondary template ids and template types are int[]. The on-hold flags are
		  // bool[]. The rest are string[], including primary template ids. Callers get these back
		  // through System.Array and must cast to the same element types.
		  int[] temdocs = null;
		  int[] temdbcstates = null;
		  bool[] temonholds = null;
		  string[]temonholdmsgs = null;
		  int[] tempagecounts = null;
		  int[] tempdatastates = null;
		  string[] tempdatastatemsgs = null;
		  string[] tempdatesscanned = null;
		  string[] temprimarytplids = null;
		  string[] temprimarytpltexts = null;
		  int[] tempsecondarytplids = null;
		  string[] tempsecondarytpltexts = null;
		  int[] temptemplatetypes = null;
		  string[] temptemplatetypedisplays = null;
		  string[] tempdocs = null;
	  ret = ((IWCFClient)objclidef).wcfSQLGetQueue2(ref dbcstate, ref rejected, ref temdocs, ref temdbcstates, ref temonholds, ref temonholdmsgs, ref tempagecounts, ref tempdatastates, ref tempdatastatemsgs, ref tempdatesscanned, ref temprimarytplids, ref temprimarytpltexts, ref tempsecondarytplids, ref tempsecondarytpltexts, ref temptemplatetypes, ref temptemplatetypedisplays, ref tempdocs, ref strerrmsg);
          // Copy back only for a positive result. With 0 or a negative result the caller keeps its
          // original array references, even if the service sent arrays back.
          if(ret>0)
          {
            docids = temdocs;
            dbcstates = temdbcstates;
            onholds = temonholds;
            onholdmsgs = temonholdmsgs;
            pagecounts = tempagecounts;
            datastates = tempdatastates;
            datastatemsgs = tempdatastatemsgs;
            datesscanned = tempdatesscanned;
            primarytplids = temprimarytplids;
            primarytpltexts = temprimarytpltexts;
            secondarytplids = tempsecondarytplids;
            secondarytpltexts = tempsecondarytpltexts;
            templatetypes = temptemplatetypes;
            templatetypedisplays = temptemplatetypedisplays;
            docs = tempdocs;
          }
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    /// <summary>
    /// Smaller queue read without the template fields. The conventions match TrySQLGetQueue2: -1 on
    /// failure, and on the WCF path arrays are copied back only for results above zero.
    /// </summary>
    static public int TrySQLGetQueue(object objclidef, ref int dbcstate, ref bool rejected, ref System.Array docids, ref System.Array dbcstates, ref System.Array onholds, ref System.Array onholdmsgs, ref System.Array pagecounts, ref System.Array datastates, ref System.Array datastatemsgs, ref System.Array datesscanned, ref System.Array docs, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret = 0;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).SQLGetQueue(ref dbcstate, ref rejected, ref docids, ref dbcstates, ref onholds, ref onholdmsgs, ref pagecounts, ref datastates, ref datastatemsgs, ref datesscanned, ref docs, ref strerrmsg);
	else
	{
	  // Element types follow the WCF contract: int[] for ids, states, page counts and data states,
	  // bool[] for the on-hold flags, and string[] otherwise.
	  int[] temdocs = null;
	  int[] temdbcstates = null;
	  bool[] temonholds = null;
	  string[]temonholdmsgs = null;
	  int[] tempagecounts = null;
	  int[] tempdatastates = null;
	  string[] tempdatastatemsgs = null;
	  string[] tempdatesscanned = null;
	  string[] tempdocs = null;
	  ret = ((IWCFClient)objclidef).wcfSQLGetQueue(ref dbcstate, ref rejected, ref temdocs, ref temdbcstates, ref temonholds, ref temonholdmsgs, ref tempagecounts, ref tempdatastates, ref tempdatastatemsgs, ref tempdatesscanned, ref tempdocs, ref strerrmsg);
          // A result of 0 or less leaves every caller array unchanged.
          if(ret>0)
          {
            docids = temdocs;
            dbcstates = temdbcstates;
            onholds = temonholds;
            onholdmsgs = temonholdmsgs;
            pagecounts = tempagecounts;
            datastates = tempdatastates;
            datastatemsgs = tempdatastatemsgs;
            datesscanned = tempdatesscanned;
            docs = tempdocs;
          }
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }


    /// <summary>
    /// Reads the queue as three string arrays: queue entries, documents and profiles. On the WCF
    /// path the caller's arrays are replaced only when the service returns true.
    /// </summary>
    static public bool TryGetQueue(object objclidef, ref System.Array queue, ref System.Array documents, ref System.Array profiles, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).GetQueue(ref queue, ref documents, ref profiles, ref strerrmsg);
	else
	{
        // All three temporaries start from null, so the caller's arrays are never sent to the
        // service.
        string[] tempqueue = null ;
	    string[] tempdocs = null ;
	    string[] tempprofiles = null ;
	  ret = ((IWCFClient)objclidef).wcfGetQueue(ref tempqueue, ref tempdocs, ref tempprofiles, ref strerrmsg);
        // On false, the caller's System.Array references are left as they were.
        if(ret)
        {
	  queue = tempqueue;
	  documents = tempdocs;
	  profiles = tempprofiles;
        }
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Typed to ClientInteractiveDef, so there is no WCF branch; callers holding an IWCFClient use
    /// the System.Array overload. A null clidef throws NullReferenceException inside the try and so
    /// sets the fault flag.
    /// </summary>
    static public bool TryGetQueue(ClientInteractiveDef clidef, ref System.Collections.Generic.List<string[]> queue, ref System.Collections.Generic.List<string[]> documents, ref System.Collections.Generic.List<string[]> profiles, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	bool ret = clidef.GetQueue(ref queue, ref documents, ref profiles, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // set the logon token
    static public bool TrySetLogonToken(object objclidef, string strusername, string dbliservername, string dbliserverport, string sid, int version, int length, ref int perms, ref string strerrmsg)
    {
      // Passes the user's logon token details to the back end. The user name, server, port, sid,
      // version and length are forwarded as given, and perms comes back by reference.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
        // The user name and token values are not logged, only the method name.
        Globals.LogClientDebugMessage("ClientIf.TrySetLogonToken");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).DbLISetLogonToken(strusername, dbliservername, dbliserverport, sid, version, length, ref perms, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfDbLISetLogonToken(strusername, dbliservername, dbliserverport, sid, version, length, ref perms, ref strerrmsg);
         Globals.LogClientDebugMessage("ClientIf.TrySetLogonToken completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// WCF-only. A ClientInteractiveDef gets the unsupported message and false without any call
    /// being made. Returns an AccessLevel by reference where TrySetLogonToken returns an int perms.
    /// </summary>
    static public bool TrySetLogonTokenSystemMaintenance(object objclidef, string strusername, string dbliservername, string dbliserverport, string sid, int version, int length, ref AccessLevel accesslevel, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
        Globals.LogClientDebugMessage("ClientIf.TrySetLogonTokenSystemMaintenance");
	if (objclidef is ClientInteractiveDef)
	{
	  // This early return is inside the try but throws nothing, so ConnectionFaulted stays clear:
	  // a back end that lacks the function does not count as a broken channel.
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfDbLISetLogonTokenSystemMaintenance(strusername, dbliservername, dbliserverport, sid, version, length, ref accesslevel, ref strerrmsg);
        Globals.LogClientDebugMessage("ClientIf.TrySetLogonTokenSystemMaintenance completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Same shape as the system-maintenance variant, but it calls wcfDbLISetLogonTokenEx. Direct
    /// objects are refused with the unsupported message, and the fault flag is not touched.
    /// </summary>
    static public bool TrySetLogonTokenEx(object objclidef, string strusername, string dbliservername, string dbliserverport, string sid, int version, int length, ref AccessLevel accesslevel, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
        Globals.LogClientDebugMessage("ClientIf.TrySetLogonTokenEx");
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfDbLISetLogonTokenEx(strusername, dbliservername, dbliserverport, sid, version, length, ref accesslevel, ref strerrmsg);
        Globals.LogClientDebugMessage("ClientIf.TrySetLogonTokenEx completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Logs on with a user name and password and returns the session id in sid and the permissions
    /// in perms. It returns true whenever the call completes, whatever sid comes back, so callers
    /// must judge sid themselves.
    /// </summary>
    static public bool TryFileLogon(object objclidef, string username, string password, ref int sid, ref int perms, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      // Zeroed only after the fault test. A refused call leaves the caller's sid alone, while a
      // thrown call leaves it at 0 because the assignment from the callee never runs.
      sid = 0;
     
      try
      {
	if (objclidef is ClientInteractiveDef)
	  sid = ((ClientInteractiveDef)objclidef).fileLogon(username, password, ref perms, ref strerrmsg);
	else
	  sid = ((IWCFClient)objclidef).wcfFileLogon(username, password, ref perms, ref strerrmsg);
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Lists the file-based profiles into the list passed by reference. The bool comes from the
    /// callee.
    /// </summary>
    static public bool TryfileGetProfiles(object objclidef, ref System.Collections.Generic.List<string[]> profiles, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool bRet = false;
     
      try
      {
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).fileGetProfiles(ref profiles, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfFileGetProfiles(ref profiles, ref strerrmsg);
	return bRet;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Database-based counterpart of TryfileGetProfiles, with log entries around the call.
    /// </summary>
    static public bool TryDbLIGetProfiles(object objclidef, ref System.Collections.Generic.List<string[]> profiles, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool bRet = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDbLIGetProfiles");
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).DbLIGetProfiles(ref profiles, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfDbLIGetProfiles(ref profiles, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDbLIGetProfiles completed");
	return bRet;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Selects a file-based profile. name is passed by reference, so the callee may change it, for
    /// example to the name actually selected.
    /// </summary>
    static public bool TryfileSelectProfile(object objclidef, ref string name, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool bRet = false;
     
      try
      {
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).fileSelectProfile(ref name, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfFileSelectProfile(ref name, ref strerrmsg);
	return bRet;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Profile selection that also returns the profile's data as a string array by reference.
    /// </summary>
    static public bool TryfileSelectProfile(object objclidef, ref string name, ref string[] profiledata, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool bRet = false;
     
      try
      {
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).fileSelectProfile(ref name, ref profiledata, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfFileSelectProfile(ref name, ref profiledata, ref strerrmsg);
	return bRet;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Database-based profile selection with name by reference. Log entries bracket the call.
    /// </summary>
    static public bool TryDbLISelectProfile(object objclidef, ref string name, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool bRet = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfile");
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).DbLISelectProfile(ref name, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfDbLISelectProfile(ref name, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfile completed");
	return bRet;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Database-based selection that also returns the profile data array.
    /// </summary>
    static public bool TryDbLISelectProfile(object objclidef, ref string name, ref string[] profiledata, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool bRet = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfile");
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).DbLISelectProfile(ref name, ref profiledata, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfDbLISelectProfile(ref name, ref profiledata, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfile completed");
	return bRet;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Selects a file-based profile by its name. The callee returns an int, and this wrapper
    /// reduces it to a bool.
    /// </summary>
    static public bool TryfileSelectProfileByName(object objclidef, string name,  ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      int bRet = 0;
     
      try
      {
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).fileSelectProfileByName(name, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfFileSelectProfileByName(name,  ref strerrmsg);

	// Only a positive result counts as success: 1 gives true, while 0 or -1 give false, the same
	// as a fault.
	return bRet>0;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
 
    /// <summary>
    /// Select-by-name that also fills profiledata. Success is judged by the same rule, a result
    /// greater than zero.
    /// </summary>
    static public bool TryfileSelectProfileByName(object objclidef, string name,  ref string[] profiledata, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      int bRet = 0;
     
      try
      {
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).fileSelectProfileByName(name, ref profiledata, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfFileSelectProfileByName(name,  ref profiledata, ref strerrmsg);

	return bRet>0;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Database-based select-by-name. The int result is turned into a bool with the same
    /// greater-than-zero test.
    /// </summary>
    static public bool TryDbLISelectProfileByName(object objclidef, string name,  ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      int bRet = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfileByName");
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).DbLISelectProfileByName(name, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfDbLISelectProfileByName(name,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfileByName completed");
	return bRet>0;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
 
    /// <summary>
    /// Database-based select-by-name with profiledata returned. A result of 0 or below reads as
    /// failure.
    /// </summary>
    static public bool TryDbLISelectProfileByName(object objclidef, string name,  ref string[] profiledata, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      int bRet = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfileByName");
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).DbLISelectProfileByName(name, ref profiledata, ref strerrmsg);
	else
	  bRet = ((IWCFClient)objclidef).wcfDbLISelectProfileByName(name,  ref profiledata, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDbLISelectProfileByName completed");
	return bRet>0;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Runs licence validation, filling licensenumber, companyname and linelevelenabled by
    /// reference. The callee's int is returned, and 0 is this wrapper's value for a refused or
    /// faulted call.
    /// </summary>
    static public int TryLicenceValidation(object objclidef, ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return 0;
      }
      ConnectionFaulted = false;
      int ret = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryLicenceValidation");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).LicenceValidation(ref licensenumber, ref companyname, ref linelevelenabled, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfLicenceValidation(ref licensenumber, ref companyname, ref linelevelenabled, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryLicenceValidation completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return 0;
      }
    }

    /// <summary>
    /// Second licence check, which also reports pdfsupport. On failure it returns 0, as the first
    /// version does.
    /// </summary>
    static public int TryLicenceValidation2(object objclidef, ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool pdfsupport, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return 0;
      }
      ConnectionFaulted = false;
      int ret = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryLicenceValidation2");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).LicenceValidation2(ref licensenumber, ref companyname, ref linelevelenabled, ref pdfsupport, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfLicenceValidation2(ref licensenumber, ref companyname, ref linelevelenabled, ref pdfsupport,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryLicenceValidation2 completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return 0;
      }
    }

    /// <summary>
    /// Third licence check, adding ocrenabled. The flags are passed in the order linelevelenabled,
    /// ocrenabled, pdfsupport on both paths.
    /// </summary>
    static public int TryLicenceValidation3(object objclidef, ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool ocrenabled, ref bool pdfsupport, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return 0;
      }
      ConnectionFaulted = false;
      int ret = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryLicenceValidation3");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).LicenceValidation3(ref licensenumber, ref companyname, ref linelevelenabled, ref ocrenabled, ref pdfsupport, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfLicenceValidation3(ref licensenumber, ref companyname, ref linelevelenabled, ref ocrenabled, ref pdfsupport, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryLicenceValidation3 completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return 0;
      }
    }

    /// <summary>
    /// Sets line header properties on the document from a string array. The callee returns nothing,
    /// so success means only that nothing was thrown.
    /// </summary>
    static public bool TrySetLineHeadersProperties(object objdocdef, string[] lineheadersdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
		strerrmsg = commerr;
		return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetLineHeadersProperties");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).SetLineHeadersProperties(lineheadersdata);
	else
	  ((wcfDocumentProxy)objdocdef).SetLineHeadersProperties(lineheadersdata);
       Globals.LogClientDebugMessage("ClientIf.TrySetLineHeadersProperties complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Sets the value of the tag at tagidx. The index is forwarded without a range check, so an
    /// out-of-range index surfaces as whatever the callee throws, which sets the fault flag.
    /// </summary>
    static public bool TrySetTagValue(object objdocdef, int tagidx, string strvalue,   ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetTagValue");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).TagSetValue(tagidx, strvalue);
	else
	  ((wcfDocumentProxy)objdocdef).TagSetValue(tagidx, strvalue);
       Globals.LogClientDebugMessage("ClientIf.TrySetTagValue completed");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Sets several tag values at once from strdata, whose layout is defined by the callee.
    /// </summary>
    static public bool TrySetTagsValues(object objdocdef, string[] strdata, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetTagsValues");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).TagsSetValues(strdata);
	else
	  ((wcfDocumentProxy)objdocdef).TagsSetValues(strdata);
       Globals.LogClientDebugMessage("ClientIf.TrySetTagsValues completed");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }




    /// <summary>
    /// Returns the file dependency description from the callee, or null when the call was refused
    /// or faulted.
    /// </summary>
    static public string TryGetFileDependancies(object objclidef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
		strerrmsg = commerr;
		return null;
      }
      ConnectionFaulted = false;
      string xret = null;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetFileDependancies");
	if (objclidef is ClientInteractiveDef)
	  xret = ((ClientInteractiveDef)objclidef).FileDependances(ref strerrmsg);
	else
	  xret = ((IWCFClient)objclidef).wcfFileDependances( ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryGetFileDependancies complete");
	return xret; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return null;
      }
    }

    /// <summary>
    /// Rolls back the document's template. The callee's bool and its message by reference are
    /// passed through.
    /// </summary>
    static public bool TryRollBackTemplate(object objdocdef,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryRollBackTemplate");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).RollBackTemplate(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).RollBackTemplate(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryRollBackTemplate complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



    // reset the tag extractions
    static public bool TryResetTagExtractions(object objdocdef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryResetTagExtractions");
	// Both back ends report through the same ref strerrmsg. The catch overwrites it only when
	// something is thrown.
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ResetTagExtractions(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ResetTagExtractions( ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryResetTagExtractions complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // reset the extractions
    static public bool TryResetExtractions(object objdocdef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryResetExtractions");
	// Resets all extractions, not just tag extractions. The bool result comes from the callee.
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ResetExtractions(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ResetExtractions( ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryResetExtractions complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // reset the line level extractions
    static public bool TryResetLineLevelExtractions(object objdocdef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryResetLineLevelExtractions");
	// Resets only the line-level extractions. It follows the same dispatch and fault handling as
	// the other reset calls.
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ResetLineLevelExtractions(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ResetLineLevelExtractions(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryResetLineLevelExtractions complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // process ocr data
    static public bool TryProcessOCRData(object objdocdef, ref string strerrmsg)
    {
      // Processes OCR data on the open document using the callee's default behaviour.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryProcessOCRData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ProcessOCRData(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ProcessOCRData(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryProcessOCRData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // process ocr data
    static public bool TryProcessOCRData(object objdocdef, bool bpresavetemplate, ref string strerrmsg)
    {
      // Overload that passes bpresavetemplate through to the callee unchanged.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryProcessOCRData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ProcessOCRData( bpresavetemplate,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ProcessOCRData( bpresavetemplate, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryProcessOCRData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Works on a template object rather than a document. TemplateDef exposes ExtractType as a
    /// property, while wcfTemplateProxy needs a method call. nvalue is set to 0 first so the out
    /// parameter has a value on every path, and 0 is what a caller sees after a refusal or fault.
    /// </summary>
    static public bool TryGetExtractType(object objtemplate,  out int nvalue, ref string strerrmsg)
    {
      nvalue = 0;
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetExtractType");
	if (objtemplate is TemplateDef)
	  nvalue = ((TemplateDef)objtemplate).ExtractType;
	else
	  nvalue = ((wcfTemplateProxy)objtemplate).ExtractType();
       Globals.LogClientDebugMessage("ClientIf.TryGetExtractType complete");
	// On success strerrmsg is cleared, so a message left from an earlier call does not linger.
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        nvalue = 0;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // get the image mode for reprocessing
    static public bool TryGetReprocessImageType(object objdocdef,  out int nvalue, ref string strerrmsg)
    {
      // Zeroed before the fault test because out parameters must be assigned on every path; a
      // refused call therefore reports 0.
      nvalue = 0;
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetReprocessImageType");
	if (objdocdef is DocumentDef)
	  nvalue = ((DocumentDef)objdocdef).GetReprocessImageMode();
	else
	  nvalue = ((wcfDocumentProxy)objdocdef).GetReprocessImageMode();
       Globals.LogClientDebugMessage("ClientIf.TryGetReprocessImageType complete");
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        nvalue = 0;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Returns the anchored table extract data for position npos. Every failure path assigns an
    /// empty array rather than null, so callers can loop over the result without a null check.
    /// </summary>
    static public bool TryGetTableExtractData(object objdocdef, int npos,  out string[] strvalue, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      { 
	if (objdocdef is DocumentDef)
	  strvalue = ((DocumentDef)objdocdef).GetAnchoredTableExtractData(npos);
	else
	  strvalue = ((wcfDocumentProxy)objdocdef).GetAnchoredTableExtractData(npos);
	// Cleared only on success; the failure paths set their own text.
	strerrmsg = ""; 
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // get the extended document data
    static public bool TryGetDocumentDataEx(object objdocdef,  out string[] strvalue, ref string strerrmsg)
    {
      // Empty array and the fault message. The out parameter must be assigned before returning.
      if(ConnectionFaulted)
      {
	strvalue = new string[0];
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetDocumentDataEx");
	// Extended document data comes back as a string array whose layout is set by the callee.
	if (objdocdef is DocumentDef)
	  strvalue = ((DocumentDef)objdocdef).GetDataEx();
	else
	  strvalue = ((wcfDocumentProxy)objdocdef).GetDataEx();
       Globals.LogClientDebugMessage("ClientIf.TryGetDocumentDataEx completed");
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Returns the data of the tag at tagidx, or an empty array on failure.
    /// </summary>
    static public bool TryGetTagData(object objdocdef, int tagidx,  out string[] strvalue, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strvalue = new string[0];
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
        
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).TagGetData(tagidx);
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).TagGetData(tagidx);
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Returns the back end's version number, or -1 for a refused or faulted call.
    /// </summary>
    static public int TryGetVersion(object objclidef, ref string strerrmsg)
    {
      int ret;

      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("TryGetVersion");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).GetVersion();
	else
	  ret = ((IWCFClient)objclidef).wcfGetVersion();
       Globals.LogClientDebugMessage("TryGetVersion completed");
	// Cleared on success so callers can test for an empty message.
	strerrmsg = "";
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	ret = -1;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return ret;
      }
    }

    /// <summary>
    /// Initialises the engine with the login environment, version numbers, local-path choice and
    /// server address. usedbase comes back by reference. The environment string is logged before
    /// the call.
    /// </summary>
    static public bool TryEngineInitEx(object objclidef, string dblienvironment, int dbliversion,  int cliversion, bool uselocalpath, string server, int port, ref bool usedbase, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
        Globals.LogClientDebugMessage("ClientIf.TryEngineInitEx");
        // The environment value is written to the client log in full.
        Globals.LogClientDebugMessage("DbLogin environment:" + dblienvironment);
	if( objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).EngineInitEx(dblienvironment, dbliversion, cliversion,  uselocalpath, server, port, ref usedbase, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfEngineInitEx(dblienvironment, dbliversion, cliversion,  uselocalpath, server, port, ref usedbase, ref strerrmsg);
        Globals.LogClientDebugMessage("ClientIf.TryEngineInitEx completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Engine start without usedbase. Over WCF it calls wcfEngineInit2, the contract method that
    /// takes the environment and version arguments.
    /// </summary>
    static public bool TryEngineInit(object objclidef, string dblienvironment, int dbliversion,  int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
        Globals.LogClientDebugMessage("ClientIf.TryEngineInit");
        Globals.LogClientDebugMessage("DbLogin environment:" + dblienvironment);
	if( objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).EngineInit(dblienvironment, dbliversion, cliversion,  uselocalpath, server, port, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfEngineInit2(dblienvironment, dbliversion, cliversion,  uselocalpath, server, port, ref strerrmsg);
        Globals.LogClientDebugMessage("ClientIf.TryEngineInit completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Shorter engine start with only the client version, path choice and server. Over WCF it uses
    /// wcfEngineInit.
    /// </summary>
    static public bool TryEngineInit(object objclidef, int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
        Globals.LogClientDebugMessage("ClientIf.TryEngineInit");
	bool ret ;
	if( objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).EngineInit(cliversion, uselocalpath, server, port, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfEngineInit(cliversion, uselocalpath, server, port, ref strerrmsg);

        Globals.LogClientDebugMessage("ClientIf.TryEngineInit completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Direct-only engine start typed to ClientInteractiveDef, without a version argument. A null
    /// object throws inside the try and sets the fault flag.
    /// </summary>
    static public bool TryEngineInit(ClientInteractiveDef objclidef, bool uselocalpath, string server, int port, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
        Globals.LogClientDebugMessage("ClientIf.TryEngineInit");
	bool ret = objclidef.EngineInit(uselocalpath, server, port, ref strerrmsg);

        Globals.LogClientDebugMessage("ClientIf.TryEngineInit completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Returns the document filter mark as a string array, or an empty array on failure.
    /// </summary>
    static public bool TryGetDocFilterMark(object objdocdef, out string[] strvalue,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).GetDocumentFilterMark();
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).GetDocumentFilterMark();
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // get the line item data
    static public bool TryGetLineItemData(object objdocdef, int colidx, int rowidx, out string[] strvalue,  ref string strerrmsg)
    {
      // Reads the line item data at column colidx and row rowidx. Both indexes go to the callee
      // unchecked.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	// Note the argument order: column before row on both paths.
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).GetLineItemData(colidx, rowidx);
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).GetLineItemData(colidx, rowidx);
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Returns the anchors available to the tag at tagidx via TagGetAvailableAnchors.
    /// </summary>
    static public  bool TryGetAnchors(object objdocdef, int tagidx, out string[] strvalue,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).TagGetAvailableAnchors(tagidx);
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).TagGetAvailableAnchors(tagidx);
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Returns the table anchors available on page pageidx, with btop choosing which of the two
    /// anchor sets is asked for. The callee receives strerrmsg by reference, and the wrapper then
    /// sets it to empty on success.
    /// </summary>
    static public bool TryGetExtractTableAnchors(object objdocdef, int pageidx, bool btop,  out string[] strvalue,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue = ((DocumentDef)objdocdef).GetExtractTableAvailableAnchors(pageidx, btop, ref strerrmsg);
	else
	  strvalue = ((wcfDocumentProxy)objdocdef).GetExtractTableAvailableAnchors(pageidx, btop, ref strerrmsg);
	strerrmsg = ""; 
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Same query without btop. Log entries bracket the call on this form only.
    /// </summary>
    static public bool TryGetExtractTableAnchors(object objdocdef, int pageidx,  out string[] strvalue,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetExtractTableAnchors");
	if (objdocdef is DocumentDef)
	  strvalue = ((DocumentDef)objdocdef).GetExtractTableAvailableAnchors(pageidx, ref strerrmsg);
	else
	  strvalue = ((wcfDocumentProxy)objdocdef).GetExtractTableAvailableAnchors(pageidx, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryGetExtractTableAnchors complete");
	strerrmsg = ""; 
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Reads the document's main properties as a string array. The failure value is an empty array.
    /// </summary>
    static public bool TryGetMainProperties(object objdocdef,  out string[] strvalue,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strvalue = new string[0];
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetMainProperties");
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).GetMainProperties();
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).GetMainProperties();
       Globals.LogClientDebugMessage("ClientIf.TryGetMainProperties completed");
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Reads the line-level properties. The callee may write strerrmsg, and this wrapper clears it
    /// after a successful call.
    /// </summary>
    static public bool TryGetLineLevelProperties(object objdocdef, out string[] strvalue,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).GetLineLevelProperties(ref strerrmsg);
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).GetLineLevelProperties(ref strerrmsg);
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Reads the table anchor data for page pageidx, with btop selecting which anchor.
    /// </summary>
    static public bool TryGetTableAnchor(object objdocdef, int pageidx, bool btop, out string[] strvalue,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).GetTableAnchorData(pageidx, btop, ref strerrmsg);
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).GetTableAnchorData(pageidx, btop, ref strerrmsg);
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Reads the anchor data of the tag at tagidx through TagGetAnchorData.
    /// </summary>
    static public bool TryGetAnchor(object objdocdef, int tagidx,  out string[] strvalue,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).TagGetAnchorData(tagidx);
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).TagGetAnchorData(tagidx);
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // get the primary data for the document
    static public  bool TryGetPrimaryData(object objdocdef,  out string[] strvalue,   ref string strerrmsg)
    {
      // Empty array and fault text. Nothing is sent.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =  ((DocumentDef)objdocdef).GetPrimaryData();
	else
	  strvalue =  ((wcfDocumentProxy)objdocdef).GetPrimaryData();
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Lists the date formats the client back end offers. It works on the client object rather than
    /// a document.
    /// </summary>
    static public bool TryGetDateFormats(object objclidef, out string[] strvalue,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  strvalue = ((ClientInteractiveDef)objclidef).GetDateFormats();
	else
	  strvalue = ((IWCFClient)objclidef).wcfGetDateFormats();
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // get the numeric formats available
    static public bool TryGetNumericFormats(object objclidef, out string[] strvalue,  ref string strerrmsg)
    {
      // Like TryGetDateFormats; an empty array on failure.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  strvalue = ((ClientInteractiveDef)objclidef).GetNumericFormats();
	else
	  strvalue = ((IWCFClient)objclidef).wcfGetNumericFormats();
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    // get the secondary data for the document
    static public bool TryGetSecondaryData(object objdocdef,   out string[] strvalue,  ref string strerrmsg)
    {
      // Refused calls return an empty secondary-data array.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	strvalue = new string[0];
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  strvalue =   ((DocumentDef)objdocdef).GetSecondaryData();
	else
	  strvalue =   ((wcfDocumentProxy)objdocdef).GetSecondaryData();
	strerrmsg = "";
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
        strvalue = new string[0];
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // apply a auto template
    static public bool TryApplyAutoTemplate(object objdocdef, int tagidx, int value, ref string strerrmsg)
    {
      // Applies an automatic template to the tag at tagidx, with value passed through as an int.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryApplyAutoTemplate");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).TagApplyAutoTemplate(tagidx, value, ref strerrmsg);
	else
	  ret =  ((wcfDocumentProxy)objdocdef).TagApplyAutoTemplate(tagidx, value, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryApplyAutoTemplate complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

      // delete a tag extraction
    static public bool TryDeleteExtraction(object objdocdef, int tagidx, ref string strerrmsg)
    {
      // Removes the extraction of the tag at tagidx. The bool comes from the callee.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteExtraction");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).TagDeleteExtraction(tagidx, ref strerrmsg);
	else
	  ret =  ((wcfDocumentProxy)objdocdef).TagDeleteExtraction(tagidx, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteExtraction complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    // apply a named anchor to the tag
    static public bool TrySetAnchor(object objdocdef, int tagidx, string name, ref string strerrmsg)
    {
      // Attaches the named anchor to the tag. The name is passed through without validation.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).TagSetAnchor(tagidx, name, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).TagSetAnchor(tagidx, name, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // update the document filter mark
    static public bool TryUpdateDocumentFilterMark(object objdocdef, int pageidx, string caption,  int left, int top, int width, int height, int iceptleft, int icepttop, int iceptwidth, int iceptheight, int docinclusive, int pageextract, ref int lastsheetidx, ref string strerrmsg)
    {
      // Updates the document filter mark on page pageidx. left, top, width and height give one
      // rectangle, and the icept fields give a second one. docinclusive and pageextract are passed
      // as ints, and lastsheetidx comes back by reference.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryUpdateDocumentFilterMark");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).UpdateDocumentFilterMark( pageidx, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, docinclusive, pageextract, ref lastsheetidx, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).UpdateDocumentFilterMark( pageidx, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, docinclusive, pageextract, ref lastsheetidx, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryUpdateDocumentFilterMark complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // delete the document filter mark
    static public bool TryDeleteDocumentFilterMark(object objdocdef,  ref int lastsheetidx, ref string strerrmsg)
    {
      // Deletes the filter mark. lastsheetidx is updated by reference by the callee.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteDocumentFilterMark");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).DeleteDocumentFilterMark(ref lastsheetidx, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).DeleteDocumentFilterMark( ref lastsheetidx, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteDocumentFilterMark complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Creates a table anchor on page pageidx at the given rectangle, with btop selecting which
    /// anchor and the icept fields giving a second rectangle. The bool comes from the callee.
    /// </summary>
    static public bool TryCreateTableAnchor(
	object objdocdef, 
	int pageidx, 
	bool btop, 
	string caption,
	int left, 
	int top, 
	int width, 
	int height, 
	int iceptleft, 
	int icepttop, 
	int iceptwidth, 
	int iceptheight, 

	ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryCreateTableAnchor");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).CreateTableAnchor(pageidx, btop, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).CreateTableAnchor( pageidx, btop, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryCreateTableAnchor complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }




    /// <summary>
    /// Updates an existing table anchor. The argument list matches TryCreateTableAnchor, and both
    /// back ends are called with the same values in the same order.
    /// </summary>
    static public bool TryUpdateTableAnchor(
	object objdocdef, 
	int pageidx, 
	bool btop, 
	string caption,
	int left, 
	int top, 
	int width, 
	int height, 
	int iceptleft, 
	int icepttop, 
	int iceptwidth, 
	int iceptheight, 
	ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryUpdateTableAnchor");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).UpdateTableAnchor(pageidx, btop, caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).UpdateTableAnchor( pageidx, btop,  caption, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryUpdateTableAnchor complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



     // apply a named table anchor to the page
    static public bool TrySetTableAnchor(object objdocdef, int pageidx, bool btop, string name, ref string strerrmsg)
    {
      // Applies the named table anchor to page pageidx at the position chosen by btop.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetTableAnchor");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).SetTableAnchor(pageidx, btop, name, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).SetTableAnchor(pageidx, btop, name, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetTableAnchor complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



    /// <summary>
    /// Creates an anchor for the tag at tagidx. datalocation and the two rectangles are forwarded
    /// unchanged.
    /// </summary>
    static public bool TryCreateAnchor(
	object objdocdef, 
	int tagidx, 
	string caption,
	int datalocation,
	int left, 
	int top, 
	int width, 
	int height, 
	int iceptleft, 
	int icepttop, 
	int iceptwidth, 
	int iceptheight, 

	ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryCreateAnchor");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).TagCreateAnchor(tagidx, caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).TagCreateAnchor( tagidx,  caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryCreateAnchor complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Updates the tag's anchor with the same argument list as TryCreateAnchor.
    /// </summary>
    static public bool TryUpdateAnchor(
	object objdocdef, 
	int tagidx, 
	string caption,
	int datalocation,
	int left, 
	int top, 
	int width, 
	int height, 
	int iceptleft, 
	int icepttop, 
	int iceptwidth, 
	int iceptheight, 
	ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryUpdateAnchor");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).TagUpdateAnchor(tagidx, caption,datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).TagUpdateAnchor( tagidx, caption, datalocation, left, top, width, height, iceptleft, icepttop, iceptwidth, iceptheight, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryUpdateAnchor complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // delete the anchor from the tag
    static public bool TryDeleteAnchor(object objdocdef, int tagidx,  ref string strerrmsg)
    {
      // Removes the tag's anchor. The callee's bool result is returned.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteAnchor");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).TagDeleteAnchor(tagidx, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).TagDeleteAnchor( tagidx,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteAnchor complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // apply a specified pattern to the tag
    static public  int TrySetPattern(object objdocdef, int tagidx, string pattern, int patternmode, ref string strerrmsg)
    {
      // Applies a pattern to the tag and returns the callee's int. -1 stands for a refused or
      // faulted call, and patternmode is forwarded as a raw int.
      int nret = 0;
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetPattern");
	if (objdocdef is DocumentDef)
	  nret = ((DocumentDef)objdocdef).TagSetPattern(tagidx, pattern, patternmode, ref strerrmsg);
	else
	  nret =  ((wcfDocumentProxy)objdocdef).TagSetPattern(tagidx, pattern, patternmode, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetPattern complete");
	return nret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    // set the tag datatype
    static public bool TrySetDataType(object objdocdef, int tagidx, int ntype, ref string strerrmsg)
    {
      // Sets the data type of the tag. The callee returns nothing, so true only means that it did
      // not throw.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetDataType");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).TagSetDataType(tagidx, ntype);
	else
	  ((wcfDocumentProxy)objdocdef).TagSetDataType( tagidx, ntype);
       Globals.LogClientDebugMessage("ClientIf.TrySetDataType complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // delete a table anchor
    static public bool TryDeleteTableAnchor(object objdocdef, int pageidx, bool btop,   ref string strerrmsg)
    {
      // Deletes a table anchor. True means the call completed without an exception, and any text
      // the callee put in strerrmsg stays there.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteTableAnchor");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).DeleteTableAnchor(pageidx, btop, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).DeleteTableAnchor( pageidx, btop,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteTableAnchor complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Removes the table extraction boundary on page pageidx. Success is reported the same way:
    /// true once nothing was thrown.
    /// </summary>
    static public bool TryDeleteTableExtractionBoundary(object objdocdef, int pageidx,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteTableExtractionBoundary");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).DeleteTableExtractionBoundary(pageidx, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).DeleteTableExtractionBoundary( pageidx, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteTableExtractionBoundary complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Removes one named column from the page's extraction boundary. The log entries use the
    /// boundary-level wording.
    /// </summary>
    static public bool TryDeleteTableExtractionBoundaryColumn(object objdocdef, int pageidx, string name,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteTableExtractionBoundary");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).DeleteTableExtractionBoundaryColumn(pageidx, name, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).DeleteTableExtractionBoundaryColumn( pageidx, name, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteTableExtractionBoundary complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

   /// <summary>
   /// Sets where a page's table extraction reads from and returns an int: 1 when the callee reports
   /// true, 0 when it reports false, and -1 for a refused or faulted call.
   /// </summary>
   static public int TrySetTableExtractLocation(object objdocdef, int pageidx, int newdatalocation, int newsheetidx, int newdataextract, ref string strerrmsg)
   {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      bool retbool = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetTableExtractLocation");
	if (objdocdef is DocumentDef)
    {
     // Each branch logs which back end it took, which helps when reading a client log.
     Globals.LogClientDebugMessage("ClientIf.TrySetTableExtractLocation: Using DbCapRemote");
	  retbool = ((DocumentDef)objdocdef).SetTableExtractLocation(pageidx, newdatalocation, newsheetidx, newdataextract, ref strerrmsg);
    }
	else
    {
     Globals.LogClientDebugMessage("ClientIf.TrySetTableExtractLocation: Using WCF");
	  retbool = ((wcfDocumentProxy)objdocdef).SetTableExtractLocation( pageidx, newdatalocation, newsheetidx, newdataextract, ref strerrmsg);
    }
       Globals.LogClientDebugMessage("ClientIf.TrySetTableExtractLocation complete");
      // Maps the callee's bool to 1 or 0, keeping -1 for failures this wrapper detects itself.
      if(!retbool)
	return 0;
      else
	return 1;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg = Globals.FormattedErrorMessage(e);
	return -1;
      }
  }

    /// <summary>
    /// Saves the page's extraction rectangle. True means the call completed without an exception.
    /// </summary>
    static public bool TrySaveTableExtractionBoundary(object objdocdef, int pageidx, int left, int top, int width, int height,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySaveTableExtractionBoundary");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).SaveTableExtractionBoundary(pageidx, left, top, width, height, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).SaveTableExtractionBoundary( pageidx, left, top, width, height, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySaveTableExtractionBoundary complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Saves the rectangle of the named column at position npos.
    /// </summary>
    static public bool TrySaveTableExtractionColumnBoundary(object objdocdef, int npos, string name, int left, int top, int width, int height, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySaveTableExtractionColumnBoundary");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).SaveTableExtractionColumnBoundary(npos, name, left, top, width, height, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).SaveTableExtractionColumnBoundary( npos, name, left, top, width, height, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySaveTableExtractionColumnBoundary complete");
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // set the main properties
    static public bool TrySaveMainProperties(object objdocdef, int ocrallpages, int flattenduplex, int linelevel, ref string strerrmsg)
    {
      // Saves the main properties. The OCR-all-pages, flatten-duplex and line-level values go in
      // as ints.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).SaveMainProperties(ocrallpages, flattenduplex, linelevel, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).SaveMainProperties( ocrallpages, flattenduplex, linelevel, ref strerrmsg);
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Saves the line-level settings: the partition mode, the header and footer discard flags, the
    /// two spacing limits as strings, and three condition lists.
    /// </summary>
    static public  bool TrySaveLineLevelProperties(object objdocdef, int rowpartitionmode, int discardheader, int discardfooter, string entityspacemax, string subrowspacemax, System.Collections.Generic.List<string[]> headerconditions, System.Collections.Generic.List<string[]> footerconditions, System.Collections.Generic.List<string[]> rules, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).SaveLineLevelProperties(	rowpartitionmode,  discardheader, discardfooter, entityspacemax, subrowspacemax, headerconditions, footerconditions, rules, ref strerrmsg);
	else
	  ((wcfDocumentProxy)objdocdef).SaveLineLevelProperties( rowpartitionmode,  discardheader, discardfooter, entityspacemax, subrowspacemax, headerconditions, footerconditions, rules, ref strerrmsg);
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Accepts the open document and returns the callee's int, or 0 when refused or faulted. The
    /// callees take strrejectmsg before nstatein, the reverse of this wrapper's parameter order.
    /// </summary>
    static public int TryAccept(object objdocdef, int nstatein,  ref string strrejectmsg, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return 0;
      }
      ConnectionFaulted = false;
      int ret = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryAccept");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).Accept(ref strrejectmsg, nstatein,   ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).Accept( ref strrejectmsg, nstatein,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryAccept completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return 0;
      }
    }

    // add a tag extraction to the page
    static public bool TryAddTagExtraction(object objdocdef, string fieldname, int datalocation, int left, int top, int width, int height, ref string strerrmsg)
    {
      // Adds a tag extraction for fieldname at the given location and rectangle.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryAddTagExtraction");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).AddTagExtraction(fieldname, datalocation, left, top, width, height, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).AddTagExtraction( fieldname, datalocation, left, top, width, height, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryAddTagExtraction complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Checks the document by calling Validate on either back end and returns its bool.
    /// </summary>
    static public bool TryCheck(object objdocdef,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryCheck");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).Validate( ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).Validate( ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryCheck completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Closes the open document through the client object rather than the document object.
    /// </summary>
    static public bool TryCloseDocument(object objclidef, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryCloseDocument");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).CloseDocument(ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfCloseDocument(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryCloseDocument completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Deletes the open document through the document object, reporting a delete status and message
    /// by reference.
    /// </summary>
    static public bool TryDeleteDocument (object objdocdef, string strvalue,  ref int ndeletestatus,  ref string strdeletemsg, ref string strerrmsg)
    {
      // Assigned without the usual fault test, so this call runs even after a fault. If it
      // succeeds, every other wrapper can reach the back end again; if it throws, the catch sets
      // the flag once more.
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryDeleteDocument");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).Delete(strvalue, ref ndeletestatus,  ref strdeletemsg, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).Delete( strvalue,  ref ndeletestatus,  ref strdeletemsg, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryDeleteDocument successfully completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



    /// <summary>
    /// Extracts data from the rectangle given by left, top, width and height at datalocation. The
    /// adjusted icept rectangle and the extracted value come back by reference.
    /// </summary>
    static public bool TryExtractGenericData(object objdocdef, int datalocation, int left, int top, int width, int height, ref int iceptleft,  ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryExtractGenericData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ExtractGenericData(datalocation, left, top, width, height, ref iceptleft, ref icepttop, ref iceptwidth, ref iceptheight, ref value, ref strerrmsg);
	else
	{
	  ret = ((wcfDocumentProxy)objdocdef).ExtractGenericData(datalocation, left, top, width, height, ref iceptleft, ref icepttop, ref iceptwidth, ref iceptheight, ref value, ref strerrmsg);
	}
       Globals.LogClientDebugMessage("ClientIf.TryExtractGenericData complate");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Runs line-level extraction on the open document and returns the callee's bool.
    /// </summary>
    static public bool TryExtractLineLevelData(object objdocdef,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryExtractLineLevelData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ExtractLineLevelData( ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ExtractLineLevelData(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryExtractLineLevelData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



    /// <summary>
    /// Extracts the primary data from the given rectangle into value.
    /// </summary>
    static public bool TryExtractPrimaryData(object objdocdef,  int dataloction,  int left, int top, int width, int height, ref string value,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryExtractPrimaryData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ExtractPrimaryData(dataloction, left, top, width, height, ref value, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ExtractPrimaryData(dataloction, left, top, width, height, ref value, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryExtractPrimaryData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }




    /// <summary>
    /// Extracts the secondary data from the given rectangle into value.
    /// </summary>
    static public bool TryExtractSecondaryData(object objdocdef, int dataloction, int left, int top, int width, int height, ref string value,   ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryExtractSecondaryData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ExtractSecondaryData(dataloction, left, top, width, height, ref value, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ExtractSecondaryData(dataloction, left, top, width, height, ref value, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryExtractSecondaryData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Extracts the data for fieldname. validate and reset are forwarded as flags.
    /// </summary>
    static public bool TryExtractTagData(object objdocdef, string fieldname, bool validate, bool reset,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryExtractTagData");
	if (objdocdef is DocumentDef)
	  {
	    ret = ((DocumentDef)objdocdef).ExtractTagData(fieldname, validate, reset, ref strerrmsg);
	  }
	else
	  {
	    ret = ((wcfDocumentProxy)objdocdef).ExtractTagData(fieldname, validate, reset,  ref strerrmsg);
	  }
       Globals.LogClientDebugMessage("ClientIf.TryExtractTagData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Extracts the rectangle's data into the tag called name, returning the icept rectangle and
    /// the value by reference.
    /// </summary>
    static public bool TryExtractToNonZonalTag(object objdocdef, string name, int datalocation, int left, int top, int width, int height,
	ref int iceptleft,  ref int icepttop, ref int iceptwidth, ref int iceptheight, ref string value, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryExtractToNonZonalTag");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).ExtractToNonZonalTag(name, datalocation, left, top, width, height,
	    ref iceptleft, ref icepttop, ref iceptwidth, ref iceptheight,  ref value,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).ExtractToNonZonalTag(name, datalocation, left, top, width, height,
	    ref iceptleft, ref icepttop, ref iceptwidth, ref iceptheight,  ref value, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryExtractToNonZonalTag complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Fills seventeen lists by reference: row names, values, cell states and messages, entry
    /// types, row states, positions, indexes, cell option ranges, and the option names and values.
    /// </summary>
    static public bool TryGetLineData(object objdocdef, ref System.Collections.Generic.List<string[]> rownames, 
      ref System.Collections.Generic.List<string[]> rowvalues, 
      ref System.Collections.Generic.List<int[]> rowcellstatus, 
      ref System.Collections.Generic.List<string[]> rowcellstatusmessage, 
      ref  System.Collections.Generic.List<int[]> rowcelldataentrytype, 
      ref System.Collections.Generic.List<int> rowstatus, 
      ref System.Collections.Generic.List<string> rowstatusmessage, 
      ref System.Collections.Generic.List<int> rowlocation, 
      ref System.Collections.Generic.List<int> rowleft, 
      ref System.Collections.Generic.List<int> rowtop, 
      ref System.Collections.Generic.List<int> rowwidth, 
      ref System.Collections.Generic.List<int> rowheight, 
      ref System.Collections.Generic.List<int> rowindex, 
      ref System.Collections.Generic.List<int[]> rowcelloptionsfrom, 
      ref System.Collections.Generic.List<int[]> rowcelloptionsto, 
      ref System.Collections.Generic.List<string> optionnames, 
      ref System.Collections.Generic.List<string> optionvalues, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetLineData");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).GetLineData(ref rownames, ref rowvalues, ref rowcellstatus, ref rowcellstatusmessage, ref rowcelldataentrytype, ref rowstatus, ref rowstatusmessage, ref rowlocation, ref rowleft, ref rowtop, ref rowwidth, ref rowheight, ref rowindex, ref rowcelloptionsfrom, ref rowcelloptionsto, ref optionnames, ref optionvalues);
	else
	  ((wcfDocumentProxy)objdocdef).GetLineData(ref rownames, ref rowvalues, ref rowcellstatus, ref rowcellstatusmessage, ref rowcelldataentrytype, ref rowstatus, ref rowstatusmessage, ref rowlocation, ref rowleft, ref rowtop, ref rowwidth, ref rowheight, ref rowindex, ref rowcelloptionsfrom, ref rowcelloptionsto, ref optionnames, ref optionvalues);
       Globals.LogClientDebugMessage("ClientIf.TryGetLineData completed");
      }

      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
      // Reached only when the try completes. Every exception returns false from the catch instead.
      return true;
    }


    /// <summary>
    /// Short form that fills only the names, values, cell states and row states.
    /// </summary>
    static public bool TryGetLineData(object objdocdef, ref System.Collections.Generic.List<string[]> rownames, 
      ref System.Collections.Generic.List<string[]> rowvalues, 
      ref System.Collections.Generic.List<int[]> rowcellstatus, 
      ref System.Collections.Generic.List<int> rowstatus, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetLineData");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).GetLineData(ref rownames, ref rowvalues, ref rowcellstatus, ref rowstatus);
	else
	  ((wcfDocumentProxy)objdocdef).GetLineData(ref rownames, ref rowvalues, ref rowcellstatus, ref rowstatus);
       Globals.LogClientDebugMessage("ClientIf.TryGetLineData completed");
      }

      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
      return true;
    }

    /// <summary>
    /// Finds the next line-data cell in the worst error state, starting the search at rowidxin and
    /// colidxin, and returns its row, column, name and state.
    /// </summary>
    static public  bool TryGetNextMostLineDataError(object objdocdef, int rowidxin, int colidxin, ref int rowidx, ref int colidx, ref string name, ref int state, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetNextMostLineDataError");
	// The callees take state, row, column and name in that order. The wrapper's own order is row,
	// column, name, state, so each argument is matched by name here. The proxy uses out
	// parameters, so incoming values are ignored on that path.
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).LineDataCellInMostError(rowidxin, colidxin, ref state, ref rowidx, ref colidx, ref name);
	else
	  ((wcfDocumentProxy)objdocdef).LineDataCellInMostError( rowidxin, colidxin, out state, out rowidx, out colidx,  out name);
       Globals.LogClientDebugMessage("ClientIf.TryGetNextMostLineDataError completed");
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Same search with no starting cell. Arguments are again matched by name, since the callee
    /// order differs.
    /// </summary>
    static public  bool TryGetNextMostLineDataError(object objdocdef,  ref int rowidx, ref int colidx, ref string name, ref int state, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetNextMostLineDataError");
	if (objdocdef is DocumentDef)
	  ((DocumentDef)objdocdef).LineDataCellInMostError(ref state, ref rowidx, ref colidx, ref name);
	else
	  ((wcfDocumentProxy)objdocdef).LineDataCellInMostError(out state, out rowidx, out colidx,  out name);
       Globals.LogClientDebugMessage("ClientIf.TryGetNextMostLineDataError complete");
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Finds the tag in the worst error state. The index comes back as the callee's return value,
    /// and false is always passed as the first argument.
    /// </summary>
    static public bool TryGetNextMostTagError(object objdocdef,  ref int tagidx, ref string name, ref int state, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;

      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryGetNextMostTagError");
	if (objdocdef is DocumentDef)
	  tagidx = ((DocumentDef)objdocdef).TagInMostError(false, ref state,  ref name);
	else
	  tagidx = ((wcfDocumentProxy)objdocdef).TagInMostError(false, out state, out name);
       Globals.LogClientDebugMessage("ClientIf.TryGetNextMostTagError completed");
	return true;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }







    /// <summary>
    /// Reinstates the open document through its document object.
    /// </summary>
    static public bool TryReinstate(object objdocdef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryReinstate");
	if (objdocdef is DocumentDef)
	  ret =  ((DocumentDef)objdocdef).Reinstate(ref strerrmsg);
	else
	  ret =  ((wcfDocumentProxy)objdocdef).Reinstate(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryReinstate completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Puts the open document on hold, with strvalue as the hold message.
    /// </summary>
    static public bool TryOnHold(object objdocdef, string strvalue, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryOnHold");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).OnHold(strvalue,  ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).OnHold( strvalue,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryOnHold completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
  
    // open a document in the dbcapture queue and get the results
    static public bool TryOpenDocumentEx(object objclidef, int ndocid, ref string profilename,  ref System.Collections.Generic.List<string[]> arrpages, ref string[] profile, string dbcstatesallowed, ref System.Array lockedoutdata, ref string strrejectmsg, ref string strerrmsg)
    {

      // Opens the queue document ndocid only if its state is among dbcstatesallowed. The profile
      // name, pages, profile data, lockout data and reject message come back by reference. The log
      // entries use the TryOpenDocument wording.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryOpenDocument");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OpenDocumentEx(ndocid, ref profilename, ref arrpages, ref profile, dbcstatesallowed, ref lockedoutdata, ref strrejectmsg, ref strerrmsg);
	else
	{

	  // Starts from null rather than from the caller's array, so over WCF no lockout data goes in.
	  // Only the returned array is written back.
	  string[] tempdata = null;
	  ret = ((IWCFClient)objclidef).wcfOpenDocumentEx(ndocid, ref profilename, ref arrpages, ref profile, dbcstatesallowed, ref tempdata, ref strrejectmsg, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
       Globals.LogClientDebugMessage("ClientIf.TryOpenDocument completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    // open a document in the dbcapture queue and get the results
    static public bool TryOpenDocument(object objclidef, int ndocid, ref string profilename, ref System.Collections.Generic.List<string[]> arrpages, ref string[] profile, string dbcstatesallowed, ref string strrejectmsg, ref string strerrmsg)
    {

      // Opens document ndocid without the lockout data. The ref outputs and the bool come from the
      // callee.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryOpenDocument");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OpenDocument(ndocid, ref profilename, ref arrpages, ref profile, dbcstatesallowed, ref strrejectmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfOpenDocument(ndocid, ref profilename, ref arrpages, ref profile, dbcstatesallowed, ref strrejectmsg, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryOpenDocument completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    // open the first available document in the dbcapture queue and get the results
    static public int TryOpenFirstAvailableDocument(object objclidef, ref int ndocid, ref System.Collections.Generic.List<string[]> arrpages,  int nfilter, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg)
    {

      // Opens the first document the back end finds, applying filter nfilter and the allowed
      // states. The chosen id goes to ndocid. The callee's int is returned, with -1 for a refused
      // or faulted call.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryOpenFirstAvailableDocument");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OpenFirstAvailableDocument(ref ndocid, ref arrpages, nfilter, ref profile, dbcstatesallowed, ref specifieddbcstate, bresetcache, ref strrejectmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfOpenFirstAvailableDocument(ref ndocid, ref arrpages, nfilter, ref profile, dbcstatesallowed, ref specifieddbcstate, bresetcache,  ref strrejectmsg, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryOpenFirstAvailableDocument completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    // open the first available document in the dbcapture queue and get the results
    static public  int TryOpenFirstAvailableDocument(object objclidef, ref int ndocid, ref System.Collections.Generic.List<string[]> arrpages, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg)
    {
      // The same without a filter argument. It returns -1 on failure, like the filtered form.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret = 0;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryOpenFirstAvailableDocument");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).OpenFirstAvailableDocument(ref ndocid, ref arrpages, ref profile, dbcstatesallowed, ref specifieddbcstate, bresetcache, ref strrejectmsg, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfOpenFirstAvailableDocument(ref ndocid, ref arrpages, ref profile, dbcstatesallowed, ref specifieddbcstate, bresetcache,  ref strrejectmsg, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryOpenFirstAvailableDocument completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }


    // reprocess the OCR data
    static public bool TryReprocess(object objdocdef, ref string strerrmsg)
    {
      // Reprocesses the document's OCR by calling RefreshOCR on either back end.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryReprocess");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).RefreshOCR(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).RefreshOCR( ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryReprocess completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    static public bool TrySetDotMatrix(object objdocdef, bool benabled, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetDotMatrix");
	// The benabled flag goes to both back ends unchanged, and their bool is returned.
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).SetDotMatrix(benabled, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).SetDotMatrix( benabled, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetDotMatrix completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Turns image mode on or off for the document.
    /// </summary>
    static public bool TrySetImageMode(object objdocdef, bool benabled, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetImageMode");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).SetImageMode(benabled, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).SetImageMode( benabled, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetImageMode completed");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Sets the disambiguation flag through SetDisambiguateFlag.
    /// </summary>
    static public bool TrySetDisambiguation(object objdocdef, bool benabled,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetDisambiguation");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).SetDisambiguateFlag(benabled, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).SetDisambiguateFlag( benabled,  ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetDisambiguation complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Pushes line data to the document through SetLineDataCOMSupport. All the lists are inputs and
    /// are not changed here, and bsyncdotnet is forwarded unchanged.
    /// </summary>
    static public bool TrySetRemoteLineData(object objdocdef, bool bsyncdotnet, System.Collections.Generic.List<string[]> rownames, System.Collections.Generic.List<string[]> rowvalues, System.Collections.Generic.List<int[]> rowcellstatus, System.Collections.Generic.List<string[]> rowcellstatusmessage, System.Collections.Generic.List<int> rowstatus, System.Collections.Generic.List<string> rowstatusmessage, System.Collections.Generic.List<int> rowlocations, System.Collections.Generic.List<int> rowlefts, System.Collections.Generic.List<int> rowtops, System.Collections.Generic.List<int> rowwidths, System.Collections.Generic.List<int> rowheights,  ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetRemoteLineData");
	  if (objdocdef is DocumentDef)
	    ((DocumentDef)objdocdef).SetLineDataCOMSupport(bsyncdotnet, rownames, rowvalues, rowcellstatus, rowcellstatusmessage, rowstatus, rowstatusmessage, rowlocations, rowlefts, rowtops, rowwidths, rowheights);
	  else
	    ((wcfDocumentProxy)objdocdef).SetLineDataCOMSupport(bsyncdotnet, rownames, rowvalues, rowcellstatus, rowcellstatusmessage, rowstatus, rowstatusmessage, rowlocations, rowlefts, rowtops, rowwidths, rowheights);
       Globals.LogClientDebugMessage("ClientIf.TrySetRemoteLineData completed");
	  return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Short form that sends only row names and values.
    /// </summary>
    static public bool TrySetRemoteLineData(object objdocdef, System.Collections.Generic.List<string[]> rownames, System.Collections.Generic.List<string[]> rowvalues, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetRemoteLineData");
	  if (objdocdef is DocumentDef)
	    ((DocumentDef)objdocdef).SetLineDataCOMSupport(rownames, rowvalues);
	  else
	    ((wcfDocumentProxy)objdocdef).SetLineDataCOMSupport(rownames, rowvalues);
       Globals.LogClientDebugMessage("ClientIf.TrySetRemoteLineData completed");
	  return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    /// <summary>
    /// Sets the rotation value for the item at posidx. Both ints are forwarded unchanged.
    /// </summary>
    static public bool TrySetRotation(object objdocdef, int posidx, int value,  ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetRotation");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).SetRotation(posidx, value, ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).SetRotation(posidx, value, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetRotation complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // set the user data
    static public bool TrySetUserData(object objdocdef,   ref string strerrmsg)
    {
      // Asks the document to set its user data. The callee's bool is passed through.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
     
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TrySetUserData");
	if (objdocdef is DocumentDef)
	  ret = ((DocumentDef)objdocdef).SetUserData(ref strerrmsg);
	else
	  ret = ((wcfDocumentProxy)objdocdef).SetUserData(ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TrySetUserData complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



    // reset the failed queue entries
    static public bool TryResetQueueFailedEntries(object objclidef, ref System.Array queue, ref System.Array documents, ref System.Array profiles, ref string strerrmsg)
    {
      // Resets the failed queue entries and returns the resulting queue, documents and profiles.
      // Over WCF the arrays are replaced only when the result is true.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ResetQueueFailedEntries(ref queue, ref documents, ref profiles, ref strerrmsg);
	else
	{
	  string[] tempqueue = null;
	  string[] tempdocuments = null;
	  string[] tempprofiles = null;

	  ret = ((IWCFClient)objclidef).wcfResetQueueFailedEntries( ref tempqueue,  ref tempdocuments,  ref tempprofiles, ref strerrmsg);
	  // On false the caller's arrays are left as they were.
	  if(ret)
	  {
	    queue = tempqueue;
	    documents = tempdocuments;
	    profiles = tempprofiles;
	  }
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }




    /// <summary>
    /// Resets failed entries in the database-backed queue. No arrays come back, only the bool and
    /// the message.
    /// </summary>
    static public bool TrySQLResetFailedEntries(object objclidef, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).SQLResetFailedEntries(ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfSQLResetFailedEntries(ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    // reset all queue entries
    static public bool TryResetQueueAllEntries(object objclidef, ref System.Array queue, ref System.Array documents, ref System.Array profiles, ref string strerrmsg)
    {
      // Resets every queue entry. The array handling is the same as in TryResetQueueFailedEntries.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ResetQueueAllEntries(ref queue, ref documents, ref profiles, ref strerrmsg);
	else
	{
	  string[] tempqueue = null ;
	  string[] tempdocuments = null ;
	  string[] tempprofiles = null ;

	  ret = ((IWCFClient)objclidef).wcfResetQueueAllEntries( ref tempqueue,  ref tempdocuments,  ref tempprofiles, ref strerrmsg);
	  // The caller's arrays change only on a true result.
	  if(ret)
	  {
	    queue = tempqueue;
	    documents = tempdocuments;
	    profiles = tempprofiles;
	  }
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }



    // set up the database
    static public int TrySetupDatabase(object objclidef, bool queueupdate, bool createdatabase, ref string strerrmsg)
    {
      // Sets up the database and returns the service's int, or -1 when refused or faulted.
      int nret = 0;
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      try
      {
	// No ClientInteractiveDef branch: the object is cast straight to IWCFClient. The callee takes
	// no message parameter, so strerrmsg changes only on a refusal or an exception.
	nret = ((IWCFClient)objclidef).wcfSetupDatabase(queueupdate, createdatabase);
	return nret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    // check whether a pattern is valid
    static public int TryPatternSpecificationValid(object objclidef, string pattern, ref string strerrmsg)
    {
      // Checks a pattern and returns 1 if it is valid, 0 if it is not, and -1 if the call was
      // refused or faulted.
      int nret = 0;
      bool bret = false;
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryPatternSpecificationValid");
	if (objclidef is ClientInteractiveDef)
	  bret = ((ClientInteractiveDef)objclidef).PatternSpecificationValid(pattern);
	else
	  bret = ((IWCFClient)objclidef).wcfPatternSpecificationValid(pattern);
       Globals.LogClientDebugMessage("ClientIf.TryPatternSpecificationValid complete");
	// nret stays 0 unless the callee reports true, so an invalid pattern and a valid one are told
	// apart only by this test.
	if (bret)
	  nret = 1;
	return nret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }




    static public int TryTMDelete(object objclidef, string strusername, string strprofile, string strtemplatetype, string strprimaryid, string strsecondaryid, ref string strerrmsg)
    {
      // Deletes the template record matching user, profile, template type and ids. The bool
      // becomes 1 or 0, and -1 means the call was refused or faulted.
      bool bRet = false;
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  bRet = ((ClientInteractiveDef)objclidef).TMDelete(strusername, strprofile, strtemplatetype, strprimaryid, strsecondaryid, ref strerrmsg);
	else
	  bRet =((IWCFClient)objclidef).wcfTMDelete(strusername, strprofile, strtemplatetype, strprimaryid, strsecondaryid, ref strerrmsg);
        if(!bRet)
          return 0;
        else
          return 1;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }


    /// <summary>
    /// Re-identifies and extracts docid, exchanging lockout data through the usual string[] cast
    /// and write-back on the WCF path.
    /// </summary>
    static public bool TryReidentifyAndExtractDocument(object objclidef, int docid, ref System.Array lockedoutdata, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).ReidentifyAndExtractDocument(docid, ref lockedoutdata, ref strerrmsg);
	else
	{

	  string[] tempdata = (string[])lockedoutdata;
	  ret = ((IWCFClient)objclidef).wcfReidentifyAndExtractDocument(docid, ref tempdata, ref strerrmsg);
	  lockedoutdata = tempdata;
	}
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


    // Get the defined template detection types for a profile
    static public bool TryGetDetectionTypes(object objclidef, string strprofile,  ref System.Collections.Generic.List<string[]> results,  ref string strerrmsg)
    {
      // Gets the detection types defined for strprofile into results by reference.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	  ret =  ((ClientInteractiveDef)objclidef).GetTemplateDetectionTypes(strprofile, ref results, ref strerrmsg);
	else
	  ret =  ((IWCFClient)objclidef).wcfGetTemplateDetectionTypes(strprofile, ref results, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
    // check the template database records for matches based on the profile
    static public bool TryTMSearch(object objclidef, string strprofile, string strtemplatetype, System.Collections.Generic.List<string> names, System.Collections.Generic.List<string> ops, System.Collections.Generic.List<string> values, bool alwaysretstruct,   ref System.Collections.Generic.List<string[]> results, ref string strerrmsg)
    {
      // Searches template records for the profile and type, passing the names, ops and values
      // lists and the alwaysretstruct flag through unchanged. Matches come back in results.
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
       Globals.LogClientDebugMessage("ClientIf.TryTMSearch");
	if (objclidef is ClientInteractiveDef)
	  ret = ((ClientInteractiveDef)objclidef).TMSearch(strprofile, strtemplatetype, names, ops, values, alwaysretstruct, ref results, ref strerrmsg);
	else
	  ret = ((IWCFClient)objclidef).wcfTMSearch(strprofile, strtemplatetype, names, ops, values, alwaysretstruct, ref results, ref strerrmsg);
       Globals.LogClientDebugMessage("ClientIf.TryTMSearch complete");
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// WCF-only read of the access levels into a new list.
    /// </summary>
    static public bool TryGetAccessLevels(object objclidef,   out System.Collections.Generic.List<AccessLevel> accesslevels,  ref string strerrmsg)
    {
      // Assigned before the fault test because an out parameter must have a value on every path,
      // so a refused call hands back an empty list rather than null.
      accesslevels = new System.Collections.Generic.List<AccessLevel>();
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfGetAccessLevels(out accesslevels, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// WCF-only save of the given access levels. Direct objects are refused without the fault flag
    /// being set.
    /// </summary>
    static public bool TrySaveAccessLevels(object objclidef, System.Collections.Generic.List<AccessLevel> accesslevels, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfSaveAccessLevels(accesslevels, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }


 
    /// <summary>
    /// WCF-only profile update returning the service's int, or -1 for a refusal, a direct object or
    /// a fault.
    /// </summary>
    static public int TryUpdateProfile(object objclidef, Profile objprofile, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return -1;
	}
	ret = ((IWCFClient)objclidef).wcfUpdateProfile(objprofile,  ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    /// <summary>
    /// WCF-only. Adds table tags for strdocname using objprofile and returns the service's int, or
    /// -1.
    /// </summary>
    static public int TryUpdateDocumentAddTableTags(object objclidef, Profile objprofile, string strdocname, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return -1;
	}
	ret = ((IWCFClient)objclidef).wcfUpdateDocumentAddTableTags(objprofile, strdocname, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    /// <summary>
    /// WCF-only. Runs the sql text on the service, which fills ds by reference. The service's int
    /// is returned, and -1 means refused or faulted.
    /// </summary>
    static public int TrySQLExecuteQueryData(object objclidef, string sql, ref System.Data.DataSet ds, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      {
      int ret;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return -1;
	}
	ret = ((IWCFClient)objclidef).wcfSQLExecuteQueryData(sql, ref ds, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
      }
    }

    #endregion CommonInterfacesThrowingExceptions
    /// <summary>
    /// WCF-only. Sets the environment for username. The service call returns nothing, so true means
    /// that it did not throw.
    /// </summary>
    static public bool TrySetEnvironment(object objclidef, string username, ref string strerrmsg)
    {
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	((IWCFClient)objclidef).wcfSetEnvironment(username);
	return true; 
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }
 
    /// <summary>
    /// WCF-only. Fetches everything the profile manager needs in one call: directories, the form
    /// command, profiles, template detections, candidate references, script names and the usedbase
    /// flag.
    /// </summary>
    static public int TryGetSupportDataForProfileMgr(object objclidef,
      out string profilesdir,
      out string queuedir,
      out string templatedir,
      out string dbformdir,
      out string dbformcmd,
      out string postcapturedir,
      out System.Collections.Generic.List<Profile> profiles,
      out System.Collections.Generic.List<TemplateDetectTypes> templatedetections,
      out Candidates candidaterefs,
      out System.Collections.Generic.List<string> dbformsriptnames,
      out bool usedbase,
      ref string strerrmsg)
    {
      // Every out parameter gets an empty default first, so the early returns give callers empty
      // strings and lists rather than nulls.
      profilesdir = "";
      queuedir = "";
      templatedir = "";
      dbformdir = "";
      dbformcmd = "";
      postcapturedir = "";
      profiles = new System.Collections.Generic.List<Profile>();
      templatedetections = new System.Collections.Generic.List<TemplateDetectTypes>();
      candidaterefs = new Candidates();
      dbformsriptnames = new System.Collections.Generic.List<string>();
      usedbase = false;

      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret = 0;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return -1;
	}
	ret = ((IWCFClient)objclidef).wcfGetSupportDataForProfileMgr(out profilesdir,
	  out queuedir,
	  out templatedir,
	  out dbformdir,
	  out dbformcmd,
	  out postcapturedir,
	  out profiles,
	  out templatedetections,
	  out candidaterefs,
	  out dbformsriptnames,
	  out usedbase,
	  ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    /// <summary>
    /// WCF-only. Reads the profiles and template detections. Both lists start empty, so a refused
    /// call returns empty lists and -1.
    /// </summary>
    static public int TryGetProfiles(object objclidef, out System.Collections.Generic.List<Profile> profiles, out System.Collections.Generic.List<TemplateDetectTypes> templatedetection, ref string strerrmsg)
    {
      profiles = new System.Collections.Generic.List<Profile>();
      templatedetection = new System.Collections.Generic.List<TemplateDetectTypes>();
      if(ConnectionFaulted)
      {
	strerrmsg = commerr;
	return -1;
      }
      ConnectionFaulted = false;
      int ret = 0;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return -1;
	}
	ret = ((IWCFClient)objclidef).wcfGetProfiles(out profiles, out templatedetection, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return -1;
      }
    }

    /// <summary>
    /// WCF-only. Saves one profile with its detection settings.
    /// </summary>
    static public bool TrySaveProfile(object objclidef, Profile profile, TemplateDetectTypes templatedection, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfSaveProfile(profile, templatedection, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// Save overload that also passes bforcesavetplconfig, calling wcfSaveProfile2 rather than
    /// wcfSaveProfile.
    /// </summary>
    static public bool TrySaveProfile(object objclidef, Profile profile, TemplateDetectTypes templatedection, bool bforcesavetplconfig, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfSaveProfile2(profile, templatedection, bforcesavetplconfig, ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }

    /// <summary>
    /// WCF-only. Deletes the given profile. Direct objects are refused without a call being made.
    /// </summary>
    static public bool TryDeleteProfile(object objclidef, Profile profile, ref string strerrmsg)
    {
      if (ConnectionFaulted)
      {
	strerrmsg = commerr;
	return false;
      }
      ConnectionFaulted = false;
      bool ret = false;
      try
      {
	if (objclidef is ClientInteractiveDef)
	{
	  strerrmsg = "Function unsupported by remoting";
	  return false;
	}
	ret = ((IWCFClient)objclidef).wcfDeleteProfile(profile,  ref strerrmsg);
	return ret;
      }
      catch (System.Exception e)
      {
	ConnectionFaulted = true;
	strerrmsg =Globals.FormattedErrorMessage(e);
	return false;
      }
    }








  }
}
