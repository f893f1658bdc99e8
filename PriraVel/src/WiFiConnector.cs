/*
 * Connects the app to one chosen Wi-Fi network through Android's network request API and binds the
 * whole process to it. A caller first sets the target with SetChangeFineNetwork. ConnectWifi then
 * builds a network specifier from the target's SSID and password and requests the network with a
 * callback. When the network becomes available, the process is bound to it, and a background loop
 * watches until the device leaves that SSID. The unavailable handler then unregisters the callback
 * and rebinds the process. Static members share the connectivity manager, logger and flags across
 * instances.
 */
using Android.Net;
using Android.OS;
using NLog;
using System;
using System.Threading.Tasks;
using Android.Net.Wifi;
using LastVersionUA.Models;
using Java.Lang;
using LastVersionUA.Interfaces;
using Application = Android.App.Application;
using static LastVersionUA.App;

namespace PriraVel
{
    public class WiFiConnector
    {
        private bool isConnected = false;
        private readonly WiFiManager wiFiManager;

        public static bool networkUnavailableIsActivated { get; set; } = false;
        public NetworkCallback _networkCallback { get; set; }

        public bool IsConnected { get => isConnected; protected set => isConnected = value; }

        /// <summary>
        /// Set true when the requested network is lost or left, and reset to false when a new
        /// connection is requested.
        /// </summary>
        public static bool CancelActivated { get; set; }
        public IWiFiNetwork ChangeWiFinetwork { get; private set; }
        public static NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created once at type initialisation from the application context, and shared by both the
        /// static and the instance methods.
        /// </summary>
        public static ConnectivityManager _wifiManager = (ConnectivityManager)Application.Context.GetSystemService(Android.Content.Context.ConnectivityService);

        public WiFiConnector(WiFiManager calwiFiManager)
        {
            wiFiManager = calwiFiManager;
        }

        public void SetChangeFineNetwork(IWiFiNetwork changeWiFinetwork)
        {
            ChangeWiFinetwork = changeWiFinetwork;
        }

        /// <summary>
        /// SetChangeFineNetwork must be called first, because ChangeWiFinetwork is read here and by
        /// the watch loop.
        /// </summary>
        [System.Obsolete]
        public void ConnectWifi()
        {
            CancelActivated = false;

            _networkCallback = new NetworkCallback()
            {
                NetworkAvailable = network =>
                {
                    // If OnAvailable fires again while already connected, the unavailable path
                    // runs first, which unregisters the callback and rebinds. Only then is
                    // IsConnected set again and the new network bound.
                    if(IsConnected)
                        _networkCallback.OnUnavailable();

                    IsConnected = true;
                    
                    ((ConnectivityManager)MainActivity.CurrentMainActivity.GetSystemService(Android.Content.Context.ConnectivityService)).BindProcessToNetwork(network);

                    // Polls every 100 ms on a pool thread while the connection is marked up,
                    // GetState() returns true and the current SSID still equals the target. Once
                    // any of these fails while IsConnected is still true, it invokes the
                    // unavailable handler directly.
                    Task.Run(() =>
                    {
                        while (IsConnected && (wiFiManager.GetState() && ChangeWiFinetwork.Ssid == wiFiManager.GetCurrentNetwork().Ssid))
                        {
                            Task.Delay(100).Wait();
                        }
                        if(IsConnected)
                            _networkCallback?.NetworkUnavailable?.Invoke();
                    });
                },

                NetworkUnavailable = () =>
                {
                    // Marks the link down and flags cancellation, then removes the callback so
                    // that no further events arrive for this request.
                    IsConnected = false;

                    CancelActivated = true;

                    _wifiManager.UnregisterNetworkCallback(_networkCallback);
                    var conManager = (ConnectivityManager)MainActivity.CurrentMainActivity.GetSystemService(Android.Content.Context.ConnectivityService);
                    
                    // Above API 29 (Android 10), the process is rebound to the system's active
                    // network. On API 29 and below, it waits one second and clears the binding
                    // with null, which returns to default routing.
                    if((int)Build.VERSION.SdkInt > (int)BuildVersionCodes.Q)
                    {
                        conManager.BindProcessToNetwork(_wifiManager.ActiveNetwork);
                    }
                    else
                    {
                        Thread.Sleep(1000);
                        conManager.BindProcessToNetwork(null);
                    }
                }
            };

            WifiNetworkSpecifier.Builder x;

            // Open networks, or any network with a null or empty password, get an SSID-only
            // specifier, so a WPA2 network without a password is requested that way too. WEP also
            // gets SSID only. Wlan2 and every unmatched type get a WPA2 passphrase.
            if (ChangeWiFinetwork.TypeAuthentification == TypeAuthentification.Open ||
               ChangeWiFinetwork.Password == null || ChangeWiFinetwork.Password == "")
            {
                x = new WifiNetworkSpecifier.Builder()
                                            .SetSsid(ChangeWiFinetwork.Ssid);
            }
            else if (ChangeWiFinetwork.TypeAuthentification == TypeAuthentification.Wlan2)
            {
                x = new WifiNetworkSpecifier.Builder()
                                            .SetSsid(ChangeWiFinetwork.Ssid)
                                            .SetWpa2Passphrase(ChangeWiFinetwork.Password);
            }
            else if (ChangeWiFinetwork.TypeAuthentification == TypeAuthentification.WEP)
            {
                x = new WifiNetworkSpecifier.Builder()
                                            .SetSsid(ChangeWiFinetwork.Ssid);
            }
            else
            {
                x = new WifiNetworkSpecifier.Builder()
                                            .SetSsid(ChangeWiFinetwork.Ssid)
                                            .SetWpa2Passphrase(ChangeWiFinetwork.Password);
            }
            
            // Removing the Internet capability means the system will not require the chosen Wi-Fi
            // network to reach the internet before matching it.
            var request = new NetworkRequest.Builder()
                                            .AddTransportType(TransportType.Wifi)
                                            .RemoveCapability(NetCapability.Internet)
                                            .SetNetworkSpecifier(x.Build())
                                            .Build();

            // Returns without waiting: the connection result arrives later through the callback
            // delegates above.
            _wifiManager.RequestNetwork(request, _networkCallback);

            CancelActivated = false;
        }

        /// <summary>
        /// Binds the process to a network of the given type on API 29 and newer, and does nothing
        /// on older versions. Any exception is logged rather than thrown.
        /// </summary>
        public static void BindProcessToActiveNetwork(
                LastVersionUA.Interfaces.ConnectivityType connectivityType = LastVersionUA.Interfaces.ConnectivityType.Wifi)
        {
            try
            {
                if (_wifiManager != null && (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q)
                {
                    CustomLogger.Info("BindProcessToNetwork");

                    var networkList = _wifiManager.GetAllNetworks();
                    Android.Net.Network network = null;

                    if(connectivityType == LastVersionUA.Interfaces.ConnectivityType.Wifi)
                    {
                        // Checks every network and keeps the last one whose legacy type number
                        // equals the enum's numeric value. If none matches, network stays null and
                        // the binding is cleared.
                        for (int i = 0; i < networkList.Length; i++)
                        {
                            if ((int)_wifiManager.GetNetworkInfo(networkList[i]).Type == (int)connectivityType)
                            {
                                network = networkList[i];
                            }
                        }
                        _wifiManager.BindProcessToNetwork(network);
                    }
                    else if(connectivityType == LastVersionUA.Interfaces.ConnectivityType.Unknown)
                    {
                        // Unknown clears any binding. Other types leave the binding unchanged.
                        _wifiManager.BindProcessToNetwork(null);
                    }
                }
            }
            catch (System.Exception e)
            {
                CustomLogger.Error(e.Message);
            }
        }
        /// <summary>
        /// On API 29 and newer, unregistering the callback releases this instance's network
        /// request. Any exception is logged and not thrown.
        /// </summary>
        public void DisconnectWifi()
        {
            try
            {
                if (_networkCallback != null && _wifiManager != null && (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q)
                {
                    CustomLogger.Info("UnregisterNetworkCallback");
                    _wifiManager.UnregisterNetworkCallback(_networkCallback);
                }
            }
            catch (System.Exception e)
            {
                CustomLogger.Error(e.Message);
            }
        }
        /// <summary>
        /// Forwards the platform's OnAvailable and OnUnavailable events to assignable delegates,
        /// logging any exception from them instead of rethrowing it.
        /// </summary>
        public class NetworkCallback : ConnectivityManager.NetworkCallback
        {
            private readonly NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
            public bool NetworkConnectProgramaticaly { get; set; } = false;

            public Action<Network> NetworkAvailable { get; set; }
            public Action NetworkUnavailable { get; set; }
            public bool onAvailabel { get; private set; } = false;

            public NetworkCallback() : base()
            {
            }

            public override void OnAvailable(Network network)
            {
                try
                {
                    base.OnAvailable(network);
                    NetworkAvailable?.Invoke(network);
                    // Set only after the delegate runs, so it stays unchanged if the delegate
                    // throws.
                    NetworkConnectProgramaticaly = true;
                }
                catch (System.Exception e)
                {
                    CustomLogger.Error(e.Message);
                }
            }

            public override void OnUnavailable()
            {
                try
                {
                    base.OnUnavailable();
                    NetworkUnavailable?.Invoke();
                    NetworkConnectProgramaticaly = false;
                }
                catch (System.Exception e)
                {
                    CustomLogger.Error(e.Message);
                }
            }
        }
    }
}
