using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using LastVersionUA;
using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.Services.Interfaces;
using PriraVel;
using Xamarin.Essentials;
using Xamarin.Forms;
using ConnectivityType = LastVersionUA.Interfaces.ConnectivityType;

namespace PriraVel
{
    /// <summary>
    /// Android-side Wi-Fi service. Below API 29 it drives WifiManager configurations directly; from
    /// API 29 on it goes through WiFi, WiFiConnector and network suggestions, because the older
    /// calls are restricted there.
    /// </summary>
    public class WiFiManager : IWiFiManagerAndroid
    {
        private readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        private bool isConnected;
        /// <summary>
        /// Обработчик сети WiFi
        /// </summary>
        public WiFiConnector.NetworkCallback _networkCallback { get; set; }
        /// <summary>
        /// Получить или установить значение указывающее подключённо ли устройство к WiFi сети
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            protected set { isConnected = value; }
        }
        /// <summary>
        /// Сеть с которой устройство пытается подключится 
        /// </summary>
        public IWiFiNetwork ChangeWiFinetwork { get; private set; }


        /// <summary>
        /// Script is inactive
        /// </summary>
        public bool AppSleep { get; set; }

        /// <summary>
        /// Установить или получить значение указывающее нажата кнопка "Отправить в спящий режим"
        /// </summary>
        public bool CancelActivated { get; set; }

        /// <summary>
        /// Сбрасывается после каждой попытки подключения
        /// </summary>
        public static bool cancel_Activated { get; set; }

        /// <summary>
        /// новый wifi контолер под android 11 и выше
        /// </summary>
        private WiFi wiFi;

        /// <summary>
        /// Контроллер отслеживания сети WiFi
        /// </summary>
        private WiFiConnector wifiConnector;


        /// <summary>
        /// WiFi manager
        /// </summary>
        public static WifiManager WifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);

        /// <summary>
        /// Унравляющий контоллер подключениями телефона
        /// </summary>
        public static ConnectivityManager connectivityManager = Android.App.Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager;

        public WiFiManager()
        {
            // Subscribes to a static event and is never unsubscribed, so App keeps every instance
            // alive that is created.
            App.SleepAction += App_SleepAction;
            wifiConnector = new WiFiConnector(this);
        }

        /// <summary>
        /// Событие отвечает за изменения состояния сна. Переключает переменную контролирующую состояние ивента
        /// </summary>
        /// <param name="activation">Состояние активации</param>
        private void App_SleepAction(bool activation)
        {
            // Set by the sleep event and read by the API 29+ connect loop, which stops waiting and
            // then resets it to false.
            AppSleep = activation;
        }

        /// <summary>
        /// Получить все видимые WiFi сети
        /// </summary>
        /// <returns>список WiFi сетей</returns>
        [Obsolete]
        public async Task<List<IWiFiNetwork>> GetWiFiNetworksAsync()
        {
            var networks = new List<IWiFiNetwork>();
            // В андроидах ниже 10 и 11 метод более старый
            if ((int)Build.VERSION.SdkInt < 29)
            {
                // Scan results may still be from an earlier scan, since StartScan only requests a
                // refresh and is not awaited.
                WifiManager.StartScan();// обновить доступные сети
                foreach (ScanResult network in WifiManager.ScanResults)
                {
                    networks.Add(new WiFiNetwork()
                    {
                        Ssid = network.Ssid,
                        Signal = WifiManager.CalculateSignalLevel(network.Level, 4),
                        TypeAuthentification = GetAuthentification(network.Capabilities)
                    });
                }
            }
            else // Современные устройства
            {
                wiFi = new WiFi();
                // The adapter is switched on before listing, so calling this method can turn Wi-Fi
                // on as a side effect.
                WiFi.Power = true;
                networks = await wiFi.GetAllAddedWiFiInfoAsync();
            }
            return networks;
        }

        /// <summary>
        /// Искать WiFi сеть среди видимых, пока открыта страница
        /// </summary>
        /// <param name="wiFiNetwork">Искомая сеть</param>
        /// <param name="page">Страница, во время работы которой идёт поиск</param>
        /// <returns>True - сеть найдена</returns>
        [Obsolete]
        public async Task<bool> ScanWiFiNetworkAsync(IWiFiNetwork wiFiNetwork, IStandartPage page)
        {
            try
            {
                var listWifi = new List<IWiFiNetwork>();
                // Polls up to 20 times at 500 ms, about 10 seconds. It stops early once the page
                // closes, and then falls through to the last list.
                for (int attempt = 0; attempt < 20 && page.PageIsOpen; attempt++)
                {
                    listWifi = await GetWiFiNetworksAsync();
                    if (listWifi.Any(x => x.Ssid == wiFiNetwork.Ssid))
                    {
                        return true;
                    }
                    await Task.Delay(500);
                }
                // If the page was closed before the first attempt, the list is empty and this
                // returns false.
                return listWifi.Any(x => x.Ssid == wiFiNetwork.Ssid);
            }
            catch (Exception)
            {
                // Any failure during scanning is reported as "not found" rather than thrown.
                return false;
            }
        }

        /// <summary>
        /// Определение того включен ли WiFi
        /// </summary>
        /// <param name="status">состояние WiFi</param>
        /// <returns>True - если функция выполнилась без ошибок</returns>
        [Obsolete]
        public bool Enable(bool status)
        {
            try
            {
                WifiManager wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);
                return wifiManager.SetWifiEnabled(status);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Получить состояние WiFi
        /// </summary>
        /// <returns>True - Включен</returns>
        public bool GetState()
        {
            WifiManager wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);
            string state = wifiManager.WifiState.ToString();
            // Compares the enum's name as text, so only the exact member name "Enabled" counts as
            // on.
            return state == "Enabled";
        }

        /// <summary>
        /// Получить текущую сеть WiFi
        /// </summary>
        /// <returns>Информация о текущей WiFi сети</returns>
        [Obsolete]
        public IWiFiNetwork GetCurrentNetwork()
        {
            var wifiNetwork = new WiFiNetwork
            {
                Ssid = WifiManager.ConnectionInfo.SSID.Replace("\"", ""),
                Signal = WifiManager.CalculateSignalLevel(WifiManager.ConnectionInfo.Rssi, 4)
            };
            var scanResult = WifiManager.ScanResults.FirstOrDefault(x => x.Ssid == wifiNetwork.Ssid);
            if (scanResult != null)
            {
                wifiNetwork.TypeAuthentification = GetAuthentification(scanResult.Capabilities);
            }
            else
            {
                // A network missing from the scan results is assumed to be WPA2.
                wifiNetwork.TypeAuthentification = TypeAuthentification.WPA2;
            }
            return wifiNetwork;
        }

        /// <summary>
        /// Подключится к WiFi сети
        /// </summary>
        /// <param name="network">Сеть WiFi</param>
        /// <returns>True - Если все прошло без ошибок</returns>
        [Obsolete]
        public async Task<bool> ConnectToNetworkAsync(IWiFiNetwork network)
        {
            // Legacy WifiConfiguration and ConnectionInfo use quoted SSIDs, so the quoted forms
            // are built for comparison and for the API 29 and lower path.
            string formattedSsid = "\"" + network.Ssid + "\"";
            string formattedPassword = "\"" + network.Password + "\"";

            var isconnect = false;
            // The auth type detected from the scan results overrides the caller's value, which is
            // mutated in place.
            if (WifiManager.ScanResults.FirstOrDefault(n => n.Ssid == network.Ssid) != null)
            {
                network.TypeAuthentification = GetAuthentification(WifiManager.ScanResults.FirstOrDefault(n => n.Ssid == network.Ssid).Capabilities);
            }

            if ((int)Build.VERSION.SdkInt < 29)
            {
                // Must be set before ConnectWiFiAsync, because EnableNetworkIdAsync binds the
                // callback to ChangeWiFinetwork.
                ChangeWiFinetwork = network;
                return await Task.Run(()=>ConnectWiFiAsync(formattedSsid, formattedPassword, network.TypeAuthentification));
            }

            if (WifiManager.ConnectionInfo.SSID != formattedSsid)
            {
                wifiConnector.SetChangeFineNetwork(network);
                wifiConnector.ConnectWifi();
                // Waits up to 100 × 500 ms, about 50 seconds. It stops early on success, on
                // cancel, on app sleep, or when Wi-Fi is switched off.
                for (int timer = 0; timer < 100; timer++)
                {
                    if (wifiConnector.IsConnected || WiFiConnector.CancelActivated || AppSleep || !GetState())
                    {
                        break;
                    }
                    await Task.Delay(500);
                }
                AppSleep = false;
                isconnect = wifiConnector.IsConnected;
                if (!isconnect)
                {
                    // On timeout or cancel, the unavailable handler runs so the callback is
                    // unregistered and the process binding is cleared.
                    wifiConnector._networkCallback.NetworkUnavailable();
                }
            }
            else
            {
                // Already on the target SSID, so nothing needs to be done.
                isconnect = true;
            }
            // The static cancel flag is reset after every attempt, whatever the outcome.
            cancel_Activated = false;
            return isconnect;
        }

        /// <summary>
        /// Отправляет запрос на подключение к WiFi сети
        /// </summary>
        /// <param name="wiFinetwork">Сеть WiFi</param>
        /// <returns>True - Если все прошло без ошибок</returns>
        public bool SuggestionRequest(IWiFiNetwork wiFinetwork)
        {
            try
            {
                var builder = new WifiNetworkSuggestion.Builder()
                .SetSsid(wiFinetwork.Ssid);
                if (wiFinetwork.TypeAuthentification != TypeAuthentification.Open && !string.IsNullOrEmpty(wiFinetwork.Password))
                {
                    builder.SetWpa2Passphrase(wiFinetwork.Password);
                }
                var network = builder.Build();

                var list = new List<WifiNetworkSuggestion>();
                list.Add(network);

                var suggestionsList = list as IList<WifiNetworkSuggestion>;
                WifiManager wifiManager = Android.App.Application.Context.GetSystemService(Context.WifiService) as WifiManager;
                wifiManager.AddNetworkSuggestions(suggestionsList);
                // Success means the SSID is now in the app's suggestion list, not that the device
                // is connected.
                return wifiManager.NetworkSuggestions.FirstOrDefault(x => x.Ssid == wiFinetwork.Ssid) != null;

            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Подключиться ко WiFi сети
        /// </summary>
        /// <param name="formatedSSID">имя сети, установленное в кавычки</param>
        /// <param name="formatedPasword">пароль от сети, установленное в кавычки</param>
        /// <param name="typeAuthentification">тип аунтификации</param>
        /// <returns>True - подключен</returns>
        [Obsolete]
        private bool ConnectWiFiAsync(string formatedSSID, string formatedPasword, TypeAuthentification typeAuthentification)
        {
            var isconnect = false;
            int networdID = -1;
            // The last configuration with the same quoted SSID is used when there are duplicates.
            var conectwifi = WifiManager.ConfiguredNetworks.LastOrDefault(n => n.Ssid == formatedSSID);
            if (conectwifi != null)
            {
                networdID = conectwifi.NetworkId;
                EnableNetworkIdAsync(networdID, formatedSSID);
                // Always sleeps the full 20 × 500 ms, about 10 seconds. Only the last check's
                // result survives, and this is rechecked just below anyway.
                for (int i = 0; i < 20; i++)
                {
                    Thread.Sleep(500);
                    isconnect = WifiManager.ConnectionInfo.SSID == formatedSSID && Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
                }
            }

            if (WifiManager.ConnectionInfo.SSID == formatedSSID && Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                isconnect = true;
            }
            else
            {
                // Reached when the existing configuration did not connect, or none existed, so a
                // fresh configuration is added.
                networdID = AddNewNetworkAsync(formatedSSID, formatedPasword, typeAuthentification);
               
                // AddNetwork returns -1 when it rejects the configuration.
                if (networdID == -1)
                {
                    return false;
                }
                EnableNetworkIdAsync(networdID, formatedSSID);
                // The fixed wait for a new configuration is shorter: 8 × 500 ms, about 4 seconds.
                for (int i = 0; i < 8; i++)
                {
                    Thread.Sleep(500);
                    isconnect = WifiManager.ConnectionInfo.SSID == formatedSSID && Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
                }

            }
            return isconnect;
        }

        /// <summary>
        /// Создает информацию о новой сети добавляет в конфигурацию телефона и сохраняет её
        /// </summary>
        /// <param name="formatedSSID">имя сети, установленное в кавычки</param>
        /// <param name="formatedPasword">пароль от сети, установленное в кавычки</param>
        /// <param name="typeAuthentification">тип аунтификации</param>
        /// <returns>ID добавленной сети</returns>
        [Obsolete]
        private int AddNewNetworkAsync(string formatedSSID, string formatedPasword, TypeAuthentification typeAuthentification)
        {
            WifiConfiguration networkConfig = CreateNetworkConfig(formatedSSID, formatedPasword, typeAuthentification);
            int networkID = WifiManager.AddNetwork(networkConfig);
            WifiManager.SaveConfiguration();
            return networkID;
        }

        /// <summary>
        /// Создает информацию о новой сети
        /// </summary>
        /// <param name="formatedSSID">имя сети, установленное в кавычки</param>
        /// <param name="formatedPasword">пароль от сети, установленное в кавычки</param>
        /// <param name="typeAuthentification">тип аунтификации</param>
        /// <returns>Информация о сети</returns>
        [Obsolete]
        private WifiConfiguration CreateNetworkConfig(string formatedSSID, string formatedPasword, TypeAuthentification typeAuthentification)
        {
            WifiConfiguration networkConfig = new WifiConfiguration
            {
                Ssid = formatedSSID
            };

            if (typeAuthentification == TypeAuthentification.Open)
            {
                // Open network: no key management.
                networkConfig.AllowedKeyManagement.Set((int)KeyManagementType.None);
            }
            else if (typeAuthentification == TypeAuthentification.WEP)
            {
                networkConfig.WepKeys[0] = formatedPasword;
                networkConfig.WepTxKeyIndex = 0;
                networkConfig.Priority = 40;

                networkConfig.AllowedKeyManagement.Set((int)KeyManagementType.None);
                networkConfig.AllowedProtocols.Set((int)ProtocolType.Rsn);
                networkConfig.AllowedProtocols.Set((int)ProtocolType.Wpa);

                networkConfig.AllowedAuthAlgorithms.Set((int)AuthAlgorithmType.Open);
                networkConfig.AllowedAuthAlgorithms.Set((int)AuthAlgorithmType.Shared);

                networkConfig.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Ccmp);
                networkConfig.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Tkip);

                networkConfig.AllowedGroupCiphers.Set((int)GroupCipherType.Wep40);
                networkConfig.AllowedGroupCiphers.Set((int)GroupCipherType.Wep104);
            }
            else // WPA, WPA2
            {
                // Quoted passphrase; the legacy API treats a quoted PSK as ASCII text.
                networkConfig.PreSharedKey = formatedPasword;
            }

            return networkConfig;
        }

        /// <summary>
        /// Включить WiFi чачти
        /// </summary>
        /// <param name="addNetwork">ID WiFi сети</param>
        /// <param name="formatedSSID">имя сети, установленное в кавычки</param>
        /// <returns></returns>
        [Obsolete]
        private bool EnableNetworkIdAsync(int addNetwork, string formatedSSID)
        {
            bool isConnect = false;
            // Retries EnableNetwork up to 10 times, 1 second apart.
            int currentCouont = 0;
            WifiManager.StartScan();
            // A fresh callback is created and registered once for all retries, and the order
            // matters: it must exist before RegisterDefaultNetworkCallback receives it.
            BindProcessToConnectedNetwork(ChangeWiFinetwork);
            connectivityManager.RegisterDefaultNetworkCallback(_networkCallback);
            do
            {
                WifiManager.Disconnect();
                CancelActivated = false;
                isConnect = WifiManager.EnableNetwork(addNetwork, true);
                WifiManager.Reconnect();
                // If the configuration disappeared (for example it was removed elsewhere), the
                // loop stops with the last result.
                if (WifiManager.ConfiguredNetworks.FirstOrDefault(n => n.Ssid == formatedSSID) == null)
                {
                    return isConnect;
                }
                Thread.Sleep(1000);
                currentCouont++;
            }
            while (isConnect == false && currentCouont < 10);
            WifiManager.SaveConfiguration();
            return isConnect;
        }

        /// <summary>
        /// Открыть настройки WiFi
        /// </summary>
        /// <returns>True, если переход в меню удачный</returns>
        [Obsolete]
        public Task<bool> OpenSettingsAsync()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    // API 29+ shows the inline Wi-Fi panel; older versions open the full settings
                    // screen.
                    Forms.Context.StartActivity(new Intent(Android.Provider.Settings.Panel.ActionWifi));
                }
                else
                {
                    Forms.Context.StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));
                }

                return Task.FromResult(true);
            }
            catch (Exception)
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Отключится от WiFi сети
        /// </summary>
        /// <param name="ssid">Имя сети</param>
        /// <returns>True - Если все прошло без ошибок</returns>
        public bool DisconectWhithCurrentNetwork(string ssid)
        {
            try
            {
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    CustomLogger.Info("Отключение от ранее подключенной сети WiFi");
                    // Binds to the active Wi-Fi network before dropping the connector's
                    // connection.
                    WiFiConnector.BindProcessToActiveNetwork(ConnectivityType.WiFi);
                    wifiConnector?.DisconnectWifi();
                    return true;
                }
                WifiManager.Disconnect();
                return true;

            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Получить тип Авторизаици
        /// </summary>
        /// <param name="str">строка определяющая тип авторизации</param>
        /// <returns>Тип авторизации WiFi сети</returns>
        public static TypeAuthentification GetAuthentification(string str)
        {
            // Order matters: "WPA2" is tested before "WPA" because it contains it. Because "WPA3"
            // also contains "WPA", the WPA3 branch is never reached.
            if (str.Contains("WPA2"))
            {
                return TypeAuthentification.WPA2;
            }
            else if (str.Contains("WPA"))
            {
                return TypeAuthentification.WPA;
            }
            else if (str.Contains("WEP"))
            {
                return TypeAuthentification.WEP;
            }
            else if (str.Contains("WPA3"))
            {
                return TypeAuthentification.WPA3;
            }
            return TypeAuthentification.Open;
        }

        /// <summary>
        /// Включить или выключить адаптер
        /// </summary>
        /// <param name="value">Включить(true) | Выключить(false)</param>
        public void Power(bool value)
        {
            WiFi.Power = value;
        }

        /// <summary>
        /// Подключиться. Подключение любым способом вынесено сюда
        /// </summary>
        /// <param name="network">Сеть</param>
        [Obsolete]
        public void AddWiFi(IWiFiNetwork network)
        {
            if ((int)Build.VERSION.SdkInt < 29)
            {
                var formattedSsid = "\"" + network.Ssid + "\"";
                var formattedPassword = "\"" + network.Password + "\"";

                WifiManager.AddNetwork(CreateNetworkConfig(formattedSsid, formattedPassword, network.TypeAuthentification));
            }
            else
            {
                SuggestionRequest(network);
            }
        }

        /// <summary>
        /// Подключить процесс к сети
        /// </summary>
        /// <param name="changeWiFinetwork"></param>
        public void BindProcessToConnectedNetwork(IWiFiNetwork changeWiFinetwork)
        {
            // Clears any earlier binding so traffic uses the default route until the new network
            // is available.
            connectivityManager.BindProcessToNetwork(null);
            _networkCallback = new WiFiConnector.NetworkCallback
            {
                NetworkAvailable = new Action<Network>(network =>
                {
                    // A second availability event first runs the unavailable path on the existing
                    // callback.
                    if (IsConnected)
                    {
                        _networkCallback.OnUnavailable();
                    }
                    IsConnected = true;
                    connectivityManager.BindProcessToNetwork(network);
                    Task.Run(() =>
                    {
                        // Polls every 100 ms while connected, Wi-Fi is on, and the SSID still
                        // matches. Once any of these fails, it reports the network as lost.
                        while (IsConnected && GetState() && changeWiFinetwork.Ssid == GetCurrentNetwork().Ssid)
                        {
                            Task.Delay(100).Wait();
                        }
                        if (IsConnected)
                        {
                            _networkCallback?.NetworkUnavailable?.Invoke();
                        }
                    });
                }),

                NetworkUnavailable = new Action(() =>
                {
                    IsConnected = false;
                    CancelActivated = true;
                    // Unregistering throws if the callback was never registered.
                    connectivityManager.UnregisterNetworkCallback(_networkCallback);
                    // Waits 1 second before unbinding the process from the network.
                    Thread.Sleep(1000);
                    connectivityManager.BindProcessToNetwork(null);
                })
            };
        }

        /// <summary>
        /// Отключится от WiFi
        /// </summary>
        /// <param name="network">Сеть WiFi</param>
        public void DisconectWhithNetwork(IWiFiNetwork network)
        {
            if ((int)Build.VERSION.SdkInt < 29)
            {
                var formattedSsid = "\"" + network.Ssid + "\"";
                int count = 0;
                // Removes every configuration with this SSID, capped at 7 removals so a failing
                // RemoveNetwork cannot loop forever.
                while (WifiManager.ConfiguredNetworks.FirstOrDefault(x => x.Ssid == formattedSsid) != null)
                {
                    WifiManager.RemoveNetwork(WifiManager.ConfiguredNetworks.FirstOrDefault(x => x.Ssid == formattedSsid).NetworkId);
                    if (count > 5)
                    {
                        break;
                    }
                    count++;
                }
                WifiManager.Disconnect();
            }
        }

        /// <summary>
        /// Подключится к последней WiFi сети к которой было подключение
        /// </summary>
        public void ConnectToLastActiveNetwork()
        {
            // Does nothing on API 29 and above.
            if ((int)Build.VERSION.SdkInt < 29)
            {
                WifiManager.Reconnect();
            }
        }

        /// <summary>
        /// Проверить соединения для правильной навигации 
        /// </summary>
        /// <param name="ConnectivityType">Необходимый тип соединения</param>
        public void BindProcessToNetwork(ConnectivityType ConnectivityType)
        {
            WiFiConnector.BindProcessToActiveNetwork(ConnectivityType);
        }


        public void ExceptionManager(Exception ex)
        {
        }
    }
}
