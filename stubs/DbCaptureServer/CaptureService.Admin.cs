// Stand-in for the DbCapture capture server's administration side, as DbCapCommon's public calls
// reach it: queue entries added, checked, accepted, held, reinstated, deleted and exported by
// document id; access levels and formats; a document's worst tag and cell; SQL over a copy of the
// queue; diagnostics and uploads. All of it works on ServerState, as the document calls do.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using DbCapCommon;
using Mono.Data.Sqlite;

namespace DbCaptureServer
{
    public partial class CaptureService
    {
        static readonly string[] DateFormats = { "dd/MM/yyyy", "dd/MM/yy" };
        static readonly string[] NumericFormats = { "0", "0.00", "#,##0.00" };

        byte[] m_diag = new byte[0];

        #region helpers

        delegate bool DocumentAction(ref string strerrmsg);

        /// <summary>
        /// Runs action with the queue document docid as this session's document for the call;
        /// refused where it is not in the queue or another session holds it (lockedoutdata then
        /// names the holder, as an open does).
        /// </summary>
        bool ById(int docid, ref string[] lockedoutdata, ref string strerrmsg, DocumentAction action)
        {
            lock (ServerState.Sync)
            {
                Document doc = Unlocked(docid, ref lockedoutdata, ref strerrmsg);
                if (doc == null)
                    return false;
                Document own = m_doc;
                m_doc = doc;
                try
                {
                    return action(ref strerrmsg);
                }
                finally
                {
                    m_doc = own;
                }
            }
        }

        bool ById(int docid, ref string strerrmsg, DocumentAction action)
        {
            string[] lockedoutdata = null;
            return ById(docid, ref lockedoutdata, ref strerrmsg, action);
        }

        /// <summary>
        /// The action for each entry's document id (its first element); the failures' messages are
        /// joined one a line.
        /// </summary>
        bool ForEach(List<string[]> docids, ref string strerrconcat, DocumentAction action)
        {
            bool all = true;
            strerrconcat = "";
            foreach (string[] entry in docids ?? new List<string[]>())
            {
                int docid = 0;
                string err = "";
                int.TryParse(entry.Length > 0 ? entry[0] : "", out docid);
                if (!ById(docid, ref err, action))
                {
                    all = false;
                    strerrconcat += (strerrconcat == "" ? "" : "\n") + err;
                }
            }
            return all;
        }

        /// <summary>
        /// An accept without the prompt: warnings are overridden, errors refuse it, and a business
        /// rule may place the document on hold instead (its reason is the message).
        /// </summary>
        bool AcceptOpen(ref string strerrmsg)
        {
            string holdmsg = "";
            int result = wcfAccept(ref holdmsg, 5, ref strerrmsg);
            if (result == 2)
                strerrmsg = holdmsg;
            return result == 5;
        }

        #endregion

        #region queue administration by document id

        /// <summary>
        /// The store lives in memory and always exists: with queueupdate each entry's status is
        /// brought up to date by validating it. Returns the number of entries.
        /// </summary>
        public int wcfSetupDatabase(bool queueupdate, bool createdatabase)
        {
            lock (ServerState.Sync)
            {
                string err = "";
                if (queueupdate)
                    foreach (Document d in ServerState.Queue.Where(d => !d.Deleted).ToList())
                        ById(d.Id, ref err, (ref string e) => { ValidateDocument(); return true; });
                return ServerState.Queue.Count(d => !d.Deleted);
            }
        }

        public bool wcfAllocateQueueID(ref int docid, ref string strerrmsg)
        {
            lock (ServerState.Sync)
            {
                docid = ServerState.Queue.Select(d => d.Id).Concat(ServerState.Allocated).DefaultIfEmpty(0).Max() + 1;
                ServerState.Allocated.Add(docid);
            }
            return true;
        }

        /// <summary>
        /// Adds an allocated id as a document of dbcprofile to be checked, with pagecount blank
        /// pages (replaced by uploads) and the tag values given as "name:value" lines.
        /// </summary>
        public bool wcfAddQueueEntry(int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, ref string strerrmsg)
        {
            ProfileDef profile = ServerState.FindProfile(dbcprofile ?? "");
            lock (ServerState.Sync)
            {
                if (!ServerState.Allocated.Contains(docid))
                {
                    strerrmsg = "Queue id " + docid + " was not allocated";
                    return false;
                }
                if (profile == null)
                {
                    strerrmsg = "Profile " + dbcprofile + " does not exist";
                    return false;
                }
                Document doc = new Document { Id = docid, Profile = profile.Name, ScannerProfile = scannerprofile ?? "", DateScanned = DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) };
                doc.Folder = Path.Combine(ServerState.PageFolder, docid.ToString()) + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(doc.Folder);
                for (int i = 1; i <= pagecount; i++)
                {
                    doc.Pages.Add("page" + i + ".png");
                    doc.Rotations.Add(0);
                    ServerState.WritePage(Path.Combine(doc.Folder, doc.Pages[i - 1]), doc.Text);
                }
                foreach (FieldDef f in profile.Tags)
                    doc.Values[f.Name] = new TagValue { Area = new Box(f.DataLocation, 0, 0, 0, 0) };
                foreach (string line in (tags ?? "").Split('\n'))
                {
                    string[] tag = line.Split(new char[] { ':' }, 2);
                    if (tag.Length == 2 && doc.Values.ContainsKey(tag[0]))
                        doc.Values[tag[0]].Value = tag[1];
                }
                doc.Read = doc.Values.ToDictionary(kv => kv.Key, kv => kv.Value.Copy(), StringComparer.OrdinalIgnoreCase);
                ServerState.Allocated.Remove(docid);
                ServerState.Queue.Add(doc);
            }
            return true;
        }

        public bool wcfAddQueueEntryEx(int docid, string scannerprofile, string dbcprofile, int pagecount, string tags, int priority, int dbtype, string password, ref string strerrmsg)
        {
            return wcfAddQueueEntry(docid, scannerprofile, dbcprofile, pagecount, tags, ref strerrmsg);
        }

        public string wcfGetRemotePath()
        {
            return ServerState.PageFolder;
        }

        public bool wcfValidateDocumentEx(int docid, int slot, ref string[] lockedoutdata, ref string strerrmsg)
        {
            return ById(docid, ref lockedoutdata, ref strerrmsg, (ref string e) => { ValidateDocument(); return true; });
        }

        public bool wcfValidateDocument(int docid, int slot, ref string strerrmsg)
        {
            string[] lockedoutdata = null;
            return wcfValidateDocumentEx(docid, slot, ref lockedoutdata, ref strerrmsg);
        }

        public bool wcfValidateDocuments(List<string[]> docids, ref string strerrconcat)
        {
            return ForEach(docids, ref strerrconcat, (ref string e) => { ValidateDocument(); return true; });
        }

        /// <summary>
        /// Releases the documents whoever holds them.
        /// </summary>
        public bool wcfClearLocks(List<string[]> docids, ref string strerrconcat)
        {
            bool all = true;
            strerrconcat = "";
            lock (ServerState.Sync)
                foreach (string[] entry in docids ?? new List<string[]>())
                {
                    int docid = 0;
                    int.TryParse(entry.Length > 0 ? entry[0] : "", out docid);
                    Document doc = ServerState.FindDocument(docid);
                    if (doc == null)
                    {
                        all = false;
                        strerrconcat += (strerrconcat == "" ? "" : "\n") + "Document " + docid + " is not in the queue";
                    }
                    else
                        doc.LockedBy = null;
                }
            return all;
        }

        public bool wcfReprocessDocuments(List<string[]> docids, ref string strerrconcat)
        {
            return ForEach(docids, ref strerrconcat, (ref string e) => { m_doc.Reprocess = true; return true; });
        }

        public bool wcfAcceptDocumentEx(int docid, int slot, ref string[] lockedoutdata, ref string strerrmsg)
        {
            return ById(docid, ref lockedoutdata, ref strerrmsg, AcceptOpen);
        }

        public bool wcfAcceptDocument(int docid, int slot, ref string strerrmsg)
        {
            return ById(docid, ref strerrmsg, AcceptOpen);
        }

        public bool wcfAcceptDocuments(List<string[]> docids, ref string strerrconcat)
        {
            return ForEach(docids, ref strerrconcat, AcceptOpen);
        }

        public bool wcfReinstateDocumentEx(int docid, int slot, string strmsg, ref string[] lockedoutdata, ref string strerrmsg)
        {
            return ById(docid, ref lockedoutdata, ref strerrmsg, wcfReinstate);
        }

        public bool wcfReinstateDocument(int docid, int slot, string strmsg, ref string strerrmsg)
        {
            return ById(docid, ref strerrmsg, wcfReinstate);
        }

        public bool wcfReinstateDocuments(List<string[]> docids, ref string strerrconcat)
        {
            return ForEach(docids, ref strerrconcat, wcfReinstate);
        }

        public bool wcfDeleteDocumentEx(int docid, string message, ref string[] lockedoutdata, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg)
        {
            int status = 0, state = 0;
            string statusmsg = "";
            bool done = ById(docid, ref lockedoutdata, ref strerrmsg, (ref string e) => { state = m_doc.DbcState; return wcfDelete(message, ref status, ref statusmsg, ref e); });
            nstatus = status;
            strstatus = statusmsg;
            dbcstate = state;
            return done;
        }

        public bool wcfDeleteDocument(int docid, string message, ref int nstatus, ref string strstatus, ref int dbcstate, ref string strerrmsg)
        {
            string[] lockedoutdata = null;
            return wcfDeleteDocumentEx(docid, message, ref lockedoutdata, ref nstatus, ref strstatus, ref dbcstate, ref strerrmsg);
        }

        public bool wcfDeleteDocuments(List<string[]> docids, string delmsg, ref string strerrconcat)
        {
            int status = 0;
            string statusmsg = "";
            return ForEach(docids, ref strerrconcat, (ref string e) => wcfDelete(delmsg, ref status, ref statusmsg, ref e));
        }

        public bool wcfOnHoldDocumentSetEx(int docid, int slot, string strmsg, ref string[] lockedoutdata, ref string strerrmsg)
        {
            return ById(docid, ref lockedoutdata, ref strerrmsg, (ref string e) => wcfOnHold(strmsg, ref e));
        }

        public bool wcfOnHoldDocumentSet(int docid, int slot, string strmsg, ref string strerrmsg)
        {
            string[] lockedoutdata = null;
            return wcfOnHoldDocumentSetEx(docid, slot, strmsg, ref lockedoutdata, ref strerrmsg);
        }

        public bool wcfOnHoldDocumentsSet(List<string[]> docids, string strmsg, ref string strerrconcat)
        {
            return ForEach(docids, ref strerrconcat, (ref string e) => wcfOnHold(strmsg, ref e));
        }

        public bool wcfChangeDocumentState(List<string[]> docids, int newstate, ref string strerrconcat)
        {
            return ForEach(docids, ref strerrconcat, (ref string e) => { m_doc.DbcState = newstate; return true; });
        }

        /// <summary>
        /// 1 with the reason when the document is on hold, 0 when it is not, -1 when it is not in the queue.
        /// </summary>
        public int wcfGetRejectMessage(int docid, ref string strmsg, ref string strerrmsg)
        {
            lock (ServerState.Sync)
            {
                Document doc = ServerState.FindDocument(docid);
                if (doc == null)
                {
                    strerrmsg = "Document " + docid + " is not in the queue";
                    return -1;
                }
                strmsg = doc.RejectMessage;
                return doc.Reject ? 1 : 0;
            }
        }

        public bool wcfGetLockedQueueEntrySlots2(ref string[] qslots, ref string[] lockedowners, ref string[] lockedtimes, ref string[] ocrrequests, ref string strerrmsg)
        {
            List<Document> locked;
            lock (ServerState.Sync)
                locked = ServerState.Queue.Where(d => !d.Deleted && d.LockedBy != null).ToList();
            qslots = locked.Select(d => d.Id.ToString()).ToArray();
            lockedowners = locked.Select(d => d.LockedUser).ToArray();
            lockedtimes = locked.Select(d => d.LockedTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).ToArray();
            ocrrequests = locked.Select(d => d.Reprocess ? "1" : "0").ToArray();
            return true;
        }

        public bool wcfGetLockedQueueEntrySlots(ref List<string> qslots, ref string strerrmsg)
        {
            string[] slots = null, owners = null, times = null, ocr = null;
            wcfGetLockedQueueEntrySlots2(ref slots, ref owners, ref times, ref ocr, ref strerrmsg);
            qslots = slots.ToList();
            return true;
        }

        /// <summary>
        /// True when the document is no longer in the state and hold the caller last saw (or has
        /// left the queue); errmessage then says what it is now.
        /// </summary>
        public bool TryGetDocumentChangeFlag(int docid, int dbcstate, bool reject, ref string errmessage)
        {
            lock (ServerState.Sync)
            {
                Document doc = ServerState.FindDocument(docid);
                if (doc == null)
                {
                    errmessage = "Document " + docid + " has left the queue";
                    return true;
                }
                if (doc.DbcState == dbcstate && doc.Reject == reject)
                    return false;
                errmessage = "Document " + docid + " is now in state " + doc.DbcState + (doc.Reject ? ", on hold" : "");
                return true;
            }
        }

        /// <summary>
        /// The exporter's report that an accepted document was exported: "to be exported" becomes
        /// "exported".
        /// </summary>
        public bool wcfExportDocumentPostEx(int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref string[] lockedoutdata, ref string strerrmsg)
        {
            int state = 0, status = 0;
            string statusmsg = "";
            bool done = ById(docid, ref lockedoutdata, ref strerrmsg, (ref string e) =>
            {
                if (m_doc.DbcState != Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED)
                {
                    e = "Document " + m_doc.Id + " is not waiting to be exported";
                    return false;
                }
                m_doc.DbcState = Globals.DBCAP_QUEUE_STATE_EXPORTED;
                state = m_doc.DbcState;
                status = m_doc.Status;
                statusmsg = m_doc.StatusMessage;
                return true;
            });
            dbcstate = state;
            nstatus = status;
            strstatus = statusmsg;
            return done;
        }

        public bool wcfExportDocumentPost(int docid, ref int dbcstate, ref int nstatus, ref string strstatus, ref string strerrmsg)
        {
            string[] lockedoutdata = null;
            return wcfExportDocumentPostEx(docid, ref dbcstate, ref nstatus, ref strstatus, ref lockedoutdata, ref strerrmsg);
        }

        public bool wcfReidentifyAndExtractDocument(int docid, ref string[] lockedoutdata, ref string strerrmsg)
        {
            return ById(docid, ref lockedoutdata, ref strerrmsg, (ref string e) => { Process(); return true; });
        }

        #endregion

        #region server settings

        public bool wcfGetAccessLevels(out List<AccessLevel> accesslevels, ref string strerrmsg)
        {
            lock (ServerState.Sync)
                accesslevels = new List<AccessLevel>(ServerState.AccessLevels);
            return true;
        }

        public bool wcfSaveAccessLevels(List<AccessLevel> accesslevels, ref string strerrmsg)
        {
            if (accesslevels == null || accesslevels.Any(a => string.IsNullOrEmpty(a.Name)))
            {
                strerrmsg = "Every access level needs a name";
                return false;
            }
            lock (ServerState.Sync)
                ServerState.AccessLevels = new List<AccessLevel>(accesslevels);
            return true;
        }

        /// <summary>
        /// The session works as the server user of that name from then on.
        /// </summary>
        public void wcfSetEnvironment(string username)
        {
            m_user = ServerState.FindUser(username ?? "") ?? m_user;
        }

        /// <summary>
        /// The date formats a date value is checked against.
        /// </summary>
        public string[] wcfGetDateFormats()
        {
            return (string[])DateFormats.Clone();
        }

        public string[] wcfGetNumericFormats()
        {
            return (string[])NumericFormats.Clone();
        }

        /// <summary>
        /// One row a template type the profile's templates use: type, display name, country, then
        /// the texts searched for.
        /// </summary>
        public bool wcfGetTemplateDetectionTypes(string strprofile, ref List<string[]> results, ref string strerrmsg)
        {
            ProfileDef p = ServerState.FindProfile(strprofile ?? "");
            if (p == null)
            {
                strerrmsg = "Profile " + strprofile + " does not exist";
                return false;
            }
            results = DetectionFrom(p).TemplateDetecTypes.Select(t => new string[] { t.TemplateType, t.DisplayName, t.Country }.Concat(t.SearchStrings).ToArray()).ToList();
            return true;
        }

        /// <summary>
        /// The DbLogin sign-in of a maintenance tool: as SetLogonTokenEx, for a user whose access
        /// level gives administration access.
        /// </summary>
        public bool wcfDbLISetLogonTokenSystemMaintenance(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref AccessLevel accesslevel, ref string strerrmsg)
        {
            if (!SetLogonToken(dbliservername, dbliserverport, sid, ref strerrmsg))
                return false;
            if (!UserAccessLevel().AdministrationAccess)
            {
                strerrmsg = "User " + m_user.Name + " has no administration access";
                m_user = null;
                return false;
            }
            accesslevel = UserAccessLevel();
            return true;
        }

        #endregion

        #region document data

        /// <summary>
        /// The index of the tag in the worst state (read-only tags only with bincludereadonly), -1
        /// when none has a problem.
        /// </summary>
        public int wcfTagInMostError(bool bincludereadonly, out int state, out string name)
        {
            RequireDocument();
            List<FieldDef> tags = DocProfile().Tags;
            int worst = -1;
            state = 0;
            name = "";
            for (int i = 0; i < tags.Count; i++)
            {
                TagValue v = m_doc.Values[tags[i].Name];
                if ((bincludereadonly || tags[i].ReadOnly == 0) && v.Status > state)
                {
                    worst = i;
                    state = v.Status;
                    name = tags[i].Name;
                }
            }
            return worst;
        }

        /// <summary>
        /// The line cell in the worst state, looking from the cell after (rowidxin, colidxin) round
        /// to that cell; the first found wins a tie.
        /// </summary>
        public void wcfLineDataCellInMostError2(int rowidxin, int colidxin, out int state, out int rowidx, out int colidx, out string name)
        {
            RequireDocument();
            state = 0; rowidx = -1; colidx = -1; name = "";
            int cols = DocProfile().LineHeaders.Count, cells = cols * m_doc.Lines.Count;
            for (int k = 1; k <= cells; k++)
            {
                int at = ((rowidxin * cols + colidxin + k) % cells + cells) % cells, r = at / cols, c = at % cols;
                LineRow row = m_doc.Lines[r];
                NormaliseRow(row);
                if (row.CellStatus[c] > state)
                {
                    state = row.CellStatus[c]; rowidx = r; colidx = c; name = row.Names[c];
                }
            }
        }

        /// <summary>
        /// LineItemData.SetData layout: name, value, status, message, row status, row message; no
        /// entries for a cell that is not there.
        /// </summary>
        public string[] wcfGetLineItemData(int colidx, int rowidx)
        {
            RequireDocument();
            if (rowidx < 0 || rowidx >= m_doc.Lines.Count || colidx < 0 || colidx >= DocProfile().LineHeaders.Count)
                return new string[0];
            LineRow row = m_doc.Lines[rowidx];
            NormaliseRow(row);
            return new string[] { row.Names[colidx], row.Values[colidx], row.CellStatus[colidx].ToString(), row.CellMessages[colidx], row.Status.ToString(), row.Message };
        }

        /// <summary>
        /// The tag's listed options: display text and value.
        /// </summary>
        public List<string[]> wcfTagGetOptionItems(int tagidx)
        {
            RequireDocument();
            return TagAt(tagidx).Options.Select(o => (string[])o.Clone()).ToList();
        }

        /// <summary>
        /// One tag in the TagData.SetData layout of the document data.
        /// </summary>
        public string[] wcfTagGetData(int tagidx)
        {
            RequireDocument();
            List<string> a = new List<string>();
            AddTag(a, TagAt(tagidx));
            return a.ToArray();
        }

        #endregion

        #region SQL, diagnostics and upload

        /// <summary>
        /// Runs the caller's query over a copy of the queue in an in-memory SQLite database, in one
        /// table: queue (docid, profile, dbcstate, onhold, onholdmessage, primaryid, pages,
        /// datescanned, status, statusmessage, lockedby). Returns the rows of the first result, or
        /// -1 with the database's message.
        /// </summary>
        public int wcfSQLExecuteQueryData(string sql, ref DataSet ds, ref string strerrmsg)
        {
            try
            {
                using (SqliteConnection db = new SqliteConnection("Data Source=:memory:"))
                {
                    db.Open();
                    using (SqliteCommand create = new SqliteCommand("CREATE TABLE queue (docid INTEGER, profile TEXT, dbcstate INTEGER, onhold INTEGER, onholdmessage TEXT, primaryid TEXT, pages INTEGER, datescanned TEXT, status INTEGER, statusmessage TEXT, lockedby TEXT)", db))
                        create.ExecuteNonQuery();
                    lock (ServerState.Sync)
                        foreach (Document d in ServerState.Queue.Where(x => !x.Deleted))
                            using (SqliteCommand insert = new SqliteCommand("INSERT INTO queue VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)", db))
                            {
                                object[] values = { d.Id, d.Profile, d.DbcState, d.Reject ? 1 : 0, d.RejectMessage, d.PrimaryId, d.Pages.Count, d.DateScanned, d.Status, d.StatusMessage, d.LockedBy == null ? "" : d.LockedUser };
                                for (int i = 0; i < values.Length; i++)
                                    insert.Parameters.AddWithValue("@p" + i, values[i]);
                                insert.ExecuteNonQuery();
                            }
                    ds = new DataSet();
                    using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, db))
                        adapter.Fill(ds);
                    return ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : 0;
                }
            }
            catch (Exception ex)
            {
                strerrmsg = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// The diagnostic channel test: the bytes last put, repeated to numbytes (zeros before any).
        /// </summary>
        public byte[] wcfDiagGetData2(Int32 numbytes)
        {
            byte[] bytes = new byte[Math.Max(0, numbytes)];
            for (int i = 0; i < bytes.Length && m_diag.Length > 0; i++)
                bytes[i] = m_diag[i % m_diag.Length];
            return bytes;
        }

        public void wcfDiagGetData(Int32 numbytes, ref Byte[] gotbytes)
        {
            gotbytes = wcfDiagGetData2(numbytes);
        }

        public void wcfDiagPutData(Int32 numbytes, Byte[] putbytes)
        {
            m_diag = (putbytes ?? new byte[0]).Take(Math.Max(0, numbytes)).ToArray();
        }

        /// <summary>
        /// Stores an uploaded page under its name in the folder of the document UserData names; a
        /// new name becomes the document's next page.
        /// </summary>
        public void wcfPutFile(RemoteFileInfo info)
        {
            int docid = 0;
            int.TryParse(info.UserData, out docid);
            lock (ServerState.Sync)
            {
                Document doc = ServerState.FindDocument(docid);
                string name = Path.GetFileName(info.FileName ?? "");
                if (doc == null || name == "")
                    throw new FaultException<DbCapWCFException>(new DbCapWCFException("No document " + info.UserData + " to upload " + info.FileName + " to"), "Upload refused");
                using (FileStream target = new FileStream(Path.Combine(doc.Folder, name), FileMode.Create))
                    info.FileByteStream.CopyTo(target);
                if (!doc.Pages.Contains(name))
                {
                    doc.Pages.Add(name);
                    doc.Rotations.Add(0);
                }
            }
        }

        #endregion
    }
}
