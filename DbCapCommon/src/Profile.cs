/*
 * Holds one profile's settings and its lists of fields, line headers, states and reasons, and
 * moves them between three forms: a sectioned text file, a data contract for service calls, and
 * flat string arrays for clients. Read calls ReadFileSettings first, which groups the file's lines
 * into m_dbcpfilesections by uppercased section header. The Extract methods then look sections up
 * by name and pass their lines to the Populate methods, which split each line at its first colon.
 * Write emits the same section names and keys, so a written file reads back through the same path.
 * GetData and GetDataForClient prefix each list with its count and change the layout by client
 * version, and the Copy overloads duplicate a profile into another instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.IO;
using System.ServiceModel;
using System.Data.OleDb;

namespace DbCapCommon
{
    /// <summary>
    /// Serialized through DataContract attributes, and only properties marked DataMember travel, so
    /// InvalidState, Version, PseudoFields and UsersAllowed arrive holding the values set in
    /// OnDeserializing.
    /// </summary>
    [DataContract]
    public class Profile
    {
        /// <summary>
        /// Section cache filled by ReadFileSettings. Each key is a section header line uppercased
        /// with its brackets kept, such as "[FIELD1]", and each value is that section's trimmed
        /// non-blank lines. The Extract methods read it during Read.
        /// </summary>
        Dictionary<string, List<string>> m_dbcpfilesections = new Dictionary<string, List<string>>();

        private string m_name = "";
        private string m_displayname = "";
        private string m_templatedir = "";
        private string m_version = "";
        private string m_validatescript = "";
        private string m_exportscript = "";
        private string m_templateconfig = "";
        /// <summary>
        /// The field initializers give the defaults for a Profile made by the constructor.
        /// OnDeserializing repeats the same values because the data contract serializer builds the
        /// object without running initializers.
        /// </summary>
        private int m_internalvalidatelevel = 2;
        private int m_flattenduplex = 1;
        private int m_ocrallpages = 1;
        private int m_outputpagestext;
        private int m_linelevel = 1;
        private int m_docendmarkinclusive = 1;
        private int m_docendmarksidemode;
        private int m_expectedattachments;
        private string m_linedatarowspacemax = "";
        private string m_linedataentityspacemax = "";
        private string m_deletescript = "";
        private string m_rejectscript = "";
        private int m_deleteprompt = 1;
        /// <summary>
        /// These four lists have no initializer; the constructor or OnDeserializing creates them,
        /// and GetData, Write, FindField and Copy dereference them directly.
        /// </summary>
        private List<Field> m_fields;
        private List<Field> m_pseudofields;
        private List<LineHeader> m_lineheaders;
        private List<String> m_usersallowed;
        private string m_onentryscript = "";
        /// <summary>
        /// Read fills this with at most one entry per state number from 100 to 199, in file order.
        /// </summary>
        private List<dbcState> m_dbcstates = new List<dbcState>();
        private int m_invalidstate;
        private string m_templatedetectpages = "";
        private int m_ocrenabled = 1;
        private int m_linelevelenabled = 1;
        private List<String> m_onholdreasons = new List<String>();
        private List<String> m_deletereasons = new List<String>();

        /// <summary>
        /// Runs before the serializer assigns members, so any DataMember missing from the incoming
        /// data keeps the value set here. Members that are not DataMembers end up empty or zero.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext c)
        {
            // An unfortunate workaround to make profiles serialize and deserialize properly.
            // We need the default values here anywhere where they would differ from C#'s defaults
            // (nulls instead of empty strings, zeroes instead of booleans, etc).
            m_name = "";
            m_displayname = "";
            m_templatedir = "";
            m_version = "";
            m_validatescript = "";
            m_exportscript = "";
            m_templateconfig = "";

            m_internalvalidatelevel = 2;
            m_flattenduplex = 1;
            m_ocrallpages = 1;
            m_outputpagestext = 0;
            m_linelevel = 1;
            m_docendmarkinclusive = 1;
            m_docendmarksidemode = 0;
            m_expectedattachments = 0;

            m_linedatarowspacemax = "";
            m_linedataentityspacemax = "";

            m_deletescript = "";
            m_rejectscript = "";
            m_deleteprompt = 1;

            // The collections are created here rather than cleared because, with no constructor
            // run, these references start out null.
            m_lineheaders = new List<LineHeader>();
            m_fields = new List<Field>();
            m_pseudofields = new List<Field>();
            m_usersallowed = new List<string>();

            m_onentryscript = "";
            m_dbcstates = new List<dbcState>();
            m_invalidstate = 0;
            m_templatedetectpages = "";
            m_ocrenabled = 1;
            m_linelevelenabled = 1;

            m_onholdreasons = new List<String>();
            m_deletereasons = new List<String>();

            // Read fills this map, so a profile that came over the wire needs one too.
            m_dbcpfilesections = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Creates the four lists that have no initializer; every other setting takes its value
        /// from the field initializers above.
        /// </summary>
        public Profile()
        {
            m_lineheaders = new List<LineHeader>();
            m_fields = new List<Field>();
            m_pseudofields = new List<Field>();
            m_usersallowed = new List<string>();
        }

        /// <summary>
        /// Every DataMember here uses IsRequired = false, so a sender may leave it out and the
        /// receiver then keeps the OnDeserializing default, for example 1 for OCREnabled.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<String> OnHoldReasons
        {
            get
            {
                return m_onholdreasons;
            }
            set
            {
                m_onholdreasons = value;
            }
        }

        [DataMember(IsRequired = false)]
        public List<String> DeleteReasons
        {
            get
            {
                return m_deletereasons;
            }
            set
            {
                m_deletereasons = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int OCREnabled
        {
            get
            {
                return m_ocrenabled;
            }
            set
            {
                m_ocrenabled = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int LineLevelEnabled
        {
            get
            {
                return m_linelevelenabled;
            }
            set
            {
                m_linelevelenabled = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string TemplateDetectPages
        {
            get
            {
                return m_templatedetectpages;
            }
            set
            {
                m_templatedetectpages = value;
            }
        }

        /// <summary>
        /// Not a DataMember, so a deserialized profile reports 0 here; Copy still carries it from
        /// one instance to another.
        /// </summary>
        public int InvalidState
        {
            get
            {
                return m_invalidstate;
            }
            set
            {
                m_invalidstate = value;
            }
        }

        [DataMember(IsRequired = false)]
        public List<dbcState> DbcStates
        {
            get
            {
                return m_dbcstates;
            }
            set
            {
                m_dbcstates = value;
            }
        }


        [DataMember(IsRequired = false)]
        public string OnEntryScript
        {
            get
            {
                return m_onentryscript;
            }
            set
            {
                m_onentryscript = value;
            }
        }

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

        [DataMember(IsRequired = false)]
        public string TemplateDir
        {
            get
            {
                return m_templatedir;
            }
            set
            {
                m_templatedir = value;
            }
        }

        /// <summary>
        /// Not a DataMember, and Read and Write leave it untouched; it is set by callers and
        /// carried by Copy.
        /// </summary>
        public string Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string ValidateScript
        {
            get
            {
                return m_validatescript;
            }
            set
            {
                m_validatescript = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string ExportScript
        {
            get
            {
                return m_exportscript;
            }
            set
            {
                m_exportscript = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string TemplateConfig
        {
            get
            {
                return m_templateconfig;
            }
            set
            {
                m_templateconfig = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int InternalValidateLevel
        {
            get
            {
                return m_internalvalidatelevel;
            }
            set
            {
                m_internalvalidatelevel = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int FlattenDuplex
        {
            get
            {
                return m_flattenduplex;
            }
            set
            {
                m_flattenduplex = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int OCRAllPages
        {
            get
            {
                return m_ocrallpages;
            }
            set
            {
                m_ocrallpages = value;
            }
        }


        [DataMember(IsRequired = false)]
        public int OutputPagesText
        {
            get
            {
                return m_outputpagestext;
            }
            set
            {
                m_outputpagestext = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int LineLevel
        {
            get
            {
                return m_linelevel;
            }
            set
            {
                m_linelevel = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int DocEndMarkInclusive
        {
            get
            {
                return m_docendmarkinclusive;
            }
            set
            {
                m_docendmarkinclusive = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int DocEndMarkSideMode
        {
            get
            {
                return m_docendmarksidemode;
            }
            set
            {
                m_docendmarksidemode = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int ExpectedAttachments
        {
            get
            {
                return m_expectedattachments;
            }
            set
            {
                m_expectedattachments = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string LineDataRowSpaceMax
        {
            get
            {
                return m_linedatarowspacemax;
            }
            set
            {
                m_linedatarowspacemax = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string LineDataEntitySpaceMax
        {
            get
            {
                return m_linedataentityspacemax;
            }
            set
            {
                m_linedataentityspacemax = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string DeleteScript
        {
            get
            {
                return m_deletescript;
            }
            set
            {
                m_deletescript = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string RejectScript
        {
            get
            {
                return m_rejectscript;
            }
            set
            {
                m_rejectscript = value;
            }
        }

        [DataMember(IsRequired = false)]
        public int DeletePrompt
        {
            get
            {
                return m_deleteprompt;
            }
            set
            {
                m_deleteprompt = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that adds to it changes what Write,
        /// GetData and FindField see.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Field> Fields
        {
            get
            {
                return m_fields;
            }

            set
            {
                m_fields = value;
            }
        }

        /// <summary>
        /// Not part of the file format, the data contract or Copy, so values set here stay with
        /// this instance only.
        /// </summary>
        public List<Field> PseudoFields
        {
            get
            {
                return m_pseudofields;
            }

            set
            {
                m_pseudofields = value;
            }
        }

        [DataMember(IsRequired = false)]
        public List<LineHeader> LineHeaders
        {
            get
            {
                return m_lineheaders;
            }

            set
            {
                m_lineheaders = value;
            }
        }

        /// <summary>
        /// Not a DataMember and not part of the file; Copy passes this list reference itself, so a
        /// copy and its source share one list.
        /// </summary>
        public List<String> UsersAllowed
        {
            get
            {
                return m_usersallowed;
            }

            set
            {
                m_usersallowed = value;
            }
        }

        /// <summary>
        /// Flattens the profile into a sequence that a receiver walks in order. The sequence is the
        /// name and display name, the field count followed by each field's items from
        /// Field.GetData, and the state count followed by one State, TbcDisplayMessage,
        /// OnHoldDisplayMessage triple per state. From client version 104 it adds the hold reason
        /// count and texts, then the delete reason count and texts.
        /// </summary>
        public string[] GetData(int clientversion)
        {
            List<String> lstdata = new List<String>();

            lstdata.AddRange(new String[] { m_name, m_displayname });
            // A count comes before each variable-length list so the reader knows how many entries
            // to consume.
            lstdata.Add(m_fields.Count.ToString());
            foreach (Field objfield in m_fields)
            {

                // Field.GetData decides how many strings each field contributes for this client
                // version, and the receiver must use the same per-version count to step past each
                // field.
                string[] stritems = objfield.GetData(clientversion);
                lstdata.AddRange(stritems);
            }

            // Each state becomes three strings, with the number as decimal text first. With 2
            // states this block is "2" followed by 6 strings.
            lstdata.Add(m_dbcstates.Count.ToString());
            foreach(dbcState state in m_dbcstates)
            {
                lstdata.AddRange(new String[] { state.State.ToString(), state.TbcDisplayMessage, state.OnHoldDisplayMessage });
            }

            // Clients below 104 get no reason lists at all, not even zero counts, so for version
            // 103 the array ends after the last state triple.
            if (clientversion >= 104)
            {
                lstdata.Add(m_onholdreasons.Count.ToString());
                foreach (String reason in m_onholdreasons)
                {
                    lstdata.Add(reason);
                }
                lstdata.Add(m_deletereasons.Count.ToString());
                foreach (String reason in m_deletereasons)
                {
                    lstdata.Add(reason);
                }
            }

            return lstdata.ToArray();
        }

        /// <summary>
        /// Uses the same layout as GetData with two differences. From version 103, OCREnabled and
        /// LineLevelEnabled follow the display name, and for every version the line header count
        /// and the line headers are appended at the very end.
        /// </summary>
        public string[] GetDataForClient(int clientversion)
        {
            // count sizes the fixed head: 2 items (name and display name) below version 103 and 4
            // from 103 on. Both branches overwrite the initial 2.
            int count = 2;
            List<String> lstdata = new List<String>();

            if (clientversion >= 103)
            {
                count = 4;
            } else
            {
                count = 2;
            }
            string[] profileitems = new string[count];

            profileitems[0] = m_name;
            profileitems[1] = m_displayname;
            // The two extra items are the OCREnabled and LineLevelEnabled integers as decimal
            // text, for example "1" and "0".
            if (clientversion >= 103)
            {
                profileitems[2] = m_ocrenabled.ToString();
                profileitems[3] = m_linelevelenabled.ToString();
            }

            lstdata.AddRange(profileitems);
            lstdata.Add(m_fields.Count.ToString());
            foreach (Field objfield in m_fields)
            {

                string[] stritems = objfield.GetData(clientversion);
                lstdata.AddRange(stritems);
            }

            lstdata.Add(m_dbcstates.Count.ToString());
            foreach (dbcState state in m_dbcstates)
            {
                lstdata.AddRange(new String[] { state.State.ToString(), state.TbcDisplayMessage, state.OnHoldDisplayMessage });
            }

            if (clientversion >= 104)
            {
                lstdata.Add(m_onholdreasons.Count.ToString());
                foreach (String reason in m_onholdreasons)
                {
                    lstdata.Add(reason);
                }
                lstdata.Add(m_deletereasons.Count.ToString());
                foreach (String reason in m_deletereasons)
                {
                    lstdata.Add(reason);
                }
            }

            // Each line header contributes 5 strings, or 8 from version 102 with Pattern,
            // PatternMode and PatternAllowOverride added. For 3 headers this tail is "3" plus 15
            // strings at version 101, and "3" plus 24 strings at version 104.
            lstdata.Add(m_lineheaders.Count.ToString());
            foreach (LineHeader objlineheader in m_lineheaders)
            {
                int itemcount = 5;
                if (clientversion >= 102)
                {
                    itemcount += 3;
                }
                string[] stritems = new string[itemcount];

                stritems[0] = objlineheader.Name;
                stritems[1] = objlineheader.DisplayName;
                stritems[2] = objlineheader.DataType.ToString();
                stritems[3] = objlineheader.Flags.ToString();
                stritems[4] = objlineheader.Hidden.ToString();
                if (clientversion >= 102)
                {
                    stritems[5] = objlineheader.Pattern;
                    stritems[6] = objlineheader.PatternMode.ToString();
                    stritems[7] = objlineheader.PatternAllowOverride.ToString();
                }
                lstdata.AddRange(stritems);
            }

            return lstdata.ToArray();
        }

        void RefreshPseudoFieldsFromCOM_DLLMethod()
        {
            m_fields.Clear();
        }

        /// <summary>
        /// Returns the same live list that Write and GetData use, so edits made through it change
        /// the profile.
        /// </summary>
        public List<Field> GetFields()
        {
            return m_fields;
        }

        public List<LineHeader> GetLineHeaders()
        {
            return m_lineheaders;
        }

        /// <summary>
        /// Does a linear, case-insensitive search by Name, uppercasing both sides. idx returns the
        /// match's position, or the list count when nothing matches. With fields "Total" and
        /// "Date", FindField("date", ref idx) returns the second field with idx 1, and
        /// FindField("x", ref idx) returns null with idx 2.
        /// </summary>
        public Field FindField(string name, ref int idx)
        {
            idx = 0;
            foreach (Field objitem in m_fields)
            {
                if (objitem.Name.ToUpper() == name.ToUpper())
                {
                    return objitem;
                }
                idx++;
            }
            return null;
        }

        /// <summary>
        /// Runs the same search as FindField over the line headers: case-insensitive by Name, with
        /// idx set to the position, or to the count when the result is null.
        /// </summary>
        public LineHeader FindLineHeader(string name, ref int idx)
        {
            idx = 0;
            foreach (LineHeader objitem in m_lineheaders)
            {
                if (objitem.Name.ToUpper() == name.ToUpper())
                {
                    return objitem;
                }
                idx++;
            }
            return null;
        }

        /// <summary>
        /// Writes the [Main] body as Key:Value lines using the keys PopulateRoot matches. Name is
        /// not written because Read takes it from the file name.
        /// </summary>
        void WriteRoot(StreamWriter sw)
        {
            sw.WriteLine("DisplayName:" + m_displayname);
            sw.WriteLine("ValidateScript:" + m_validatescript);
            sw.WriteLine("ExportScript:" + m_exportscript);
            sw.WriteLine("TemplatesConfig:" + m_templateconfig);
            // Optional scripts are skipped when empty. On read, a missing key leaves its field at
            // its current value, which for a new Profile is the same empty string.
            if (!String.IsNullOrEmpty(m_rejectscript)) 
                sw.WriteLine("RejectScript:" + m_rejectscript);
            if (!String.IsNullOrEmpty(m_deletescript)) 
                sw.WriteLine("DeleteScript:" + m_deletescript);
            if (!String.IsNullOrEmpty(m_onentryscript)) 
                sw.WriteLine("OnEntryScript:" + m_onentryscript);
            sw.WriteLine("DeletePrompt:" + m_deleteprompt);
            sw.WriteLine("InternalValidateLevel:" + m_internalvalidatelevel);
            sw.WriteLine("FlattenDuplex:" + m_flattenduplex);
            sw.WriteLine("OCRAllPages:" + m_ocrallpages);
            // OutputPagesText is written only when it is 1, so any other value, 2 for instance, is
            // left out of the file and reads back into a new Profile as the initial 0.
            if (m_outputpagestext == 1) sw.WriteLine("OutputPagesText:" + m_outputpagestext);
            sw.WriteLine("LineLevel:" + m_linelevel);
            if (!String.IsNullOrEmpty(m_linedatarowspacemax)) 
                sw.WriteLine("LineDataSubRowSpaceMax:" + m_linedatarowspacemax);
            if (!String.IsNullOrEmpty(m_linedataentityspacemax)) 
                sw.WriteLine("LineDataEntitySpaceMax:" + m_linedataentityspacemax);
            sw.WriteLine("DocEndMarkInclusive:" + m_docendmarkinclusive);
            sw.WriteLine("DocEndMarkSideMode:" + m_docendmarksidemode);
            // ExpectedAttachments is likewise left out at 0, which is also its starting value on
            // read.
            if (m_expectedattachments != 0) sw.WriteLine("ExpectedAttachments:" + m_expectedattachments);
            if (!String.IsNullOrEmpty(m_templatedir)) sw.WriteLine("TemplateDir:" + m_templatedir);
            sw.WriteLine("TemplateDetectPages:" + m_templatedetectpages);
            sw.WriteLine("OCREnabled:" + m_ocrenabled);
            sw.WriteLine("LineLevelEnabled:" + m_linelevelenabled);
        }

        /// <summary>
        /// Writes one [LineItemHdrN] body with the keys PopulateLineHeader expects. Pattern and
        /// AllowPatternOverride are written only when DataType is 1.
        /// </summary>
        void WriteLineHeader(StreamWriter sw, LineHeader objlineheader)
        {
            sw.WriteLine("Name:" + objlineheader.Name);
            sw.WriteLine("DisplayName:" + objlineheader.DisplayName);
            sw.WriteLine("Type:" + objlineheader.DataType);
            sw.WriteLine("Flags:" + objlineheader.Flags);
            sw.WriteLine("Hidden:" + objlineheader.Hidden);
            sw.WriteLine("ReadOnly:" + objlineheader.ReadOnlyData);
            sw.WriteLine("InternalValidateLevel:" + objlineheader.InternalValidationLevel);
            if (objlineheader.DataType == 1)
            {
                sw.WriteLine("Pattern:" + objlineheader.Pattern);
                sw.WriteLine("AllowPatternOverride:" + objlineheader.PatternAllowOverride);
            }
        }

        /// <summary>
        /// Writes one line per state in the form StateNNN:TbcDisplayMessage:OnHoldDisplayMessage,
        /// for example "State105:Waiting:Held", which is the format PopulateDbcStates parses.
        /// </summary>
        void WriteDBCStates(StreamWriter sw)
        {
            for (int i = 0; i < m_dbcstates.Count; i++)
            {
                // On reload the text is split at its first two colons, so "State107:A:B:C" comes
                // back as "A" and "B:C"; a colon inside the first message moves the boundary.
                sw.WriteLine("State" + m_dbcstates[i].State + ":" + m_dbcstates[i].TbcDisplayMessage + ":" + m_dbcstates[i].OnHoldDisplayMessage);
            }
        }

        /// <summary>
        /// Writes one [FieldN] body. DataLocation decides whether the Candidate and pattern keys
        /// follow the common ones.
        /// </summary>
        void WriteField(StreamWriter sw, Field objfield)
        {
            sw.WriteLine("Name:" + objfield.Name);
            sw.WriteLine("DisplayName:" + objfield.DisplayName);
            sw.WriteLine("Type:" + objfield.DataType);
            sw.WriteLine("Location:" + objfield.DataLocation);
            if (!String.IsNullOrEmpty(objfield.DefaultValue))   
            sw.WriteLine("Default:" + objfield.DefaultValue);
            sw.WriteLine("Hidden:" + objfield.Hidden);
            sw.WriteLine("InternalValidateLevel:" + objfield.InternalValidateLevel);
            // The condition holds for DataLocation -11, -10 and anything from -1 upward. Other
            // negatives, such as -5 or -12, get only the common keys. Inside, Candidate is written
            // when non-empty, and Pattern with AllowPatternOverride only for DataType 1.
            if (objfield.DataLocation == -11
                || objfield.DataLocation == -10
                || (objfield.DataLocation == -1 || objfield.DataLocation == 0 || objfield.DataLocation > 0))
            {
                if (!String.IsNullOrEmpty(objfield.Candidate)) sw.WriteLine("Candidate:" + objfield.Candidate);
                if (objfield.DataType == 1)
                {
                    sw.WriteLine("Pattern:" + objfield.Pattern);
                    sw.WriteLine("AllowPatternOverride:" + objfield.PatternAllowOverride);
                }
            }
        }

        /// <summary>
        /// Overwrites filename with a version line and a [Main] section, then [Field1]..[FieldN]
        /// and [LineItemHdr1]..[LineItemHdrN], then [States], [HoldReasons] and [DeleteReasons]
        /// when those lists are non-empty. Any exception while opening or writing returns false,
        /// with its message in strerrmsg.
        /// </summary>
        public bool Write(string filename, ref string strerrmsg)
        {
            StreamWriter sw = null;

            try
            {
                // The false argument truncates an existing file rather than appending. The
                // encoding matches the one ReadFileSettings uses, so both sides turn bytes into
                // text the same way.
                sw = new StreamWriter(filename, false, System.Text.Encoding.Default);
                // This line sits before any section header. ReadFileSettings adds such lines to
                // the first section's list, where PopulateRoot ignores them because they contain
                // no colon.
                sw.WriteLine("ver0.946");
                sw.WriteLine("");
                sw.WriteLine("[Main]");
                WriteRoot(sw);
                sw.WriteLine("");
                // Sections are numbered from 1 in list order because ExtractFields and
                // ExtractLineHeaders stop at the first missing number.
                for (int fieldindex = 0; fieldindex < m_fields.Count; fieldindex++)
                {
                    sw.WriteLine("[Field" + (fieldindex + 1) + "]");
                    WriteField(sw, m_fields[fieldindex]);
                    sw.WriteLine("");
                }
                for (int lineheaderindex = 0; lineheaderindex < m_lineheaders.Count; lineheaderindex++)
                {
                    sw.WriteLine("[LineItemHdr" + (lineheaderindex + 1) + "]");
                    WriteLineHeader(sw, m_lineheaders.ElementAt(lineheaderindex));
                    sw.WriteLine("");
                }
                if (m_dbcstates.Count > 0)
                {
                    sw.WriteLine("[States]");
                    WriteDBCStates(sw);
                    sw.WriteLine("");
                }
                // Reasons are written one per line. On read, each one is trimmed and blank ones
                // are dropped, and a reason that starts with [ and ends with ] would be taken as a
                // new section header.
                if (m_onholdreasons.Count > 0)
                {
                    sw.WriteLine("[HoldReasons]");
                    foreach (string reason in m_onholdreasons)
                    {
                        sw.WriteLine(reason);
                    }
                    sw.WriteLine("");
                }
                if (m_deletereasons.Count > 0)
                {
                    sw.WriteLine("[DeleteReasons]");
                    foreach (string reason in m_deletereasons)
                    {
                        sw.WriteLine(reason);
                    }
                    sw.WriteLine("");
                }
                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = ex.Message;
                return false;
            }
            finally
            {
                // Close flushes the buffered text and runs on both success and failure, so an
                // exception part way through leaves a partly written file behind.
                if (sw != null) sw.Close();
            }
        }

        /// <summary>
        /// Loads a profile file into this instance in a fixed order: section cache, [Main], fields,
        /// line headers, then states and reasons. Each step up to the line headers can fail with a
        /// message, which stops the rest and leaves earlier steps applied. The last three steps
        /// never fail and give empty lists when their section is absent.
        /// </summary>
        public bool Read(string filename, ref string strerrmsg)
        {
            // Returns before anything changes, so a null or empty name leaves the instance as it
            // was.
            if (string.IsNullOrEmpty(filename))
            {
                strerrmsg = "Invalid profile file name";
                return false;
            }
            m_name = Path.GetFileNameWithoutExtension(filename);

            // This must run first, because every Extract method reads only the section map it
            // fills.
            if (!ReadFileSettings(filename, ref strerrmsg)) return false;
            if (!ExtractRoot(ref strerrmsg)) return false;
            if (!ExtractFields(ref strerrmsg)) return false;
            if (!ExtractLineHeaders(ref strerrmsg)) return false;
            ExtractDBCStates();
            ExtractOnHoldReasons();
            ExtractDeleteReasons();
            return true;
        }

        /// <summary>
        /// Splits the file into sections. A trimmed line that starts with [ and ends with ] opens a
        /// section, stored under its uppercased text, and every other non-blank trimmed line is
        /// added to the current section's list. A section is stored only when its list has at least
        /// one line, so an empty [FieldN] behaves as if it were absent.
        /// </summary>
        bool ReadFileSettings(string filename, ref string strerrmsg)
        {
            StreamReader sr = null;
            string strline = "";
            string strsection = "";
            List<string> lstsectionvalues = new List<string>();

            m_dbcpfilesections.Clear(); // ensure fresh entry
            // This check comes after the clear, so a missing file also throws away the sections
            // from any previous read.
            if (!File.Exists(filename))
            {
                strerrmsg = "Profile does not exist";
                return false;
            }

            try
            {
                // Encoding.Default is the same encoding Write uses.
                sr = new StreamReader(filename, System.Text.Encoding.Default);
                while ((strline = sr.ReadLine()) != null)
                {
                    if (!String.IsNullOrEmpty(strline))
                    {
                        // remove any unwanted spaces
                        strline = strline.Trim();
                        // A whitespace-only line is empty after trimming; skipping it keeps
                        // Substring(0, 1) below from throwing on an empty string.
                        int len = strline.Length;
                        if (len == 0) continue;
                        // check if this is a section header
                        if (strline.Substring(0, 1) == "[" && strline.Substring(len - 1) == "]")
                        {
                            // finish previous section if any
                            if (!String.IsNullOrEmpty(strsection) && lstsectionvalues.Count > 0)
                            {
                                // Dictionary.Add throws on a repeated header that has content,
                                // such as two [Field1] sections, or [Field1] and [FIELD1]. The
                                // catch below turns that into a false return carrying the
                                // exception message.
                                m_dbcpfilesections.Add(strsection, lstsectionvalues);
                                // A fresh list is needed because the stored one now belongs to the
                                // map.
                                lstsectionvalues = new List<string>();
                            }
                            // Uppercasing makes headers case-insensitive, so [main] and [Main]
                            // both map to [MAIN].
                            strsection = strline.ToUpper();
                        }
                        else // just the section values
                        {
                            // Lines before the first header also land here. Because the list is
                            // reset only after a store, they join the first header's list, which
                            // is then stored even if that section has no lines of its own.
                            lstsectionvalues.Add(strline);
                        }
                    }
                }
                // finish previous section if any
                if (!String.IsNullOrEmpty(strsection) && lstsectionvalues.Count > 0)
                {
                    m_dbcpfilesections.Add(strsection, lstsectionvalues);
                }

                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = ex.Message;
                return false;
            }
            finally
            {
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// Rebuilds m_dbcstates from [STATES]. The dictionary indexer throws when the section is
        /// missing, and the catch leaves the list empty.
        /// </summary>
        void ExtractDBCStates()
        {
            m_dbcstates.Clear();
            List<string> lstdbcstatesdata = null;
            try
            {
                lstdbcstatesdata = m_dbcpfilesections["[STATES]"];
                if (lstdbcstatesdata != null)
                {
                    PopulateDbcStates(lstdbcstatesdata);
                }
            }
            catch
            {
                // do nothing we dont care if the section does not exist.
            }
        }

        /// <summary>
        /// Clears m_onholdreasons and copies the [HOLDREASONS] lines into it as ReadFileSettings
        /// stored them, already trimmed and non-blank; a missing section leaves it empty.
        /// </summary>
        void ExtractOnHoldReasons()
        {
            m_onholdreasons.Clear();
            List<string> lstholdreasonsdata = null;
            try
            {
                lstholdreasonsdata = m_dbcpfilesections["[HOLDREASONS]"];
                if (lstholdreasonsdata != null)
                {
                    foreach (string reason in lstholdreasonsdata)
                    {
                        m_onholdreasons.Add(reason);
                    }
                }
            }
            catch
            {
                // do nothing we dont care if the section does not exist.
            }
        }

        /// <summary>
        /// Clears m_deletereasons and fills it the same way from [DELETEREASONS].
        /// </summary>
        void ExtractDeleteReasons()
        {
            m_deletereasons.Clear();
            List<string> lstdeletereasonsdata = null;
            try
            {
                lstdeletereasonsdata = m_dbcpfilesections["[DELETEREASONS]"];
                if (lstdeletereasonsdata != null)
                {
                    foreach (string reason in lstdeletereasonsdata)
                    {
                        m_deletereasons.Add(reason);
                    }
                }
            }
            catch
            {
                // do nothing we dont care if the section does not exist.
            }
        }

        /// <summary>
        /// Fetches [MAIN] and parses it. Any exception in this block, including a missing [MAIN]
        /// key, is reported as "Main section missing", while PopulateRoot's own failures come back
        /// as false with its own message.
        /// </summary>
        bool ExtractRoot(ref string strerrmsg)
        {
            List<string> lstrootdata = null;

            try
            {
                lstrootdata = m_dbcpfilesections["[MAIN]"];
                return PopulateRoot(lstrootdata, ref strerrmsg);
            }
            catch
            {
                strerrmsg = "Main section missing";
                return false;
            }
        }

        /// <summary>
        /// Reads [LINEITEMHDR1], [LINEITEMHDR2] and so on until a number is missing, so with
        /// sections 1, 2 and 4 only two headers load. A header without a Name ends the whole read
        /// with a message, after the earlier headers have already been added.
        /// </summary>
        bool ExtractLineHeaders(ref string strerrmsg)
        {
            int i = 0;
            List<string> lstlineheaderdata = null;

            m_lineheaders.Clear();
            while (true)
            {
                try
                {
                    lstlineheaderdata = m_dbcpfilesections["[LINEITEMHDR" + (i + 1) + "]"];
                }
                catch
                {
                    break;
                }
                if (lstlineheaderdata == null)
                {
                    break;
                }
                LineHeader objlineheader = new LineHeader();
                if (!PopulateLineHeader(objlineheader, lstlineheaderdata, ref strerrmsg)) return false;
                m_lineheaders.Add(objlineheader);
                i++;
            }
            return true;
        }

        /// <summary>
        /// Uses the same numbered scan for [FIELDn]. Lookup is by number, so fields load in number
        /// order whatever their order in the file: [Field2] placed before [Field1] still puts
        /// Field1 first.
        /// </summary>
        bool ExtractFields(ref string strerrmsg)
        {
            int i = 0;
            List<string> lstfielddata = null;

            m_fields.Clear();
            while (true)
            {
                try
                {
                    lstfielddata = m_dbcpfilesections["[FIELD" + (i + 1) + "]"];
                }
                catch
                {
                    break;
                }

                if (lstfielddata == null)
                {
                    break;
                }
                Field objfield = new Field();
                if (!PopulateField(objfield, lstfielddata, ref strerrmsg)) return false;
                m_fields.Add(objfield);
                i++;
            }
            return true;
        }

        /// <summary>
        /// Null or empty values fall back to strdefault; anything else, even a single space, is
        /// kept as it is.
        /// </summary>
        private string ApplySettingToString(string value, string strdefault)
        {
            if (string.IsNullOrEmpty(value)) return strdefault;
            else return value;
        }

        /// <summary>
        /// int.TryParse decides the result: "3" gives 3, while "", "abc", "1.5" or a number beyond
        /// the int range gives ndefault.
        /// </summary>
        private int ApplySettingToNumeric(string value, int ndefault)
        {
            int n = 0;
            if (!int.TryParse(value, out n))
            {
                return ndefault;
            }
            else
            {
                return n;
            }
        }

        /// <summary>
        /// Parses StateNNN:first:second lines. The text before the first colon must start with
        /// STATE in any case and end in an integer from 100 to 199, and a second colon must follow.
        /// An empty first message becomes "Unknown description", and an empty second one copies the
        /// first. Lines that fail any check are skipped, a repeated number keeps its first
        /// occurrence, and the method always returns true.
        /// </summary>
        private bool PopulateDbcStates(List<string> lstdbcstatesdata)
        {
            int min_statenumber = 100;
            int max_statenumber = 199;
            Dictionary<int, Boolean> states_found = new Dictionary<int, Boolean>();

  
            // states_found marks which numbers from 100 to 199 are taken, so at most 100 states
            // load and later duplicates are rejected.
            for (int i = min_statenumber; i <= max_statenumber; i++)
            {
                states_found.Add(i, false);
            }

            foreach (string state in lstdbcstatesdata)
            {
                string data = state;
                // idx > 0 drops lines with no colon and lines that start with one.
                int idx = data.IndexOf(":");
                if (idx > 0)
                {
                    string strname = data.Substring(0, idx);
                    int statenumber = 0;
                    data = data.Substring(idx + 1);

                    if (strname.Length < 5 || strname.ToUpper().Substring(0, 5) != "STATE")
                    {
                        continue;
                    }
                    // Everything after STATE must parse as an int, so "State105" gives 105 and
                    // "State1x" is skipped.
                    string strStateNumber = strname.Substring(5);

                    if (!int.TryParse(strStateNumber, out statenumber))
                    {
                        continue;
                    }


                    // A line such as "State105:Waiting" has no second colon and is skipped
                    // entirely.
                    idx = data.IndexOf(":");
                    if (idx < 0)
                    {
                        continue;
                    }

                    // For "State105::Held" the first message is empty and becomes "Unknown
                    // description" while the second stays "Held". For "State106:Waiting:" both
                    // messages end up "Waiting".
                    string tbcdisplaymessage = data.Substring(0, idx);

                    data = data.Substring(idx + 1);

                    if (tbcdisplaymessage == "" )
                    {
                        tbcdisplaymessage = "Unknown description";
                    }

                    // The rest of the line after the second colon is taken whole, colons included.
                    string onholddisplaymessage = data;
                    if (onholddisplaymessage == "") onholddisplaymessage = tbcdisplaymessage;

                    // The range check comes before the dictionary lookup, so a number such as 200
                    // is skipped without a lookup that would throw for a missing key.
                    if (statenumber >= min_statenumber && statenumber <= max_statenumber && states_found[statenumber] == false)
                    {
                        states_found[statenumber] = true;
                        dbcState dbcstate = new dbcState();
                        dbcstate.State = statenumber;
                        dbcstate.TbcDisplayMessage = tbcdisplaymessage;
                        dbcstate.OnHoldDisplayMessage = onholddisplaymessage;

                        this.m_dbcstates.Add(dbcstate);
                    }
                    continue;
                }

            }

            return true;
        }

        /// <summary>
        /// Applies each Key:Value line of [Main] to its field. Keys match case-insensitively and
        /// the split is at the first colon only, so "ValidateScript:C:\s\v.js" stores "C:\s\v.js".
        /// Unknown keys and lines without a usable colon are ignored, a repeated key keeps its last
        /// value, and an absent key leaves its field unchanged. Afterwards the validate script,
        /// export script and template config must all be non-empty.
        /// </summary>
        private bool PopulateRoot(List<string> lstrootdata, ref string strerrmsg)
        {
            foreach (string rootitem in lstrootdata)
            {
                int idx = rootitem.IndexOf(":");
                if (idx > 0)
                {
                    string valitemname1 = rootitem.Substring(0, idx);
                    string valitemvalue1 = "";
                    // A line that ends at the colon leaves the value empty, so the setting takes
                    // its default. The value is not trimmed after the colon, so "DisplayName: X"
                    // stores " X".
                    if (idx < rootitem.Length - 1) valitemvalue1 = rootitem.Substring(idx + 1);

                    if (valitemname1.ToUpper() == "DISPLAYNAME")
                    {
                        m_displayname = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "VALIDATESCRIPT")
                    {
                        m_validatescript = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "EXPORTSCRIPT")
                    {
                        m_exportscript = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "TEMPLATESCONFIG")
                    {
                        // An empty TemplatesConfig value becomes "template.ini", but a missing key
                        // leaves the field empty, and a new Profile then fails the check below.
                        m_templateconfig = ApplySettingToString(valitemvalue1, "template.ini");
                    }
                    else if (valitemname1.ToUpper() == "REJECTSCRIPT")
                    {
                        m_rejectscript = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "DELETESCRIPT")
                    {
                        m_deletescript = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "ONENTRYSCRIPT")
                    {
                        m_onentryscript = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "DELETEPROMPT")
                    {
                        m_deleteprompt = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "INTERNALVALIDATELEVEL")
                    {
                        m_internalvalidatelevel = ApplySettingToNumeric(valitemvalue1, 2);
                    }
                    else if (valitemname1.ToUpper() == "FLATTENDUPLEX")
                    {
                        m_flattenduplex = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "OCRALLPAGES")
                    {
                        m_ocrallpages = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "OUTPUTPAGESTEXT")
                    {
                        // An unparsable OutputPagesText gives 1, whereas the starting value when
                        // the key is absent is 0.
                        m_outputpagestext = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "LINELEVEL")
                    {
                        m_linelevel = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "LINEDATASUBROWSPACEMAX")
                    {
                        m_linedatarowspacemax = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "LINEDATAENTITYSPACEMAX")
                    {
                        m_linedataentityspacemax = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "DOCENDMARKINCLUSIVE")
                    {
                        m_docendmarkinclusive = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "DOCENDMARKSIDEMODE")
                    {
                        m_docendmarksidemode = ApplySettingToNumeric(valitemvalue1, 0);
                    }
                    else if (valitemname1.ToUpper() == "EXPECTEDATTACHMENTS")
                    {
                        m_expectedattachments = ApplySettingToNumeric(valitemvalue1, 0);
                    }
                    else if (valitemname1.ToUpper() == "TEMPLATEDIR")
                    {
                        m_templatedir = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "TEMPLATEDETECTPAGES")
                    {
                        m_templatedetectpages = ApplySettingToString(valitemvalue1, "");
                    }
                    else if (valitemname1.ToUpper() == "OCRENABLED")
                    {
                        m_ocrenabled = ApplySettingToNumeric(valitemvalue1, 1);
                    }
                    else if (valitemname1.ToUpper() == "LINELEVELENABLED")
                    {
                        // An unparsable LineLevelEnabled gives 0, whereas the starting value when
                        // the key is absent is 1.
                        m_linelevelenabled = ApplySettingToNumeric(valitemvalue1, 0);
                    }
                }
            }
            // These checks run after the loop, so key order within the section does not matter.
            // The first failing check sets strerrmsg, prints it to the console and stops Read.
            if (String.IsNullOrEmpty(m_validatescript))
            {
                strerrmsg = "Unspecified validation script.";
                Console.WriteLine(strerrmsg);
                return false;
            }
            if (String.IsNullOrEmpty(m_exportscript))
            {
                strerrmsg = "Unspecified export script.";
                Console.WriteLine(strerrmsg);
                return false;
            }
            if (String.IsNullOrEmpty(m_templateconfig))
            {
                strerrmsg = "Unspecified template detection configuration.";
                Console.WriteLine(strerrmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses one line header section with the same first-colon, case-insensitive key rules as
        /// PopulateRoot, setting properties directly on objlineheader. Name is the only required
        /// key.
        /// </summary>
        private bool PopulateLineHeader(LineHeader objlineheader, List<string> lstlineheaderdata, ref string strerrmsg)
        {
            string strdefaultvalue;
            foreach (string objlineheaderitem in lstlineheaderdata)
            {
                int idx = objlineheaderitem.IndexOf(":");
                if (idx > 0)
                {
                    string itemname = objlineheaderitem.Substring(0, idx);
                    string itemvalue = "";
                    if (idx < objlineheaderitem.Length - 1) itemvalue = objlineheaderitem.Substring(idx + 1);

                    if (itemname.ToUpper() == "NAME")
                    {
                        objlineheader.Name = ApplySettingToString(itemvalue, "");
                    }
                    else if (itemname.ToUpper() == "DISPLAYNAME")
                    {
                        objlineheader.DisplayName = ApplySettingToString(itemvalue, "");
                    }
                    else if (itemname.ToUpper() == "TYPE")
                    {
                        objlineheader.DataType = ApplySettingToNumeric(itemvalue, 0);
                    }
                    else if (itemname.ToUpper() == "FLAGS")
                    {
                        objlineheader.Flags = ApplySettingToNumeric(itemvalue, 0);
                    }
                    else if (itemname.ToUpper() == "HIDDEN")
                    {
                        objlineheader.Hidden = ApplySettingToNumeric(itemvalue, 0);
                    }
                    else if (itemname.ToUpper() == "READONLY")
                    {
                        objlineheader.ReadOnlyData = ApplySettingToNumeric(itemvalue, 0);
                    }
                    else if (itemname.ToUpper() == "INTERNALVALIDATELEVEL")
                    {
                        // An unparsable level becomes -100, not the profile-wide default of 2.
                        objlineheader.InternalValidationLevel = ApplySettingToNumeric(itemvalue, -100);
                    }
                    else if (itemname.ToUpper() == "PATTERN")
                    {
                        objlineheader.Pattern = ApplySettingToString(itemvalue, "");
                    }
                    else if (itemname.ToUpper() == "ALLOWPATTERNOVERRIDE")
                    {
                        // Only "1" or "true" in any case set the flag to 1. Any other value,
                        // including "0", leaves it at whatever the new LineHeader already holds.
                        strdefaultvalue = ApplySettingToString(itemvalue, "0");
                        if (strdefaultvalue.ToUpper() == "TRUE" || strdefaultvalue == "1")
                        {
                            objlineheader.PatternAllowOverride = 1;
                        }
                    }
                    else if (itemname.ToUpper() == "APPLYPATTERNMATCH")
                    {
                        // ApplyPatternMatch is read as a boolean: true sets PatternMode to 3, and
                        // false leaves PatternMode unchanged.
                        strdefaultvalue = ApplySettingToString(itemvalue, "0");
                        if (strdefaultvalue.ToUpper() == "TRUE" || strdefaultvalue == "1")
                        {
                            objlineheader.PatternMode = 3;
                        }
                    }
                }
            }
            // A header without Name fails the whole Read, because ExtractLineHeaders returns false
            // as soon as one header fails.
            if (String.IsNullOrEmpty(objlineheader.Name))
            {
                strerrmsg = "Data format error in line header section.";
                Console.WriteLine(strerrmsg);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Parses one field section with the same rules, using continue after each matched key.
        /// Name is required, and keys that are absent keep the new Field's values.
        /// </summary>
        private bool PopulateField(Field objfield, List<string> lstfielddata, ref string strerrmsg)
        {
            string strdefaultvalue;
            foreach (string objfielditem in lstfielddata)
            {
                int idx = objfielditem.IndexOf(":");
                if (idx > 0)
                {
                    string itemname = objfielditem.Substring(0, idx);
                    string itemvalue = "";
                    if (idx < objfielditem.Length - 1) itemvalue = objfielditem.Substring(idx + 1);

                    if (itemname.ToUpper() == "NAME")
                    {
                        objfield.Name = ApplySettingToString(itemvalue, "");
                        continue;
                    }
                    if (itemname.ToUpper() == "DISPLAYNAME")
                    {
                        objfield.DisplayName = ApplySettingToString(itemvalue, "");
                        continue;
                    }
                    if (itemname.ToUpper() == "TYPE")
                    {
                        objfield.DataType = ApplySettingToNumeric(itemvalue, 0);
                        continue;
                    }
                    if (itemname.ToUpper() == "LOCATION")
                    {
                        objfield.DataLocation = ApplySettingToNumeric(itemvalue, 0);
                        continue;
                    }
                    if (itemname.ToUpper() == "DEFAULT")
                    {
                        objfield.DefaultValue = ApplySettingToString(itemvalue, "");
                        continue;
                    }
                    if (itemname.ToUpper() == "HIDDEN")
                    {
                        objfield.Hidden = ApplySettingToNumeric(itemvalue, 0);
                        continue;
                    }
                    if (itemname.ToUpper() == "CANDIDATE")
                    {
                        objfield.Candidate = ApplySettingToString(itemvalue, "");
                        continue;
                    }
                    if (itemname.ToUpper() == "INTERNALVALIDATELEVEL")
                    {
                        // As for line headers, an unparsable level becomes -100.
                        objfield.InternalValidateLevel = ApplySettingToNumeric(itemvalue, -100);
                        continue;
                    }
                    if (itemname.ToUpper() == "PATTERN")
                    {
                        objfield.Pattern = ApplySettingToString(itemvalue, "");
                        continue;
                    }
                    if (itemname.ToUpper() == "ALLOWPATTERNOVERRIDE")
                    {
                        strdefaultvalue = ApplySettingToString(itemvalue, "0");
                        if (strdefaultvalue.ToUpper() == "TRUE" || strdefaultvalue == "1") objfield.PatternAllowOverride = 1;
                        continue;
                    }
                    if (itemname.ToUpper() == "APPLYPATTERNMATCH")
                    {
                        strdefaultvalue = ApplySettingToString(itemvalue, "0");
                        if (strdefaultvalue.ToUpper() == "TRUE" || strdefaultvalue == "1") objfield.Patternmode = 3;
                        continue;
                    }
                }
            }
            // An unnamed field stops the read with this message, after the earlier fields have
            // already been added to m_fields.
            if (String.IsNullOrEmpty(objfield.Name))
            {
                strerrmsg = "Data format error in field section.";
                Console.WriteLine(strerrmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the value of the first Key:Value line whose uppercased key equals name, or an
        /// empty string when none does. name itself is not uppercased, so it must be passed in
        /// capitals: "PATTERN" matches "Pattern:x", but "Pattern" matches nothing.
        /// </summary>
        private string FindValue(string name, List<string> objsection)
        {
            string itemname = "";
            string itemvalue = "";
            int idx = 0;
            foreach (string objitem in objsection)
            {
                idx = objitem.IndexOf(":");
                if (idx > 0)
                {
                    itemname = objitem.Substring(0, idx);
                    itemvalue = "";
                    if (idx < objitem.Length - 1)
                    {
                        itemvalue = objitem.Substring(idx + 1);
                    }
                    if (itemname.ToUpper() == name)
                    {
                        return itemvalue;
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// Copies this profile's settings into objprofile, then returns this instance rather than
        /// objprofile.
        /// </summary>
        public Profile Copy(Profile objprofile)
        {
            Copy(this, objprofile);
            return this;
        }

        /// <summary>
        /// Builds a new Profile and copies this one into it. The result has its own field, line
        /// header, state and reason lists but shares UsersAllowed with the source, and its
        /// PseudoFields list starts empty.
        /// </summary>
        public Profile Copy()
        {
            Profile objprofile = new Profile();
            Copy(this, objprofile);
            return objprofile;
        }

        /// <summary>
        /// Scalars are assigned through the properties. Fields and LineHeaders are rebuilt from
        /// each item's Copy, states are rebuilt as new dbcState objects, and reason strings are
        /// added to the target's existing lists. PseudoFields is not copied.
        /// </summary>
        private void Copy(Profile objprofilefrom, Profile objprofileto)
        {
            objprofileto.DeletePrompt = objprofilefrom.DeletePrompt;
            objprofileto.DeleteScript = objprofilefrom.DeleteScript;
            objprofileto.DisplayName = objprofilefrom.DisplayName;
            objprofileto.DocEndMarkInclusive = objprofilefrom.DocEndMarkInclusive;
            objprofileto.DocEndMarkSideMode = objprofilefrom.DocEndMarkSideMode;
            objprofileto.ExpectedAttachments = objprofilefrom.ExpectedAttachments;
            objprofileto.ExportScript = objprofilefrom.ExportScript;
            objprofileto.FlattenDuplex = objprofilefrom.FlattenDuplex;
            objprofileto.InternalValidateLevel = objprofilefrom.InternalValidateLevel;
            objprofileto.InvalidState = objprofilefrom.InvalidState;
            objprofileto.LineDataEntitySpaceMax = objprofilefrom.LineDataEntitySpaceMax;
            objprofileto.LineDataRowSpaceMax = objprofilefrom.LineDataRowSpaceMax;
            objprofileto.LineLevel = objprofilefrom.LineLevel;
            objprofileto.LineLevelEnabled = objprofilefrom.LineLevelEnabled;
            objprofileto.Name = objprofilefrom.Name;
            objprofileto.OCRAllPages = objprofilefrom.OCRAllPages;
            objprofileto.OutputPagesText = objprofilefrom.OutputPagesText;
            objprofileto.OCREnabled = objprofilefrom.OCREnabled;
            objprofileto.OnEntryScript = objprofilefrom.OnEntryScript;
            objprofileto.RejectScript = objprofilefrom.RejectScript;
            objprofileto.TemplateConfig = objprofilefrom.TemplateConfig;
            objprofileto.TemplateDetectPages = objprofilefrom.TemplateDetectPages;
            objprofileto.TemplateDir = objprofilefrom.TemplateDir;
            objprofileto.ValidateScript = objprofilefrom.ValidateScript;
            objprofileto.Version = objprofilefrom.Version;
            // This assigns the list reference, so both profiles share one UsersAllowed list
            // afterwards.
            objprofileto.UsersAllowed = objprofilefrom.UsersAllowed;

            // The target's lists are cleared in place rather than replaced, so they must already
            // exist, as they do for any Profile built by the constructor.
            objprofileto.Fields.Clear();
            for (int i = 0; i < objprofilefrom.Fields.Count; i++)
            {
                Field objfield = objprofilefrom.Fields[i].Copy();
                objprofileto.Fields.Add(objfield);
            }
            objprofileto.LineHeaders.Clear();
            for (int i = 0; i < objprofilefrom.LineHeaders.Count; i++)
            {
                LineHeader objlineheader = objprofilefrom.LineHeaders[i].Copy();
                objprofileto.LineHeaders.Add(objlineheader);
            }
            objprofileto.DbcStates.Clear();
            for (int i = 0; i < objprofilefrom.DbcStates.Count; i++)
            {
                dbcState objdbcstate = new dbcState();
                objdbcstate.OnHoldDisplayMessage = objprofilefrom.DbcStates[i].OnHoldDisplayMessage;
                objdbcstate.State = objprofilefrom.DbcStates[i].State;
                objdbcstate.TbcDisplayMessage = objprofilefrom.DbcStates[i].TbcDisplayMessage;
                objprofileto.DbcStates.Add(objdbcstate);
            }
            objprofileto.OnHoldReasons.Clear();
            for (int i = 0; i < objprofilefrom.OnHoldReasons.Count; i++)
            {
                objprofileto.OnHoldReasons.Add(objprofilefrom.OnHoldReasons[i]);
            }
            objprofileto.DeleteReasons.Clear();
            for (int i = 0; i < objprofilefrom.DeleteReasons.Count; i++)
            {
                objprofileto.DeleteReasons.Add(objprofilefrom.DeleteReasons[i]);
            }
        }
    }
}
