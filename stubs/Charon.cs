// Stand-in for Charon.Communications, a licensed serial-port library for the .NET Compact Framework that no
// registry here serves. Only what SerialComm (002 Communications/SerialComm.cs) calls: SerialConnection,
// FlowControl, Parity and StopBits, over System.IO.Ports.SerialPort. A reader thread takes the bytes in and
// raises DataAvailable; WriteCompleted follows each Write. LicenseKey is only stored.
//
// Mono's SerialPort cannot open a pseudo terminal (its Open sets DTR, which a pty refuses). A device without
// modem lines (a pty, e.g. from `socat -d -d pty,raw,echo=0 pty,raw,echo=0`) is therefore driven through
// Mono's own serial helper calls (those SerialPort makes) without the modem lines: Dtr and Rts are kept and
// read back, Cts, Dsr and CarrierDetect read false.
//
// Settings (environment variables):
//   M3060_COM1 .. M3060_COM5  the serial device of this machine for the device's COM1..COM5;
//                             default /dev/ttyS0 .. /dev/ttyS4
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;

namespace Charon.Communications
{
    public enum FlowControl
    {
        Hardware,
        X0nX0ff,
        None
    }

    public enum Parity
    {
        Even,
        Odd,
        None
    }

    public enum StopBits
    {
        One,
        Two
    }

    public class SerialConnection : IDisposable
    {
        private const int POLL_MS = 100;

        private SerialPort port;
        private int fd = -1;             // the open pty when it is driven through Mono's helper calls
        private Thread reader;
        private volatile bool reading;
        private readonly Queue<byte> received = new Queue<byte>();
        private bool dtr;
        private bool rts;

        public event EventHandler WriteCompleted;
        public event EventHandler DataAvailable;

        public SerialConnection()
        {
            BaudRate = 9600;
            DataBits = 8;
            FlowControl = FlowControl.None;
            Parity = Parity.None;
            StopBits = StopBits.One;
            ReadBufferSize = 4096;
            WriteBufferSize = 2048;
        }

        public string LicenseKey { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public bool DiscardNulls { get; set; }
        public FlowControl FlowControl { get; set; }
        public Parity Parity { get; set; }
        public string PortName { get; set; }
        public int ReadBufferSize { get; set; }
        public int WriteBufferSize { get; set; }
        public StopBits StopBits { get; set; }

        public bool IsOpen
        {
            get { return reading; }
        }

        /// <summary>
        /// The device of this machine that stands for PortName (COM1..COM5).
        /// </summary>
        private string DevicePath
        {
            get
            {
                string name = PortName.TrimEnd(':');
                string path = Environment.GetEnvironmentVariable("M3060_" + name);
                if (path != null)
                    return path;
                int number;
                if (name.StartsWith("COM") && int.TryParse(name.Substring(3), out number) && number >= 1)
                    return "/dev/ttyS" + (number - 1);
                return name;
            }
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException(PortName + " is already open");
            System.IO.Ports.Parity parity = Parity == Parity.Even ? System.IO.Ports.Parity.Even : Parity == Parity.Odd ? System.IO.Ports.Parity.Odd : System.IO.Ports.Parity.None;
            System.IO.Ports.StopBits stopBits = StopBits == StopBits.Two ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One;
            Handshake handshake = FlowControl == FlowControl.Hardware ? Handshake.RequestToSend : FlowControl == FlowControl.X0nX0ff ? Handshake.XOnXOff : Handshake.None;
            // A device without modem lines (a pty) is driven through the helper calls, any other by SerialPort.
            fd = open_serial(DevicePath);
            if (fd < 0)
                throw new IOException("Cannot open " + DevicePath + " for " + PortName);
            int error;
            get_signals(fd, out error);
            if (error == 0)
            {
                close_serial(fd);
                fd = -1;
                port = new SerialPort(DevicePath, BaudRate, parity, DataBits, stopBits);
                port.Handshake = handshake;
                port.ReadBufferSize = ReadBufferSize;
                port.WriteBufferSize = WriteBufferSize;
                port.ReadTimeout = POLL_MS;
                port.DtrEnable = dtr;
                if (handshake != Handshake.RequestToSend)
                    port.RtsEnable = rts;
                port.Open();
            }
            else if (!set_attributes(fd, BaudRate, parity, DataBits, stopBits, handshake))
            {
                close_serial(fd);
                fd = -1;
                throw new IOException("Cannot set up " + DevicePath + " for " + PortName);
            }
            reading = true;
            reader = new Thread(Receive);
            reader.IsBackground = true;
            reader.Start();
        }

        public void Close()
        {
            if (!IsOpen)
                return;
            reading = false;
            reader.Join();
            if (port != null)
                port.Close();
            else
                close_serial(fd);
            port = null;
            fd = -1;
            lock (received)
                received.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Takes in what arrives on the port and tells DataAvailable, until the port is closed.
        /// </summary>
        private void Receive()
        {
            byte[] buffer = new byte[ReadBufferSize];
            while (reading)
            {
                int count;
                int start = Environment.TickCount;
                try
                {
                    if (port != null)
                    {
                        count = port.BaseStream.Read(buffer, 0, buffer.Length);
                    }
                    else
                    {
                        int error;
                        count = poll_serial(fd, out error, POLL_MS) ? read_serial(fd, buffer, 0, buffer.Length) : 0;
                    }
                }
                catch (TimeoutException)
                {
                    count = 0;
                }
                catch (IOException)
                {
                    count = -1;
                }
                // Nothing in a whole wait: look again. A failed read or a hung-up line returns at once:
                // wait a while first.
                if (count <= 0)
                {
                    if (Environment.TickCount - start < POLL_MS / 2)
                        Thread.Sleep(POLL_MS);
                    continue;
                }
                lock (received)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (!(DiscardNulls && buffer[i] == 0))
                            received.Enqueue(buffer[i]);
                    }
                }
                EventHandler handler = DataAvailable;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public int BytesAvailable()
        {
            lock (received)
                return received.Count;
        }

        public int Read(ref byte[] buf, int offset, int count)
        {
            int read = 0;
            lock (received)
            {
                while (read < count && received.Count > 0)
                    buf[offset + read++] = received.Dequeue();
            }
            return read;
        }

        public void Write(byte[] buf, int offset, int count)
        {
            if (count <= 0)
                return;
            if (port != null)
                port.Write(buf, offset, count);
            else if (fd >= 0)
            {
                // With no one at the other end the bytes are lost, as on a line with nothing attached.
                write_serial(fd, buf, offset, count, -1);
            }
            else
                throw new InvalidOperationException(PortName + " is not open");
            EventHandler handler = WriteCompleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Bytes written but not yet sent out by the device.
        /// </summary>
        public int TransmitBytesRemaining()
        {
            if (port != null)
                return port.BytesToWrite;
            return fd >= 0 ? Math.Max(0, get_bytes_in_buffer(fd, 0)) : 0;
        }

        public bool Dtr
        {
            get { return dtr; }
            set
            {
                dtr = value;
                if (port != null)
                    port.DtrEnable = value;
            }
        }

        public bool Rts
        {
            get { return rts; }
            set
            {
                rts = value;
                if (port != null && port.Handshake != Handshake.RequestToSend)
                    port.RtsEnable = value;
            }
        }

        public bool Cts
        {
            get { return port != null && port.CtsHolding; }
        }

        public bool Dsr
        {
            get { return port != null && port.DsrHolding; }
        }

        public bool CarrierDetect
        {
            get { return port != null && port.CDHolding; }
        }

        // Mono's serial helper calls, the ones its SerialPort makes.
        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int open_serial(string portName);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern bool set_attributes(int fd, int baudRate, System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits, Handshake handshake);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern bool poll_serial(int fd, out int error, int timeout);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int read_serial(int fd, byte[] buffer, int offset, int count);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int write_serial(int fd, byte[] buffer, int offset, int count, int timeout);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int get_bytes_in_buffer(int fd, int input);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int get_signals(int fd, out int error);

        [DllImport("MonoPosixHelper", SetLastError = true)]
        private static extern int close_serial(int fd);
    }
}
