/*
 * Imports NotifyWinUserSystem from coredll.dll and defines NWUS_KEYBD_REPEAT_CHANGED as an event
 * code to pass to it.
 */
using System;
using System.Runtime.InteropServices;

namespace M3060.Utilities
{
    public class RegEdit
    {
        public const Int32 NWUS_KEYBD_REPEAT_CHANGED    = 2;

        [DllImport("coredll.dll")]
        public static extern bool NotifyWinUserSystem(Int32 eventId);
    }
}
