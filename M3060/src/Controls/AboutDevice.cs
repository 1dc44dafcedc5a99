using System;
using M3060.Hardware;

namespace M3060.Controls
{
    /// <summary>
    /// Versions of the device shown on the About screen.
    /// </summary>
    public static class AboutDevice
    {
        /// <summary>
        /// Version of the operating system, for example "5.0.1400".
        /// </summary>
        public static string OSVersion
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }

        /// <summary>
        /// Part number of the O/S image, as the image stores it in the registry; empty when it is
        /// not there.
        /// </summary>
        public static string OSPartNumber
        {
            get { return Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Platform", "OSPartNumber", "")); }
        }

        /// <summary>
        /// Configuration version of the FPGA.
        /// </summary>
        public static string FPGAVersion
        {
            get { return GPIO.GetFPGAConfigVersion(); }
        }
    }
}
