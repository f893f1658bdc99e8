/*
 * Runs the shared connection engine behind the device pages. One static DeviceViewModel records
 * the selected device, and CurDevNow forwards reads and writes to the group-specific model chosen
 * by its Group. Setting StackIsOpen to true calls StartPage, whose first run creates the UDP
 * client and the background loops: UDP polling and search, UDP receive, TCP relay connection, TCP
 * receive, queued command sending and account checks. The Sent*Command methods queue commands
 * through Function and NewParametrsValue, which raise FlagSendParametrs for SendPaketParametrs to
 * send. Replies go through ReceiveParametrs, and the PingUDP and PingTCP counters decide which
 * transport is live and when the no-connection view shows.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.Services;
using LastVersionUA.Views;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Device.Views;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Views.VentoOld.ViewModels;
using LastVersionUA.Views.VentoOld.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using IxleNo;
using IxleNo.ParametrInterfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = IxleNo.Device;
using FAN = LastVersionUA.Views.FAN.Views.StartView;
using Vento = LastVersionUA.Views.Vento.Views.StartView;

namespace LastVersionUA.ViewModels
{
    /// <summary>
    /// Pages create instances either from the page alone or from a content view plus page. Nearly
    /// all connection state here is static, so every instance shares the same selected device,
    /// sockets, background loops and flags; only the content, page name and popup flags belong to
    /// one instance.
    /// </summary>
    public class BaseModelDevice : ViewModelBase
    { 
        #region -- static method --
        /// <summary>
        /// Raised by Items_UpdateSelectedItem with the newly chosen DeviceViewModel after its
        /// fields have been copied into the shared models, and by UpdateDeviceInoke with the shared
        /// CurrentVentilator.
        /// </summary>
        public static event Action<DeviceViewModel> UpdateDevice;

        /// <summary>
        /// Raised by SetAlarmActivationInvoke whenever a device page appears, so subscribers can
        /// refresh their alarm indication.
        /// </summary>
        public static event SetAlarmActivationEventHandler SetAlarmActivation;
        public delegate void SetAlarmActivationEventHandler(bool activate);

        #endregion

        #region -- static field --
        /// <summary>
        /// SendPageParametrsUDP writes distinct integers into TestControl as it passes each step,
        /// so the last step reached can be read from outside. TestFailed keeps the message and
        /// socket error code of the last socket error in the search branch that was not handled by
        /// recreating the client.
        /// </summary>
        public static int TestControl = 0;
        public static string TestFailed = "";

        /// <summary>
        /// GetContent clears DefaultIdUpdate whenever it rebuilds the content view.
        /// ControlModuleEnabled keeps every background loop running; once it is false each loop
        /// leaves its while and tries to abort its own thread. StartedModule stays true until the
        /// first StartPage runs StartModules, so the modules are created once and later page
        /// openings reuse them.
        /// </summary>
        public static bool DefaultIdUpdate { get; set; } = true;
        public static bool ControlModuleEnabled { get; set; } = true;
        public static bool StartedModule { get; set; } = true;

        /// <summary>
        /// Delay in milliseconds between two account checks in AccountController while the control
        /// stack is open: 30000 ms is one check every 30 seconds.
        /// </summary>
        static int PeriodAccountConfirmed { get; set; } = 30000;

        /// <summary>
        /// These two fields let ReceiveParametrsUDP keep a receive that outlived its 5-second wait
        /// instead of starting a second one. The unfinished task is parked in _pendingReceive and
        /// _udpClientAvailable drops to false; on the next pass the else branch sees the parked
        /// task and sets it back to true, and the pass after that awaits the parked task again.
        /// </summary>
        static bool _udpClientAvailable = true;
        static Task<UdpReceiveResult> _pendingReceive;

        /// <summary>
        /// Captured from App once when the type is initialised; CreateUdpClient and
        /// ReceiveParametrsUDP read the network and bind the Android process through it.
        /// </summary>
        static readonly WiFiManager WiFiManager = App.WiFiManager;
        static readonly NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// TCPconnection replaces TcpClient on every pass and takes Stream from it after a
        /// successful connect. SendPaket, SendPageParametrsTCP and ReceiveParametrsTCP all write or
        /// read that same Stream, so they only work while TCPconnection holds a connected client.
        /// </summary>
        static TcpClient TcpClient { get; set; }
        static NetworkStream Stream;
        /// <summary>
        /// The relay address and port are read once from environment variables; the port falls back
        /// to a built-in default when the variable is missing or is not an integer.
        /// </summary>
        private static readonly string host = Environment.GetEnvironmentVariable("CLOUD_RELAY_HOST") ?? "device-cloud.example";
        private static readonly int port = int.TryParse(Environment.GetEnvironmentVariable("CLOUD_RELAY_PORT"), out var relayPort) ? relayPort : 1336;

        /// <summary>
        /// Set to true by ReceiveParametrsUDP when a datagram arrives and to false when its wait
        /// times out. SendPageParametrsUDP copies it into UdpConnection before each poll, and
        /// SendPageParametrsTCP forces it back to false, which is how the two transports hand
        /// control to each other.
        /// </summary>
        static bool isParameterReceivedByUDP = false;
        #endregion

        #region -- public field --

        /// <summary>
        /// Bound by the page: the settings command opens the settings page and the selected-device
        /// command toggles the device selector or leaves for the device list.
        /// </summary>
        public ICommand GetSettingsCommand { get; set; }
        public ICommand GetSelectedDeviceCommand { get; set; }

        /// <summary>
        /// The single shared record of which device is selected. Its Group decides which group
        /// model CurDevNow returns and which parser ReceiveParametrs uses, and its Id, Ip, password
        /// and flags are read by every send and receive loop.
        /// </summary>
        public static DeviceViewModel currentVentilator { get; } = new DeviceViewModel();

        /// <summary>
        /// Function code sent with the next queued command. SentReadCommand, SentWriteCommand,
        /// SentReadWriteCommand, SentIncrementCommand and SentDecrementCommand set it to 1, 2, 3, 4
        /// and 5; page polling always sends 1 regardless of this field.
        /// </summary>
        static byte function = 3;

        public static bool firstOpenPage { get; set; } = false;

        /// <summary>
        /// Each of these threads is created by a matching Create...Thread method in StartModules
        /// and runs one endless loop that checks ControlModuleEnabled and StackIsOpen.
        /// </summary>
        public static Thread ReceiveParametrsTCPThread { get; set; }
        public static Thread ReceiveParametrsUDPThread { get; set; }
        public static Thread SendPageParametrsUDPThread { get; set; }
        public static Thread SendNewParametrsValueThread { get; set; }
        public static Thread TCPconnectionThread { get; set; }
        public static Thread ConfirmedAccountThread { get; set; }
        public IngenerPasswordView IngenerPasswordView { get; set; }
        /// <summary>
        /// SendPageParametrsUDP compares this with the current SSID on each pass; a difference
        /// recreates the UDP client and resets both ping counters.
        /// </summary>
        public static string PrevNetworkSsid { get; set; }
        /// <summary>
        /// Fallback returned by CallPage when the navigation stack has no BaseDevicePage on top.
        /// </summary>
        public static BaseDevicePage StartedPage { get; set; }
        /// <summary>
        /// Set by CallPage_OnAppearingAsync while SettingsView is on top; while it is true most
        /// connection-loss paths leave NoConnectionActivated unchanged, so the overlay does not
        /// cover the settings page.
        /// </summary>
        public static bool disabledNoConetion { get; set; } = false;
        /// <summary>
        /// Set by StartPage and cleared by EndPage. Polling and sending only run while it is true,
        /// and many catch blocks log only when it is true, so errors raised while a page is being
        /// torn down stay quiet.
        /// </summary>
        public static bool PageIsCreated { get; set; } = false;

        public NoConnectionView NoConnectionView { get; set; }

        /// <summary>
        /// One UDP socket shared by the polling, search, command and receive code; CreateUdpClient
        /// disposes and replaces it, so any loop may find a fresh instance on its next pass.
        /// </summary>
        static UdpClient UdpClient;
        #endregion

        #region -- public Property --

        public ObservableCollection<DeviceViewModel> Items => App.DeviceControler.Items;

        /// <summary>
        /// Width of the application's main page, read fresh on every get so sliders follow the
        /// current window size.
        /// </summary>
        public double SliderSize
        {
            get
            {
                return Application.Current.MainPage.Width;
            }
        }

        /// <summary>
        /// Set by every assignment to NewParametrsValue and cleared by SendPaketParametrs once it
        /// has tried to send, so it marks one pending command at a time.
        /// </summary>
        public static bool FlagSendParametrs { get; set; } = false;

        public static byte Function
        { 
            get
            {
                return function;
            }
            set
            {
                if (function != value)
                {
                    function = value;
                }
            }
        }

        /// <summary>
        /// Key used by SetNewListParametrsPage to choose what to poll, and compared with
        /// "SettingsView" and "StartView" by the appearing and alarm code.
        /// </summary>
        public string NamePage { get; set; }

        /// <summary>
        /// These three record the group, id and type the current content view was built for;
        /// GetContent and SwitchContent compare them with currentVentilator to decide whether the
        /// view must be rebuilt.
        /// </summary>
        public Device.TypeDevice CurrentDeviceType { get; set; }
        public AddedDevice.Groups CurrentDeviceGroup { get; set; }
        public string CurentID { get; set; }

        bool pWDNotTrueView = false;
        
        /// <summary>
        /// Shown when the device answered but reported a wrong password; the receive loops copy
        /// PWD_NOT_TRUE into it and SwitchContent clears it.
        /// </summary>
        public bool PWDNotTrueView
        {
            get
            {
                return pWDNotTrueView;
            }
            set
            {
                if (pWDNotTrueView != value)
                {
                    pWDNotTrueView = value;
                    OnPropertyChanged("PWDNotTrueView");
                }
            }
        }

        ContentView currentContent { get; set; }
        /// <summary>
        /// Holds the device-specific view shown inside the page; GetWindowIsVisible reads its popup
        /// flags when it implements IStandartContentView.
        /// </summary>
        public ContentView CurrentContent
        {
            get
            {
                return currentContent;
            }
            set
            {
                if (currentContent != value)
                {
                    currentContent = value;
                    OnPropertyChanged("CurrentContent");
                }
            }
        }

        /// <summary>
        /// Picks the page the loops should update. With HeadPageShellItem present, a stack of one
        /// page returns StartedPage; otherwise the top page is returned only when its exact type is
        /// BaseDevicePage, so a subclass also falls back. Example: a stack of the head page plus a
        /// pushed BaseDevicePage for SettingsView returns that settings page.
        /// </summary>
        public static BaseDevicePage CallPage
        {
            get
            {
                if (MainShellPage.HeadPageShellItem != null)
                {
                    if (MainShellPage.HeadPageShellItem.Navigation.NavigationStack.Count == 1)
                    {
                        return StartedPage;
                    }

                    var lastPage = MainShellPage.HeadPageShellItem.Navigation.NavigationStack[MainShellPage.HeadPageShellItem.Navigation.NavigationStack.Count - 1];
                    if (lastPage == null || lastPage.GetType() != typeof(BaseDevicePage))
                    {
                        return StartedPage;
                    }
                    return (BaseDevicePage)lastPage;
                }
                return StartedPage;
            }
        }

        static string listParametrsPage;
        /// <summary>
        /// The setter logs using CallPage.viewModel.NamePage, so CallPage must resolve to a page
        /// whenever the value actually changes; equal values skip both the store and the log.
        /// </summary>
        public static string ListParametrsPage
        {
            get
            {
                return listParametrsPage;
            }
            set
            {
                if (listParametrsPage != value)
                {
                    listParametrsPage = value;
                    CustomLogger.Info(string.Format("Задание новых данных для опроса страницы, при условии выбраной контент-страницы {0}", CallPage.viewModel.NamePage));
                }
            }
        }

        static string newParametrsValue;
        /// <summary>
        /// The flag is raised even when the same string is assigned again, so repeating an
        /// identical command still sends it a second time.
        /// </summary>
        static string NewParametrsValue
        {
            get
            {
                return newParametrsValue;
            }
            set
            {
                if (newParametrsValue != value)
                {
                    newParametrsValue = value;
                }

                FlagSendParametrs = true;
            }
        }

        /// <summary>
        /// The getter always returns the shared currentVentilator; the setter stores nothing and
        /// only raises the change notification so bindings re-read the shared instance.
        /// </summary>
        public DeviceViewModel CurrentVentilator
        {
            get
            {
                return currentVentilator;
            }
            set
            {
                OnPropertyChanged("CurrentVentilator");
            }
        }

        int curentNameView { get; set; } = 0;

        /// <summary>
        /// Index of the view shown inside the page; GetInSettings sets it to 1 on the settings page
        /// it creates.
        /// </summary>
        public int CurentNameView
        {
            get
            {
                return curentNameView;
            }
            set
            {
                if (curentNameView != value)
                {
                    curentNameView = value;
                    OnPropertyChanged("CurentNameView");
                }
            }
        }

        bool selectedDeviceIsActive { get; set; }

        /// <summary>
        /// Toggled by GetSelectedDevice to show or hide the device selector, and cleared along with
        /// the other popups by the GetWindowIsVisible setter.
        /// </summary>
        public bool SelectedDeviceIsActive
        {
            get
            {
                return selectedDeviceIsActive;
            }
            set
            {
                if (selectedDeviceIsActive != value)
                {
                    selectedDeviceIsActive = value;
                    OnPropertyChanged("SelectedDeviceIsActive");
                }
            }
        }

        bool noConnectionActivated { get; set; }

        /// <summary>
        /// Raised by the TCP and UDP loops when the device is lost and cleared when a valid reply
        /// arrives; it is per page, so the loops always set it on whatever CallPage returns at that
        /// moment.
        /// </summary>
        public bool NoConnectionActivated
        {
            get
            {
                return noConnectionActivated;
            }
            set
            {
                if (noConnectionActivated != value)
                {
                    noConnectionActivated = value;
                    OnPropertyChanged("NoConnectionActivated");
                }
            }
        }

        static bool stackIsOpen = false;

        /// <summary>
        /// Master switch for the background loops, which idle in 100 ms steps while it is false.
        /// Only a change acts: closing runs EndPage, marks the device disconnected and shows the
        /// no-connection view on the current page; opening starts StartPage on the thread pool.
        /// </summary>
        public static bool StackIsOpen
        {
            get
            {
                return stackIsOpen;
            }
            set
            {
                if (stackIsOpen != value)
                {
                    stackIsOpen = value;
                    if (stackIsOpen == false)
                    {
                        try
                        {
                            EndPage();

                            CurDevNow.Connection = false;

                            CallPage.viewModel.NoConnectionActivated = true;

                            CustomLogger.Info(string.Format("При закрытии стека управления устройством для вентилятора задан параметр обрыва соединения"));
                        }
                        catch (Exception ex)
                        {
                            // EndPage has already cleared PageIsCreated by this point, so an error
                            // here is logged only when EndPage itself failed before clearing it.
                            if (PageIsCreated)
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                            }
                        }
                    }
                    else
                    {
                        // StartPage may create the UDP socket and start all background threads on
                        // its first run, so it runs on the thread pool instead of inside the
                        // constructor that sets StackIsOpen.
                        Task.Run(() =>
                        {
                            StartPage();
                        });
                    }
                }
            }
        }
        #endregion

        #region -- Public static Property -
        /// <summary>
        /// Свойтсво добавленно для того чтоб при обновлении выбранного устройства сразу обновлялась  вьюмодель и устройство в выбранной странице и отпавлялось создавалась модель под это устройство
        /// </summary>
        public static IDevice CurDevNow
        {
            // Returns the model of the group recorded in currentVentilator.Group, so writes
            // through CurDevNow land in that group's model. Any group not listed, Demo among them,
            // gets currentVentilator itself. Changing Group therefore redirects every later
            // CurDevNow access at once.
            get
            {
                switch (currentVentilator.Group)
                {
                    case AddedDevice.Groups.AHUGroup:
                        return BaseAHUViewModel.currentVentilator;
                    case AddedDevice.Groups.FreshboxGroup:
                        return BaseViewModelMicra.currentVentilator;
                    case AddedDevice.Groups.SmartGroup:
                        return BaseViewModeliFAN.currentVentilator;
                    case AddedDevice.Groups.VentoGroup:
                        return BaseViewModelVento.currentVentilator;
                    case AddedDevice.Groups.VentoOldGroup:
                        return BaseVentoOldViewModel.currentVentilator;
                    case AddedDevice.Groups.BreezyGroup:
                        return BaseViewModelBreezy.currentVentilator;
                    default:
                        return currentVentilator;
                }
            }
        }
        #endregion


        /// <summary>
        /// True when the content is a standard view with a view model and any of its check or info
        /// popups is open, or when the device selector is open; a content without such a view model
        /// counts as nothing open unless the selector is.
        /// </summary>
        public bool GetWindowIsVisible
        {
            get
            {
                var standart = CurrentContent as IStandartContentView;

                return standart?.viewModel != null
                    && (standart.viewModel.ActivatedCheckSpeedView
                       || standart.viewModel.ActiveAIRQualityCheck
                       || standart.viewModel.ActiveTemperatureCheck
                       || standart.viewModel.ActiveTemperatureCheckView
                       || standart.viewModel.ActiveAQIInfoIsVisible || SelectedDeviceIsActive);
            }
            // The assigned value is not read: any assignment closes all five popups and the device
            // selector, and does nothing when the content has no standard view model.
            set
            {
                var standart = CurrentContent as IStandartContentView;

                if (standart?.viewModel != null)
                {
                    standart.viewModel.ActivatedCheckSpeedView = false;
                    standart.viewModel.ActiveAIRQualityCheck = false;
                    standart.viewModel.ActiveTemperatureCheck = false;
                    standart.viewModel.ActiveTemperatureCheckView = false;
                    standart.viewModel.ActiveAQIInfoIsVisible = false;

                    SelectedDeviceIsActive = false;
                }
            }
        }

        object locker = new object();

        /// <summary>
        /// Builds both commands, then the content for the selected device, then remembers the SSID
        /// for change detection. Any failure is only logged, so the page still gets a view model
        /// even when, for example, no WiFi network can be read.
        /// </summary>
        public BaseModelDevice(BaseDevicePage page) : base(page)
        {
            try
            {
                GetSelectedDeviceCommand = new Command(() => { GetSelectedDevice(); });
                GetSettingsCommand = new Command(async () => { await GetInSettings(); });

                GetContent();
                PrevNetworkSsid = App.WiFiManager.GetCurrentNetwork().Ssid;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Copies a newly selected device into the shared state. Group and DeviceType go into
        /// currentVentilator first because CurDevNow picks its target from that Group; the
        /// following Id, Ip, name and password writes then land in the new group's model. Example:
        /// switching from a Vento to an AHU device writes the Id into
        /// BaseAHUViewModel.currentVentilator. Objects that are not DeviceViewModel are ignored.
        /// </summary>
        public static void Items_UpdateSelectedItem(object obj)
        {
            try
            {
                if (obj is DeviceViewModel dvm)
                {
                    CustomLogger.Info("Обновление ВЫБРАНОГО УСТРОЙСТВА");

                    currentVentilator.Group = dvm.Group;                                 // API
                    currentVentilator.DeviceType = dvm.DeviceType;                       // API

                    CurDevNow.Id = dvm.Id;                                               // API
                    CurDevNow.Ip = dvm.Ip;                                               // API
                    currentVentilator.IsSelected = dvm.IsSelected;                       // API

                    CurDevNow.Name = dvm.Name;                                           // API
                    CurDevNow.DevicePWD = dvm.DevicePWD;                                 // API

                    CurDevNow.NotWorkedParametrs = new List<ushort>();                   // Backward

                    // PingTCP 20 and PingUDP 10 are the values at which the loops treat the device
                    // as not yet found: with PingUDP at 10 the next SendPageParametrsUDP pass
                    // takes the broadcast search branch instead of polling a stale IP.
                    CurDevNow.PingTCP = 20;                                              // Backward
                    CurDevNow.PingUDP = 10;                                              // Backward

                    CurDevNow.Connection = false;                                        // Update
                    CurDevNow.CloudNotSupport = dvm.CloudNotSupport;

                    CurDevNow.IsDemo = dvm.IsDemo;                                       // API

                    // The Breezy chart history is cleared on every selection, whatever the new
                    // group, so a later Breezy start-view request begins again from step 0.
                    BaseViewModelBreezy.currentVentilator.ChartList.Elements.Clear();
                    BaseViewModelBreezy.currentVentilator.ChartList.ChartDownloadedFull = false;
                    BaseViewModelBreezy.currentVentilator.ChartList.NextStep = 0;
                    BaseViewModelBreezy.currentVentilator.ChartList.ChartElementUpdateExecute();
                    BaseViewModelBreezy.currentVentilator.NextStepChartList = 0;

                    UpdateDevice?.Invoke(dvm);                                          // Update

                    // Cleared last, after UpdateDevice subscribers have run, so the new device
                    // starts without the wrong-password state of the previous one.
                    CurDevNow.PWD_NOT_TRUE = false;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        public void UpdateDeviceInoke()
        {
            UpdateDevice?.Invoke(CurrentVentilator);
        }
        
        /// <summary>
        /// The page constructor with content: setting StackIsOpen to true starts the modules the
        /// first time, then the content is attached and both commands are built. Its settings
        /// command always pushes the generic SettingsView, unlike GetInSettings, which picks the
        /// view by group.
        /// </summary>
        public BaseModelDevice(ContentView content, Page page) : base(page)
        {
            PrevNetworkSsid = App.WiFiManager.GetCurrentNetwork().Ssid;

            StackIsOpen = true; 
            CurrentContent = content;

            GetSettingsCommand = new Command(async () =>
            {
                try
                {
                    CustomLogger.Info(string.Format("Переход на страницу BaseDevicePage, с контент-страницей: SettingsView"));
                    await Shell.Current.Navigation.PushAsync(
                        new BaseDevicePage(new LastVersionUA.Views.Device.Views.SettingsView(false), "SettingsView")
                    );
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }
            );

            GetSelectedDeviceCommand = new Command(() => { GetSelectedDevice(); });
        }

        #region -- public static method --

        /// <summary>
        /// Marks the page as created so polling and sending start, creates the modules on the first
        /// call only, then resets both ping counters so the UDP loop begins with a broadcast
        /// search. Exceptions are logged and leave PageIsCreated already set.
        /// </summary>
        public static void StartPage()
        {
            try
            {
                CustomLogger.Info(string.Format("Старт страницы"));

                PageIsCreated = true;

                if (StartedModule)
                {
                    StartModules();
                    StartedModule = false;
                }

                CustomLogger.Info(string.Format("Задание пинга TCP = 20"));
                CurDevNow.PingTCP = 20;

                CustomLogger.Info(string.Format("Задание пинга UDP = 10"));
                CurDevNow.PingUDP = 10;

                CustomLogger.Info(string.Format("Страница открыта"));
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Follows the create-or-restart pattern used by every Create...Thread method here: start a
        /// new thread when none exists or the field's ThreadState is not exactly Running; otherwise
        /// abort it and start a replacement only if the abort left it not Running. The return value
        /// is whether the stored thread is Running afterwards.
        /// </summary>
        public static bool CreateConfirmedAccountThread()
        {
            try
            {
                if (ConfirmedAccountThread is null ||ConfirmedAccountThread.ThreadState != ThreadState.Running)
                {
                    CustomLogger.Info(string.Format("Поток контроля соединеия с акаунтом"));
                    ConfirmedAccountThread = new Thread(AccountController);
                    ConfirmedAccountThread.Start();
                }
                else
                {
                    CustomLogger.Info(string.Format("Уничтожение потока контроля соединеия с акаунтом, для его пересоздания"));
                    var x = AbortConfirmedAccountThread();
                    CustomLogger.Info(string.Format($"Уничтожен поток контроля соединеия с акаунтом: {x}"));
                    if (x)
                    {
                        CustomLogger.Info(string.Format("Пересоздание потока контроля аккаунта"));
                        ConfirmedAccountThread = new Thread(AccountController);
                        ConfirmedAccountThread?.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return ConfirmedAccountThread is null ? false 
                : ConfirmedAccountThread.ThreadState == ThreadState.Running;
        }

        /// <summary>
        /// True when the device list page currently holds an entry with the selected device's Id;
        /// TCPconnection requires it before using the cloud relay.
        /// </summary>
        public static bool DeviceInAccount =>
            DeviceListPage.Current.viewModel.Items.FirstOrDefault(x => x != null && x.Id == currentVentilator.Id) != null;

        /// <summary>
        /// Sends a received packet to the parser for the selected group, applied to that group's
        /// model. AHU, Freshbox, Vento and Breezy share the Vento parser, Smart uses iFAN, VentoOld
        /// its own parser, and other groups the generic Device parser on currentVentilator.
        /// </summary>
        public static void ReceiveParametrs(byte[] data)
        {
            try
            {
                switch (currentVentilator.Group)
                {
                    case AddedDevice.Groups.AHUGroup:
                        IxleNo.Vento.ReceiveParametrs(data, BaseAHUViewModel.currentVentilator);
                        break;
                    case AddedDevice.Groups.FreshboxGroup:
                        IxleNo.Vento.ReceiveParametrs(data, BaseViewModelMicra.currentVentilator);
                        break;
                    case AddedDevice.Groups.VentoGroup:
                        IxleNo.Vento.ReceiveParametrs(data, BaseViewModelVento.currentVentilator);
                        break;
                    case AddedDevice.Groups.SmartGroup:
                        iFAN.ReceiveParametrs(data, BaseViewModeliFAN.currentVentilator);
                        break;
                    case AddedDevice.Groups.VentoOldGroup:
                        VentoOld.ReceiveParametrs(data, BaseVentoOldViewModel.currentVentilator);
                        break;
                    case AddedDevice.Groups.BreezyGroup:
                        IxleNo.Vento.ReceiveParametrs(data, BaseViewModelBreezy.currentVentilator);
                        break;
                    default:
                        Device.ReceiveParametrs(data, currentVentilator);
                        break;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}",ex));
            }
        }

        /// <summary>
        /// Chooses the transport for one command: UDP when the device answers over UDP and WiFi is
        /// among the connection profiles, otherwise the relay Stream when the TCP socket is
        /// connected and internet access is reported. When neither holds, nothing is sent, and the
        /// caller still clears FlagSendParametrs.
        /// </summary>
        public static void SendPaket(string newParametrsValue, byte function)
        {
            if (CurDevNow.UdpConnection && Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                bool result = CurDevNow.SendMessage(UdpClient, newParametrsValue, function, App.remotePort, currentVentilator);
                CustomLogger.Info(string.Format("Отправка параметров устройству по UDP: {0}", result));
            }
            else if (TcpClient.Client != null && TcpClient.Client.Connected)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
                {
                    byte[] messages = CurDevNow.GenerateMessageTCP(newParametrsValue, function, currentVentilator);
                    Stream.Write(messages, 0, messages.Length);
                    CustomLogger.Info(string.Format("Отправка параметров устройству по TCP"));
                }
            }
        }
        /// <summary>
        /// Polls FlagSendParametrs every 100 ms and sends the latest NewParametrsValue with the
        /// latest Function. Only one command is held at a time: if two Sent*Command calls arrive
        /// within one 100 ms step, only the second value and function are sent. Demo devices have
        /// the flag cleared without any send.
        /// </summary>
        public static async void SendPaketParametrs()
        {
            try
            {
                CustomLogger.Info(string.Format("Старт потока отправки параметров"));
                while (ControlModuleEnabled)
                {
                    if (StackIsOpen)
                    {
                        try
                        {
                            if (PageIsCreated)
                            {
                                if (FlagSendParametrs)
                                {
                                    if (currentVentilator.IsDemo == false)
                                    {
                                        SendPaket(NewParametrsValue, Function);
                                    }
                                    FlagSendParametrs = false;
                                }
                            }

                            await Task.Delay(100);
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.NetworkUnreachable || ex.SocketErrorCode == SocketError.Shutdown)
                            {
                                CreateUdpClient();
                            }
                            else
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                            }
                        }
                        catch (ThreadAbortException ex)
                        {
                            // Thread.ResetAbort cancels an abort that reaches this loop while a
                            // page exists, so the sender keeps running.
                            if (PageIsCreated)
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                                CustomLogger.Info(string.Format($"Попытка востановить поток после закрытия"));
                                Thread.ResetAbort();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure drops the pending command while the page exists,
                            // so one bad command is not retried forever.
                            if (PageIsCreated)
                            {
                                FlagSendParametrs = false;
                                CustomLogger.Error(string.Format("{0}", ex));
                            }
                        }
                    }
                    else
                    {
                        await Task.Delay(100);
                    }
                }
                CustomLogger.Info(string.Format("Попытка закрытия потока отправки параметров введенных пользователем"));
                // After ControlModuleEnabled turns false the loop aborts its own thread, except on
                // UWP.
                if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.UWP)
                {
                    AbortSendNewParametrsValueThread();
                }
            }
            catch (Exception ex)
            {
                if (PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }
        }

        /// <summary>
        /// Runs on the thread pool: turns the shell alarm indicator off and closes the speed popup
        /// on the start page, if that page exists.
        /// </summary>
        public static void CallPage_OnDisappearing()
        {
            Task.Run(() =>
            {
                try
                {
                    SetAlarmIsActive(false);

                    if(StartPageViewModel.StartCallPage != null)
                    {
                        StartPageViewModel.StartCallPage.viewModel.ActivatedCheckSpeedView = false;
                    }
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            });
        }

        /// <summary>
        /// Requests alarm activation, then blocks the no-connection view while SettingsView is on
        /// top and allows it on any other page. Returns true on success and false when something
        /// throws.
        /// </summary>
        public static async Task<bool> CallPage_OnAppearingAsync()
        {
            try
            {
                SetAlarmActivationInvoke(true);

                if (CallPage != null && CallPage.viewModel.NamePage == "SettingsView")
                {
                    CustomLogger.Info("Отключаем включение таблички Нет соединения");
                    disabledNoConetion = true;
                }
                else
                {
                    CustomLogger.Info("Включаем включение таблички Нет соединения");
                    disabledNoConetion = false;
                }

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
                return await Task.FromResult(false);
            }
        }

        public static void SetAlarmActivationInvoke(bool value)
        {
            SetAlarmActivation?.Invoke(true);
        }

        /// <summary>
        /// Switches the shell alarm indicator on only when activate is true, the current page is
        /// StartView and the Vento model reports P_ALARM equal to 1; every other case switches it
        /// off. Nothing happens before the shell exists.
        /// </summary>
        public static void SetAlarmIsActive(bool activate)
        {
            try
            {
                if (App.CurrentShell != null)
                {
                    if ((CallPage != null && CallPage.viewModel.NamePage == "StartView" &&
                        BaseViewModelVento.currentVentilator.P_ALARM == 1)
                        & activate)
                    {
                        App.CurrentShell.ViewModel.SetAlarmIsActivated(true);
                    }
                    else
                    {
                        App.CurrentShell.ViewModel.SetAlarmIsActivated(false);
                    }
                }
            }
            catch(Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Builds the read request for the page on top by its NamePage. StartView and
        /// DeveloperConsoleView share one builder; settings, timers, sensors and date views have
        /// per-group builders; the rest use fixed strings, ConsumptionView gaining an extra part
        /// for AHU. Unknown pages fall back to the default string. If CallPage cannot be read, the
        /// error is logged and the previous list is kept.
        /// </summary>
        public static void SetNewListParametrsPage()
        {
            try
            {
                switch (CallPage.viewModel.NamePage)
                {
                    case "DeveloperConsoleView":
                    case "StartView":
                        ListParametrsPage = GetStartView(currentVentilator.Group, currentVentilator.DeviceType);
                        break;
                    case "SettingsView":
                        ListParametrsPage = GetSetingsView(currentVentilator.Group);
                        break;
                    case "ConsumptionView":
                        ListParametrsPage = "¹67:;<=>?@ABCFG";
                        if (currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                            ListParametrsPage += "HI98";
                        break;
                    case "TimersView":
                        ListParametrsPage = GetTimersView(currentVentilator.Group, currentVentilator.DeviceType);
                        break;
                    case "TimetableView":
                        ListParametrsPage = "¹";
                        break;
                    case "DateTimeView":
                        ListParametrsPage = GetDateTimeView();
                        break;
                    case "SensorsView":
                        ListParametrsPage = GetSensorsView(currentVentilator.Group, currentVentilator.DeviceType);
                        break;
                    case "FilterView":
                        ListParametrsPage = "¹d~c";
                        break;
                    case "FactorySettingsView":
                        ListParametrsPage = "¹";
                        break;
                    case "WiFiSettingsView":
                        ListParametrsPage = "¹\u0094\u0095\u0096\u009C\u009D\u009E";
                        break;
                    case "FirmwareView":
                        ListParametrsPage = "¹\u0086ÿ\u0001Ē";
                        break;
                    case "WorkModeView":
                        if (currentVentilator.DeviceType != Device.TypeDevice.Smart)
                            ListParametrsPage = "";
                        else
                            ListParametrsPage = "¹o\u0002Dÿ\u0003̛̝̖̗̘̙̞̍̚";
                        break;
                    case "LEDView":
                        ListParametrsPage = "¹2";
                        break;
                    case "OthersView":
                        ListParametrsPage = "¹ÿ\u0004\u0000\u0001";
                        break;
                    case "AlarmView":
                        if (currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                            ListParametrsPage = "¹\u007Fÿ\u0001þ\u0002\u001C\u0000\u000F";
                        else
                            ListParametrsPage = "¹\u007F";
                        break;
                    case "EthernetView":
                        ListParametrsPage = "¹\u008A\u008B\u008C\u008D";
                        break;
                    case "RS485View":
                        ListParametrsPage = "¹¤¥¦§";
                        break;
                    case "AIR_QualityView":
                        ListParametrsPage = "¹\u0019\u001A\u001B\u001C\u0010\u0011\u0012\u0013xyz{";
                        break;
                    case "SensorCorrectionView":
                        ListParametrsPage = "¹\u001F !\"\u0010#3»º2jÿ\u0001ćĈĉĊċĆ";
                        break;
                    case "PIDRegulatorView":
                        ListParametrsPage = "¹¾¿ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏÐÑÒÓÔÕãäåæçèéê\u0005";
                        break;
                    case "TemperaturView":
                        ListParametrsPage = "¹\u001F !\"#\u0010\u000C\u001D`a\u0005\u0004b¼½ëìíîïÿ\u0001ĐďăĄąĚęĘėĖĕĎ";
                        break;
                    case "DeviceScreenView":
                        ListParametrsPage = "¹ÿ\u0004ЄЅЃЂЀІЇЈЉЁ";
                        break;
                    default:
                        ListParametrsPage = "¹";
                        break;
                }
            }
            catch(Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        #endregion

        #region --  EventHandler --
        /// <summary>
        /// Rebuilds the content only for non-Demo devices whose Id or Group differs from what the
        /// current view was built for, so reopening the same device keeps its existing view.
        /// </summary>
        public void GetContent()
        {
            try
            {
                if (currentVentilator.Group != AddedDevice.Groups.Demo)
                {
                    if (CurentID != currentVentilator.Id || CurrentDeviceGroup != currentVentilator.Group)
                    {
                        CustomLogger.Info("Определение контент-страницы по типу устройства");
                        DefaultIdUpdate = false;
                        SwitchContent(currentVentilator.Group, currentVentilator.Id, currentVentilator.DeviceType);
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Переключение контент страницы после сканирования
        /// </summary>
        public void SwitchContent(AddedDevice.Groups groups, string curentID, Device.TypeDevice deviceType)
        {
            // Records the target first, so the recheck at the end can tell whether the selected
            // device changed while the view was being created.
            CurentID = curentID;
            CurrentDeviceType = deviceType;
            CurrentDeviceGroup = groups;
            CustomLogger.Info("Відмальовування контенту головної сорінки з групою:" + groups.ToString() + "- типом:" + currentVentilator.DeviceType.ToString());

            CallPage.viewModel.PWDNotTrueView = false;

            // Five groups share the Vento start view and Smart uses the FAN view; any other group
            // leaves CurrentContent as it was.
            switch (groups)
            {
                case AddedDevice.Groups.AHUGroup:
                case AddedDevice.Groups.FreshboxGroup:
                case AddedDevice.Groups.VentoGroup:
                case AddedDevice.Groups.VentoOldGroup:
                case AddedDevice.Groups.BreezyGroup:
                    CurrentContent = new LastVersionUA.Views.Vento.Views.StartView()
                    {
                        CallPage = CallPage,
                    };
                    break;
                case AddedDevice.Groups.SmartGroup:
                    CurrentContent = new FAN()
                    {
                        CallPage = CallPage,
                    };
                    break;
            }

            // Calls itself with the latest selection if currentVentilator changed during the
            // switch, for example through Items_UpdateSelectedItem on another thread. Example:
            // called for AHU while the selection moved to a Smart device, the second call builds
            // the FAN view; when nothing changed, no further call is made.
            if (CurentID != currentVentilator.Id || CurrentDeviceGroup != currentVentilator.Group || CurrentDeviceType != currentVentilator.DeviceType)
            {
                SwitchContent(currentVentilator.Group, currentVentilator.Id, currentVentilator.DeviceType);
            }

            CustomLogger.Info("Відмальовування контенту головної сорінки з групою:" + groups.ToString() + "- типом:" + currentVentilator.DeviceType.ToString() + "- завершено");
        }
        #endregion

        #region -- private method --

        /// <summary>
        /// Each Sent*Command method sets Function before NewParametrsValue because assigning the
        /// value raises FlagSendParametrs, which SendPaketParametrs may pick up at once; the
        /// reverse order could send the new data with the previous function. A null string is sent
        /// as an empty string.
        /// </summary>
        public static void SentWriteCommand(string str)
        {
            try
            {
                Function = 2;

                if (str == null)
                    str = "";

                NewParametrsValue = str;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        public static void SentReadWriteCommand(string str)
        {
            try
            {
                Function = 3;

                if (str == null)
                    str = "";

                NewParametrsValue = str;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        public static void SentReadCommand(string str)
        {
            try
            {
                Function = 1;

                if (str == null)
                    str = "";

                NewParametrsValue = str;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        public static void SentIncrementCommand(string str)
        {
            try
            {
                Function = 4;

                if (str == null)
                    str = "";

                NewParametrsValue = str;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        public static void SentDecrementCommand(string str)
        {
            try
            {
                Function = 5;

                if (str == null)
                    str = "";

                NewParametrsValue = str;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// True only for Vento group devices that do not list parameter 811 among their not-worked
        /// parameters.
        /// </summary>
        public static bool IsPassiveVentModeAvailable()
        {
            return currentVentilator.NotWorkedParametrs.Any(value => value == 811) == false
                && currentVentilator.Group == AddedDevice.Groups.VentoGroup;
        }

        /// <summary>
        /// For a real device it toggles the selector popup; when the broadcast placeholder is
        /// selected there is nothing to pick, so it navigates to the device list instead.
        /// </summary>
        async void GetSelectedDevice()
        {
            if (CurDevNow.Id != Device.BroadCastDevice.Id)
            {
                SelectedDeviceIsActive = !SelectedDeviceIsActive;
            }
            else
            {
                await Shell.Current.GoToAsync("//devicelist");
            }
        }

        /// <summary>
        /// Переход на настройки вентиляторов
        /// </summary>
        public async Task GetInSettings()
        {
            // App.ClickControl works as a double-tap guard: it is cleared before the page is built
            // and restored after the push, and the catch also restores it so one failure does not
            // lock the button.
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;

                    CustomLogger.Info(string.Format("Переход на страницу BaseDevicePage, с контент-страницей: SettingsView"));

                    var contentView = GetSettingContentView();
                    var basePage = new BaseDevicePage(contentView, contentView.GetType().Name);
                    // The page is named after the content view's type, and the cast to IVentoView
                    // means a settings view without that interface throws here and reaches the
                    // catch.
                    basePage.viewModel.CurentNameView = 1;
                    ((IVentoView)contentView).CallPage = basePage;
                    await Shell.Current.Navigation.PushAsync(basePage);

                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
                App.ClickControl = true;
            }
        }

        /// <summary>
        /// Возвращает ContentView для странице настроек
        /// </summary>
        ContentView GetSettingContentView()
        {
            // VentoOld devices get their own settings view; every other group gets the generic one
            // with false passed to its constructor.
            switch (currentVentilator.Group)
            {
                case AddedDevice.Groups.VentoOldGroup:
                    return new LastVersionUA.Views.VentoOld.Views.SettingsView();
                default:
                    return new LastVersionUA.Views.Device.Views.SettingsView(false);
            }
        }

        /// <summary>
        /// The UDP client is created before the loops that use it, and each result is only logged,
        /// so a failed step does not stop the others from being started.
        /// </summary>
        private static void StartModules()
        {
            bool x = CreateUdpClient();
            CustomLogger.Info(string.Format($"UDP клиент создан: {x}"));

            bool y = CreateReceiveParametrsUDPThread();
            CustomLogger.Info(string.Format($"Поток получения параметров по UDP создан: {y}"));

            bool z = CreateSendPageParametrsUDPTimer();
            CustomLogger.Info(string.Format($"Таймер отправки параметров страницы по UDP создан: {z}"));

            bool r = CreateTCPconnectionThread();
            CustomLogger.Info(string.Format($"Поток TCP соединения создан: {r}"));

            bool b = CreateReceiveParametrsTCPThread();
            CustomLogger.Info(string.Format($"Поток получения параметров страницы по TCP создан: {b}"));

            bool a = CreateSendNewParametrsValueThread();
            CustomLogger.Info(string.Format($"Поток получения параметров страницы по TCP создан: {a}"));

            bool aa = CreateConfirmedAccountThread();
            CustomLogger.Info(string.Format($"Поток контроля акаунта создан: {aa}"));
        }

        #region -- -- Create Thread and timers--


        /// <summary>
        /// Starts or restarts the thread running SendPaketParametrs and returns whether it is
        /// Running afterwards.
        /// </summary>
        private static bool CreateSendNewParametrsValueThread()
        {
            try
            {
                if (SendNewParametrsValueThread is null || SendNewParametrsValueThread.ThreadState != ThreadState.Running)
                {
                    CustomLogger.Info(string.Format("Создание и старт потока, для отправки команд"));
                    SendNewParametrsValueThread = new Thread(new ThreadStart(SendPaketParametrs));
                    SendNewParametrsValueThread.Start();
                }
                else
                {
                    CustomLogger.Info(string.Format("Уничтожение потока получения параметров по UDP, для отправки параметров страницы, для его пересоздания"));
                    var x = AbortSendNewParametrsValueThread();
                    CustomLogger.Info(string.Format($"Уничтожен поток отправки параметров: {x}"));
                    if (x)
                    {
                        CustomLogger.Info(string.Format("Пересоздание потока отправки параметров"));
                        SendNewParametrsValueThread = new Thread(new ThreadStart(SendPaketParametrs));
                        SendNewParametrsValueThread?.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return SendNewParametrsValueThread is null ? false 
                : SendNewParametrsValueThread.ThreadState == ThreadState.Running;
        }

        /// <summary>
        /// Starts or restarts the thread running ReceiveParametrsTCP with the same restart rule,
        /// returning whether it is Running afterwards.
        /// </summary>
        private static bool CreateReceiveParametrsTCPThread()
        {
            try
            {
                if (ReceiveParametrsTCPThread is null || ReceiveParametrsTCPThread.ThreadState != ThreadState.Running)
                {
                    CustomLogger.Info(string.Format("Создание и старт потока, для получения параметров по TCP"));
                    ReceiveParametrsTCPThread = new Thread(new ThreadStart(ReceiveParametrsTCP));
                    ReceiveParametrsTCPThread.Start();
                }
                else
                {
                    CustomLogger.Info(string.Format("Уничтожение потока получения параметров по TCP, для отправки параметров страницы, для его пересоздания"));
                    var x = AbortReceiveParametrsTCPThread();
                    CustomLogger.Info(string.Format($"Уничтожен поток получения параметров по TCP: {x}"));
                    if (x)
                    {
                        CustomLogger.Info(string.Format("Пересоздание потока получения параметров по TCP, для отправки параметров страницы"));
                        ReceiveParametrsTCPThread = new Thread(new ThreadStart(ReceiveParametrsTCP));
                        ReceiveParametrsTCPThread?.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return ReceiveParametrsTCPThread is null ? false 
                : ReceiveParametrsTCPThread.ThreadState == ThreadState.Running;
        }
        /// <summary>
        /// Starts or restarts the thread running TCPconnection, which owns the TcpClient and Stream
        /// that the TCP receive and send code depend on.
        /// </summary>
        private static bool CreateTCPconnectionThread()
        {
            try
            {
                if (TCPconnectionThread is null || TCPconnectionThread.ThreadState != ThreadState.Running)
                {
                    CustomLogger.Info(string.Format("Создание и старт потока, для контроля TCP соединение"));
                    TCPconnectionThread = new Thread(new ThreadStart(TCPconnection));
                    TCPconnectionThread?.Start();
                }
                else
                {
                    CustomLogger.Info(string.Format("Уничтожение потока контроля TCP, для его пересоздания"));
                    var x = AbortTCPconnectionThread();
                    CustomLogger.Info(string.Format($"Уничтожен поток получения параметров по UDP: {x}"));
                    if (x)
                    {
                        CustomLogger.Info(string.Format("Пересоздание потока, для контроля TCP соединение"));
                        TCPconnectionThread = new Thread(new ThreadStart(TCPconnection));
                        TCPconnectionThread?.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return TCPconnectionThread is null ? false 
                : TCPconnectionThread.ThreadState == ThreadState.Running;
        }
        /// <summary>
        /// Starts or restarts the thread running ReceiveParametrsUDP on the shared UdpClient.
        /// </summary>
        private static bool CreateReceiveParametrsUDPThread()
        {
            try
            {
                if (ReceiveParametrsUDPThread is null || ReceiveParametrsUDPThread.ThreadState != ThreadState.Running)
                {
                    CustomLogger.Info(string.Format("Создание и старт потока, для получения параметров по UDP"));
                    ReceiveParametrsUDPThread = new Thread(new ThreadStart(ReceiveParametrsUDP));
                    ReceiveParametrsUDPThread?.Start();
                }
                else
                {
                    CustomLogger.Info(string.Format("Уничтожение потока получения параметров по UDP, для отправки параметров страницы, для его пересоздания"));
                    var x = AbortReceiveParametrsUDPThread();
                    CustomLogger.Info(string.Format($"Уничтожен поток получения параметров по UDP: {x}"));
                    if (x)
                    {
                        CustomLogger.Info(string.Format("Пересоздание потока получения параметров по UDP, для отправки параметров страницы"));
                        ReceiveParametrsUDPThread = new Thread(new ThreadStart(ReceiveParametrsUDP));
                        ReceiveParametrsUDPThread?.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return ReceiveParametrsUDPThread is null ? false
                : ReceiveParametrsUDPThread.ThreadState == ThreadState.Running;
        }
        /// <summary>
        /// Returns true when no thread exists or the field's ThreadState is no longer Running;
        /// failures of Abort are only logged.
        /// </summary>
        static bool AbortReceiveParametrsUDPThread()
        {
            try
            {
                CustomLogger.Info(string.Format("Аборт потока, для получения параметров страницы UDP"));
                ReceiveParametrsUDPThread?.Abort();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return ReceiveParametrsUDPThread is null ? true
                : ReceiveParametrsUDPThread.ThreadState != ThreadState.Running;
        }

        /// <summary>
        /// Starts or restarts the thread running SendPageParametrsUDP, which handles UDP polling,
        /// the broadcast search and WiFi change detection.
        /// </summary>
        private static bool CreateSendPageParametrsUDPTimer()
        {
            try
            {
                if (SendPageParametrsUDPThread is null || SendPageParametrsUDPThread.ThreadState != ThreadState.Running)
                {
                    CustomLogger.Info(string.Format("Создание и старт потока, для отправки параметров страницы UDP"));
                    SendPageParametrsUDPThread = new Thread(new ThreadStart(() => SendPageParametrsUDP()));
                    SendPageParametrsUDPThread.Start();
                }
                else
                {
                    CustomLogger.Info(string.Format("Уничтожение потока, для отправки параметров страницы, для его пересоздания UDP"));
                    var x = AbortSendPageParametrsUDPThread();
                    CustomLogger.Info(string.Format($"Уничтожен поток получения параметров по UDP: {x}"));
                    if (x)
                    {
                        CustomLogger.Info(string.Format("Пересоздание потока, для отправки параметров страницы, для его пересоздания UDP"));
                        SendPageParametrsUDPThread = new Thread(new ThreadStart(() => SendPageParametrsUDP()));
                        SendPageParametrsUDPThread.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return SendPageParametrsUDPThread is null ? false 
                : SendPageParametrsUDPThread.ThreadState == ThreadState.Running;
        }

        /// <summary>
        /// Disposes any previous socket before making a new one. On Android the process is bound to
        /// WiFi when WiFi is among the connection profiles and a page exists, otherwise to the
        /// internet network. Broadcast is enabled because the search branch sends to the broadcast
        /// device's address.
        /// </summary>
        static bool CreateUdpClient()
        {
            try
            {
                CustomLogger.Info(string.Format("Создание Udp клиента"));
                UdpClient?.Close();
                UdpClient?.Dispose();

                if (Connectivity.ConnectionProfiles.FirstOrDefault(x => x == ConnectionProfile.WiFi) != 0
                    && PageIsCreated)
                    WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(ConnectivityType.Wifi);
                else
                    WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(ConnectivityType.Internet);

                UdpClient = new UdpClient
                {
                    EnableBroadcast = true
                };
                return UdpClient != null;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
                return UdpClient != null;
            }
        }

        /// <summary>
        /// Set flag closed page
        /// </summary>
        static void EndPage()
        {
            // Clears PageIsCreated so polling and sending stop, and resets both ping counters so
            // the next StartPage begins with a search again.
            try
            {
                CustomLogger.Info(string.Format("Страница закрыта, модуль контроля отключен"));
                PageIsCreated = false;

                CustomLogger.Info(string.Format("Пинг TCP задан 20"));
                CurDevNow.PingTCP = 20;

                CustomLogger.Info(string.Format("Пинг UDP задан 20"));
                CurDevNow.PingUDP = 10;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Returns true when no thread exists; when one exists, it reports whether the field is
        /// null after the abort call, and the create method restarts the thread only on true.
        /// </summary>
        static bool AbortSendPageParametrsUDPThread()
        {
            try
            {
                if (SendPageParametrsUDPThread != null)
                {
                    CustomLogger.Info(string.Format("Попытка уничтожения таймера отправки параметров страницы через UDP елси он сущестувует"));
                    SendPageParametrsUDPThread?.Abort();
                    return SendPageParametrsUDPThread is null;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
                return SendPageParametrsUDPThread is null;
            }

            return true;
        }

        /// <summary>
        /// Returns true when no thread exists or the field's ThreadState is no longer Running.
        /// </summary>
        static bool AbortSendNewParametrsValueThread()
        {
            try
            {
                CustomLogger.Info(string.Format("Попытка уничтожения таймера отправки параметров елси он сущестувует"));
                SendNewParametrsValueThread?.Abort();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return SendNewParametrsValueThread is null ? true 
                : SendNewParametrsValueThread.ThreadState != ThreadState.Running;
        }

        /// <summary>
        /// While the stack is open and internet is reported, refreshes the device list every
        /// PeriodAccountConfirmed ms. If the selected device is no longer in it and the head page
        /// is showing for a real, non-demo device, navigation to the device list is queued on the
        /// main thread. With the stack closed it idles in 100 ms steps.
        /// </summary>
        private static async void AccountController()
        {
            try
            {
                while (ControlModuleEnabled)
                {
                    if (StackIsOpen)
                    {
                        try
                        {
                            if (Connectivity.NetworkAccess == NetworkAccess.Internet ||
                                Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
                            {
                                await DeviceListPage.Current.viewModel.RefreshDevicesAsync();
                                if (DeviceListPage.Current.viewModel.Items
                                        .FirstOrDefault(x => x.Id == currentVentilator.Id) == null
                                    && Shell.Current != null && Shell.Current.CurrentItem != null
                                    && Shell.Current.CurrentItem.Route == "headpage"
                                    && currentVentilator.Id != Device.BroadCastDevice.Id
                                    && currentVentilator.IsDemo == false)
                                {
                                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Shell.Current.GoToAsync("//devicelist");
                                    });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CustomLogger.Error(string.Format("{0}", ex));
                        }

                        await Task.Delay(PeriodAccountConfirmed);
                    }
                    else
                    {
                        await Task.Delay(100);
                    }
                }
            }
            catch (Exception ex)
            {
                if(PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }

            // After the loop exits, the method tries to abort its own thread; a failure is logged
            // only while the account is connected and a page exists.
            try
            {
                CustomLogger.Info(string.Format("Попытка абортить поток проверки статуса акаунта"));
                AbortConfirmedAccountThread();
            }
            catch (Exception ex)
            {
                if (AccountPage.Current.viewModel.AccountConnected && PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }
        }

        /// <summary>
        /// Returns true when no thread exists or the field's ThreadState is no longer Running;
        /// CreateConfirmedAccountThread restarts only on true.
        /// </summary>
        static bool AbortConfirmedAccountThread()
        {
            try
            {
                CustomLogger.Info(string.Format("Аборт потока, для контроля акаунта"));
                ConfirmedAccountThread?.Abort();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return ConfirmedAccountThread is null ? true 
                : ConfirmedAccountThread.ThreadState != ThreadState.Running;
        }


        /// <summary>
        /// Returns true when no thread exists or the field's ThreadState is no longer Running.
        /// </summary>
        static bool AbortReceiveParametrsTCPThread()
        {
            try
            {
                CustomLogger.Info(string.Format("Аборт потока, для получения параметров страницы TCP"));
                ReceiveParametrsTCPThread?.Abort();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return ReceiveParametrsTCPThread is null ? true 
                : ReceiveParametrsTCPThread.ThreadState != ThreadState.Running;
        }
        #endregion

        /// <summary>
        /// Settings request per group: VentoOld uses its own short request, Demo and AHU share an
        /// extended list, and the rest use the base list. Every group except VentoOld includes the
        /// segment BGCP builds from GetPage(298).
        /// </summary>
        private static string GetSetingsView(AddedDevice.Groups group)
        {
            switch (group)
            {
                case AddedDevice.Groups.VentoOldGroup:
                    return "\u0002\u0001";
                case AddedDevice.Groups.Demo:
                case AddedDevice.Groups.AHUGroup:
                    return "¹c:\u0010\u0011\u0012\u0013xyz{\u0089\u0093ñ" + BGCP.SetPage(BGCP.GetPage(298)) + "Ī";
                default:
                    return "¹c:" + BGCP.SetPage(BGCP.GetPage(298)) + "Ī";
            }
        }
        /// <summary>
        /// Only the Smart group chooses by device type; every other group gets one common request.
        /// </summary>
        private static string GetDateTimeView()
        {
            switch (currentVentilator.Group)
            {
                case AddedDevice.Groups.SmartGroup:
                    if (currentVentilator.DeviceType != Device.TypeDevice.Smart)
                        return "¹!";
                    else
                        return "¹o";
                default:
                    return "¹op";
            }
        }
        /// <summary>
        /// Timer requests per group; Vento and Breezy share one, and non-Smart devices in the Smart
        /// group get a different request from Smart ones.
        /// </summary>
        private static string GetTimersView(AddedDevice.Groups group, Device.TypeDevice deviceType)
        {
            switch (group)
            {
                case AddedDevice.Groups.AHUGroup:
                    return "¹\n\tfg\r\u0008ÿ\u0003̂";
                case AddedDevice.Groups.FreshboxGroup:
                    return "¹fg\n\u0008\t\rÿ\u0003̂̃";
                case AddedDevice.Groups.VentoGroup:
                case AddedDevice.Groups.BreezyGroup:
                    return "¹fÿ\u0003̂̃";
                case AddedDevice.Groups.SmartGroup:
                    if (deviceType != Device.TypeDevice.Smart)
                        return "¹$#";
                    else
                        return "¹f";
                default:
                    return "¹";
            }
        }
        /// <summary>
        /// Breezy devices and non-Smart devices in the Smart group return an empty request, while
        /// unknown groups get the default one.
        /// </summary>
        private static string GetSensorsView(AddedDevice.Groups group, Device.TypeDevice deviceType)
        {
            switch (group)
            {
                case AddedDevice.Groups.AHUGroup:
                    return "¹xyz{\u000F\u0011\u0012\u0013&(*,%')+\u0014\u0017\u0016-\u0015ÞJK$234º»Ö×ØÙÚÛÜÝ²³\u0083";
                case AddedDevice.Groups.FreshboxGroup:
                    return "¹\u001F !\"3»º2j";
                case AddedDevice.Groups.VentoGroup:
                    return "¹\u000F\u0014\u0016\u0019¸";
                case AddedDevice.Groups.SmartGroup:
                    if (deviceType != Device.TypeDevice.Smart)
                        return "";
                    else
                        return "¹\u000F\u0019ÿ\u0003̛̟̜̠̎̓̔̚̕";
                case AddedDevice.Groups.BreezyGroup:
                    return "";
                default:
                    return "¹";
            }
        }
        /// <summary>
        /// Start-view request per group; a non-Smart device in the Smart group gets an empty
        /// request.
        /// </summary>
        private static string GetStartView(AddedDevice.Groups groups, Device.TypeDevice deviceType)
        {
            switch (groups)
            {
                case AddedDevice.Groups.AHUGroup:
                    return "¹\u0001\u0002D\u0018\u001F !\"\u000E";
                case AddedDevice.Groups.FreshboxGroup:
                    return "¹\u0001\u0002D\u0018\u001F !\"";
                case AddedDevice.Groups.VentoGroup:
                    return "\u0001\u0002D\u0007\u000Br·c\u007F" + BGCP.SetPage(BGCP.GetPage(298)) + "Īÿ\u0003̪̫̄̅";
                case AddedDevice.Groups.SmartGroup:
                    if (deviceType != Device.TypeDevice.Smart)
                        return "";
                    else
                        return "¹\u0083K\u0006\u000B\u0007%!fÿ\u0003̠̒̑̐̏̄̎̍";
                case AddedDevice.Groups.VentoOldGroup:
                    return "\u0001\u0001";
                case AddedDevice.Groups.BreezyGroup:
                    // The Breezy request ends with the chart step split into two bytes, low byte
                    // first. Example: a step of 0x0123 adds the characters 0x23 then 0x01. When
                    // CurDevNow is not IBreezy the switch breaks and the default request is
                    // returned.
                    if (CurDevNow is IBreezy breezy)
                    {
                        var history = (ParametrInterfaceCreator.IP_AirQualityHistory)breezy;
                        return "¹$ÿ\u0001þ\u0004\u0128" + ((char)(byte)history.NextStepChartListForCheckInPage).ToString()
                            + ((char)(byte)(history.NextStepChartListForCheckInPage >> 8)).ToString() + "\x11\x00";
                    }
                    break;
            }
            return "¹";
        }

        /// <summary>
        /// Manages the cloud relay path, making a new TcpClient on every pass. With internet, a
        /// signed-in account, the device in that account, a non-standard device and cloud support,
        /// it drops TCP while UDP answers, else connects to the first resolved relay address and
        /// polls the page about every 3 seconds. Otherwise, when UDP is down too, the device is
        /// marked lost.
        /// </summary>
        public static async void TCPconnection()
        {
            try
            {
                isParameterReceivedByUDP = false;
                while (ControlModuleEnabled)
                {
                    if (StackIsOpen)
                    {
                        try
                        {
                            TcpClient = new TcpClient();

                            if (Connectivity.NetworkAccess == NetworkAccess.Internet ||
                                Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
                            {
                                if (App.AccountController.AccountStatus
                                    && DeviceInAccount
                                    && currentVentilator.Id != Device.StandartDevice.Id
                                    && currentVentilator.CloudNotSupport == false)
                                {
                                    if (CurDevNow.UdpConnection)
                                    {
                                        if (TcpClient.Client.Connected)
                                        {
                                            CurDevNow.TcpConnection = false;
                                            try
                                            {
                                                TcpClient.Client.Disconnect(true);
                                            }
                                            catch (Exception ex)
                                            {
                                                CustomLogger.Error(string.Format("{0}", ex));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (!TcpClient.Connected)
                                            {
                                                // The first resolved address is used; a HostNotFound
                                                // socket error lands in the catch below, which marks
                                                // the device lost without logging the error.
                                                IPEndPoint ip = new IPEndPoint((await Dns.GetHostEntryAsync(host)).AddressList[0], port);

                                                TcpClient.Client = new Socket(ip.AddressFamily, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                                                TcpClient.Connect(ip);
                                                if (TcpClient.Connected)
                                                {
                                                    Stream = TcpClient.GetStream();
                                                    CurDevNow.TcpConnection = true;

                                                    // Each SendPageParametrsTCP call adds 3 to PingTCP
                                                    // and each accepted reply in ReceiveParametrsTCP
                                                    // resets it to 0. Example: starting from 0 with no
                                                    // replies the counter reads 3, 6 and so on up to 21
                                                    // after seven sends, which exceeds 20 and ends this
                                                    // inner loop.
                                                    SendPageParametrsTCP();

                                                    // The inner loop also ends when UDP starts
                                                    // answering, the page closes, the account
                                                    // disconnects or the device leaves the account; the
                                                    // finally below then closes the connection.
                                                    while (PageIsCreated && TcpClient.Connected && CurDevNow.UdpConnection == false && AccountPage.Current.viewModel.AccountConnected && DeviceInAccount)
                                                    {
                                                        SendPageParametrsTCP();

                                                        await Task.Delay(1000);

                                                        if (CurDevNow.PingTCP > 20)
                                                            break;

                                                        await Task.Delay(2000);
                                                    }
                                                }
                                            }
                                        }
                                        catch (SocketException ex)
                                        {
                                            CurDevNow.Connection = false;

                                            if (ex.SocketErrorCode != SocketError.HostNotFound)
                                            {
                                                CustomLogger.Info(string.Format("Связь с устройством потеряна ошибки работы через TCP и связи по UDP"));
                                                CustomLogger.Error(string.Format("{0}", ex));
                                            }

                                            if (disabledNoConetion == false)
                                                CallPage.viewModel.NoConnectionActivated = true;

                                        }
                                        catch (Exception ex)
                                        {
                                            CurDevNow.Connection = false;
                                            CustomLogger.Info(string.Format("Связь с устройством потеряна ошибки работы через TCP и связи по UDP"));

                                            if (disabledNoConetion == false)
                                                CallPage.viewModel.NoConnectionActivated = true;

                                            CustomLogger.Error(string.Format("{0}", ex));
                                        }
                                    }

                                    // Skips the no-connection block below; the finally still
                                    // closes an open TCP connection and waits 100 ms before the
                                    // next pass.
                                    continue;
                                }
                            }
                            // Reached when the relay path is not allowed or no internet is
                            // reported: without UDP the device is marked lost and the overlay
                            // shown, unless settings suppress it.
                            if (CurDevNow.UdpConnection == false)
                            {
                                if (currentVentilator.Connection)
                                {
                                    CustomLogger.Info(string.Format("Связь с устройством потеряна нет интернета и связи по UDP"));
                                    CurDevNow.Connection = false;
                                }

                                if (disabledNoConetion == false && CallPage != null)
                                    CallPage.viewModel.NoConnectionActivated = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            if (CurDevNow.UdpConnection == false)
                            {
                                if (currentVentilator.Connection)
                                {
                                    CustomLogger.Info(string.Format("Связь с устройством потеряна нет интернета и связи по UDP"));
                                    CurDevNow.Connection = false;
                                }

                                if (disabledNoConetion == false && CallPage != null)
                                    CallPage.viewModel.NoConnectionActivated = true;

                                CustomLogger.Info(string.Format("Связь с устройством польностью потеряна"));
                            }
                            CustomLogger.Error(string.Format("{0}", ex));
                        }
                        finally
                        {
                            // Every pass ends by closing a live TCP connection, so each loop
                            // iteration starts again from a fresh TcpClient.
                            if (CurDevNow.TcpConnection)
                            {
                                CustomLogger.Info(string.Format("Запуск закрытия соединения по TCP"));
                                Disconnect();
                            }

                            await Task.Delay(100);
                        }
                    }
                    else
                    {
                        await Task.Delay(100);
                    }
                }
                CustomLogger.Info(string.Format("Попытка бортировать поток отвечающий за TCP соединение"));
                // On exit, as the other loops do, it aborts its own thread except on UWP.
                if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.UWP)
                {
                    AbortTCPconnectionThread();
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Returns true when no thread exists or the field's ThreadState is no longer Running, both
        /// after a successful abort and after a failed one.
        /// </summary>
        private static bool AbortTCPconnectionThread()
        {
            try
            {
                CustomLogger.Info(string.Format("Аборт потока, для отправки параметров страницы, для его пересоздания"));
                TCPconnectionThread?.Abort();

                return TCPconnectionThread is null ? true 
                    : TCPconnectionThread.ThreadState != ThreadState.Running;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
            return TCPconnectionThread is null ? true 
                : TCPconnectionThread.ThreadState != ThreadState.Running;
        }

        /// <summary>
        /// Disable connection TCP
        /// </summary>
        private static void Disconnect()
        {
            // Closes the stream before the client and clears TcpConnection, which
            // ReceiveParametrsTCP and SendPageParametrsTCP check before using the stream.
            try
            {
                CustomLogger.Info(string.Format("Попытка закрыть стрим соединеие через TCP"));
                Stream?.Close();
                CustomLogger.Info(string.Format("Попытка закрыть TCP клиент"));
                TcpClient?.Close();
                CurDevNow.TcpConnection = false;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Runs with Thread.Sleep, so it holds its thread. With WiFi or a demo device and a page,
        /// each pass takes one branch: demo devices are shown connected; a known IP with PingUDP
        /// below 10, or any VentoOld device, is polled once a second; otherwise a search message is
        /// broadcast every 200 ms. Without WiFi or a page, UDP is marked down and PingUDP set to
        /// 10.
        /// </summary>
        public static void SendPageParametrsUDP()
        {
            try
            {
                CustomLogger.Info(string.Format("Начало отправки запроса параметров через UDP"));

                while (ControlModuleEnabled)
                {
                    try
                    {
                        if ((Connectivity.ConnectionProfiles.FirstOrDefault(x => x == ConnectionProfile.WiFi) != 0
                            ||
                            currentVentilator.IsDemo == true)
                            && PageIsCreated)
                        {
                            if (currentVentilator.IsDemo == true)
                            {
                                CurDevNow.Connection = true;
                                CallPage.viewModel.NoConnectionActivated = false;
                                CurDevNow.UdpConnection = true;
                                CurDevNow.PingUDP = 0;
                            }
                            else if ((CurDevNow.PingUDP < 10 && currentVentilator.Ip != "") || currentVentilator.Group == AddedDevice.Groups.VentoOldGroup)
                            {
                                // UDP counts as live only when the receive loop got a datagram
                                // since it last set or cleared the flag.
                                CurDevNow.UdpConnection = isParameterReceivedByUDP;

                                try
                                {
                                    CustomLogger.Info(string.Format("Відправка параметрів сторінки пристрою через Udp"));

                                    SetNewListParametrsPage();

                                    CurDevNow.SendMessage(UdpClient, ListParametrsPage, 1, App.remotePort, currentVentilator);
                                }
                                catch (SocketException ex)
                                {
                                    if (ex.SocketErrorCode == SocketError.NetworkUnreachable || ex.SocketErrorCode == SocketError.Shutdown)
                                    {
                                        CreateUdpClient();
                                    }
                                    else
                                    {
                                        CustomLogger.Error(string.Format("{0}", ex));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CustomLogger.Error(string.Format("{0}", ex));
                                }

                                // PingUDP rises by one per poll. Example: starting from 0 with
                                // nothing lowering it, the tenth poll brings it to 10 and the next
                                // pass takes the broadcast search branch instead.
                                CurDevNow.PingUDP++;
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                CurDevNow.UdpConnection = false;

                                string str = "¹";

                                try
                                {
                                    TestControl = 1;
                                    CustomLogger.Info(string.Format("Відправка параметрів пошуку нового пристрою через Udp"));

                                    // Sage and Fresh devices are searched with an empty password
                                    // and other types with the stored one, both addressed to the
                                    // broadcast IP with protocol type 2. The standard placeholder
                                    // device is searched as-is, with an extra VentoOld broadcast
                                    // when the SSID starts with one of the listed prefixes.
                                    if (currentVentilator.Id != Device.StandartDevice.Id)
                                    {
                                        if (currentVentilator.DeviceType == Device.TypeDevice.Sage || currentVentilator.DeviceType == Device.TypeDevice.Fresh)
                                        {
                                            CurDevNow.SendMessage(UdpClient, str, 1, App.remotePort, new Device()
                                            {
                                                DevicePWD = "",
                                                DeviceType = currentVentilator.DeviceType,
                                                Id = currentVentilator.Id,
                                                ProtocolType = 2,
                                                Ip = Device.BroadCastDevice.Ip
                                            });
                                        }
                                        else
                                        {
                                            CurDevNow.SendMessage(UdpClient, str, 1, App.remotePort, new Device()
                                            {
                                                DevicePWD = currentVentilator.DevicePWD,
                                                DeviceType = currentVentilator.DeviceType,
                                                Id = currentVentilator.Id,
                                                ProtocolType = 2,
                                                Ip = Device.BroadCastDevice.Ip
                                            });
                                        }
                                        TestControl = 2;
                                    }
                                    else
                                    {
                                        CurDevNow.SendMessage(UdpClient, str, 1, App.remotePort, Device.StandartDevice);

                                        if (App.WiFiManager.GetCurrentNetwork().Ssid.StartsWith("FAN:") ||
                                            App.WiFiManager.GetCurrentNetwork().Ssid.StartsWith("TwinFresh:") |
                                            App.WiFiManager.GetCurrentNetwork().Ssid.StartsWith("VENTO:"))
                                        {
                                            VentoOld.BroadCastVentoOld.SendMessage(UdpClient, "\u001C\u0001", 1, App.remotePort, VentoOld.BroadCastVentoOld);
                                        }

                                        TestControl = 2;
                                    }
                                }
                                catch (SocketException ex)
                                {
                                    TestControl = 3;
                                    if (ex.SocketErrorCode == SocketError.NetworkUnreachable || ex.SocketErrorCode == SocketError.Shutdown)
                                    {
                                        CreateUdpClient();
                                        TestControl = 4;
                                    }
                                    else
                                    {
                                        CustomLogger.Error(string.Format("{0}", ex));
                                        TestControl = 5;
                                        TestFailed = ex.Message + "\n" + ex.SocketErrorCode.ToString();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if(UdpClient.Client == null)
                                    {
                                        CreateUdpClient();
                                    }

                                    CustomLogger.Error(string.Format("{0}", ex));
                                    TestControl = 6;
                                }

                                Thread.Sleep(200);
                            }

                            // A changed SSID means the old socket and IP may no longer fit, so the
                            // client is recreated and PingUDP 10 and PingTCP 20 force a new
                            // search.
                            if (PrevNetworkSsid != App.WiFiManager.GetCurrentNetwork().Ssid)
                            {
                                TestControl = 7;
                                CreateUdpClient();
                                CustomLogger.Info(string.Format("Смена Wifi: на " + PrevNetworkSsid));
                                CurDevNow.PingUDP = 10;
                                CurDevNow.PingTCP = 20;
                                TestControl = 8;
                            }

                            PrevNetworkSsid = App.WiFiManager.GetCurrentNetwork().Ssid;
                            TestControl = 9;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            CurDevNow.UdpConnection = false;
                            CurDevNow.PingUDP = 10;
                            TestControl = 10;
                        }
                    }
                    catch (ThreadAbortException ex)
                    {
                        TestControl = 11;
                        CustomLogger.Error(string.Format("{0}", ex));
                        CustomLogger.Info(string.Format($"Попытка востановить поток после закрытия"));
                        // Cancels an abort that reaches this loop so it keeps running.
                        Thread.ResetAbort();
                        TestControl = 12;
                    }
                    catch (SocketException ex)
                    {
                        TestControl = 13;
                        if (ex.SocketErrorCode == SocketError.NetworkUnreachable || ex.SocketErrorCode == SocketError.Shutdown)
                        {
                            TestControl = 14;
                            CreateUdpClient();
                            TestControl = 15;
                        }
                        else
                        {
                            TestControl = 16;
                            CustomLogger.Error(string.Format("{0}", ex));
                        }
                    }
                    catch (Exception ex)
                    {
                        TestControl = 17;
                        CustomLogger.Error(string.Format("{0}", ex));
                    }
                }
            }
            catch (Exception ex)
            {
                TestControl = 18;
                if (PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }

            // Cleared when the loop ends so the TCP path no longer sees UDP as live.
            isParameterReceivedByUDP = false;
        }

        /// <summary>
        /// Forces UDP to count as down, then sends the page request over the relay stream and adds
        /// 3 to PingTCP. Above 20 the device is marked lost, the overlay shown unless settings
        /// suppress it, and the counter pinned at 21 so it cannot grow further. Without a connected
        /// client, internet or live TCP link, the device is marked lost and the overlay shown.
        /// </summary>
        public static void SendPageParametrsTCP()
        {
            try
            {
                isParameterReceivedByUDP = false;
                CurDevNow.UdpConnection = isParameterReceivedByUDP;

                if (CurDevNow.UdpConnection == false && TcpClient.Connected && PageIsCreated)
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet
                        || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
                    {
                        if (CurDevNow.TcpConnection)
                        {
                            SetNewListParametrsPage();
                            byte[] messages = CurDevNow.GenerateMessageTCP(ListParametrsPage, 1, currentVentilator);
                            try
                            {
                                Stream.Write(messages, 0, messages.Length);
                            }
                            catch (Exception ex)
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                            }
                            CurDevNow.PingTCP += 3;
                            if (CurDevNow.PingTCP > 20)
                            {
                                if (CurDevNow.UdpConnection == false)
                                {
                                    CurDevNow.Connection = false;

                                    if (disabledNoConetion == false)
                                        CallPage.viewModel.NoConnectionActivated = true;
                                }

                                CurDevNow.PingTCP = 21;
                            }
                        }
                        else
                        {
                            if (CurDevNow.UdpConnection == false)
                            {
                                CurDevNow.Connection = false;
                                CallPage.viewModel.NoConnectionActivated = true;
                            }
                        }
                    }
                    else
                    {
                        if (CurDevNow.UdpConnection == false)
                        {
                            CurDevNow.Connection = false;
                            CallPage.viewModel.NoConnectionActivated = true;
                        }
                    }
                }
                else
                {
                    if (CurDevNow.UdpConnection == false)
                    {
                        CurDevNow.Connection = false;
                        CallPage.viewModel.NoConnectionActivated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Waits up to 5 seconds per receive on WiFi while the stack is open for a non-demo device.
        /// A datagram matching the device protocol records the sender's IP and protocol 2, is
        /// parsed and clears the overlay unless the SSID is "Setup mode" or settings suppress it. A
        /// datagram in the old local format relabels the device as VentoOld and is parsed the same
        /// way.
        /// </summary>
        public static async void ReceiveParametrsUDP()
        {
            try
            {
                isParameterReceivedByUDP = false;

                CustomLogger.Info(string.Format("Начало получения параметров через UDP"));

                while (ControlModuleEnabled)
                {
                    if (StackIsOpen && currentVentilator.IsDemo == false)
                    {
                        try
                        {
                            if (Connectivity.ConnectionProfiles.FirstOrDefault(x => x == ConnectionProfile.WiFi) != 0)
                            {
                                IPEndPoint remoteIp = null;
                                byte[] data = null;

                                try
                                {
                                    if (UdpClient.Client != null && _udpClientAvailable == true)
                                    {
                                        // A receive left over from a timed-out wait is reused
                                        // before a new one is started, so at most one receive is
                                        // outstanding on the socket.
                                        var receiveTask = _pendingReceive ?? UdpClient.ReceiveAsync();
                                        _pendingReceive = null;
                                        if (await Task.WhenAny(receiveTask, Task.Delay(5000)) == receiveTask)
                                        {
                                            data = receiveTask.Result.Buffer;
                                            remoteIp = receiveTask.Result.RemoteEndPoint;
                                            isParameterReceivedByUDP = true;
                                        }
                                        else
                                        {
                                            isParameterReceivedByUDP = false;
                                            _udpClientAvailable = false;
                                            _pendingReceive = receiveTask;
                                        }
                                    }
                                    else
                                    {
                                        _udpClientAvailable = UdpClient.Available > 0 || _pendingReceive != null ? true : false;
                                    }
                                }
                                catch (ObjectDisposedException ex)
                                {
                                    if (PageIsCreated)
                                    {
                                        CustomLogger.Error(string.Format("{0}", ex));
                                    }
                                }
                                catch (SocketException ex)
                                {
                                    if (PageIsCreated && ex.SocketErrorCode != SocketError.TimedOut)
                                    {
                                        CustomLogger.Error(string.Format("{0}", ex));
                                    }
                                }
                                catch (ThreadAbortException ex)
                                {
                                    Thread.ResetAbort();
                                    if (PageIsCreated)
                                    {
                                        CustomLogger.Error(string.Format("{0}", ex));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (PageIsCreated)
                                    {
                                        CustomLogger.Error(string.Format("{0}", ex));
                                    }
                                }

                                if (data != null)
                                {
                                    CustomLogger.Info(string.Format("Отримано відповідь через Udp"));
                                    if (CurDevNow.CheckStartProtocol(data, currentVentilator, 2))
                                    {
                                        // The reply's sender address becomes the device IP, which
                                        // lets a device found by broadcast be polled directly
                                        // afterwards.
                                        CurDevNow.Ip = remoteIp.Address.ToString();
                                        CurDevNow.ProtocolType = 2;
                                        ReceiveParametrs(data);
                                        CustomLogger.Info(string.Format("Відповідь через Udp прочитано"));
                                        if (WiFiManager.GetCurrentNetwork().Ssid != "Setup mode" && disabledNoConetion == false && CallPage != null)
                                        {
                                            CallPage.viewModel.NoConnectionActivated = false;
                                            CallPage.viewModel.PWDNotTrueView = currentVentilator.PWD_NOT_TRUE;
                                        }
                                    }
                                    else if (VentoOld.CheckStartProtocolBGCPoldLocal(data))
                                    {
                                        CurDevNow.Group = AddedDevice.Groups.VentoOldGroup;
                                        CurDevNow.DeviceType = Device.TypeDevice.VentoGlancePlus;

                                        CurDevNow.Ip = remoteIp.Address.ToString();
                                        CurDevNow.ProtocolType = 2;
                                        ReceiveParametrs(data);
                                        if (WiFiManager.GetCurrentNetwork().Ssid != "Setup mode" && disabledNoConetion == false && CallPage != null)
                                        {
                                            CallPage.viewModel.NoConnectionActivated = false;
                                            CallPage.viewModel.PWDNotTrueView = currentVentilator.PWD_NOT_TRUE;
                                        }
                                    }
                                }

                                remoteIp = null;
                                data = null;
                            }
                            else
                            {
                                await Task.Delay(100);
                            }
                        }
                        catch (ThreadAbortException ex)
                        {
                            CustomLogger.Error(string.Format("{0}", ex));
                            CustomLogger.Info(string.Format($"Попытка востановить поток после закрытия"));
                            Thread.ResetAbort();
                        }
                        catch (Exception ex)
                        {
                            if (PageIsCreated)
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                            }
                        }
                    }
                    else
                    {
                        await Task.Delay(100);
                    }
                }

                CustomLogger.Info(string.Format("Попытка закрытия потока получения параметров через UDP"));
                if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.UWP)
                {
                    AbortReceiveParametrsUDPThread();
                }
            }
            catch (Exception ex)
            {
                if (PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }
        }

        /// <summary>
        /// While UDP is down and a connected relay stream exists, reads up to 2550 bytes until no
        /// more data is available. A reply that starts with the expected prefix and passes the
        /// protocol check is parsed, and PingTCP becomes 0 when the device counts as connected or
        /// 21 when not. The relay's "device not found" text also pins it at 21, and any other reply
        /// adds 3.
        /// </summary>
        public static async void ReceiveParametrsTCP()
        {
            try
            {
                isParameterReceivedByUDP = false;
                CustomLogger.Info(string.Format("Старт получения параметров через TCP"));

                while (ControlModuleEnabled)
                {
                    if (StackIsOpen && currentVentilator.IsDemo == false)
                    {
                        try
                        {
                            if (Connectivity.NetworkAccess == NetworkAccess.Internet
                                || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
                            {
                                if (CurDevNow.UdpConnection == false && TcpClient != null && TcpClient.Connected == true)
                                {
                                    if (CurDevNow.TcpConnection)
                                    {
                                        byte[] data = new byte[2550];
                                        int bytes = 0;

                                        do
                                        {
                                            try
                                            {
                                                // Read appends at the current offset, so several
                                                // reads of one reply fill the same buffer in order;
                                                // every read error resets the count to 0 and leaves
                                                // the loop.
                                                if(Stream.CanRead)
                                                    bytes += Stream.Read(data, bytes, data.Length - bytes);
                                            }
                                            catch (ArgumentNullException ex)
                                            {
                                                bytes = 0;
                                                if (PageIsCreated)
                                                {
                                                    CustomLogger.Error(string.Format("{0}", ex));
                                                }
                                                break;
                                            }
                                            catch (ArgumentOutOfRangeException ex)
                                            {
                                                bytes = 0;
                                                if (PageIsCreated)
                                                {
                                                    CustomLogger.Error(string.Format("{0}", ex));
                                                }
                                                break;
                                            }
                                            catch (ArgumentException ex)
                                            {
                                                bytes = 0;
                                                if (PageIsCreated)
                                                {
                                                    CustomLogger.Error(string.Format("{0}", ex));
                                                }
                                                break;
                                            }
                                            catch (System.IO.IOException ex)
                                            {
                                                bytes = 0;
                                                // One specific IO HResult is not logged; all IO
                                                // errors still drop the partial reply.
                                                if (PageIsCreated && ex.HResult != -2146232800)
                                                {
                                                    CustomLogger.Error(string.Format("{0}", ex));
                                                }
                                                break;
                                            }
                                            catch (NotSupportedException ex)
                                            {
                                                bytes = 0;
                                                if (PageIsCreated)
                                                {
                                                    CustomLogger.Error(string.Format("{0}", ex));
                                                }
                                                break;
                                            }
                                            catch (ObjectDisposedException)
                                            {
                                                bytes = 0;
                                                if (PageIsCreated)
                                                {
                                                    try
                                                    {
                                                        // A disposed stream is taken again from the current
                                                        // client, but only when the field was already
                                                        // holding one.
                                                        if(Stream != null)
                                                            Stream = TcpClient.GetStream();
                                                    }
                                                    catch(Exception exception)
                                                    {
                                                        CustomLogger.Error(string.Format("{0}", exception));
                                                    }
                                                }
                                                break;
                                            } 
                                        }
                                        while (Stream != null && Stream.DataAvailable && bytes < data.Length);

                                        // An empty read skips straight to the next pass with no
                                        // delay.
                                        if (bytes == 0)
                                            continue;

                                        Array.Resize(ref data, bytes);
                                        string compares = "";
                                        // VentoOld replies come with the old protocol's TCP prefix
                                        // plus "SN=", and all other groups with the BGCP receive
                                        // prefix.
                                        string startString = (currentVentilator.Group != AddedDevice.Groups.VentoOldGroup

                                            ? BGCP.StartForTCPReceive : BGCPold.StartForTCP + "SN=");

                                        // The prefix is split off: the first prefix-length bytes
                                        // become the text in compares and the rest goes to result.
                                        // Example: a 5-character prefix and 20 received bytes give
                                        // 5 characters and 15 result bytes. A reply shorter than
                                        // the prefix gives a negative length, which throws and is
                                        // logged by the outer catch.
                                        byte[] result = new byte[data.Length - startString.Length];

                                        for (int i = 0, y = 0; i < data.Length; i++)
                                        {
                                            if (i < startString.Length)
                                            {
                                                compares += ((char)data[i]).ToString();
                                            }
                                            if (i >= startString.Length)
                                            {
                                                result[y] = data[i];
                                                y++;
                                            }
                                        }

                                        if (compares == startString)
                                        {
                                            if (CurDevNow.CheckStartProtocol(result, currentVentilator, 3))
                                            {
                                                if (disabledNoConetion == false && currentVentilator.Connection)
                                                {
                                                    (CallPage as IBaseVentoPage).viewModel.NoConnectionActivated = false;
                                                    if (currentVentilator.PWD_NOT_TRUE == true)
                                                        CallPage.viewModel.PWDNotTrueView = true;
                                                }

                                                // Protocol 3 marks TCP as the current route, but
                                                // only while UDP is down, so a UDP route is never
                                                // overwritten.
                                                if (CurDevNow.UdpConnection == false)
                                                    CurDevNow.ProtocolType = 3;

                                                ReceiveParametrs(result);

                                                if (currentVentilator.Connection)
                                                {
                                                    CurDevNow.PingTCP = 0;
                                                }
                                                else
                                                {
                                                    CurDevNow.PingTCP = 21;
                                                }
                                            }
                                        }
                                        else if (compares.Substring(0, compares.Length - 4) == "device not found")
                                        {
                                            // Pinning PingTCP at 21 makes TCPconnection's inner
                                            // loop see a value above 20 and drop the connection.
                                            CurDevNow.PingTCP = 21;
                                        }
                                        else
                                        {
                                            CurDevNow.PingTCP = CurDevNow.PingTCP + 3;
                                        }
                                    }
                                    else
                                    {
                                        await Task.Delay(100);
                                    }
                                }
                                else
                                {
                                    await Task.Delay(100);
                                }
                            }
                            else
                            {
                                await Task.Delay(100);
                            }
                        }
                        catch (ThreadAbortException ex)
                        {
                            // The abort is cancelled only while a page exists; otherwise it is
                            // left to end the thread.
                            if (PageIsCreated)
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                                CustomLogger.Info(string.Format($"Попытка востановить поток после закрытия"));
                                Thread.ResetAbort();
                            }
                        }
                        catch (Exception ex)
                        {
                            if (PageIsCreated)
                            {
                                CustomLogger.Error(string.Format("{0}", ex));
                            }
                        }
                    }
                    else
                    {
                        await Task.Delay(100);
                    }
                }
                CustomLogger.Info(string.Format("Попытка закрытия потока получения параметров через TCP"));
                // On exit the loop aborts its own thread except on UWP, as the other loops do.
                if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.UWP)
                {
                    AbortReceiveParametrsTCPThread();
                }

            }
            catch (Exception ex)
            {
                if (PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", ex));
                }
            }
        }
        #endregion
    }
}
