/*
 * Scans for nearby Wi-Fi networks and collects them into a static list shared by every instance.
 * GetWifiNetworks registers a broadcast receiver and starts a scan. When results arrive, the
 * receiver refills the list and sets checkWiFi. GetAllAddedWiFiInfoAsync drives this: it polls
 * that flag while Power is true and retries a few times when the result is empty.
 */
using Android.Content;
using Android.Net.Wifi;
using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriraVel
{
    public class WiFi
    {
        private readonly Context context;

        /// <summary>
        /// Static so that the nested receiver can read the scan results from it.
        /// </summary>
        private static WifiManager wifi = null;

        private WifiReceiver wifiReceiver;

        public static bool Power { get; set; } = false;
        public static List<IWiFiNetwork> wiFiNetworks { get; set; } = new List<IWiFiNetwork>();

        public static bool checkWiFi { get; set; } = false;
        public bool CheckWiFi => checkWiFi; 
        public List<IWiFiNetwork> WiFiNetworks => wiFiNetworks;

        public int CountIn { get; private set; } = 0;

        /// <summary>
        /// Clears the shared list and flag, because they are static and outlive earlier instances.
        /// </summary>
        public WiFi(Context ctx)
        {
            wiFiNetworks.Clear();
            checkWiFi = false;

            context = ctx;
        }

        public WiFi()
        {
            context = Android.App.Application.Context;
        }

        [System.Obsolete]
        public void GetWifiNetworks()
        {
            checkWiFi = false;
            wiFiNetworks = new List<IWiFiNetwork>();
            wifi = (WifiManager)context.GetSystemService(Context.WifiService);

            wifiReceiver = new WifiReceiver();

            context.RegisterReceiver(wifiReceiver, new IntentFilter(WifiManager.ScanResultsAvailableAction));
            
            wifi.StartScan();
        }

        [System.Obsolete]
        public async Task<List<IWiFiNetwork>> GetAllAddedWiFiInfoAsync()
        {
            GetWifiNetworks();

            int timer = 0;

            // Waits 900 ms, then polls every 100 ms up to 50 times (about 5 s more) until the
            // receiver sets checkWiFi. Polling is skipped or ends as soon as Power is false.
            await Task.Delay(900);

            while ((!CheckWiFi && timer < 50) && Power)
            {
                timer++;
                await Task.Delay(100);
            }
            checkWiFi = false;
            // Retries only when the poll timed out (timer reached 50) with no networks and Power
            // still true. CountIn caps this at four retries, each after a 500 ms pause. The
            // recursive result is unused, but the retry fills the same static list that is
            // returned below.
            if (WiFiNetworks.Count == 0 && CountIn < 4 && timer == 50 && Power)
            {
                CountIn++;
                await Task.Delay(500);
                await GetAllAddedWiFiInfoAsync();
            }
            else 
            { 
                CountIn = 0; 
            }
            
            // Power is cleared on every exit, so callers must set it true again before the next
            // call, or polling is skipped.
            Power = false;
            
            return WiFiNetworks;
        }

        private class WifiReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Each broadcast replaces the whole list. Results with a null or empty SSID are
                // left out, and the signal is bucketed into levels 0 to 3.
                WiFi.wiFiNetworks.Clear();

                foreach (ScanResult n in WiFi.wifi.ScanResults)
                {
                    if (n.Ssid != null && n.Ssid != "")
                    {
                        WiFi.wiFiNetworks.Add(new WiFiNetwork
                        {
                            Ssid = n.Ssid,
                            Signal = WifiManager.CalculateSignalLevel(n.Level, 4),
                            TypeAuthentification = WiFiManager.GetAuthentification(n.Capabilities)
                        });
                    }
                }

                checkWiFi = true;
            }
        }
    }
}
