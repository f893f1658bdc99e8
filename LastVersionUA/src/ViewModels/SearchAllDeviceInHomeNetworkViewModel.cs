/*
 * Finds devices on the local network by broadcasting search messages over UDP and collecting the
 * replies into Devices, where the user picks which ones to add to the main device list.
 * SearchDeviceAsync and RefreshData create a broadcast UdpClient, start a dedicated thread running
 * ReceiveParametrs, and await SendSearchDeviceAsync, which broadcasts once a second. When sending
 * ends, the thread is aborted (except on UWP) and the client is closed. The sender and the receive
 * thread share uDPClient, PageIsCreated, searchDeviceActive and countInen, and both loops run only
 * while PageIsCreated is true. DeviceAddedAsync hands the checked entries to DeviceListPage's view
 * model in the background and then pops back to the root page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NLog;
using LastVersionUA.Views;
using LastVersionUA.OEMClientsConfigs;
using IxleNo;
using System.Net.Http;
using Newtonsoft.Json;
using LastVersionUA.Account;
using Device = IxleNo.Device;

namespace LastVersionUA.ViewModels
{
    public class SearchAllDeviceInHomeNetworkViewModel : ViewModelBase
    {
        private DeviceViewModel selectedDevice;
        private bool _isReselvinorg;
        private Logger CustomLogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads App.WiFiManager on every access; SearchDeviceAsync uses it to bind the process to
        /// WiFi, which is skipped when AndroidWiFiManager is null.
        /// </summary>
        private static Services.WiFiManager WiFiManager { get => App.WiFiManager; }
        public ICommand CheckAllCommand { get; set; }
        /// <summary>
        /// IsReselvinorg is true only while RefreshData runs; RefreshData catches its own
        /// exceptions, so the reset to false is normally reached.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () =>
        {
            try
            {
                CustomLogger.Info("Запуск обновление списка УСТРОЙСТВ ДЛЯ ДОБАВЛЕНИЯ");
                IsReselvinorg = true;
                await RefreshData();
                IsReselvinorg = false;
                CustomLogger.Info("Закончено обновление списка УСТРОЙСТВ ДЛЯ ДОБАВЛЕНИЯ");
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        });
        /// <summary>
        /// Broadcast rounds sent since the last reset; SendSearchDeviceAsync stops at 6, and
        /// ReceiveParametrs sets it back to 0 whenever it accepts a new device, which buys another
        /// up to six rounds.
        /// </summary>
        private int countInen = 0;
        /// <summary>
        /// True only while SendSearchDeviceAsync is awaited; the receive and send loops log an
        /// abort only when it happens during an active search.
        /// </summary>
        private bool searchDeviceActive;
        /// <summary>
        /// Same sequence as SearchDeviceAsync, but broadcasts only when a WiFi connection profile
        /// exists, does no network binding and does not update the page; the receive thread is
        /// started and closed either way.
        /// </summary>
        private async Task RefreshData()
        {
            try
            {
                CustomLogger.Info("Создание UDP клиента");
                // The receive thread reads the uDPClient property on every loop pass, so it uses
                // whichever client was assigned most recently.
                uDPClient = new UdpClient { EnableBroadcast = true };
                CustomLogger.Info("Создание и запуск ПОТОКА ПРИЕМА ПАРАМЕТРОВ");
                receiveParametrs = new Thread(ReceiveParametrs);
                receiveParametrs.Start();
                if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
                {
                    CustomLogger.Info("Запуск поиска устройств");
                    searchDeviceActive = true;
                    await SendSearchDeviceAsync(this);
                    searchDeviceActive = false;
                    CustomLogger.Info("Закончено поиск устройств");
                }
                else
                {
                    CustomLogger.Info("Поиск невозможен МОБИЛЬНОЕ УСТРОЙСТВО не находится в сети WiFi");
                }
                // On UWP the thread is not aborted; the receive loop then ends through the
                // ObjectDisposedException break after the client is closed, or when PageIsCreated
                // turns false.
                if (Xamarin.Forms.Device.RuntimePlatform != "UWP")
                {
                    CustomLogger.Info("Закрытие ПОТОКА ПРИЕМА ПАРАМЕТРОВ");
                    receiveParametrs?.Abort();
                }
                CustomLogger.Info("Закрытие UDP клиента");
                uDPClient?.Close();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        public bool IsReselvinorg
        {
            get => _isReselvinorg;
            set
            {
                _isReselvinorg = value;
                OnPropertyChanged("IsReselvinorg");
            }
        }
        private bool checkAll = true;

        public SearchAllDeviceInHomeNetworkViewModel(SearchAllDeviceInHomeNetworkPage page) : base(page)
        {
            CallPage = page;
            CheckAllCommand = new Command(() => CheckAll());
            Devices = new ObservableCollection<DeviceViewModel>();
            DeviceAddedCommand = new Command(async () => await DeviceAddedAsync());
        }

        public Command DeviceAddedCommand { get; set; }
        public SearchAllDeviceInHomeNetworkPage CallPage { get; set; }
        public UdpClient uDPClient { get; set; }
        /// <summary>
        /// Gates both loops: while it is false, ReceiveParametrs exits at once and
        /// SendSearchDeviceAsync sends nothing, so it must be set before a search starts.
        /// </summary>
        public bool PageIsCreated { get; set; }
        public ObservableCollection<DeviceViewModel> Devices { get; set; }
        private Thread receiveParametrs { get; set; }


        /// <summary>
        /// App.ClickControl blocks re-entry, but it is restored right after the background task is
        /// scheduled, so it covers only the synchronous part.
        /// </summary>
        public async Task DeviceAddedAsync()
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    CustomLogger.Info("Создание списка на добавление в ЛОКАЛЬНЫЙ СПИСОК УСТРОЙСТВ");
                    // Checked devices are copied here, before the background work starts, so later
                    // checkbox changes do not alter what gets added.
                    ObservableCollection<DeviceViewModel> addedList = new ObservableCollection<DeviceViewModel>();
                    foreach (DeviceViewModel viewModel in Devices)
                    {
                        if (viewModel.AddedDevice)
                        {
                            addedList.Add(viewModel);
                        }
                    }
                    CustomLogger.Info(string.Format("Список на добавление создан, елементов: {0}", addedList.Count));
                    CustomLogger.Info(string.Format("Начало добавления начальное количество елементов в ЛОКАЛЬНОМ СПИСКЕ:{0}", DeviceListPage.Current.viewModel.Items.Count()));
                    // Fire-and-forget: exceptions inside this task do not reach the surrounding
                    // catch.
                    _ = Task.Run(async () =>
                    {
                        Download = true;
                        await DeviceListPage.Current.viewModel.AddItemsAsync(addedList);
                        // BeginInvokeOnMainThread queues the pop without waiting, so Download may
                        // be set to false before navigation happens.
                        MainThread.BeginInvokeOnMainThread(cof);
                        Download = false;
                    });
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                App.ClickControl = true;
            }
        }

        private async void cof()
        {
            await CallPage.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Blocking loop for the dedicated thread. Each datagram becomes a DeviceViewModel carrying
        /// the sender's IP. The payload is parsed by the first protocol check that matches. A
        /// packet matching neither check still gets a name and goes through the filters with the
        /// object's default values.
        /// </summary>
        public void ReceiveParametrs()
        {
            try
            {
                CustomLogger.Info("Запуск приема сообщений от УСТРОЙСТВ");
                while (PageIsCreated)
                {
                    try
                    {
                        IPEndPoint listenPoint = null;
                        // Blocks until a datagram arrives; listenPoint is filled with the sender's
                        // address.
                        byte[] receiveBytes = uDPClient.Receive(ref listenPoint);
                        DeviceViewModel viewModel = new DeviceViewModel()
                        {
                            Name = "New",
                            Ip = listenPoint.Address.ToString(),
                            DevicePWD = "1111",
                            ProtocolType = 2
                        };
                        if (Device.CheckStartProtocolBGCP(receiveBytes))
                        {
                            Device.ReceiveParametrs(receiveBytes, viewModel);
                            // Wol and WallBoksV_15 devices get an empty password instead of the
                            // default.
                            if (viewModel.DeviceType == Device.TypeDevice.Wol || viewModel.DeviceType == Device.TypeDevice.WallBoksV_15)
                            {
                                viewModel.DevicePWD = "";
                            }
                        }
                        else if (VentoOld.CheckStartProtocolBGCPoldLocal(receiveBytes))
                        {
                            // For the old protocol, type, group and the IP-based Id and password
                            // are set before parsing, so values that ReceiveParametrs writes take
                            // precedence.
                            viewModel.DeviceType = Device.TypeDevice.ChinaPlastic;
                            viewModel.Group = AddedDevice.Groups.Ventra;
                            viewModel.DevicePWD = viewModel.Ip;
                            viewModel.Id = viewModel.Ip;
                            Device.ReceiveParametrs(receiveBytes, viewModel);
                        }
                        // Replaces the initial "New" with the name OEMS gives for this group and
                        // type.
                        viewModel.Name = OEMS.GetNameTypeDevice(viewModel.Group, viewModel.DeviceType);
                        CustomLogger.Info("Получено новое устройство: " + viewModel.Name);
                        // Rejects a device already in Devices or in the main list, where Contains
                        // uses DeviceViewModel's equality. Also rejects one with no group or one
                        // whose OEM is not valid.
                        if ((!Devices.Contains(viewModel)) && (!DeviceListPage.Current.viewModel.Items.Contains(viewModel)) && viewModel.Group != AddedDevice.Groups.NoValue && OEMS.CheckOEMisValid(viewModel.Group))
                        {
                            // A page group of NoValue accepts every group; otherwise only matching
                            // groups are shown.
                            if (CallPage.Groups == AddedDevice.Groups.NoValue || CallPage.Groups == viewModel.Group)
                            {
                                CustomLogger.Info(string.Format("Новое устройство прошло проверку и готово к добавлению, количество елементов в списке: {0}", Devices.Count));
                                viewModel.AddedDevice = true;
                                // Devices is changed on the main thread, and Wait blocks this
                                // thread until the add completes, so the next datagram's Contains
                                // check already sees this device.
                                MainThread.InvokeOnMainThreadAsync(() => Devices.Add(viewModel)).Wait();
                                CustomLogger.Info(string.Format("Новое устройство добавлено, количество елементов в списке: {0}", Devices.Count));
                                // Example: if a device is accepted during round 4, the counter
                                // drops to 0 and six more rounds follow, about six more seconds.
                                countInen = 0;
                            }
                        }
                    }
                    catch (ThreadAbortException ex)
                    {
                        if (PageIsCreated && searchDeviceActive)
                        {
                            CustomLogger.Error(ex.Message);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        break;
                    }
                    catch (Exception ex)
                    {                        
                        CustomLogger.Error(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (PageIsCreated && searchDeviceActive)
                {
                    CustomLogger.Error(ex.Message);
                }
            }
        }
        /// <summary>
        /// On success, calls CallPage.SetDevicesList once sending ends. On failure, switches the
        /// check-WiFi view from active to the no-devices state.
        /// </summary>
        public async Task SearchDeviceAsync()
        {
            try
            {
                CustomLogger.Info("Создание UDP клиента");
                WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(Interfaces.ConnectivityType.Wifi);
                uDPClient = new UdpClient { EnableBroadcast = true};
                CustomLogger.Info("Создание и запуск ПОТОКА ПРИЕМА ПАРАМЕТРОВ");
                receiveParametrs = new Thread(ReceiveParametrs);
                receiveParametrs.Start();
                CustomLogger.Info("Запуск поиска устройств");
                searchDeviceActive = true;
                await SendSearchDeviceAsync(this);
                searchDeviceActive = false;
                CloseUdpAndReceiveParametrs();
                CallPage.SetDevicesList();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                searchDeviceActive = false;
                CallPage.CheckWiFi_View.viewModel.Activated = false;
                CallPage.CheckWiFi_View.viewModel.NoSurchDevicesActivated = true;
            }
            
        }

        /// <summary>
        /// Shares the same closing order as RefreshData: abort the thread unless on UWP, then close
        /// the client; errors are only logged.
        /// </summary>
        private void CloseUdpAndReceiveParametrs()
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform != "UWP")
                {
                    CustomLogger.Info("Закрытие ПОТОКА ПРИЕМА ПАРАМЕТРОВ");
                    receiveParametrs?.Abort();
                }
                CustomLogger.Info("Закрытие UDP клиента");
                uDPClient?.Close();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Each round sends two broadcasts to App.remotePort when network access is Local, Internet
        /// or ConstrainedInternet, then waits one second. With no replies it ends after six rounds,
        /// about six seconds.
        /// </summary>
        public async Task SendSearchDeviceAsync(SearchAllDeviceInHomeNetworkViewModel viewModel)
        {
            try
            {
                CustomLogger.Info(string.Format("Запуск отправки ШИРОКОВЕЩАТЕЛЬНЫХ СООБЩЕНИЯ, страница уже создана: {0}", viewModel.PageIsCreated));
                countInen = 0;
                while (countInen < 6 && viewModel.PageIsCreated)
                {
                    try
                    {
                        if (Connectivity.NetworkAccess == NetworkAccess.Local || Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
                        {
                            // status is overwritten by the second send, so only the second result
                            // is logged.
                            bool status = Device.BroadCastDevice.SendMessage(viewModel.uDPClient, "¹|", 1, App.remotePort, Device.BroadCastDevice);
                            status = ((Device)VentoOld.BroadCastVentoOld).SendMessage(viewModel.uDPClient, "\u001C\u0001", 1, App.remotePort, VentoOld.BroadCastVentoOld);
                            CustomLogger.Info(string.Format("Отправка прошла: {0}", status));
                        }
                    }
                    catch (SocketException exSock)
                    {
                        // NetworkUnreachable is ignored silently, but the round still counts.
                        if (exSock.SocketErrorCode != SocketError.NetworkUnreachable)
                        {
                            CustomLogger.Error(exSock.Message);
                        }
                    }
                    catch (ThreadAbortException ex)
                    {
                        if (PageIsCreated && searchDeviceActive)
                        {
                            CustomLogger.Error(ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        CustomLogger.Error(ex.Message);
                    }
                    // The delay and the increment run after caught errors as well, so failing
                    // rounds still use up the budget.
                    await Task.Delay(1000);
                    countInen++;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Toggles the selection. If not every device is checked, all get checked; if all are, all
        /// get cleared. Example: 1 of 3 checked gives 3 checked, and a second press gives 0. On an
        /// empty list 0 equals 0, so checkAll becomes false and nothing changes.
        /// </summary>
        private void CheckAll()
        {
            try
            {
                CustomLogger.Info("Нажато кнопка ВЫБРАТЬ ВСЕ УСТРОЙСТВА");
                int countSelecte = Devices.Where(x => x.AddedDevice == true).Count();
                if (countSelecte >= 0 && countSelecte != Devices.Count())
                {
                    checkAll = true;
                }
                else
                {
                    checkAll = false;
                }
                foreach (DeviceViewModel viewModel in Devices)
                {
                    viewModel.AddedDevice = checkAll;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
    }
}
