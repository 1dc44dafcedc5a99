/*
 * Wraps single strings in three separate types: an IP address, a WEP key and an encrypted string.
 * Each type stores the text it is given and lets it be replaced through a property, and its
 * ToString returns that text unchanged.
 */
namespace M3060.Configuration
{
    public class IpAddress
    {
        private string m_Address;
        public string Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }
        /// <summary>
        /// The address is not checked or parsed, so null or badly formed text is stored as it is,
        /// and ToString returns null in that case.
        /// </summary>
        public IpAddress(string addr)
        {
            m_Address = addr;
        }
        public override string ToString()
        {
            return m_Address;
        }
    }

    public class WepKey
    {
        private string m_Key;
        public string Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }
        public WepKey(string key)
        {
            m_Key = key;
        }
        public override string ToString()
        {
            return m_Key;
        }
    }

    public class EncryptedString
    {
        private string m_EncyrptedString;
        public string EString
        {
            get { return m_EncyrptedString; }
            set { m_EncyrptedString = value; }
        }
        /// <summary>
        /// The text is stored exactly as passed, and nothing here encrypts or decrypts it.
        /// </summary>
        public EncryptedString(string str)
        {
            m_EncyrptedString = str;
        }
        public override string ToString()
        {
            return m_EncyrptedString;
        }
    }
}
