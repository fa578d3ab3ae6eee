// Stand-in for the DbCapture capture server's store: profiles, queue and templates kept in memory,
// loaded at start from the tab-separated files of the sample folder. Each document's page text (its
// values, line words and printed labels, each with its box) is fixed as loaded and drawn into its pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace DbCaptureServer
{
    public class User
    {
        public string Name = "";
        public string Password = "";
        public int Perms = 0;
        public int Level = 1;
    }

    public class StateText
    {
        public int State = 0;
        public string TbcText = "";
        public string OnHoldText = "";
    }

    public class FieldDef
    {
        public string Name = "";
        public string DisplayName = "";
        public int DataType = 1;
        public int DataLocation = 1;
        public int Flags = 0;
        public int ValidationLevel = 0;
        public int Hidden = 0;
        public int ReadOnly = 0;
        public string Pattern = "";
        public int PatternMode = 0;
        public int PatternAllowOverride = 0;
        public bool Required = false;
        public List<string[]> Options = new List<string[]>();
    }

    public class Box
    {
        public int Page = 1;
        public int Left = 0;
        public int Top = 0;
        public int Width = 0;
        public int Height = 0;

        public Box() { }
        public Box(int page, int left, int top, int width, int height)
        {
            Page = page; Left = left; Top = top; Width = width; Height = height;
        }
        public Box Copy() { return (Box)MemberwiseClone(); }
    }

    public class AnchorDef
    {
        public string Name = "";
        public string Caption = "";
        public Box Area = new Box();
        public Box Intercept = new Box();
        public AnchorDef Copy()
        {
            AnchorDef a = (AnchorDef)MemberwiseClone();
            a.Area = Area.Copy();
            a.Intercept = Intercept.Copy();
            return a;
        }
    }

    public class Zone
    {
        public Box Area = new Box();
        public int AutoTemplate = 0;
        public bool Extracted = false;
        public Zone Copy()
        {
            Zone z = (Zone)MemberwiseClone();
            z.Area = Area.Copy();
            return z;
        }
    }

    /// <summary>
    /// One template of a profile, found by the primary id of the documents it reads.
    /// </summary>
    public class Template
    {
        public string PrimaryId = "";
        public string[] Info = new string[] { "0", "", "", "", "1", "", "0" };
        public Dictionary<string, Zone> Zones = new Dictionary<string, Zone>(StringComparer.OrdinalIgnoreCase);
        public List<AnchorDef> Anchors = new List<AnchorDef>();
        public Dictionary<string, string> TagAnchors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<int, Box> Tables = new Dictionary<int, Box>();
        public Dictionary<int, Dictionary<string, Box>> Columns = new Dictionary<int, Dictionary<string, Box>>();
        public Dictionary<string, string> TableAnchors = new Dictionary<string, string>();
        public string FilterAnchor = "";
        public int FilterInclusive = 0;
        public int FilterPageExtract = 0;
        public int[] Main = new int[] { 0, 0, 0 };
        public string[] LineProps = new string[] { "0", "0", "0", "", "" };
        public List<string[]> HeaderConditions = new List<string[]>();
        public List<string[]> FooterConditions = new List<string[]>();
        public List<string[]> Rules = new List<string[]>();
        public Dictionary<int, int[]> TableLocations = new Dictionary<int, int[]>();
        public int ExtractType = 0;
        public Dictionary<string, string> UserValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public AnchorDef FindAnchor(string name)
        {
            return Anchors.Find(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Template Copy()
        {
            Template t = (Template)MemberwiseClone();
            t.Info = (string[])Info.Clone();
            t.Zones = new Dictionary<string, Zone>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in Zones) t.Zones[kv.Key] = kv.Value.Copy();
            t.Anchors = Anchors.Select(a => a.Copy()).ToList();
            t.TagAnchors = new Dictionary<string, string>(TagAnchors, StringComparer.OrdinalIgnoreCase);
            t.Tables = Tables.ToDictionary(kv => kv.Key, kv => kv.Value.Copy());
            t.Columns = Columns.ToDictionary(kv => kv.Key, kv => kv.Value.ToDictionary(c => c.Key, c => c.Value.Copy()));
            t.TableAnchors = new Dictionary<string, string>(TableAnchors);
            t.Main = (int[])Main.Clone();
            t.LineProps = (string[])LineProps.Clone();
            t.HeaderConditions = new List<string[]>(HeaderConditions);
            t.FooterConditions = new List<string[]>(FooterConditions);
            t.Rules = new List<string[]>(Rules);
            t.TableLocations = new Dictionary<int, int[]>(TableLocations);
            t.UserValues = new Dictionary<string, string>(UserValues, StringComparer.OrdinalIgnoreCase);
            return t;
        }
    }

    public class ProfileDef
    {
        public string Name = "";
        public string DisplayName = "";
        public int OcrEnabled = 1;
        public int LineLevelEnabled = 0;
        public List<string> OnHoldReasons = new List<string>();
        public List<string> DeleteReasons = new List<string>();
        public List<StateText> States = new List<StateText>();
        public List<FieldDef> Tags = new List<FieldDef>();
        public List<FieldDef> LineHeaders = new List<FieldDef>();
        public List<Template> Templates = new List<Template>();

        public Template FindTemplate(string primaryid)
        {
            return Templates.Find(t => string.Equals(t.PrimaryId, primaryid, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A piece of text printed on a page, where it sits.
    /// </summary>
    public class Word
    {
        public string Text = "";
        public Box Area = new Box();
    }

    public class TagValue
    {
        public string Value = "";
        public int Status = 0;
        public string Message = "";
        public Box Area = new Box();
        public TagValue Copy()
        {
            TagValue v = (TagValue)MemberwiseClone();
            v.Area = Area.Copy();
            return v;
        }
    }

    public class LineRow
    {
        public List<string> Names = new List<string>();
        public List<string> Values = new List<string>();
        public List<int> CellStatus = new List<int>();
        public List<string> CellMessages = new List<string>();
        public int Status = 0;
        public string Message = "";
        public Box Area = new Box();
    }

    public class Document
    {
        public int Id = 0;
        public string Profile = "";
        public string ScannerProfile = "";
        public int DbcState = 1;
        public bool Reject = false;
        public string RejectMessage = "";
        public string PrimaryId = "";
        public int Filter = 0;
        public string DateScanned = "";
        public string Folder = "";
        public List<string> Pages = new List<string>();
        public List<int> Rotations = new List<int>();
        public Dictionary<string, TagValue> Values = new Dictionary<string, TagValue>(StringComparer.OrdinalIgnoreCase);
        public List<LineRow> Lines = new List<LineRow>();
        public int Status = 0;
        public string StatusMessage = "";
        public string LockedBy = null;
        public string LockedUser = "";
        public DateTime LockedTime;
        public string DeleteReason = "";
        public bool Deleted = false;
        public bool ImageMode = false;
        public bool Disambiguate = false;
        /// <summary>
        /// What is printed on the pages: read under zones, never moved by edits.
        /// </summary>
        public List<Word> Text = new List<Word>();
        /// <summary>
        /// Each tag's reading from the page as loaded (value and box): what processing gives a tag
        /// without a zone, and the tag's OCR candidate.
        /// </summary>
        public Dictionary<string, TagValue> Read = new Dictionary<string, TagValue>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by a reprocess request; the document is extracted again before it is next handed out.
        /// </summary>
        public bool Reprocess = false;
    }

    /// <summary>
    /// Everything the server holds. All sessions share it under Sync.
    /// </summary>
    public static class ServerState
    {
        public const int Version = 109;
        public static readonly object Sync = new object();
        public static List<User> Users = new List<User>();
        public static List<ProfileDef> Profiles = new List<ProfileDef>();
        public static List<Document> Queue = new List<Document>();
        /// <summary>
        /// Queue ids handed out for entries still to be added.
        /// </summary>
        public static HashSet<int> Allocated = new HashSet<int>();
        /// <summary>
        /// The access levels users are given by name ("Level1" .. "Level5" at start).
        /// </summary>
        public static List<DbCapCommon.AccessLevel> AccessLevels = new List<DbCapCommon.AccessLevel>();
        /// <summary>
        /// The sample folder the state was loaded from, and the folder of the page images.
        /// </summary>
        public static string Folder = "";
        public static string PageFolder = "";

        public static ProfileDef FindProfile(string name)
        {
            return Profiles.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static User FindUser(string name)
        {
            return Users.Find(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        static IEnumerable<string[]> Rows(string folder, string file)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(folder, file)))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                yield return line.Split('\t');
            }
        }

        static int Num(string s)
        {
            int n = 0;
            int.TryParse(s, out n);
            return n;
        }

        static Box BoxAt(string[] r, int i)
        {
            return new Box(Num(r[i]), Num(r[i + 1]), Num(r[i + 2]), Num(r[i + 3]), Num(r[i + 4]));
        }

        static List<string> List(string s)
        {
            return s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        static FieldDef Field(string[] r, bool lineheader)
        {
            FieldDef f = new FieldDef();
            f.Name = r[1];
            f.DisplayName = r[2];
            f.DataType = Num(r[3]);
            if (lineheader)
            {
                f.Flags = Num(r[4]);
                f.ValidationLevel = Num(r[5]);
                f.Hidden = Num(r[6]);
                f.ReadOnly = Num(r[7]);
                f.Pattern = r[8];
                f.PatternMode = Num(r[9]);
                f.Required = r[10] == "1";
                f.PatternAllowOverride = r.Length > 11 ? Num(r[11]) : 0;
            }
            else
            {
                f.DataLocation = Num(r[4]);
                f.Hidden = Num(r[5]);
                f.Pattern = r[6];
                f.PatternMode = Num(r[7]);
                f.Required = r[8] == "1";
                foreach (string opt in List(r.Length > 9 ? r[9] : ""))
                    f.Options.Add(opt.Split('='));
                f.PatternAllowOverride = r.Length > 10 ? Num(r[10]) : 0;
            }
            return f;
        }

        /// <summary>
        /// Reads the sample folder; page images are written as PNGs under pagefolder.
        /// </summary>
        public static void Load(string folder, string pagefolder)
        {
            Folder = folder;
            PageFolder = pagefolder;
            Action<DbCapCommon.AccessLevel>[] presets = { a => a.ApplyLevel1(), a => a.ApplyLevel2(), a => a.ApplyLevel3(), a => a.ApplyLevel4(), a => a.ApplyLevel5() };
            for (int i = 0; i < presets.Length; i++)
            {
                DbCapCommon.AccessLevel level = new DbCapCommon.AccessLevel { Name = "Level" + (i + 1) };
                presets[i](level);
                AccessLevels.Add(level);
            }
            foreach (string[] r in Rows(folder, "users.txt"))
                Users.Add(new User { Name = r[0], Password = r[1], Perms = Num(r[2]), Level = Num(r[3]) });

            foreach (string[] r in Rows(folder, "profiles.txt"))
                Profiles.Add(new ProfileDef { Name = r[0], DisplayName = r[1], OcrEnabled = Num(r[2]), LineLevelEnabled = Num(r[3]), OnHoldReasons = List(r[4]), DeleteReasons = List(r[5]) });
            foreach (string[] r in Rows(folder, "states.txt"))
                FindProfile(r[0]).States.Add(new StateText { State = Num(r[1]), TbcText = r[2], OnHoldText = r[3] });
            foreach (string[] r in Rows(folder, "tags.txt"))
                FindProfile(r[0]).Tags.Add(Field(r, false));
            foreach (string[] r in Rows(folder, "lineheaders.txt"))
                FindProfile(r[0]).LineHeaders.Add(Field(r, true));
            foreach (string[] r in Rows(folder, "templates.txt"))
                LoadTemplateRow(r);

            foreach (string[] r in Rows(folder, "queue.txt"))
            {
                Document doc = new Document { Id = Num(r[0]), Profile = r[1], DbcState = Num(r[2]), Reject = r[3] == "1", RejectMessage = r[4], PrimaryId = r[5], Filter = Num(r[7]), DateScanned = r[8] };
                doc.Folder = Path.Combine(pagefolder, doc.Id.ToString()) + Path.DirectorySeparatorChar;
                for (int i = 1; i <= Num(r[6]); i++)
                {
                    doc.Pages.Add("page" + i + ".png");
                    doc.Rotations.Add(0);
                }
                foreach (FieldDef tag in FindProfile(doc.Profile).Tags)
                    doc.Values[tag.Name] = new TagValue { Area = new Box(tag.DataLocation, 0, 0, 0, 0) };
                Queue.Add(doc);
            }
            foreach (string[] r in Rows(folder, "values.txt"))
            {
                Document doc = FindDocument(Num(r[0]));
                TagValue v = doc.Values[r[1]];
                v.Value = r[2];
                v.Area = new Box(v.Area.Page, Num(r[3]), Num(r[4]), Num(r[5]), Num(r[6]));
                if (v.Value != "")
                    doc.Text.Add(new Word { Text = v.Value, Area = v.Area.Copy() });
            }
            // A cell is "column=value@left"; it reaches to the next cell's left, the last to the row's right.
            foreach (string[] r in Rows(folder, "lines.txt"))
            {
                Document doc = FindDocument(Num(r[0]));
                LineRow row = new LineRow { Area = BoxAt(r, 1) };
                for (int i = 6; i < r.Length; i++)
                {
                    string[] cell = r[i].Split(new char[] { '=' }, 2);
                    int at = cell[1].LastIndexOf('@');
                    int left = Num(cell[1].Substring(at + 1));
                    int right = i + 1 < r.Length ? Num(r[i + 1].Substring(r[i + 1].LastIndexOf('@') + 1)) : row.Area.Left + row.Area.Width;
                    row.Names.Add(cell[0]);
                    row.Values.Add(cell[1].Substring(0, at));
                    row.CellStatus.Add(0);
                    row.CellMessages.Add("");
                    if (at > 0)
                        doc.Text.Add(new Word { Text = cell[1].Substring(0, at), Area = new Box(row.Area.Page, left, row.Area.Top, right - left, row.Area.Height) });
                }
                doc.Lines.Add(row);
            }
            foreach (string[] r in Rows(folder, "labels.txt"))
                FindDocument(Num(r[0])).Text.Add(new Word { Area = BoxAt(r, 1), Text = r[6] });
            foreach (Document doc in Queue)
            {
                doc.Read = doc.Values.ToDictionary(kv => kv.Key, kv => kv.Value.Copy(), StringComparer.OrdinalIgnoreCase);
                Directory.CreateDirectory(doc.Folder);
                for (int i = 0; i < doc.Pages.Count; i++)
                    WritePage(Path.Combine(doc.Folder, doc.Pages[i]), doc.Text.Where(w => w.Area.Page == i + 1));
            }
        }

        static void LoadTemplateRow(string[] r)
        {
            ProfileDef profile = FindProfile(r[0]);
            Template t = profile.FindTemplate(r[1]);
            if (t == null)
            {
                t = new Template { PrimaryId = r[1] };
                profile.Templates.Add(t);
            }
            switch (r[2])
            {
                case "info": t.Info = r.Skip(3).ToArray(); break;
                case "zone": t.Zones[r[3]] = new Zone { Area = BoxAt(r, 4), AutoTemplate = Num(r[9]), Extracted = true }; break;
                case "anchor":
                    t.Anchors.Add(new AnchorDef { Name = r[3], Caption = r[4], Area = BoxAt(r, 5), Intercept = new Box(Num(r[5]), Num(r[10]), Num(r[11]), Num(r[12]), Num(r[13])) });
                    break;
                case "taganchor": t.TagAnchors[r[3]] = r[4]; break;
                case "table": t.Tables[Num(r[3])] = BoxAt(r, 3); break;
                case "column":
                    if (!t.Columns.ContainsKey(Num(r[3])))
                        t.Columns[Num(r[3])] = new Dictionary<string, Box>(StringComparer.OrdinalIgnoreCase);
                    t.Columns[Num(r[3])][r[4]] = new Box(Num(r[3]), Num(r[5]), Num(r[6]), Num(r[7]), Num(r[8]));
                    break;
                case "tableanchor": t.TableAnchors[r[3] + r[4]] = r[5]; break;
                case "filter": t.FilterAnchor = r[3]; t.FilterInclusive = Num(r[4]); t.FilterPageExtract = Num(r[5]); break;
                case "main": t.Main = new int[] { Num(r[3]), Num(r[4]), Num(r[5]) }; break;
                case "lineprops": t.LineProps = r.Skip(3).Take(5).ToArray(); break;
                case "header": t.HeaderConditions.Add(r.Skip(3).ToArray()); break;
                case "footer": t.FooterConditions.Add(r.Skip(3).ToArray()); break;
                case "rule": t.Rules.Add(r.Skip(3).ToArray()); break;
            }
        }

        public static Document FindDocument(int id)
        {
            return Queue.Find(d => d.Id == id && !d.Deleted);
        }

        /// <summary>
        /// An 850 x 1100 page showing its text at the text's boxes.
        /// </summary>
        public static void WritePage(string path, IEnumerable<Word> text)
        {
            using (Bitmap bmp = new Bitmap(850, 1100))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (Font font = new Font(FontFamily.GenericSansSerif, 11f, GraphicsUnit.Pixel))
                {
                    g.Clear(Color.White);
                    foreach (Word w in text)
                        g.DrawString(w.Text, font, Brushes.Black, w.Area.Left, w.Area.Top);
                }
                bmp.Save(path, ImageFormat.Png);
            }
        }
    }
}
