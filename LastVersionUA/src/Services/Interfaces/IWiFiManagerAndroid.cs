/*
 * Wi-Fi control with every IWiFi operation plus extras: suggestion requests, adding a network, and
 * binding the process to a connected network or to a connectivity type. It can also disconnect a
 * given network object and pass exceptions to a handler. State, toggle and binding calls are
 * synchronous; connecting, listing and opening settings return tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LastVersionUA.Interfaces;
namespace LastVersionUA.Services.Interfaces
{
    public interface IWiFiManagerAndroid
    {
        bool GetState();
        bool Enable(bool value);
        IWiFiNetwork GetCurrentNetwork();
        Task<bool> ConnectToNetworkAsync(IWiFiNetwork network);
        Task<List<IWiFiNetwork>> GetWiFiNetworksAsync();
        bool SuggestionRequest(IWiFiNetwork wiFinetwork);
        Task<bool> OpenSettingsAsync();
        bool DisconectWhithCurrentNetwork(string ssid);
        void AddWiFi(IWiFiNetwork wiFiNetwork);
        void BindProcessToConnectedNetwork(IWiFiNetwork changeWiFinetwork);
        void DisconectWhithNetwork(IWiFiNetwork network);
        void BindProcessToNetwork(ConnectivityType ConnectivityType);
        void ExceptionManager(Exception ex);
    }
}
