/*
 * Moves a new device from its "Setup mode" access point onto a home Wi-Fi network. NextPageAsync
 * checks the form, then broadcasts the network name, network password, device password and cloud
 * flag to the device over UDP. It waits until the phone leaves "Setup mode", copies the entered
 * name and password onto CurrentDevice, and waits for, or requests, a connection to
 * CurrentNetwork. On that network it searches for the device, saves it to the device list, opens
 * the head page and stores the network. Failures show an alert and unwind the page stack through
 * GetToClickButtonAsync. App.ClickControl blocks a second run while one is in progress, and
 * Download marks the busy state.
 */
using LastVersionUA.Account;
using LastVersionUA.Interfaces;
using LastVersionUA.Services;
using LastVersionUA.Views;
using System;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels 
{
    public class NewPasswordWifiViewModel : ViewModelBase, ICheckWifiNetwork
    {
        private static NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Every access goes through the shared App.WiFiManager, so all network checks here read
        /// the same manager.
        /// </summary>
        private static WiFiManager WiFiManager => App.WiFiManager; 

        public WiFiNetworkViewModel CurrentNetwork { get; set; }

        /// <summary>
        /// SsidFailed has the same value as SsidIsNotTrue, so comparisons and switch cases treat
        /// them as one.
        /// </summary>
        public enum SsidIsFindedStatus { SsidIsNotFinded = 0, SsidIsFinded = 1, SsidIsNotTrue = 2, SsidFailed = SsidIsNotTrue}

        /// <summary>
        /// Polled by GetToWaitTrueHomeNetworkAsync, which returns only once this becomes
        /// SsidIsFinded or SsidIsNotTrue. This class never sets it; the view model is handed to
        /// InHomeNetworkPagePage, which can.
        /// </summary>
        public SsidIsFindedStatus SsidIsFinded { get; set; }

        public Command NextPageCommand { get; set; }
        public Command ReturnButtonCommand { get; set; }

        public NewPasswordWifiPage CallPage { get; set; }        

        private string password { get; set; }
        public string Password { get => password; set
            {
                if (password != value) { password = value; OnPropertyChanged(nameof(Password)); }                
            }
        }

        /// <summary>
        /// Built by ChangeParametrsAsync and resent unchanged on every try in CheckWiFiAsync.
        /// </summary>
        public string NewParametrs = "";

        private bool udpClientIsCreated { get; set; }
        private bool deviceIsSearched { get; set; } 

        /// <summary>
        /// One broadcast-enabled client, created in the constructor, serves the first send and the
        /// retries in ChangeParametrsAsync.
        /// </summary>
        private UdpClient udpClient { get; set; }

        private NewPasswordWifiViewModel viewModel { get; set; }

        public DeviceViewModel CurrentDevice { get; set; }

        /// <summary>
        /// Returns the same object as CurrentNetwork, typed as IWiFiNetwork.
        /// </summary>
        public IWiFiNetwork CurNetwork => CurrentNetwork;

        public NewPasswordWifiViewModel(NewPasswordWifiPage page, WiFiNetworkViewModel currentNetwork) : base(page)
        {
            CallPage = page; 
            CurrentNetwork = currentNetwork;
            NextPageCommand = new Command(async () => await NextPageAsync());

            udpClient = new UdpClient
            {
                EnableBroadcast = true
            };

            ReturnButtonCommand = new Command(async () => await ReturnButtonClicked());
        }



        private async Task ReturnButtonClicked()
        {
            var status = await CheckEntryIsCorrectAsync();

            // This command only checks the form and reports problems. An empty status means valid,
            // and then nothing else happens.
            if(status != "")
            {
                try
                {
                    await CallPage.DisplayAlert(this.Resources["EntryIsNotCorrect"], status, this.Resources["OK"]);
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
            }
        }

        private async Task NextPageAsync()
        {
            try
            {
                // A tap while ClickControl is false does nothing. Each way out of this method sets
                // it back to true, including the early return and the catch.
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    CallPage.disableConnectivityChanged = true;

                    CustomLogger.Info("Попытка перехда на следующую страницу");

                    string status = await CheckEntryIsCorrectAsync();
                    
                    CustomLogger.Info("Статус правильности ввода полей: " + status);

                    if (status == "")
                    {
                        Download = true;
                        // Parameters are sent only while the phone is on the device's "Setup mode"
                        // network with Wi-Fi reported enabled. Otherwise the lost-communication
                        // alert is shown, since Download was set just above.
                        if (WiFiManager.GetCurrentNetwork().Ssid == "Setup mode" && CallPage.WiFiisEnabled)
                        {
                            CallPage.NoCheckConnect = true;
                            CustomLogger.Info("Отключаем проверку подключения к сетям WiFi");

                            CustomLogger.Info("Запуск отправки параметров");

                            bool sendParametreStatus = await ChangeParametrsAsync();

                            CustomLogger.Info($"Отправки параметров, прошла: {sendParametreStatus}");
                            if (sendParametreStatus == true)
                            {
                                // The entered name and password are copied onto CurrentDevice
                                // before leaving the setup network, so the later search and save
                                // use them.
                                await UpdateNameAndPasswordDeviceAsync();

                                CustomLogger.Info("Отключение от пред сети");
                                // Dropping "Setup mode" lets the phone rejoin the home network.
                                // The loop then waits up to 20 checks of 500 ms, about 10 s.
                                WiFiManager.DisconectWhithCurrentNetwork("Setup mode");

                                CustomLogger.Info("Запуск ожидания попадания в сеть WiFi: " + CurrentNetwork.Ssid);
                                int i = 0;
                                while (WiFiManager.GetCurrentNetwork().Ssid != CurrentNetwork.Ssid && i < 20)
                                {
                                    CustomLogger.Info($"Проверка №: {i}");
                                    await Task.Delay(500);
                                    i++;
                                }

                                // If the phone has not rejoined on its own, iOS connects directly.
                                // Other platforms push InHomeNetworkPagePage and end the run
                                // unless SsidIsFinded comes back as SsidIsFinded.
                                if (WiFiManager.GetCurrentNetwork().Ssid != CurrentNetwork.Ssid)
                                {
                                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                                    {
                                        bool Status = await WiFiManager.ConnectToNetworkAsync(CurrentNetwork);
                                        CustomLogger.Info($"Подключение к заданной раньше сети: {CurrentNetwork.Ssid}, Статус: {Status}");
                                    }
                                    else
                                    {
                                        await GetToWaitTrueHomeNetworkAsync();
                                        if(SsidIsFinded != SsidIsFindedStatus.SsidIsFinded)
                                        {
                                            Download = false;
                                            App.ClickControl = true;
                                            return;
                                        }
                                    }
                                }

                                CustomLogger.Info("Запуск ожидания попадания в сеть WiFi: " + CurrentNetwork.Ssid);

                                // A second wait of up to about 10 s gives a connection requested
                                // just above time to take effect.
                                i = 0;
                                while (WiFiManager.GetCurrentNetwork().Ssid != CurrentNetwork.Ssid && i < 20)
                                {
                                    CustomLogger.Info($"Проверка №: {i}");
                                    await Task.Delay(500);
                                    i++;
                                }

                                // On Android the process is bound to Wi-Fi so later socket traffic
                                // uses it. The null-conditional skips this where
                                // AndroidWiFiManager is null.
                                WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(ConnectivityType.Wifi);

                                // Only a device found on the home network gets saved, marks the
                                // stack open, opens the head page and has its network stored
                                // through FileWorkerWiFi.
                                if (await SendParametrsForDeviceAsync() == true)
                                {                                    
                                    await AddAndSaveDeviceInLocalListAsync();

                                    BaseModelDevice.StackIsOpen = true;
                                    CustomLogger.Info($"Присвоение свойству, ОСНОВНОЙ СТЕК ОТКРЫТ, статуса {BaseModelDevice.StackIsOpen}");

                                    await GetToHeadPage();
                                    
                                   FileWorkerWiFi.AddWiFi(CurrentNetwork.WiFiNetwork);
                                }
                                else
                                {
                                    await DisplaAllertAsync(this.Resources["Attention_Allert"], this.Resources["Failed_to_return_to_home_network"], this.Resources["OK"]);
                                    await GetToClickButtonAsync();
                                }

                            }
                            else if(WiFiManager.GetCurrentNetwork().Ssid != "Setup mode" && CallPage.WiFiisEnabled)
                            {
                                if(Download)
                                {
                                    await DisplaAllertAsync(this.Resources["Attention_Allert"], this.Resources["Lost_communication_with_the_device"], this.Resources["OK"]);
                                    await GetToClickButtonAsync();
                                }
                            }
                            else
                            {
                                await DisplaAllertAsync(this.Resources["Attention_Allert"], this.Resources["Failed_to_set_parameters_for_device"], this.Resources["OK"]);
                                await GetToClickButtonAsync();
                            }
                        }
                        else
                        {
                            if(Download)
                            {
                                await DisplaAllertAsync(this.Resources["Attention_Allert"], this.Resources["Lost_communication_with_the_device"], this.Resources["OK"]);
                                await GetToClickButtonAsync();
                            }
                        }
                    }
                    else
                    {
                        // Invalid input shows the collected messages and clears Download.
                        // ClickControl is released after this branch.
                        await DisplaAllertAsync(this.Resources["EntryIsNotCorrect"], status, this.Resources["OK"]);
                        Download = false;
                    }

                    App.ClickControl = true;
                }
            }catch(Exception ex)
            {
                App.ClickControl = true;
                CustomLogger.Error(ex.Message);
                Download = false;
            }
        }

        private async Task GetToWaitTrueHomeNetworkAsync()
        {
            // ClickControl is released before the page is pushed, so the user can act on that page
            // while this method waits.
            App.ClickControl = true;

            await CallPage.Navigation.PushAsync(new InHomeNetworkPagePage(IxleNo.AddedDevice.TypeConnection.Auto_TCP_IP, this));

            // Polls SsidIsFinded every 100 ms on a worker thread with no time limit. Only
            // SsidIsFinded or SsidIsNotTrue ends the wait.
            await Task.Run(async () =>
            {

                while (true)
                {
                    switch (SsidIsFinded)
                    {
                        case SsidIsFindedStatus.SsidIsFinded:
                        case SsidIsFindedStatus.SsidIsNotTrue:                            
                            return;
                        default:
                            await Task.Delay(100);
                            break;
                    }
                }
            });
        }

        private async Task GetToHeadPage()
        {
            try
            {
                CustomLogger.Info("Переход на страницу УПРАВЛЕНИЕ УСТРОЙСТВОМ");
                // Switches to the headpage route first, then pops this page's own navigation stack
                // back to its root.
                await Shell.Current.GoToAsync("//headpage");
                CustomLogger.Info("Очистка стека страниц ДОБАВЛЕНИЕ НОВОГО УСТРОЙСТВА");
                await CallPage.Navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        private async Task<bool> SendParametrsForDeviceAsync()
        {
            CustomLogger.Info("Попытка отправки параметров для устройства");

            // Reset first so a result from an earlier run is never returned.
            deviceIsSearched = false;

            CustomLogger.Info("Запуск ожидания попадания в сеть WiFi: " + CurrentNetwork.Ssid);
            // Waits up to 10 checks of 500 ms for CurrentNetwork and stops early if the page
            // closes. The search runs only if the phone is on that network and the page is still
            // open; otherwise false is returned.
            for (int i = 0; WiFiManager.GetCurrentNetwork().Ssid != CurrentNetwork.Ssid && i < 10 && CallPage.PageIsOpen; i++)
            {
                CustomLogger.Info($"Проверка №: {i}");
                await Task.Delay(500);
            }

            if (WiFiManager.GetCurrentNetwork().Ssid == CurrentNetwork.Ssid && CallPage.PageIsOpen)
            {
                deviceIsSearched = await Others.DeviceSearcher.SearchDevice(CurrentDevice, true);
            }

            return deviceIsSearched;
        }

        private async Task GetToClickButtonAsync()
        {
            try
            {
                // Each call removes the page three from the top, read from CallPage's stack. With
                // Root, X, Y, Z and this page, the first call removes Y and the second X, so
                // PopAsync leaves Z on top. With fewer pages the index is out of range, and the
                // catch only logs.
                Shell.Current.Navigation.RemovePage(CallPage.Navigation.NavigationStack[CallPage.Navigation.NavigationStack.Count - 3]);
                Shell.Current.Navigation.RemovePage(CallPage.Navigation.NavigationStack[CallPage.Navigation.NavigationStack.Count - 3]);
                CustomLogger.Info("Возврат на страницу ClickButtonPage");
                await Shell.Current.Navigation.PopAsync();
            }
            catch (Exception ex)
            { CustomLogger.Error(ex.Message); }
        }

        private async Task DisplaAllertAsync(string v1, string v2, string v3)
        {
            try 
            {
                await CallPage.DisplayAlert(v1, v2, v3);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        private async Task<bool> UpdateNameAndPasswordDeviceAsync()
        {
            try
            {
                CustomLogger.Info($"Задаем УСТРОЙСТВУ имья: {CurrentDevice.Name}, введеное в поле: {CallPage.DeviceName_entry.MainCustomEntry.Text}");
                CurrentDevice.Name = CallPage.DeviceName_entry.MainCustomEntry.Text;
                CustomLogger.Info($"Новое имья УСТРОЙСТВА: {CurrentDevice.Name}");

                CustomLogger.Info($"Название сети WiFi: {CurrentNetwork.Ssid}");

                CustomLogger.Info("Задаем УСТРОЙСТВУ пароль");
                // The device password comes straight from the entry text, which
                // CheckEntryIsCorrectAsync has already turned from null into an empty string.
                CurrentDevice.DevicePWD = CallPage.DevicePassword_entry.MainCustomEntry.Text;

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                return await Task.FromResult(false);
            }
        }

        private async Task<bool> ChangeParametrsAsync()
        {
            CustomLogger.Info("Запуск ОТПРАВКИ ПАРАМЕТРОВ УСТРОЙСТВУ");
            bool sendMessage = false;

            // Password is reloaded from the entry on each call. It is blanked for TOP and TAXO
            // device types, so those devices receive an empty device password.
            Password = CallPage.DevicePassword_entry.MainCustomEntry.Text;

            if (CurrentDevice.DeviceType == IxleNo.Device.TypeDevice.TOP || CurrentDevice.DeviceType == IxleNo.Device.TypeDevice.TAXO)
                Password = "";

            // The checkbox becomes one byte, 1 when checked and 0 otherwise, placed after char 155
            // at the end of the message.
            byte cloudСontrol = 0;
            if (CallPage.CloudControl_CheckBox.IsChecked)
                cloudСontrol = 1;

            CustomLogger.Info($"Задаем УСТРОЙСТВУ управление через облако: {cloudСontrol}");

            // A fixed two-character prefix is followed by long parameters 149 and 150, which hold
            // the SSID and network password after BGCP.GetWiFiInfo. Parameter 125 with Password
            // comes next.
            NewParametrs = "\u0094\u0001" + IxleNo.Device.GetLongParametr(149, BGCP.GetWiFiInfo(CurrentNetwork.Ssid))
                           + IxleNo.Device.GetLongParametr(150, BGCP.GetWiFiInfo(CurrentNetwork.Password))
                           + IxleNo.Device.GetLongParametr(125, Password) + (char)155 + (char)cloudСontrol;
            try
            {
                // Sent through StandartDevice. If this first send succeeds, CheckWiFiAsync resends
                // until the phone leaves "Setup mode". Otherwise up to four more sends follow, 500
                // ms apart, stopping once the network changes.
                sendMessage = IxleNo.Device.StandartDevice.SendMessage(udpClient, NewParametrs, 2, App.remotePort, IxleNo.Device.StandartDevice);
                CustomLogger.Info($"Параметры отправлены УСТРОЙСТВУ(ID:{IxleNo.Device.StandartDevice.Id}, " +
                                  $"ProtocolType:{IxleNo.Device.StandartDevice.ProtocolType}," +
                                  $" DeviceType:{IxleNo.Device.StandartDevice.DeviceType}), статус: {sendMessage}");
                if(sendMessage)
                {
                    CustomLogger.Info($"Запуск отправки параметров");

                    sendMessage =  await CheckWiFiAsync();
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        await Task.Delay(500);

                        if (WiFiManager.GetCurrentNetwork().Ssid != "Setup mode")
                            break;

                        CustomLogger.Info("Отправка параметров: " + IxleNo.Device.StandartDevice.Id);
                        sendMessage = IxleNo.Device.StandartDevice.SendMessage(udpClient, NewParametrs, 2, App.remotePort, IxleNo.Device.StandartDevice);
                        CustomLogger.Info($"Параметры отправлены УСТРОЙСТВУ(ID:{IxleNo.Device.StandartDevice.Id}, " +
                                          $"ProtocolType:{IxleNo.Device.StandartDevice.ProtocolType}," +
                                          $" DeviceType:{IxleNo.Device.StandartDevice.DeviceType}), статус: {sendMessage}");
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }

            // After the retry loop this is the status of the last send, not the network state.
            return sendMessage;
        }

        private async Task<bool> AddAndSaveDeviceInLocalListAsync()
        {
            try
            {
                // Nothing is saved when CurrentDevice has the broadcast device's id, yet the
                // method still returns true.
                if(CurrentDevice.Id != IxleNo.Device.BroadCastDevice.Id)
                {
                    CustomLogger.Info("Запуск сохранения устройства в СПИСОК УСТРОЙСТВ: " + CurrentDevice.Id);

                    await DeviceListPage.Current.viewModel.AddItemsAsync(new ObservableCollection<DeviceViewModel>()
                                                                    { CurrentDevice });
                    CustomLogger.Info("ВЫБРАНОЕ УСТРОЙСТВО: " + DeviceListPage.Current.viewModel.SelectedDevice.Id);
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                return await Task.FromResult(false);
            }

            return await Task.FromResult(true);
        }

        private async Task<bool> CheckWiFiAsync()
        {
            try
            {
                CustomLogger.Info($"Запуск отправок параметров УСТРОЙСТВУ");
                int i = 0;
                // Resends NewParametrs every 500 ms, up to 30 tries (about 15 s), while the phone
                // stays on "Setup mode". The result only tells whether the phone has left it.
                while (WiFiManager.GetCurrentNetwork().Ssid == "Setup mode" && i < 30)
                {
                    try
                    {
                        CustomLogger.Info($"Попытка: {i}");

                        await Task.Delay(500);

                        // Each try uses its own new broadcast client rather than the shared
                        // udpClient.
                        UdpClient udpClient = new UdpClient
                        {
                            EnableBroadcast = true,
                        };

                        CurrentDevice.SendMessage(udpClient, NewParametrs, 2, App.remotePort, CurrentDevice);
                        CustomLogger.Info($"Параметры отправлены УСТРОЙСТВУ(ID:{CurrentDevice.Id}, " +
                                          $"ProtocolType:{CurrentDevice.ProtocolType}," +
                                          $" DeviceType:{CurrentDevice.DeviceType})");
                    }
                    catch (Exception ex)
                    {
                        // Only the first attempt's error is logged, so repeated failures do not
                        // flood the log.
                        if (i == 0) 
                            CustomLogger.Error(ex.Message);
                    }
                    i++;
                }

            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }

            return WiFiManager.GetCurrentNetwork().Ssid != "Setup mode";
        }

        private async Task<string> CheckEntryIsCorrectAsync()
        {
            // Collects one localized message per empty field, each ending in a newline, and an
            // empty result means valid. A blank device name plus a blank Wi-Fi name yields two
            // lines.
            string value = "";

            try 
            {
                if (CallPage.DeviceName_entry.MainCustomEntry.Text == "" || CallPage.DeviceName_entry.MainCustomEntry.Text == null)
                {
                    value += this.Resources["NameEntryNotField_Alert"] + "\n";
                }

                if (CallPage.WiFiName_entry.MainCustomEntry.Text == "" || CallPage.WiFiName_entry.MainCustomEntry.Text == null)
                {
                    value += this.Resources["WiFiNameEntryNotField_Alert"] + "\n";
                }

                // A null device password becomes an empty string, so an empty password passes and
                // later reads of Text get a string.
                if (CallPage.DevicePassword_entry.MainCustomEntry.Text == null)
                {
                    CallPage.DevicePassword_entry.MainCustomEntry.Text = "";
                }

            } catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }

            return await Task.FromResult(value);
        }
    }
}
