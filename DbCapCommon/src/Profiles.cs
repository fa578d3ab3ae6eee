using System;
using System.Collections.Generic;
using System.Linq;

namespace DbCapCommon
{
    /// <summary>
    /// This represents a collection of profiles. A profile is an array of strings.
    /// arr[0] = name of the profile
    /// arr[1] = display name of the profile (user-friendly name). If this is not
    ///           provided, we use the name itself as the display name
    /// </summary>
    public class Profiles : List<string[]>
    {
        public Profiles()
        {
        }

        public Profiles(List<string[]> profiles)
        {
            LoadProfiles(profiles);
        }

        /// <summary>
        /// Replaces the contents with the entries from the given list. The arrays are added as they
        /// are, so both collections share them.
        /// </summary>
        public void LoadProfiles(List<string[]> profiles)
        {
            this.Clear();
            foreach (string[] m in profiles)
            {
                this.Add(m);
            }

        }


        public string GetProfileName(int idx)
        {
            if (idx < 0 || idx >= this.Count)
                return null;
            string[] arr = this[idx];
            return arr[0];
        }
        /// <summary>
        /// Returns null for an index out of range. An empty display name falls back to the name.
        /// </summary>
        public string GetProfileDisplayName(int idx)
        {
            if (idx < 0 || idx >= this.Count)
                return null;
            string[] arr = this[idx];
            if (arr.Length < 2 || arr[1] == "")
                return arr[0];
            else
                return arr[1];
        }
        public string FindProfileDisplayName(string name)
        {
            string[] profile = FindProfile(name);
            if (profile == null)
                return null;
            if (profile.Length < 2 || profile[1] == "")
                return profile[0];
            else
                return profile[1];
        }
        /// <summary>
        /// Null or empty names return null. The match on arr[0] ignores case through ToUpper, and
        /// the first match is returned when names repeat.
        /// </summary>
        public string[] FindProfile(string name)
        {
            if (name == null)
                return null;
            if (name == "")
                return null;
            List<string[]> match
                = this.FindAll(delegate(string[] strtest)
                {
                    return strtest[0].ToUpper() == name.ToUpper();
                });

            if (match.Count == 0)
                return null;
            return match[0];

        }
    }
}
