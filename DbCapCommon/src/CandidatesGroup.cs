/*
 * A list of OCRText items that also carries an integer data location and a reference string, which
 * starts empty.
 */
using System.Collections.Generic;

namespace DbCapCommon
{
	public class CandidatesGroup : List<OCRText>
	{
		private int m_datalocation;
		public int DataLocation
		{
			get
			{
				return m_datalocation;
			}
			set
			{
				m_datalocation = value;
			}
		}
		private string m_reference = "";
		public string  Reference
		{
			get
			{
				return this.m_reference;
			}
			set
			{
				m_reference =  value;
			}
		}
	}
}
