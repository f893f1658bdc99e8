/*
 * Wi-Fi query contract: an asynchronous list of all added networks, a GetWifiNetworks method, the
 * WiFiNetworks list and a read-only CheckWiFi flag.
 */
using LastVersionUA.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LastVersionUA.Services.Interfaces
{
    public interface IWiFiTest
    {
        Task<List<WiFiNetwork>> GetAllAddedWiFiInfoAsync();
        void GetWifiNetworks();
        List<WiFiNetwork> WiFiNetworks { get; }
        bool CheckWiFi { get;}
    }
}
