/*
 * Moves typed values between the program and named streams reached through DriverInterface, one
 * value or byte run per call. Writers first turn the value into bytes through Unions.IO_ARRAY and
 * hand byteArray to ALNEREX_WriteFile. Readers fill byteArray with ALNEREX_ReadFile and then
 * return the typed field that shares its storage. No fields are kept, so calls share no state and
 * can come in any order. Driver exceptions are swallowed: writers return nothing, and readers fall
 * back to the zeroed buffer.
 */
using System;

using M3060.Drivers;

namespace M3060.Utilities
{
	/// <summary>
	/// Typed reads and writes at byte offsets in streams of the memory driver. Each call creates
	/// its own DriverInterface, opens the name, seeks, transfers and closes.
	/// </summary>
	public class StreamIO
	{
		public StreamIO()
		{
		}
		/// <summary>
		/// Errors are swallowed and nothing is returned, so a failed write cannot be detected by
		/// the caller.
		/// </summary>
		public static void WriteByteStream(string name, byte data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.byteArray = new byte[1];
			// ALNEREX_WriteFile takes an array and a count, so the single byte is wrapped in a
			// one-element byteArray and written with a count of 1.
			tempArray.byteArray[0] = data;
			// The catch covers every driver call, so an exception from opening, positioning or
			// writing skips the rest of the sequence, and the method still returns normally.
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				// The name is opened first, ALNEREX_SetFilePointer then moves to offset, and only
				// after that is data transferred, all on the same DriverInterface instance.
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 1);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Count bytes are taken from the start of data. Offset is only the position in the stream.
		/// </summary>
		public static void WriteBytesStream(string name, byte[] data, int offset, int count)
		{
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				// Count comes from the caller unchecked, and nothing here compares it with
				// data.Length.
				intMemDriver.ALNEREX_WriteFile(data, count);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes the two bytes of IO_ARRAY's layout, matching what ReadInt16Stream decodes at the
		/// same offset.
		/// </summary>
		public static void WriteInt16Stream(string name, Int16 data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.intArray = new Int16[1];
			tempArray.byteArray = new byte[2];
			// The value goes into intArray before any driver call, so the two bytes handed over
			// are read out of byteArray through IO_ARRAY's shared storage.
			tempArray.intArray[0] = data;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 2);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		public static void WriteUInt16Stream(string name, UInt16 data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.uintArray = new UInt16[1];
			tempArray.byteArray = new byte[2];
			// The count of 2 matches the two-element byteArray that overlays the single UInt16 in
			// uintArray.
			tempArray.uintArray[0] = data;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 2);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		public static void WriteInt32Stream(string name, Int32 data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.longArray = new Int32[1];
			tempArray.byteArray = new byte[4];
			// Int32 goes through longArray here, and four bytes are written, the size of one
			// Int32.
			tempArray.longArray[0] = data;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 4);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		public static void WriteUInt32Stream(string name, UInt32 data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.ulongArray = new UInt32[1];
			tempArray.byteArray = new byte[4];
			// UInt32 uses ulongArray with the same four-byte count as Int32, so both types take
			// the same room at an offset.
			tempArray.ulongArray[0] = data;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 4);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		public static void WriteSingleStream(string name, Single data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.floatArray = new Single[1];
			tempArray.byteArray = new byte[4];
			// The float's four IEEE 754 bytes are taken as IO_ARRAY lays them out, with no byte
			// swapping in this method.
			tempArray.floatArray[0] = data;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 4);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		public static void WriteDoubleStream(string name, Double data, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.doubleArray = new Double[1];
			tempArray.byteArray = new byte[8];
			// Eight bytes are written, so the next free offset after this value is offset plus 8.
			// For example, a Double at offset 16 ends before offset 24.
			tempArray.doubleArray[0] = data;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_WriteFile(tempArray.byteArray, 8);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Any failure leaves the fresh zeroed buffer untouched, so a failed read gives 0, which
		/// looks the same as a stored zero.
		/// </summary>
		public static byte ReadByteStream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			// A new byte array starts zeroed, which is where the 0 on failure comes from.
			tempArray.byteArray = new byte[1];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 1);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			return(tempArray.byteArray[0]);
		}

		/// <summary>
		/// The bytes land at data[0] onward. Data must already hold at least count bytes.
		/// </summary>
		public static int ReadBytesStream(string name, ref byte[] data, int offset, int count)
		{
			int temp = 0;
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				// The driver is given the caller's array itself, so results land in data with no
				// extra copy.
				intMemDriver.ALNEREX_ReadFile(data, count);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			return(temp);
		}

		/// <summary>
		/// A failed or partial read is indistinguishable from real data, because bytes that were
		/// not filled stay zero before IO_ARRAY decodes them.
		/// </summary>
		public static Int16 ReadInt16Stream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.intArray = new Int16[1];
			tempArray.byteArray = new byte[2];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 2);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			// Decoding happens after the try, so it runs whether or not the read succeeded.
			return(tempArray.intArray[0]);
		}

		public static UInt16 ReadUInt16Stream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.uintArray = new UInt16[1];
			tempArray.byteArray = new byte[2];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 2);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			// The same two bytes read as Int16 and as UInt16 give values that differ by 65536 when
			// the top bit is set, for example -1 and 65535.
			return(tempArray.uintArray[0]);
		}

		public static Int32 ReadInt32Stream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.longArray = new Int32[1];
			tempArray.byteArray = new byte[4];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 4);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			// Decoding reads longArray, the field WriteInt32Stream fills, so the two methods
			// round-trip a value at the same offset.
			return(tempArray.longArray[0]);
		}

		public static UInt32 ReadUInt32Stream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;
			tempArray = new Unions.IO_ARRAY();
			tempArray.ulongArray = new UInt32[1];
			tempArray.byteArray = new byte[4];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 4);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			return(tempArray.ulongArray[0]);
		}

		/// <summary>
		/// Four bytes are read and decoded through floatArray. A failure yields 0.0.
		/// </summary>
		public static Single ReadSingleStream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;
			tempArray = new Unions.IO_ARRAY();
			tempArray.floatArray = new Single[1];
			tempArray.byteArray = new byte[4];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 4);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			// Reading with the wrong width or offset still returns a float, because any four bytes
			// decode to some Single value.
			return(tempArray.floatArray[0]);
		}

		/// <summary>
		/// Eight bytes are read and decoded through doubleArray. A failure yields 0.0.
		/// </summary>
		public static Double ReadDoubleStream(string name, int offset)
		{
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.doubleArray = new Double[1];
			tempArray.byteArray = new byte[8];
			try
			{
				DriverInterface intMemDriver;
				intMemDriver = new DriverInterface();
				intMemDriver.ALNEREX_CreateFile(name);
				intMemDriver.ALNEREX_SetFilePointer(offset,0);
				// Eight bytes are requested to match WriteDoubleStream, so a Double written at
				// offset 16 is read back from bytes 16 through 23.
				intMemDriver.ALNEREX_ReadFile(tempArray.byteArray, 8);
				intMemDriver.ALNEREX_CloseHandle();
			}
			catch
			{
			}
			return(tempArray.doubleArray[0]);
		}
	}
}
