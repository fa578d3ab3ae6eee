/*
 * Carries one template key as a set of independent properties: a count of secondaries, primary and
 * secondary identifiers, user data and name, detection text, template type, country and category.
 * Each property passes straight through to its own private field. There is no validation, event or
 * link between values, so callers may set them in any order.
 */
namespace TemplateManager
{
    public class TemplateKey
    {
        /// <summary>
        /// This field has no initializer, so it starts at 0, the int default. Nothing in this class
        /// ties this count to SecondaryID.
        /// </summary>
        private int m_numsecondaries;
        public int NumSecondaries
        {
            get ///< get NumSecondaries
            {
                return m_numsecondaries;
            }

            set ///< set NumSecondaries
            {
                m_numsecondaries = value;
            }
        }

        /// <summary>
        /// String fields start as empty strings, so a new key returns "" rather than null until a
        /// setter runs. If a caller assigns null, it is stored as null.
        /// </summary>
        private string m_primaryid = "";
        public string PrimaryID
        {
            get ///< get PrimaryID
            {
                return m_primaryid;
            }

            set ///< set PrimaryID
            {
                m_primaryid = value;
            }
        }

        private string m_secondaryid = "";
        public string SecondaryID
        {
            get ///< get SecondaryID
            {
                return m_secondaryid;
            }

            set ///< set SecondaryID
            {
                m_secondaryid = value;
            }
        }

        private string m_userdata = "";
        public string UserData
        {
            get ///< get UserData
            {
                return m_userdata;
            }

            set ///< set UserData
            {
                m_userdata = value;
            }
        }

        private string m_username = "";
        public string  UserName
        {
            get ///< get UserName
            {
                return m_username;
            }

            set ///< set UserName
            {
                m_username = value;
            }
        }
        private string m_detectiontext = "";
        public string DetectionText
        {
            get ///< get DetectionText
            {
                return m_detectiontext;
            }

            set ///< set DetectionText
            {
                m_detectiontext = value;
            }
        }
        private string m_templatetype = "";
        public string TemplateType
        {
            get ///< get TemplateType
            {
                return m_templatetype;
            }

            set ///< set TemplateType
            {
                m_templatetype = value;
            }
        }

        private string m_country = "";
        public string Country
        {
            get ///< get Country
            {
                return m_country;
            }

            set ///< set Country
            {
                m_country = value;
            }
        }
        /// <summary>
        /// Like every other setter here, this one overwrites the field without trimming or checking
        /// the value.
        /// </summary>
        private string m_templatecatagory = "";
        public string TemplateCatagory
        {
            get ///< get TemplateCatagory
            {
                return m_templatecatagory;
            }

            set ///< set TemplateCatagory
            {
                m_templatecatagory = value;
            }
        }

        /// <summary>
        /// The constructor does nothing itself. A new key's starting state comes entirely from the
        /// field initializers and defaults above.
        /// </summary>
        public TemplateKey()
        {
        }
    }
}
