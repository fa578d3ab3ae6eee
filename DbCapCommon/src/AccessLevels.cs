/*
 * Loads and saves the list of access levels (named permission sets of boolean flags) as
 * DbCapPerms.xml in the folder that holds the executing assembly. LoadXML clears the in-memory
 * list, then builds one AccessLevel per child of the DbCapturePermissions root, and SaveXML writes
 * the current list back to the same path. FindAccLevel then looks entries up by name in whatever
 * list LoadXML built or AccList assigned. Both XML methods report failure through the ref error
 * message and a false return, and they log the exception detail separately.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Reflection;

namespace DbCapCommon
{
    /// <summary>
    /// Class AccessLevels
    /// </summary>
    public class AccessLevels
    {
    	/// <summary>
    	/// The m_list
    	/// </summary>
    	private List<AccessLevel> m_list = new List<AccessLevel>();

        /// <summary>
        /// Gets or sets the acc list.
        /// </summary>
        /// <value>The acc list.</value>
        public List<AccessLevel> AccList
        {
            // Returns the live list rather than a copy, so callers that add or remove entries
            // change what SaveXML writes and what FindAccLevel searches.
            get { return m_list; }
            // Replaces the list outright, and LoadXML then clears this assigned list in place. A
            // null value makes FindAccLevel, LoadXML and SaveXML throw.
            set { m_list = value; }
        }
        /// <summary>
        /// Finds the acc level.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>AccessLevel.</returns>
        public AccessLevel FindAccLevel(string name)
        {
            // Linear scan in list order that stops at the first match. When two entries share a
            // name, the earlier one always wins.
            for (int i = 0; i < m_list.Count; i++)
            {
                // Compares both sides upper-cased, so "admin" matches "Admin" or "ADMIN". A null
                // name, or an entry whose Name is null, throws NullReferenceException, which this
                // method does not catch.
                if (m_list[i].Name.ToUpper() == name.ToUpper()) return m_list[i];
            }
            // Null signals that no entry matched, so callers must check for it before use.
            return null;
        }

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool LoadXML(ref string strerrmsg)
        {
            // A single output variable shared by every flag below. Each TryParse overwrites it, so
            // it never carries a value over from one element to the next.
            bool blnval = false;

            XmlDocument doc;
            XmlNode child;
            string strfileref = "";

            // Resolves the folder of the running assembly rather than the current working
            // directory, so the file follows the installed binaries.
            string appFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // appFolder is passed by ref before the file name is joined to it by plain
            // concatenation.
            Globals.AppendTrailingDirSeparators(ref appFolder);
            // The list is cleared before the file is even opened. If loading fails, the list is
            // left empty rather than keeping the previous entries, and a successful load replaces
            // the entries instead of merging with them.
            m_list.Clear();

            // The same path that SaveXML writes, so a save followed by a load round-trips the
            // list.
            strfileref = appFolder + "DbCapPerms.xml";
            doc = new XmlDocument();
            try
            {
                // XmlDocument.Load throws for a missing file as well as for malformed XML. Both
                // cases end in the catch below.
                doc.Load(strfileref);
            }
            catch (Exception ex)
            {
                // The full exception text is logged, while the caller only gets the short message
                // set next.
                Globals.LogServerEvent(ex.ToString(), false, 1);
                strerrmsg = "Failed to read access level levels.";
                // Returns with m_list already emptied by the Clear above.
                return false;
            }

            // An absolute XPath that only matches a document element named DbCapturePermissions.
            // Any other root yields no nodes, leaves the list empty and still returns true.
            XmlNodeList docroots = doc.SelectNodes("/DbCapturePermissions");

            foreach (XmlNode root in docroots)
            {

                // Every child of the root becomes an entry, whatever its element name. SaveXML
                // names these children AccessLevel.
                foreach (XmlNode node in root.ChildNodes)
                {
                    // Created per node, so any element missing from the XML leaves that property
                    // at AccessLevel's own default.
                    AccessLevel acclvl = new AccessLevel();

                    //acclvlname
                    child = node.SelectSingleNode("Name");
                    // SelectSingleNode("Name") searches direct children only. If the element
                    // appears twice, the first one is used.
                    if (child != null && child.InnerText != null)
                    {
                        // The text is stored as-is, including any surrounding spaces. FindAccLevel
                        // only ignores case, not spaces.
                        acclvl.Name = child.InnerText;
                    }

                    // desc
                    child = node.SelectSingleNode("Description");
                    if (child != null && child.InnerText != null)
                    {
                        acclvl.Description = child.InnerText;
                    }

                    // accept
                    child = node.SelectSingleNode("AcceptDocument");
                    if (child != null && child.InnerText != null)
                    {
                        // bool.TryParse accepts "True" or "false" in any case and with surrounding
                        // whitespace. Text such as "1" or "yes" fails, and the property then keeps
                        // its default because the assignment is skipped. Every flag below follows
                        // this same rule.
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.AcceptDocument = blnval;
                    }
                    // showhidden
                    child = node.SelectSingleNode("AllowHiddenFields");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.AllowHiddenFields = blnval;
                    }
                    // chgdbc
                    child = node.SelectSingleNode("ChangeDBCState");
                    if (child != null && child.InnerText != null)
                    {
                        // Same parse-then-assign rule, only split across two lines.
                        if (bool.TryParse(child.InnerText, out blnval))
                            acclvl.ChangeDBCState = blnval;
                    }

                    // delete
                    child = node.SelectSingleNode("DeleteDocument");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.DeleteDocument = blnval;
                    }

                    // onhold
                    child = node.SelectSingleNode("OnHoldDocument");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.OnHoldDocument = blnval;
                    }

                    // reinstate
                    child = node.SelectSingleNode("ReinstateDocument");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ReinstateDocument = blnval;
                    }

                    // reprocess
                    child = node.SelectSingleNode("ReprocessDocument");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ReprocessDocument = blnval;
                    }

                    // viewall
                    child = node.SelectSingleNode("ViewAllDBCStates");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ViewAllDBCStates = blnval;
                    }
                    // template
                    child = node.SelectSingleNode("TemplateManager");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.TemplateManager = blnval;
                    }
                    // modheader
                    child = node.SelectSingleNode("ModifyHeaderData");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ModifyHeaderData = blnval;
                    }
                    // modline
                    child = node.SelectSingleNode("ModifyLineData");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ModifyLineData = blnval;
                    }
                    // addlines
                    child = node.SelectSingleNode("AddLines");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.AddLines = blnval;
                    }
                    // reorder
                    child = node.SelectSingleNode("ReorderLines");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ReorderLines = blnval;
                    }
                    // extract
                    child = node.SelectSingleNode("ExtractLines");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ExtractLines = blnval;
                    }
                    // delete
                    child = node.SelectSingleNode("DeleteLines");
                    if (child != null && child.InnerText != null)
                    {
                        // Fills DeleteLines, which is distinct from the DeleteDocument flag read
                        // earlier under the same comment word.
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.DeleteLines = blnval;
                    }

                    // modextraction
                    child = node.SelectSingleNode("ModifyTemplateExtraction");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ModifyTemplateExtraction = blnval;
                    }

                    // edit template
                    child = node.SelectSingleNode("EditTemplate");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.EditTemplate = blnval;
                    }
                    
                    // lock maintenance
                    child = node.SelectSingleNode("DocumentLockMaintenance");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.DocumentLockMaintenance = blnval;
                    }
                    
                    // admin
                    child = node.SelectSingleNode("AdministrationAccess");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.AdministrationAccess = blnval;
                    }
                    
                    // showexported
                    child = node.SelectSingleNode("ShowExportedDocuments");
                    if (child != null && child.InnerText != null)
                    {
                        if (bool.TryParse(child.InnerText, out blnval)) acclvl.ShowExportedDocuments = blnval;
                    }
                    
                    // Entries are appended in document order. Duplicate names are kept, and
                    // FindAccLevel then returns the first one.
                    m_list.Add(acclvl);
                }
            }

            // Success means the file loaded and parsed. It does not mean any entries were found:
            // zero entries still return true.
            return true;
        }
        /// <summary>
        /// Saves the XML.
        /// </summary>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool SaveXML(ref string strerrmsg)
        {
            string strfileref = "";

            // Uses the same assembly folder as LoadXML so both methods address one file.
            string appFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            Globals.AppendTrailingDirSeparators(ref appFolder);


            // The folder is only created when it does not exist, and a creation failure stops the
            // save before any XML is built.
            if (Directory.Exists(appFolder) == false)
            {
                try
                {
                    Directory.CreateDirectory(appFolder);
                }
                catch (Exception ex)
                {
                    Globals.LogServerEvent(ex.ToString(), false, 1);
                    // Two log entries are written here: the exception detail and a summary line.
                    Globals.LogServerEvent("Failed to create application data folder", true, 1);
                    strerrmsg = "Failed to write access levels";
                    // Nothing is written in this case, and any existing file stays untouched.
                    return false;
                }
            }

            strfileref = appFolder + "DbCapPerms.xml";

            // Create a new xml document 
            XmlDocument doc = new XmlDocument();

            // Create Nodes
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);

            // Root Node
            doc.AppendChild(docNode);
            // The root name must match the XPath in LoadXML, or a reload finds no entries.
            XmlNode root = doc.CreateElement("DbCapturePermissions");
            doc.AppendChild(root);

            XmlNode child = null;
            // An empty list still produces a file with just the declaration and root, which
            // LoadXML reads back as zero entries.
            foreach (AccessLevel acclvl in m_list)
            {
                // One element per list entry, in list order, so LoadXML rebuilds the list in the
                // same order.
                XmlNode preferenceNode = doc.CreateElement("AccessLevel");
                root.AppendChild(preferenceNode);

                child = doc.CreateElement("Name");
                child.InnerText = acclvl.Name;
                preferenceNode.AppendChild(child);


                child = doc.CreateElement("Description");
                child.InnerText = acclvl.Description;
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("AcceptDocument");
                // bool.ToString writes "True" or "False", which the TryParse calls in LoadXML
                // accept, so flags survive a round trip.
                child.InnerText = acclvl.AcceptDocument.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("AllowHiddenFields");
                child.InnerText = acclvl.AllowHiddenFields.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ChangeDBCState");
                child.InnerText = acclvl.ChangeDBCState.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("DeleteDocument");
                child.InnerText = acclvl.DeleteDocument.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("OnHoldDocument");
                child.InnerText = acclvl.OnHoldDocument.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ReinstateDocument");
                child.InnerText = acclvl.ReinstateDocument.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ReprocessDocument");
                child.InnerText = acclvl.ReprocessDocument.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ViewAllDBCStates");
                child.InnerText = acclvl.ViewAllDBCStates.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ReadOnly");
                child.InnerText = acclvl.ReadOnlyAccess.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("TemplateManager");
                child.InnerText = acclvl.TemplateManager.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ModifyHeaderData");
                child.InnerText = acclvl.ModifyHeaderData.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ModifyLineData");
                child.InnerText = acclvl.ModifyLineData.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("AddLines");
                child.InnerText = acclvl.AddLines.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ReorderLines");
                child.InnerText = acclvl.ReorderLines.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ExtractLines");
                child.InnerText = acclvl.ExtractLines.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("DeleteLines");
                child.InnerText = acclvl.DeleteLines.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ModifyTemplateExtraction");
                child.InnerText = acclvl.ModifyTemplateExtraction.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("EditTemplate");
                child.InnerText = acclvl.EditTemplate.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("DocumentLockMaintenance");
                child.InnerText = acclvl.DocumentLockMaintenance.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("AdministrationAccess");
                child.InnerText = acclvl.AdministrationAccess.ToString();
                preferenceNode.AppendChild(child);

                child = doc.CreateElement("ShowExportedDocuments");
                child.InnerText = acclvl.ShowExportedDocuments.ToString();
                preferenceNode.AppendChild(child);
            }


            try
            {
                // Save replaces any existing file at the path. Exceptions raised earlier while
                // building the document are not caught here.
                doc.Save(strfileref);

            }
            catch (Exception ex)
            {
                Globals.LogServerEvent(ex.ToString(), false, 1);
                strerrmsg = "Failed to write access level levels.";
                return false;
            }

            // strerrmsg is left unchanged on success, so callers should rely on the return value
            // rather than the message.
            return true;
        }
    }
}
