/*
 * Loads a document queue from a remote service into a list of queue entries and keeps totals of
 * entries per queue state. There are two load paths. On the SQL path the service returns one typed
 * array per column, and each document's field values are matched by position to a profile the
 * caller supplies. On the other path the service returns three parallel string arrays that are
 * parsed into a document, a profile and an entry header for each record. Every load clears the
 * list and counters first, then adds entries one by one while UpdateCounters tallies them against
 * DbcStates, so DbcStates must be set before loading. IsMember maps entries to node keys, and
 * Candidates reads bracketed names from a text file.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DbCapCommon
{
    //
    //++
    // Class:  admQueue
    //
    // Description:
    // This class contains all of the methods and attributes associated with a
    // DbCapture queue.  It holds the queue entries and the counters for each
    // queue state.  The class mirrors the content for the DbCapture database queue.
    //
    // Methods:
    //
    // - GetData()     - Retrieves the queue entries from the remote service.
    // - BuildData()   - Builds the queue data from Web Services data.
    //--
    //
    public class admQueue : List<admQueueEntry>
    {
        /// <summary>
        /// Totals for the built-in queue states; ResetCounters zeroes them and UpdateCounters fills
        /// them on each load, so values set through the public setters last only until the next
        /// load.
        /// </summary>
        private int m_tobecheckedcount = 0;
        private int m_rejectedcount = 0;
        private int m_beingprocessedcount = 0;
        private int m_tobeexportedcount = 0;
        private int m_exportedcount = 0;
        /// <summary>
        /// Always replaced by the constructor; it picks the SQL call that also returns template
        /// arrays (108 and up) and the date conversion path (106 and up).
        /// </summary>
        private int m_serverversion = 100;
        /// <summary>
        /// Custom states, each with its own to-be-checked and on-hold counters; entries whose state
        /// is found here are counted on that state instead of in the general totals, so the
        /// collection must be in place before a load for those counts to be right.
        /// </summary>
        private admdbcStates m_dbcstates = new admdbcStates();

        public admQueue(int serverversion)
        {
            m_serverversion = serverversion;
        }

        /// <summary>
        /// Replacing the collection does not recount entries already loaded; IsMember and
        /// FindDbcState use the new states at once, and the counters pick them up on the next load.
        /// </summary>
        public admdbcStates DbcStates
        {
            set { m_dbcstates = value; }
            get { return m_dbcstates; }
        }

        public int ToBeCheckedCount
        {
            set { m_tobecheckedcount = value; }
            get { return m_tobecheckedcount; }
        }

        public int RejectedCount
        {
            set { m_rejectedcount = value; }
            get { return m_rejectedcount; }
        }

        public int BeingProcessedCount
        {
            set { m_beingprocessedcount = value; }
            get { return m_beingprocessedcount; }
        }

        public int ToBeExportedCount
        {
            set { m_tobeexportedcount = value; }
            get { return m_tobeexportedcount; }
        }
        public int ExportedCount
        {
            set { m_exportedcount = value; }
            get { return m_exportedcount; }
        }

        //
        //++
        // Function: int  GetSQLServerData
        //
        // Description:
        // This method retrieves the current queue entries based on the given
        // filter.
        //
        // Arguments:
        // arg1 - A refernce to the client definition object to use as the
        //        remote service.
        // arg2 - The profile definition data.
        // arg3 - The error message string.
        // Return:
        //    -1  - Proecessing error.
        //     0  - No data to be returned.
        //   > 0  - The number of queue entries retrieved.
        //--
        //
        public int GetSQLServerData(object clidef, admProfile objprofiledata, ref string strerrmsg)
        {
            // Converts dates and numbers to the locale by default; pass bapplylocale false to the
            // other overload to keep the server's formats.
            return GetSQLServerData(clidef, objprofiledata, true, ref strerrmsg);
        }
        /// <summary>
        /// Returns the count reported by the service, or -1 when the returned arrays cannot be
        /// turned into entries; a zero or negative count from the service is passed back as is and
        /// leaves the queue empty, because the list is cleared before the call.
        /// </summary>
        public int GetSQLServerData(object clidef, admProfile objprofiledata, bool bapplylocale, ref string strerrmsg)
        {
            // ndbcstate and brejected go to the service by reference with the starting values 1
            // and false, and nothing reads them after the call.
            int nretval, ndbcstate = 1;
            bool brejected = false;
            Array arrdocids;
            Array arrdbcstates;
            Array arronholds;
            Array arrpagecounts;
            Array arrdatastates;
            Array arronholdmsgs;
            Array arrdatastatemsgs;
            Array arrdatesscanned;
            Array arrdocs;
            Array arrprimarytplids = null;
            Array arrprimarytpltexts = null;
            Array arrsecondarytplids = null;
            Array arrsecondarytpltexts = null;
            Array arrtemplatetypes = null;
            Array arrtemplatetypedisplays = null; 

            nretval = 0;
            // Each output array starts empty with the element type that BuildQueueFromSQLData
            // later casts its items to.
            arrdocids = Array.CreateInstance(typeof(int), 0);
            arrdbcstates = Array.CreateInstance(typeof(int), 0);
            arronholds = Array.CreateInstance(typeof(bool), 0);
            arronholdmsgs = Array.CreateInstance(typeof(String), 0);
            arrdatastates = Array.CreateInstance(typeof(int), 0);
            arrpagecounts = Array.CreateInstance(typeof(int), 0);
            arrdatastatemsgs = Array.CreateInstance(typeof(String), 0);
            arrdatesscanned = Array.CreateInstance(typeof(String), 0);
            arrdocs = Array.CreateInstance(typeof(String), 0);
            // Clearing before the remote call means a failed call leaves no stale entries or
            // counts from an earlier load.
            Clear();
            ResetCounters();
            // Servers at version 108 or later also return template arrays, and only those
            // arrays are allocated here. On older servers they stay null, and
            // BuildQueueFromSQLData skips the matching entry properties.
            if (m_serverversion >= 108)
            {
                arrprimarytplids = Array.CreateInstance(typeof(String), 0);
                arrprimarytpltexts = Array.CreateInstance(typeof(String), 0);
                // Secondary ids and template types come back as integers and are turned into text
                // in BuildQueueFromSQLData.
                arrsecondarytplids = Array.CreateInstance(typeof(Int32), 0);
                arrsecondarytpltexts = Array.CreateInstance(typeof(String), 0);
                arrtemplatetypes = Array.CreateInstance(typeof(Int32), 0);
                arrtemplatetypedisplays = Array.CreateInstance(typeof(String), 0);

                nretval = ClientIf.TrySQLGetQueue2(clidef, ref ndbcstate, ref brejected,
                                ref arrdocids, ref arrdbcstates, ref arronholds, 
                                ref arronholdmsgs, ref arrpagecounts, ref arrdatastates,
                                ref arrdatastatemsgs, ref arrdatesscanned,
                                ref arrprimarytplids, ref arrprimarytpltexts,
                                ref arrsecondarytplids, ref arrsecondarytpltexts,
                                ref arrtemplatetypes, ref arrtemplatetypedisplays,
                                ref arrdocs,
                                ref strerrmsg);
            }
            else
            {
                nretval = ClientIf.TrySQLGetQueue(clidef, ref ndbcstate, ref brejected,
                                ref arrdocids, ref arrdbcstates, ref arronholds, ref arronholdmsgs,
                                ref arrpagecounts, ref arrdatastates, ref arrdatastatemsgs, ref arrdatesscanned,
                                ref arrdocs,
                                ref strerrmsg);
            }
            // Only a positive count builds entries, and the build loops over the length of
            // arrdocids, not over nretval.
            if (nretval > 0)
            {
                if (BuildQueueFromSQLData(objprofiledata, arrdocids, arrdbcstates, arronholds, arronholdmsgs,
                    arrpagecounts, arrdatastates, arrdatastatemsgs, arrdatesscanned, arrprimarytplids, arrprimarytpltexts,
                    arrsecondarytplids, arrsecondarytpltexts, arrtemplatetypes, arrtemplatetypedisplays, arrdocs,
                    bapplylocale, ref strerrmsg) == false)
                {
                    // Entries built before the failing document stay in the list, and strerrmsg
                    // holds the reason.
                    return -1; // Error
                }
            }
            return nretval;
        }

        /// <summary>
        /// Asks the service to reset failed entries, then reloads the whole queue with locale
        /// conversion; a reload that finds zero entries still counts as success, and only a
        /// negative result makes this return false.
        /// </summary>
        public bool SQLResetFailedEntries(object clidef, admProfile objprofiledata, ref string strerrmsg)
        {
            bool bretval = ClientIf.TrySQLResetFailedEntries(clidef, ref strerrmsg);
            if (bretval == false)
            {
                return false;
            }
            if (GetSQLServerData(clidef, objprofiledata, ref strerrmsg) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The arrays are passed by position, so any change to either signature must keep the
        /// order aligned.
        /// </summary>
        private bool BuildQueueFromSQLData(admProfile objprofiledata, Array arrdocids, Array arrdbcstates, 
            Array arronholds, Array arronholdmsgs, Array arrpagecounts, Array arrdatastates, Array arrdatastatemsgs,
            Array arrdatesscanned, Array arrprimarytplids, Array arrprimarytpltexts, Array arrsecondarytplids, 
            Array arrsecondarytpltexts, Array arrtemplatetypes, Array arrtemplatetypedisplays, Array arrdocs,
            bool bapplylocale, ref string strerrmsg)
        {
            // Walks arrdocids by index and reads the same index from every other array, so each
            // array must be at least as long as arrdocids; the six template arrays may be null and
            // are then skipped.
            int ci, nval;
            string strval, strdstval, strnumval, strdocs;
            string[] strfields;

            // Clearing here as well makes the list and counters reflect only these arrays.
            Clear();
            ResetCounters();
            for (ci = 0; ci < arrdocids.Length; ci++)
            {
                admDocument objdocdata = new admDocument();
                // Every entry shares the caller's profile object, while each gets its own
                // document.
                admQueueEntry objqeodata = new admQueueEntry(objdocdata, objprofiledata);

                objqeodata.DocId = (int)arrdocids.GetValue(ci);
                objqeodata.DBCState = (int)arrdbcstates.GetValue(ci);

                // The on-hold flag becomes Reject, which UpdateCounters and IsMember use to
                // separate on-hold entries from the rest.
                objqeodata.Reject = (bool)arronholds.GetValue(ci);
                objqeodata.RejectMsg = (string)arronholdmsgs.GetValue(ci);
                objqeodata.PageCount = (int)arrpagecounts.GetValue(ci);
                // The data state is stored twice, as the entry's validity and as the document's
                // status.
                objqeodata.DataValid = (int)arrdatastates.GetValue(ci);
                objdocdata.Status = (int)arrdatastates.GetValue(ci);
                if (arrprimarytplids != null)
                {
                    objqeodata.TemplateIdentifier = (string)arrprimarytplids.GetValue(ci);
                }
                if (arrprimarytpltexts != null)
                {
                    objqeodata.PrimaryText = (string)arrprimarytpltexts.GetValue(ci);
                }
                if (arrsecondarytplids != null)
                {
                    // The integer id is stored as text, and the same text becomes the template
                    // subtype.
                    objqeodata.SecondaryIdentifier = arrsecondarytplids.GetValue(ci).ToString();
                    objqeodata.TemplateSubType = objqeodata.SecondaryIdentifier;
                }
                if (arrsecondarytpltexts != null)
                {
                    objqeodata.SecondaryText = (string)arrsecondarytpltexts.GetValue(ci);
                }
                if (arrtemplatetypes != null)
                {
                    objqeodata.TemplateType = arrtemplatetypes.GetValue(ci).ToString();
                }
                if (arrtemplatetypedisplays != null)
                {
                    objqeodata.TemplateDisplayName = (string)arrtemplatetypedisplays.GetValue(ci);
                }
                objdocdata.StatusMessage = (string)arrdatastatemsgs.GetValue(ci);
                objqeodata.DateScanned = (string)arrdatesscanned.GetValue(ci);

                strdocs = (string)arrdocs.GetValue(ci);
                // A document's field values are joined by form feed characters and matched to
                // profile fields by position; for example three values separated by two form feeds
                // need a profile with exactly three fields.
                strfields = strdocs.Split('\f');
                nval = strfields.Length;
                // A profile with no fields is rejected, since a document string always splits into
                // at least one value and could never match it.
                if (objprofiledata.Fields.Count == 0)
                {
                    strerrmsg = "Incorrect document data format, tags error, zero fields";
                    return false;
                }
                if (objprofiledata.Fields.Count != nval)
                {
                    strerrmsg = "Incorrect document data format, tags error";
                    return false;
                }
                // These buffers are reused by every field conversion below and receive the
                // converted text by reference.
                strval = "";
                strdstval = "";
                strnumval = "";
                for (int fi = 0; fi < objprofiledata.Fields.Count; fi++)
                {
                    // Each field makes a new tag named after the profile field at the same
                    // position.
                    admTag objtagdata = new admTag();
                    objtagdata.Name = objprofiledata.Fields[fi].Name;
                    objtagdata.Value = strfields[fi];
                    if (bapplylocale)
                    {
                        // Data type 3 and 100 through 107 take date conversion, 2, 4 and 200 take
                        // number conversion, and any other type keeps the text as received.
                        if (objprofiledata.Fields[fi].DataType == 3
                            || objprofiledata.Fields[fi].DataType == 100
                            || objprofiledata.Fields[fi].DataType == 101
                            || objprofiledata.Fields[fi].DataType == 102
                            || objprofiledata.Fields[fi].DataType == 103
                            || objprofiledata.Fields[fi].DataType == 104
                            || objprofiledata.Fields[fi].DataType == 105
                            || objprofiledata.Fields[fi].DataType == 106
                            || objprofiledata.Fields[fi].DataType == 107)
                        {
                            // From server version 106 one call converts the date; older servers
                            // need two steps, first to an absolute server form and then to the
                            // client format.
                            if (m_serverversion >= 106)
                            {
                                Globals.DateGBToLocale(objtagdata.Value, ref strdstval);
                            }
                            else
                            {
                                Globals.DateFormattedToAbsoluteServer(objtagdata.Value, ref strval);
                                Globals.DateAbsoluteToFormattedClient(strval, ref strdstval);
                            }
                            objtagdata.Value = strdstval;
                        }
                        else if (objprofiledata.Fields[fi].DataType == 2
                                || objprofiledata.Fields[fi].DataType == 4
                                || objprofiledata.Fields[fi].DataType == 200)
                        {
                            Globals.NumberGBToLocale(objtagdata.Value, ref strnumval);
                            objtagdata.Value = strnumval;
                        }
                    }
                    objdocdata.Tags.Add(objtagdata);
                }
                // An entry is added and counted only after all its fields are built, so a format
                // error leaves the failing document out of the list.
                Add(objqeodata);
                UpdateCounters(objqeodata);
            }
            return true;
        }

        //
        //++
        // Function: bool GetData
        //
        // Description:
        // This method retrieves the current queue entries based on the given
        // filter.
        //
        // Arguments:
        // arg1 - A refernce to the client definition object to use as the
        //        remote service.
        // arg2 - The error message string.
        //
        // Return:
        // - TRUE  - Processing sucecessful.
        // - FALSE - Error processing command.
        //--
        //
        public bool GetData(object clidef, ref string strerrmsg)
        {
            // Applies locale conversion by default, like the SQL overload.
            return GetData(clidef, true, ref strerrmsg);
        }
        /// <summary>
        /// Fetches three parallel string arrays (queue headers, documents, profiles) and rebuilds
        /// the list from them; unlike the SQL path, each entry gets its own profile parsed from the
        /// server data.
        /// </summary>
        public bool GetData(object clidef, bool bapplylocale, ref string strerrmsg)
        {
            bool bretval = true;
            Array arrqueues;
            Array arrdocs;
            Array arrprofiles;

            arrqueues = Array.CreateInstance(typeof(string), 0);
            arrdocs = Array.CreateInstance(typeof(string), 0);
            arrprofiles = Array.CreateInstance(typeof(string), 0);
            try
            {
                bretval = ClientIf.TryGetQueue(clidef, ref arrqueues, ref arrdocs, ref arrprofiles,
                            ref strerrmsg);
                // A service failure returns before BuildData runs, so entries from an earlier load
                // stay in place.
                if (bretval == false)
                {
                    return false;
                }
                // A parse failure inside BuildData leaves the entries added before it; only the
                // exception path below clears the list.
                if (BuildData(arrqueues, arrdocs, arrprofiles, bapplylocale, ref strerrmsg) == false)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the service or the parsing becomes a formatted message and
                // empties the list; the counters are not reset here.
                strerrmsg = Globals.FormattedErrorMessage(ex);
                Clear();
                return false;
            }
        }

        /// <summary>
        /// Same flow as GetData, but the service resets every entry first and locale conversion is
        /// always applied.
        /// </summary>
        public bool ResetEntriesAll(object clidef, ref string strerrmsg)
        {
            bool bretval = true;
            Array arrqueues;
            Array arrdocs;
            Array arrprofiles;

            arrqueues = Array.CreateInstance(typeof(string), 0);
            arrdocs = Array.CreateInstance(typeof(string), 0);
            arrprofiles = Array.CreateInstance(typeof(string), 0);
            try
            {
                bretval = ClientIf.TryResetQueueAllEntries(clidef, ref arrqueues, ref arrdocs,
                            ref arrprofiles, ref strerrmsg);
                if (bretval == false)
                {
                    return false;
                }
                if (BuildData(arrqueues, arrdocs, arrprofiles, true, ref strerrmsg) == false)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                Clear();
                return false;
            }
        }

        /// <summary>
        /// Same flow as ResetEntriesAll, with the service resetting only failed entries.
        /// </summary>
        public bool ResetEntriesFailed(object clidef, ref string strerrmsg)
        {
            bool bretval = true;
            Array arrqueues;
            Array arrdocs;
            Array arrprofiles;

            arrqueues = Array.CreateInstance(typeof(string), 0);
            arrdocs = Array.CreateInstance(typeof(string), 0);
            arrprofiles = Array.CreateInstance(typeof(string), 0);
            try
            {
                bretval = ClientIf.TryResetQueueFailedEntries(clidef, ref arrqueues, ref arrdocs,
                            ref arrprofiles, ref strerrmsg);
                if (bretval == false)
                {
                    return false;
                }
                if (BuildData(arrqueues, arrdocs, arrprofiles, true, ref strerrmsg) == false)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                Clear();
                return false;
            }
        }

        //
        //++
        // Function: void ResetCounters
        //
        // Description:
        // This method resets the queue counters and the counters of each
        // document state.
        //
        // Return:
        // - None
        //--
        //
        private void ResetCounters()
        {
            m_rejectedcount = 0;
            m_tobecheckedcount = 0;
            m_tobeexportedcount = 0;
            m_beingprocessedcount = 0;
            m_exportedcount = 0;
            // Per-state counters live on the state objects, so they are zeroed in place and the
            // collection itself is kept.
            foreach (admdbcStateData objstatedata in m_dbcstates)
            {
                objstatedata.TcbCount = 0;
                objstatedata.OnHoldCount = 0;
            }
        }

        //
        //++
        // Function: bool BuildData
        //
        // Description:
        // This method fills this class with queue entries based on the given
        // parameters.
        //
        // Arguments:
        // arg1 - A list of queue descriptor strings.
        // arg2 - A list of document descriptor strings.
        // arg3 - A list of queue profile strings.
        // arg4 - Whether dates and numbers are converted to the locale.
        // arg5 - The error message string.
        //
        // Return:
        // - TRUE  - Processing sucecessful.
        // - FALSE - Error processing command.
        //--
        //
        private bool BuildData(Array arrqueuehdrs,
                                Array arrdocs,
                                Array arrprofiles,
                                bool bapplylocale,
                                ref string strerrmsg)
        {
            int nentry;
            string strdocdat;
            string strprofile;
            admDocument objdocdata;
            admProfile objprofiledata;
            admQueueEntry objqeodata;

            Clear();
            ResetCounters();
            // The three arrays are read by the same index, so their lengths must match; for
            // example 3 headers with 2 profiles fail before any entry is built.
            if (arrqueuehdrs.Length != arrdocs.Length ||
                arrqueuehdrs.Length != arrprofiles.Length)
            {
                strerrmsg = "Incorrect document data format, inconsistant collection sizes";
                return false;
            }
            nentry = 0;
            foreach (string strelement in arrqueuehdrs)
            {
                // A null header ends the load; later elements are ignored and the method still
                // returns true.
                if (strelement == null)
                {
                    break;
                }
                // nentry counts the headers processed so far and keeps the document and profile
                // arrays aligned with the header being parsed.
                strdocdat = (string)arrdocs.GetValue(nentry);
                strprofile = (string)arrprofiles.GetValue(nentry);
                objdocdata = new admDocument();
                objprofiledata = new admProfile();
                objqeodata = new admQueueEntry(objdocdata, objprofiledata);
                // Document, profile and header are parsed in that order, and the first failure
                // stops the load with its message in strerrmsg.
                if (AddDocument(ref objdocdata, strdocdat, ref strerrmsg) == false)
                {
                    return false;
                }
                if (AddProfile(ref objprofiledata, strprofile, ref strerrmsg) == false)
                {
                    return false;
                }
                if (AddQueue(ref objqeodata, strelement, ref strerrmsg) == false)
                {
                    return false;
                }
                if (bapplylocale)
                {
                    // Conversion runs once both the tags and the profile fields exist, because it
                    // pairs them by position.
                    ApplyLocale(objprofiledata, ref objdocdata);
                }
                Add(objqeodata);
                UpdateCounters(objqeodata);

                nentry++;
            }
            return true;
        }

        /// <summary>
        /// Pairs the profile's fields with the document's tags by index, so the tags must be in
        /// field order and at least as many as the fields; types 3 and 100 through 107 take date
        /// conversion, 2, 4, 200 and 300 take number conversion, and the rest are left as received.
        /// </summary>
        private void ApplyLocale(admProfile objprofiledata, ref admDocument objdocdata)
        {
            int ci = 0;
            string strdstval = "";
            string strdval = "";
            string strnval = "";
            
            foreach (admField objfield in objprofiledata.Fields)
            {
                if (objfield.DataType == 3
                    || objfield.DataType == 100
                    || objfield.DataType == 101
                    || objfield.DataType == 102
                    || objfield.DataType == 103
                    || objfield.DataType == 104
                    || objfield.DataType == 105
                    || objfield.DataType == 106
                    || objfield.DataType == 107)
                {
                    admTag tag = objdocdata.Tags[ci];
                    // Same version rule as the SQL path: one step from version 106, two steps
                    // before it.
                    if (m_serverversion >= 106)
                    {
                        Globals.DateGBToLocale(tag.Value, ref strdstval);
                    }
                    else
                    {
                        Globals.DateFormattedToAbsoluteServer(tag.Value, ref strdval);
                        Globals.DateAbsoluteToFormattedClient(strdval, ref strdstval);
                    }
                    tag.Value = strdstval;
                }
                else if (objfield.DataType == 2
                        || objfield.DataType == 4
                        || objfield.DataType == 200
                        || objfield.DataType == 300)
                {
                    admTag tag = objdocdata.Tags[ci];
                    Globals.NumberGBToLocale(tag.Value, ref strnval);
                    tag.Value = strnval;
                }
                // ci moves on for every field, converted or not, so field and tag positions stay
                // aligned.
                ci++;
            }
        }

        //
        //++
        // Function: bool IsMember
        //
        // Description:
        // Tests if a selection set node is a member of a given set.
        //
        // Arguments:
        // arg1 - The node key as supplied by the gui.
        // arg2 - A selected queue entry.
        //
        // Return:
        // - TRUE  - The queue entry belongs to the node.
        // - FALSE - The queue entry does not belong to the node.
        //--
        //
        public bool IsMember(string nodekey, admQueueEntry objqeo)
        {
            // The fixed keys are checked first: ON_HOLD takes rejected entries in any of the four
            // built-in states, and each state's own key takes the entries in that state that are
            // not rejected; nodekey must not be null, because its Length is read further down.
            int nval = 0;

            if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED
                && objqeo.Reject == true && nodekey == "ON_HOLD")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED
                && objqeo.Reject == false && nodekey == "BEING_PROCESSED")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED
                && objqeo.Reject == true && nodekey == "ON_HOLD")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED
                && objqeo.Reject == false && nodekey == "TO_BE_CHECKED")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_EXPORTED
                && objqeo.Reject == true && nodekey == "ON_HOLD")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_EXPORTED
                && objqeo.Reject == false && nodekey == "EXPORTED")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED
                && objqeo.Reject == true && nodekey == "ON_HOLD")
            {
                return true;
            }
            else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED
                && objqeo.Reject == false && nodekey == "TO_BE_EXPORTED")
            {
                return true;
            }

            // A key of TBC followed by a number selects entries in that custom state that are not
            // rejected, and only when the state is listed in DbcStates; for example TBC12 matches
            // DBCState 12 with Reject false, while a bare TBC or a non-numeric suffix matches
            // nothing here.
            if (nodekey.Length > 3 && nodekey.Substring(0, 3) == "TBC")
            {
                string strval = nodekey.Substring(3);

                nval = 0;
                if(Int32.TryParse(strval, out nval) == true)
                {
                    admdbcStateData objstate = FindDbcState(nval);
                    if (objstate != null)
                    {
                        if (nval == objqeo.DBCState
                            && objqeo.Reject == false)
                        {
                            return true;
                        }
                    }
                }
            }
            
            // ONHOLD followed by a number works the same way for rejected entries, so ONHOLD12
            // matches DBCState 12 with Reject true.
            if (nodekey.Length > 6 && nodekey.Substring(0, 6) == "ONHOLD")
            {
                string strval = nodekey.Substring(6);

                nval = 0;
                if (Int32.TryParse(strval, out nval) == true)
                {
                    admdbcStateData objstate = FindDbcState(nval);
                    if (objstate != null)
                    {
                        if (nval == objqeo.DBCState
                            && objqeo.Reject == true)
                        {
                            return true;
                        }
                    }
                }
            }

            // A non-negative state that is neither built-in nor listed in DbcStates falls under
            // TO_BE_CHECKED when the entry is not rejected.
            if (nodekey == "TO_BE_CHECKED"
                    && objqeo.Reject == false
                        && objqeo.DBCState >= 0
                            && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED
                                && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED
                                    && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_EXPORTED
                                        && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED)
            {
                admdbcStateData objstate = FindDbcState(objqeo.DBCState);
                if (objstate == null)
                {
                    return true;
                }
            }
            // The same fallback puts rejected entries in such unlisted states under ON_HOLD.
            if (nodekey == "ON_HOLD"
                    && objqeo.Reject == true
                        && objqeo.DBCState >= 0
                            && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED
                                && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED
                                    && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_EXPORTED
                                        && objqeo.DBCState != Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED)
            {
                admdbcStateData objstate = FindDbcState(objqeo.DBCState);
                if (objstate == null)
                {
                    return true;
                }
            }


            return false;
        }

        //
        //++
        // Function: void UpdateCounters
        //
        // Description:
        // Updates the state counters with a queue entry.
        //
        // Arguments:
        // arg1 - A selected queue entry.
        //
        // Return:
        // - None
        //--
        //
        private void UpdateCounters(admQueueEntry objqeo)
        {
            // The range test relies on the built-in state constants forming a block from
            // BEING_PROCESSED to TO_BE_EXPORTED; inside it, a rejected entry raises only the
            // general rejected count, whatever its state.
            if (objqeo.DBCState >= Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED
                && objqeo.DBCState <= Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED)
            {
                if (objqeo.Reject == true)
                {
                    m_rejectedcount++;
                }
                else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED)
                {
                    m_beingprocessedcount++;
                }
                else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED)
                {
                    m_tobecheckedcount++;
                }
                else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_EXPORTED)
                {
                    m_exportedcount++;
                }
                else if (objqeo.DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED)
                {
                    m_tobeexportedcount++;
                }
            }
            else if (objqeo.DBCState > 0)
            {
                // A positive state outside that range is counted on its DbcStates entry as on-hold
                // or to-be-checked when one exists, and otherwise in the general rejected or
                // to-be-checked total; a zero or negative state outside the range adds to no
                // counter.
                admdbcStateData objstate = FindDbcState(objqeo.DBCState);
                if (objstate != null)
                {
                    if (objqeo.Reject == true)
                    {
                        objstate.OnHoldCount++;
                    }
                    else
                    {
                        objstate.TcbCount++;
                    }
                }
                else
                {
                    if (objqeo.Reject == true)
                    {
                        m_rejectedcount++;
                    }
                    else
                    {
                        m_tobecheckedcount++;
                    }
                }
            }
        }

        //
        //++
        // Function: bool AddDocument
        //
        // Description:
        // This method parses a document data descriptor string and adds a complete 
        // admDocument class object.
        //
        // Arguments:
        // arg1 - A reference to an admDocument class object.
        // arg2 - A document descriptor string.
        // arg3 - The error message string.
        //
        // Return:
        // - TRUE  - Document and candidates were added..
        // - FALSE - Error adding document and candidate data object.
        //--
        //
        private bool AddDocument(ref admDocument objdocdata,
                                string strdocdat,
                                ref string strerrmsg)
        {
            // Reads the status and then the status message from the front of the string with
            // Globals.NextValue, which takes strlinedata by reference; a status that is not an
            // integer leaves the document's status unchanged.
            bool bretval = false;
            string strval = "";
            string strmessage = "";
            string[] arrtags;
            int ntagsize;
            admTag objtagdata = new admTag();
            string strlinedata = strdocdat;
            int nval = 0;

            bretval = Globals.NextValue(ref strlinedata, ref strval);
            if (bretval == false)
            {
                strerrmsg = "Incorrect document data format, status error";
                return false;
            }
            bretval = Globals.NextValue(ref strlinedata, ref strmessage);
            if (bretval == false)
            {
                strerrmsg = "Incorrect document data format, status message error";
                return false;
            }
            if(Int32.TryParse(strval, out nval) == true)
            {
                objdocdata.Status = nval;
            }
            objdocdata.StatusMessage = strmessage;
            // A null remainder means no tags; otherwise the remainder splits into groups of four
            // items (name, value, status, status message), so 8 items make two tags and 6 fail,
            // and an empty remainder splits into one item and also fails.
            if (strlinedata != null)
            {
                arrtags = strlinedata.Split(Globals.ASC_10_C);
                ntagsize = arrtags.Length;
                if ((ntagsize % 4) != 0)
                {
                    strerrmsg = "Incorrect document data format, tags error";
                    return false;
                }
                int ntagpos = 0;
                foreach (string strtag in arrtags)
                {
                    if ((ntagpos % 4) == 0)
                    {
                        objtagdata = new admTag();
                        objtagdata.Name = strtag;
                    }
                    else if ((ntagpos % 4) == 1)
                    {
                        objtagdata.Value = strtag;
                    }
                    else if ((ntagpos % 4) == 2)
                    {
                        if (Int32.TryParse(strtag, out nval) == true)
                        {
                            objtagdata.Status = nval;
                        }
                    }
                    else
                    {
                        objtagdata.StatusMessage = strtag;
                        // A tag is added only at its fourth item, once all its parts are set.
                        objdocdata.Tags.Add(objtagdata);
                    }
                    ntagpos++;
                }
            }
            return true;
        }

        //
        //++
        // Function: bool AddQueue
        //
        // Description:
        // This method parses a queue data descriptor string and adds a complete 
        // admQueueEntry class object.
        //
        // Arguments:
        // arg1 - A reference a complete admQueueEntry class object.
        // arg2 - A queue descriptor string.
        // arg3 - The error message string.
        //
        // Return:
        // - TRUE  - Queue entry was added..
        // - FALSE - Error adding queue data object.
        //--
        //
        private bool AddQueue(ref admQueueEntry objqeo,
                string strqueue,
                ref string strerrmsg)
        {
            string strline = strqueue;
            string[] arrfields;
            int nval = 0;

            // A header must split into exactly 35 items read by fixed position, for example item 0
            // as the document id, 33 as the reject flag and 34 as the queue state.
            if (strline == null)
            {
                strerrmsg = "Expected queue data is empty";
                return false;
            }
            arrfields = strline.Split(Globals.ASC_10_C);
            if (arrfields.Length != 35)
            {
                strerrmsg = "Incorrect queue data format, incorrect number of records";
                return false;
            }
            // An integer item that does not parse leaves the entry's current value in place rather
            // than writing zero.
            if(Int32.TryParse(arrfields[0], out nval) == true)
            {
                objqeo.DocId = nval;
            }
            if (Int32.TryParse(arrfields[1], out nval) == true)
            {
                objqeo.Slot = nval;
            }
            objqeo.ScannerProfile = arrfields[2];
            objqeo.DbCaptureProfile = arrfields[3];
            // Flags are true only for the exact text 1; any other text, including empty, gives
            // false.
            if (arrfields[4] == "1")
            {
                objqeo.OCRPerformed = true;
            }
            else
            {
                objqeo.OCRPerformed = false;
            }
            if (Int32.TryParse(arrfields[5], out nval) == true)
            {
                objqeo.OCRConfidence = nval;
            }
            if (Int32.TryParse(arrfields[6], out nval) == true)
            {
                objqeo.OCRMinConfidence = nval;
            }
            objqeo.DateScanned = arrfields[7];
            objqeo.DateModified = arrfields[8];
            if (arrfields[9] == "1")
            {
                objqeo.TemplateIdentified = true;
            }
            else
            {
                objqeo.TemplateIdentified = false;
            }
            if (Int32.TryParse(arrfields[10], out nval) == true)
            {
                objqeo.PageCount = nval;
            }
            objqeo.ValidationScript = arrfields[11];
            objqeo.ExportScript = arrfields[12];
            objqeo.TemplateIdentifier = arrfields[13];
            objqeo.TemplateType = arrfields[14];
            objqeo.TemplateSubType = arrfields[15];
            objqeo.PrimaryLeft = arrfields[16];
            objqeo.PrimaryTop = arrfields[17];
            objqeo.PrimaryWidth = arrfields[18];
            objqeo.PrimaryHeight = arrfields[19];
            objqeo.PrimaryPage = arrfields[20];
            objqeo.TemplateDisplayName = arrfields[21];
            objqeo.TemplateIdFormat = arrfields[22];
            objqeo.TemplateCountry = arrfields[23];
            objqeo.SecondaryLeft = arrfields[24];
            objqeo.SecondaryTop = arrfields[25];
            objqeo.SecondaryWidth = arrfields[26];
            objqeo.SecondaryHeight = arrfields[27];
            objqeo.SecondaryPage = arrfields[28];
            if (arrfields[29] == "1")
            {
                objqeo.DataExtracted = true;
            }
            else
            {
                objqeo.DataExtracted = false;
            }
            if (Int32.TryParse(arrfields[30], out nval) == true)
            {
                objqeo.DataValid = nval;
            }
            if (arrfields[31] == "1")
            {
                objqeo.ManualCheckNeeded = true;
            }
            else
            {
                objqeo.ManualCheckNeeded = false;
            }
            if (arrfields[32] == "1")
            {
                objqeo.ManuallyAccepted = true;
            }
            else
            {
                objqeo.ManuallyAccepted = false;
            }
            if (arrfields[33] == "1")
            {
                objqeo.Reject = true;
            }
            else
            {
                objqeo.Reject = false;
            }
            if (Int32.TryParse(arrfields[34], out nval) == true)
            {
                objqeo.DBCState = nval;
            }
            return true;
        }

        //
        //++
        // Function: bool AddProfile
        //
        // Description:
        // This method parses a queue profile strings and add a profile
        // class object to the class object.
        //
        // Arguments:
        // arg1 - A reference to a profile class object.
        // arg2 - A profile string to parse.
        // arg3 - The error message string.
        //
        // Return:
        // - TRUE  - Ptofile data component added..
        // - FALSE - Error adding profile data object.
        //--
        //
        private bool AddProfile(ref admProfile objprofile,
                string strprofile,
                ref string strerrmsg)
        {
            // A null profile string leaves the profile with no fields and still returns true.
            int nfield = 0;
            string[] arrfields;
            int nsize;
            admField objfield = new admField();
            string strline = strprofile;
            int nval = 0;

            if (strline != null)
            {
                arrfields = strline.Split(Globals.ASC_10_C);
                nsize = arrfields.Length;
                // Items come in groups of five (name, display name, data type, data location,
                // hidden), so 10 items give two fields and 7 fail; an empty string splits into one
                // item and fails too.
                if ((nsize % 5) != 0)
                {
                    strerrmsg = "Incorrect profile format, field error";
                    return false;
                }
                foreach (string strfield in arrfields)
                {
                    if ((nfield % 5) == 0)
                    {
                        objfield = new admField();
                        objfield.Name = strfield;
                    }
                    else if ((nfield % 5) == 1)
                    {
                        objfield.DisplayName = strfield;
                    }
                    else if ((nfield % 5) == 2)
                    {
                        if (Int32.TryParse(strfield, out nval) == true)
                        {
                            objfield.DataType = nval;
                        }
                    }
                    else if ((nfield % 5) == 3)
                    {
                        if (Int32.TryParse(strfield, out nval) == true)
                        {
                            objfield.DataLocation = nval;
                        }
                    }
                    else
                    {
                        if (Int32.TryParse(strfield, out nval) == true)
                        {
                            objfield.Hidden = nval;
                        }
                        // A field is added at its fifth item, so the order of Fields follows the
                        // string, which is the order used later to pair fields with tags.
                        objprofile.Fields.Add(objfield);
                    }
                    nfield++;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search by document id; with duplicate ids the first entry in list order is
        /// returned, and null when none match.
        /// </summary>
        public admQueueEntry FindQueueEntry(int ndocid)
        {
            List<admQueueEntry> objfoundtags = this.FindAll(
                        delegate(admQueueEntry qeotest)
                        { return qeotest.DocId == ndocid; }
                    );
            if (objfoundtags.Count > 0)
            {
                return objfoundtags[0];
            }
            return null;
        }

        /// <summary>
        /// Same search over DbcStates by state number; IsMember and UpdateCounters treat a null
        /// result as an unlisted state.
        /// </summary>
        public admdbcStateData FindDbcState(int nstate)
        {
            List<admdbcStateData> objstates = m_dbcstates.FindAll(
                        delegate(admdbcStateData statetest)
                        { return statetest.State == nstate; }
                    );
            if (objstates.Count > 0)
            {
                return objstates[0];
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string for a state that is not in DbcStates.
        /// </summary>
        public string GetDbCTBCStateDisplayName(int nstate)
        {
            admdbcStateData objstate = FindDbcState(nstate);
            if (objstate != null)
            {
                return objstate.TbcDisplayMessage;
            }
            return "";
        }

        /// <summary>
        /// Same lookup, returning the on-hold text or an empty string.
        /// </summary>
        public string GetDbCSOnHoldStateDisplayName(int nstate)
        {
            admdbcStateData objstate = FindDbcState(nstate);
            if (objstate != null)
            {
                return objstate.OnHoldDisplayMessage;
            }
            return "";
        }
    }

    //
    //++
    // Class:  Candidates
    //
    // Description:
    // This class is used to define the DbCapture user candidate definition.
    //    
    // Attributes:
    // - CandidatesProperties    - A collection of candidate properties.
    //
    // Methods:
    // - Read()    - Reads the candidate names from a file.
    //--
    //
    [DataContract()]
    public class Candidates
    {
        private List<CandidateProperties> m_candidatesproperties = new List<CandidateProperties>();

        [DataMember(IsRequired = false)]
        public List<CandidateProperties> CandidatesProperties
        {
            // With IsRequired false a serialized object may omit the list, and since data contract
            // deserialization does not run field initializers, the property is then null.
            set { m_candidatesproperties = value; }
            get { return m_candidatesproperties; }
        }

        /// <summary>
        /// Rebuilds the list from a text file, taking each line that, once trimmed, starts with [
        /// and ends with ]; the text between becomes a name, so [Scan1] gives Scan1, while [] and
        /// any other line are skipped.
        /// </summary>
        public bool Read(string filename, ref string strerrmsg)
        {
            System.IO.StreamReader objfile = null;
            string strline = "";

            // The list is cleared before reading, so after an error it holds the names read up to
            // that point.
            m_candidatesproperties.Clear();
            try
            {
                objfile = new System.IO.StreamReader(filename, Encoding.Default);
                while ((strline = objfile.ReadLine()) != null)
                {
                    if (String.IsNullOrEmpty(strline) == false)
                    {
                        strline = strline.Trim();
                        int len = strline.Length;
                        if (len > 2 && strline.Substring(0, 1) == "["
                                && strline.Substring(len - 1) == "]")
                        {
                            string strdat = strline.Substring(1, len - 2);
                            CandidateProperties objdata = new CandidateProperties();
                            objdata.Name = strdat;
                            m_candidatesproperties.Add(objdata);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message is returned, not the formatted message the queue
                // loads build.
                strerrmsg = ex.Message;
                return false;
            }
            finally
            {
                // The reader is closed whether reading finishes or throws.
                if (objfile != null)
                {
                    objfile.Close();
                }
            }
        }
    }

    //
    //++
    // Class:  CandidateProperties
    //
    // Description:
    // This class contains all of the attributes used to define a candidate.
    //
    // Attributes:
    // - Name  -  The candidate name.
    //    
    // Methods:
    // - None.
    //--
    //
    [DataContract()]
    public class CandidateProperties
    {
        string m_name = "";

        [DataMember(IsRequired = false)]
        public string Name
        {
            set { m_name = value; }
            get { return m_name; }
        }
    }
}
