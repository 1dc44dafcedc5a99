using System;
using System.Runtime.InteropServices;


namespace M3060.Utilities
{
    public static class Checksums
    {
        /// <summary>
        /// Mod 10 checksum calculator
        /// </summary>
        public static byte Mod10Checksum2(string txt)
        {
            int OddEvenSum = 0;

            for (int x = 0; x < 10; x++)
            {
                // The 10 characters are weighted 1, 2, 1, 2 and so on, and only the last digit of
                // each product is summed. The input must have at least 10 digit characters, or
                // Substring or Convert.ToByte will throw.
                int temp = (Convert.ToByte((txt.Substring(x, 1))) * ((x % 2)+1));
                // For example, the digit 7 at an odd index gives 14, which adds 4.
                OddEvenSum += (temp % 10); 
            }

            //return the calculated checksum
            return (byte)((10 - (OddEvenSum % 10)) % 10);
        }

        /// <summary>
        /// Mod 7 checksum calculator
        /// </summary>
        public static byte Mod7Checksum(string txt)
        {
            // Any parse failure, including an empty string or a value too large for Int32, is
            // passed on to the caller rather than returned as a checksum of 0.
            byte result = 0;
            try
            {
                // Get the number up to the checksum
                int number = Convert.ToInt32(txt.Substring(0, txt.Length - 1));

                // Get the mod 7 of the number
                result =(byte)(number % 7);

            }
            catch (Exception)
            {
                throw;
            }

            return result;

        }

    }


    public class Unions
    {
        /// <summary>
        /// All the fields overlay the same 8 bytes. Writing one field changes every other field
        /// that shares those bytes, and the "least/most significant" comments only hold on a
        /// little-endian target.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct BYTE_ACCESS
        {
            [FieldOffset(0)]
            public byte byte_1;   //Lowest significant byte
            [FieldOffset(1)]
            public byte byte_2;
            [FieldOffset(2)]
            public byte byte_3;
            [FieldOffset(3)]
            public byte byte_4;
            [FieldOffset(4)]
            public byte byte_5;
            [FieldOffset(5)]
            public byte byte_6;
            [FieldOffset(6)]
            public byte byte_7;
            [FieldOffset(7)]
            public byte byte_8;   //Highest significant byte

            [FieldOffset(0)]
            public Int16 int16_1; //Lowest significant 16-bit
            [FieldOffset(2)]
            public Int16 int16_2;
            [FieldOffset(4)]
            public Int16 int16_3;
            [FieldOffset(6)]
            public Int16 int16_4; //Highest significant 16-bit

            [FieldOffset(0)]
            public Int32 int32_1; //Lowest significant 32-bit
            [FieldOffset(4)]
            public Int32 int32_2; //Highest significant 32-bit

            [FieldOffset(0)]
            public UInt32 uint32_1; //Lowest significant 32-bit
            [FieldOffset(4)]
            public UInt32 uint32_2; //Highest significant 32-bit

            [FieldOffset(0)]
            public Double double_1;

            /// <summary>
            /// DateTime overlays all 8 bytes, so setting its raw bytes through the other fields can
            /// produce a value that DateTime treats as invalid.
            /// </summary>
            [FieldOffset(0)]
            public DateTime datetime_1;

        }

        //This structure is a solution for array copy
        //Both the managed and unmanaged array occupy the same memory
        //To exploit the performance of Array.Copy method
        [StructLayout(LayoutKind.Explicit)]
        public struct IO_ARRAY
        {
            /// <summary>
            /// Every field shares one array reference, so the same array object can be seen with a
            /// different element type. Its Length stays the element count of the array as it was
            /// created; it is not rescaled to the new element size.
            /// </summary>
            [FieldOffset(0)]
            public System.Byte[] byteArray;

            [FieldOffset(0)]
            public System.Boolean[] boolArray;

            [FieldOffset(0)]
            public System.Int16[] intArray;

            [FieldOffset(0)]
            public System.UInt16[] uintArray;

            [FieldOffset(0)]
            public System.Int32[] longArray;

            [FieldOffset(0)]
            public System.UInt32[] ulongArray;

            [FieldOffset(0)]
            public System.Single[] floatArray;

            [FieldOffset(0)]
            public System.Double[] doubleArray;
        }


    }
}
