/*
 * A list of LineHeaderKey items with lookups by name, compared case-insensitively through ToUpper,
 * or by column index. Each lookup returns the first match or null. The overloads with an out
 * parameter also report the match's position in the list.
 */
using System;
using System.Collections.Generic;

namespace DbCapClient
{
    public class LineHeaderKeys : List<LineHeaderKey>
    {
        public LineHeaderKeys()
        {
        }

        /// <summary>
        /// On a miss, idx ends equal to Count, for example 3 for a list of three, rather than -1.
        /// Callers must therefore test the returned null. A null name throws NullReferenceException
        /// here, whereas the other overload returns null.
        /// </summary>
        public LineHeaderKey FindLineHeaderKey(String name, out int idx)
        {
            LineHeaderKey hdr = null;
            idx = 0;
            foreach (LineHeaderKey lh in this)
            {
                if (name.ToUpper() == lh.Name.ToUpper())
                {
                    hdr = lh;
                    break;
                }
                else
                {
                    idx++;
                }
            }
            return hdr;
        }

        public LineHeaderKey FindLineHeaderKey(String name)
        {
            if (name == null)
            {
                return null;
            }
            // FindAll scans the whole list even after a match, and list[0] then gives the same
            // first match as the indexed overload.
            List<LineHeaderKey> list = this.FindAll(delegate(LineHeaderKey test) { if (test.Name.ToUpper() == name.ToUpper()) return true; else return false; });
            if (list.Count == 0)
            {
                return null;
            }
            else
            {
                return list[0];
            }
        }

        public LineHeaderKey FindLineHeaderKeyFromColIdx(int colidx)
        {
            List<LineHeaderKey> list = this.FindAll(delegate(LineHeaderKey test) { if (test.ColIndex == colidx) return true; else return false; });
            if (list.Count == 0)
            {
                return null;
            }
            else
            {
                return list[0];
            }
        }

        /// <summary>
        /// As with the name search, a miss leaves idx at Count. When two keys share a column index,
        /// the earlier one wins.
        /// </summary>
        public LineHeaderKey FindLineHeaderKeyFromColIdx(int colidx, out int idx)
        {
            LineHeaderKey hdr = null;
            idx = 0;
            foreach (LineHeaderKey lh in this)
            {
                if (colidx == lh.ColIndex)
                {
                    hdr = lh;
                    break;
                }
                else
                {
                    idx++;
                }
            }
            return hdr;
        }

    }
}
