/*
 * Describes a Wi-Fi network by SSID, password, signal, authentication type and connectivity type.
 * The authentication enum makes Open an alias of None and Wlan2 an alias of WPA2.
 */
namespace LastVersionUA.Interfaces
{
    public interface IWiFiNetwork
    {
        string Ssid { get; set; }
        string Password { get; set; }
        double Signal { get; set; }
        TypeAuthentification TypeAuthentification { get; set; }
        ConnectivityType ConnectivityType { get; set; }
    }
    public enum TypeAuthentification
    {
        WEP,
        WPA,
        WPA2,
        WPA3,
        None,
        Open = None,
        Wlan2 = WPA2
    }
}
