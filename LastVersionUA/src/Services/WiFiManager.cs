using System.Collections.Generic;
using System.Threading.Tasks;
using LastVersionUA.Interfaces;
using LastVersionUA.Services.Interfaces;
using Xamarin.Forms;

namespace LastVersionUA.Services
{
    /// <summary>
    /// App-side Wi-Fi access: every call goes to the platform Wi-Fi service registered for
    /// IWiFiManagerAndroid.
    /// </summary>
    public class WiFiManager
    {
        /// <summary>
        /// Looked up on each use, so the platform service registered after App's start is found.
        /// </summary>
        public IWiFiManagerAndroid AndroidWiFiManager => DependencyService.Get<IWiFiManagerAndroid>();

        public bool GetState() => AndroidWiFiManager.GetState();

        public IWiFiNetwork GetCurrentNetwork() => AndroidWiFiManager.GetCurrentNetwork();

        public Task<bool> ConnectToNetworkAsync(IWiFiNetwork network) => AndroidWiFiManager.ConnectToNetworkAsync(network);

        public Task<List<IWiFiNetwork>> GetWiFiNetworksAsync() => AndroidWiFiManager.GetWiFiNetworksAsync();

        public Task<bool> OpenSettingsAsync() => AndroidWiFiManager.OpenSettingsAsync();

        public bool DisconectWhithCurrentNetwork(string ssid) => AndroidWiFiManager.DisconectWhithCurrentNetwork(ssid);
    }
}
