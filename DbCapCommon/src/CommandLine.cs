/*
 * Scans a command-line argument array for a help request or a named switch. Each entry it consumes
 * is blanked in place, so later scans of the same array skip it.
 */
using System;

namespace DbCapCommon
{
	public  class CommandLine
	{
		/// <summary>
		/// Returns true on the first case-insensitive match of -help, help, -? or ?, and blanks
		/// only that entry.
		/// </summary>
		public static bool HelpNeeded(string[] args)
		{
			bool bhelp = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (string.IsNullOrEmpty(args[i]) == false)
				{
					string test = args[i].ToUpper();
					if (test == "-HELP" || test == "HELP" || test == "-?" || test == "?")
					{
						bhelp = true;
						args[i] = "";
						break;
					}
				}
			}
			return bhelp;
		}
		/// <summary>
		/// If a longer argument starts with name, the rest of it is the value, so name "-f" with
		/// "-fout.txt" gives "out.txt". If an argument equals name exactly, the next argument is
		/// the value and both are blanked.
		/// </summary>
		public static string GetSwitch(string name, string[] args, bool bcasesensitive)
		{
			string val = null;
			string val1 = null;
			string val2 = null;
			string test = null;
			int len = 0;
			int len1 = 0;
			
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (bcasesensitive == false)
			{
				test = name.ToUpper();
			}
			else
			{
				test = name;
			}
			
			for (int i = 0; i < args.Length; i++)
			{
				if (string.IsNullOrEmpty(args[i]) == false)
				{
					len = name.Length;
					len1 = args[i].Length;
					if (len < len1)
					{
						val1 = args[i].Substring(0, len);
						val2 = args[i].Substring(len);
						if (bcasesensitive == false)
						{
							val1 = val1.ToUpper();
						}
						if (test == val1)
						{
							val = val2;
							//remove this parameter
							args[i] = "";
							break;
						}
					}
					if (len == len1)
					{
						val1 = args[i];
						if (bcasesensitive == false)
						{
							val1 = val1.ToUpper();
						}
						if (test == val1) // equal lengths
						{
							// An exact match in the last position has no value to take, so the
							// loop keeps scanning and may return null.
							if (i < args.Length - 1)
							{
								val = args[i + 1];
								//remove this parameter
								args[i] = "";
								args[i + 1] = "";
								break;
							}
						}
					}
				}
			}
			return val;
		}
	}
}
