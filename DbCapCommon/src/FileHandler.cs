/*
 * Provides helpers for a per-title folder under the system temp path, which is created on demand,
 * and for deleting files. Exceptions become null or false results instead of being thrown.
 */
using System;
using System.IO;

namespace DbCapCommon
{
	public class FileHandler
	{
		public static string GetTempPath(string strtitle)
		{
			string strtemppath = Path.GetTempPath();
			if (string.IsNullOrEmpty(strtemppath) == false)
			{
				// Adds a trailing backslash after the title, so callers can append a file name
				// directly.
				strtemppath = strtemppath  + strtitle + "\\";
			}
			try
			{
				if (Directory.Exists(strtemppath) == false)
				{
					Directory.CreateDirectory(strtemppath);
				}
				return strtemppath;
			}
			catch (Exception)
			{
			} 
			return null;
		}
		public static string GetTempFileName(string strprefix, string extn, string strtitle)
		{
			string strtemppath = Path.GetTempPath() + strtitle;
			string strtempfile = null;
			strtempfile = strtemppath + "\\" + strprefix + extn;
			try
			{
				if (Directory.Exists(strtemppath) == false)
				{
					Directory.CreateDirectory(strtemppath);
				}
				return strtempfile;
			}
			catch (Exception)
			{
			} 
			return null;
		}
		/// <summary>
		/// Treats a missing file as success, and returns false only when File.Delete throws.
		/// </summary>
		public static bool DeleteFile(string name)
		{
      
			if (File.Exists(name)==false)
			{
				return true;
			}
      
			try
			{
				File.Delete(name);
				return true;
			 }
			 catch (Exception  )
			 {
					 
			 }
			 return false;
     
		} 
	}
}
