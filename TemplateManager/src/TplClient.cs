using System;
using System.Collections.Generic;
using DbCapCommon;

namespace TemplateManager
{
    /// <summary>
    /// Template store calls on the capture server. A search row holds, in order: primary id,
    /// secondary id, user data, user name, detection text, template type, country, catagory and
    /// the number of secondaries; a shorter row leaves the rest at their defaults.
    /// </summary>
    public static class TplClient
    {
        public static int DeleteTemplate(object remoteclient, string username, string profilename, string docclass, string primary, string secondary, ref string strerrmsg)
        {
            return ClientIf.TryTMDelete(remoteclient, username, profilename, docclass, primary, secondary, ref strerrmsg);
        }

        public static void Search(object remoteclient, string profilename, string docclass, List<string> names, List<string> ops, List<string> values, bool alwaysretstruct, out List<TemplateKey> results, ref string strerrmsg)
        {
            results = new List<TemplateKey>();
            List<string[]> rows = new List<string[]>();
            if (!ClientIf.TryTMSearch(remoteclient, profilename, docclass, names, ops, values, alwaysretstruct, ref rows, ref strerrmsg) || rows == null)
                return;

            foreach (string[] row in rows)
            {
                TemplateKey key = new TemplateKey();
                key.PrimaryID = Field(row, 0);
                key.SecondaryID = Field(row, 1);
                key.UserData = Field(row, 2);
                key.UserName = Field(row, 3);
                key.DetectionText = Field(row, 4);
                key.TemplateType = Field(row, 5);
                key.Country = Field(row, 6);
                key.TemplateCatagory = Field(row, 7);
                int num = 0;
                int.TryParse(Field(row, 8), out num);
                key.NumSecondaries = num;
                results.Add(key);
            }
        }

        private static string Field(string[] row, int idx)
        {
            return (row != null && idx < row.Length && row[idx] != null) ? row[idx] : "";
        }
    }
}
