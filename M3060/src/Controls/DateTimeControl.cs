/*
 * Sets the device clock. It copies a DateTime field by field into a SYSTEMTIME and passes it to
 * SetLocalTime from coredll.dll, the Windows CE system library. A failed call is turned into an
 * exception that carries the Win32 error code.
 */
using System;
using System.Runtime.InteropServices;

namespace M3060.Controls
{
    /// <summary>
    /// Sets the device clock.
    /// </summary>
    public static class DateTimeControl
    {
        /// <summary>
        /// Sequential layout keeps the eight ushort fields in this order, which the native call
        /// reads by position. Reordering them would set the wrong parts of the clock.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        /// <summary>
        /// SetLastError = true saves the native error code, so Marshal.GetLastWin32Error can read
        /// it after a false return.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Sets the local date and time. Throws when the system refuses it.
        /// </summary>
        public static void SetTime(DateTime localTime)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            st.wYear = (ushort)localTime.Year;
            st.wMonth = (ushort)localTime.Month;
            // DayOfWeek casts Sunday to 0 through Saturday to 6. The value is local time, so no
            // time zone conversion is done.
            st.wDayOfWeek = (ushort)localTime.DayOfWeek;
            st.wDay = (ushort)localTime.Day;
            st.wHour = (ushort)localTime.Hour;
            st.wMinute = (ushort)localTime.Minute;
            st.wSecond = (ushort)localTime.Second;
            st.wMilliseconds = (ushort)localTime.Millisecond;
            if (!SetLocalTime(ref st))
            {
                throw new InvalidOperationException("SetLocalTime failed, error " + Marshal.GetLastWin32Error());
            }
        }
    }
}
