/*
 * Describes one field as a data contract: its name, display name, type, data location, candidate,
 * default value, caption search, hidden flag and pattern settings. Only members marked DataMember
 * are serialized by a DataContractSerializer, so Patternmode and Catagory are left out of that
 * path. GetData flattens a subset of the settings into a positional string array whose length
 * depends on the client version. Copy builds an independent instance holding every setting.
 */
using System.Runtime.Serialization;

namespace DbCapCommon
{
    [DataContract]
    public class Field
    {
        private string m_name = "";
        private string m_displayname = "";
        private int m_datatype;
        private int m_datalocation;
        private string m_candidate = "";
        /// <summary>
        /// Starts at -100 rather than 0. Copy carries this value across, but GetData never emits
        /// it.
        /// </summary>
        private int m_internalvalidatelevel = -100;
        private string m_defaultvalue = "";
        private string m_captionsearch = "";
        private int m_catagory;
        private int m_hidden;
        private string m_pattern = "";
        private int m_patternmode;
        private int m_patternallowoverride;
        [DataMember(IsRequired = false)]
        public int PatternAllowOverride
        {
            get
            {
                return (m_patternallowoverride);
            }
            set
            {
                m_patternallowoverride = value;
            }
        }

        /// <summary>
        /// Has no DataMember attribute, so its value leaves this class only through Copy, or
        /// through GetData for client versions 101 and above.
        /// </summary>
        public int Patternmode
        {
            get
            {
                return (m_patternmode);
            }
            set
            {
                m_patternmode = value;
            }
        }

        [DataMember(IsRequired = false)]
        public string Pattern
        {
            get
            {
                return (m_pattern);
            }
            set
            {
                m_pattern = value;
            }
        }
        [DataMember(IsRequired = false)]
        public int Hidden
        {
            get
            {
                return (m_hidden);
            }
            set
            {
                m_hidden = value;
            }
        }
        [DataMember(IsRequired = false)]
        public string Name
        {
            get
            {
                return (m_name);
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
                return (m_displayname);
            }
            set
            {
                m_displayname = value;
            }
        }
        [DataMember(IsRequired = false)]
        public int DataType
        {
            get
            {
                return (m_datatype);
            }
            set
            {
                m_datatype = value;
            }
        }
        [DataMember(IsRequired = false)]
        public int DataLocation
        {
            get
            {
                return (m_datalocation);
            }
            set
            {
                m_datalocation = value;
            }
        }
        [DataMember(IsRequired = false)]
        public string Candidate
        {
            get
            {
                return (m_candidate);
            }
            set
            {
                m_candidate = value;
            }
        }
        [DataMember(IsRequired = false)]
        public int InternalValidateLevel
        {
            get
            {
                return (m_internalvalidatelevel);
            }
            set
            {
                m_internalvalidatelevel = value;
            }
        }
        [DataMember(IsRequired = false)]
        public string DefaultValue
        {
            get
            {
                return (m_defaultvalue);
            }
            set
            {
                m_defaultvalue = value;
            }
        }
        [DataMember(IsRequired = false)]
        public string CaptionSearch
        {
            get
            {
                return (m_captionsearch);
            }
            set
            {
                m_captionsearch = value;
            }
        }
        /// <summary>
        /// Is not a DataMember and is not in GetData, so only Copy passes it on.
        /// </summary>
        public int Catagory
        {
            get
            {
                return m_catagory;
            }
            set
            {
                m_catagory = value;
            }
        }
        /// <summary>
        /// Builds a positional array with name, display name, data location, data type and hidden
        /// at indexes 0 to 4. For clientversion 101 or higher it adds pattern, pattern mode and
        /// allow-override at indexes 5 to 7. For example, version 100 gets 5 entries and version
        /// 101 gets 8.
        /// </summary>
        public string[] GetData(int clientversion)
        {
            int inext = 0;
            string[] data = null;
            if (clientversion >= 101)
            {
                data = new string[8];
            }
            else
            {
                data = new string[5];
            }
            // Numbers are sent as ToString() text, and the receiver must read each value by its
            // position, so the order of these assignments is what callers index by.
            data[inext++] = m_name;
            data[inext++] = m_displayname;
            data[inext++] = m_datalocation.ToString();
            data[inext++] = m_datatype.ToString();
            data[inext++] = m_hidden.ToString();
            if (clientversion >= 101)
            {
                data[inext++] = m_pattern;
                data[inext++] = m_patternmode.ToString();
                data[inext++] = m_patternallowoverride.ToString();
            }
            return data;
        }
        /// <summary>
        /// Copies every backing field into a new instance through the property setters. Strings are
        /// immutable, so sharing them does not link the two instances.
        /// </summary>
        public Field Copy()
        {
            return new Field
            {
                Candidate = m_candidate
                ,
                CaptionSearch = m_captionsearch
                ,
                Catagory = m_catagory
                ,
                DataLocation = m_datalocation
                ,
                DataType = m_datatype
                ,
                DefaultValue = m_defaultvalue
                ,
                DisplayName = m_displayname
                ,
                Hidden = m_hidden
                ,
                InternalValidateLevel = m_internalvalidatelevel
                ,
                Name = m_name
                ,
                Pattern = m_pattern
                ,
                PatternAllowOverride = m_patternallowoverride
                ,
                Patternmode = m_patternmode
            };
        }

    }
}
