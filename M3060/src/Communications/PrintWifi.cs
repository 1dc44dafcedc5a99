/*
 * Brings up a wireless network link for a print socket and keeps it alive. Settings come either
 * from a fixed-layout binary file through Init() or from a WiFiConfiguration through Init(config).
 * Init(config) copies the settings into registry TCP/IP keys for five supported card names, opens
 * a driver event and stream, and starts a background notification thread. That thread waits on the
 * driver event, reads notifications, and reacts to bind, add, remove and unbind events. It rebinds
 * the adapter, sends an access-point connect request, and starts or tears down the PrintSocket
 * socket. DeInit stops the thread before closing the handles it uses.
 */
using System;


using M3060.Communications;
using M3060.Drivers;
using M3060.Configuration;
using M3060.Utilities;

namespace M3060.Communications
{
	public class PrintWifi : PrintSocket
	{

        /// <summary>
        /// Each key holds TCP/IP settings for one card name accepted by InWifiList; Init writes the
        /// same five values under all of them, so the settings are in place for whichever listed
        /// name appears.
        /// </summary>
        string registry_key1 = "HKEY_LOCAL_MACHINE\\Comm\\WLAGS46F1\\Parms\\TcpIp";
        string registry_key2 = "HKEY_LOCAL_MACHINE\\Comm\\P5001\\Parms\\TcpIp";
        string registry_key3 = "HKEY_LOCAL_MACHINE\\Comm\\AMWL54G1\\Parms\\TcpIp";
        string registry_key4 = "HKEY_LOCAL_MACHINE\\Comm\\ISLP21\\Parms\\TcpIp";
        string registry_key5 = "HKEY_LOCAL_MACHINE\\Comm\\CW981\\Parms\\TcpIp";

        /// <summary>
        /// Filled by SetCardDescription when a listed adapter is found, and cleared to empty on
        /// unbind or when the idle reconnect count runs out.
        /// </summary>
        public string card_description = "";

        /// <summary>
        /// Driver control codes: 1 reads the pending notification count and 2 reads the next
        /// notification; their sum, 3, is the code connectaccess uses to send connect settings.
        /// </summary>
        const int IOCTL_NUM_NOTIFICATIONS = 1;
        const int IOCTL_LAST_NOTIFICATION = 2;
        const int FILE_INDEX_ROLLOVER = 1000000;

		/// <summary>
		/// Set only after an enabled Init(config) completes; it makes a second Init refuse, and
		/// tells DeInit there is a thread and handles to release.
		/// </summary>
		bool initialized = false;

		OpenNETCF.Net.AdapterCollection m_AdapterCollection;
        Configuration.WiFiConfiguration m_config;
        OpenNETCF.Net.Adapter adapter;
        string localDNS;
        /// <summary>
        /// Set by the notification thread when socket_start succeeds and cleared on removal or
        /// unbind; while it is false, idle waits count toward a forced reconnect.
        /// </summary>
        public bool link_established = false;
        /// <summary>
        /// Set by getAdapterInfo when a listed adapter is enumerated; cleared on unbind and on the
        /// idle reconnect.
        /// </summary>
        public bool adapter_present = false;

        /// <summary>
        /// Reads from the adapter last chosen by getAdapterInfo; empty until one has been found, as
        /// with the other Current properties.
        /// </summary>
        public string CurrentIPAddress
        {
            get
            {
                if (adapter != null)
                    return adapter.CurrentIpAddress;

                return "";
            }
        }

        public string CurrentSubnetMask
        {
            get
            {
                if (adapter != null)
                    return adapter.CurrentSubnetMask;

                return "";
            }
        }

        public string CurrentGateway
        {
            get
            {
                if (adapter != null)
                    return adapter.Gateway;

                return "";
            }
        }
        public string CurrentDHCPSetting
        {
            get
            {
                if (adapter != null)
                    return adapter.DhcpEnabled.ToString();

                return "";
            }
        }

        public string AdapterMACAddress
        {

            get
            {
                // Formats the first six MAC bytes as hyphen-separated hex pairs, e.g.
                // 00-1A-2B-3C-4D-5E.
                if (adapter != null)
                    return System.BitConverter.ToString(adapter.MacAddress, 0, 6);

                return "";
            }
        }

        int WifiDataLogModule;
        int WifiDataLogLevel;

        public DataLog WifiDataLog = new DataLog();

        /// <summary>
        /// Created in Init(config) and waited on by the notification thread; DeInit sets it to wake
        /// the thread before closing it.
        /// </summary>
        IntPtr eventHandle;

		Drivers.DriverInterface alnerex_stream;
        System.Threading.Thread notificationThread;

        public bool enabled = false;
        /// <summary>
        /// Set by connectaccess once a request is sent; it stops repeat requests on bind-complete
        /// and removal until Init or an unbind clears it.
        /// </summary>
        bool connect_issued = false;

        /// <summary>
        /// Loop condition for the notification thread and for the waits inside socket_start and the
        /// rebind loop; DeInit clears it.
        /// </summary>
        bool run_threads = true;
        /// <summary>
        /// True once RebindAdapter has succeeded; decides whether a bind-complete notification
        /// retries the rebind or goes on to connect.
        /// </summary>
        bool rebind_success = false;

		public PrintWifi()
		{
		}


		/// <summary>
		/// Loads saved settings from the file, then hands them to Init(config). Returns false if
		/// the file is missing, its first int is not 42410, any read throws, or Init(config) fails.
		/// </summary>
		public override bool Init()
		{
			Configuration.WiFiConfiguration MyWifiConfig = new Configuration.WiFiConfiguration();

			string TheInfoFile = "\\ALNEREX_DRV1\\WiFi1.dat";
			if(System.IO.File.Exists( TheInfoFile ))
			{
				int Cnt;
				byte[] WifiBuffer = new byte[512];
				int Pos=0;
				try
				{
					if(Utilities.FileIO.ReadInt32File(TheInfoFile,0) == 42410)
					{
						Utilities.FileIO.ReadBytesFile(TheInfoFile,ref WifiBuffer,0,512);
						// Each text field is a 4-byte length followed by a padded slot: 16 bytes
						// for addresses, 32 for the SSID, 64 for key and passphrase. Pos therefore
						// moves by 4 plus the slot size whatever the length. Enable is at 4, the
						// IP length at 8 and its text at 12.
						Pos=4;
						MyWifiConfig.Enable = (ENABLE_SELECT)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
                        int Len;

						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							// Each byte becomes one character; a zero length leaves the field at
							// its default.
							MyWifiConfig.IP.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.IP.Address +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						Pos += (16-Len);
						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							MyWifiConfig.SubnetMask.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.SubnetMask.Address +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						Pos += (16-Len);
						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							MyWifiConfig.Gateway.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.Gateway.Address +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						Pos += (16-Len);
						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							MyWifiConfig.DNS.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.DNS.Address +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						Pos += (16-Len);

						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							MyWifiConfig.HostAddress.Address = Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.HostAddress.Address +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						Pos += (16-Len);
						// Ports are stored as 4-byte ints and cast to ushort; Port sits at 108 and
						// HostPort at 112.
						MyWifiConfig.Port = (ushort)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;

						MyWifiConfig.HostPort = (ushort)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;

						MyWifiConfig.DHCP = (ENABLE_SELECT)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						MyWifiConfig.SocketMode = (SOCKET_MODE)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;

						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							MyWifiConfig.Ssid =  Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.Ssid +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						// The SSID slot is 32 bytes (128..159), so Infrastructure is read at 160.
						Pos+=(32-Len);
						MyWifiConfig.Infrastructure = (INFRASTRUCTURE_SELECT)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						MyWifiConfig.Privacy = (PRIVACY_SELECT)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						MyWifiConfig.Authentication = (AUTHENTICATION_SELECT)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						MyWifiConfig.Keyindex = (ushort)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;

						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0 )
						{
							MyWifiConfig.Key.Key =  Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.Key.Key +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						// The key slot is 64 bytes (180..243). The passphrase length follows at
						// 244 and its slot runs to 311, leaving Encryption at 312.
						Pos+=(64-Len);
						Len = ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
						if(Len > 0)
						{
							MyWifiConfig.WPAPassPhrase.EString =  Convert.ToString(Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos)));
							Pos++;
							for(Cnt=1;Cnt<Len;Cnt++)
							{
								MyWifiConfig.WPAPassPhrase.EString +=  Convert.ToChar(ByteArrayAccess.GetByteFromBuffer(WifiBuffer,Pos));
								Pos++;
							}
						}
						Pos+=(64-Len);
						MyWifiConfig.Encryption = (ENCRYPTION_SELECT)ByteArrayAccess.GetInt32FromBuffer(WifiBuffer,Pos);
						Pos+=4;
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
				if(Init(MyWifiConfig))
				{
					return true;
				}
			}
			return false;
		}


		public override bool Init(Configuration.WiFiConfiguration config)
		{
            // The log is reopened and the connect and rebind flags are reset on every call, even
            // when the method then returns false because it is already initialized.
            WifiDataLogModule = 0;
            WifiDataLogLevel = 0;

            WifiDataLog.InitializeDataLog(20, "\\ALNEREX_DRV1\\wifi.txt");

            connect_issued = false;
            rebind_success = false;

			if(!initialized)
			{
                WifiDataLog.LogData("Initializing Wifi Ethernet Connection", WifiDataLogModule, WifiDataLogLevel);

                // Kept for the notification thread, which reads the SSID, security settings and
                // socket mode from it.
                m_config = config;
				localPort = config.Port;
				// Returns false if the saved IP text does not parse, before anything is written to
				// the registry.
				if (!System.Net.IPAddress.TryParse(config.IP.Address, out localAddress))
					return false;
				localSubnet = config.SubnetMask.Address;
				localGateway = config.Gateway.Address;
                localDNS = config.DNS.Address;
				remoteAddress = config.HostAddress.Address;
				remotePort = config.HostPort;

                // When wifi is not enabled the method still returns true but leaves initialized
                // false, so no thread or handles exist and DeInit only closes the log.
                if (config.Enable == ENABLE_SELECT.Enabled)
				{
                    enabled = true;

                  
                    //Configure the networking protocols for static IP address or DHCP.
                    try
                    {
                        WifiDataLog.LogData("Setting Configuration Values", WifiDataLogModule, WifiDataLogLevel);

                        // All writes share one try block, so an exception skips every remaining
                        // write; it is logged and initialization goes on.
                        Microsoft.Win32.Registry.SetValue(registry_key1, "IpAddress", localAddress);
                        Microsoft.Win32.Registry.SetValue(registry_key1, "Subnetmask", localSubnet);
                        Microsoft.Win32.Registry.SetValue(registry_key1, "DefaultGateway", localGateway);
                        // EnableDHCP is written as a DWORD holding the DHCP enum's numeric value.
                        Microsoft.Win32.Registry.SetValue(registry_key1, "EnableDHCP", (UInt32)m_config.DHCP, Microsoft.Win32.RegistryValueKind.DWord);
                        Microsoft.Win32.Registry.SetValue(registry_key1, "DNS", localDNS);

                        Microsoft.Win32.Registry.SetValue(registry_key2, "IpAddress", localAddress);
                        Microsoft.Win32.Registry.SetValue(registry_key2, "Subnetmask", localSubnet);
                        Microsoft.Win32.Registry.SetValue(registry_key2, "DefaultGateway", localGateway);
                        Microsoft.Win32.Registry.SetValue(registry_key2, "EnableDHCP", (UInt32)m_config.DHCP, Microsoft.Win32.RegistryValueKind.DWord);
                        Microsoft.Win32.Registry.SetValue(registry_key2, "DNS", localDNS);

                        Microsoft.Win32.Registry.SetValue(registry_key3, "IpAddress", localAddress);
                        Microsoft.Win32.Registry.SetValue(registry_key3, "Subnetmask", localSubnet);
                        Microsoft.Win32.Registry.SetValue(registry_key3, "DefaultGateway", localGateway);
                        Microsoft.Win32.Registry.SetValue(registry_key3, "EnableDHCP", (UInt32)m_config.DHCP, Microsoft.Win32.RegistryValueKind.DWord);
                        Microsoft.Win32.Registry.SetValue(registry_key3, "DNS", localDNS);

                        Microsoft.Win32.Registry.SetValue(registry_key4, "IpAddress", localAddress);
                        Microsoft.Win32.Registry.SetValue(registry_key4, "Subnetmask", localSubnet);
                        Microsoft.Win32.Registry.SetValue(registry_key4, "DefaultGateway", localGateway);
                        Microsoft.Win32.Registry.SetValue(registry_key4, "EnableDHCP", (UInt32)m_config.DHCP, Microsoft.Win32.RegistryValueKind.DWord);
                        Microsoft.Win32.Registry.SetValue(registry_key4, "DNS", localDNS);

                        Microsoft.Win32.Registry.SetValue(registry_key5, "IpAddress", localAddress);
                        Microsoft.Win32.Registry.SetValue(registry_key5, "Subnetmask", localSubnet);
                        Microsoft.Win32.Registry.SetValue(registry_key5, "DefaultGateway", localGateway);
                        Microsoft.Win32.Registry.SetValue(registry_key5, "EnableDHCP", (UInt32)m_config.DHCP, Microsoft.Win32.RegistryValueKind.DWord);
                        Microsoft.Win32.Registry.SetValue(registry_key5, "DNS", localDNS);

                        WifiDataLog.LogData("Configuration Has Been Set", WifiDataLogModule, WifiDataLogLevel);
                    }
                    catch
                    {
                        WifiDataLog.LogData("Error Writing Configuration to Registry", WifiDataLogModule, WifiDataLogLevel);
                    }

                    //Create Event Object
                    alnerex_stream = new M3060.Drivers.DriverInterface();
                    eventHandle = alnerex_stream.ALNEREX_CreateEvent("NdisNotify1");

                    //Open Adapter
                    alnerex_stream.ALNEREX_CreateFile("CFR1:");

                    //Create Monitor Notification Thread
                    run_threads = true;
                    // The thread reads m_config, eventHandle and alnerex_stream, so all three are
                    // set before it starts.
                    notificationThread = new System.Threading.Thread(new System.Threading.ThreadStart(monitor_AdapterNotification));
                    notificationThread.Start();

                    // Looks up a listed adapter now; if none is present, the rebind is left to the
                    // thread.
                    getAdapterInfo();

                    //Rebind Adapter to Protocols
                    if (adapter_present)
                    {
                        // One try, so Init returns; after a failure the notification thread
                        // rebinds on the card's next bind notification.
                        if (!rebind_success)
                        {
                            try
                            {
                                WifiDataLog.LogData("Rebinding Adpater to Protocols", WifiDataLogModule, WifiDataLogLevel);
                                adapter.RebindAdapter();
                                rebind_success = true;
                            }
                            catch
                            {
                                WifiDataLog.LogData("Error Occurred while Rebinding Adapter", WifiDataLogModule, WifiDataLogLevel);
                            }
                        }
                    }

					initialized = true;
				}
			}
			else
			{
				// A second call while initialized is refused without touching the running
				// connection.
				return false;
			}
			return true;
		}

        /// <summary>
        /// Runs on its own thread from Init(config) until run_threads is cleared. Each pass waits
        /// up to 1000 ms on the driver event. A signalled wait drains all pending notifications; a
        /// timed-out wait with no link counts toward a forced reconnect.
        /// </summary>
        void monitor_AdapterNotification()
        {
            Utilities.Unions.IO_ARRAY wrArray = new M3060.Utilities.Unions.IO_ARRAY();
            uint callback_type;
            string adapterName;
            uint num_notifies;
            uint notify_count;
            int init_connect = 1;
            uint event_return;
            int unlink_counter = 0;

            
            //Grab Config values for connecting
            string decrypt_key = Security.Encryption.Decrypt(m_config.Key.ToString());
            string decrypt_phrase = Security.Encryption.Decrypt(m_config.WPAPassPhrase.ToString());

            // 395 four-byte entries match the 1580 bytes. Notification data is written into
            // byteArray and read back through ulongArray[0], and the same buffer is reused for
            // connect requests.
            wrArray.ulongArray = new uint[395];
            wrArray.byteArray = new byte[1580];

            while (run_threads)
            {
                event_return = alnerex_stream.ALNEREX_WaitForSingleObject(eventHandle, 1000);

                // Any return other than 258 is treated as an event to process; 258 goes to the
                // idle branch below.
                if (event_return != 258)
                {
                    alnerex_stream.ALNEREX_DeviceIoControl(IOCTL_NUM_NOTIFICATIONS, null, 1, wrArray.byteArray, 0);
			    
                    // The count is read once and then one notification is fetched per pass. Each
                    // fetch overwrites the buffer with the callback type in the first 4 bytes and
                    // the adapter name as UTF-16 from byte 4.
                    for (num_notifies = wrArray.ulongArray[0], notify_count = 0; notify_count < num_notifies; notify_count++)
                    {
                        alnerex_stream.ALNEREX_DeviceIoControl(IOCTL_LAST_NOTIFICATION, null, 1, wrArray.byteArray, 0);
                        callback_type = wrArray.ulongArray[0];
                        adapterName = ByteArrayAccess.GetUnicodeString(wrArray.byteArray, 4, 512);

                        // Notifications for adapters outside the five listed names are skipped.
                        if (!InWifiList(adapterName))
                            continue;

                        switch (callback_type)
                        {
                            case (uint)NDIS_STATUS.NDIS_STATUS_MEDIA_CONNECT:
                            case (uint)NDIS_STATUS.NDIS_STATUS_MEDIA_DISCONNECT:
                            case 3: //NDIS_STATUS_MEDIA_SPECIFIC_INDICATION 
                                // These codes change no state here.
                                continue;
                            case 4: //NDIS_STATUS_ADAPTER_ADDED 
                                // Refreshes the adapter, then waits up to about 5 s for an address
                                // before starting the socket.
                                getAdapterInfo();
                                if (socket_start())
                                {
                                    WifiDataLog.LogData("Adapter: " + adapterName + " Has Established a Connection", WifiDataLogModule, WifiDataLogLevel);
                                    link_established = true;
                                }
                                break;
                            case 8://NDIS_STATUS_ADAPTER_REMOVED
                                WifiDataLog.LogData("Adapter: " + adapterName + " Has Lost Connection", WifiDataLogModule, WifiDataLogLevel);
                                link_established = false;
                                // The socket is torn down and a new connect request is sent unless
                                // one is already outstanding.
                                deinit_socket();
                                unlink_counter = 0;
                                if (!connect_issued)
                                    connectaccess(ref wrArray.byteArray, decrypt_key, decrypt_phrase);

                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_BIND_COMPLETE:
                                WifiDataLog.LogData("Adapter: " + adapterName + " Binding Successful", WifiDataLogModule, WifiDataLogLevel);
                                if (!rebind_success)
                                {

                                    // Blocks notification handling, retrying once a second until
                                    // the rebind succeeds or DeInit clears run_threads.
                                    while (!rebind_success && run_threads)
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        getAdapterInfo();
                                        if (adapter_present)
                                        {
                                            try
                                            {
                                                WifiDataLog.LogData("Rebinding Adpater to Protocols", WifiDataLogModule, WifiDataLogLevel);
                                                adapter.RebindAdapter();
                                                rebind_success = true;
                                            }
                                            catch
                                            {
                                                WifiDataLog.LogData("Error Occurred while Rebinding Adapter", WifiDataLogModule, WifiDataLogLevel);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // After a 3 s pause the adapter is refreshed and a connect is
                                    // sent if none is outstanding. Only the CW981 name starts its
                                    // socket here, and only when the connect call returned 0;
                                    // other names start it on the added notification.
                                    System.Threading.Thread.Sleep(3000);
                                    getAdapterInfo();
                                    if (!connect_issued)
                                    {
                                        init_connect = connectaccess(ref wrArray.byteArray, decrypt_key, decrypt_phrase);

                                        if (String.Compare(adapterName, "CW981", true) == 0 && init_connect == 0)
                                        {
                                            getAdapterInfo();
                                            if (socket_start())
                                                link_established = true;
                                        }
                                    }
                                }
                                break;
                            case (uint)NDIS_STATUS.NDIS_STATUS_UNBIND_COMPLETE:
                                // Unbind resets all link state, including connect_issued, so the
                                // next bind-complete or removal may connect again.
                                card_description = "";
                                adapter_present = false;
                                link_established = false;
                                connect_issued = false;
                                deinit_socket();
                                WifiDataLog.LogData("Adapter: " + adapterName + " Has Been Unbound", WifiDataLogModule, WifiDataLogLevel);
                                break;
                            case 64: //NDIS_STATUS_ADDRESS_CHANGE 
                            default:
                                continue;
                        }
                    }
                }
                else
                {
                    // Only timeouts while unlinked are counted. With the 1000 ms wait, the 11th
                    // counted timeout (about 11 s) clears the adapter flags and resends the
                    // connect request even if one was already issued.
                    if (!link_established)
                    {
                        unlink_counter ++;

                        if (unlink_counter > 10)
                        {
                            unlink_counter = 0;
                            card_description = "";
                            adapter_present = false;

                            connectaccess(ref wrArray.byteArray, decrypt_key, decrypt_phrase);
                        }
                    }
                }
            }
		}
		
		/// <summary>
		/// Order matters: run_threads is cleared and the event set so the waiting thread wakes and
		/// exits, and Join waits for it before the handles it uses are closed. The flags are
		/// cleared even when not initialized.
		/// </summary>
		public override bool DeInit()
		{
            if (initialized)
            {
                run_threads = false;
                alnerex_stream.ALNEREX_SetEvent(eventHandle);
                notificationThread.Join();
                alnerex_stream.ALNEREX_CloseHandle(eventHandle);
                alnerex_stream.ALNEREX_CloseHandle();
                deinit_socket();
            }
                     
			initialized = false;
            enabled = false;
            
            WifiDataLog.DeinitializeDataLog();

			return true;
		}

        /// <summary>
        /// Case-insensitive match against the five card names that also name the registry keys.
        /// </summary>
        bool InWifiList(string name)
        {
            bool list_flag = false;

            if (String.Compare(name, "WLAGS46F1", true) == 0)
                list_flag = true;
            else if (String.Compare(name, "P5001", true) == 0)
                list_flag = true;
            else if (String.Compare(name, "AMWL54G1", true) == 0)
                list_flag = true;
            else if (String.Compare(name, "ISLP21", true) == 0)
                list_flag = true;
            else if (String.Compare(name, "CW981", true) == 0)
                list_flag = true;

            return list_flag;
        }

        /// <summary>
        /// Unlisted names leave card_description unchanged; two of the names map to the same text.
        /// </summary>
        void SetCardDescription(string name)
        {
            if (String.Compare(name, "WLAGS46F1", true) == 0)
                card_description = "Linksys WCF54G";
            else if (String.Compare(name, "P5001", true) == 0)
                card_description = "Socket P500";
            else if (String.Compare(name, "AMWL54G1", true) == 0)
                card_description = "AmbiCom WL54-CF";
            else if (String.Compare(name, "ISLP21", true) == 0)
                card_description = "AmbiCom WL100C-CF";
            else if (String.Compare(name, "CW981", true) == 0)
                card_description = "AmbiCom WL100C-CF";
        }
          
        /// <summary>
        /// Scans all enumerated adapters; when several are listed, the last one wins. If none
        /// matches, adapter and adapter_present keep their earlier values.
        /// </summary>
        public void getAdapterInfo()
        {
            m_AdapterCollection = OpenNETCF.Net.Networking.GetAdapters();
            for (int index = 0; index < m_AdapterCollection.Count; index++)
            {
                if (InWifiList(m_AdapterCollection[index].Name))
                {
                    adapter = m_AdapterCollection[index];
                    SetCardDescription(adapter.Name);
                    adapter_present = true;
                    // localAddress follows the adapter's current address, replacing the configured
                    // one.
                    localAddress = System.Net.IPAddress.Parse(adapter.CurrentIpAddress);
                }
            }
        }

        /// <summary>
        /// Builds a 1580-byte connect request and sends it with control code 3. Layout:
        /// infrastructure at 0, authentication at 4, privacy at 8, encryption at 12, key index at
        /// 16, SSID as UTF-16 from 20, adapter name from 540, and key or passphrase from 1060.
        /// Returns the driver result, or -1 with nothing sent when no adapter is known.
        /// </summary>
        int connectaccess(ref byte[] writeArray, string dkey, string dphrase)
        {
            int retval = -1;

            if (adapter != null)
            {
                WifiDataLog.LogData("Attempting to Connect to Access Point: " + m_config.Ssid, WifiDataLogModule, WifiDataLogLevel);

                Utilities.ByteArrayAccess.AddInt32ToBuffer(ref writeArray, (int)m_config.Infrastructure, 0);
                Utilities.ByteArrayAccess.AddInt32ToBuffer(ref writeArray, (int)m_config.Authentication, 4);
                Utilities.ByteArrayAccess.AddUInt32ToBuffer(ref writeArray, (uint)m_config.Privacy, 8);
                Utilities.ByteArrayAccess.AddInt32ToBuffer(ref writeArray, (int)m_config.Encryption, 12);
                // Key index is sent zero-based: a configured 1 is sent as 0.
                Utilities.ByteArrayAccess.AddUInt32ToBuffer(ref writeArray, (m_config.Keyindex - 1u), 16);

                System.Text.Encoding.Unicode.GetBytes(m_config.Ssid, 0, m_config.Ssid.Length, writeArray, 20);
                System.Text.Encoding.Unicode.GetBytes(adapter.Name, 0, adapter.Name.Length, writeArray, 540);

                // WPA_PSK sends the decrypted passphrase; every other privacy setting sends the
                // decrypted key.
                if (m_config.Privacy == M3060.Configuration.PRIVACY_SELECT.WPA_PSK)
                    System.Text.Encoding.Unicode.GetBytes(dphrase, 0, dphrase.Length, writeArray, 1060);
                else
                    System.Text.Encoding.Unicode.GetBytes(dkey, 0, dkey.Length, writeArray, 1060);

                retval = alnerex_stream.ALNEREX_DeviceIoControl(IOCTL_NUM_NOTIFICATIONS + IOCTL_LAST_NOTIFICATION, writeArray, 1580, null, 0);
                // Marked as issued whatever the driver returned.
                connect_issued = true;
            }
            else
                WifiDataLog.LogData("adapter is null in connect call", WifiDataLogModule, WifiDataLogLevel);

            return retval;
        }

        bool socket_start()
        {
            bool has_address = false;

            int timeout = 50;

            while (!has_address && run_threads && timeout > 0)
            {
                if(adapter != null)
                    if (String.Compare(adapter.CurrentIpAddress, "0.0.0.0") != 0)
                        has_address = true;

                timeout--;
                System.Threading.Thread.Sleep(100);

                getAdapterInfo();
            }

            //Initialize Socket
            if (adapter != null && String.Compare(adapter.CurrentIpAddress, "0.0.0.0") != 0)
            {
                // An already open socket is left as it is and still reported as success.
                if (!socket_initialized)
                {
                    if (m_config.SocketMode == SOCKET_MODE.Server)
                    {
                        init_socket(true, true, WifiDataLog);
                    }
                    else if (m_config.SocketMode == SOCKET_MODE.Client)
                    {
                        init_socket(false, true, WifiDataLog);
                    }
                }
                return true;
            }
            return false;
        }
	}
}
