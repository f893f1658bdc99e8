using LastVersionUA.Interfaces;

namespace LastVersionUA.Models
{
    /// <summary>
    /// Plain Wi-Fi network description passed between the platform Wi-Fi service and the app.
    /// </summary>
    public class WiFiNetwork : IWiFiNetwork
    {
        public string Ssid { get; set; }
        public string Password { get; set; }
        public double Signal { get; set; }
        public TypeAuthentification TypeAuthentification { get; set; }
        public ConnectivityType ConnectivityType { get; set; }
    }
}
