using System;

namespace DbCapCommon
{
    /// <summary>
    /// Class V1Date
    /// </summary>
    public class V1Date
    {
    	/// <summary>
    	/// Sets the date time.
    	/// </summary>
    	/// <param name="strvalue">The strvalue.</param>
    	/// <returns>DateTime.</returns>
        public static DateTime SetDateTime(string strvalue)
        {
            DateTime dt;
            // Text that cannot be parsed gives the current local time, not an error, so a caller
            // cannot tell a bad value from "now".
            if(DateTime.TryParse(strvalue, out dt)) return dt;
            return DateTime.Now;
        }
        /// <summary>
        /// Converts the date to seconds.
        /// </summary>
        /// <param name="objdate">The objdate.</param>
        /// <returns>System.Double.</returns>
        public static double ConvertDateToSeconds(DateTime objdate)
        {
            // The base date has unspecified kind and no time zone is applied, so the result
            // depends on how objdate was built.
            DateTime baseDate = new DateTime(1970, 1, 1, 0, 0, 0);
            TimeSpan dtSinceBase = objdate - baseDate;
            // Integer tick division drops the fraction before the result becomes a double. For
            // example, 1.9 s after the base gives 1, not 1.9.
            double tt = dtSinceBase.Ticks / TimeSpan.TicksPerSecond;
            return tt;
        }
        /// <summary>
        /// Converts the seconds to date.
        /// </summary>
        /// <param name="dateseconds">The dateseconds.</param>
        /// <returns>DateTime.</returns>
        public static DateTime ConvertSecondsToDate(double dateseconds)
        {
            DateTime baseDate = new DateTime(1970, 1, 1, 0, 0, 0);
            // Fractional seconds are kept to tick precision. For example, 1.5 gives 15,000,000
            // ticks. A value past the Int64 range throws OverflowException.
            System.Int64 ticks = Convert.ToInt64(dateseconds * TimeSpan.TicksPerSecond);
            TimeSpan dtSinceBase = new TimeSpan(ticks);
            DateTime dt = baseDate.Add(dtSinceBase);
            return dt;
        }
        /// <summary>
        /// Tries the create.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <param name="day">The day.</param>
        /// <param name="hour">The hour.</param>
        /// <param name="min">The min.</param>
        /// <param name="second">The second.</param>
        /// <param name="objdate">The objdate.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool TryCreate(int year, int month, int day, int hour, int min, int second, out DateTime objdate)
        {
            // The DateTime constructor throws on values out of range, such as month 13 or Feb 30.
            // This turns that into a false return.
            try
            {
                objdate = new DateTime(year, month, day, hour, min, second);
                return true;
            }
            catch (Exception)
            {
                // On failure the out value is the current time, so callers must check the return
                // value and not the date.
                objdate = DateTime.Now;
                return false;
            }


        }
    }


}
