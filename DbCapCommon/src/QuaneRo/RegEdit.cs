/*
 * Static registry helpers that turn failures into return values or defaults instead of exceptions.
 * Save and Get take a full key path including its root hive, as Registry.SetValue and GetValue
 * require, while the Delete methods take a path relative to HKEY_CURRENT_USER. Ints are stored as
 * strings and parsed back on read.
 */
using System;
using Microsoft.Win32;

namespace QuaneRo
{
    public class RegEdit   
    {
        /// <summary>
        /// Any failure, such as a path with an unknown root hive, prints the exception to the
        /// console and returns false; the registry value kind follows the object's .NET type.
        /// </summary>
        public static bool SaveSetting(string key, string name, object Value)
        {
            try
            {
                
                Registry.SetValue(key, name, Value);
                
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: {0}", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Stores the int as its decimal string, so the value is a string, not a DWORD; the int
        /// GetSetting parses it back.
        /// </summary>
        public static bool SaveSetting(string key, string name, int Value)
        {
            try
            {

                Registry.SetValue(key, name, Value.ToString());

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: {0}", ex.ToString());
                return false;
            }
        }
        

        public static string GetSetting(string key, string ValueName, string defaultval)
        {
            try
            {
                
                // GetValue returns null when the key is missing and defaultval when only the value
                // is missing; the null check covers the first case. A non-string value such as a
                // DWORD fails the cast, and the catch returns defaultval.
                string val = (string)Registry.GetValue(key, ValueName, defaultval);

                if (val == null)
                    val = defaultval;
                return val;
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: {0}", ex.ToString());
                return defaultval;
            }
            
        }

        public static int GetSetting(string key, string ValueName, int ndefaultval)
        {
            try
            {

                string val = (string)Registry.GetValue(key, ValueName, ndefaultval.ToString());
                int nret = 0;

                if (val == null)
                    nret = ndefaultval;
                else
                {
                    // Text that is not an int, e.g. "abc", returns ndefaultval, while "42" returns
                    // 42; a DWORD value fails the string cast and also ends in ndefaultval.
                    if (!int.TryParse(val, out nret))
                        return ndefaultval;
                }

                return nret;
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: {0}", ex.ToString());
                return ndefaultval;
            }

        }

        /// <summary>
        /// Every failure, including a missing key, is ignored without any message.
        /// </summary>
        public static void DeleteCurrentUserSubKeyTree(string keyName)
        {
            try
            {
                //May throw ArgumentException if no corresponding key exists in current user registry
                Registry.CurrentUser.DeleteSubKeyTree(keyName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// DeleteSubKey also fails when the key still has subkeys, and that is swallowed too;
        /// DeleteCurrentUserSubKeyTree removes a whole branch.
        /// </summary>
        public static void DeleteCurrentUserKey(string keyName)
        {
            try
            {
                //May throw ArgumentException if no corresponding key exists in current user registry
                Registry.CurrentUser.DeleteSubKey(keyName);
                
                    
            }
            catch
            {
            }
        }

        /// <summary>
        /// A missing key gives null and nothing happens; a missing value makes DeleteValue throw,
        /// which the catch ignores.
        /// </summary>
        public static void DeleteCurrentUserSetting(string keyName, string value)
        {
            try
            {
                //May throw ArgumentException if no corresponding value exists in current user registry
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName, true))
                {
                    if (key != null)
                    {
                        key.DeleteValue(value);
                    }
                    
                }
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike DeleteCurrentUserSetting this reports failure: a missing key still returns true,
        /// while a missing value or a key that cannot be opened for writing prints a message and
        /// returns false.
        /// </summary>
        public static bool DeleteSetting(string key, string name)
        {
            try
            {

                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(key, true);

                if (regkey != null)
                    regkey.DeleteValue(name);
                return true;
                
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: {0}", ex.ToString());
                return false;
            }

        }
    }
}
