/*
 * A list of CandidatesGroup entries that adds a case-insensitive lookup by Reference.
 */
using System;
using System.Collections.Generic;

namespace DbCapCommon
{
    /// <summary>
    /// Class CandidateGroups
    /// </summary>
    public class CandidateGroups : List<CandidatesGroup>
    {
    	/// <summary>
    	/// Finds the by ref.
    	/// </summary>
    	/// <param name="name">The name.</param>
    	/// <returns>CandidatesGroup.</returns>
        public CandidatesGroup FindByRef(string name)
        {
            // FindAll collects every match before returning, and a null name or Reference throws.
            List<CandidatesGroup> lst = this.FindAll(delegate (CandidatesGroup test)
                                                            {
                                                                return test.Reference.ToUpper() == name.ToUpper();
                                                            }
                                                    );
            
            // Null means no match. With duplicates, the earliest entry in the list is returned.
            if(lst.Count==0) return null;
            else return lst[0]; 
        }
    }
}
