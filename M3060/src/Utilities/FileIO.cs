/*
 * Reads and writes typed values and UTF-16 strings at byte offsets in files, and appends raw bytes
 * or text to their end. Every call opens the file, seeks, does one read or write and closes it, so
 * no stream or position is shared between calls. Numbers pass through Unions.IO_ARRAY the same way
 * as in ByteArrayAccess, so bytes written by WriteInt32File read back with ReadInt32File. Errors
 * are swallowed: writers return false, and readers return zero, an empty string or a partial
 * result.
 */
using System;

namespace M3060.Utilities
{
	public class FileIO
	{
		public FileIO()
		{
		}
		/// <summary>
		/// OpenWrite opens an existing file without truncating it, or creates it, so only the byte
		/// at offset changes; an offset past the end lengthens the file. Returns false if the open,
		/// seek or write throws.
		/// </summary>
		public static bool WriteByteFile(string path, byte data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			
			// The open has its own try so a failed open returns before Close could be called on an
			// unassigned stream.
			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.WriteByte(data);
				}
			}
			catch
			{
				// Closes before returning false so a failed seek or write does not leave the file
				// handle open.
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		/// <summary>
		/// Writes data[0..count) at file position offset; offset applies only to the file, and a
		/// count larger than data.Length makes Write throw, which gives false.
		/// </summary>
		public static bool WriteBytesFile(string path, byte[] data, int offset, int count)
		{
			System.IO.FileStream fShortIOStream;
			
			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(data,0,count);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		/// <summary>
		/// Converts the value to two bytes through IO_ARRAY before opening the file, then
		/// overwrites two bytes at offset; the 32-bit and Single writers use four bytes and
		/// WriteDoubleFile eight.
		/// </summary>
		public static bool WriteInt16File(string path, Int16 data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.intArray = new Int16[1];
			tempArray.byteArray = new byte[2];
			tempArray.intArray[0] = data;

			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}

			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray.byteArray,0,2);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		public static bool WriteUInt16File(string path, UInt16 data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.uintArray = new UInt16[1];
			tempArray.byteArray = new byte[2];
			tempArray.uintArray[0] = data;

			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray.byteArray,0,2);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		public static bool WriteInt32File(string path, Int32 data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.longArray = new Int32[1];
			tempArray.byteArray = new byte[4];
			tempArray.longArray[0] = data;

			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}

			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray.byteArray,0,4);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		public static bool WriteUInt32File(string path, UInt32 data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.ulongArray = new UInt32[1];
			tempArray.byteArray = new byte[4];
			tempArray.ulongArray[0] = data;
			
			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray.byteArray,0,4);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		public static bool WriteSingleFile(string path, Single data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.floatArray = new Single[1];
			tempArray.byteArray = new byte[4];
			tempArray.floatArray[0] = data;

			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray.byteArray,0,4);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		public static bool WriteDoubleFile(string path, Double data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.doubleArray = new Double[1];
			tempArray.byteArray = new byte[8];
			tempArray.doubleArray[0] = data;

			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray.byteArray,0,8);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		/// <summary>
		/// UnicodeEncoding.GetBytes emits UTF-16 little-endian with no byte-order mark and no
		/// terminator, two bytes per char. So "ABC" writes 6 bytes at offset and reads back with
		/// ReadStringFile(path, offset, 3).
		/// </summary>
		public static bool WriteStringFile(string path, string data, int offset)
		{
			System.IO.FileStream fShortIOStream;
			System.Text.UnicodeEncoding UnicodeIO = new System.Text.UnicodeEncoding();

			byte[] tempArray = UnicodeIO.GetBytes(data);

			try
			{
				fShortIOStream = System.IO.File.OpenWrite(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Write(tempArray,0,tempArray.Length);
				}
			}
			catch
			{
				fShortIOStream.Close();
				return(false);
			}
			fShortIOStream.Close();
			return(true);
		}

		/// <summary>
		/// FileMode.Append creates the file if missing and positions at its end, so no seek is
		/// needed; FileShare.None keeps other opens out until Close. Writes
		/// data[dataoffset..dataoffset+count).
		/// </summary>
		public static bool AppendBytesFile(string path, byte[] data,int dataoffset,int count)
		{
			System.IO.FileStream fShortIOStream;
			
			try
			{
				fShortIOStream = new System.IO.FileStream(path, 
					System.IO.FileMode.Append, 
					System.IO.FileAccess.Write,
					System.IO.FileShare.None);
			}
			catch
			{
				return(false);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Write(data,dataoffset,count);
				}
			}
			catch
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Close();
				}
				return(false);
			}
			if(fShortIOStream != null)
			{
				fShortIOStream.Close();
			}
			return(true);
		}

		/// <summary>
		/// File.AppendText creates the file if needed and writes through a UTF-8 StreamWriter, so
		/// text added here is not in the UTF-16 form that WriteStringFile writes and ReadStringFile
		/// expects.
		/// </summary>
		public static bool AppendStringFile(string path, string data)
		{
			System.IO.StreamWriter fStringIOStream;

			try
			{
				fStringIOStream = System.IO.File.AppendText(path);
			}
			catch
			{
				return(false);
			}
			try
			{
				fStringIOStream.Write(data);
			}
			catch
			{
				fStringIOStream.Close();
				return(false);
			}
			fStringIOStream.Close();
			return(true);
		}

		/// <summary>
		/// Returns 0 if the file cannot be opened. At or past end of file ReadByte yields -1, which
		/// the unchecked cast turns into 255. A missing file therefore looks like a stored 0, and
		/// end of file looks like a stored 255.
		/// </summary>
		public static byte ReadByteFile(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			int temp = 0;
			
			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return((byte)temp);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					temp = fShortIOStream.ReadByte();
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return((byte)temp);
		}

		/// <summary>
		/// Fills data from index 0, since offset is only the file position. Returns the count Read
		/// reported, which can be less than count near end of file, or 0 if the open, seek or read
		/// fails.
		/// </summary>
		public static int ReadBytesFile(string path, ref byte[] data, int offset, int count)
		{
			System.IO.FileStream fShortIOStream;
			int temp = 0;
			
			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(temp);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					temp = fShortIOStream.Read(data,0,count);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(temp);
		}

		/// <summary>
		/// The count Read returns is ignored, so if fewer than two bytes remain the missing ones
		/// stay zero, and a file that cannot be opened yields 0. The other numeric readers follow
		/// the same pattern with their own widths.
		/// </summary>
		public static Int16 ReadInt16File(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.intArray = new Int16[1];
			tempArray.byteArray = new byte[2];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(tempArray.intArray[0]);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					// Bytes land in byteArray and come back out through intArray[0], mirroring how
					// WriteInt16File produced them.
					fShortIOStream.Read(tempArray.byteArray,0,2);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(tempArray.intArray[0]);
		}

		public static UInt16 ReadUInt16File(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.uintArray = new UInt16[1];
			tempArray.byteArray = new byte[2];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(tempArray.uintArray[0]);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Read(tempArray.byteArray,0,2);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(tempArray.uintArray[0]);
		}

		public static Int32 ReadInt32File(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.longArray = new Int32[1];
			tempArray.byteArray = new byte[4];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(tempArray.longArray[0]);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Read(tempArray.byteArray,0,4);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(tempArray.longArray[0]);
		}

		public static UInt32 ReadUInt32File(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.ulongArray = new UInt32[1];
			tempArray.byteArray = new byte[4];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(tempArray.ulongArray[0]);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Read(tempArray.byteArray,0,4);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(tempArray.ulongArray[0]);
		}

		public static Single ReadSingleFile(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.floatArray = new Single[1];
			tempArray.byteArray = new byte[4];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(tempArray.floatArray[0]);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Read(tempArray.byteArray,0,4);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(tempArray.floatArray[0]);
		}

		public static Double ReadDoubleFile(string path, int offset)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;

			tempArray = new Unions.IO_ARRAY();
			tempArray.doubleArray = new Double[1];
			tempArray.byteArray = new byte[8];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				return(tempArray.doubleArray[0]);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					// A Double needs eight bytes; a file that ends inside them gives a value built
					// partly from zero bytes.
					fShortIOStream.Read(tempArray.byteArray,0,8);
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			return(tempArray.doubleArray[0]);
		}

		/// <summary>
		/// length counts UTF-16 characters, so length*2 bytes are read; length 5 reads 10 bytes.
		/// Unlike ByteArrayAccess.GetUnicodeString, decoding does not stop at a zero pair, and
		/// bytes beyond end of file stay zero and decode as '\0' characters.
		/// </summary>
		public static string ReadStringFile(string path, int offset, int length)
		{
			System.IO.FileStream fShortIOStream;
			Unions.IO_ARRAY tempArray;
			string tempString = string.Empty;

			tempArray = new Unions.IO_ARRAY();
			// Only byteArray of IO_ARRAY is used here; a negative length throws from the
			// allocation before the file is touched.
			tempArray.byteArray = new byte[length*2];

			try
			{
				fShortIOStream = System.IO.File.OpenRead(path);
			}
			catch
			{
				// Only a failed open returns an empty string; a failed seek or read still decodes
				// the zero-filled buffer into length '\0' characters.
				return(tempString);
			}
			try
			{
				if(fShortIOStream != null)
				{
					fShortIOStream.Seek(offset,System.IO.SeekOrigin.Begin);
					fShortIOStream.Read(tempArray.byteArray,0,(length*2));
					fShortIOStream.Close();
				}
			}
			catch
			{
				fShortIOStream.Close();
			}
			System.Text.UnicodeEncoding UnicodeIO = new System.Text.UnicodeEncoding();

			tempString = UnicodeIO.GetString(tempArray.byteArray,0,(length*2));
			return(tempString);
		}
	}
}
