/*
 * Holds a document list: a header line plus an ordered list of pages, each with a front side and
 * an optional back side, and each side with a name and a rotation from 0 to 3. Pages come from a
 * text file, from an array of lines whose first entry is the header, or from pre-split field
 * arrays. All three loaders parse each record with ParseDLPageData and number sides consecutively
 * across pages, so a page with a back uses two positions. GetSidesCount and GetPageBySidePosition
 * look sides up by that running position. Write saves the list in the same quoted, comma-separated
 * format the loaders read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace V1DocumentList
{
    public class DListBase
    {
        private string m_folder = "";
        private string m_header = "";
        /// <summary>
        /// Starts as null. GetFolder treats null as having no folder, and the parameterless
        /// LoadPages reads from whatever this field holds.
        /// </summary>
        private string m_filename;
        private List<Page> m_pages;

        public string Header
        {
            get
            {
                return m_header;
            }
            set
            {
                m_header = value;
            }
        }

        public string Folder
        {
            get
            {
                return m_folder;
            }
            set
            {
                m_folder = value;
            }
        }

        public List<Page> Pages
        {
            get
            {
                return m_pages;
            }
            set
            {
                m_pages = value;
            }
        }

        public string Filename
        {
            get
            {
                return m_filename;
            }
            set
            {
                m_filename = value;
            }
        }

        public DListBase()
        {
            m_pages = new List<Page>();
        }

        /// <summary>
        /// Splits on every comma without regard to quotes, so a name that contains a comma yields
        /// more than four fields and is rejected. For example, "\"p1.tif\",1,," gives four fields
        /// whose back fields are empty, so only the front is returned.
        /// </summary>
        public static bool ParseDLPageData(string strin, out string frontname, out int frontrotation, out string backname, out int backrotation)
        {
            string[] parts = strin.Split(new char[] { ',' });
            frontname = "";
            frontrotation = 0;
            backname = "";
            backrotation = 0;
            return ParseDLPageData(parts, out frontname, out frontrotation, out backname, out backrotation);
        }

        /// <summary>
        /// Expects exactly four fields: front name, front rotation, back name and back rotation.
        /// Rotations must parse as integers from 0 to 3. The back pair is optional: an empty third
        /// field skips it, but a present third field requires a fourth. When false is returned, the
        /// out values may be partly filled and should not be used.
        /// </summary>
        public static bool ParseDLPageData(string[] arrpage, out string frontname, out int frontrotation, out string backname, out int backrotation)
        {
            char quote = '\"';
            string strrotation;
            string backrotationtring;
            frontname = "";
            frontrotation = 0;
            backname = "";
            backrotation = 0;
            if (arrpage == null)
            {
                return false;
            }
            if (arrpage.Length != 4)
            {
                return false;
            }
            // Emptiness is tested before trimming, so a field of only spaces counts as present. A
            // blank rotation then fails to parse, while a blank name becomes an empty name.
            if ((string.IsNullOrEmpty(arrpage[0])) || (string.IsNullOrEmpty(arrpage[1])))
            {
                return false;
            }
            // front
            frontname = arrpage[0].Trim();
            // Removes every double quote, not only the enclosing pair, so "\"a\"" and "a" give the
            // same name.
            frontname = frontname.Replace(quote.ToString(), "");
            strrotation = arrpage[1].Trim();
            if (!Int32.TryParse(strrotation, out frontrotation))
            {
                return false;
            }
            if ((frontrotation < 0) || (frontrotation > 3))
            {
                return false;
            }
            // back (optional)
            if (!string.IsNullOrEmpty(arrpage[2]))
            {
                if (string.IsNullOrEmpty(arrpage[3]))
                {
                    return false;
                }
                // A quoted empty back field, which Write emits for a page without a back, passes
                // the check above but becomes an empty name here with rotation 0. The loaders then
                // drop the back side because the name is empty.
                backname = arrpage[2].Trim();
                backname = backname.Replace(quote.ToString(), "");
                backrotationtring = arrpage[3].Trim();
                if (!Int32.TryParse(backrotationtring, out backrotation))
                {
                    return false;
                }
                if ((backrotation < 0) || (backrotation > 3))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Treats the first entry as the header and each later entry as one page record. An empty
        /// header fails the load. An empty page entry ends loading successfully, and anything after
        /// it is ignored. On a bad record, the pages read so far stay in the list. Filename is not
        /// changed.
        /// </summary>
        public bool LoadPages(string folder, string[] arrpages, ref string strerrmsg)
        {
            int linecount = 0;
            char quote = '\"';
            int pagenumber = 0;
            string frontname = "";
            string backname = "";
            int frontrotation = 0;
            int backrotation = 0;
            m_folder = folder;
            m_pages.Clear();
            foreach (string strpage in arrpages)
            {
                if (linecount == 0)
                {
                    // header
                    if (string.IsNullOrEmpty(strpage))
                    {
                        strerrmsg = "Illegal data input to document list generator";
                        return false;
                    }
                    m_header = strpage.Replace(quote.ToString(), "");
                }
                if (linecount > 0)
                {
                    // page
                    if (string.IsNullOrEmpty(strpage))
                    {
                        return true;
                    }
                    if (!ParseDLPageData(strpage, out frontname, out frontrotation, out backname, out backrotation))
                    {
                        strerrmsg = "Illegal data input to document list generator";
                        return false;
                    }
                    // valid page
                    Page newpage = new Page();
                    newpage.FrontName = frontname;
                    newpage.FrontRotation = frontrotation;
                    // Sides are numbered consecutively across pages. If page A has a back and page
                    // B does not, A's front is 1, A's back is 2 and B's front is 3.
                    pagenumber++;
                    newpage.FrontPosition = pagenumber;
                    if (!string.IsNullOrEmpty(backname))
                    {
                        newpage.BackName = backname;
                        newpage.BackRotation = backrotation;
                        pagenumber++;
                        newpage.BackPosition = pagenumber;
                    }
                    m_pages.Add(newpage);
                }
                linecount++;
            }
            return true;
        }
        
        public bool LoadPages(string folder, List<string[]> arrpages, ref string strerrmsg)
        {
            // Assigns a new list rather than clearing the old one, so a list taken earlier from
            // Pages keeps its contents. Header is left as it was, since these arrays hold only
            // page records.
            m_pages = new List<Page>();
            Folder = folder;

            int pagenumber = 0;
            string frontname = "";
            int frontrotation = 0;
            string backname = "";
            int backrotation = 0;

            foreach (string[] page in arrpages)
            {
                if (!ParseDLPageData(page, out frontname, out frontrotation, out backname, out backrotation))
                {
                    strerrmsg = "Illegal data input to document list generator";
                    // A failure here leaves the list empty, whereas the other loaders keep the
                    // pages parsed before the bad record.
                    m_pages.Clear();
                    return false;
                }

                // valid page
                Page newpage = new Page();
                newpage.FrontName = frontname;
                newpage.FrontRotation = frontrotation;
                pagenumber++;
                newpage.FrontPosition = pagenumber;
                if (!string.IsNullOrEmpty(backname))
                {
                    newpage.BackName = backname;
                    newpage.BackRotation = backrotation;
                    pagenumber++;
                    newpage.BackPosition = pagenumber;
                }
                m_pages.Add(newpage);
            }
            return true;
        }

        /// <summary>
        /// Returns the part of Filename before its last backslash, so C:\docs\a.dl gives C:\docs. A
        /// name with no backslash, or with one only as its first character, gives an empty folder.
        /// </summary>
        private string GetFolder()
        {
            string folder;
            if (m_filename == null)
            {
                return "";
            }
            int idx = m_filename.LastIndexOf("\\");
            if (idx <= 0)
            {
                folder = "";
            }
            else
            {
                folder = m_filename.Substring(0, idx);
            }
            return folder;
        }

        // also for odd/even scanning
        public int GetSidesCount()
        {
            // Counts a back side whenever BackName is non-null; the loaders set BackName only for
            // a non-empty name. For example, three pages with one back give 4.
            int count = 0;
            foreach (Page page in m_pages)
            {
                count++;
                if (page.BackName != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Searches linearly by side position, using the numbering the loaders assign. back reports
        /// which side matched; when nothing matches, null is returned and back is left untouched.
        /// </summary>
        public Page GetPageBySidePosition(int npos, ref bool back)
        {
            foreach (Page page in m_pages)
            {
                if (page.FrontPosition == npos)
                {
                    back = false;
                    return page;
                }
                if (page.BackName != null)
                {
                    if (page.BackPosition == npos)
                    {
                        back = true;
                        return page;
                    }
                }
            }
            return null;
        }

        // also for odd/even scanning
        public Page GetPageBySidePosition(int npos, ref bool back, ref int pageidx)
        {
            // pageidx is the zero-based index of the returned page. It is increased only after
            // both sides of a page are checked, and it equals the page count when no side matches.
            pageidx = 0;
            foreach (Page page in m_pages)
            {
                if (page.FrontPosition == npos)
                {
                    back = false;
                    return page;
                }
                if (page.BackName != null)
                {
                    if (page.BackPosition == npos)
                    {
                        back = true;
                        return page;
                    }
                }
                pageidx++;
            }
            return null;
        }

        /// <summary>
        /// Reuses Filename, so Filename must be set first. A null name makes the file open throw,
        /// which the overload below catches and turns into a false result.
        /// </summary>
        public virtual bool LoadPages(ref string err)
        {
            return LoadPages(m_filename, ref err);
        }

        /// <summary>
        /// Reads the header from the first line and one page record from each following line. Every
        /// line goes through the parser, so a blank line, including a trailing one, splits into a
        /// single field and fails the load; the array overload instead stops at a blank entry. Open
        /// and read errors are caught and reported in err, and pages parsed before a failure
        /// remain.
        /// </summary>
        public virtual bool LoadPages(string filename, ref string err)
        {
            string frontname = null;
            string backname = null;
            int pagenumber = 0;
            Page newpage;
            char quote = '\"';
            int frontrotation = 0;
            int backrotation = 0;

            // Filename and Folder are updated before the file is opened, so they change even when
            // loading fails.
            m_filename = filename;
            m_folder = GetFolder();
            m_pages.Clear();
            try
            {
                using (StreamReader sr = File.OpenText(filename))
                {
                    string s = null;
                    m_header = sr.ReadLine();
                    if ((m_header == null) || (m_header == ""))
                    {
                        err = "Incorrect dl format";
                        return false;
                    }
                    m_header = m_header.Replace(quote.ToString(), "");
                    while ((s = sr.ReadLine()) != null)
                    {
                        if (!ParseDLPageData(s, out frontname, out frontrotation, out backname, out backrotation))
                        {
                            err = "Illegal data input to document list generator";
                            return false;
                        }
                        // valid page
                        newpage = new Page();
                        newpage.FrontName = frontname;
                        newpage.FrontRotation = frontrotation;
                        pagenumber++;
                        newpage.FrontPosition = pagenumber;
                        if (!string.IsNullOrEmpty(backname))
                        {
                            newpage.BackName = backname;
                            newpage.BackRotation = backrotation;
                            pagenumber++;
                            newpage.BackPosition = pagenumber;
                        }
                        m_pages.Add(newpage);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                err = "dl read. " + e.Message;
            }
            return false;
        }

        public void BuildDefaultDocumentList(int blob, int numpages, string extn)
        {
            // Appends numbered front-only pages to the current list without clearing it. For
            // example, numpages 2 with extn .tif adds pg1.tif and pg2.tif at positions 1 and 2,
            // regardless of any pages already present.
            for (int i = 0; i < numpages; i++)
            {
                Page newpage = new Page();
                newpage.FrontName = "pg" + (i + 1) + extn;
                newpage.FrontRotation = 0;
                newpage.FrontPosition = i + 1;
                m_pages.Add(newpage);
            }
        }

        /// <summary>
        /// Copies each page field by field into a new Page object. Header is not copied, so the
        /// copy starts with an empty header. The same object is both stored in outpages and
        /// returned.
        /// </summary>
        public DListBase Copy(ref DListBase outpages)
        {
            outpages = new DListBase();
            outpages.Filename = m_filename;
            outpages.Folder = m_folder;
            foreach (Page page in m_pages)
            {
                Page newpage = new Page();
                newpage.FrontName = page.FrontName;
                newpage.FrontFileName = page.FrontFileName;
                newpage.FrontRotation = page.FrontRotation;
                newpage.FrontPosition = page.FrontPosition;
                newpage.BackName = page.BackName;
                newpage.BackFileName = page.BackFileName;
                newpage.BackRotation = page.BackRotation;
                newpage.BackPosition = page.BackPosition;
                outpages.Pages.Add(newpage);
            }
            return outpages;
        }

        /// <summary>
        /// Compares the page counts, then the eight fields of each pair of pages at the same index.
        /// Header, folder and filename are ignored, so lists that differ only in those count as
        /// equal.
        /// </summary>
        public bool EqualPages(DListBase pages)
        {
            int counter = 0;
            if (m_pages.Count != pages.Pages.Count)
            {
                return false;
            }
            foreach (Page page in m_pages)
            {
                if ((page.FrontName != pages.Pages[counter].FrontName) ||
                    (page.FrontFileName != pages.Pages[counter].FrontFileName) ||
                    (page.FrontRotation != pages.Pages[counter].FrontRotation) ||
                    (page.FrontPosition != pages.Pages[counter].FrontPosition) ||
                    (page.BackName != pages.Pages[counter].BackName) ||
                    (page.BackFileName != pages.Pages[counter].BackFileName) ||
                    (page.BackRotation != pages.Pages[counter].BackRotation) ||
                    (page.BackPosition != pages.Pages[counter].BackPosition))
                {
                    return false;
                }
                counter++;
            }
            return true;
        }

        public bool Write(string FileName, ref string err)
        {
            return Write(FileName, m_header, ref err);
        }
        /// <summary>
        /// Writes the header line as given, then one line per page in the format the loaders parse:
        /// quoted front name, front rotation, quoted back name and back rotation. The file is
        /// created or overwritten, and errors are caught and reported in err.
        /// </summary>
        public bool Write(string FileName, string header, ref string err)
        {
            string curline;
            try
            {
               using (StreamWriter sw = File.CreateText(FileName))
                {
                    sw.WriteLine(header);
                    foreach (Page page in m_pages)
                    {
                        curline = "";
                        curline = "\"" + page.FrontName + "\",";
                        curline += page.FrontRotation + ",";
                        if (page.BackName == null)
                        {
                            // A page without a back is written with an empty quoted name and
                            // rotation 0, which the parser reads back as having no back side.
                            curline += "\"\",0";
                        }
                        else
                        {
                            curline += "\"" + page.BackName + "\",";
                            curline += page.BackRotation;
                        }
                        sw.WriteLine(curline);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                err = "Write dl file error\n" + e.Message;
                return false;
            }
        }


    }
}
