/*
 * Each test writes values with one library helper and reads them back with its counterpart, and
 * some also check a fixed result. The values cover numbers and text at chosen offsets in a file,
 * in a byte array and in the option-card stream, a Mod 10 check digit, a bounded data log, text
 * encryption, a packed date and the decimal separator from the locale file. A change to either
 * side of a format shows up as a mismatch.
 */
using System;
using System.IO;
using System.Text;
using M3060.Communications;
using M3060.Security;
using M3060.Utilities;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// The library's helpers for files, byte images, the option-card stream, check digits, the
    /// data log, encryption, dates and the locale.
    /// </summary>
    public class UtilitiesTests
    {
        [Fact]
        public void FileIORoundTrip()
        {
            string path = "\\ALNEREX_DRV1\\fileio.dat";
            try
            {
                // Offsets 0, 4 and 12 place the 4-byte int, the 8-byte double at 4 to 11 and the
                // string back to back in one file.
                Assert.True(FileIO.WriteInt32File(path, 42410, 0));
                Assert.True(FileIO.WriteDoubleFile(path, 12.5, 4));
                Assert.True(FileIO.WriteStringFile(path, "lb", 12));
                Assert.Equal(42410, FileIO.ReadInt32File(path, 0));
                Assert.Equal(12.5, FileIO.ReadDoubleFile(path, 4));
                Assert.Equal("lb", FileIO.ReadStringFile(path, 12, 2));
            }
            finally
            {
                // Runs whether or not an assert failed, so the file does not carry over into later
                // runs.
                File.Delete("/ALNEREX_DRV1/fileio.dat");
            }
        }

        [Fact]
        public void ByteArrayAccessRoundTrip()
        {
            byte[] image = new byte[32];
            // Offsets 0, 4 and 8 give the int, the uint and the 8-byte double separate slots,
            // leaving 16 to 31 for text.
            ByteArrayAccess.AddInt32ToBuffer(ref image, -7, 0);
            ByteArrayAccess.AddUInt32ToBuffer(ref image, 0xA5AA, 4);
            ByteArrayAccess.AddDoubleToBuffer(ref image, 0.25, 8);
            // "kg" in UTF-16 takes the 4 bytes at 16 to 19, so bytes 20 to 31 stay zero.
            Encoding.Unicode.GetBytes("kg").CopyTo(image, 16);
            Assert.Equal(-7, ByteArrayAccess.GetInt32FromBuffer(image, 0));
            Assert.Equal(0xA5AAu, ByteArrayAccess.GetUInt32FromBuffer(image, 4));
            Assert.Equal(0.25, ByteArrayAccess.GetDoubleFromBuffer(image, 8));
            // The read spans 16 bytes, 12 of them zero, yet must return just "kg", so the zero
            // padding is left out of the result.
            Assert.Equal("kg", ByteArrayAccess.GetUnicodeString(image, 16, 16));
        }

        [Fact]
        public void StreamIORoundTripOnTheOptionCard()
        {
            byte[] calibration = { 1, 2, 3, 4, 5 };
            // The uint takes offsets 0 to 3 and the five calibration bytes take 4 to 8 of the same
            // device.
            StreamIO.WriteUInt32Stream("MEE1:", 123456u, 0);
            StreamIO.WriteBytesStream("MEE1:", calibration, 4, calibration.Length);
            byte[] read = new byte[5];
            // The bytes are read back before the uint; the two ranges do not overlap, so the order
            // of the reads does not matter.
            StreamIO.ReadBytesStream("MEE1:", ref read, 4, read.Length);
            Assert.Equal(123456u, StreamIO.ReadUInt32Stream("MEE1:", 0));
            Assert.Equal(calibration, read);
        }

        static bool CheckDigitOk(string code)
        {
            // Compares the checksum computed over the whole code with its last character taken as
            // a digit; for example, '0' - '0' gives 0.
            return Checksums.Mod10Checksum2(code) == code[code.Length - 1] - '0';
        }

        [Fact]
        public void Mod10CheckDigitGoodAndBad()
        {
            // 4*1 + 3*2 = 10, so the check digit is 0
            Assert.True(CheckDigitOk("40000000030"));
            // A code whose last digit does not match its checksum must be rejected.
            Assert.False(CheckDigitOk("12345678904"));
        }

        [Fact]
        public void DataLogKeepsTheNewestMessagesNewestFirst()
        {
            DataLog log = new DataLog();
            log.InitializeDataLog(3, "\\ALNEREX_DRV1\\test.txt");
            // Four messages go into a log sized for three, each with level i, so the first one
            // must be dropped.
            for (int i = 1; i <= 4; i++)
                log.LogData("message " + i, 0, i);
            string[] messages;
            int[] modules, levels;
            log.ReadAll(out messages, out modules, out levels);
            // Newest first: levels 4, 3 and 2 remain, and level 1 is gone.
            Assert.Equal(new int[] { 4, 3, 2 }, levels);
            // The stored message has a space and further text after it, so only its start is
            // compared.
            Assert.StartsWith("message 4 ", messages[0]);
        }

        [Fact]
        public void EncryptionRoundTrip()
        {
            string secret = Encryption.Encrypt("WEP key 1234");
            Assert.NotEqual("WEP key 1234", secret);
            Assert.Equal("WEP key 1234", Encryption.Decrypt(secret));
            // The second round trip uses accented characters, so the cipher must keep non-ASCII
            // text intact.
            Assert.Equal("Clé Wi-Fi ü", Encryption.Decrypt(Encryption.Encrypt("Clé Wi-Fi ü")));
        }

        [Fact]
        public void DateUtilitiesPackAndUnpack()
        {
            DateTime date = new DateTime(2015, 12, 3, 9, 45, 0);
            // The digits read as month 12, day 03, year 15, hour 09 and minute 45. There is no
            // place for seconds, so the date is built with zero seconds to come back equal.
            Assert.Equal(1203150945u, DateUtilities.packDate(date));
            Assert.Equal(date, DateUtilities.unpackDate(1203150945u));
        }

        [Fact]
        public void LocaleReadsTheDecimalSeparator()
        {
            try
            {
                // locale.dat holds UTF-16 text; SetFormatInfo rereads it, and with "1de" the
                // separator becomes ",".
                File.WriteAllBytes("/ALNEREX_SRAM/locale.dat", Encoding.Unicode.GetBytes("1de"));
                Locale.SetFormatInfo();
                Assert.Equal(",", Locale.GetDecimalSeparator());
            }
            finally
            {
                // The finally writes "0en" and checks for "." before deleting the file, so the
                // shared format info is reset for other tests even after a failure.
                File.WriteAllBytes("/ALNEREX_SRAM/locale.dat", Encoding.Unicode.GetBytes("0en"));
                Locale.SetFormatInfo();
                Assert.Equal(".", Locale.GetDecimalSeparator());
                File.Delete("/ALNEREX_SRAM/locale.dat");
            }
        }
    }
}
