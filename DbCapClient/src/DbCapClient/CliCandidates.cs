/*
 * Rebuilds this collection of candidate groups from a flat string array returned by
 * ClientIf.TryGetCandidates. GetData clears the collection first, so after a failed fetch it is
 * left empty. SetData walks the array with one running index: group count, then per group a
 * reference, an OCR string and a text count, then five slots per text.
 */
using DbCapCommon;


namespace DbCapClient
{
    public class CliCandidates : CandidateGroups
    {
        public bool GetData(object docdef, ref string strerrmsg)
        {
            bool ret = false;
            string[] strdata = null;
            // Cleared before the call, so a false return leaves no stale groups behind.
            this.Clear();
            ret = DbCapCommon.ClientIf.TryGetCandidates(docdef, ref strdata, ref strerrmsg);
            if (ret) 
            {
                SetData(strdata);
            }
            return ret;
        }
        /// <summary>
        /// Example: ["1","r","o","2","a","1","2","3","4","b","5","6","7","8"] gives one group "r"
        /// holding texts "a" at (1,2,3,4) and "b" at (5,6,7,8). An unparsable count becomes 0, so
        /// none of its entries are read. A short array throws IndexOutOfRangeException.
        /// </summary>
        void SetData(string[] strdata) 
        {
            int idx = 0;
            int ngroup = 0;
            int noctext = 0;
            int val = 0;
            int i = 0;
            int j = 0;
            this.Clear();
            if (int.TryParse(strdata[idx++], out val))
            {
                ngroup = val;
            }
            for (i = 0; i < ngroup; i++) 
            {
                CandidatesGroup grp = new CandidatesGroup();
                grp.Reference = strdata[idx++];
                string strocr = strdata[idx++];
                noctext = 0;
                if (int.TryParse(strdata[idx++], out val))
                {
                    noctext = val;
                }
                for (j = 0; j < noctext; j++) 
                {
                    OCRText t = new OCRText();
                    t.Value = strdata[idx++];
                    // The four integer slots are left, top, width and height in that order; an
                    // unparsable one leaves the OCRText default.
                    if (int.TryParse(strdata[idx++], out val))
                    {
                        t.Left = val;
                    }
                    if (int.TryParse(strdata[idx++], out val))
                    {
                        t.Top = val;
                    }
                    if (int.TryParse(strdata[idx++], out val))
                    {
                        t.Width = val;
                    }
                    if (int.TryParse(strdata[idx++], out val))
                    {
                        t.Height = val;
                    }
                    grp.Add(t);
                }
                this.Add(grp);

            }
        }
    }
}
