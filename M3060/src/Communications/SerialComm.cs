using System;
using Charon.Communications;
using System.Threading;
using System.IO;
using M3060.Configuration;
using M3060.Utilities;
using M3060.Hardware;

namespace M3060.Communications
{
  /// <summary>
  /// serial communications
  /// </summary>
  public class SerialComm : ComDevice
  {
    // serial port object
    private SerialConnection serial_port;
    // run thread switch
    private volatile bool run_thread;
    // init flag
    private bool initialized;
    // send output thread
    private Thread send_output_thread;
    // serial de-bug catagory name
    private String SerialDebugCatagory;

    /// <summary>
    /// initialize the serial object from a system file
    /// </summary>
    /// <param name="name">name</param>
    /// <returns>successful</returns>
    public override bool Init(System.String name)
    {
      // Starts from default settings, but every field read below is overwritten when the file
      // checks out, and any failure returns before these defaults reach the port.
      ComPortConfiguration config = new ComPortConfiguration();
      System.String file_name;
      Byte[] buffer = new Byte[512];
      int buffer_index = 0;

      //see if we have a file to load from
      file_name = "\\ALNEREX_DRV1\\Serial" + name + ".dat";
      // A missing file is a failure, not a fallback to defaults, so the port is never opened
      // without stored settings.
      if (File.Exists(file_name))
      {
        //read the data out of the file into the list
        try
        {
          //verify file
          if (FileIO.ReadInt32File(file_name, 0) == 42410)
          {
            // The first four bytes hold the check value 42410 tested above, so parsing starts at
            // offset 4; seven 32-bit fields span bytes 0 to 27 of the 512 read.
            FileIO.ReadBytesFile(file_name, ref buffer, 0, 512);
            buffer_index += 4;
            // Stored integers are cast straight to enum values with no range check; out-of-range
            // values fall to the default branches of the switches in the second Init.
            config.Baud = (BAUD_RATE)(ByteArrayAccess.GetInt32FromBuffer(buffer, buffer_index));
            buffer_index += 4;
            config.DataBits = (DATA_BITS)(ByteArrayAccess.GetInt32FromBuffer(buffer, buffer_index));
            buffer_index += 4;
            config.Handshake = (HANDSHAKE_SELECT)(ByteArrayAccess.GetInt32FromBuffer(buffer, buffer_index));
            buffer_index += 4;
            config.Parity = (PARITY_SELECT)(ByteArrayAccess.GetInt32FromBuffer(buffer, buffer_index));
            buffer_index += 4;
            config.StopBits = (STOP_BITS)(ByteArrayAccess.GetInt32FromBuffer(buffer, buffer_index));
            buffer_index += 4;
            config.Power = (ON_OFF)(ByteArrayAccess.GetInt32FromBuffer(buffer, buffer_index));
            buffer_index += 4;
          }
          else
          {
            return false;
          }
        }
        catch
        {
          return false;
        }
      }
      else
      {
        return false;
      }

      //initialize
      if (Init(name, config))
      {
        return true;
      }

      return false;
    }


    /// <summary>
    /// initialize the serial communications object
    /// </summary>
    /// <param name="name">name</param>
    /// <param name="config">configuration parameters</param>
    /// <returns>was the initialization successful</returns>
    public override bool Init(System.String name, ComPortConfiguration config)
    {
      //initialize parameters
      SerialDebugCatagory = name;

      // Any exception during setup returns false and clears initialized, so a later Init call
      // can try again.
      try
      {

        //see if we are initializing the com port
        if (!initialized)
        {
          // Set before any setup so a second Init is refused even while the first is still opening
          // the port.
          initialized = true;

          //create the serial object
          serial_port = new Charon.Communications.SerialConnection();

          //set licence key
          serial_port.LicenseKey = "XXXX XXXX XXXX";

          //baud rate
          serial_port.BaudRate = config.getBaudValue();

          //data bits
          serial_port.DataBits = config.getDataBitsValue();

          //keep null characters
          serial_port.DiscardNulls = false;

          //flow control (handshake)
          switch (config.Handshake)
          {
            case HANDSHAKE_SELECT.Hardware:
              serial_port.FlowControl = Charon.Communications.FlowControl.Hardware;
              break;
            case HANDSHAKE_SELECT.X0nX0ff:
              serial_port.FlowControl = Charon.Communications.FlowControl.X0nX0ff;
              break;
            case HANDSHAKE_SELECT.None:
              serial_port.FlowControl = Charon.Communications.FlowControl.None;
              break;
            // An unknown handshake value falls back to no flow control rather than failing.
            default:
              serial_port.FlowControl = Charon.Communications.FlowControl.None;
              break;
          }

          //parity
          switch (config.Parity)
          {
            case PARITY_SELECT.Even:
              serial_port.Parity = Charon.Communications.Parity.Even;
              break;
            case PARITY_SELECT.Odd:
              serial_port.Parity = Charon.Communications.Parity.Odd;
              break;
            case PARITY_SELECT.None:
              serial_port.Parity = Charon.Communications.Parity.None;
              break;
            // An unknown parity value falls back to no parity.
            default:
              serial_port.Parity = Charon.Communications.Parity.None;
              break;
          }

          //port name
          serial_port.PortName = name;

          //read buffer size
          serial_port.ReadBufferSize = MAX_BUFFER_SIZE;

          //stop bits
          switch (config.StopBits)
          {
            case STOP_BITS._1:
              serial_port.StopBits = Charon.Communications.StopBits.One;
              break;
            case STOP_BITS._2:
              serial_port.StopBits = Charon.Communications.StopBits.Two;
              break;
            // An unknown stop-bit value falls back to one stop bit.
            default:
              serial_port.StopBits = Charon.Communications.StopBits.One;
              break;
          }

          //write buffer size
          serial_port.WriteBufferSize = MAX_BUFFER_SIZE;

          //setup notification events
          serial_port.WriteCompleted += new EventHandler(signalOutput);
          // Input is drained on this event; signalOutput only wakes the sender thread again after
          // a write completes.
          serial_port.DataAvailable += new EventHandler(handleInput);

          //open the serial port
          if (!serial_port.IsOpen)
          {
            //power down the com port
            if (config.Power == ON_OFF.Off)
            {
              // Port power is switched before the port opens, so the line drivers are in their
              // final state when the port goes live.
              EnableVoltage(name, false);
            }
            else
            {
              EnableVoltage(name, true);
            }

            //see if we are the com 3 is port 10/20 mA we need to change mode
            if (name == "COM3")
            {
              // COM3 shares its hardware with the 10/20 mA mode, so the transmit, RS232 and
              // receive selects are set before opening.
              GPIO.EnableTransmit_P7();
              GPIO.EnableRS232_P7();
              GPIO.EnableReceive_P7();
            }

            //open
            serial_port.Open();
            //START THREAD CREATION
            run_thread = true;
            // The sender thread runs until run_thread is cleared and the send event is set in
            // DeInit.
            send_output_thread = new Thread(new ThreadStart(sendOutput));
            send_output_thread.Start();
          }
        }
        else
        {
          return false;
        }
      }
      catch (Exception)
      {
        initialized = false;
        return false;
      }
      return true;
    }

    /// <summary>
    /// de-initialize
    /// </summary>
    /// <returns></returns>
    public override bool DeInit()
    {
      // Does nothing and still returns true when the object was never initialized.
      if (initialized)
      {
        //destroy the threads
        run_thread = false;
        sendEventHandle.Set();
        // Set the event before joining, or the sender stays blocked in WaitOne and Join never
        // returns.
        if (send_output_thread != null)
        {
          send_output_thread.Join();
        }

        //free the serial port object owned resources
        if (serial_port != null)
        {
          //make sure the port is closed
          if (serial_port.IsOpen)
          {
            //disable the voltage on the com ports
            EnableVoltage(serial_port.PortName, false);

            //if the port is com3 then disable 20ma
            if (serial_port.PortName == "COM3")
            {
              // Reverses the COM3 setup done in Init, after power has been removed.
              GPIO.DisableTransmit_P7();
              GPIO.DisableReceive_P7();
            }

            serial_port.Close();
          }
          //release the com port
          serial_port.Dispose();
        }

        //init flag
        initialized = false;
      }

      return true;
    }

    /// <summary>
    /// enable the power on the com ports
    /// </summary>
    public override void EnableVoltage(System.String port_name, bool enable_voltage)
    {
      // Ports other than COM1 to COM5 are ignored, with no power line switched.
      if (port_name == "COM1")
      {
        if (enable_voltage)
        {
          GPIO.EnableVoltage_P2();
        }
        else
        {
          GPIO.DisableVoltage_P2();
        }
      }
      else if (port_name == "COM2")
      {
        if (enable_voltage)
        {
          GPIO.EnableVoltage_P3();
        }
        else
        {
          GPIO.DisableVoltage_P3();
        }
      }
      else if (port_name == "COM3")
      {
        if (enable_voltage)
        {
          GPIO.EnableVoltage_P7();
        }
        else
        {
          GPIO.DisableVoltage_P7();
        }
      }
      else if (port_name == "COM4")
      {
        if (enable_voltage)
        {
          GPIO.EnableVoltage_P4();
        }
        else
        {
          GPIO.DisableVoltage_P4();
        }
      }
      else if (port_name == "COM5")
      {
        if (enable_voltage)
        {
          GPIO.EnableVoltage_P5();
        }
        else
        {
          GPIO.DisableVoltage_P5();
        }
      }
    }

    /// <summary>
    /// see if the connection is available
    /// </summary>
    /// <returns>is the object initialized</returns>
    protected override bool getConnection()
    {
      if (initialized)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// output notification event
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">arguments</param>
    private void signalOutput(System.Object sender, EventArgs e)
    {
      //notify thread that failed write buffer is ready to send out
      sendEventHandle.Set();
    }

    /// <summary>
    /// write data to the output
    /// </summary>
    private void sendOutput()
    {
      // Drains the circular output queue in chunks no larger than the free space in the port's
      // write buffer; anything left waits for the next WriteCompleted signal.
      int bytes_to_send;
      int bytes_sending;
      int to_end_of_queue;

      while (run_thread)
      {
        //wait for the signal to send stuff out
        sendEventHandle.WaitOne();

        // output_object guards output_buffer, output_read and output_cnt, which producers outside
        // this method also change.
        lock (output_object)
        {
          //is there data to send
          if (output_cnt > 0)
          {
            //get the room available in the output
            bytes_to_send = serial_port.WriteBufferSize - serial_port.TransmitBytesRemaining();

            // Sends the smaller of queued bytes and free space; for example 100 queued with 60
            // free sends 60 and leaves 40.
            if (bytes_to_send >= output_cnt)
            {
              bytes_sending = output_cnt;
            }
            else
            {
              bytes_sending = bytes_to_send;
            }

            //determine how much ot the buffer to write out
            to_end_of_queue = MAX_BUFFER_SIZE - output_read;
            // Strictly greater keeps output_read below MAX_BUFFER_SIZE; an exact fit to the end
            // goes through the wrap branch and sets output_read to 0.
            if (to_end_of_queue > bytes_sending)
            {
              serial_port.Write(output_buffer, output_read, bytes_sending);

              output_read += bytes_sending;
            }
            else
            {
              serial_port.Write(output_buffer, output_read, to_end_of_queue);
              // Wraps: the tail of the buffer goes first, then the remainder from index 0.
              serial_port.Write(output_buffer, 0, bytes_sending - to_end_of_queue);

              output_read = (bytes_sending - to_end_of_queue);
            }


            //update the output count
            output_cnt -= bytes_sending;

          }
        }
      }
    }

    /// <summary>
    /// handle data received event
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event arguments</param>
    private void handleInput(System.Object sender, EventArgs e)
    {
      // Copies everything the port reports into the circular input queue and counts eom_char bytes
      // as completed messages.
      int bytes_recieved;
      int to_end_of_queue;
      int bytes_to_read;
      int byte_cnt;
      bool got_data = false;


      lock (input_object)
      {
        //message end
        bytes_recieved = serial_port.BytesAvailable();

        //see if there is data available in the serial port
        if (bytes_recieved > 0)
        {
          got_data = true;

          //loop removing data from the serial port
          while (bytes_recieved > 0)
          {
            //determine how much ot the buffer to read
            to_end_of_queue = MAX_BUFFER_SIZE - input_insert;
            // Strictly greater, so reaching exactly the end of the buffer takes the wrap branch
            // and resets input_insert to 0.
            if (to_end_of_queue > bytes_recieved)
            {
              //setup the read count
              bytes_to_read = bytes_recieved;

              //read the data
              serial_port.Read(ref input_buffer, input_insert, bytes_to_read);

              //determine if there is a message
              byte_cnt = countByteValue(input_buffer, eom_char, input_insert, bytes_to_read);
              if (byte_cnt > 0)
              {
                message_cnt += byte_cnt;
              }

              //update the index
              input_insert += bytes_recieved;
            }
            else
            {
              //setup the read count
              bytes_to_read = to_end_of_queue;

              //read the data
              serial_port.Read(ref input_buffer, input_insert, bytes_to_read);

              //determine if there is a message
              byte_cnt = countByteValue(input_buffer, eom_char, input_insert, bytes_to_read);
              if (byte_cnt > 0)
              {
                message_cnt += byte_cnt;
              }

              //update the index
              input_insert = 0;
            }

            //update the input_cnt
            input_cnt += bytes_to_read;
            // After a wrap, the loop runs again for bytes left past the end of the buffer.
            bytes_recieved -= bytes_to_read;



            //see if we have reached the end of the buffer
            if (input_cnt >= MAX_BUFFER_SIZE)
            {
              //update the output index
              input_read = input_read + (input_cnt - MAX_BUFFER_SIZE);
              // On overflow the oldest bytes are dropped by moving input_read forward past the
              // overwritten data, keeping input_cnt at MAX_BUFFER_SIZE. For example, a count of
              // 1030 on a 1024 buffer moves input_read forward by 6. message_cnt is not lowered
              // for any messages that get overwritten.
              if (input_read >= MAX_BUFFER_SIZE)
              {
                input_read = input_read - MAX_BUFFER_SIZE;
              }

              //update our count
              input_cnt = MAX_BUFFER_SIZE;
            }
          }
        }
      }

      //if there was something in the buffer send notification
      if (got_data)
      {
        // Raised outside the input lock so handlers can read the queue without waiting on it.
        OnDataReceived(new System.EventArgs());
      }
    }

    /// <summary>
    /// baud property
    /// </summary>
    public int Baud
    {
      // Valid only after a successful Init; before that serial_port is null.
      get { return serial_port.BaudRate; }
      set { serial_port.BaudRate = value; }
    }

    /// <summary>
    /// flow control property
    /// </summary>
    public Charon.Communications.FlowControl Handshake
    {
      get { return serial_port.FlowControl; }
      set { serial_port.FlowControl = value; }
    }

    /// <summary>
    /// DTR control
    /// </summary>
    public bool Dtr
    {
      get { return serial_port.Dtr; }
      set { serial_port.Dtr = value; }
    }

    /// <summary>
    /// RTS control
    /// </summary>
    public bool Rts
    {
      get { return serial_port.Rts; }
      set { serial_port.Rts = value; }
    }

    /// <summary>
    /// DSR
    /// </summary>
    public bool Dsr
    {
      get { return serial_port.Dsr; }
    }

    /// <summary>
    /// CD
    /// </summary>
    public bool CarrierDetect
    {
      get { return serial_port.CarrierDetect; }
    }

    /// <summary>
    /// CTS flag
    /// </summary>
    public bool Cts
    {
      get { return serial_port.Cts; }
    }
  }
}
