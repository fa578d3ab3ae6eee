/*
 * Holds one profile's configuration: name, display name, field definitions, state entries, and
 * on-hold and delete reason lists. SetData fills it from a flat string array by walking one
 * cursor, which it passes by reference to admField and admdbcStateData so each consumes its own
 * entries in turn. Reason lists are read only for server version 109 or later.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DbCapCommon
{
   // template class that contains all the data to configure the app for a given profile
   public class admProfile
   {
      List<admField> m_fields = new List<admField>();
      List<admdbcStateData> m_dbcstates = new List<admdbcStateData>();
      string m_name = "";
      string m_displayname = "";
      List<string> m_onholdreasons = new List<string>();    // delete and onhold reasons
      List<string> m_deletereasons = new List<string>();

      public List<string> OnHoldReasons
      {
         set { m_onholdreasons = value; }
         get { return m_onholdreasons; }
      }
      
      public List<string> DeleteReasons
      {
         set { m_deletereasons = value; }
         get { return m_deletereasons; }
      }
      
      public List<admdbcStateData> DbcStates       // and their data
      {
         set { m_dbcstates = value; }
         get { return m_dbcstates; }
      }
      
      public string Name
      {
         set { m_name = value; }
         get { return m_name; }
      }
      
      public string DisplayName
      {
         set { m_displayname = value; }
         get { return m_displayname; }
      }

      public List<admField> Fields
      {
         set { m_fields = value; }
         get { return m_fields; }
      }

      /// <summary>
      /// Entries come in this order: name, display name, field count and fields, state count and
      /// states, then, from version 109, an on-hold count with its reasons and a delete count with
      /// its reasons. For example, version 109 with {"p","P","0","0","1","hold","0"} gives no
      /// fields or states, one on-hold reason "hold" and no delete reasons.
      /// </summary>
      public void SetData(int serverversion, string[] strdata)
      {
         int nindex = 0;

         m_name = strdata[nindex++];
         m_displayname = strdata[nindex++];
         
         int nfields = 0;
         int ndbcstates = 0;
         int num = 0;

         m_fields.Clear();
   
         // A count that fails to parse leaves num at 0, so its loop is skipped while the cursor
         // still moves past the count entry.
         int.TryParse(strdata[nindex++], out num);
         nfields = num;

         for (int nfieldloop = 0; nfieldloop < nfields; nfieldloop++)   // the field data for fields
         {                 
            admField madmfield = new admField();
            // The field advances the shared cursor past its own entries, so the next read lands on
            // the following item.
            madmfield.SetData(serverversion, strdata, ref nindex);
            m_fields.Add(madmfield);
         }

         m_dbcstates.Clear();
            
         int.TryParse(strdata[nindex++], out num);
         ndbcstates = num;

         for( int nstateloop = 0; nstateloop < ndbcstates; nstateloop++ )   // the final i/o data for configured states
         {
            admdbcStateData mdbcstate = new admdbcStateData();
            mdbcstate.SetData(strdata, ref nindex);
            m_dbcstates.Add(mdbcstate);
         }

         // Below version 109 the reason lists are neither read nor cleared, so they keep what they
         // held before.
         if( serverversion >= 109 )
         {
            int nonholdreasons = 0;
            m_onholdreasons.Clear();
            int.TryParse(strdata[nindex++], out num);
            nonholdreasons = num;
   
            for( int nstateloop = 0; nstateloop < nonholdreasons; nstateloop++ )   // the onhold reasons
            {
               m_onholdreasons.Add(strdata[nindex++]);
            }

            int ndelreasons = 0;
            m_deletereasons.Clear();
            int.TryParse(strdata[nindex++], out num);
            ndelreasons = num;

            for( int nstateloop = 0; nstateloop < ndelreasons; nstateloop++ )   // the delete reasons
            {
               m_deletereasons.Add(strdata[nindex++]);
            }
         }
      }

   }
}
