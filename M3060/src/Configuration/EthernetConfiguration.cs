/*
 * Holds the wired network settings as plain fields behind get/set properties. Each setter stores
 * its value as given, with no checks and no link between fields. Nothing here stops a DHCP flag
 * from coexisting with a fixed IP, or makes the socket mode rule out the unused port.
 */
using System;

namespace M3060.Configuration
{
    /// <summary>
    /// Ethernet Configuration
    /// </summary>
    public class EthernetConfiguration
    {
        IpAddress m_IP = new IpAddress("192.168.0.1");
        IpAddress m_SubnetMask = new IpAddress("255.255.255.0");
        IpAddress m_Gateway = new IpAddress("0.0.0.0");
        /// <summary>
        /// DHCP, Enable and SocketMode have no initializer, so a new object holds each enum's zero
        /// value, default(T). That is an unnamed value if the enum defines no member equal to 0.
        /// </summary>
        ENABLE_SELECT m_DHCP;
        ENABLE_SELECT m_Enable;
        /// <summary>
        /// Port and HostPort are UInt16, so they hold 0 to 65535. Both start at 10001, so a device
        /// and a host left on defaults use the same port number.
        /// </summary>
        UInt16 m_Port = 10001;
        SOCKET_MODE m_SocketMode;
        IpAddress m_HostAddress = new IpAddress("192.168.0.20");
        UInt16    m_HostPort = 10001;
        IpAddress m_DNS = new IpAddress("0.0.0.0");

        // Entire structure is private
        // Properties provide access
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
    }
}
