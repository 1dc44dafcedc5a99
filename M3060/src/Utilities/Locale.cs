/*
 * Keeps the decimal separator in a static field, which SetFormatInfo sets from the first character
 * of locale.dat; until that runs, GetDecimalSeparator returns ".".
 */
using System;
using System.Text;

namespace M3060.Utilities
{
    public class Locale
    {
        private static string DecimalSeparator = ".";

        public static string GetDecimalSeparator()
        {
            return DecimalSeparator;
        }

        public static void SetFormatInfo()
        {
            try
            {
                String localeStr = FileIO.ReadStringFile("\\ALNEREX_SRAM\\locale.dat", 0, 3);

                Byte[] b = System.Text.Encoding.Unicode.GetBytes(localeStr);
                // Unicode here is UTF-16 little-endian, so the character '0' encodes as bytes 0x30
                // and 0x00. That character gives "." and any other first character gives ","; an
                // empty string or a read failure gives ".".
                if (b.Length > 1)
                {
                    if (b[0] == (Byte)'0' && b[1] == 0)
                        DecimalSeparator = "."; 
                    else
                        DecimalSeparator = ",";
                }
                else
                    DecimalSeparator = ".";
            }
            catch
            {
                DecimalSeparator = ".";
            }
        }
    }
}
