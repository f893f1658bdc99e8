/*
 * Network transport kinds numbered up from zero. Vpn is pinned at 17, WiFi aliases Wifi, and
 * Unknown is -1.
 */
namespace LastVersionUA.Interfaces
{
    public enum ConnectivityType
    {
        Mobile,
        Wifi,
        MobileMms,
        MobileSupl,
        MobileDun,
        MobileHipri,
        Wimax,
        Bluetooth,
        Dummy,
        Ethernet,
        Internet,
        Vpn = 17,
        WiFi = Wifi,
        Unknown = -1
    }
}
