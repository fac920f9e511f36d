/*
 * Converts a UTC time to the server's local zone and formats it with an English ordinal day
 * suffix.
 */
using System;

namespace eServiceAnalytics.Web.Helper
{
    public static class DateFormating
    {
        public static string ddMMMyyyyhhmmttformat(DateTime dd)
        {
            TimeZoneInfo localZone = TimeZoneInfo.Local;
            // ConvertTimeFromUtc rejects values whose Kind is Local, so callers must pass UTC or
            // unspecified times.
            dd = TimeZoneInfo.ConvertTimeFromUtc(dd, localZone);

            int day = dd.Day;
            // Days 11 to 18 take "th"; 19 also ends up with "th" through the default case. Day 21
            // gives "21st", 22 gives "22nd"; HH is the 24-hour clock, shown alongside AM/PM.
            if (day > 10 && day < 19) return dd.ToString("d'th' MMM yyyy HH:mm tt");
            switch (day % 10)
            {
                case 1:  return dd.ToString("d'st' MMM yyyy HH:mm tt");
                case 2:  return dd.ToString("d'nd' MMM yyyy HH:mm tt");
                case 3:  return dd.ToString("d'rd' MMM yyyy HH:mm tt");
                default: return dd.ToString("d'th' MMM yyyy HH:mm tt");
            }
        }
    }
}
