using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace DbImageViewer
{
    /// <summary>
    /// Annotation list class for ImageForm. 
    /// </summary>
    public class Annotations : List<Annotation>
    {          
        /// <summary>
        /// Pass in a string containing annotation name and return the annotation, 
        /// advancing idx for every annotation passed over.
        /// </summary>
        public Annotation FindAnnotation(string name, ref int idx)
        {
            // The index is only advanced past annotations that do not match, so on a hit idx has
            // grown by the position of the match; on a miss it has grown by Count and null is
            // returned.
            foreach (Annotation daitem in this)
            {
                // Names are compared case-insensitively, so "a" and "A" count as the same name.
                if (name.ToUpper() == daitem.Name.ToUpper())
                    return daitem;
                idx++;
            }
            return null;
        }

        /// <summary>
        /// Given a string containing an annotation name, return annotation 
        /// with name.
        /// </summary>
        /// <param name="name">String name of annotation.</param>
        /// <returns>First annotation found in list with annotation name.</returns>
        public Annotation FindAnnotation(string name)
        {
            if (name == null)
                return null;
            if (name == "")
                return null;
            // Every match is collected, but only the first in list order is returned.
            List<Annotation> items = this.FindAll(delegate (Annotation dannottest) { return dannottest.Name.ToUpper() == name.ToUpper(); });
            if (items.Count == 0)
                return null;
            return items[0];
        }

        /// <summary>
        /// Overide add so names can be created for annotations without names.
        /// </summary>
        public new void Add(Annotation item)
        {
            // Only an empty name is replaced; a null name is passed through unchanged.
            if (item.Name == "")
                item.Name = NextName();
            base.Add(item);
        }

        /// <summary>
        /// Creates a unique name for an annotation.
        /// </summary>
        /// <returns>Annotation name?</returns>
        private string NextName()
        {
            string dacreatedname = "";
            // Numbering starts at 1 and takes the lowest number not already in use. For example,
            // with "1" and "3" taken, the next unnamed annotation becomes "2".
            int i = 1;
            while (true)
            {
                dacreatedname = i.ToString();
                // Each try searches the whole list, so naming costs grow with the number of
                // annotations.
                if (FindAnnotation(dacreatedname) == null)
                    break;
                i++;
            }
            return dacreatedname;
        }

        /// <summary>
        /// Unselects all the annotations in the current annotation list?
        /// </summary>
        public void DeselectAnnotations()
        {
            foreach (Annotation daitem in this)
                daitem.Selected = false;
        }

        /// <summary>
        /// Unhighlights all current annotations in annotation list.
        /// </summary>
        public void UnHighlightAnnotations()
        {
            foreach (Annotation daitem in this)
                daitem.IsHighlighted = false;
        }

        /// <summary>
        /// Unselects all currently selected annotations and selects the last 
        /// one that is not deleted, visible and enabled.
        /// </summary>
        public void SelectNext()
        {
            if (Count == 0) return;
            // Selection is cleared first, so if no annotation qualifies, none is left selected.
            DeselectAnnotations();
            for (int daannotidx = (Count - 1); daannotidx >= 0; daannotidx--)
            {
                Annotation daannot = this[daannotidx];
                // Deleted, hidden or disabled annotations are skipped, so the last usable one
                // wins.
                if (!daannot.Deleted && daannot.Visible && daannot.Enabled)
                {
                    daannot.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Walks through the annotation list backwards looking for the first 
        /// annotation that is selected.  Returns that annotation.
        /// </summary>
        /// <param name="idx">Current index of this annotation.</param>
        /// <returns>The selected annotation.</returns>
        public Annotation GetSelected(ref int idx)
        {
            if (Count == 0) { return null; }
            // Any value passed in for idx is ignored; when nothing matches, idx ends at -1.
            idx = Count - 1;
            while (idx >= 0)
            {
                Annotation daannot = this[idx];
                if (daannot.Selected)
                {
                    return daannot;
                }
                idx--;
            }
            return null;
        }


        /// <summary>
        /// Walks through annotation list backwards looking for the first 
        /// annotation that is highlighted.  Returns that annotation.
        /// </summary>
        /// <param name="idx">Current index of annotation being searched.</param>
        /// <returns>First highlighted annotation.</returns>
        public Annotation GetHighlighted(ref int idx)
        {
            if (Count == 0) { return null; }
            // As in GetSelected, idx is -1 when no annotation is highlighted.
            idx = Count - 1;
            while (idx >= 0)
            {
                Annotation daannot = this[idx];
                if (daannot.IsHighlighted)
                {
                    return daannot;
                }
                idx--;
            }
            return null;
        }
    }
}
