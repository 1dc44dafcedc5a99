using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using Charon.Communications;
using OpenNETCF.Net;

//******************************************************************************
//
//Description:
//   This file contains functions for sending/receiving a serial input or output
//   buffer.  Derived devices provide the connection and the port handling.
//******************************************************************************
namespace M3060.Communications
{
    /// <summary>
    /// Base class for buffered devices: derived classes supply getConnection and the port handling,
    /// while this class keeps circular input and output rings guarded by separate locks.
    /// </summary>
    public class ComDevice
    {
		// Private constants to manage class input buffer.
		protected const int PRINT_INPUT_BUFFER_SIZE  = 1024;
		protected const int PRINT_OUTPUT_BUFFER_SIZE = 1024;
		// Ring size used by the port drivers; equal to both rings above.
		protected const int MAX_BUFFER_SIZE = 1024;

		/// <summary>
		/// The delay time between print requests.
		/// </summary>
		protected const int PRINT_OUTPUT_DELAY_TIME = 500; // 500 mSec

		/// <summary>
		/// The number of delays allowed while waiting for output buffer space.
		/// </summary>
		protected const int PRINT_OUTPUT_DELAY_CHECKS = 10;

		/// <summary>
		/// Preset choice of constants to select the COM port device.
		/// </summary>
		private const int P2_COM_INDEX = 0;
		private const int P3_COM_INDEX = 1;
		private const int P7_COM_INDEX = 2;



		/// <summary>
		/// Ring state: insert is the next write slot, read the next read slot and cnt the bytes
		/// held; message_cnt counts received end-of-message bytes not yet read.
		/// </summary>
		protected int input_insert;
		protected int input_read;
		protected int input_cnt;
		protected int message_cnt;

		protected int output_insert;
		protected int output_read;
		protected int output_cnt;

		protected byte[] input_buffer = new byte[PRINT_INPUT_BUFFER_SIZE];
		protected byte[] output_buffer = new byte[PRINT_OUTPUT_BUFFER_SIZE];
        /// <summary>
        /// 0x0D is the carriage return byte that marks the end of a message.
        /// </summary>
        protected byte eom_char = 0x0D;
        /// <summary>
        /// Signals the thread that drains output_buffer that new bytes are waiting.
        /// </summary>
        protected AutoResetEvent sendEventHandle = new AutoResetEvent(false);

		protected object output_object = new object();
		protected object input_object = new object();

		public enum SOCKET_STATUS
		{
			CLOSED = 0,
			OPEN = 1,
			LISTENING = 2,
			CONNECTED = 3
		};

		public const int SOCKET_STATUS_CLOSED = 0;
		public const int SOCKET_STATUS_OPEN = 1;
		public const int SOCKET_STATUS_LISTENING = 2;
		public const int SOCKET_STATUS_CONNECTED = 3;

		private const int MAX_COM_PORTS = 3;

		/// <summary>
		/// A host (PC) failed to send over a request to change to a different
		/// host mode.
		/// </summary>
		public const int HOST_SELECT  = 0;


		/// <summary>
		/// Defines the method that will handle the DataReceived events,
		/// where o is the sender and e contains event data.
		/// </summary>
		public delegate void DataReceivedEventHandler(Object o,EventArgs e);



		/// <summary>
		///  Specifies if zero prefixes is enabled for any 
		///  unsigned output values.
		/// </summary>
		private bool m_LeadingZeros;

		/// <summary>
		/// Represents the method that will handle the DataReceived event.
		/// Raised a character number of characters are received in the COM1
		/// port on the unit as well as the serial port implementation on
		/// Window Mobile devices.
		/// </summary>
		public event DataReceivedEventHandler		DataReceived;


		/// <summary>
		/// Provides a method to publish when data is received on input buffer.
		/// </summary>
		public void OnDataReceived(EventArgs e)
		{
			// Publish the event if there are any subscribers...
			if(DataReceived != null)
			{
				DataReceived(this,e);
			}
		} // OnDataReceived()


		/// <summary>
		/// Implements access to data of whether or not leading zeroes should
		/// be printed in any formatted mode.
		/// </summary>
		public bool LeadingZeros
		{
			get{ return m_LeadingZeros;}
			set{ m_LeadingZeros = value;}
		} // Property LeadingZeros


		/// <summary>
		/// Keeps track of the number of bytes received and awaiting retrieval from
		/// the input buffer.  This property is used by the Reception GUI thread to
		/// retrieve input char one-by-one for flawless input operation.
		/// </summary>
		public int InputCount
		{
			get
			{
				int inputCount;
				lock(input_object)
				{
					inputCount = input_cnt;
				}
				return(inputCount);
			}
		}






		/// <summary>
		/// Sends a pending character down the communications channel.
		/// </summary>
		/// <param name="ch">Byte requested to be sent.</param>
		/// <returns>Indicates whether the character was sent properly.</returns>
		public virtual bool Send(byte ch)
		{
			bool ret = false;

			//if the socket is connected, write the data
			if(getConnection())
			{
				lock (output_object)
				{
					// When the ring is full the byte is dropped and false returned, but the send
					// event is still set so the draining thread keeps emptying it.
					if (output_cnt < PRINT_OUTPUT_BUFFER_SIZE)
					{

						// Put data in the output buffer...
						output_buffer[output_insert] = ch;

						output_insert++;
						output_cnt++;
						if (output_insert >= PRINT_OUTPUT_BUFFER_SIZE)
						{
							output_insert = 0;
						}

						ret = true;
					}
					sendEventHandle.Set();
				} // lock(output_object)
			} // if(mConnected) ...
			return(ret);
		} // Send(byte ch)


		/// <summary>
		/// Sends a buffer of characters of specified length down the serial
		/// port line.
		/// </summary>
		/// <param name="buffer">Byte array of data to be sent.</param>
		/// <param name="num">Length of the data to be sent.</param>
		/// <returns>Indicates whether the character was sent properly.</returns>
		public virtual bool Send(byte[] buffer, int num)
		{
			// Declare local variables used.
			int i;
			bool ret = false;
			int fillSize;
			int buffSize = 0;
			int count = 0;

			if(getConnection())
			{	// Only insert if enough data is available...
				// Copies as much as fits, then sleeps so the port can drain. A 2000 byte send into
				// an empty 1024 byte ring fits 1024, waits 500 mS, then copies what has drained.
				while(num > 0)
				{
					lock (output_object)
					{
						if (output_cnt + num <= PRINT_OUTPUT_BUFFER_SIZE)
						{
							fillSize = num;
						}
						else
						{
							// Takes only the free space, which may be zero if nothing has drained
							// since the last pass.
							fillSize = PRINT_OUTPUT_BUFFER_SIZE - output_cnt;
						}
						for (i = 0; i < fillSize; i++)
						{
							// Put next byte in buffer...
							output_buffer[output_insert] = buffer[buffSize];

							output_insert++; // Increment the write pointer.
																  // Increment the number of bytes in the queue.
							output_cnt++;
							if (output_insert >= PRINT_OUTPUT_BUFFER_SIZE)
							{
								output_insert = 0;
							}
							buffSize++; // Next byte out of the calling buffer.
						}
						num -= fillSize;
					} // lock(output_object)
					if (num > 0) // Give the com port time alone after accumulating data...
					{
						Thread.Sleep(PRINT_OUTPUT_DELAY_TIME);
					}
					count++;
					// Gives up after more than PRINT_OUTPUT_DELAY_CHECKS passes, about 5 seconds
					// of sleeps; the bytes already queued stay in the ring.
					if (count > PRINT_OUTPUT_DELAY_CHECKS)
					{ // Restore empty space
						ret = false;
						break;

					}
				} // while(num > 0)
				ret = (num == 0);
				// Set once after the loop, so the draining thread is only signalled early if it
				// was already running.
				sendEventHandle.Set();  // Send character via comPortThread.
			} // if(connected)
			return(ret);
		} // Send(byte[] buffer, int num)


		/// <summary>
		/// Sends a string down the serial port line as UTF-8 data.
		/// </summary>
		/// <param name="buffer">String requested to be sent.</param>
		/// <returns>Indicates whether the character was sent properly.</returns>
		public bool Send(string buffer)
		{

			int dataSize = buffer.Length;
			byte[] dataBuffer = new byte[PRINT_OUTPUT_BUFFER_SIZE];
			System.Text.UTF8Encoding utf8enc = new System.Text.UTF8Encoding();
			// The encoded bytes replace the preallocated buffer, and the byte count, not the
			// string length, is what gets sent; non ASCII characters encode to more than one byte.
			dataBuffer = utf8enc.GetBytes(buffer);
			dataSize = dataBuffer.Length;
			return Send(dataBuffer, dataSize);
		} // Send(string buffer)


		/// <summary>
		/// Receives a byte of data form the input buffer.
		/// </summary>
		/// <param name="ch">Output parameter to retrieve byte received.</param>
		/// <returns>Success or failure flag of the operation, if any error should
		/// occur, false could be returned.  However, character reception should
		/// be guaranteed by the event functionality.</returns>
		public bool Receive(out byte ch)
		{
			// Declare local variables to be used.
			bool ret = false;

			if(getConnection())
			{	// Check if data exists in the input buffer 
				lock (input_object)
				{
					// If data exists in the input buffer...
					if (input_cnt > 0)
					{
						// Retrieve next char.
						ch = input_buffer[input_read++];   // Save char to local var.
						if (input_read >= PRINT_INPUT_BUFFER_SIZE)
						{
							input_read = 0;
						}
						input_cnt--;    // Decrement the count
					    // Progress any event driven input complete counter
						if (ch == eom_char)
						{
							// Reading an end-of-message byte consumes one pending message.
							message_cnt--;
						}
						// Seats belt connection indicator if ever out of sync.
						if (input_cnt == 0)
						{
							// An empty input ring forces the message count to zero so it cannot
							// drift from the data actually held.
							message_cnt = 0;
						}
						// Success flag so we know the character is good.
						ret = true;
					}// Datta was in the input buffer
					else
					{
						// No data was in the input buffer 
						ch = (byte)0;	// no char available, ret remains LOW.
					}
				} // lock(input_object)
			}// if(connected)
			else
			{
				ch = 0x00;
			}
			return(ret);
		} // Receive(out byte ch)


		/// <summary>
		/// Receives the specified number of bytes from the input buffer
		/// if available.</summary>
		/// <param name="buffer">Byte array to be filled with input data, may
		/// be empty.</param>
		/// <param name="num">Data requested, could be greater than the number
		/// available.</param>
		/// <param name="numread">Number of bytes actually read, may be less
		/// than requested.</param>
		/// <returns>Indicates whether the operation was successful or not.</returns>
		public bool Receive(out byte[] buffer, int num, out int numread)
		{
			// Declare local variables to be used.
			bool ret = false;
			int i;

			if(getConnection())
			{	// Check if data exists in the input buffer 
				lock (input_object)
				{
					// The array is always num bytes long even when fewer are read; numread gives
					// the valid length. A negative num throws here.
					buffer = new byte[num];
					// If data exists in the input buffer...
					if (input_cnt > 0)
					{
						// Retrieve allowable number of characters...
						if (input_cnt >= num)
						{
							numread = num;
						}
						else
						{
							numread = input_cnt;
						}
						for (i = 0; i < numread; i++)
						{
							// Retrieve next char.
							buffer[i] = input_buffer[input_read++];   // Save char to the buffer.
							if (input_read >= PRINT_INPUT_BUFFER_SIZE)
							{
								input_read = 0;
							}
							input_cnt--;    // Decrement down count of chars.

							// Progress event driven counter per packet
							if (buffer[i] == eom_char)
							{
								message_cnt--;
							}
							// Seats belt connection indicator if out of sync.
							if (input_cnt == 0)
							{
								message_cnt = 0;
							}
						}
						// Success flag insures no corrupted data was returned.
						ret = true;
					}// Data was in the input buffer 
					else
					{	// No data was in the input buffer 
						numread = 0;
					}
				} // lock(input_object)
			}// if(connected)
			else
			{
				buffer = new byte[0];
				numread = 0;
			}
			return(ret);
		} // Receive(byte[] buffer, int num)


		/// <summary>
		/// Receives a string of bytes regardless of data content from the input
		/// buffer.</summary>
		/// <param name="buffer">Byte output array to be filled with input data,
		/// may be empty.</param>
		/// <returns>Indicates whether the operation was successful or not</returns>
		public bool Receive(out string buffer)
		{
			// Declare local variables to be used.
			bool ret = false;
			int i = 0;
			int numByteCount = 0;
			if(getConnection())
			{	// Check if data exists in the input buffer 
				lock (input_object)
				{
					// Reads the whole ring into a buffer of the ring's capacity, so input_cnt can
					// never exceed it.
					byte[] dataBuffer = new byte[PRINT_INPUT_BUFFER_SIZE];
					// If data exists in the input buffer...
					if (input_cnt > 0)
					{

						numByteCount = input_cnt;

						// Retrieve allowable number of characters...
						for (i = 0; i < numByteCount; i++)
						{
							// Retrieve next char.
							dataBuffer[i] = input_buffer[input_read++];   // Save char to the buffer.
							if (input_read >= PRINT_INPUT_BUFFER_SIZE)
							{
								input_read = 0;
							}
							input_cnt--;    // Decrement down count of chars.

							// Progress event driven counter per packet
							if (dataBuffer[i] == eom_char)
							{
								message_cnt--;
							}
							// Seats belt connection indicator if out of sync.
							if (input_cnt == 0)
							{
								message_cnt = 0;
							}
						}
						// Success flag insures no corrupted data was returned.
						ret = true;
					}// Data was in the input buffer 
					// Each byte becomes the character of the same value (ISO-8859-1), so no byte is
					// lost or replaced. When the ring is empty this returns an empty string.
					buffer = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(dataBuffer, 0, numByteCount);
				} // lock(input_object)
			}// if(connected)
			else
			{
				// When not connected the result is a one character string holding a null char, not
				// an empty string.
				buffer = new string('\0', 1);
			}
			return(ret);
		} // Receive(out string buffer)


        /// <summary>
        /// Stub method of Init() for a COM port device.
        /// </summary>
        /// <param name="name">Not used in base.  Used in overriden methods.</param>
        /// <param name="config">Not used in base.  Used in overriden methods.</param>
        /// <returns>False in the base class.</returns>
        public virtual bool Init(string name, M3060.Configuration.ComPortConfiguration config)
        {
            return false;
        } // Init(string name, ComPortConfiguration config)


        public virtual bool Init(string name)
        {
            return false;
        } // Init(string name)

        public virtual bool Init(M3060.Configuration.EthernetConfiguration config)
        {
            return false;
        } // Init(M3060.Configuration.EthernetConfiguration config)


        /// <summary>
        /// Initializes the com device. This must be called prior to use.
        /// Provides COM port construction and initialization based on the request
        /// from the XML configuration.
        /// </summary>
        /// <returns>False in the base class.</returns>
        public virtual bool Init()
		{
			return false;
		} // Init()



        /// <summary>
        /// Interface method for Wi-Fi devices.
        /// </summary>
        /// <param name="config">Not used in base.  Used in overriden methods.</param>
        /// <returns>False in the base class.</returns>
        public virtual bool Init(M3060.Configuration.WiFiConfiguration config)
        {
            return false;
        } // Init(M3060.Configuration.WiFiConfiguration config) 


        /// <summary>
        /// De-initializes the com device.
        /// </summary>
        /// <returns>False in the base class.</returns>
        public virtual bool DeInit()
		{
			return false;
		} // DeInit()


        /// <summary>
        /// Implementation method for safest method of enabling the COM port
        /// voltage.  This is only possible when the port is opened because
        /// the voltage pins will be tri-stated until the opened has occurred
        /// on the UART.
        /// </summary>
        /// <param name="port_name">Name of the port.</param>
        /// <param name="enable_voltage">Enables the voltage.</param>
        public virtual void EnableVoltage(string port_name, bool enable_voltage)
        {
        } // EnableVoltage(bool enable_voltage)


		/// <summary>
		/// Implementation method for UART connection detection.  This is only
		/// relevant over the UART in the P7.  A stub for all other platforms to
		/// eliminate unnecessary implementations.
		/// </summary>
		/// <returns>True if connection detected.</returns>
		protected virtual bool getConnection()
		{
			// The base class always reports no connection, so every Send and Receive here fails
			// unless a derived class overrides this.
			return(false);
		} // getConnection()



		/// <summary>
		/// Counts the number of bytes of a specified length in an array for
		/// a specified value.
		/// </summary>
		/// <param name="array">Input array.</param>
		/// <param name="value">Value to look for.</param>
		/// <param name="index">Start location in the array at which to begin
		/// the counter.</param>
		/// <param name="length">Number of bytes to look at, starting from
		/// index.</param>
		/// <returns>Number of occurrences of the value within the range
		/// or -1 if out of bounds.</returns>
		protected int countByteValue(byte[] array, byte value, int index,
			                         int length)
		{
			int count = 0;

			for(int i = 0; i < length; i++)
			{
				try
				{
					if(value == array[i + index])
					{
						count++;
					}
				}
				catch
				{
					// An out of range index sets -1, but later in-range elements keep counting
					// from there, so -1 is only guaranteed when the last element read is out of
					// range.
					count = -1;
				}
			}
			return(count);
		} // countByteValue(byte[] array, byte value, int index, int length)


    } // Class ComDevice
}
