namespace M3060.Communications
{
    /// <summary>
    /// Notification codes of the CFR1: network notification driver (first word of IOCTL 2's
    /// reply). The connect, bind and unbind codes are those PrintWifi tests; the
    /// other three are the NDIS error statuses.
    /// </summary>
    public enum NDIS_STATUS : uint
    {
        NDIS_STATUS_MEDIA_CONNECT = 1,
        NDIS_STATUS_MEDIA_DISCONNECT = 2,
        NDIS_STATUS_BIND_COMPLETE = 16,
        NDIS_STATUS_UNBIND_COMPLETE = 32,
        NDIS_STATUS_CLOSING = 0xC0010002,
        NDIS_STATUS_BAD_VERSION = 0xC0010004,
        NDIS_STATUS_OPEN_FAILED = 0xC0010017
    }
}
