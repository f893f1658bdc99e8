/*
 * Wi-Fi control: read and toggle the radio, get the current network, connect, list networks, open
 * settings and disconnect by SSID. Connecting, listing and opening settings return tasks.
 */
using LastVersionUA.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LastVersionUA.Services.Interfaces
{
    public interface IWiFi
    {
        bool GetState();
        bool Enable(bool value);
        IWiFiNetwork GetCurrentNetwork();
        Task<bool> ConnectToNetworkAsync(IWiFiNetwork network);
        Task<List<IWiFiNetwork>> GetWiFiNetworksAsync();
        Task<bool> OpenSettingsAsync();
        bool DisconectWhithCurrentNetwork(string ssid);
    }
}
