/*
 * Brings up a wired Ethernet link on a Windows CE device and starts a print socket over it once
 * the adapter is bound. The parameterless Init reads a fixed-layout binary settings file into an
 * EthernetConfiguration and passes it to Init(config). Init(config) writes those settings to the
 * registry, starts a background thread that waits for network driver notifications, and then
 * retries rebinding the adapter until a rebind succeeds. The notification thread refreshes the
 * shared adapter reference, waits for a DHCP lease when DHCP is on, and starts the socket after a
 * bind completes. DeInit stops that thread, closes the handles, closes the socket and closes the
 * log.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using OpenNETCF;
using OpenNETCF.Net;

using M3060.Communications;
using M3060.Drivers;
using M3060.Configuration;
using M3060.Utilities;

namespace M3060.Communications
{
    /// <summary>
    /// Extends PrintSocket; the local and remote address and port fields it fills in Init(config)
    /// are inherited, and init_socket and deinit_socket come from the base class.
    /// </summary>
    public class PrintEthernet:PrintSocket
    {
        #region Private Constants
        /// <summary>
        /// Control codes passed to DeviceIoControl: the first returns the number of pending
        /// notifications, and the second returns one notification as a 4-byte status followed by a
        /// Unicode adapter name.
        /// </summary>
        const int IOCTL_NUM_NOTIFICATIONS = 1;
        const int IOCTL_LAST_NOTIFICATION = 2;
        const int FILE_INDEX_ROLLOVER = 1000000;
        #endregion
        #region Private Variables
        //Use the Configuration Structure for the Configuration
        private EthernetConfiguration m_config;
        //Used to Get Adapter Driver information
        OpenNETCF.Net.Adapter adapter;
        //Used to Get DNS information
        string localDNS;
        //Used to indicate if the port was already opened
        bool initialized;
        //Used to Log Data
        int EthernetDataLogModule;
        int EthernetDataLogLevel;
        //Used for Adapter Notifications
        IntPtr eventHandle;
        /// <summary>
        /// Owns the named event and the device handle. Both are opened in Init(config) and closed
        /// only in DeInit when initialized is true.
        /// </summary>
        DriverInterface alnerex_stream;
        Thread notificationThread;
        //Used to stop the notification thread
        private bool run_threads = true;
        #endregion
        #region Public Variables
        /// <summary>
        /// Set to true at the start of a successful Init(config) pass, reset to false when the IP
        /// address fails to parse, and reset again in DeInit.
        /// </summary>
        public bool enabled = false;
        //Used to Log Data
        public DataLog EthernetDataLog = new DataLog();
        #endregion
        #region Properties
        /// <summary>
        /// The properties from here through AdapterMACAddress read the adapter found by
        /// getAdapterInfo. They return an empty string until a matching adapter has been found.
        /// </summary>
        public string CurrentIPAddress
        {
            get
            {
                if (adapter != null)
                {
                    return adapter.CurrentIpAddress;
                }
                else return "";
            }
        }
        public string CurrentSubnetMask
        {
            get
            {
                if (adapter != null)
                {
                    return adapter.CurrentSubnetMask;
                }
                else return "";
            }
        }
        public string CurrentGateway
        {
            get
            {
                if (adapter != null)
                {
                    return adapter.Gateway;
                }
                else return "";
            }
        }
        public string CurrentDHCPSetting
        {
            get
            {
                if (adapter != null)
                {
                    return adapter.DhcpEnabled.ToString();
                }
                else return "";
            }
        }
        public string AdapterMACAddress
        {
            get
            {
                if (adapter != null)
                {
                    // Formats the first six bytes of the MAC as uppercase hex pairs joined by
                    // hyphens, e.g. "00-1A-2B-3C-4D-5E".
                    return BitConverter.ToString(adapter.MacAddress, 0, 6);
                }
                else return "";
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reads the settings file and returns false if the file is missing, its header does not
        /// match, any read throws, or Init(config) fails.
        /// </summary>
        public override bool Init()
        {
            EthernetConfiguration ethernet_config = new EthernetConfiguration();
            string filename = "\\ALNEREX_DRV1\\Enet1.dat";

            if (File.Exists(filename) == true)
            {
                byte[] rawbuffer = new byte[512];
                int offset = 0;
                int count1;
                try
                {
                    // The file must start with the 32-bit value 42410. Any other value returns
                    // false before the rest of the file is parsed.
                    if (FileIO.ReadInt32File(filename, 0) == 42410)
                    {
                        FileIO.ReadBytesFile(filename, ref rawbuffer, 0, 512);

                        //Set the Offset to position 4 in the File
                        offset = 4;

                        //Read the Enable flag from the file
                        ethernet_config.Enable = (ENABLE_SELECT)ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the IP address from the file
                        count1 = ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the IP address only if the count is > 0
                        if (count1 > 0)
                        {
                            // Each character comes from one byte, so the field is read as
                            // single-byte text. A zero count leaves the address at whatever
                            // EthernetConfiguration set by default.
                            ethernet_config.IP.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset)));
                            offset = offset + 1;
                            for (int counter = 1; counter < count1; counter++)
                            {
                                ethernet_config.IP.Address = ethernet_config.IP.Address + Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset));
                                offset = offset + 1;
                            }
                        }
                        offset = offset + (16 - count1);

                        //Read the SubNet Mask from the file
                        count1 = ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the SubNet Mask only if the count is > 0

                        if (count1 > 0)
                        {
                            ethernet_config.SubnetMask.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset)));
                            offset = offset + 1;
                            for (int counter = 1; counter < count1; counter++)
                            {
                                ethernet_config.SubnetMask.Address = ethernet_config.SubnetMask.Address + Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset));
                                offset = offset + 1;
                            }
                        }
                        offset = offset + (16 - count1);

                        //Read the Gateway from the file
                        count1 = ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the Gateway only if the count is > 0

                        if (count1 > 0)
                        {
                            ethernet_config.Gateway.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset)));
                            offset = offset + 1;
                            for (int counter = 1; counter < count1; counter++)
                            {
                                ethernet_config.Gateway.Address = ethernet_config.Gateway.Address + Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset));
                                offset = offset + 1;
                            }
                        }
                        offset = offset + (16 - count1);

                        //Read the DNS from the file
                        count1 = ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the DNS only if the count is > 0
                        if (count1 > 0)
                        {
                            ethernet_config.DNS.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset)));
                            offset = offset + 1;
                            for (int counter = 1; counter < count1; counter++)
                            {
                                ethernet_config.DNS.Address = ethernet_config.DNS.Address + Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset));
                                offset = offset + 1;
                            }
                        }
                        offset = offset + (16 - count1);

                        //Read the Host Address from the file
                        count1 = ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the Host Address only if the count is > 0
                        if (count1 > 0)
                        {
                            ethernet_config.HostAddress.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset)));
                            offset = offset + 1;
                            for (int counter = 1; counter < count1; counter++)
                            {
                                ethernet_config.HostAddress.Address = ethernet_config.HostAddress.Address + Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(rawbuffer, offset));
                                offset = offset + 1;
                            }
                        }
                        offset = offset + (16 - count1);

                        //Read the Local Port Number from the file
                        ethernet_config.Port = (ushort)ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the Host Port Number from the file
                        ethernet_config.HostPort = (ushort)ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the DHCP Flag from the file
                        ethernet_config.DHCP = (ENABLE_SELECT)ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                        //Read the Socket Mode Flag from the file
                        ethernet_config.SocketMode = (SOCKET_MODE)ByteArrayAccess.GetInt32FromBuffer(rawbuffer, offset);
                        offset = offset + 4;
                    }
                    else return false;
                }
                catch
                {
                    return false;
                }

                // Because this delegates to Init(config), a valid file still gives false if the
                // port is already initialized or Enable is Disabled.
                if (Init(ethernet_config) == true)
                {
                    return true;
                }
                else return false;
            }
            else return false;
        }
        /// <summary>
        /// Applies the configuration once. It returns false when already initialized, when Enable
        /// is Disabled, or when the IP address does not parse. Otherwise it blocks until the
        /// adapter rebinds, then returns true.
        /// </summary>
        public override bool Init(EthernetConfiguration config)
        {
            bool newBoundAdapter = false;
            string keyname = "HKEY_LOCAL_MACHINE\\Comm\\lpd_SMSC91C111_ASYNC1\\Parms\\TcpIp";

            m_config = config;
            EthernetDataLogModule = 0;
            EthernetDataLogLevel = 0;

            // The log is initialized on every call, including calls that go on to return false.
            EthernetDataLog.InitializeDataLog(20, "\\ALNEREX_DRV1\\wired.txt");

            if (initialized == false && m_config.Enable != ENABLE_SELECT.Disabled)
            {
                enabled = true;
                EthernetDataLog.LogData("Initializing Wired Ethernet Connection", EthernetDataLogModule, EthernetDataLogLevel);

                // These inherited fields are set before the registry writes and before the
                // notification thread starts, so the socket later opened by socket_start sees
                // these values.
                localPort = m_config.Port;
                // A malformed or empty address returns false before the registry is written.
                if (IPAddress.TryParse(m_config.IP.Address, out localAddress) == false)
                {
                    enabled = false;
                    return false;
                }
                localSubnet = m_config.SubnetMask.Address;
                localGateway = m_config.Gateway.Address;
                localDNS = m_config.DNS.Address;
                remoteAddress = m_config.HostAddress.Address;
                remotePort = m_config.HostPort;

                // A failure in any registry write is only logged. The remaining writes in the
                // block are skipped and initialization continues with the rebind.
                try
                {
                    EthernetDataLog.LogData("Setting Values in the Registry", EthernetDataLogModule, EthernetDataLogLevel);
                    //Set the Registry with the New Values
                    Microsoft.Win32.Registry.SetValue(keyname, "IpAddress", localAddress);
                    Microsoft.Win32.Registry.SetValue(keyname, "Subnetmask", localSubnet);
                    Microsoft.Win32.Registry.SetValue(keyname, "DefaultGateway", localGateway);
                    Microsoft.Win32.Registry.SetValue(keyname, "EnableDHCP", (int)m_config.DHCP, Microsoft.Win32.RegistryValueKind.DWord);
                    Microsoft.Win32.Registry.SetValue(keyname, "DNS", localDNS);
                    EthernetDataLog.LogData("Registry Values Set", EthernetDataLogModule, EthernetDataLogLevel);
                }
                catch
                {
                    EthernetDataLog.LogData("Error Setting Values in Registry", EthernetDataLogModule, EthernetDataLogLevel);
                }
                //Create Notification Thread
                alnerex_stream = new DriverInterface();
                // The notification thread blocks on this named event. The device opened on the
                // next line is the target of the IOCTL calls that drain notifications.
                eventHandle = alnerex_stream.ALNEREX_CreateEvent("NdisNotify0");
                alnerex_stream.ALNEREX_CreateFile("CFR1:");
                run_threads = true;
                // The thread is started before the rebind so that the bind-complete notification
                // caused by the rebind is not missed. That notification is what eventually starts
                // the socket.
                notificationThread = new Thread(new ThreadStart(monitor_AdapterNotification));
                notificationThread.Start();

                getAdapterInfo();

                //Keep trying to rebind to allow the driver enough time to be totally initialized
                while (newBoundAdapter == false)
                {
                    // The loop has no retry limit and repeats once a second. A null adapter throws
                    // on RebindAdapter and is caught like any other failure, so the loop also
                    // waits for the adapter to appear.
                    try
                    {
                        EthernetDataLog.LogData("Rebinding adapter to Protocols", EthernetDataLogModule, EthernetDataLogLevel);
                        adapter.RebindAdapter();
                        //If the adapter is a new adapter and does not have the .Bind then that means that the adpater has not bound yet
                        newBoundAdapter = true;
                    }
                    catch
                    {
                        EthernetDataLog.LogData("Error On Rebind", EthernetDataLogModule, EthernetDataLogLevel);
                        //Look for the adapter again, it may not have been there yet
                        System.Threading.Thread.Sleep(1000);
                        getAdapterInfo();
                    }
                }
                initialized = true;
            }
            else return false;
            return true;
        }
        /// <summary>
        /// Opens the socket only once. Client mode calls init_socket with false as the first
        /// argument, server mode passes true, and any other mode opens no socket.
        /// </summary>
        private void socket_start()
        {
            if (socket_initialized == false)
            {
                if (m_config.SocketMode == SOCKET_MODE.Client)
                {
                    init_socket(false, false, EthernetDataLog);
                }
                else if (m_config.SocketMode == SOCKET_MODE.Server)
                {
                    init_socket(true, false, EthernetDataLog);
                }
            }
        }
        /// <summary>
        /// Runs until run_threads is false. Each time the event is signalled, it asks the driver
        /// how many notifications are pending, then fetches and handles each one in turn.
        /// </summary>
        private void monitor_AdapterNotification()
        {
            Unions.IO_ARRAY i_buffer = new Unions.IO_ARRAY();

            // Byte layout of a notification: a 4-byte status followed by up to 512 bytes of
            // Unicode adapter name. The uint array is sized to cover the same 516 bytes.
            i_buffer.byteArray = new byte[512 + 4];
            i_buffer.ulongArray = new uint[(512 + 4) / 4];

            while (run_threads == true)
            {
                alnerex_stream.ALNEREX_WaitForSingleObject(eventHandle, 0xffffffff);
                alnerex_stream.ALNEREX_DeviceIoControl(IOCTL_NUM_NOTIFICATIONS, null, 0, i_buffer.byteArray, 0);
                // The count is read from ulongArray[0] right after the call fills byteArray, which
                // relies on the two arrays sharing storage in Unions.IO_ARRAY.
                uint notificationNum = i_buffer.ulongArray[0];
                for (uint notifyCount = 0; notifyCount < notificationNum; notifyCount++)
                {
                    alnerex_stream.ALNEREX_DeviceIoControl(IOCTL_LAST_NOTIFICATION, null, 0, i_buffer.byteArray, 0);
                    uint status = i_buffer.ulongArray[0];
                    string adaptername = ByteArrayAccess.GetUnicodeString(i_buffer.byteArray, 4, 512);
                    // Notifications for any adapter other than the wired one are ignored.
                    if (InWiredList(adaptername) == true)
                    {
                        // Only connect and bind-complete statuses change state. Disconnect and
                        // unbind are just logged, and open-failed, closing and bad-version are
                        // dropped.
                        switch (status)
                        {
                            case (uint)NDIS_STATUS.NDIS_STATUS_OPEN_FAILED:
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_CLOSING:
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_BAD_VERSION:
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_MEDIA_CONNECT:
                                EthernetDataLog.LogData("Adapter: " + adaptername + " Network Cable Connected", EthernetDataLogModule, EthernetDataLogLevel);
                                // Waits a second before refreshing, so the adapter collection can
                                // reflect the new connection.
                                System.Threading.Thread.Sleep(1000);
                                getAdapterInfo();
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_MEDIA_DISCONNECT:
                                EthernetDataLog.LogData("Adapter: " + adaptername + " Network Cable Disconnected", EthernetDataLogModule, EthernetDataLogLevel);
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_BIND_COMPLETE:
                                EthernetDataLog.LogData("Adapter: " + adaptername + " Binding Successful", EthernetDataLogModule, EthernetDataLogLevel);
                                System.Threading.Thread.Sleep(1000);
                                getAdapterInfo();
                                //Check to see if a DHCP Lease has been established
                                if (adapter.DhcpEnabled == true)
                                {
                                    // Polls once a second until a DHCP server is known and the IP
                                    // is no longer 0.0.0.0. It also exits early when DeInit clears
                                    // run_threads, in which case socket_start still runs.
                                    while ((adapter.DhcpServer == "" || string.Compare(adapter.CurrentIpAddress, "0.0.0.0") == 0) && run_threads == true)
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        getAdapterInfo();
                                        EthernetDataLog.LogData("Adapter: " + adaptername + " DCHP Lease Hasn't been optained", EthernetDataLogModule, EthernetDataLogLevel);
                                    }
                                }
                                //Now if Socket is Enabled Start it...
                                socket_start();
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_UNBIND_COMPLETE:
                                EthernetDataLog.LogData("Adapter: " + adaptername + " Has Been Unbound", EthernetDataLogModule, EthernetDataLogLevel);
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Case-insensitive match against the single wired adapter name; every other name returns
        /// false.
        /// </summary>
        private bool InWiredList(string name)
        {
            bool found = false;
            if (string.Compare(name, "lpd_SMSC91C111_ASYNC1", true) == 0)
            {
                found = true;
            }
            return found;
        }
        /// <summary>
        /// Scans the adapter collection and keeps the last adapter whose name matches. It disposes
        /// any previously held adapter and updates localAddress from the current IP.
        /// </summary>
        public void getAdapterInfo()
        {
            //Get a reference to the Adapter in the Adapters Collection
            AdapterCollection adapters = OpenNETCF.Net.Networking.GetAdapters();
            for (int i=0;i<adapters.Count;i++) 
            {
                if(InWiredList(adapters[i].Name))
                {
                //New Adapter found
                    if (adapter != null)
                    {
                        //Existing Adapter has been changed
                        adapter.Dispose();  //Dispose of the old adapter
                        adapter = null;
                    }
                    adapter = adapters[i];
                    // IPAddress.Parse throws if the adapter reports a string that is not an IP
                    // address.
                    localAddress = IPAddress.Parse(adapter.CurrentIpAddress);
                }
            }
        }
        /// <summary>
        /// Always returns true. When the port was never initialized, it skips the thread and handle
        /// shutdown but still closes the socket and the log.
        /// </summary>
        public override bool DeInit()
        {
            if (initialized == true)
            {
                // The flag must be cleared before the event is set. The woken thread then finishes
                // its current pass and leaves the loop; in the other order, it could go back to an
                // infinite wait and Join would never return.
                run_threads = false;
                alnerex_stream.ALNEREX_SetEvent(eventHandle);
                // The handles are closed only after the thread has exited, so the thread never
                // waits on or calls into a closed handle.
                notificationThread.Join();
                alnerex_stream.ALNEREX_CloseHandle(eventHandle);
                alnerex_stream.ALNEREX_CloseHandle();
            }
            EthernetDataLog.LogData("Deinitializing Wired Ethernet Connection", EthernetDataLogModule, EthernetDataLogLevel);
            deinit_socket();
            initialized = false;
            EthernetDataLog.LogData("Wired Ethernet Connection Closed", EthernetDataLogModule, EthernetDataLogLevel);
            enabled = false;
            EthernetDataLog.DeinitializeDataLog();
            return true;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// The constructor does no setup; nothing is opened until Init is called.
        /// </summary>
        public PrintEthernet()
        {
        }
        #endregion
    }
}
