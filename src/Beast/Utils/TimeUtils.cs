/*
 * Countdowns on the server's date strings. One format: "yyyy-MM-dd HH:mm:ss" in UTC, as the server
 * writes them; compared with DateTime.UtcNow. A null or empty string counts as long past.
 * Each method serves both forms, TimeUtils.Expired(s) and s.Expired().
 */
using System;
using System.Globalization;

namespace Beast.Utils
{
    public static class TimeUtils
    {
        const string FORMAT = "yyyy-MM-dd HH:mm:ss";

        static DateTime Parse(string time)
        {
            return string.IsNullOrEmpty(time) ? DateTime.MinValue
                : DateTime.ParseExact(time, FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// Time left until time, rounded up to whole seconds (so it prints as hh:mm:ss), zero once past.
        /// </summary>
        public static TimeSpan Offset(this string time)
        {
            return TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling((Parse(time) - DateTime.UtcNow).TotalSeconds)));
        }

        public static bool Expired(this string time)
        {
            return Parse(time) <= DateTime.UtcNow;
        }

        /// <summary>
        /// Still counting down.
        /// </summary>
        public static bool CD(this string time)
        {
            return !Expired(time);
        }
    }
}
