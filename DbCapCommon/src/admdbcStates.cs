/*
 * Builds a profile's list of states and looks entries up by state number. AddStates replaces the
 * contents with the given states, marking each visible only if its number appears in a
 * comma-separated allowed list. The FindDbcStateEntry overloads return the first entry with a
 * matching state, or null.
 */
using System;
using System.Collections.Generic;

namespace DbCapCommon
{
     // Template class that lists all the states allowable for this profile 
     public class admdbcStates : List<admdbcStateData>
      {
         public void AddStates(List<DbCapCommon.admdbcStateData> profilestates, string csvallowable)
         {
            Clear();
            // Entries are compared as exact text with no trimming, so "1, 2" matches state 1 but
            // not state 2, since the second entry is " 2".
            string[] strallowable = csvallowable.Split(new char[] { ',' });
            foreach (admdbcStateData data in profilestates)
            {
               data.Visible = stateallowable(data.State.ToString(), strallowable);
               // Every state is added whether allowed or not; Visible is set on the passed objects
               // themselves.
               Add(data);
            }
         }

         private bool stateallowable(string val, string[]strstates)
         {
            foreach (string strval in strstates)
            {
               if (val == strval)
               {
                  return true;
               }
            }
            return false;
         }

         public admdbcStateData FindDbcStateEntry(int nstate)
         {
            List<admdbcStateData> listfound = FindAll(dbctest => dbctest.State == nstate);
            if (listfound.Count == 0)
            {
               return null;
            }

            return listfound[0];
         }

         public admdbcStateData FindDbcStateEntry(string strstate)
         {
            int nstate = 0;
            // Non-numeric text yields null rather than matching state 0.
            if (!int.TryParse(strstate, out nstate))
            {
               return null;
            }

            List<admdbcStateData> listfound = FindAll(dbctest => dbctest.State == nstate);
            if (listfound.Count == 0)
            {
               return null;
            }

            return listfound[0];
         }
      }

}
