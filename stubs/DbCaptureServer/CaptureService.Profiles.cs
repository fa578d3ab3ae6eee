// Stand-in for the DbCapture capture server's profile manager side: the server's profiles handed out
// and taken back as DbCapCommon.Profile, their template detection types, the server's folders and the
// candidate references listed in the sample folder's candidates.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DbCapCommon;

namespace DbCaptureServer
{
    public partial class CaptureService
    {
        #region profile manager

        /// <summary>
        /// What a Profile carries of a ProfileDef: fields, line headers, states and reasons.
        /// </summary>
        static Profile ProfileFrom(ProfileDef p)
        {
            Profile profile = new Profile { Name = p.Name, DisplayName = p.DisplayName, OCREnabled = p.OcrEnabled, LineLevelEnabled = p.LineLevelEnabled };
            profile.OnHoldReasons.AddRange(p.OnHoldReasons);
            profile.DeleteReasons.AddRange(p.DeleteReasons);
            foreach (StateText s in p.States)
                profile.DbcStates.Add(new dbcState { State = s.State, TbcDisplayMessage = s.TbcText, OnHoldDisplayMessage = s.OnHoldText });
            foreach (FieldDef f in p.Tags)
                profile.Fields.Add(new Field { Name = f.Name, DisplayName = f.DisplayName, DataType = f.DataType, DataLocation = f.DataLocation, Hidden = f.Hidden,
                    Pattern = f.Pattern, Patternmode = f.PatternMode, PatternAllowOverride = f.PatternAllowOverride });
            foreach (FieldDef h in p.LineHeaders)
                profile.LineHeaders.Add(new LineHeader { Name = h.Name, DisplayName = h.DisplayName, DataType = h.DataType, Flags = h.Flags, Hidden = h.Hidden,
                    ReadOnlyData = h.ReadOnly, InternalValidationLevel = h.ValidationLevel, Pattern = h.Pattern, PatternMode = h.PatternMode, PatternAllowOverride = h.PatternAllowOverride });
            return profile;
        }

        /// <summary>
        /// One detection type per template type the profile's templates use (info: type, country),
        /// searching for the detection texts of its templates.
        /// </summary>
        static TemplateDetectTypes DetectionFrom(ProfileDef p)
        {
            TemplateDetectTypes types = new TemplateDetectTypes();
            foreach (IGrouping<string, Template> g in p.Templates.GroupBy(t => t.Info[4]).OrderBy(g => g.Key))
            {
                TemplateDetectType type = new TemplateDetectType { TemplateType = g.Key, Format = "TEXT", DisplayName = "Type " + g.Key, Country = g.First().Info[5] };
                type.SearchStrings.AddRange(g.Select(t => t.Info[3]).Where(s => s != ""));
                types.TemplateDetecTypes.Add(type);
            }
            return types;
        }

        /// <summary>
        /// The server's definition of that name, or a new one. What a Profile does not carry over
        /// the wire (required, options, pattern mode, line header flags) stays the server's.
        /// </summary>
        static FieldDef FieldNamed(List<FieldDef> fields, string name)
        {
            FieldDef f = fields.Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)) ?? new FieldDef();
            f.Name = name;
            return f;
        }

        /// <summary>
        /// Sets the server's profile from a saved Profile; its templates stay.
        /// </summary>
        static void SaveProfile(ProfileDef p, Profile profile)
        {
            p.DisplayName = profile.DisplayName;
            p.OcrEnabled = profile.OCREnabled;
            p.LineLevelEnabled = profile.LineLevelEnabled;
            p.OnHoldReasons = profile.OnHoldReasons.ToList();
            p.DeleteReasons = profile.DeleteReasons.ToList();
            p.States = profile.DbcStates.Select(s => new StateText { State = s.State, TbcText = s.TbcDisplayMessage, OnHoldText = s.OnHoldDisplayMessage }).ToList();
            List<FieldDef> tags = p.Tags;
            p.Tags = profile.Fields.Select(f =>
            {
                FieldDef d = FieldNamed(tags, f.Name);
                d.DisplayName = f.DisplayName; d.DataType = f.DataType; d.DataLocation = f.DataLocation; d.Hidden = f.Hidden;
                d.Pattern = f.Pattern; d.PatternAllowOverride = f.PatternAllowOverride;
                return d;
            }).ToList();
            List<FieldDef> headers = p.LineHeaders;
            p.LineHeaders = profile.LineHeaders.Select(h =>
            {
                FieldDef d = FieldNamed(headers, h.Name);
                d.DisplayName = h.DisplayName; d.DataType = h.DataType; d.Hidden = h.Hidden; d.ReadOnly = h.ReadOnlyData;
                d.ValidationLevel = h.InternalValidationLevel; d.Pattern = h.Pattern; d.PatternAllowOverride = h.PatternAllowOverride;
                return d;
            }).ToList();
        }

        /// <summary>
        /// Gives the document a value for each of the profile's fields it lacks and, with tabletags,
        /// each line row a cell for each line header it lacks; true when it changed.
        /// </summary>
        static bool AddMissingTags(Document d, Profile profile, bool tabletags)
        {
            bool changed = false;
            foreach (Field f in profile.Fields.Where(f => !d.Values.ContainsKey(f.Name)))
            {
                d.Values[f.Name] = new TagValue { Area = new Box(f.DataLocation, 0, 0, 0, 0) };
                changed = true;
            }
            if (!tabletags)
                return changed;
            foreach (LineRow row in d.Lines)
                foreach (LineHeader h in profile.LineHeaders.Where(h => !row.Names.Contains(h.Name, StringComparer.OrdinalIgnoreCase)))
                {
                    row.Names.Add(h.Name);
                    row.Values.Add("");
                    row.CellStatus.Add(0);
                    row.CellMessages.Add("");
                    changed = true;
                }
            return changed;
        }

        bool NotLoggedOn(ref string strerrmsg)
        {
            if (m_user != null)
                return false;
            strerrmsg = "Not logged on";
            return true;
        }

        public int wcfGetProfiles(out List<Profile> profiles, out List<TemplateDetectTypes> templatedetection, ref string strerrmsg)
        {
            profiles = new List<Profile>();
            templatedetection = new List<TemplateDetectTypes>();
            if (NotLoggedOn(ref strerrmsg))
                return -1;
            lock (ServerState.Sync)
            {
                profiles = ServerState.Profiles.Select(ProfileFrom).ToList();
                templatedetection = ServerState.Profiles.Select(DetectionFrom).ToList();
            }
            return profiles.Count;
        }

        /// <summary>
        /// The profiles with the server's folders (profiles and templates come from the sample
        /// folder, documents live under the page folder) and the candidate references.
        /// </summary>
        public int wcfGetSupportDataForProfileMgr(out string profilesdir, out string queuedir, out string templatedir, out string dbformdir, out string dbformcmd, out string postcapturedir, out List<Profile> profiles, out List<TemplateDetectTypes> templatedetections, out Candidates candidaterefs, out List<string> dbformsriptnames, out bool usedbase, ref string strerrmsg)
        {
            profilesdir = ServerState.Folder;
            queuedir = ServerState.PageFolder;
            templatedir = ServerState.Folder;
            dbformdir = "";
            dbformcmd = "";
            postcapturedir = "";
            candidaterefs = new Candidates();
            dbformsriptnames = new List<string>();
            usedbase = false;
            int count = wcfGetProfiles(out profiles, out templatedetections, ref strerrmsg);
            if (count < 0)
                return count;
            string candidates = Path.Combine(ServerState.Folder, "candidates.txt");
            if (File.Exists(candidates) && !candidaterefs.Read(candidates, ref strerrmsg))
                return -1;
            return count;
        }

        /// <summary>
        /// Adds the profile or replaces the one of that name. The detection types are taken from
        /// the templates the server holds, so the ones given are not kept.
        /// </summary>
        public bool wcfSaveProfile(Profile profile, TemplateDetectTypes templatedection, ref string strerrmsg)
        {
            if (NotLoggedOn(ref strerrmsg))
                return false;
            if (profile == null || string.IsNullOrEmpty(profile.Name))
            {
                strerrmsg = "Invalid profile name";
                return false;
            }
            lock (ServerState.Sync)
            {
                ProfileDef p = ServerState.FindProfile(profile.Name);
                if (p == null)
                {
                    p = new ProfileDef { Name = profile.Name };
                    ServerState.Profiles.Add(p);
                }
                SaveProfile(p, profile);
            }
            return true;
        }

        public bool wcfSaveProfile2(Profile profile, TemplateDetectTypes templatedection, bool bforcesavetplconfig, ref string strerrmsg)
        {
            return wcfSaveProfile(profile, templatedection, ref strerrmsg);
        }

        /// <summary>
        /// A profile whose documents are still in the queue is kept.
        /// </summary>
        public bool wcfDeleteProfile(Profile profile, ref string strerrmsg)
        {
            if (NotLoggedOn(ref strerrmsg))
                return false;
            string name = profile == null ? "" : profile.Name;
            lock (ServerState.Sync)
            {
                ProfileDef p = ServerState.FindProfile(name);
                if (p == null)
                {
                    strerrmsg = "Profile " + name + " does not exist";
                    return false;
                }
                if (ServerState.Queue.Any(d => !d.Deleted && string.Equals(d.Profile, p.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    strerrmsg = "Profile " + p.Name + " still has documents in the queue";
                    return false;
                }
                ServerState.Profiles.Remove(p);
                if (m_profile == p)
                    m_profile = null;
            }
            return true;
        }

        /// <summary>
        /// Brings the profile's queue documents to its fields; returns how many changed.
        /// </summary>
        public int wcfUpdateProfile(Profile objprofile, ref string strerrmsg)
        {
            if (NotLoggedOn(ref strerrmsg))
                return -1;
            lock (ServerState.Sync)
                return ServerState.Queue.Where(d => !d.Deleted && string.Equals(d.Profile, objprofile.Name, StringComparison.OrdinalIgnoreCase))
                    .Count(d => AddMissingTags(d, objprofile, false));
        }

        /// <summary>
        /// Brings one document (named by its id) to the profile's fields and line headers; returns 1
        /// when it changed, 0 when it had them all.
        /// </summary>
        public int wcfUpdateDocumentAddTableTags(Profile objprofile, string strdocname, ref string strerrmsg)
        {
            if (NotLoggedOn(ref strerrmsg))
                return -1;
            int docid = 0;
            int.TryParse(strdocname, out docid);
            lock (ServerState.Sync)
            {
                Document doc = ServerState.FindDocument(docid);
                if (doc == null || !string.Equals(doc.Profile, objprofile.Name, StringComparison.OrdinalIgnoreCase))
                {
                    strerrmsg = "Document " + strdocname + " of profile " + objprofile.Name + " does not exist";
                    return -1;
                }
                return AddMissingTags(doc, objprofile, true) ? 1 : 0;
            }
        }

        #endregion
    }
}
