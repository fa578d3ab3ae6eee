/*
 * Loads and saves the line-level settings of a document through ClientIf: three integer switches,
 * two spacing limits kept as strings, header and footer condition lists, and line data rules.
 * GetData fetches a flat string array and SetData walks it with a running index. UpdateData
 * flattens the lists back into three-string arrays and sends them with the scalar settings in the
 * same order the array is read.
 */
using System;
using System.Collections.Generic;
using DbCapCommon;


namespace DbCapClient
{
    public class LineLevelProperties
    {
        int m_rowpartitionmode = 0;
        int m_discardfooter = 0;
        int m_discardheader = 0;
        string m_subrowspacemax = "";
		string m_entityspacemax = "";
		List<Condition> m_headerconditions = new List<Condition>();
		List<Condition> m_footerconditions = new List<Condition>();
		List<LineDataRule> m_linedatarules = new List<LineDataRule>();

        public List<LineDataRule> LineDataRules
        {
            get { return m_linedatarules; }
            set { m_linedatarules = value; }
        }

        public Int32 RowPartitionMode
        {
            get { return m_rowpartitionmode; }
            set { m_rowpartitionmode = value; }
        }

        public Int32 DiscardFooter
        {
            get { return m_discardfooter; }
            set { m_discardfooter = value; }
        }

        public Int32 DiscardHeader
        {
            get { return m_discardheader; }
            set { m_discardheader = value; }
        }

        public string SubRowSpaceMax
        {
            get { return m_subrowspacemax; }
            set { m_subrowspacemax = value; }
        }

        public string EntitySpaceMax
        {
            get { return m_entityspacemax; }
            set { m_entityspacemax = value; }
        }

        public List<Condition> HeaderConditions
        {
            get { return m_headerconditions; }
            set { m_headerconditions = value; }
        }

        public List<Condition> FooterConditions
        {
            get { return m_footerconditions; }
            set { m_footerconditions = value; }
        }

        /// <summary>
        /// Returns false and writes to the console when the fetch fails. Otherwise SetData parses
        /// the array and the result is true.
        /// </summary>
        public bool GetData(object objdoc, ref string strerrmsg)
        {
            string[] arrdata;
            if (ClientIf.TryGetLineLevelProperties(objdoc, out arrdata, ref strerrmsg) == false)
            {
                System.Console.WriteLine("Get remote line level properties, TryGetLineLevelProperties failed");
                return false;
            }
            SetData(arrdata);
            return true;
        }

		/// <summary>
		/// The layout is: 0 partition mode, 1 discard header, 2 discard footer, 3 entity space, 4
		/// sub-row space, 5 header count, then Name/Operation/Value triplets, then the footer count
		/// and its triplets, then the rule count and From/To/Rows triplets. Parsed entries are
		/// appended to the existing lists, which are not cleared first.
		/// </summary>
		private void SetData(string[] strdata)
		{
			int i = 0;
			int realval = 0;
			if (Int32.TryParse(strdata[0], out realval))
            {
				m_rowpartitionmode = realval;
			}
			if (Int32.TryParse(strdata[1], out realval))
            {
				m_discardheader = realval;
			}
			if (Int32.TryParse(strdata[2], out realval))
            {
				m_discardfooter = realval;
			}
			// Both spacing limits are stored as raw strings without parsing.
			m_entityspacemax = strdata[3];
			m_subrowspacemax = strdata[4];
			// stridx always points at the last slot consumed and is incremented before each read.
			// A count that does not parse yields zero entries, but its slot is still used. With 2
			// header conditions, they take slots 6 to 11 and the footer count sits at 12.
			int stridx = 4;
			int nheader = 0;
			stridx++;
			if (Int32.TryParse(strdata[stridx], out realval))
            {
				nheader = realval;
			}
			for (i = 0; i < nheader; i++)
            {
				Condition objcond = new Condition();
				stridx++;
				objcond.Name = strdata[stridx];
				stridx++;
				objcond.Operation = strdata[stridx];
				stridx++;
				objcond.Value = strdata[stridx];
				m_headerconditions.Add(objcond);
			}
			int nfooter = 0;
			stridx++;
            if (Int32.TryParse(strdata[stridx], out realval))
            {
                nfooter = realval;
            }
			for (i = 0; i < nfooter; i++)
			{
				Condition objcond = new Condition();
				stridx++;
				objcond.Name = strdata[stridx];
				stridx++;
				objcond.Operation = strdata[stridx];
				stridx++;
				objcond.Value = strdata[stridx];
				m_footerconditions.Add(objcond);
			}
			int nruledata = 0;
			stridx++;
            if (Int32.TryParse(strdata[stridx], out realval))
            {
                nruledata = realval;
            }
			for (i = 0; i < nruledata; i++)
			{
				LineDataRule objlinedatarule = new LineDataRule();
				stridx++;
				objlinedatarule.PropagateFrom = strdata[stridx];
				stridx++;
				objlinedatarule.PropagateTo = strdata[stridx];
				stridx++;
				objlinedatarule.PropagateRows = strdata[stridx];
				m_linedatarules.Add(objlinedatarule);
			}
		}

		/// <summary>
		/// Builds one string array per condition and per rule, in the same field order SetData
		/// reads, then hands everything to ClientIf. Returns false if the save fails, with no
		/// console message, leaving strerrmsg to describe it.
		/// </summary>
		public bool UpdateData(object objdoc, ref string strerrmsg)
		{
            //Convert List of Condition class (objects) to List of strings
            List<string[]> HeaderConditions = new List<string[]>();
            List<string[]> FooterConditions = new List<string[]>();
            List<string[]> LineDataRules = new List<string[]>();


            foreach (Condition obj in m_headerconditions)
            {
                string[] objArray = new string[3];
                objArray[0] = obj.Name;
                objArray[1] = obj.Operation;
                objArray[2] = obj.Value;
                HeaderConditions.Add(objArray);
            }
            foreach (Condition obj in m_footerconditions)
            {
                string[] objArray = new string[3];
                objArray[0] = obj.Name;
                objArray[1] = obj.Operation;
                objArray[2] = obj.Value;
                FooterConditions.Add(objArray);
            }
            foreach (LineDataRule obj in m_linedatarules)
            {
                string[] objArray = new string[3];
                objArray[0] = obj.PropagateFrom;
                objArray[1] = obj.PropagateTo;
                objArray[2] = obj.PropagateRows;
                LineDataRules.Add(objArray);
            }

            // Header is passed before footer, the same order as positions 1 and 2 of the read
            // layout.
            if (ClientIf.TrySaveLineLevelProperties(objdoc, m_rowpartitionmode, m_discardheader, m_discardfooter, m_entityspacemax, m_subrowspacemax, HeaderConditions, FooterConditions, LineDataRules, ref strerrmsg) == false)
			    return false;
			return true;
		}
    }
}
