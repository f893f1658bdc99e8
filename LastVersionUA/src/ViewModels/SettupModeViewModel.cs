/*
 * Sends a device in setup mode the WiFi settings entered by the user, then saves that network and
 * moves on. NextPage drives the flow: CheckEntryIsCorrect validates the entry views, and
 * SendParamets maps SecurityMode and assembles NewParametrs. SendParametrs then broadcasts
 * NewParametrs up to ten times while the phone stays on the network named "Setup mode". On
 * success, the WiFiNetwork is added on Android and InHomeNetworkPagePage is pushed; on failure, an
 * alert shows and navigation goes back past the previous page. WiFiName_entry and
 * WiFiPasword_entry must be assigned by the page before the commands run.
 */
using System;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using LastVersionUA.Models;
using LastVersionUA.Interfaces;

using NLog;
using System.Net.Sockets;
using LastVersionUA.Views;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.Services;
using Device = IxleNo.Device;


namespace LastVersionUA.ViewModels
{
    public class SettupModeViewModel : ViewModelBase
    {
        /// <summary>
        /// Index 0 to 3 chosen in the UI and mapped in SendParamets; any other value falls into the
        /// default case.
        /// </summary>
        private int securityMode;
        /// <summary>
        /// Zero-based; SendParamets sends WifiChanel + 1, so index 0 goes out as the value 1.
        /// </summary>
        private int wifiChanel;

        private WiFiManager WiFiManager { get; }
        public int SecurityMode
        {
            get
            {
                return securityMode;
            }
            set
            {
                if (securityMode != value)
                {
                    securityMode = value;
                    OnPropertyChanged("SecurityMode");
                }
            }
        }

        public int WifiChanel
        {
            get
            {
                return wifiChanel;
            }
            set
            {
                if (wifiChanel != value)
                {
                    wifiChanel = value;
                    OnPropertyChanged("WifiChanel");
                }
            }
        }

        public Command NextPageCommand { get; set; }
        public Command ReturnButtonCommand { get; set; }
        public MainEntryView WiFiPasword_entry { get; set; }
        public MainEntryView WiFiName_entry { get; set; }
        public SettupModePage CallPage { get; set; }
        /// <summary>
        /// Static, so shared by every instance; SendParametrs replaces it with a new client on each
        /// attempt.
        /// </summary>
        public static UdpClient uDPClient { get; set; }
        private string passwordWiFi { get; set; }
        private string password { get; set; }
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (password != value)
                {
                    password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public string PasswordWiFi
        {
            get
            {
                return passwordWiFi;
            }
            set
            {
                if (passwordWiFi != value)
                {
                    passwordWiFi = value;
                    OnPropertyChanged("PasswordWiFi");
                }
            }
        }
        public DeviceViewModel CurrentDevice { get; set; }
        private string ssid { get; set; }
        public string Ssid
        {
            get
            {
                return ssid;
            }
            set
            {
                if (ssid != value)
                {
                    ssid = value;
                    OnPropertyChanged("Ssid");
                }
            }
        }

        public WiFiNetwork WiFiNetwork { get; set; }
        private Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Built by SendParamets and read by SendParametrs, so it must be built before sending.
        /// </summary>
        public string NewParametrs = "";

        /// <summary>
        /// WiFiNetwork takes this generated Ssid, not the entered network name; NextPage overwrites
        /// its Password with the entered text, and SendParamets may change its authentication type.
        /// </summary>
        public SettupModeViewModel(DeviceViewModel currentDevice, SettupModePage page) : base(page)
        {
            WiFiManager = App.WiFiManager;
            CallPage = page;
            CurrentDevice = currentDevice;
            NextPageCommand = new Command(async () => await NextPage());
            ReturnButtonCommand = new Command(async () => await ReturnButtonClicked());
            Ssid = "FAN: " + CurrentDevice.Id;
            Password = "1111";
            WiFiNetwork = new WiFiNetwork
            {
                Ssid = Ssid,
                Password = "11111111",
                TypeAuthentification = TypeAuthentification.WPA2
            };
        }

        /// <summary>
        /// Only validates and shows the problems; it never navigates.
        /// </summary>
        private async Task ReturnButtonClicked()
        {
            string st = await CheckEntryIsCorrect();
            if (st != "")
            {
                try
                {
                    await CallPage.DisplayAlert(Resources["EntryIsNotCorrect"], st, Resources["OK"]);
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Download stays true for the whole send; the inner catch ensures it is reset even when
        /// sending throws.
        /// </summary>
        private async Task NextPage()
        {
            try
            {
                CustomLogger.Info("Попытка перехда на следующую страницу");
                string st = await CheckEntryIsCorrect();
                CustomLogger.Info("Статус правильности ввода полей: " + st);
                if (st == "")
                {
                    // A null entry text becomes an empty password.
                    PasswordWiFi = WiFiPasword_entry.MainCustomEntry.Text ?? "";
                    WiFiNetwork.Password = PasswordWiFi;
                    Download = true;
                    try
                    {
                        if (await SendParamets())
                        {
                            // The null-conditional call saves the network only where
                            // AndroidWiFiManager exists.
                            App.WiFiManager.AndroidWiFiManager?.AddWiFi(WiFiNetwork);
                            await CallPage.Navigation.PushAsync(new InHomeNetworkPagePage(AddedDevice.TypeConnection.WiFiRouter, CurrentDevice.Group, Device.TypeDevice.NoCheckDevice));
                        }
                        else
                        {
                            await DisplayAlertAsync(Resources["Error"], Resources["Failed_to_set_parameters_for_device"], Resources["Cancel"]);
                            await GetToClickButtonPageAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        CustomLogger.Error(ex.Message);
                    }
                    Download = false;
                }
                else
                {
                    await DisplayAlertAsync(Resources["EntryIsNotCorrect"], st, Resources["OK"]);
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Returns to the root page, then restarts the device search across all groups.
        /// </summary>
        private async Task GetToHeadPage()
        {
            await CallPage.Navigation.PopToRootAsync();
            await DeviceListPage.Current.SearchTypeDeviceAsync(AddedDevice.Groups.NoValue, false, Device.TypeDevice.NoCheckDevice);
        }

        private async Task DisplayAlertAsync(string st, string st1, string st2)
        {
            try
            {
                await CallPage.DisplayAlert(st, st1, st2);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Removes the page below this one, then pops this one. Example: Root, A, B, Setup becomes
        /// Root, A, Setup, then ends on A. A stack shorter than two pages throws, and the error is
        /// logged.
        /// </summary>
        private async Task GetToClickButtonPageAsync()
        {
            try
            {
                CustomLogger.Info("Возврат на страницу ClickButtonPage");
                CallPage.Navigation.RemovePage(CallPage.Navigation.NavigationStack[CallPage.Navigation.NavigationStack.Count - 2]);
                await CallPage.Navigation.PopAsync();

            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Sets NoCheckConnect first so the page stops checking the WiFi connection during the
        /// send. Returns false if anything throws before or while sending.
        /// </summary>
        private async Task<bool> SendParamets()
        {
            bool sendMessage = false;
            try
            {
                CallPage.NoCheckConnect = true;
                CustomLogger.Info("Отключаем проверку подключения к сетям WiFi");
                var modeSecuryti = (byte)'4';

                // Mapping: 0 gives '0' and None, 1 gives '2' and WPA, 2 gives '3' and WPA2, 3 and
                // any other value give '4' and WPA2. The bytes are ASCII digit characters.
                switch (SecurityMode)
                {
                    case 0:
                        modeSecuryti = (byte)'0';
                        WiFiNetwork.TypeAuthentification = TypeAuthentification.None;
                        break;
                    case 1:
                        modeSecuryti = (byte)'2';
                        WiFiNetwork.TypeAuthentification = TypeAuthentification.WPA;
                        break;
                    case 2:
                        modeSecuryti = (byte)'3';
                        WiFiNetwork.TypeAuthentification = TypeAuthentification.WPA2;
                        break;
                    case 3:
                        modeSecuryti = (byte)'4';
                        WiFiNetwork.TypeAuthentification = TypeAuthentification.WPA2;
                        break;
                    default:
                        WiFiNetwork.TypeAuthentification = TypeAuthentification.WPA2;
                        break;
                }
                // Wol and WallBoksV_15 devices are sent an empty device password.
                if (CurrentDevice.DeviceType == Device.TypeDevice.WallBoksV_15 || CurrentDevice.DeviceType == Device.TypeDevice.Wol)
                {
                    Password = "";
                }

                // Order: 0x99 followed by the security byte, 0x9A followed by the channel + 1, a
                // long parameter 150 built from PasswordWiFi, a long parameter 125 with Password,
                // then 160 followed by 0x01. Example: SecurityMode 2 and WifiChanel 5 put '3' and
                // the value 6 after their markers.
                NewParametrs = "" + (char)(byte)0x99 + (char)modeSecuryti + (char)(byte)0x9A + (char)(WifiChanel + 1) + Device.GetLongParametr((ushort)150, BGCP.GetWiFiInfo(PasswordWiFi)) +
                "" + (Device.GetLongParametr((ushort)125, Password)) + (char)(byte)160 + (char)(byte)0x01;

                sendMessage = await SendParametrs();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
            return await Task.FromResult(sendMessage);
        }
        /// <summary>
        /// Makes up to 10 attempts, 500 ms apart, about five seconds in all, and keeps sending even
        /// after a success. It stops early once the phone is off WiFi or off "Setup mode". The
        /// result is the last attempt's, and false if nothing was sent.
        /// </summary>
        private async Task<bool> SendParametrs()
        {
            bool sendMessage = false;
            int count = 0;
            while (count < 10)
            {
                try
                {
                    if (App.WiFiManager.GetState() && App.WiFiManager.GetCurrentNetwork().Ssid == "Setup mode")
                    {
                        uDPClient = new UdpClient { EnableBroadcast = true };
                        CustomLogger.Info("Отправка параметров: " + Device.StandartDevice.Id);
                        sendMessage = Device.StandartDevice.SendMessage(uDPClient, NewParametrs, 2, App.remotePort, Device.StandartDevice);
                        CustomLogger.Info(string.Format("Параметры отправлены УСТРОЙСТВУ(ID:{0}, ProtocolType:{1}, DeviceType:{2})", Device.StandartDevice.Id, Device.StandartDevice.ProtocolType, Device.StandartDevice.DeviceType));
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
                await Task.Delay(500);
                count++;
            }
            return sendMessage;
        }

        /// <summary>
        /// Appends one localized message plus a newline for each problem; an empty result means
        /// valid. If an entry view is null, the exception is logged and the messages found so far
        /// are returned.
        /// </summary>
        private async Task<string> CheckEntryIsCorrect()
        {
            string st = "";
            try
            {
                if ((WiFiName_entry.MainCustomEntry.Text == null || WiFiName_entry.MainCustomEntry.Text == ""))
                {
                    st = st + Resources["WiFiNameEntryNotField_Alert"] + "\n";
                }
                // Only open networks (SecurityMode 0) skip the password rule. Example: an empty
                // name and a 5-character password under mode 2 produce two messages.
                if ((SecurityMode != 0))
                {
                    if ((WiFiPasword_entry.MainCustomEntry.Text == null || WiFiPasword_entry.MainCustomEntry.Text.Length < 8))
                    {
                        st = st + Resources["WiFiPasswordEntryNotField_Alert"] + "\n";
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
            return await Task.FromResult(st);
        }
    }
}
