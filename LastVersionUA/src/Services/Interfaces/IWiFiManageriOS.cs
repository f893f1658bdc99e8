/*
 * A reduced Wi-Fi set: read state, get the current network, connect, list networks, open settings
 * and disconnect by SSID. Unlike IWiFi, it has no Enable method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LastVersionUA.Interfaces;

namespace LastVersionUA.Services.Interfaces
{
    public interface IWiFiManageriOS
    {
        bool GetState();
        IWiFiNetwork GetCurrentNetwork();
        Task<bool> ConnectToNetworkAsync(IWiFiNetwork network);
        Task<List<IWiFiNetwork>> GetWiFiNetworksAsync();
        Task<bool> OpenSettingsAsync();
        bool DisconectWhithCurrentNetwork(string ssid);
    }
}
