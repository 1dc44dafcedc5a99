using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace M3060.Communications
{
    /// <summary>
    /// The print socket: a ComDevice over one TCP connection, either as a client to
    /// remoteAddress:remotePort or as a server on localAddress:localPort that serves one host at
    /// a time. A connection thread connects (again after a loss) and fills the input ring; a
    /// sender thread drains the output ring. Send and Receive work while a host is connected.
    /// </summary>
    public class PrintSocket : ComDevice
    {
        /// <summary>
        /// Time between a client's connection attempts, and the sender's longest wait.
        /// </summary>
        private const int RECONNECT_DELAY_TIME = 1000;
        private const int SEND_WAIT_TIME = 100;

        // Link settings, filled in by the derived classes before init_socket.
        protected int localPort;
        protected IPAddress localAddress;
        protected string localSubnet;
        protected string localGateway;
        protected string remoteAddress;
        protected int remotePort;

        protected bool socket_initialized = false;

        /// <summary>
        /// Address of the connected host, "" while none is connected.
        /// </summary>
        public string host_address = "";
        public SOCKET_STATUS socketstatus = SOCKET_STATUS.CLOSED;

        private bool server_mode;
        private string link_name;
        private DataLog socket_log;
        private volatile bool run_socket;
        private TcpListener listener;
        private Socket connection;
        private Thread connection_thread;
        private Thread send_thread;
        private ManualResetEvent stop_event = new ManualResetEvent(false);
        private object socket_object = new object();

        public PrintSocket()
        {
        }

        /// <summary>
        /// Opens the socket: a server listens on localPort, a client starts connecting to the
        /// host. wifi only names the link in the log. Returns false when already open or when
        /// the listener cannot be started.
        /// </summary>
        public bool init_socket(bool server, bool wifi, DataLog log)
        {
            lock (socket_object)
            {
                if (socket_initialized)
                {
                    return false;
                }

                server_mode = server;
                link_name = wifi ? "Wifi" : "Wired";
                socket_log = log;

                try
                {
                    if (server_mode)
                    {
                        listener = new TcpListener(localAddress != null ? localAddress : IPAddress.Any, localPort);
                        listener.Start();
                        socketstatus = SOCKET_STATUS.LISTENING;
                        LogSocket("Socket Listening on Port " + localPort.ToString());
                    }
                    else
                    {
                        socketstatus = SOCKET_STATUS.OPEN;
                        LogSocket("Socket Opened for Host " + remoteAddress + ":" + remotePort.ToString());
                    }
                }
                catch (Exception)
                {
                    listener = null;
                    socketstatus = SOCKET_STATUS.CLOSED;
                    LogSocket("Error Opening Socket");
                    return false;
                }

                run_socket = true;
                stop_event.Reset();

                connection_thread = new Thread(new ThreadStart(monitor_Connection));
                connection_thread.IsBackground = true;
                connection_thread.Start();

                send_thread = new Thread(new ThreadStart(sendOutput));
                send_thread.IsBackground = true;
                send_thread.Start();

                socket_initialized = true;
            }
            return true;
        }

        /// <summary>
        /// Closes the connection and the listener and stops both threads. Does nothing when the
        /// socket is not open.
        /// </summary>
        public void deinit_socket()
        {
            Thread connectionThread;
            Thread sendThread;

            lock (socket_object)
            {
                if (!socket_initialized)
                {
                    return;
                }
                run_socket = false;
                stop_event.Set();
                if (listener != null)
                {
                    listener.Stop();
                    listener = null;
                }
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }
                connectionThread = connection_thread;
                sendThread = send_thread;
                socket_initialized = false;
            }

            sendEventHandle.Set();
            if (connectionThread != Thread.CurrentThread)
            {
                connectionThread.Join(2000);
            }
            if (sendThread != Thread.CurrentThread)
            {
                sendThread.Join(2000);
            }

            socketstatus = SOCKET_STATUS.CLOSED;
            host_address = "";
            LogSocket("Socket Closed");
        }

        /// <summary>
        /// Send and Receive are possible while a host is connected.
        /// </summary>
        protected override bool getConnection()
        {
            return (socketstatus == SOCKET_STATUS.CONNECTED);
        }

        private void LogSocket(string message)
        {
            if (socket_log != null)
            {
                socket_log.LogData(link_name + " " + message, 0, 0);
            }
        }

        /// <summary>
        /// Waits for (server) or makes (client) a connection, then reads from it until the host
        /// closes it or the socket is shut; then starts over.
        /// </summary>
        private void monitor_Connection()
        {
            byte[] receive_buffer = new byte[MAX_BUFFER_SIZE];
            int count;

            while (run_socket)
            {
                Socket s = null;
                try
                {
                    if (server_mode)
                    {
                        s = listener.AcceptSocket();
                    }
                    else
                    {
                        s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        lock (socket_object)
                        {
                            if (!run_socket)
                            {
                                s.Close();
                                break;
                            }
                            connection = s;
                        }
                        s.Connect(IPAddress.Parse(remoteAddress), remotePort);
                    }
                }
                catch (Exception)
                {
                    lock (socket_object)
                    {
                        connection = null;
                    }
                    if (s != null)
                    {
                        s.Close();
                    }
                    stop_event.WaitOne(RECONNECT_DELAY_TIME, false);
                    continue;
                }

                lock (socket_object)
                {
                    if (!run_socket)
                    {
                        s.Close();
                        break;
                    }
                    connection = s;
                }

                host_address = ((IPEndPoint)s.RemoteEndPoint).Address.ToString();
                socketstatus = SOCKET_STATUS.CONNECTED;
                LogSocket("Socket Connected to Host " + host_address);
                sendEventHandle.Set();

                try
                {
                    while (run_socket && (count = s.Receive(receive_buffer)) > 0)
                    {
                        storeInput(receive_buffer, count);
                    }
                }
                catch (Exception)
                {
                }

                lock (socket_object)
                {
                    connection = null;
                    s.Close();
                    if (run_socket)
                    {
                        socketstatus = server_mode ? SOCKET_STATUS.LISTENING : SOCKET_STATUS.OPEN;
                        host_address = "";
                        LogSocket("Socket Disconnected from Host");
                    }
                }
            }
        }

        /// <summary>
        /// Puts received bytes in the input ring and counts end-of-message bytes. When the ring is
        /// full the oldest byte is dropped.
        /// </summary>
        private void storeInput(byte[] data, int count)
        {
            lock (input_object)
            {
                for (int i = 0; i < count; i++)
                {
                    input_buffer[input_insert] = data[i];
                    input_insert++;
                    if (input_insert >= MAX_BUFFER_SIZE)
                    {
                        input_insert = 0;
                    }
                    if (data[i] == eom_char)
                    {
                        message_cnt++;
                    }
                    if (input_cnt < MAX_BUFFER_SIZE)
                    {
                        input_cnt++;
                    }
                    else
                    {
                        input_read++;
                        if (input_read >= MAX_BUFFER_SIZE)
                        {
                            input_read = 0;
                        }
                    }
                }
            }
            OnDataReceived(new EventArgs());
        }

        /// <summary>
        /// Drains the output ring to the connected host. The wait has a timeout, so bytes queued
        /// without a signal are sent too.
        /// </summary>
        private void sendOutput()
        {
            byte[] send_buffer = new byte[MAX_BUFFER_SIZE];
            int count;
            Socket s;

            while (run_socket)
            {
                sendEventHandle.WaitOne(SEND_WAIT_TIME, false);

                lock (socket_object)
                {
                    s = connection;
                }
                if (s == null || socketstatus != SOCKET_STATUS.CONNECTED)
                {
                    continue;
                }

                count = 0;
                lock (output_object)
                {
                    while (output_cnt > 0)
                    {
                        send_buffer[count++] = output_buffer[output_read++];
                        if (output_read >= MAX_BUFFER_SIZE)
                        {
                            output_read = 0;
                        }
                        output_cnt--;
                    }
                }

                if (count > 0)
                {
                    try
                    {
                        s.Send(send_buffer, count, SocketFlags.None);
                    }
                    catch (Exception)
                    {
                        LogSocket("Error Sending to Host");
                    }
                }
            }
        }
    }
}
