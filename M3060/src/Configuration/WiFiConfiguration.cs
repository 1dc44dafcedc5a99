/*
 * Holds the wireless network settings: the same IP, port, host, DNS and socket fields as the wired
 * settings, plus the radio settings (network name, infrastructure, authentication, privacy, key
 * index, WEP key, WPA passphrase and encryption). Every property stores or returns its field
 * directly, with no checks. Nothing ties Privacy to Key or Encryption to WPAPassPhrase, so whoever
 * reads this object decides which fields apply to the chosen security mode.
 */
using System;

namespace M3060.Configuration
{
    /// <summary>
    /// WiFi Configuration
    /// </summary>
    public class WiFiConfiguration
    {
        IpAddress m_IP = new IpAddress("192.168.0.3");
        IpAddress m_SubnetMask = new IpAddress("255.255.255.0");
        IpAddress m_Gateway = new IpAddress("0.0.0.0");
        /// <summary>
        /// With no initializer, DHCP, Enable and SocketMode start at their enum's zero value,
        /// default(T), like the wired settings.
        /// </summary>
        ENABLE_SELECT m_DHCP;
        ENABLE_SELECT m_Enable;
        /// <summary>
        /// UInt16 limits both ports to 0 to 65535. Both start at 10001.
        /// </summary>
        UInt16 m_Port = 10001;
        SOCKET_MODE m_SocketMode;
        IpAddress m_HostAddress = new IpAddress("192.168.0.4");
        UInt16 m_HostPort = 10001;
        IpAddress m_DNS = new IpAddress("0.0.0.0");

        /// <summary>
        /// ConfigMode, Authentication and Encryption also take their enum's zero value.
        /// Infrastructure and Privacy, below, are set to named members instead.
        /// </summary>
        WIFI_CONFIG_SELECT m_ConfigMode;
        String m_Ssid = "generic_ssid";
        INFRASTRUCTURE_SELECT m_Infrastructure = INFRASTRUCTURE_SELECT.Infrastructure;
        AUTHENTICATION_SELECT m_Authentication;
        PRIVACY_SELECT m_Privacy = PRIVACY_SELECT.WEP;
        /// <summary>
        /// Keyindex starts at 1. The setter accepts any UInt16, so a range the key slots need is
        /// not enforced here.
        /// </summary>
        UInt16 m_Keyindex = 1;
        /// <summary>
        /// Key and WPAPassPhrase are each built from the same string literal, given to their own
        /// type's constructor. Their setters replace the whole object.
        /// </summary>
        WepKey m_Key = new WepKey("r90fNqCADuPWtwDIbAplEV==");
        ENCRYPTION_SELECT m_Encryption;
        EncryptedString m_WPAPassPhrase = new EncryptedString("r90fNqCADuPWtwDIbAplEV==");

        public IpAddress IP
        {
            get { return m_IP; }
            set { m_IP = value; }
        }
        public IpAddress SubnetMask
        {
            get { return m_SubnetMask; }
            set { m_SubnetMask = value; }
        }
        public IpAddress Gateway
        {
            get { return m_Gateway; }
            set { m_Gateway = value; }
        }
        public ENABLE_SELECT DHCP
        {
            get { return m_DHCP; }
            set { m_DHCP = value; }
        }
        public ENABLE_SELECT Enable
        {
            get { return m_Enable; }
            set { m_Enable = value; }
        }
        public UInt16 Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }
        public IpAddress HostAddress
        {
            get { return m_HostAddress; }
            set { m_HostAddress = value; }
        }
        public UInt16 HostPort
        {
            get { return m_HostPort; }
            set { m_HostPort = value; }
        }
        public IpAddress DNS
        {
            get { return m_DNS; }
            set { m_DNS = value; }
        }
        public SOCKET_MODE SocketMode
        {
            get { return m_SocketMode; }
            set { m_SocketMode = value; }
        }

        public WIFI_CONFIG_SELECT ConfigMode
        {
            get { return m_ConfigMode; }
            set { m_ConfigMode = value; }
        }

        public String Ssid
        {
            get { return m_Ssid; }
            set {m_Ssid = value; }
        }

        public INFRASTRUCTURE_SELECT Infrastructure
        {
            get { return m_Infrastructure; }
            set {m_Infrastructure = value; }
        }
        public AUTHENTICATION_SELECT Authentication
        {
            get { return m_Authentication; }
            set {m_Authentication = value; }
        }


        public PRIVACY_SELECT Privacy
        {
            get { return m_Privacy; }
            set {m_Privacy = value; }
        }

        public UInt16 Keyindex
        {
            get { return m_Keyindex; }
            set {m_Keyindex = value; }
        }

        public WepKey Key
        {
            get { return m_Key; }
            set {m_Key = value; }
        }

        public EncryptedString WPAPassPhrase
        {
            get { return m_WPAPassPhrase; }
            set {m_WPAPassPhrase = value; }
        }
        
        public ENCRYPTION_SELECT Encryption
        {
            get { return m_Encryption; }
            set {m_Encryption = value; }
        }

    }
}
