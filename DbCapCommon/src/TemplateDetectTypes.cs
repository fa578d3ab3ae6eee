/*
 * Loads and saves a text configuration made of bracketed sections that hold Key:Value lines. Read
 * runs four steps in order. ReadFileSettings fills the shared section dictionary, keyed by
 * upper-cased header. ExtractRoot reads [MAIN] into the validate value and the discard list.
 * ExtractTemplateDetectTypes reads [TYPE1], [TYPE2] and onward until the first missing number, and
 * ExtractFloatingTemplateDetectType appends an optional [TYPE256]. The extract steps only read
 * that dictionary, so they must follow ReadFileSettings. Write emits the same layout from the
 * in-memory lists, and Copy duplicates them into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace DbCapCommon
{
   public class TemplateDetectTypes
   {
      #region Private Members
      /// <summary>
      /// Holds the lines of each section, keyed by its header upper-cased with brackets, such as
      /// "[TYPE3]". Every ReadFileSettings call rebuilds it.
      /// </summary>
      private Dictionary<string, List<string>> m_tpldtfilesections = new Dictionary<string, List<string>>();
      private int m_validate = 1;
      /// <summary>
      /// Filled from Discard1..DiscardN. Entries with empty values are skipped, so the list can be
      /// shorter than DiscardCount.
      /// </summary>
      private List<string> m_discardindentifiers = new List<string>();
      private List<TemplateDetectType> m_templatedetecttypes = new List<TemplateDetectType>();
      #endregion

      #region Private Methods
      /// <summary>
      /// Emits keys in the form PopulateTemplateDetectType reads back. Locate is written only when
      /// nonzero, and Country is omitted for type 256 or a REG format, so those read back as their
      /// defaults. SuppressSpaces comes from a bool and prints True or False; the reader accepts
      /// these because it compares upper-cased.
      /// </summary>
      private void WriteTemplateDetectType(StreamWriter sw, TemplateDetectType objtemplatedetecttype)
      {
         sw.WriteLine("Format:" + objtemplatedetecttype.Format);
         sw.WriteLine("DisplayName:" + objtemplatedetecttype.DisplayName);
         if (objtemplatedetecttype.Locate != 0)
            sw.WriteLine("Locate:" + objtemplatedetecttype.Locate);
         if (objtemplatedetecttype.TemplateType != "256" && objtemplatedetecttype.Format.ToUpper() != "REG")
            sw.WriteLine("Country:" + objtemplatedetecttype.Country);
         if (objtemplatedetecttype.Country.ToUpper() == "##CUSTOM##")
         {
            sw.WriteLine("MinLength:" + objtemplatedetecttype.MinDigits);
            sw.WriteLine("MaxLength:" + objtemplatedetecttype.MaxDigits);
            if (!string.IsNullOrEmpty(objtemplatedetecttype.DelimsAllowed))
               sw.WriteLine("DelimitersAllowed:" + objtemplatedetecttype.DelimsAllowed);
            sw.WriteLine("SuppressSpaces:" + objtemplatedetecttype.SpacesAllowed);
         }
         if (!string.IsNullOrEmpty(objtemplatedetecttype.CountryFormat))
            sw.WriteLine("CountryFormat:" + objtemplatedetecttype.CountryFormat);
         // The reader looks up exactly SearchCount numbered entries, so this count and the SearchN
         // lines must agree.
         sw.WriteLine("SearchCount:" + objtemplatedetecttype.SearchStrings.Count);
         for (int i = 0; i < objtemplatedetecttype.SearchStrings.Count; i++)
         {
            sw.WriteLine("Search" + (i+1) + ":" + objtemplatedetecttype.SearchStrings[i]);
         }
      }

      private void WriteRoot(StreamWriter sw)
      {
         sw.WriteLine("Validate:" + m_validate);
         sw.WriteLine("DiscardCount:" + m_discardindentifiers.Count);
         for (int i = 0; i < m_discardindentifiers.Count; i++)
         {
            sw.WriteLine("Discard" + (i + 1) + ":" + m_discardindentifiers[i]);
         }
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// Overwrites the file in the platform default encoding and returns false with the exception
      /// message on any failure. The finally block closes the writer on both paths. Headers written
      /// as [Main] and [TypeN] match on read because the reader upper-cases them.
      /// </summary>
      public bool Write(string filename, ref string strerrmsg)
      {
         StreamWriter sw = null;
         try
         {
            sw = new StreamWriter(filename, false, Encoding.Default);
            sw.WriteLine("ver0.946");
            sw.WriteLine("");
            sw.WriteLine("[Main]");
            WriteRoot(sw);
            sw.WriteLine("");
            for (int i = 0; i < m_templatedetecttypes.Count; i++)
            {
               // The header uses TemplateType, so the floating type is written as [Type256] and is
               // found again by the floating-type step.
               sw.WriteLine("[Type" + m_templatedetecttypes[i].TemplateType + "]");
               WriteTemplateDetectType(sw, m_templatedetecttypes[i]);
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
            if (sw != null)
               sw.Close();
         }
      }

      /// <summary>
      /// Stops at the first failing step with its message in strerrmsg and keeps whatever earlier
      /// steps loaded. A repeat call clears the sections and the type list. Validate and the
      /// discard list change only when the new [MAIN] has those keys.
      /// </summary>
      public bool Read(string filename, ref string strerrmsg)
      {
         if (string.IsNullOrEmpty(filename))
         {
            strerrmsg = "Invalid template detection configuration file name";
            return false;
         }
         if (!ReadFileSettings(filename, ref strerrmsg))
            return false;
         if (!ExtractRoot(ref strerrmsg))
            return false;
         if (!ExtractTemplateDetectTypes(ref strerrmsg))
            return false;
         if (!ExtractFloatingTemplateDetectType(ref strerrmsg))
            return false;
         return true;
      }

      /// <summary>
      /// A missing [TYPE256] makes the dictionary lookup throw, and the catch turns that into
      /// success with nothing added. A present section without Format still fails the read.
      /// </summary>
      private bool ExtractFloatingTemplateDetectType(ref string strerrmsg)
      {
         List<string> lsttpldetecttype = null;
         try
         {
            lsttpldetecttype = m_tpldtfilesections["[TYPE256]"];
            if (lsttpldetecttype != null)
            {
               TemplateDetectType objtemplatedetecttype = new TemplateDetectType();
               objtemplatedetecttype.TemplateType = "256";
               if (!PopulateTemplateDetectType(objtemplatedetecttype, lsttpldetecttype, ref strerrmsg))
                  return false;
               m_templatedetecttypes.Add(objtemplatedetecttype);
            }
         }
         catch { }
         return true;
      }
      
      /// <summary>
      /// Looks up [TYPE1], [TYPE2] and so on until a lookup throws for a missing key, so numbering
      /// must be contiguous: with sections 1, 2 and 4, only 1 and 2 load. TemplateType comes from
      /// the section number, not from a key.
      /// </summary>
      private bool ExtractTemplateDetectTypes(ref string strerrmsg)
      {
         int tpltypecounter = 0;
         List<string> lsttpldetecttype = null;
         m_templatedetecttypes.Clear();
         while (true)
         {
            try
            {
               lsttpldetecttype = m_tpldtfilesections["[TYPE" + (tpltypecounter + 1) + "]"];
            }
            catch { break; }
            if (lsttpldetecttype == null)
               break; 
            TemplateDetectType objtemplatedetecttype = new TemplateDetectType();
            objtemplatedetecttype.TemplateType = (tpltypecounter+1).ToString();
            if (!PopulateTemplateDetectType(objtemplatedetecttype, lsttpldetecttype, ref strerrmsg))
               return false;
            m_templatedetecttypes.Add(objtemplatedetecttype);
            tpltypecounter++;
         }
         return true;
      }

      /// <summary>
      /// A missing [MAIN] throws on lookup and is reported as "Main section missing". A [MAIN] with
      /// no lines is never stored by ReadFileSettings, so it fails the same way.
      /// </summary>
      private bool ExtractRoot(ref string strerrmsg)
      {
         List<string> lstrootdata = null;
         try
         {
            lstrootdata = m_tpldtfilesections["[MAIN]"];
            PopulateRoot(lstrootdata, ref strerrmsg);
            return true; 
         }
         catch 
         {
            strerrmsg = "Main section missing"; 
            return false;
         }                  
      }

      /// <summary>
      /// Splits each line at its first colon, so values may contain colons. Lines with no colon or
      /// a leading colon are skipped. Keys compare case-insensitively, and a key with nothing after
      /// the colon gets the default: "Validate:" gives 1.
      /// </summary>
      private void PopulateRoot(List<string> lstrootdata, ref string strerrmsg)
      {
         int idx;
         string field, value;
         foreach (string rootitem in lstrootdata)
         {
            idx = rootitem.IndexOf(':');
            if (idx > 0)
            {
               field = rootitem.Substring(0, idx);
               value = "";
               if (idx < rootitem.Length - 1)
               {
                  value = rootitem.Substring(idx + 1);
               }

               if (field.ToUpper() == "VALIDATE")
               {
                  m_validate = ApplySettingToNumeric(value, 1);
               }
               else if (field.ToUpper() == "DISCARDCOUNT")
               {
                  string strdiscardinfo;
                  // Discard1..DiscardN are fetched from anywhere in the section, so they may sit
                  // before or after the count line. With DiscardCount:3 and Discard2 empty, the
                  // list holds Discard1 and Discard3. A non-numeric count gives 0 and an empty
                  // list.
                  int count = ApplySettingToNumeric(value, 0);
                  m_discardindentifiers.Clear();
                  for (int i = 0; i < count; i++)
                  {
                     strdiscardinfo = FindValue("DISCARD" + (i + 1), lstrootdata);
                     if (!string.IsNullOrEmpty(strdiscardinfo))
                        m_discardindentifiers.Add(strdiscardinfo);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Uses the same first-colon split as PopulateRoot. Unknown keys are ignored and absent keys
      /// keep the constructor defaults. Format is the only required key, and it is checked after
      /// all lines are read.
      /// </summary>
      private bool PopulateTemplateDetectType(TemplateDetectType objtemplatedetecttype, List<string> lsttemplatedetecttype, ref string strerrmsg)
      {
         string tmp = "";
         int idx;
         string field, value;
         foreach (string tpldetecttype in lsttemplatedetecttype)
         {
            idx = tpldetecttype.IndexOf(':');
            if (idx > 0)
            {
               field = tpldetecttype.Substring(0, idx);
               value = "";
               if (idx < tpldetecttype.Length - 1)
               {
                  value = tpldetecttype.Substring(idx + 1);
               }
               if (field.ToUpper() == "FORMAT")
               {
                  objtemplatedetecttype.Format = ApplySettingToString(value, "");
               }
               else if (field.ToUpper() == "DISPLAYNAME")
               {
                  objtemplatedetecttype.DisplayName = ApplySettingToString(value, "");
               }
               else if (field.ToUpper() == "LOCATE")
               {
                  objtemplatedetecttype.Locate = ApplySettingToNumeric(value, 0);
               }
               else if (field.ToUpper() == "DISTANCECONST")
               {
                  objtemplatedetecttype.FloatingDistanceConst = ApplySettingToNumeric(value, 100);
               }
               else if (field.ToUpper() == "COUNTRY")
               {
                  objtemplatedetecttype.Country = ApplySettingToString(value, "");
               }
               else if (field.ToUpper() == "MINLENGTH")
               {
                  // Non-integer or negative values become 5; zero is kept.
                  objtemplatedetecttype.MinDigits = ApplySettingToNumeric(value, 5);
                  if (objtemplatedetecttype.MinDigits < 0)
                     objtemplatedetecttype.MinDigits = 5;
               }
               else if (field.ToUpper() == "MAXLENGTH")
               {
                  // Clamps against MinDigits as set so far, so line order matters. MinLength:7
                  // then MaxLength:6 gives min 7 and max 7, while MaxLength:6 then MinLength:7
                  // leaves max 6 and min 7.
                  objtemplatedetecttype.MaxDigits = ApplySettingToNumeric(value, 9);
                  if (objtemplatedetecttype.MaxDigits < objtemplatedetecttype.MinDigits)
                     objtemplatedetecttype.MaxDigits = objtemplatedetecttype.MinDigits;
               }
               else if (field.ToUpper() == "DELIMITERSALLOWED")
               {
                  objtemplatedetecttype.DelimsAllowed = ApplySettingToString(value, "");
               }
               else if (field.ToUpper() == "SUPPRESSSPACES")
               {
                  // Only 1, or TRUE in any case, sets the flag; any other value, 0 included,
                  // leaves it false.
                  tmp = ApplySettingToString(value, "");
                  if (tmp == "1" || tmp.ToUpper() == "TRUE")
                     objtemplatedetecttype.SpacesAllowed = true;
               }
               else if (field.ToUpper() == "COUNTRYFORMAT")
               {
                  objtemplatedetecttype.CountryFormat = ApplySettingToString(value, "");
               }
               else if (field.ToUpper() == "SEARCHCOUNT")
               {
                  // Search1..SearchN are fetched the same way as the discard entries, skipping
                  // empty ones. A repeated SearchCount line adds the strings again.
                  int count = ApplySettingToNumeric(value, 0);
                  for (int i = 0; i < count; i++)
                  {
                     tmp = FindValue("SEARCH" + (i + 1), lsttemplatedetecttype);
                     if (!string.IsNullOrEmpty(tmp))
                        objtemplatedetecttype.SearchStrings.Add(tmp);
                  }
               }
            }
         }
         if (string.IsNullOrEmpty(objtemplatedetecttype.Format))
         {
            strerrmsg = "Data format error in template detection type section.";
            Console.WriteLine(strerrmsg);
            return false; 
         }
         return true;
      }

      private string ApplySettingToString(string value, string strdefault)
      {
         if (string.IsNullOrEmpty(value))
            return strdefault;
         return value;
      }

      /// <summary>
      /// TryParse rejects empty, non-numeric and out-of-range text, so "12x" and "99999999999" both
      /// give ndefault.
      /// </summary>
      private int ApplySettingToNumeric(string value, int ndefault)
      {
         int val = 0;
         if (!Int32.TryParse(value, out val))
            return ndefault;
         return val;
      }

      /// <summary>
      /// Returns the value of the first line whose upper-cased key equals name, so name must be
      /// upper-case and match exactly: "SEARCH1" does not match a Search10 line. Returns "" when
      /// absent, which callers treat as empty.
      /// </summary>
      private string FindValue(string name, List<string> objsection)
      {
         string field = "";
         string value = "";
         int idx = 0;
         foreach (string line in objsection)
         {
            idx = line.IndexOf(':');
            if (idx > 0)
            {
               field = line.Substring(0, idx);
               value = "";
               if (idx < line.Length - 1)
                  value = line.Substring(idx+1);
               if (field.ToUpper() == name)
                  return value;
            }
         }
         return "";
      }

      /// <summary>
      /// Groups trimmed non-blank lines under the latest bracketed header. A section is stored when
      /// the next header or the end of file arrives, and only if it has lines, so empty sections
      /// vanish. Lines before the first header join the first section. A repeated header makes
      /// Dictionary.Add throw, which is reported as a failed read.
      /// </summary>
      private bool ReadFileSettings(string filename, ref string strerrmsg)
      {
         StreamReader sr = null;
         string line = "";
         string strcntheader = "";
         List<string> objsection = new List<string>();

         m_tpldtfilesections.Clear();
         if (!System.IO.File.Exists(filename))
         {
            strerrmsg = "Template detection configuration does not exist";
            return false;
         }
         try
         {
            sr = new StreamReader(filename, Encoding.Default);
            while ((line = sr.ReadLine()) != null)
            {
               if (!string.IsNullOrEmpty(line))
               {
                  line = line.Trim();
                  int len = line.Length;
                  // Only a line that starts with [ and ends with ] is a header; anything else,
                  // including text with brackets inside, is content.
                  if (line.Substring(0, 1) == "[" && line.Substring(len - 1) == "]")
                  {
                     if (!string.IsNullOrEmpty(strcntheader) && objsection.Count > 0)
                     {
                        m_tpldtfilesections.Add(strcntheader, objsection);
                        objsection = new List<string>(); 
                     }
                     strcntheader = line.ToUpper();
                  }
                  else
                  {
                     objsection.Add(line);
                  }
               }
            }
            // Stores the last section, because no later header will trigger it.
            if (!string.IsNullOrEmpty(strcntheader) && objsection.Count > 0)
            {
               m_tpldtfilesections.Add(strcntheader, objsection);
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
            if (sr != null)
               sr.Close();
         }
      }
      #endregion

      #region Public Properties

      public List<TemplateDetectType> TemplateDetecTypes
			{
			  get { return m_templatedetecttypes; }
			  set { m_templatedetecttypes = value; }
			}

      public List<string> DiscardIndentifiers
			{
			  get { return m_discardindentifiers; }
			  set { m_discardindentifiers = value; }
			}

      public int Validate
			{
			  get { return m_validate; }
			  set { m_validate = value; }
			}

      /// <summary>
      /// Matches TemplateType case-insensitively and returns the first hit or null; "256" finds the
      /// floating type.
      /// </summary>
      public TemplateDetectType FindDetectType(string name)
      {
         for (int i = 0; i < m_templatedetecttypes.Count; i++)
         {
            if (name.ToUpper() == m_templatedetecttypes[i].TemplateType.ToUpper())
               return m_templatedetecttypes[i];
         }
         return null;
      }

      /// <summary>
      /// Builds new lists, so editing the copy's discard entries or search strings leaves this
      /// instance unchanged.
      /// </summary>
      public TemplateDetectTypes Copy()
      {
         return Copy(this);
      }

      /// <summary>
      /// Copies each TemplateDetectType field by hand. A field added to that class must be added
      /// here too, or the copy gets its default.
      /// </summary>
      private TemplateDetectTypes Copy(TemplateDetectTypes objtpldetecttypes)
      {
         TemplateDetectTypes ret = new TemplateDetectTypes();
         ret.Validate = m_validate;
         foreach (string discardidentifier in m_discardindentifiers)
         {
            ret.DiscardIndentifiers.Add(discardidentifier);
         }

         TemplateDetectType objtpldetecttype;
         foreach (TemplateDetectType objtpldettype in m_templatedetecttypes)
         {
            objtpldetecttype = new TemplateDetectType();
            objtpldetecttype.Country = objtpldettype.Country;
            objtpldetecttype.CountryFormat = objtpldettype.CountryFormat;
            objtpldetecttype.DelimsAllowed = objtpldettype.DelimsAllowed;
            objtpldetecttype.DisplayName = objtpldettype.DisplayName;
            objtpldetecttype.FloatingDistanceConst = objtpldettype.FloatingDistanceConst;
            objtpldetecttype.Format = objtpldettype.Format;
            objtpldetecttype.Locate = objtpldettype.Locate;
            objtpldetecttype.MaxDigits = objtpldettype.MaxDigits;
            objtpldetecttype.MinDigits = objtpldettype.MinDigits;
            foreach (string search in objtpldettype.SearchStrings)
            {
               objtpldetecttype.SearchStrings.Add(search);
            }

            objtpldetecttype.SpacesAllowed = objtpldettype.SpacesAllowed;
            objtpldetecttype.TemplateType = objtpldettype.TemplateType;
            ret.TemplateDetecTypes.Add(objtpldetecttype);
         }
         return ret;
      }

      #endregion
   }

   /// <summary>
   /// The initial values equal the fallbacks PopulateTemplateDetectType uses, so a type read
   /// without MinLength or MaxLength has 5 and 9.
   /// </summary>
   public class TemplateDetectType
   {
      #region Private Members
      private string m_templatetype = "";
      private string m_format = "";
      private string m_displayname = "";
      private int m_locate = 0;
      private int m_floatingdistanceconst = 100;
      private string m_country = "";
      private int m_mindigits = 5;
      private int m_maxdigits = 9;
      private string m_delimsallowed = "";
      private bool m_spacesallowed = false;
      private string m_countryformat = "";
      private List<string> m_searchstrings = new List<string>();
      #endregion

      #region Public Properties
      public List<string> SearchStrings
			{
			  get { return m_searchstrings; }
			  set { m_searchstrings = value; }
			}

      public string TemplateType
			{
			  get { return m_templatetype; }
			  set { m_templatetype = value; }
			}

      public string Format
			{
			  get { return m_format; }
			  set { m_format = value; }
			}
      
      public string DisplayName
			{
			  get { return m_displayname; }
			  set { m_displayname = value; }
			}
      
      public int Locate
			{
			  get { return m_locate; }
			  set { m_locate = value; }
			}
      
      public int FloatingDistanceConst
			{
			  get { return m_floatingdistanceconst; }
			  set { m_floatingdistanceconst = value; }
			}
      
      public string Country
			{
			  get { return m_country; }
			  set { m_country = value; }
			}
      
      public int MinDigits
			{
			  get { return m_mindigits; }
			  set { m_mindigits = value; }
			}
      
      public int MaxDigits
			{
			  get { return m_maxdigits; }
			  set { m_maxdigits = value; }
			}
      
      public string DelimsAllowed
			{
			  get { return m_delimsallowed; }
			  set { m_delimsallowed = value; }
			}
      
      public bool SpacesAllowed
			{
			  get { return m_spacesallowed; }
			  set { m_spacesallowed = value; }
			}
      
      public string CountryFormat
			{
			  get { return m_countryformat; }
			  set { m_countryformat = value; }
			}
      #endregion
   }

   public class OCRText
   {
      #region Private Members
      private string m_value = "";
      private int m_left;
      private int m_top;
      private int m_width;
      private int m_height;
      #endregion

      #region Public Properties
      public string Value
			{
			  get { return m_value; }
			  set { m_value = value; }
			}
      
      public int Left
			{
			  get { return m_left; }
			  set { m_left = value; }
			}
      
      public int Top
			{
			  get { return m_top; }
			  set { m_top = value; }
			}
      
      public int Width
			{
			  get { return m_width; }
			  set { m_width = value; }
			}
      
      public int Height
			{
			  get { return m_height; }
			  set { m_height = value; }
			}
      #endregion
   }
}
