/*
 * Converts numeric values to and from raw bytes inside a caller's byte array, decodes
 * null-terminated UTF-16 text, and compares arrays. Each Add method stores the value in a
 * Unions.IO_ARRAY field and then copies that object's byteArray into buffer at offset. Each Get
 * method does the reverse: it fills byteArray from buffer and returns the typed field. The byte
 * order is therefore whatever IO_ARRAY yields. No method checks bounds, so an offset that leaves
 * too few bytes throws IndexOutOfRangeException.
 */
using System;

namespace M3060.Utilities
{
	public class ByteArrayAccess
	{
		public ByteArrayAccess()
		{
		}

		/// <summary>
		/// Always returns true, because a bad offset or a null buffer throws instead of returning
		/// false, so callers learn nothing from the result.
		/// </summary>
		public static bool AddByteToBuffer(ref byte[] buffer, Byte data, int offset)
		{
			buffer[offset] = data;
			return (true);
		}

		/// <summary>
		/// Writes buffer[offset] and buffer[offset+1]. Those bytes are read from
		/// tempDevice.byteArray after the value is placed in intArray, so the result depends on how
		/// IO_ARRAY relates those two fields.
		/// </summary>
		public static bool AddInt16ToBuffer(ref byte[] buffer, Int16 data, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.intArray = new Int16[1];
			tempDevice.byteArray = new byte[2];
			tempDevice.intArray[0] = data;
			for(i=0;i<2;i++)
			{
				buffer[i+offset] = tempDevice.byteArray[i];
			}
			return (true);
		}

		public static bool AddUInt16ToBuffer(ref byte[] buffer, UInt16 data, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.uintArray = new UInt16[1];
			tempDevice.byteArray = new byte[2];
			tempDevice.uintArray[0] = data;
			for(i=0;i<2;i++)
			{
				buffer[i+offset] = tempDevice.byteArray[i];
			}
			return (true);
		}

		/// <summary>
		/// Same pattern, four bytes wide, from offset through offset+3; the UInt32 and Single
		/// writers match this, and AddDoubleToBuffer spans eight bytes.
		/// </summary>
		public static bool AddInt32ToBuffer(ref byte[] buffer, Int32 data, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.longArray = new Int32[1];
			tempDevice.byteArray = new byte[4];
			tempDevice.longArray[0] = data;
			for(i=0;i<4;i++)
			{
				buffer[i+offset] = tempDevice.byteArray[i];
			}
			return (true);
		}

		public static bool AddUInt32ToBuffer(ref byte[] buffer, UInt32 data, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.ulongArray = new UInt32[1];
			tempDevice.byteArray = new byte[4];
			tempDevice.ulongArray[0] = data;
			for(i=0;i<4;i++)
			{
				buffer[i+offset] = tempDevice.byteArray[i];
			}
			return (true);
		}

		public static bool AddSingleToBuffer(ref byte[] buffer, Single data, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.floatArray = new Single[1];
			tempDevice.byteArray = new byte[4];
			tempDevice.floatArray[0] = data;
			for(i=0;i<4;i++)
			{
				buffer[i+offset] = tempDevice.byteArray[i];
			}
			return (true);
		}

		public static bool AddDoubleToBuffer(ref byte[] buffer, Double data, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.doubleArray = new Double[1];
			tempDevice.byteArray = new byte[8];
			tempDevice.doubleArray[0] = data;
			for(i=0;i<8;i++)
			{
				buffer[i+offset] = tempDevice.byteArray[i];
			}
			return (true);
		}

		public static byte GetByteFromBuffer(byte[] buffer, int offset)
		{
			return (buffer[offset]);
		}

		/// <summary>
		/// Reverse of AddInt16ToBuffer: copies the two bytes at offset into byteArray and returns
		/// them read back as intArray[0], so buffer must hold at least offset+2 bytes.
		/// </summary>
		public static Int16 GetInt16FromBuffer(byte[] buffer, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.intArray = new Int16[1];
			tempDevice.byteArray = new byte[2];
			for(i=0;i<2;i++)
			{
				tempDevice.byteArray[i] = buffer[i+offset];
			}
			return (tempDevice.intArray[0]);
		}

		public static UInt16 GetUInt16FromBuffer(byte[] buffer, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.uintArray = new UInt16[1];
			tempDevice.byteArray = new byte[2];
			for(i=0;i<2;i++)
			{
				tempDevice.byteArray[i] = buffer[i+offset];
			}
			return (tempDevice.uintArray[0]);
		}

		public static Int32 GetInt32FromBuffer(byte[] buffer, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.longArray = new Int32[1];
			tempDevice.byteArray = new byte[4];
			for(i=0;i<4;i++)
			{
				tempDevice.byteArray[i] = buffer[i+offset];
			}
			return (tempDevice.longArray[0]);
		}

		public static UInt32 GetUInt32FromBuffer(byte[] buffer, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.ulongArray = new UInt32[1];
			tempDevice.byteArray = new byte[4];
			for(i=0;i<4;i++)
			{
				tempDevice.byteArray[i] = buffer[i+offset];
			}
			return (tempDevice.ulongArray[0]);
		}

		public static Single GetSingleFromBuffer(byte[] buffer, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.floatArray = new Single[1];
			tempDevice.byteArray = new byte[4];
			for(i=0;i<4;i++)
			{
				tempDevice.byteArray[i] = buffer[i+offset];
			}
			return (tempDevice.floatArray[0]);
		}

		public static Double GetDoubleFromBuffer(byte[] buffer, int offset)
		{
			Unions.IO_ARRAY tempDevice;
			int i;
			tempDevice = new Unions.IO_ARRAY();
			tempDevice.doubleArray = new Double[1];
			tempDevice.byteArray = new byte[8];
			for(i=0;i<8;i++)
			{
				tempDevice.byteArray[i] = buffer[i+offset];
			}
			return (tempDevice.doubleArray[0]);
		}

		/// <summary>
		/// Decodes UTF-16 little-endian text (Encoding.Unicode) from array[index..index+length) and
		/// stops at the first aligned zero pair. length and chars are byte counts. For example,
		/// with index 10 and length 8, where bytes 14 and 15 are zero, the loop checks i=10, 12 and
		/// 14, sets chars=4, and two characters are decoded. With no terminator, all length bytes
		/// are decoded.
		/// </summary>
		public static string GetUnicodeString(byte[] array,int index,int length)
		{
			int chars = length;
			// Steps by two so only pairs aligned to index count as a terminator; a zero high byte
			// followed by the next character's zero low byte is not mistaken for one.
			for (int i=index;i<(index+length);i += 2)
			{
				if (array[i] == 0 && array[i+1] == 0)
				{
					chars = i-index;
					break;
				}
			}
			return (System.Text.Encoding.Unicode.GetString(array,index,chars));
		}

		/// <summary>
		/// Returns true only when both arrays have the same length and every byte matches; two
		/// empty arrays compare equal, and the first mismatch returns false at once.
		/// </summary>
		public static bool Compare(byte[] buffer1, byte[] buffer2)
		{
			if(buffer1.Length == buffer2.Length)
			{
				for(int i=0;i<buffer1.Length;i++)
				{
					if(buffer1[i] != buffer2[i])
					{
						return(false);
					}
				}
				return(true);
			}
			else
			{
				return(false);
			}
		}

	}
}
