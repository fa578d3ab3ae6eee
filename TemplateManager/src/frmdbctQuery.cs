/*
 * Lists, in a details ListView, every template key that TplClient.Search returns for one profile.
 * The search runs once, in the Load handler, so the caller must set RemoteClient and ProfileName
 * before the form is first shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TemplateManager
{
    /// <summary>
    /// Lists the stored templates of one profile.
    /// </summary>
    public class frmdbctQuery : Form
    {
        private object m_remoteclient;
        private string m_profilename = "";
        private ListView lvTemplates;

        public frmdbctQuery()
        {
            lvTemplates = new ListView();
            lvTemplates.Dock = DockStyle.Fill;
            lvTemplates.View = View.Details;
            lvTemplates.FullRowSelect = true;
            lvTemplates.Columns.Add("Primary", 120);
            lvTemplates.Columns.Add("Secondary", 120);
            lvTemplates.Columns.Add("Type", 80);
            lvTemplates.Columns.Add("Country", 80);
            lvTemplates.Columns.Add("User", 100);
            Controls.Add(lvTemplates);
            Width = 560;
            Height = 360;
            Text = "Template Manager";
            Load += new EventHandler(frmdbctQuery_Load);
        }

        /// <summary>
        /// Write-only; the value is read only by the Load handler.
        /// </summary>
        public object RemoteClient
        {
            set { m_remoteclient = value; }
        }

        public string ProfileName
        {
            set { m_profilename = value; }
        }

        public string ProfileDisplayName
        {
            // Replaces the title set in the constructor, keeping the "Template Manager - " prefix.
            set { Text = "Template Manager - " + value; }
        }

        private void frmdbctQuery_Load(object sender, EventArgs e)
        {
            string strerrmsg = "";
            List<TemplateKey> results;
            // An empty template type and empty condition lists ask for every template of the
            // profile. The return value is ignored, and an error comes back only through
            // strerrmsg.
            TplClient.Search(m_remoteclient, m_profilename, "", new List<string>(), new List<string>(), new List<string>(), true, out results, ref strerrmsg);
            lvTemplates.Items.Clear();
            foreach (TemplateKey key in results)
            {
                // The sub-item order must follow the five columns added in the constructor.
                lvTemplates.Items.Add(new ListViewItem(new string[] { key.PrimaryID, key.SecondaryID, key.TemplateType, key.Country, key.UserName }));
            }
            // The list is filled before any error message is shown.
            if (strerrmsg.Length > 0)
                MessageBox.Show(strerrmsg, Text);
        }
    }
}
