namespace PAlpha;

/// <summary>
/// Values of AdapterTypeID in WMI's Win32_NetworkAdapter: 0 is Ethernet 802.3, 9 Wireless and 10
/// Infrared Wireless.
/// </summary>
public enum ManagementNAdapterType : ushort
{
    Ethernet802_3 = 0,
    IEEE80211Wireless = 9,
    IEEE80211Radio = 10
}
