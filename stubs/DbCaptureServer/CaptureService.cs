// Stand-in for the DbCapture capture server's session object: sign-in, profiles, the queue and the
// open document, answered from ServerState in the array layouts the client's parsers read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using DbCapCommon;

namespace DbCaptureServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true)]
    public partial class CaptureService : IWCFClient, IWCFFileTransfer, IDisposable
    {
        static int m_nextsid = 1;
        // The DbLogin library holds one session a process: one token is resolved at a time.
        static readonly object m_dblogin = new object();

        string m_sessionid = Guid.NewGuid().ToString();
        User m_user = null;
        ProfileDef m_profile = null;
        Document m_doc = null;
        Template m_savedtemplate = null;
        // Documents this session has taken from the queue, passed over by the next first-available open
        // (so skipping moves on) until the client asks to reset the cache or none else is left.
        HashSet<int> m_taken = new HashSet<int>();

        #region helpers

        static string Bool(bool b)
        {
            return b ? "True" : "False";
        }

        ProfileDef DocProfile()
        {
            return ServerState.FindProfile(m_doc.Profile);
        }

        /// <summary>
        /// The template of the open document, made empty on first use for a new primary id.
        /// </summary>
        Template Tpl()
        {
            ProfileDef profile = DocProfile();
            Template t = profile.FindTemplate(m_doc.PrimaryId);
            if (t == null)
            {
                t = new Template { PrimaryId = m_doc.PrimaryId };
                profile.Templates.Add(t);
            }
            return t;
        }

        bool NoDocument(ref string strerrmsg)
        {
            if (m_doc != null)
                return false;
            strerrmsg = "No document is open";
            return true;
        }

        void RequireDocument()
        {
            if (m_doc == null)
                throw new FaultException("No document is open");
        }

        FieldDef TagAt(int tagidx)
        {
            List<FieldDef> tags = DocProfile().Tags;
            if (tagidx < 0 || tagidx >= tags.Count)
                throw new FaultException("Tag index " + tagidx + " is out of range");
            return tags[tagidx];
        }

        static bool StateAllowed(int state, string csvallowed)
        {
            if (string.IsNullOrEmpty(csvallowed))
            {
                return state != Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED && state != Globals.DBCAP_QUEUE_STATE_EXPORTED
                    && state != Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED && state >= 0;
            }
            return csvallowed.Split(',').Contains(state.ToString());
        }

        void Release()
        {
            if (m_doc != null && m_doc.LockedBy == m_sessionid)
                m_doc.LockedBy = null;
            m_doc = null;
            m_savedtemplate = null;
        }

        public void Dispose()
        {
            lock (ServerState.Sync)
                Release();
        }

        /// <summary>
        /// ProfileData.SetData layout (version 107+): name, display name, OCR, line level, fields
        /// (8 each), states (3 each), on-hold and delete reasons, line headers (8 each).
        /// </summary>
        static string[] ProfileOptions(ProfileDef p)
        {
            List<string> a = new List<string> { p.Name, p.DisplayName, p.OcrEnabled.ToString(), p.LineLevelEnabled.ToString() };
            AddFieldsAndStates(a, p);
            a.Add(p.LineHeaders.Count.ToString());
            foreach (FieldDef h in p.LineHeaders)
                a.AddRange(new string[] { h.Name, h.DisplayName, h.DataType.ToString(), h.Flags.ToString(), h.Hidden.ToString(), h.Pattern, h.PatternMode.ToString(), h.PatternAllowOverride.ToString() });
            return a.ToArray();
        }

        /// <summary>
        /// admProfile.SetData layout: name, display name, fields, states and reasons.
        /// </summary>
        static string[] AdmProfileData(ProfileDef p)
        {
            List<string> a = new List<string> { p.Name, p.DisplayName };
            AddFieldsAndStates(a, p);
            return a.ToArray();
        }

        static void AddFieldsAndStates(List<string> a, ProfileDef p)
        {
            a.Add(p.Tags.Count.ToString());
            foreach (FieldDef f in p.Tags)
                a.AddRange(new string[] { f.Name, f.DisplayName, f.DataLocation.ToString(), f.DataType.ToString(), f.Hidden.ToString(), f.Pattern, f.PatternMode.ToString(), f.PatternAllowOverride.ToString() });
            a.Add(p.States.Count.ToString());
            foreach (StateText s in p.States)
                a.AddRange(new string[] { s.State.ToString(), s.TbcText, s.OnHoldText });
            a.Add(p.OnHoldReasons.Count.ToString());
            a.AddRange(p.OnHoldReasons);
            a.Add(p.DeleteReasons.Count.ToString());
            a.AddRange(p.DeleteReasons);
        }

        /// <summary>
        /// DListBase page list: [folder, last sheet index] then one [front, rotation, back, rotation] per page.
        /// </summary>
        List<string[]> PageList(Document doc)
        {
            List<string[]> pages = new List<string[]> { new string[] { doc.Folder, LastSheetIndex(doc).ToString() } };
            for (int i = 0; i < doc.Pages.Count; i++)
                pages.Add(new string[] { doc.Pages[i], doc.Rotations[i].ToString(), "", "0" });
            return pages;
        }

        /// <summary>
        /// Pages from this index on are attachments: the filter mark's page ends the document.
        /// </summary>
        static int LastSheetIndex(Document doc)
        {
            Template t = ServerState.FindProfile(doc.Profile).FindTemplate(doc.PrimaryId);
            AnchorDef mark = t == null ? null : t.FindAnchor(t.FilterAnchor);
            if (mark == null)
                return doc.Pages.Count;
            int last = t.FilterInclusive == 1 ? mark.Area.Page : mark.Area.Page - 1;
            return Math.Max(1, Math.Min(doc.Pages.Count, last));
        }

        /// <summary>
        /// The queue document docid where no other session holds it; else null, with why (and
        /// lockedoutdata naming the holder).
        /// </summary>
        Document Unlocked(int docid, ref string[] lockedoutdata, ref string strerrmsg)
        {
            Document doc = ServerState.FindDocument(docid);
            if (doc == null)
            {
                strerrmsg = "Document " + docid + " is not in the queue";
                return null;
            }
            if (doc.LockedBy != null && doc.LockedBy != m_sessionid)
            {
                lockedoutdata = new string[] { "1", "1", doc.LockedUser };
                strerrmsg = "Document " + docid + " is locked by " + doc.LockedUser;
                return null;
            }
            lockedoutdata = new string[0];
            return doc;
        }

        bool OpenAndLock(Document doc, ref string strrejectmsg)
        {
            Release();
            doc.LockedBy = m_sessionid;
            doc.LockedUser = m_user == null ? "" : m_user.Name;
            doc.LockedTime = DateTime.Now;
            m_doc = doc;
            m_profile = DocProfile();
            m_savedtemplate = Tpl().Copy();
            if (doc.Reprocess)
            {
                Process();
                doc.Reprocess = false;
            }
            strrejectmsg = doc.Reject ? doc.RejectMessage : "";
            return true;
        }

        #endregion

        #region session

        public int wcfGetVersion()
        {
            return ServerState.Version;
        }

        public int wcfLicenceValidation(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref string strerrmsg)
        {
            linelevelenabled = false;
            strerrmsg = "No DbCapture server licence is installed on this server";
            return 0;
        }

        public int wcfLicenceValidation2(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool pdfsupport, ref string strerrmsg)
        {
            pdfsupport = false;
            return wcfLicenceValidation(ref licensenumber, ref companyname, ref linelevelenabled, ref strerrmsg);
        }

        public int wcfLicenceValidation3(ref string licensenumber, ref string companyname, ref bool linelevelenabled, ref bool ocrenabled, ref bool pdfsupport, ref string strerrmsg)
        {
            ocrenabled = false;
            pdfsupport = false;
            return wcfLicenceValidation(ref licensenumber, ref companyname, ref linelevelenabled, ref strerrmsg);
        }

        public bool wcfEngineInitEx(string dblienvironment, int dbliversion, int cliversion, bool uselocalpath, string server, int port, ref bool usedbase, ref string strerrmsg)
        {
            usedbase = false;
            return true;
        }

        public bool wcfEngineInit2(string dblienvironment, int dbliversion, int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg)
        {
            return true;
        }

        public bool wcfEngineInit(int cliversion, bool uselocalpath, string server, int port, ref string strerrmsg)
        {
            return true;
        }

        public int wcfFileLogon(string username, string password, ref int perms, ref string strerrmsg)
        {
            User user = ServerState.FindUser(username);
            if (user == null || user.Password != password)
            {
                strerrmsg = "Invalid user name or password";
                return 0;
            }
            m_user = user;
            perms = user.Perms;
            lock (ServerState.Sync)
                return m_nextsid++;
        }

        /// <summary>
        /// The DbLogin token is resolved through DbLogin, as another process joins a session by its
        /// SID; the user it names takes the level and permissions this server's users give it.
        /// </summary>
        bool SetLogonToken(string dbliservername, string dbliserverport, string sid, ref string strerrmsg)
        {
            if (string.IsNullOrEmpty(sid))
            {
                strerrmsg = "No DbLogin logon token was given";
                return false;
            }
            string name;
            lock (m_dblogin)
            {
                DbLoginLib.Session session = new DbLoginLib.Session();
                if (!session.Connect(dbliservername, dbliserverport, 514u, 257u, ref strerrmsg) || !session.GrantSession(null, null, sid, false, ref strerrmsg))
                {
                    strerrmsg = "DbLogin does not know the logon token: " + strerrmsg;
                    return false;
                }
                name = session.GetUserName();
            }
            User user = ServerState.FindUser(name);
            if (user == null)
            {
                strerrmsg = "DbLogin user " + name + " is not a user of this server";
                return false;
            }
            m_user = user;
            return true;
        }

        /// <summary>
        /// The server's access level named for the user's level ("Level5"), else none.
        /// </summary>
        AccessLevel UserAccessLevel()
        {
            lock (ServerState.Sync)
                return ServerState.AccessLevels.Find(a => a.Name == "Level" + m_user.Level) ?? new AccessLevel();
        }

        public bool wcfDbLISetLogonTokenEx(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref AccessLevel accesslevel, ref string strerrmsg)
        {
            if (!SetLogonToken(dbliservername, dbliserverport, sid, ref strerrmsg))
                return false;
            accesslevel = UserAccessLevel();
            return true;
        }

        public bool wcfDbLISetLogonToken(string username, string dbliservername, string dbliserverport, string sid, int version, int length, ref int perms, ref string strerrmsg)
        {
            if (!SetLogonToken(dbliservername, dbliserverport, sid, ref strerrmsg))
                return false;
            perms = m_user.Perms;
            return true;
        }

        public void wcfCloseSession()
        {
            lock (ServerState.Sync)
                Release();
            m_user = null;
            m_profile = null;
        }

        public string wcfFileDependances(ref string strerrmsg)
        {
            string s = "";
            foreach (System.Reflection.Assembly a in new[] { typeof(CaptureService).Assembly, typeof(IWCFClient).Assembly })
                s += a.GetName().Name + " " + a.GetName().Version + " (server version " + ServerState.Version + ")\r\n";
            return s;
        }

        public RemoteFileInfo wcfGetFile(DocumentImageRequest pageidx)
        {
            int docid = 0;
            int.TryParse(pageidx.DocIdx, out docid);
            Document doc = ServerState.FindDocument(docid);
            if (doc == null || !doc.Pages.Contains(pageidx.FileName))
                throw new FaultException<DbCapWCFException>(new DbCapWCFException("No page " + pageidx.FileName + " in document " + pageidx.DocIdx), "Page not found");
            string path = Path.Combine(doc.Folder, pageidx.FileName);
            RemoteFileInfo info = new RemoteFileInfo();
            info.FileName = pageidx.FileName;
            info.Length = new FileInfo(path).Length;
            info.FileByteStream = new MemoryStream(File.ReadAllBytes(path));
            info.UserData = pageidx.DocIdx;
            return info;
        }

        #endregion

        #region profiles

        bool GetProfiles(ref List<string[]> profiles, ref string strerrmsg)
        {
            if (m_user == null)
            {
                strerrmsg = "Not logged on";
                return false;
            }
            profiles = ServerState.Profiles.Select(p => new string[] { p.Name, p.DisplayName }).ToList();
            return true;
        }

        public bool wcfDbLIGetProfiles(ref List<string[]> profiles, ref string strerrmsg)
        {
            return GetProfiles(ref profiles, ref strerrmsg);
        }

        public bool wcfFileGetProfiles(ref List<string[]> profiles, ref string strerrmsg)
        {
            return GetProfiles(ref profiles, ref strerrmsg);
        }

        bool SelectProfile(ref string name, ref string strerrmsg)
        {
            if (m_user == null)
            {
                strerrmsg = "Not logged on";
                return false;
            }
            ProfileDef p = ServerState.FindProfile(name);
            if (p == null)
            {
                strerrmsg = "Profile " + name + " does not exist";
                return false;
            }
            m_profile = p;
            name = p.Name;
            return true;
        }

        public bool wcfDbLISelectProfile(ref string name, ref string strerrmsg)
        {
            return SelectProfile(ref name, ref strerrmsg);
        }

        public bool wcfFileSelectProfile(ref string name, ref string strerrmsg)
        {
            return SelectProfile(ref name, ref strerrmsg);
        }

        public bool wcfFileSelectProfile(ref string name, ref string[] profiledata, ref string strerrmsg)
        {
            if (!SelectProfile(ref name, ref strerrmsg))
                return false;
            profiledata = AdmProfileData(m_profile);
            return true;
        }

        public bool wcfDbLISelectProfile(ref string name, ref string[] profiledata, ref string strerrmsg)
        {
            return wcfFileSelectProfile(ref name, ref profiledata, ref strerrmsg);
        }

        public int wcfDbLISelectProfileByName(string name, ref string[] profiledata, ref string strerrmsg)
        {
            return wcfFileSelectProfile(ref name, ref profiledata, ref strerrmsg) ? 1 : 0;
        }

        public int wcfFileSelectProfileByName(string name, ref string[] profiledata, ref string strerrmsg)
        {
            return wcfFileSelectProfile(ref name, ref profiledata, ref strerrmsg) ? 1 : 0;
        }

        public int wcfDbLISelectProfileByName(string name, ref string strerrmsg)
        {
            return SelectProfile(ref name, ref strerrmsg) ? 1 : 0;
        }

        public int wcfFileSelectProfileByName(string name, ref string strerrmsg)
        {
            return SelectProfile(ref name, ref strerrmsg) ? 1 : 0;
        }

        #endregion

        #region opening and closing

        public int wcfOpenFirstAvailableDocument(ref int docid, ref List<string[]> pages, int nfilter, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg)
        {
            if (m_user == null || m_profile == null)
            {
                strerrmsg = m_user == null ? "Not logged on" : "No profile is selected";
                return -1;
            }
            lock (ServerState.Sync)
            {
                Release();
                string wanted = specifieddbcstate;
                ProfileDef selected = m_profile;
                if (bresetcache)
                    m_taken.Clear();
                Predicate<Document> available = d => !d.Deleted && d.LockedBy == null && !d.Reject
                    && string.Equals(d.Profile, selected.Name, StringComparison.OrdinalIgnoreCase)
                    && StateAllowed(d.DbcState, dbcstatesallowed)
                    && (string.IsNullOrEmpty(wanted) || d.DbcState.ToString() == wanted)
                    && (nfilter <= 0 || d.Filter == nfilter);
                Document doc = ServerState.Queue.Find(d => available(d) && !m_taken.Contains(d.Id));
                if (doc == null)
                {
                    m_taken.Clear();
                    doc = ServerState.Queue.Find(available);
                }
                profile = ProfileOptions(selected);
                if (doc == null)
                {
                    strrejectmsg = "";
                    return 0;
                }
                OpenAndLock(doc, ref strrejectmsg);
                m_taken.Add(doc.Id);
                docid = doc.Id;
                pages = PageList(doc);
                return 1;
            }
        }

        public int wcfOpenFirstAvailableDocument(ref int docid, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string specifieddbcstate, bool bresetcache, ref string strrejectmsg, ref string strerrmsg)
        {
            return wcfOpenFirstAvailableDocument(ref docid, ref pages, 0, ref profile, dbcstatesallowed, ref specifieddbcstate, bresetcache, ref strrejectmsg, ref strerrmsg);
        }

        public bool wcfOpenDocumentEx(int docid, ref string profilename, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string[] lockedoutdata, ref string strrejectmsg, ref string strerrmsg)
        {
            if (m_user == null)
            {
                strerrmsg = "Not logged on";
                return false;
            }
            lock (ServerState.Sync)
            {
                Document doc = Unlocked(docid, ref lockedoutdata, ref strerrmsg);
                if (doc == null)
                    return false;
                if (!StateAllowed(doc.DbcState, dbcstatesallowed))
                {
                    strerrmsg = "Document " + docid + " is in state " + doc.DbcState + ", which is not allowed";
                    return false;
                }
                OpenAndLock(doc, ref strrejectmsg);
                profilename = doc.Profile;
                pages = PageList(doc);
                profile = ProfileOptions(DocProfile());
                return true;
            }
        }

        public bool wcfOpenDocument(int docid, ref string profilename, ref List<string[]> pages, ref string[] profile, string dbcstatesallowed, ref string strrejectmsg, ref string strerrmsg)
        {
            string[] lockedoutdata = null;
            return wcfOpenDocumentEx(docid, ref profilename, ref pages, ref profile, dbcstatesallowed, ref lockedoutdata, ref strrejectmsg, ref strerrmsg);
        }

        public bool wcfCloseDocument(ref string strerrmsg)
        {
            lock (ServerState.Sync)
                Release();
            return true;
        }

        #endregion

        #region document data

        /// <summary>
        /// PrimaryData.SetData layout: name, value, display name, format, left, top, width, height,
        /// data location, data type, text.
        /// </summary>
        string[] IdData(string name, string value, string displayname, Box area, string text)
        {
            return new string[] { name, value, displayname, "", area.Left.ToString(), area.Top.ToString(), area.Width.ToString(), area.Height.ToString(), area.Page.ToString(), "1", text };
        }

        public string[] wcfGetPrimaryData()
        {
            RequireDocument();
            Template t = Tpl();
            Box area = t.Zones.ContainsKey("PrimaryId") ? t.Zones["PrimaryId"].Area : new Box();
            return IdData("PrimaryId", m_doc.PrimaryId, "Primary identifier", area, t.Info.Length > 3 ? t.Info[3] : "");
        }

        public string[] wcfGetSecondaryData()
        {
            RequireDocument();
            Template t = Tpl();
            Box area = t.Zones.ContainsKey("SecondaryId") ? t.Zones["SecondaryId"].Area : new Box();
            // SecondaryData.SetData reads the secondary identification on/off flag where the format is.
            string[] data = IdData("SecondaryId", t.Info[0], "Secondary identifier", area, t.Info.Length > 1 ? t.Info[1] : "");
            data[3] = Bool(m_doc.Disambiguate);
            return data;
        }

        static string TypeText(int datatype)
        {
            return datatype == 2 ? "Number" : datatype == 3 ? "Date" : "Text";
        }

        /// <summary>
        /// The anchor fields of a tag: its own pseudo anchor or another tag.
        /// </summary>
        string[] TagAnchorFields(string anchorname, out int category)
        {
            category = 0;
            Template t = Tpl();
            AnchorDef a = t.FindAnchor(anchorname);
            if (a != null)
            {
                // Found where its caption stands in the page text; else its box is all zeros.
                category = AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_PSEUDO;
                Word found = m_doc.Text.Find(w => w.Text == a.Caption);
                Box b = found == null ? new Box(a.Area.Page, 0, 0, 0, 0) : found.Area;
                return new string[] { a.Name, a.Caption, b.Left.ToString(), b.Top.ToString(), b.Width.ToString(), b.Height.ToString(), a.Caption, b.Page.ToString() };
            }
            FieldDef f = DocProfile().Tags.Find(x => string.Equals(x.Name, anchorname, StringComparison.OrdinalIgnoreCase));
            if (f != null)
            {
                category = AnchorCatagoryEnum.ACCEPTABLE_ANCHOR_TAG;
                TagValue v = m_doc.Values[f.Name];
                return new string[] { f.Name, f.DisplayName, v.Area.Left.ToString(), v.Area.Top.ToString(), v.Area.Width.ToString(), v.Area.Height.ToString(), v.Value, v.Area.Page.ToString() };
            }
            // The document id stands where the template's detection text stands in the page text.
            string detection = t.Info[3];
            Word id = detection == "" ? null : m_doc.Text.Find(w => w.Text == detection);
            Box d = id == null ? new Box() : id.Area;
            return new string[] { "", "", d.Left.ToString(), d.Top.ToString(), d.Width.ToString(), d.Height.ToString(), "", d.Page.ToString() };
        }

        /// <summary>
        /// TagData.SetData layout for version 106+ (see TagData.cs).
        /// </summary>
        void AddTag(List<string> a, FieldDef f)
        {
            TagValue v = m_doc.Values[f.Name];
            Template t = Tpl();
            Zone z = null;
            t.Zones.TryGetValue(f.Name, out z);
            bool extracted = z != null && z.Extracted;
            Box ez = z == null ? new Box() : z.Area;
            a.AddRange(new string[] { f.Name, f.DisplayName, v.Value, v.Status.ToString(), v.Message,
                v.Area.Left.ToString(), v.Area.Top.ToString(), v.Area.Width.ToString(), v.Area.Height.ToString(),
                v.Area.Page.ToString(), f.DataType.ToString(), f.Pattern, f.PatternMode.ToString(), Bool(extracted),
                ez.Left.ToString(), ez.Top.ToString(), ez.Width.ToString(), ez.Height.ToString(),
                ez.Page.ToString(), f.DataType.ToString(), z == null ? "0" : z.AutoTemplate.ToString() });
            string anchorname = "";
            t.TagAnchors.TryGetValue(f.Name, out anchorname);
            int category;
            string[] an = TagAnchorFields(anchorname ?? "", out category);
            a.AddRange(new string[] { an[0], an[1], an[2], an[3], an[4], an[5], an[6], category.ToString() });
            a.AddRange(new string[] { "Page " + f.DataLocation, TypeText(f.DataType), f.Hidden.ToString(), f.Options.Count.ToString() });
            foreach (string[] opt in f.Options)
                a.AddRange(opt);
        }

        /// <summary>
        /// DocumentData.GetDataEx layout for version 107+: name, display name, status, message,
        /// primary field status and message, last sheet index, dbc state, reject, primary data,
        /// secondary data, tags, line headers (10 each).
        /// </summary>
        public string[] wcfGetDocumentData()
        {
            RequireDocument();
            ProfileDef p = DocProfile();
            bool hastemplate = p.FindTemplate(m_doc.PrimaryId) != null && Tpl().Zones.Count > 0;
            List<string> a = new List<string> { m_doc.Id.ToString(), p.DisplayName + " " + m_doc.Id, m_doc.Status.ToString(), m_doc.StatusMessage,
                hastemplate ? "0" : "1", hastemplate ? "" : "No template zones for " + m_doc.PrimaryId,
                LastSheetIndex(m_doc).ToString(), m_doc.DbcState.ToString(), Bool(m_doc.Reject) };
            a.AddRange(wcfGetPrimaryData());
            a.AddRange(wcfGetSecondaryData());
            a.Add(p.Tags.Count.ToString());
            foreach (FieldDef f in p.Tags)
                AddTag(a, f);
            a.Add(p.LineHeaders.Count.ToString());
            foreach (FieldDef h in p.LineHeaders)
                a.AddRange(new string[] { h.Name, h.DisplayName, h.DataType.ToString(), h.Flags.ToString(), h.ValidationLevel.ToString(), h.Hidden.ToString(), h.ReadOnly.ToString(), h.PatternAllowOverride.ToString(), h.Pattern, h.PatternMode.ToString() });
            return a.ToArray();
        }

        public void wcfTagSetValue(int tagidx, string strvalue)
        {
            RequireDocument();
            m_doc.Values[TagAt(tagidx).Name].Value = strvalue ?? "";
        }

        /// <summary>
        /// Triples of name, tag index, value; the name wins over the index.
        /// </summary>
        public void wcfTagsSetValues(string[] strdata)
        {
            RequireDocument();
            for (int i = 0; i + 2 < strdata.Length; i += 3)
            {
                int idx = 0;
                if (m_doc.Values.ContainsKey(strdata[i] ?? ""))
                    m_doc.Values[strdata[i]].Value = strdata[i + 2] ?? "";
                else if (int.TryParse(strdata[i + 1], out idx))
                    wcfTagSetValue(idx, strdata[i + 2]);
            }
        }

        /// <summary>
        /// Rows as the profile's line headers in order, missing cells empty.
        /// </summary>
        void NormaliseRow(LineRow row)
        {
            List<FieldDef> headers = DocProfile().LineHeaders;
            LineRow copy = new LineRow();
            foreach (FieldDef h in headers)
            {
                int i = row.Names.FindIndex(n => string.Equals(n, h.Name, StringComparison.OrdinalIgnoreCase));
                copy.Names.Add(h.Name);
                copy.Values.Add(i < 0 || i >= row.Values.Count ? "" : row.Values[i] ?? "");
                copy.CellStatus.Add(i < 0 || i >= row.CellStatus.Count ? 0 : row.CellStatus[i]);
                copy.CellMessages.Add(i < 0 || i >= row.CellMessages.Count ? "" : row.CellMessages[i] ?? "");
            }
            row.Names = copy.Names;
            row.Values = copy.Values;
            row.CellStatus = copy.CellStatus;
            row.CellMessages = copy.CellMessages;
        }

        public void wcfGetLineData2(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<string[]> rowcellstatusmessage, ref List<int[]> rowcelldataentrytype, ref List<int> rowstatus, ref List<string> rowstatusmessage, ref List<int> rowlocation, ref List<int> rowleft, ref List<int> rowtop, ref List<int> rowwidth, ref List<int> rowheight, ref List<int> rowindex, ref List<int[]> rowcelloptionsfrom, ref List<int[]> rowcelloptionsto, ref List<string> optionnames, ref List<string> optionvalues)
        {
            RequireDocument();
            rownames = new List<string[]>(); rowvalues = new List<string[]>(); rowcellstatus = new List<int[]>();
            rowcellstatusmessage = new List<string[]>(); rowcelldataentrytype = new List<int[]>(); rowstatus = new List<int>();
            rowstatusmessage = new List<string>(); rowlocation = new List<int>(); rowleft = new List<int>(); rowtop = new List<int>();
            rowwidth = new List<int>(); rowheight = new List<int>(); rowindex = new List<int>();
            rowcelloptionsfrom = new List<int[]>(); rowcelloptionsto = new List<int[]>();
            optionnames = new List<string>(); optionvalues = new List<string>();
            int n = 0;
            // First the data entry row (activity 0): the empty row a new line starts from.
            LineRow entry = new LineRow();
            foreach (LineRow row in new[] { entry }.Concat(m_doc.Lines))
            {
                NormaliseRow(row);
                int cells = row.Names.Count;
                rownames.Add(row.Names.ToArray());
                rowvalues.Add(row.Values.ToArray());
                rowcellstatus.Add(row.CellStatus.ToArray());
                rowcellstatusmessage.Add(row.CellMessages.ToArray());
                rowcelldataentrytype.Add(new int[cells]);
                rowstatus.Add(row.Status);
                rowstatusmessage.Add(row.Message);
                rowlocation.Add(row.Area.Page);
                rowleft.Add(row.Area.Left);
                rowtop.Add(row.Area.Top);
                rowwidth.Add(row.Area.Width);
                rowheight.Add(row.Area.Height);
                rowindex.Add(row == entry ? 0 : ++n);
                rowcelloptionsfrom.Add(Enumerable.Repeat(-1, cells).ToArray());
                rowcelloptionsto.Add(Enumerable.Repeat(-1, cells).ToArray());
            }
        }

        public void wcfGetLineData(ref List<string[]> rownames, ref List<string[]> rowvalues, ref List<int[]> rowcellstatus, ref List<int> rowstatus)
        {
            List<string[]> msgs = null; List<int[]> types = null; List<string> rowmsgs = null; List<int> loc = null, l = null, t = null, w = null, h = null, idx = null;
            List<int[]> from = null, to = null; List<string> on = null, ov = null;
            wcfGetLineData2(ref rownames, ref rowvalues, ref rowcellstatus, ref msgs, ref types, ref rowstatus, ref rowmsgs, ref loc, ref l, ref t, ref w, ref h, ref idx, ref from, ref to, ref on, ref ov);
            // This older layout has no activity list, so it carries the data rows only.
            rownames.RemoveAt(0); rowvalues.RemoveAt(0); rowcellstatus.RemoveAt(0); rowstatus.RemoveAt(0);
        }

        static T At<T>(List<T> list, int i, T dflt)
        {
            return list != null && i < list.Count && list[i] != null ? list[i] : dflt;
        }

        public void wcfSetLineDataCOMSupport3(bool bsyncdotnet, List<string[]> rownames, List<string[]> rowvalues, List<int[]> rowcellstatus, List<string[]> rowcellstatusmessage, List<int> rowstatus, List<string> rowstatusmessage, List<int> rowlocations, List<int> rowlefts, List<int> rowtops, List<int> rowwidths, List<int> rowheights)
        {
            RequireDocument();
            List<LineRow> rows = new List<LineRow>();
            for (int i = 0; i < (rownames == null ? 0 : rownames.Count); i++)
            {
                LineRow row = new LineRow();
                row.Names = rownames[i].ToList();
                row.Values = At(rowvalues, i, new string[0]).ToList();
                row.CellStatus = At(rowcellstatus, i, new int[0]).ToList();
                row.CellMessages = At(rowcellstatusmessage, i, new string[0]).ToList();
                row.Status = At(rowstatus, i, 0);
                row.Message = At(rowstatusmessage, i, "");
                row.Area = new Box(At(rowlocations, i, 0), At(rowlefts, i, 0), At(rowtops, i, 0), At(rowwidths, i, 0), At(rowheights, i, 0));
                NormaliseRow(row);
                rows.Add(row);
            }
            m_doc.Lines = rows;
        }

        public void wcfSetLineDataCOMSupport(List<string[]> rownames, List<string[]> rowvalues)
        {
            wcfSetLineDataCOMSupport3(false, rownames, rowvalues, null, null, null, null, null, null, null, null, null);
        }

        public void wcfLineDataCellInMostError(out int state, out int rowidx, out int colidx, out string name)
        {
            RequireDocument();
            state = 0; rowidx = -1; colidx = -1; name = "";
            for (int r = 0; r < m_doc.Lines.Count; r++)
                for (int c = 0; c < m_doc.Lines[r].CellStatus.Count; c++)
                    if (m_doc.Lines[r].CellStatus[c] > state)
                    {
                        state = m_doc.Lines[r].CellStatus[c]; rowidx = r; colidx = c; name = m_doc.Lines[r].Names[c];
                    }
        }

        /// <summary>
        /// Groups of candidates: one per tag read from the page as loaded, that reading and where it sits.
        /// </summary>
        public bool wcfGetCandidates(ref string[] arrcandidates, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            List<string> a = new List<string>();
            List<KeyValuePair<string, TagValue>> held = m_doc.Read.Where(kv => kv.Value.Value != "").ToList();
            a.Add(held.Count.ToString());
            foreach (var kv in held)
                a.AddRange(new string[] { kv.Key, kv.Value.Value, "1", kv.Value.Value, kv.Value.Area.Left.ToString(), kv.Value.Area.Top.ToString(), kv.Value.Area.Width.ToString(), kv.Value.Area.Height.ToString() });
            arrcandidates = a.ToArray();
            return true;
        }

        #endregion

        #region validation and document actions

        /// <summary>
        /// Checks one value against its definition: required (needs input), data type, pattern (mode 1 error,
        /// 2 warning) and listed options (warning). Returns a StatusCode value.
        /// </summary>
        static int Check(FieldDef f, string value, out string message)
        {
            message = "";
            value = value ?? "";
            if (value.Trim() == "")
            {
                if (!f.Required)
                    return (int)StatusCode.APPEARS_OKAY;
                message = f.DisplayName + ": a value is required";
                return (int)StatusCode.NEEDS_USER_INPUT;
            }
            double num;
            DateTime date;
            if (f.DataType == 2 && !double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out num))
            {
                message = f.DisplayName + ": " + value + " is not a number";
                return (int)StatusCode.VALIDATION_ERROR;
            }
            if (f.DataType == 3 && !DateTime.TryParseExact(value, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                message = f.DisplayName + ": " + value + " is not a date (dd/mm/yyyy)";
                return (int)StatusCode.VALIDATION_ERROR;
            }
            if (f.PatternMode > 0 && f.Pattern != "" && !Regex.IsMatch(value, f.Pattern))
            {
                message = f.DisplayName + ": " + value + " does not match " + f.Pattern;
                return f.PatternMode == 2 ? (int)StatusCode.VALIDATION_WARNING : (int)StatusCode.VALIDATION_ERROR;
            }
            if (f.Options.Count > 0 && !f.Options.Any(o => o.Length > 1 && o[1] == value))
            {
                message = f.DisplayName + ": " + value + " is not one of the listed options";
                return (int)StatusCode.VALIDATION_WARNING;
            }
            return (int)StatusCode.APPEARS_OKAY;
        }

        /// <summary>
        /// Sets every tag's and line cell's status and message; the document gets the worst one.
        /// </summary>
        int ValidateDocument()
        {
            ProfileDef p = DocProfile();
            int worst = 0;
            string worstmsg = "";
            foreach (FieldDef f in p.Tags)
            {
                TagValue v = m_doc.Values[f.Name];
                v.Status = Check(f, v.Value, out v.Message);
                if (v.Status > worst) { worst = v.Status; worstmsg = v.Message; }
            }
            if (p.LineLevelEnabled == 1)
            {
                foreach (LineRow row in m_doc.Lines)
                {
                    NormaliseRow(row);
                    row.Status = 0;
                    row.Message = "";
                    for (int c = 0; c < row.Names.Count; c++)
                    {
                        string msg;
                        row.CellStatus[c] = Check(p.LineHeaders[c], row.Values[c], out msg);
                        row.CellMessages[c] = msg;
                        if (row.CellStatus[c] > row.Status) { row.Status = row.CellStatus[c]; row.Message = msg; }
                    }
                    if (row.Status > worst) { worst = row.Status; worstmsg = row.Message; }
                }
            }
            // A field still needing input counts as a validation error for the document.
            m_doc.Status = Math.Min(worst, (int)StatusCode.VALIDATION_ERROR);
            m_doc.StatusMessage = worstmsg;
            return worst;
        }

        public bool wcfValidate(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            ValidateDocument();
            return true;
        }

        /// <summary>
        /// 4: errors remain; 3: warnings, accept again with nstate 5 to override; 5: accepted, the
        /// document moves on to "to be exported"; it stays the session's document (the client reloads
        /// and pushes it after accepting) until the next open or close.
        /// </summary>
        public int wcfAccept(ref string strrejectmsg, int nstate, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return 0;
            int worst = ValidateDocument();
            if (worst >= (int)StatusCode.VALIDATION_ERROR)
            {
                strerrmsg = m_doc.StatusMessage;
                return 4;
            }
            if (worst == (int)StatusCode.VALIDATION_WARNING && nstate != 5)
            {
                strerrmsg = m_doc.StatusMessage;
                return 3;
            }
            string holdmsg = TotalAgainstLines();
            if (holdmsg != "")
            {
                m_doc.Reject = true;
                m_doc.RejectMessage = holdmsg;
                strrejectmsg = holdmsg;
                return 2;
            }
            lock (ServerState.Sync)
            {
                m_doc.DbcState = Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED;
                m_doc.Reject = false;
                m_doc.RejectMessage = "";
            }
            return 5;
        }

        /// <summary>
        /// The accept-time business rule: with line level on, a "Total" tag must equal the sum of
        /// the "LineTotal" cells; otherwise the reason for placing the document on hold, else "".
        /// </summary>
        string TotalAgainstLines()
        {
            TagValue total;
            double tagtotal, linesum = 0, cell;
            if (DocProfile().LineLevelEnabled != 1 || m_doc.Lines.Count == 0 || !m_doc.Values.TryGetValue("Total", out total)
                || !double.TryParse(total.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tagtotal))
                return "";
            foreach (LineRow row in m_doc.Lines)
            {
                int i = row.Names.FindIndex(n => string.Equals(n, "LineTotal", StringComparison.OrdinalIgnoreCase));
                if (i < 0)
                    return "";
                if (double.TryParse(row.Values[i], NumberStyles.Number, CultureInfo.InvariantCulture, out cell))
                    linesum += cell;
            }
            return Math.Abs(tagtotal - linesum) < 0.005 ? "" : "Rejected: total does not match the lines";
        }

        public bool wcfOnHold(string message, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            m_doc.Reject = true;
            m_doc.RejectMessage = message ?? "";
            return true;
        }

        public bool wcfReinstate(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (!m_doc.Reject)
            {
                strerrmsg = "Document " + m_doc.Id + " is not on hold";
                return false;
            }
            m_doc.Reject = false;
            m_doc.RejectMessage = "";
            return true;
        }

        public bool wcfDelete(string message, ref int deletestatus, ref string deletestatusmsg, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (string.IsNullOrEmpty(message))
            {
                strerrmsg = "A reason is needed to delete a document";
                return false;
            }
            lock (ServerState.Sync)
            {
                m_doc.Deleted = true;
                m_doc.DeleteReason = message;
                deletestatus = 0;
                deletestatusmsg = "Document " + m_doc.Id + " deleted: " + message;
            }
            return true;
        }

        public bool wcfSetRotation(int posidx, int value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            if (posidx < 1 || posidx > m_doc.Pages.Count || value < 0 || value > 3)
            {
                strerrmsg = "Cannot rotate page " + posidx + " to " + value;
                return false;
            }
            m_doc.Rotations[posidx - 1] = value;
            return true;
        }

        /// <summary>
        /// Keeps the document's tag values as the template's user data; reprocessing fills empty
        /// tags from it.
        /// </summary>
        public bool wcfSetUserData(ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Template t = Tpl();
            t.UserValues = m_doc.Values.Where(kv => kv.Value.Value != "").ToDictionary(kv => kv.Key, kv => kv.Value.Value, StringComparer.OrdinalIgnoreCase);
            return true;
        }

        public bool wcfSetDisambiguateFlag(bool enabled, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            m_doc.Disambiguate = enabled;
            return true;
        }

        /// <summary>
        /// Dot-matrix print is the template's extraction type 1; the document is processed again.
        /// </summary>
        public bool wcfSetDotMatrix(bool value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            Tpl().ExtractType = value ? 1 : 0;
            m_doc.Reprocess = true;
            return true;
        }

        public bool wcfSetImageMode(bool value, ref string strerrmsg)
        {
            if (NoDocument(ref strerrmsg))
                return false;
            m_doc.ImageMode = value;
            m_doc.Reprocess = true;
            return true;
        }

        public int wcfGetReprocessImageMode()
        {
            RequireDocument();
            return m_doc.ImageMode ? 1 : 0;
        }

        #endregion

        #region queue administration (admQueue)

        /// <summary>
        /// The 35 newline-separated fields admQueue.AddQueue reads.
        /// </summary>
        static string QueueHeader(Document d)
        {
            Template t = ServerState.FindProfile(d.Profile).FindTemplate(d.PrimaryId);
            if (!Stored(t))
                t = null;
            string[] f = Enumerable.Repeat("", 35).ToArray();
            f[0] = d.Id.ToString(); f[1] = d.Id.ToString(); f[2] = d.ScannerProfile; f[3] = d.Profile; f[4] = "1"; f[5] = "100"; f[6] = "0";
            f[7] = d.DateScanned; f[8] = d.DateScanned; f[9] = t == null ? "0" : "1"; f[10] = d.Pages.Count.ToString();
            f[13] = d.PrimaryId; f[14] = t == null ? "" : t.Info[4]; f[15] = t == null ? "" : t.Info[0];
            f[21] = t == null ? "" : t.Info[1]; f[23] = t == null ? "" : t.Info[5];
            f[29] = "1"; f[30] = d.Status.ToString(); f[31] = d.Status > 0 ? "1" : "0"; f[32] = "0";
            f[33] = d.Reject ? "1" : "0"; f[34] = d.DbcState.ToString();
            return string.Join("\n", f);
        }

        static bool GetQueue(ref string[] queue, ref string[] documents, ref string[] profiles)
        {
            List<Document> docs = ServerState.Queue.Where(d => !d.Deleted).ToList();
            queue = docs.Select(QueueHeader).ToArray();
            documents = docs.Select(d => string.Join("\n", new string[] { d.Status.ToString(), d.StatusMessage }
                .Concat(d.Values.SelectMany(kv => new string[] { kv.Key, kv.Value.Value, kv.Value.Status.ToString(), kv.Value.Message })))).ToArray();
            profiles = docs.Select(d => string.Join("\n", ServerState.FindProfile(d.Profile).Tags
                .SelectMany(f => new string[] { f.Name, f.DisplayName, f.DataType.ToString(), f.DataLocation.ToString(), f.Hidden.ToString() }))).ToArray();
            return true;
        }

        public bool wcfGetQueue(ref string[] queue, ref string[] documents, ref string[] profiles, ref string strerrmsg)
        {
            lock (ServerState.Sync)
                return GetQueue(ref queue, ref documents, ref profiles);
        }

        /// <summary>
        /// Failed entries are those the background processor gave a negative state; they go back
        /// to "to be checked".
        /// </summary>
        static void ResetFailed()
        {
            foreach (Document d in ServerState.Queue.Where(d => d.DbcState < 0))
                d.DbcState = Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED;
        }

        public bool wcfResetQueueFailedEntries(ref string[] queue, ref string[] documents, ref string[] profiles, ref string strerrmsg)
        {
            lock (ServerState.Sync)
            {
                ResetFailed();
                return GetQueue(ref queue, ref documents, ref profiles);
            }
        }

        /// <summary>
        /// Releases every lock not held by this session.
        /// </summary>
        public bool wcfResetQueueAllEntries(ref string[] queue, ref string[] documents, ref string[] profiles, ref string strerrmsg)
        {
            lock (ServerState.Sync)
            {
                foreach (Document d in ServerState.Queue.Where(d => d.LockedBy != m_sessionid))
                    d.LockedBy = null;
                ResetFailed();
                return GetQueue(ref queue, ref documents, ref profiles);
            }
        }

        public bool wcfSQLResetFailedEntries(ref string strerrmsg)
        {
            lock (ServerState.Sync)
                ResetFailed();
            return true;
        }

        /// <summary>
        /// The selected profile's documents; tags are form-feed separated in profile field order.
        /// </summary>
        public int wcfSQLGetQueue2(ref int dbcstate, ref bool rejected, ref int[] docids, ref int[] dbcstates, ref bool[] onholds, ref string[] onholdmsgs, ref int[] pagecounts, ref int[] datastates, ref string[] datastatemsgs, ref string[] datesscanned, ref string[] primarytemplateids, ref string[] primarytemplatetexts, ref int[] secondarytemplateids, ref string[] secondarytemplatetexts, ref int[] templatetypes, ref string[] templatetypedisplays, ref string[] docs, ref string strerrmsg)
        {
            if (m_profile == null)
            {
                strerrmsg = "No profile is selected";
                return -1;
            }
            ProfileDef p = m_profile;
            List<Document> list;
            lock (ServerState.Sync)
                list = ServerState.Queue.Where(d => !d.Deleted && string.Equals(d.Profile, p.Name, StringComparison.OrdinalIgnoreCase)).ToList();
            Func<Document, Template> tpl = d => p.FindTemplate(d.PrimaryId) ?? new Template();
            docids = list.Select(d => d.Id).ToArray();
            dbcstates = list.Select(d => d.DbcState).ToArray();
            onholds = list.Select(d => d.Reject).ToArray();
            onholdmsgs = list.Select(d => d.RejectMessage).ToArray();
            pagecounts = list.Select(d => d.Pages.Count).ToArray();
            datastates = list.Select(d => d.Status).ToArray();
            datastatemsgs = list.Select(d => d.StatusMessage).ToArray();
            datesscanned = list.Select(d => d.DateScanned).ToArray();
            primarytemplateids = list.Select(d => d.PrimaryId).ToArray();
            primarytemplatetexts = list.Select(d => tpl(d).Info[3]).ToArray();
            secondarytemplateids = list.Select(d => { int n; int.TryParse(tpl(d).Info[0], out n); return n; }).ToArray();
            secondarytemplatetexts = list.Select(d => tpl(d).Info[1]).ToArray();
            templatetypes = list.Select(d => { int n; int.TryParse(tpl(d).Info[4], out n); return n; }).ToArray();
            templatetypedisplays = list.Select(d => "Type " + tpl(d).Info[4]).ToArray();
            docs = list.Select(d => string.Join("\f", p.Tags.Select(f => d.Values[f.Name].Value))).ToArray();
            return list.Count;
        }

        public int wcfSQLGetQueue(ref int dbcstate, ref bool rejected, ref int[] docids, ref int[] dbcstates, ref bool[] onholds, ref string[] onholdmsgs, ref int[] pagecounts, ref int[] datastates, ref string[] datastatemsgs, ref string[] datesscanned, ref string[] docs, ref string strerrmsg)
        {
            string[] a = null, b = null, c = null, e = null; int[] f = null, g = null;
            return wcfSQLGetQueue2(ref dbcstate, ref rejected, ref docids, ref dbcstates, ref onholds, ref onholdmsgs, ref pagecounts, ref datastates, ref datastatemsgs, ref datesscanned, ref a, ref b, ref f, ref c, ref g, ref e, ref docs, ref strerrmsg);
        }

        #endregion
    }
}
