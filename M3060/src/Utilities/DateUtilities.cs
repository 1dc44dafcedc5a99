/*
 * Converts between DateTime and a UInt32 whose decimal digits read MMDDYYhhmm, with the year
 * stored as an offset from 2000.
 */
using System;

namespace M3060.Utilities
{
    public class DateUtilities
    {
        // converts datetime value from GLF to a DateTime object
        public static DateTime unpackDate(UInt32 curDate)
        {
            // Digits are taken two at a time from the right (minutes, hours, year, day), and
            // whatever remains is the month.
            int mn = (int)(curDate % 100);
            curDate /= 100;
            int h = (int)(curDate % 100);
            curDate /= 100;
            int year = (int)(curDate % 100) + 2000;
            curDate /= 100;
            int month;
            int day = (int)(curDate % 100);
            curDate /= 100;
            month = (int)(curDate);

            DateTime dt;
            // Impossible fields, such as month 13, fall back to new DateTime(), the minimum value.
            try { dt = new DateTime(year, month, day, h, mn, 0); }
            catch { dt = new DateTime(); }
            return dt;
        }

        public static UInt32 packDate(DateTime curDate)
        {
            // Month 12 contributes 1,200,000,000, which is still under UInt32's limit of
            // 4,294,967,295.
            UInt32 val = (UInt32)(curDate.Month * 100000000);
            val += (UInt32)(curDate.Day * 1000000);
            val += (UInt32)((curDate.Year - 2000) * 10000);
            val += (UInt32)(curDate.Hour * 100);
            val += (UInt32)(curDate.Minute);
            return val;
        }
    }
}
