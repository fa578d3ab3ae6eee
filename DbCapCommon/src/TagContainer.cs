/*
 * admTag is a name and value pair with a status code and message. TagContainer holds a named list
 * of Tag objects and round-trips it through a text file. In that file the first line is the
 * container name, and each later line is name:value. Read clears the list before loading, and
 * Write skips tags whose value is empty. TagsToString flattens another container's tags into
 * newline-separated text without the name line.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DbCapCommon
{
    public class admTag
    {
        private string m_name = "";
        private string m_value = "";
        private int m_status = 0;
        private string m_statusmessage = "";
        public string Name
        {
            get { return (m_name); }
            set { m_name = value; }
        }
        public string Value
        {
            get { return (m_value); }
            set { m_value = value; }
        }
        public int Status
        {
            get { return (m_status); }
            set { m_status = value; }
        }
        public string StatusMessage
        {
            get { return (m_statusmessage); }
            set { m_statusmessage = value; }
        }
    }

    public class TagContainer
    {
        private List<Tag> m_tags;
        private string m_name;
        public string Name
        {
            set
            {
                m_name = value;
            }
            get
            {
                return m_name;
            }
        }
        public List<Tag> Tags
        {
            get
            {
                return m_tags;
            }
            set
            {
                m_tags = value;
            }
        }
        public TagContainer()
        {
            m_name = null;
            m_tags = new List<Tag>();
        }
        /// <summary>
        /// Copies the entries into a new list, so later adds or removes on either list do not
        /// affect the other; the Tag objects themselves are still shared.
        /// </summary>
        public TagContainer(string name, List<Tag> objtags)
        {
            m_name = name;
            m_tags = new List<Tag>();
            foreach (Tag objtag in objtags)
            {
                m_tags.Add(objtag);
            }
        }
        /// <summary>
        /// Clears the existing tags before opening the file, so a failed read leaves the container
        /// empty. A missing or empty first line is reported as a format error.
        /// </summary>
        public bool Read(string filename, ref string err)
        {
            m_tags.Clear();
            try
            {
                using (StreamReader sr = File.OpenText(filename))
                {
                    String line;
                    m_name = sr.ReadLine();
                    if (m_name == null || m_name == "")
                    {
                        err = "Incorrect tag file format";
                        return (false);
                    }
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Splits at the first colon, so "a:b:c" gives name "a" and value "b:c".
                        // Lines with no colon, or that start with one, are skipped. An empty value
                        // is kept, so "x:" gives value "".
                        int icolon = line.IndexOf(":");
                        if (icolon > 0 && icolon < line.Length)
                        {
                            Tag objtag = new Tag();
                            objtag.Name = line.Substring(0, icolon);
                            objtag.Value = line.Substring(icolon + 1, line.Length - (icolon + 1));
                            m_tags.Add(objtag);
                        }
                    }
                    return (true);
                }
            }
            catch (Exception e)
            {
                err = "tags read error. " + e.Message;
            }
            return false;
        }
        /// <summary>
        /// Works on the container passed in, not on this one. It returns null for null input and an
        /// empty string when there are no tags.
        /// </summary>
        public string TagsToString(TagContainer objtags)
        {
            string strtags = "";
            if (objtags == null)
            {
                return null;
            }
            foreach (Tag objtag in objtags.Tags)
            {
                if (strtags != "")
                {
                    strtags = strtags + "\n";
                }
                strtags = strtags + objtag.Name + ":" + objtag.Value;
            }
            return strtags;
        }

        public bool Write(string FileName, ref string err)
        {
            bool bok;
            try
            {
                using (StreamWriter outputFile = File.CreateText(FileName))
                {
                    outputFile.WriteLine(m_name);
                    foreach (Tag objtag in this.m_tags)
                    {
                        // Drops tags whose value is null or empty, so reading the file back can
                        // return fewer tags than the container held.
                        if (objtag.Value != null && objtag.Value != "")
                        {
                            outputFile.WriteLine(objtag.Name + ":" + objtag.Value);
                        }
                    }
                }
                bok = true;
            }
            catch (Exception e)
            {
                err = "Document tags file create error\n" + e.Message;
                bok = false;
            }
            return bok;
        }
    }

}
