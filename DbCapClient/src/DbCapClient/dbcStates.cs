/*
 * A list of admdbcStateData that flags which profile states are allowed and looks entries up by
 * state number. AddStates replaces the contents, and both FindDbcStateEntry overloads return the
 * first match or null.
 */
using System;
using System.Collections.Generic;
using DbCapCommon;

namespace DbCapClient
{
    public class dbcStates : List<admdbcStateData>
    {
        public void AddStates(List<admdbcStateData> profilestates, string csvallowable) 
        {
            Clear();
            // Split without trimming, so "1, 2" yields " 2", which never matches "2"; a null
            // csvallowable throws.
            string[] strstates = csvallowable.Split(',');
            foreach (admdbcStateData dbc in profilestates) 
            {
                // Matches the state number as text, so state 3 is visible only if "3" appears
                // exactly. The caller's objects are added and modified, not copied.
                dbc.Visible = stateallowable(dbc.State.ToString(),strstates);
                Add(dbc);
            }
        }
        bool stateallowable(string val, string[] strstates) 
        {
            foreach(string s in strstates) 
            {
                if (val == s) 
                {
                    return true;
                }
            }
            return false;
        }
        public admdbcStateData FindDbcStateEntry(int nstate) 
        {
            List<admdbcStateData> listdbc = FindAll(dbctest => dbctest.State == nstate);
            if (listdbc.Count == 0) 
            {
                return null;
            }
            return listdbc[0];
        }
        /// <summary>
        /// Text that is not an integer returns null, the same result as a number with no matching
        /// entry.
        /// </summary>
        public admdbcStateData FindDbcStateEntry(string strstate)
        {
            int nstate = 0;
            if (!int.TryParse(strstate, out nstate)) 
            {
                return null;
            }
            List<admdbcStateData> listdbc = FindAll(dbctest => dbctest.State == nstate);
            if (listdbc.Count == 0)
            {
                return null;
            }
            return listdbc[0];
        }
    }
}
