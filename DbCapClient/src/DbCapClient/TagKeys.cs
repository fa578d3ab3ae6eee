using System;
using System.Collections.Generic;

namespace DbCapClient
{
    /// <summary>
    /// Tag lookups over the list; name matching ignores case by comparing upper-cased strings.
    /// </summary>
    public class TagKeys : List<TagKey>
    {
        public TagKeys()
        {
        }

        /// <summary>
        /// A null name returns null. When several keys share a name, the first in list order wins.
        /// </summary>
        public TagKey FindTagKey(String name)
        {
            if (name == null)
            {
                return null;
            }
            List<TagKey> list = this.FindAll(delegate(TagKey test) { if (test.Name.ToUpper() == name.ToUpper()) return true; else return false; });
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
        /// Returns the first key whose RowIndex equals rowidx, or null. Position in the list and
        /// RowIndex can differ.
        /// </summary>
        public TagKey FindTagKeyFromRowIdx(int rowidx)
        {
            List<TagKey> list = this.FindAll(delegate(TagKey test) { if (test.RowIndex == rowidx) return true; else return false; });
            if (list.Count == 0)
            {
                return null;
            }
            else
            {
                return list[0];
            }
        }
    }
}
