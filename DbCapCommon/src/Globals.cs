/*
 * Static helpers shared by a capture client and server: command-line switch lookup, newline
 * tokenizing, date and number conversion between the current culture and a fixed day-first format
 * with "." decimals, logging, SQL name checks, and mapping server messages to resource tags. The
 * date methods come in opposite pairs, and every one leaves the output equal to its input when
 * parsing fails. The server loggers write every line to the console, and to files only when
 * registry settings or a numeric threshold allow it. They build file names from the static
 * ServiceName and read the threshold from LogLevel, so a host should set both before it logs.
 * Client logging goes to a folder under the user's temp path and is switched on by a per-user or
 * machine-wide registry value.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.ServiceModel.Channels;

using System.Globalization;

using System.ServiceModel;
using System.Security.Principal;



namespace DbCapCommon
{
    /// <summary>
    /// All members are static. The three static strings at the end are process-wide state that the
    /// logging methods read on every call.
    /// </summary>
    public class Globals
    {
        #region Helpers


        /// <summary>
        /// Adds a backslash to a path that doesn't already end in one. For example, C:\data becomes
        /// C:\data\, while an empty string stays empty. A null path throws on Length.
        /// </summary>
        public static void AppendTrailingDirSeparators(ref string strpath)
        {         
            // Only a backslash counts as the ending separator, so a path ending in "/" still gains
            // a backslash.
            if (strpath.Length > 0 && strpath.Substring(strpath.Length - 1, 1) != "\\")
            {
                strpath = strpath + "\\";
            }
        }

        /// <summary>
        /// Pops the first newline-delimited segment off strparse into value and keeps the remainder
        /// for the next call. It returns false only once strparse is null. Tracing "a\nb": the
        /// first call gives value "a" and leaves "b"; the second gives "b" and sets strparse to
        /// null; the third returns false. An input ending in "\n" yields one extra empty value
        /// before the false.
        /// </summary>
        public static bool NextValue(ref string strparse, ref string value)
        {
            if (strparse == null)
            {
                return false;
            }

            // Only "\n" splits, so with CRLF text each value keeps its trailing "\r".
            int idx = strparse.IndexOf("\n");
            if (idx >= 0)
            {
                value = strparse.Substring(0, idx);
                strparse = strparse.Substring(idx + 1);
            }
            else
            {
                value = strparse;
                // Nulling the remainder is what makes the next call return false and ends a
                // caller's loop.
                strparse = null;
            }
            return true;
        }
    
        /// <summary>
        /// Retrieves the value for a switch
        /// </summary>
        public static string GetSwitch(string[] args, string name, bool bcomparecase)
        {
            // Returns the text attached to the first argument that starts with name and is longer
            // than it, with leading spaces trimmed. With args {"-UAdmin", "-q"} and name "-U", the
            // result is "Admin". When bcomparecase is false, both sides are upper-cased, so
            // "-uadmin" also matches. A null args array or null name throws.
            string strmatch = null;
            string strsearch = null;
            int slen;
            string strcompare;
            bool bskip;
            foreach (string cmd in args)
            {
                bskip = false;
                // Requiring a longer argument means a bare switch with nothing attached never
                // matches, and the search moves on to later arguments.
                if (cmd.Length > name.Length)
                {
                    if (bcomparecase == true)
                        strcompare = name;
                    else
                        strcompare = name.ToUpper();
                    if (bcomparecase == true)
                        strsearch = cmd.Substring(0, name.Length);                    
                    else
                        strsearch = cmd.Substring(0, name.Length).ToUpper();
                    if (strcompare == strsearch)
                    {
                        //catch -S for -STATE
                        if (strcompare.ToUpper() == ("-S"))
                        {
                            if (cmd.Length >= 6)
                            {
                                if (cmd.ToUpper().Substring(0, 6).ToUpper() == "-STATE")
                                {
                                    bskip = true;
                                }
                            }
                            if (cmd.Length >= 4)
                            {
                                if (cmd.ToUpper().Substring(0, 4).ToUpper() == "-SID")
                                {
                                    bskip = true;
                                }
                            }
                        }
                        if (bskip == false)
                        {
                            slen = strcompare.Length;
                            // The value is everything after the switch's own length. For example,
                            // "-Sserver" with "-S" gives "server".
                            strmatch = cmd.Substring(slen, cmd.Length - slen);
                            if (strmatch != "")
                            {
                                // A remainder made only of spaces is returned as "", not null, so
                                // callers can tell "present but blank" from "absent".
                                return strmatch.TrimStart();
                            }
                        }
                    }
                }
            }
            // Null means no argument matched, including the case where every match was a skipped
            // -STATE or -SID entry.
            return null;//doesn't equal anything
        }

        /// <summary>
        /// The registry value is read on every call. Only the exact string "1" selects
        /// ex.ToString(), which includes the exception type, inner exceptions and stack trace. Any
        /// other value gives just the message. Both forms carry the same ".NET exception, " prefix.
        /// </summary>
        public static string FormattedErrorMessage(Exception ex)
        {
            string strmsg = "";

            string strstack = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture\\Settings", "ShowExceptionStack", "0");
            if (strstack == "1")
            {
                strmsg = ".NET exception, " + ex.ToString();
            }
            else
            {
                strmsg = ".NET exception, " + ex.Message;
            }

            return strmsg;
        }

        #endregion 


        #region Date conversions



        /// <summary>
        /// Reads strin as a day-first date (dd/MM/yy with "/") and rewrites it as the current
        /// culture's short date. For example, under en-US the day and month swap places and the
        /// year gets four digits. If parsing or date construction fails, strout keeps the original
        /// text and the caller gets no error.
        /// </summary>
        public static void DateGBToLocale(string strin, ref string strout)
        {
            DateTime dtval;
            string strdtin = strin;
            strout = strin;

            // If en-GB can't be created, CreateSpecificCulture("") gives the invariant culture.
            // The pattern and separator set below still force day-first parsing either way.
            System.Globalization.CultureInfo cugb = null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            // The clone is a writable copy, so the pattern and two-digit-year changes stay local
            // and don't alter the shared culture object.
            System.Globalization.DateTimeFormatInfo dtgb = (System.Globalization.DateTimeFormatInfo)cugb.DateTimeFormat.Clone();
            dtgb.ShortDatePattern = "dd/MM/yy";
            dtgb.DateSeparator = "/";
            // Two-digit years 00 to 69 map to 2000 to 2069, and 70 to 99 map to 1970 to 1999.
            dtgb.Calendar.TwoDigitYearMax = 2069;
            // TryParse is lenient. Besides dd/MM/yy, it also accepts forms such as a four-digit
            // year or an added time, which the format info can read.
            if (DateTime.TryParse(strdtin, dtgb, DateTimeStyles.None, out dtval) == false)
            {
                return;
            }
            System.Globalization.CultureInfo culocale = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.DateTimeFormatInfo dtlocale = (System.Globalization.DateTimeFormatInfo)culocale.DateTimeFormat.Clone();
            dtlocale.Calendar.TwoDigitYearMax = 2069;

            DateTime dtout;
            
            try
            {
                // The year, month and day are interpreted in the locale calendar. Under a
                // non-Gregorian calendar, this gives a different date or throws on an impossible
                // combination, and the throw returns the input unchanged. Any time of day is
                // dropped.
                dtout = new DateTime(dtval.Year, dtval.Month, dtval.Day, dtlocale.Calendar);
            }
            catch
            {
                return;
            }
            // ToShortDateString formats with the thread's current culture.
            strout = dtout.ToShortDateString();
        }

        /// <summary>
        /// The reverse of DateGBToLocale. It parses with the current culture and writes dd/MM/yyyy.
        /// Because the output always has a four-digit year, a value like 3/5/24 under en-US comes
        /// out day first with "2024". On any failure, strout keeps the input.
        /// </summary>
        public static void DateLocaleToGB(string strin, ref string strout)
        {
            DateTime dtval;
            string strdtin = strin;
            strout = strin;

            System.Globalization.CultureInfo cu = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.DateTimeFormatInfo dt = (System.Globalization.DateTimeFormatInfo)cu.DateTimeFormat.Clone();
            dt.Calendar.TwoDigitYearMax = 2069;

            // As in the other parses, TryParse accepts any form the current culture can read, not
            // only its short pattern.
            if (DateTime.TryParse(strdtin, dt, DateTimeStyles.None, out dtval) == false)
            {
                return;
            }
            System.Globalization.CultureInfo cugb = null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            System.Globalization.DateTimeFormatInfo dtgb = (System.Globalization.DateTimeFormatInfo)cugb.DateTimeFormat.Clone();
            dtgb.ShortDatePattern = "dd/MM/yy";
            dtgb.DateSeparator = "/";
            dtgb.Calendar.TwoDigitYearMax = 2069;

            DateTime dtout;
            
            try
            {
                // dtout only acts as a check that the date fits the GB calendar; if construction
                // throws, the input is returned. The output below is formatted from dtval.
                dtout = new DateTime(dtval.Year, dtval.Month, dtval.Day, dtgb.Calendar);
            }
            catch
            {
                return;
            }

            // In a custom format, "/" becomes the format info's DateSeparator, which was set to
            // "/", so the separator doesn't follow the culture.
            strout = dtval.ToString("dd/MM/yyyy", dtgb);
        }


        

        /// <summary>
        /// Parses a day-first dd/MM/yy string and replaces it with the number
        /// V1Date.ConvertDateToSeconds returns, written by double.ToString in the current culture.
        /// An unparseable input is left as is.
        /// </summary>
        public static void DateFormattedToAbsoluteServer(string strfmtdata, ref string strabsdate)
        {
            strabsdate = strfmtdata;

            double dsinceepoch;

            DateTime dtout;

            System.Globalization.CultureInfo cugb = null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            System.Globalization.DateTimeFormatInfo dtgb = (System.Globalization.DateTimeFormatInfo)cugb.DateTimeFormat.Clone();
            dtgb.ShortDatePattern = "dd/MM/yy";
            dtgb.DateSeparator = "/";
            dtgb.Calendar.TwoDigitYearMax = 2069;

            // The same two-digit-year rule applies, so a year of 70 lands in the 1900s and 69 in
            // the 2000s.
            if (DateTime.TryParse(strfmtdata, dtgb, DateTimeStyles.None, out dtout) == false)
            {
                return;
            }


            dsinceepoch = V1Date.ConvertDateToSeconds(dtout);

            strabsdate = dsinceepoch.ToString();

        }
        /// <summary>
        /// Same as DateFormattedToAbsoluteServer, except the date is read with the current culture,
        /// so a client can pass dates as the user typed them.
        /// </summary>
        public static void DateFormattedToAbsoluteClient(string strfmtdata, ref string strabsdate)
        {
            strabsdate = strfmtdata;

            double dsinceepoch;

            DateTime dtout;

            System.Globalization.CultureInfo cu = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.DateTimeFormatInfo dt = (System.Globalization.DateTimeFormatInfo)cu.DateTimeFormat.Clone();
            dt.Calendar.TwoDigitYearMax = 2069;

            if (DateTime.TryParse(strfmtdata, dt, DateTimeStyles.None, out dtout) == false)
            {
                return;
            }

            dsinceepoch = V1Date.ConvertDateToSeconds(dtout);

            strabsdate = dsinceepoch.ToString();
        }


        /// <summary>
        /// Reads a number with the current culture, turns it into a date with
        /// V1Date.ConvertSecondsToDate, and writes the local short date. Text that doesn't parse as
        /// a double is returned unchanged.
        /// </summary>
        public static void DateAbsoluteToFormattedClient(string strsecssince70, ref string strdatefmtd)
        {
            strdatefmtd = strsecssince70;
            
            double dsince;

            if (double.TryParse(strsecssince70, out dsince) == false)
            {
                return;
            }


            DateTime dt = V1Date.ConvertSecondsToDate(dsince);
            
            strdatefmtd = dt.ToShortDateString();

        }


        /// <summary>
        /// Server counterpart of DateAbsoluteToFormattedClient. The seconds value is parsed with
        /// the current culture, but the date is written as dd/MM/yyyy. So even when the value came
        /// from a two-digit-year string, the year comes back with four digits.
        /// </summary>
        public static void DateAbsoluteToFormattedServer(string strsecssince70, ref string strdatefmtd)
        {
            strdatefmtd = strsecssince70;

            double dsince;

            if (double.TryParse(strsecssince70, out dsince) == false)
            {
                return;
            }


            DateTime dt = V1Date.ConvertSecondsToDate(dsince);

            System.Globalization.CultureInfo cugb=null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            System.Globalization.DateTimeFormatInfo dtgb = (System.Globalization.DateTimeFormatInfo)cugb.DateTimeFormat.Clone();
            dtgb.ShortDatePattern = "dd/MM/yy";
            dtgb.DateSeparator = "/";
            dtgb.Calendar.TwoDigitYearMax = 2069;

            strdatefmtd = dt.ToString("dd/MM/yyyy", dtgb);
        }




        #endregion

        #region Numeric conversions

        /// <summary>
        /// Rewrites a decimal number typed in the current culture with "." as the separator,
        /// keeping the number of digits after the last separator. For example, under de-DE "3,25"
        /// parses to 3.25, the two digits after ',' select F2, and the result is "3.25". It returns
        /// false, leaving strout equal to strin, for empty text, whole numbers, unparseable text,
        /// or text with no '.' or ',' or ending in one.
        /// </summary>
        public static bool NumberLocaleToGB(string strin, ref string strout)
        {
            strout = strin;

            double dval=0;
            if (string.IsNullOrEmpty(strin))
            {
                return false;
            }

            int ncheckat = 0;
            // int.TryParse succeeding means a whole number such as "42" or "-7", which needs no
            // separator change and is reported as not converted.
            if (int.TryParse(strin, out ncheckat))
            {
                return false;
            }
            
            System.Globalization.CultureInfo cugb=null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            System.Globalization.CultureInfo cu = System.Globalization.CultureInfo.CurrentCulture;
            // The current culture's format is only read here, so it isn't cloned.
            System.Globalization.NumberFormatInfo nu = cu.NumberFormat;
            System.Globalization.NumberFormatInfo gu = (System.Globalization.NumberFormatInfo)cugb.NumberFormat.Clone();
            // The decimal point and signs are set explicitly, so the output is the same whether
            // en-GB or the invariant fallback was created.
            gu.NumberDecimalSeparator = ".";
            gu.PositiveSign = "+";
            gu.NegativeSign = "-";
         
            // NumberStyles.Float allows surrounding spaces, a leading sign, a decimal point and an
            // exponent, but no group separators. So text such as "1,234.5" under en-US fails and
            // returns false.
            if (double.TryParse(strin,System.Globalization.NumberStyles.Float,nu,out dval)==false)
            {
                return false;
            }
            
            // The digit count comes from the text after the last '.', or after the last ',' when
            // there is no '.'. This doesn't depend on which separator the culture uses.
            int nidx = strin.LastIndexOf('.');
            if (nidx < 0)
            {
                nidx=strin.LastIndexOf(',');
            }
            // A trailing separator such as "5." parses but has no digits to count, so it is
            // reported as not converted.
            if (nidx <0 || nidx==strin.Length-1)
            {
                return false;
            }

            string szrightpna = strin.Substring(nidx+1);
            string szformat = string.Format("F{0}",szrightpna.Length);
            // The "F" format writes no group separators, and with gu it uses "." and "-". So under
            // de-DE "-0,5" becomes "-0.5".
            strout=dval.ToString(szformat,gu);
            return true;
        }

        /// <summary>
        /// The reverse of NumberLocaleToGB. It parses with "." as the decimal point and writes with
        /// the current culture, keeping the digit count. For example, "3.25" under de-DE becomes
        /// "3,25". It returns false, leaving strout equal to strin, on the same conditions as its
        /// counterpart.
        /// </summary>
        public static bool NumberGBToLocale(string strin, ref string strout)
        {
            strout = strin;

            double dval=0;
            if (string.IsNullOrEmpty(strin))
            {
                return false;
            }

            int ncheckat = 0;
            if (int.TryParse(strin, out ncheckat))
            {
                return false;
            }

            System.Globalization.CultureInfo cugb=null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            System.Globalization.NumberFormatInfo gu = (System.Globalization.NumberFormatInfo)cugb.NumberFormat.Clone();
            gu.NumberDecimalSeparator = ".";
            gu.PositiveSign = "+";
            gu.NegativeSign = "-";

            // Because gu's decimal point is ".", an input like "3,25" fails here under
            // NumberStyles.Float and returns false.
            if (double.TryParse(strin, System.Globalization.NumberStyles.Float, gu, out dval) == false)
            {
                return false;
            }

            int nidx = strin.LastIndexOf('.');
            if (nidx < 0)
            {
                nidx = strin.LastIndexOf(',');
            }
            if (nidx < 0 || nidx == strin.Length - 1)
            {
                return false;
            }

            string szrightpna = strin.Substring(nidx + 1);
            string szformat = string.Format("F{0}", szrightpna.Length);

            // ToString with no provider uses the current culture's decimal separator.
            strout = dval.ToString(szformat);
            return true;

        }



        #endregion
               
        #region DateStamping and Logging

        //Version stamp.  Must be same as on client.
        public const string VersionFileStamp = "ver0.946";
       
        //debug logging 
        public static void LogServerMessage(string username, string msg)
        {
            // Puts the username in front of the message, so "admin" and "connected" become "admin
            // connected". A null or empty username passes the message through unchanged.
            string strcombined = msg;
            //rest service logging has no user data
            if (!string.IsNullOrEmpty(username))
            {
                strcombined = string.Format("{1} {0}", msg, username);
            }
            LogServerMessage(strcombined);
       }

        
        //debug logging 
        public static void LogServerMessage(string msg)
        {
            // Every message goes to the console with a day-first timestamp. A file copy is made
            // only when the machine-wide debug_dbcapcomms setting equals 1. Unlike LogServerEvent,
            // the file is a single undated one in the queue folder itself, named from ServiceName.
            DateTime dtnow = DateTime.Now;
            System.Globalization.CultureInfo cugb = null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            string ststamp = dtnow.ToString("dd/MM/yyyy hh:mm:ss", cugb);
            
            System.Console.WriteLine(ststamp + " " + msg);

            int ndoesitexist = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture Server\\Default", "debug_dbcapcomms", 0);
            if(ndoesitexist !=1)
            {
                return;
            }
            string strlogfilepathname = "";
            string strqueue = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture Server\\Default", "QueueDir", "");
            // An empty QueueDir setting becomes "\", which puts the file at the root of the
            // current drive.
            if (!strqueue.EndsWith("\\"))
            {
                strqueue = strqueue + "\\";                
            }

            // With ServiceName unset, the file name is just ".log".
            strlogfilepathname = strqueue + m_servicename + ".log";

            LogMessageToFile(strlogfilepathname,ststamp + " " + msg);

        }

        //log start stop messages backed up with file
        public static void LogServerEvent(string msg, bool balwaysstdout, int nactionlevel)
        {
            // Passing empty strings means no address, SID or user prefix is added.
            LogServerEvent("", "", "", msg, balwaysstdout, nactionlevel);
        }

        //log start stop messages backed up with file
        //pass in remote address, sid string (null if not relevant) and username
        public static void LogServerEvent(string remoteaddress, string sidstring, string username, string msg, bool balwaysstdout, int nactionlevel)
        {
            // Prefixes the message with the non-empty ones of sidstring, remoteaddress and
            // username, in that order and joined by ':'. For example, "X", "host1" and "admin"
            // give "X:host1:admin started". It then writes to the console and to a daily file,
            // filtered by comparing nactionlevel with the number parsed from LogLevel.
            int nloglevelset=0;
            int nloglevelmsg= 0;
            
            string strstamp = "";
            string strlogfilepathname = "";
            bool bcreatedir = true;

            DateTime dtnow = DateTime.Now;
            System.Globalization.CultureInfo cugb=null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            // The same instant gives the line timestamp and, below, the ddMMyyyy stamp that starts
            // the file name. That makes one file per day.
            strstamp = dtnow.ToString("dd/MM/yyyy hh:mm:ss", cugb);

            string strfilestamp = dtnow.ToString("ddMMyyyy",cugb);

            //messages handling now if we have user andor remote address/sid string
            string strup = "";
            if (!string.IsNullOrEmpty(sidstring))
            {
                if (!string.IsNullOrEmpty(strup))
                {
                    strup = strup + ":";
                }
                strup = strup + sidstring;                 
            }
            if (!string.IsNullOrEmpty(remoteaddress))
            {
                if (!string.IsNullOrEmpty(strup))
                {
                    strup = strup + ":";
                }
                strup = strup + remoteaddress;                 
            }
            if (!string.IsNullOrEmpty(username))
            {
                if (!string.IsNullOrEmpty(strup))
                {
                    strup = strup + ":";
                }
                strup = strup + username;
            }
            if (!string.IsNullOrEmpty(strup))
            {
                msg = strup + " " + msg;
            }

            // If LogLevel is empty or not an integer, the threshold stays 0, so only messages with
            // nactionlevel 0 or lower pass. For example, with LogLevel "2", levels 1 and 2 are
            // written and 3 is not.
            if(int.TryParse(m_loglevel,out nloglevelset))
            {
                nloglevelmsg = nloglevelset;
            }

            // balwaysstdout forces console output only. The file write below still obeys the level
            // threshold.
            if (balwaysstdout) 
            {
                System.Console.WriteLine(strstamp + " " + msg);
            }
            else if(nactionlevel <= nloglevelmsg)
            {
                System.Console.WriteLine(strstamp + " " + msg);	
            }
            
            string strqueue = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture Server\\Default", "QueueDir", "");
            if (!strqueue.EndsWith("\\"))
            {
                strqueue = strqueue + "\\";                
            }

            // Daily event files go in a logs subfolder of the queue directory, apart from the
            // debug file that LogServerMessage writes.
            strqueue = strqueue + "logs\\" ;
            
            if (!System.IO.Directory.Exists(strqueue))
            {
                // If the folder can't be created, bcreatedir becomes false and the file write is
                // skipped with no error. The console line has already been written.
                bcreatedir = TryCreateDirectory(strqueue);
            }

            // The name is the eight-digit day-month-year stamp followed by ServiceName and ".log".
            strlogfilepathname = strqueue + strfilestamp + m_servicename + ".log";
            
            if (bcreatedir && nactionlevel <= nloglevelmsg)
            {
                LogMessageToFile(strlogfilepathname, strstamp + " " + msg);
            }

            
        }

        /// <summary>
        /// Returns true when the folder exists afterwards, since CreateDirectory doesn't throw for
        /// an existing folder. It returns false on any exception, such as bad characters or missing
        /// rights.
        /// </summary>
        public static bool TryCreateDirectory(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the per-user "debug" value first and uses the machine-wide one only when the
        /// per-user value is empty or missing. So a per-user "0" turns logging off even if the
        /// machine setting is on. Only "1" or "true" in any letter case enables it. The registry is
        /// read on every call.
        /// </summary>
        static bool ClientLoggingEnabled()
        {
            string strd = QuaneRo.RegEdit.GetSetting("HKEY_CURRENT_USER\\Software\\ElviRa\\DbCapture\\Settings", "debug", "");
            if (string.IsNullOrEmpty(strd))
            {
                strd = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture\\Settings", "debug", "");
            }
            if (string.IsNullOrEmpty(strd))
            {
                return false;
            }

            if (strd == "1" || strd.ToUpper() == "TRUE")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Records where the client runs: machine, Windows domain and user, process id and session
        /// id. It does this only when client logging is enabled; LogClientDebugMessage checks that
        /// again.
        /// </summary>
        public static void LogClientIds()
        {
            if (ClientLoggingEnabled())
            {
                Process curprocess=Process.GetCurrentProcess();
                int processid = curprocess.Id;
                int sessionid = curprocess.SessionId;

                LogClientDebugMessage("Machine=" + Environment.MachineName + " WinDomain=" + Environment.UserDomainName + " WinUser=" + Environment.UserName + " Pid=" + processid + " SessionId=" + sessionid);
            }
        return;
        }



        /// <summary>
        /// Appends a timestamped line to a daily file under the user's temp folder, in
        /// DbCapture\logs, named from the day stamp plus "DbCapClient.log". It does nothing unless
        /// ClientLoggingEnabled returns true.
        /// </summary>
        public static void LogClientDebugMessage(string msg)
        {
            bool bfolderexists = true;

            if (!ClientLoggingEnabled())
            {
                return;
            }

            DateTime dtnow = DateTime.Now;
            System.Globalization.CultureInfo cugb = null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            string ststamp = dtnow.ToString("dd/MM/yyyy hh:mm:ss", cugb);
            string strfilestamp = dtnow.ToString("ddMMyyyy", cugb);

            string strdir = "";
            string strlogfilepathname = "";


            // Path.GetTempPath returns a path ending in a separator, so plain concatenation builds
            // a valid folder path.
            strdir = Path.GetTempPath() + "DbCapture\\logs\\";
            if (!Directory.Exists(strdir))
            {
                bfolderexists=TryCreateDirectory(strdir);
            }

            strlogfilepathname = strdir + strfilestamp + "DbCapClient.log";

            // A folder that can't be created drops the message with no error.
            if (bfolderexists)
            {
                LogMessageToFile(strlogfilepathname, ststamp + " " + msg);
            }
        }



        /// <summary>
        /// Gates on debug_dbcapcomms before delegating. Without this gate, LogServerMessage would
        /// still print to the console; with it, debug lines are printed nowhere while the flag is
        /// off.
        /// </summary>
        public static void LogServerDebugMessage(string username, string msg)
        {
            int ndoesitexist = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture Server\\Default", "debug_dbcapcomms", 0);
                        
            if (ndoesitexist != 1)
            {
                return;
            }
            LogServerMessage(username, msg);
        }


        /// <summary>
        /// Same gate as the overload above, for messages with no user.
        /// </summary>
        public static void LogServerDebugMessage(string msg)
        {
            int ndoesitexist = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture Server\\Default", "debug_dbcapcomms", 0);

            if (ndoesitexist != 1)
            {
                return;
            }
            LogServerMessage(msg);
        }


        /// <summary>
        /// AppendAllText creates the file if needed and adds a CRLF after each message. Every
        /// exception is caught, so a locked file or bad path loses that line instead of failing the
        /// caller.
        /// </summary>
        public static void LogMessageToFile(string filename, string message)
        {
            try
            {
                File.AppendAllText(filename, message + "\r\n");
            }
            catch (Exception)
            {
                return;
            }

        }



        /// <summary>
        /// Reads the number out of a version stamp shaped like VersionFileStamp. Surrounding double
        /// quotes are trimmed, the first three characters are dropped unchecked, and the rest is
        /// parsed with "." as the decimal point. So "ver0.946", quoted or not, gives 0.946. Text of
        /// three characters or fewer, or a non-numeric tail, returns false with dblvalue 0.
        /// </summary>
        public static bool TryGetFileStampVer(string strin, out double dblvalue)
        {
            dblvalue = 0;
            string strnum = "";
            if (string.IsNullOrEmpty(strin))
            {
                return false;
            }
            // Trim removes every leading and trailing double quote, not just one pair.
            strin = strin.Trim(new char[]{'"'});

            if (strin.Length <= 3)
            {
                return false;
            }

            strnum = strin.Substring(3);
            System.Globalization.CultureInfo cugb = null;
            try
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            }
            catch
            {
                cugb = System.Globalization.CultureInfo.CreateSpecificCulture("");
            }
            System.Globalization.NumberFormatInfo gu = (System.Globalization.NumberFormatInfo)cugb.NumberFormat.Clone();
            gu.NumberDecimalSeparator = ".";
            gu.PositiveSign = "+";
            gu.NegativeSign = "-";
            if (double.TryParse(strnum, System.Globalization.NumberStyles.Float, gu, out dblvalue) == false)
            {
                return false;
            }
            return true;

        }

        #endregion

        #region File access

        /// <summary>
        /// Gives the file name without folder or extension, so C:\a\b.txt yields "b". Any
        /// exception, such as invalid path characters on older frameworks, returns false with name
        /// "". A null path returns true with a null name.
        /// </summary>
        public static bool TryGetFilenameFromPath(string strpath, out string name)
        {
            name = "";
            try
            {
                name = Path.GetFileNameWithoutExtension(strpath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the input stream to the output stream in blocks
        /// </summary>
        public static void CopyTo(Stream input, Stream output)
        {
            // Copies from the input's current position until Read returns 0, in 2048-byte blocks.
            // Neither stream is flushed, rewound or closed here; that is left to the caller.
            byte[] buffer = new byte[2048];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, 2048)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        #endregion
        #region SQL Identifiers

        public static bool SQLNameSequenceIsValid(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            int nlength = name.Length;
            
            if (nlength >= 3 && name[0] == '[' && name[nlength - 1] == ']')
            {
                return true;
            }
            bool bret = true;
            for (int i = 0; i < name.Length; i++)
            {
                // These first-character checks run before the allowed-character tests, so a
                // leading '@' or digit fails even though those characters are allowed later.
                if (name[i] == '@' && i == 0)
                {
                    bret = false; break;
                }

                if (name[i] >= '0' && name[i] <= '9' && i == 0)
                {
                    bret = false; break;
                }
                

                if (name[i] >= '0' && name[i] <= '9')
                {
                    continue;
                }
                else if (name[i] >= 'A' && name[i] <= 'Z')
                {
                    continue;
                }
                else if (name[i] >= 'a' && name[i] <= 'z')
                {
                    continue;
                }
                else if (name[i] == '@')
                {
                    continue;
                }
                else if (name[i] == '#')
                {
                    continue;
                }
                else if (name[i] == '_')
                {
                    continue;
                }

                // Any character not allowed above, including a space, a dot or a non-ASCII letter,
                // ends the scan with false.
                bret = false;
                break;
            }
            return bret;
        }



        /// <summary>
        /// Same character rules as SQLNameSequenceIsValid but with no bracketed form, so "[t]"
        /// fails here.
        /// </summary>
        public static bool SQLTablePrefixSequenceIsValid(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            int nlength = name.Length;
            bool bret = true;
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '@' && i == 0)
                {
                    bret = false; break;
                }

                if (name[i] >= '0' && name[i] <= '9' && i == 0)
                {
                    bret = false; break;
                }


                if (name[i] >= '0' && name[i] <= '9')
                {
                    continue;
                }
                else if (name[i] >= 'A' && name[i] <= 'Z')
                {
                    continue;
                }
                else if (name[i] >= 'a' && name[i] <= 'z')
                {
                    continue;
                }
                else if (name[i] == '@')
                {
                    continue;
                }
                else if (name[i] == '#')
                {
                    continue;
                }
                else if (name[i] == '_')
                {
                    continue;
                }

                bret = false;
                break;
            }
            return bret;
        }


        /// <summary>
        /// Returns true when the name, upper-cased with the current culture, equals one of the
        /// reserved words listed. The comparison is exact, so partial words and names with
        /// surrounding spaces don't match. A null name throws.
        /// </summary>
        public static bool IsDBaseKeyword(string name)
        {
            if (name.ToUpper() == "ADD") { return true; }
            if (name.ToUpper() == "EXTERNAL") { return true; }
            if (name.ToUpper() == "PROCEDURE") { return true; }
            if (name.ToUpper() == "ALL") { return true; }
            if (name.ToUpper() == "FETCH") { return true; }
            if (name.ToUpper() == "PUBLIC") { return true; }
            if (name.ToUpper() == "ALTER") { return true; }
            if (name.ToUpper() == "FILE") { return true; }
            if (name.ToUpper() == "RAISERROR") { return true; }
            if (name.ToUpper() == "AND") { return true; }
            if (name.ToUpper() == "FILLFACTOR") { return true; }
            if (name.ToUpper() == "READ") { return true; }
            if (name.ToUpper() == "ANY") { return true; }
            if (name.ToUpper() == "FOR") { return true; }
            if (name.ToUpper() == "READTEXT") { return true; }
            if (name.ToUpper() == "AS") { return true; }
            if (name.ToUpper() == "FOREIGN") { return true; }
            if (name.ToUpper() == "RECONFIGURE") { return true; }
            if (name.ToUpper() == "ASC") { return true; }
            if (name.ToUpper() == "FREETEXT") { return true; }
            if (name.ToUpper() == "REFERENCES") { return true; }
            if (name.ToUpper() == "AUTHORIZATION") { return true; }
            if (name.ToUpper() == "FREETEXTTABLE") { return true; }
            if (name.ToUpper() == "REPLICATION") { return true; }
            if (name.ToUpper() == "BACKUP") { return true; }
            if (name.ToUpper() == "FROM") { return true; }
            if (name.ToUpper() == "RESTORE") { return true; }
            if (name.ToUpper() == "BEGIN") { return true; }
            if (name.ToUpper() == "FULL") { return true; }
            if (name.ToUpper() == "RESTRICT") { return true; }
            if (name.ToUpper() == "BETWEEN") { return true; }
            if (name.ToUpper() == "FUNCTION") { return true; }
            if (name.ToUpper() == "RETURN") { return true; }
            if (name.ToUpper() == "BREAK") { return true; }
            if (name.ToUpper() == "GOTO") { return true; }
            if (name.ToUpper() == "REVERT") { return true; }
            if (name.ToUpper() == "BROWSE") { return true; }
            if (name.ToUpper() == "GRANT") { return true; }
            if (name.ToUpper() == "REVOKE") { return true; }
            if (name.ToUpper() == "BULK") { return true; }
            if (name.ToUpper() == "GROUP") { return true; }
            if (name.ToUpper() == "RIGHT") { return true; }
            if (name.ToUpper() == "BY") { return true; }
            if (name.ToUpper() == "HAVING") { return true; }
            if (name.ToUpper() == "ROLLBACK") { return true; }
            if (name.ToUpper() == "CASCADE") { return true; }
            if (name.ToUpper() == "HOLDLOCK") { return true; }
            if (name.ToUpper() == "ROWCOUNT") { return true; }
            if (name.ToUpper() == "CASE") { return true; }
            if (name.ToUpper() == "IDENTITY") { return true; }
            if (name.ToUpper() == "ROWGUIDCOL") { return true; }
            if (name.ToUpper() == "CHECK") { return true; }
            if (name.ToUpper() == "IDENTITY_INSERT") { return true; }
            if (name.ToUpper() == "RULE") { return true; }
            if (name.ToUpper() == "CHECKPOINT") { return true; }
            if (name.ToUpper() == "IDENTITYCOL") { return true; }
            if (name.ToUpper() == "SAVE") { return true; }
            if (name.ToUpper() == "CLOSE") { return true; }
            if (name.ToUpper() == "IF") { return true; }
            if (name.ToUpper() == "SCHEMA") { return true; }
            if (name.ToUpper() == "CLUSTERED") { return true; }
            if (name.ToUpper() == "IN") { return true; }
            if (name.ToUpper() == "SECURITYAUDIT") { return true; }
            if (name.ToUpper() == "COALESCE") { return true; }
            if (name.ToUpper() == "INDEX") { return true; }
            if (name.ToUpper() == "SELECT") { return true; }
            if (name.ToUpper() == "COLLATE") { return true; }
            if (name.ToUpper() == "INNER") { return true; }
            if (name.ToUpper() == "SEMANTICKEYPHRASETABLE") { return true; }
            if (name.ToUpper() == "COLUMN") { return true; }
            if (name.ToUpper() == "INSERT") { return true; }
            if (name.ToUpper() == "SEMANTICSIMILARITYDETAILSTABLE") { return true; }
            if (name.ToUpper() == "COMMIT") { return true; }
            if (name.ToUpper() == "INTERSECT") { return true; }
            if (name.ToUpper() == "SEMANTICSIMILARITYTABLE") { return true; }
            if (name.ToUpper() == "COMPUTE") { return true; }
            if (name.ToUpper() == "INTO") { return true; }
            if (name.ToUpper() == "SESSION_USER") { return true; }
            if (name.ToUpper() == "CONSTRAINT") { return true; }
            if (name.ToUpper() == "IS") { return true; }
            if (name.ToUpper() == "SET") { return true; }
            if (name.ToUpper() == "CONTAINS") { return true; }
            if (name.ToUpper() == "JOIN") { return true; }
            if (name.ToUpper() == "SETUSER") { return true; }
            if (name.ToUpper() == "CONTAINSTABLE") { return true; }
            if (name.ToUpper() == "KEY") { return true; }
            if (name.ToUpper() == "SHUTDOWN") { return true; }
            if (name.ToUpper() == "CONTINUE") { return true; }
            if (name.ToUpper() == "KILL") { return true; }
            if (name.ToUpper() == "SOME") { return true; }
            if (name.ToUpper() == "CONVERT") { return true; }
            if (name.ToUpper() == "LEFT") { return true; }
            if (name.ToUpper() == "STATISTICS") { return true; }
            if (name.ToUpper() == "CREATE") { return true; }
            if (name.ToUpper() == "LIKE") { return true; }
            if (name.ToUpper() == "SYSTEM_USER") { return true; }
            if (name.ToUpper() == "CROSS") { return true; }
            if (name.ToUpper() == "LINENO") { return true; }
            if (name.ToUpper() == "TABLE") { return true; }
            if (name.ToUpper() == "CURRENT") { return true; }
            if (name.ToUpper() == "LOAD") { return true; }
            if (name.ToUpper() == "TABLESAMPLE") { return true; }
            if (name.ToUpper() == "CURRENT_DATE") { return true; }
            if (name.ToUpper() == "MERGE") { return true; }
            if (name.ToUpper() == "TEXTSIZE") { return true; }
            if (name.ToUpper() == "CURRENT_TIME") { return true; }
            if (name.ToUpper() == "NATIONAL") { return true; }
            if (name.ToUpper() == "THEN") { return true; }
            if (name.ToUpper() == "CURRENT_TIMESTAMP") { return true; }
            if (name.ToUpper() == "NOCHECK") { return true; }
            if (name.ToUpper() == "TO") { return true; }
            if (name.ToUpper() == "CURRENT_USER") { return true; }
            if (name.ToUpper() == "NONCLUSTERED") { return true; }
            if (name.ToUpper() == "TOP") { return true; }
            if (name.ToUpper() == "CURSOR") { return true; }
            if (name.ToUpper() == "NOT") { return true; }
            if (name.ToUpper() == "TRAN") { return true; }
            if (name.ToUpper() == "DATABASE") { return true; }
            if (name.ToUpper() == "NULL") { return true; }
            if (name.ToUpper() == "TRANSACTION") { return true; }
            if (name.ToUpper() == "DBCC") { return true; }
            if (name.ToUpper() == "NULLIF") { return true; }
            if (name.ToUpper() == "TRIGGER") { return true; }
            if (name.ToUpper() == "DEALLOCATE") { return true; }
            if (name.ToUpper() == "OF") { return true; }
            if (name.ToUpper() == "TRUNCATE") { return true; }
            if (name.ToUpper() == "DECLARE") { return true; }
            if (name.ToUpper() == "OFF") { return true; }
            if (name.ToUpper() == "TRY_CONVERT") { return true; }
            if (name.ToUpper() == "DEFAULT") { return true; }
            if (name.ToUpper() == "OFFSETS") { return true; }
            if (name.ToUpper() == "TSEQUAL") { return true; }
            if (name.ToUpper() == "DELETE") { return true; }
            if (name.ToUpper() == "ON") { return true; }
            if (name.ToUpper() == "UNION") { return true; }
            if (name.ToUpper() == "DENY") { return true; }
            if (name.ToUpper() == "OPEN") { return true; }
            if (name.ToUpper() == "UNIQUE") { return true; }
            if (name.ToUpper() == "DESC") { return true; }
            if (name.ToUpper() == "OPENDATASOURCE") { return true; }
            if (name.ToUpper() == "UNPIVOT") { return true; }
            if (name.ToUpper() == "DISK") { return true; }
            if (name.ToUpper() == "OPENQUERY") { return true; }
            if (name.ToUpper() == "UPDATE") { return true; }
            if (name.ToUpper() == "DISTINCT") { return true; }
            if (name.ToUpper() == "OPENROWSET") { return true; }
            if (name.ToUpper() == "UPDATETEXT") { return true; }
            if (name.ToUpper() == "DISTRIBUTED") { return true; }
            if (name.ToUpper() == "OPENXML") { return true; }
            if (name.ToUpper() == "USE") { return true; }
            if (name.ToUpper() == "DOUBLE") { return true; }
            if (name.ToUpper() == "OPTION") { return true; }
            if (name.ToUpper() == "USER") { return true; }
            if (name.ToUpper() == "DROP") { return true; }
            if (name.ToUpper() == "OR") { return true; }
            if (name.ToUpper() == "VALUES") { return true; }
            if (name.ToUpper() == "DUMP") { return true; }
            if (name.ToUpper() == "ORDER") { return true; }
            if (name.ToUpper() == "VARYING") { return true; }
            if (name.ToUpper() == "ELSE") { return true; }
            if (name.ToUpper() == "OUTER") { return true; }
            if (name.ToUpper() == "VIEW") { return true; }
            if (name.ToUpper() == "END") { return true; }
            if (name.ToUpper() == "OVER") { return true; }
            if (name.ToUpper() == "WAITFOR") { return true; }
            if (name.ToUpper() == "ERRLVL") { return true; }
            if (name.ToUpper() == "PERCENT") { return true; }
            if (name.ToUpper() == "WHEN") { return true; }
            if (name.ToUpper() == "ESCAPE") { return true; }
            if (name.ToUpper() == "PIVOT") { return true; }
            if (name.ToUpper() == "WHERE") { return true; }
            if (name.ToUpper() == "EXCEPT") { return true; }
            if (name.ToUpper() == "PLAN") { return true; }
            if (name.ToUpper() == "WHILE") { return true; }
            if (name.ToUpper() == "EXEC") { return true; }
            if (name.ToUpper() == "PRECISION") { return true; }
            if (name.ToUpper() == "WITH") { return true; }
            if (name.ToUpper() == "EXECUTE") { return true; }
            if (name.ToUpper() == "PRIMARY") { return true; }
            if (name.ToUpper() == "WITHIN GROUP") { return true; }
            if (name.ToUpper() == "EXISTS") { return true; }
            if (name.ToUpper() == "PRINT") { return true; }
            if (name.ToUpper() == "WRITETEXT") { return true; }
            if (name.ToUpper() == "EXIT") { return true; }
            if (name.ToUpper() == "PROC") { return true; }
            return false;
        }
        #endregion

        #region DbCapture Keywords

        /// <summary>
        /// Same style of check against the capture program's own reserved field names. Several
        /// names, such as USER, CURRENT_DATE and CURRENT_TIME, are also in IsDBaseKeyword's list. A
        /// null name throws.
        /// </summary>
        public static bool IsDBCaptureKeyword(string name)
        {
            if (name.ToUpper() == "STATUS")
            { return true; }
            if (name.ToUpper() == "DBC_STATE")
            { return true; }
            if (name.ToUpper() == "DOCID")
            { return true; }
            if (name.ToUpper() == "TRANSFORM")
            { return true; }
            if (name.ToUpper() == "ACTION")
            { return true; }
            if (name.ToUpper() == "USER")
            { return true; }
            if (name.ToUpper() == "CURRENT_DATE")
            { return true; }
            if (name.ToUpper() == "CURRENT_TIME")
            { return true; }
            if (name.ToUpper() == "TAG")
            { return true; }
            if (name.ToUpper() == "SCANNER_PROFILE")
            { return true; }
            if (name.ToUpper() == "DBCAPTURE_PROFILE")
            { return true; }
            if (name.ToUpper() == "TEMPLATE_TYPE")
            { return true; }
            if (name.ToUpper() == "TEMPLATE_ID")
            { return true; }
            if (name.ToUpper() == "TEMPLATE_SUBTYPE")
            { return true; }
            if (name.ToUpper() == "DOCUMENT_TYPE")
            { return true; }
            if (name.ToUpper() == "DOCUMENT_NAME")
            { return true; }
            if (name.ToUpper() == "LINECOUNT")
            { return true; }
            if (name.ToUpper() == "TEMPLATE_USERDATA")
            { return true; }
            if (name.ToUpper() == "USERDATA_PRIMARY")
            { return true; }
            if (name.ToUpper() == "PRIMARY_FIELD_STATUS")
            { return true; }
            if (name.ToUpper() == "REJECT")
            { return true; }
            if (name.ToUpper() == "__DBC_ROWINDEX")
            { return true; }
            if (name.ToUpper() == "REJECT_MSG")
            { return true; }

            if (name.ToUpper() == "MESSAGE")
            { return true; }
            if (name.ToUpper() == "DOC_ID")
            { return true; }
            if (name.ToUpper() == "DBC_STATE")
            { return true; }
            if (name.ToUpper() == "PRIORITY")
            { return true; }
            if (name.ToUpper() == "ON_HOLD")
            { return true; }
            if (name.ToUpper() == "ON_HOLD_MESSAGE")
            { return true; }
            if (name.ToUpper() == "DATE_SCANNED")
            { return true; }
            if (name.ToUpper() == "DATE_MODIFIED")
            { return true; }
            if (name.ToUpper() == "PAGE_COUNT")
            { return true; }
            if (name.ToUpper() == "DATA_STATE")
            { return true; }
            if (name.ToUpper() == "DATA_STATE_MESSAGE")
            { return true; }
            if (name.ToUpper() == "LOCKED_STATE")
            { return true; }
            if (name.ToUpper() == "LOCKED_OWNER")
            { return true; }
            if (name.ToUpper() == "PROFILE")
            { return true; }
            if (name.ToUpper() == "UNPACKED")
            { return true; }
            if (name.ToUpper() == "DEPOSIT_TYPE")     
            { return true; }
            if (name.ToUpper() == "PRIMARY_TEMPLATE_ID")     
            { return true; }
            if (name.ToUpper() == "PRIMARY_TEMPLATE_TEXT")     
            { return true; }
            if (name.ToUpper() == "SECONDARY_TEMPLATE_ID")     
            { return true; }
            if (name.ToUpper() == "SECONDARY_TEMPLATE_TEXT")                 
            { return true; }
            if (name.ToUpper() == "TEMPLATE_TYPE")     
            { return true; }
            if (name.ToUpper() == "TEMPLATE_TYPE_DISPLAY")     
            { return true; }
            return false;
        }


        #endregion

        #region Locked out 

        /// <summary>
        /// Builds an access-denied text from lockedoutdata. Element 0 must be "1" for any special
        /// message. Element 1 then picks the case: "1" reports the owner in element 2 if there is
        /// one, and "2" reports the background processor. Anything else returns defaultmsg. For
        /// example, {"1","1","admin"} with document 42 gives "Access denied on document 42,
        /// reported owner admin".
        /// </summary>
        public static string LockedOutMessage(int ndocid, string[] lockedoutdata, string defaultmsg)
        {
            string[] lockedoutvalues = lockedoutdata;
            string strmsg = "";
            // The array needs at least two elements when element 0 is "1", and three when element
            // 1 is also "1". Shorter or null input throws.
            if (lockedoutvalues[0].ToString().ToUpper() == "1")
            {                
                if (lockedoutvalues[1] == "1")
                {
                    if(!string.IsNullOrEmpty(lockedoutvalues[2]))
                    {
                        strmsg = string.Format("Access denied on document {0}, reported owner {1}", ndocid,lockedoutvalues[2]);
                    }
                    else
                    {
                        strmsg = string.Format("Access denied, document {0} was locked at the time of access",ndocid);
                    }
                }
                else if (lockedoutvalues[1] == "2")
                {
                    strmsg = string.Format("Access denied, document {0} reported to be owned by background processor.", ndocid);
                }
                else
                {
                    strmsg = defaultmsg;
                }

            }
            else
            {
                strmsg = defaultmsg;
            }

            return strmsg;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Transforms an error message received from the DBCapCommon lib 
        /// into an appropriate tag for a resource string, if that exists
        /// </summary>
        ///     
        public static string ResourceTagForServerMessage(string strinput)
        {
            // Maps a server message by its leading code to a resource name: "#IV1" to "#IV9" for
            // data-format errors, and "#TD1" or "#TD2" for detection results. Only the prefix
            // matters, so "#IV5 amount" gives DataType_Error_AmountFormat. Empty input or an
            // unknown prefix returns "". The tests run in order, so a message starting "#IV10"
            // would map as "#IV1".
            string scoderesource = "";
            if (string.IsNullOrEmpty(strinput))
            {
                return "";
            }

            if (strinput.StartsWith("#IV1"))
            {
                scoderesource = "DataType_Error_StringFormat";
            }
            else if (strinput.StartsWith("#IV2"))
            {
                scoderesource = "DataType_Error_DatemmddyyyyFormat";
            }
            else if (strinput.StartsWith("#IV3"))
            {
                scoderesource = "DataType_Error_DateyyyymmddFormat";
            }
            else if (strinput.StartsWith("#IV4"))
            {
                scoderesource = "DataType_Error_DateddmmyyyyFormat";
            }
            else if (strinput.StartsWith("#IV5"))
            {
                scoderesource = "DataType_Error_AmountFormat";
            }
            else if (strinput.StartsWith("#IV6"))
            {
                scoderesource = "DataType_Error_PostCodeFormat";
            }
            else if (strinput.StartsWith("#IV7"))
            {
                scoderesource = "DocData_Error_IncorrectFormat";
            }
            else if (strinput.StartsWith("#IV8"))
            {
                scoderesource = "LineData_Error_IncorrectItemFormat";
            }
            else if (strinput.StartsWith("#IV9"))
            {
                scoderesource = "DataType_Error_NumericFormat";
            }
            else if (strinput.StartsWith("#TD1"))
            {
                scoderesource = "TplDetect_Fail";
            }
            else if (strinput.StartsWith("#TD2"))
            {
                scoderesource = "TplDetect_Success_NoTpl";
            }
        


            return scoderesource;
        }



        #endregion

        #region Globals

        /// <summary>
        /// Values for LogServerEvent's nactionlevel; a message is written when its value is at most
        /// the number parsed from LogLevel.
        /// </summary>
        public const int LogLevel1 = 1;
        public const int LogLevel2 = 2;
        public const int LogLevel3 = 2;

        /// <summary>
        /// Queue-state codes; each name maps to one of the values 0 to 3.
        /// </summary>
        public const int DBCAP_QUEUE_STATE_BEING_PROCESSED = 0;
        public const int DBCAP_QUEUE_STATE_TO_BE_CHECKED = 1;
        public const int DBCAP_QUEUE_STATE_EXPORTED = 2;
        public const int DBCAP_QUEUE_STATE_TO_BE_EXPORTED = 3;
        /// <summary>
        /// The same character NextValue splits on.
        /// </summary>
        public const char ASC_10_C = '\n';

        /// <summary>
        /// Set through ServiceName; it becomes part of both server log file names, so setting it
        /// late sends earlier lines to a file named only ".log".
        /// </summary>
        static string m_servicename ="";
        public static string ServiceName
        {
            get { return m_servicename; }
            set { m_servicename=value; }
        }  
        
        static string m_serverprocessname = "";
        public static string ServerProcessName
        {
            get { return m_serverprocessname; }
            set { m_serverprocessname=value; }
        }

        /// <summary>
        /// Kept as text and parsed by LogServerEvent on every call. Changing it takes effect at
        /// once, and a non-numeric value acts as threshold 0.
        /// </summary>
        static string m_loglevel = "";
        public static string LogLevel
        {
            get { return m_loglevel; }
            set { m_loglevel=value; }
        }

        #endregion
    }
}
