/*
 * Lets the user confirm a Wi-Fi network and then moves on, with the behaviour chosen by the
 * TypeConnection value given at construction (AddDevice, SearchInInternet, WiFiRouter or
 * Auto_TCP_IP). The selected and current networks are read live from the page's WiFiFormView view
 * model, so the page must be attached before any other member runs. RetCommand goes through
 * GetNextPageAsync, which first checks the password field with EntryIsCorrectAsync. If the phone
 * is already on the selected network it navigates at once; otherwise it connects through the
 * shared WiFiManager and ConnectToWiFIAsync routes the next step by mode. The static
 * App.ClickControl flag stops overlapping taps, and Download is raised around connection attempts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LastVersionUA.Interfaces;
using LastVersionUA.Services;
using LastVersionUA.Views;
using LastVersionUA.Views.Vento.ViewModels;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using static IxleNo.Vento;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    /// <summary>
    /// View model behind InHomeNetworkPagePage. Most of its decisions compare the SSID of
    /// SelectedNetwork (chosen in the form) with that of CurrentNetwork.
    /// </summary>
    public class InHomeNetworkPagePageViewModel : BaseViewModelVento
    {
        /// <summary>
        /// Shared app-wide manager that every instance uses to read, connect to and open settings
        /// for Wi-Fi networks.
        /// </summary>
        static WiFiManager WiFiManager => App.WiFiManager;
        bool applyIsEnabled;
        /// <summary>
        /// Change-notifying flag for the apply control. Setting it to the value it already has
        /// raises nothing.
        /// </summary>
        public bool ApplyIsEnabled
        {
            set
            {
                if (applyIsEnabled != value)
                {
                    applyIsEnabled = value;
                    OnPropertyChanged(nameof(ApplyIsEnabled));
                }
            }
            get
            {
                return applyIsEnabled;
            }

        }
        /// <summary>
        /// Raised with the new page whenever CallPage changes to a different page that is not null.
        /// </summary>
        public delegate void CallPageUpdateDelegate(InHomeNetworkPagePage page);
        public event CallPageUpdateDelegate CallPageUpdate;
        InHomeNetworkPagePage callPage;
        public InHomeNetworkPagePage CallPage
        {
            set
            {
                // A null value is ignored, so once a page is set CallPage never goes back to null
                // through this setter, and CallPageUpdate never receives null.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
            get
            {
                return callPage;
            }
        }
        /// <summary>
        /// Backing field for Android28, kept under its own name.
        /// </summary>
        bool ssidInThisMomentStackIsVisible;
        /// <summary>
        /// Both constructors set this to false. SetPasswordIsVisible and the WiFiRouter branch of
        /// GetNextPageAsync read it to choose their paths.
        /// </summary>
        public bool Android28
        {
            set
            {
                if (ssidInThisMomentStackIsVisible != value)
                {
                    ssidInThisMomentStackIsVisible = value;
                    OnPropertyChanged(nameof(Android28));
                }
            }
            get
            {
                return ssidInThisMomentStackIsVisible;
            }
        }
        /// <summary>
        /// Reads through CallPage on every access, so it throws if no page is set. The two
        /// constructors set CallPage first for this reason.
        /// </summary>
        public WiFiNetworkViewModel SelectedNetwork => CallPage.WiFiFormView.viewModel.SelectedNetwork;
        public WiFiNetworkViewModel CurrentNetwork => CallPage.WiFiFormView.viewModel.CurrentNetwork;
        /// <summary>
        /// Selects the flow used by SetPasswordIsVisible, GetNextPageAsync, EntryIsCorrectAsync and
        /// ConnectToWiFIAsync. A change raises PropertyChanged with the caller's member name.
        /// </summary>
        TypeConnection typeConnection;
        public TypeConnection TypeConnection
        {
            set
            {
                if (typeConnection != value)
                {
                    typeConnection = value; OnPropertyChanged();
                }
            }
            get { return typeConnection; }
        }
        /// <summary>
        /// Runs only EntryIsCorrectAsync on the current network: the user sees any password alert,
        /// but the result leads to no navigation.
        /// </summary>
        public Command ReturnButtonCommand { set; get; }
        int typePage;
        public int TypePage
        {
            set
            {
                if (typePage != value)
                {
                    typePage = value;
                    OnPropertyChanged(nameof(TypePage));
                }
            }
            get
            {
                return typePage;
            }
        }
        static readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source of the network reported elsewhere and of the SsidIsFinded status. Only the
        /// three-argument constructor sets it.
        /// </summary>
        public ICheckWifiNetwork CheckWiFiNetwork { set; get; }
        /// <summary>
        /// Set by SelectedNetwork_UpdateNetwork whenever either watched network reports an update.
        /// </summary>
        bool wifiNetworksEqual;
        public bool WiFiNetworksEquals
        {
            set
            {
                if (wifiNetworksEqual != value)
                {
                    wifiNetworksEqual = value;
                    OnPropertyChanged(nameof(WiFiNetworksEquals));
                }
            }
            get
            {
                return wifiNetworksEqual;
            }
        }
        /// <summary>
        /// Read by CheckNetworkFAN to pick the product word in its error text.
        /// </summary>
        Groups deviceGroup;
        public Groups DeviceGroup
        {
            set
            {
                if (deviceGroup != value)
                {
                    deviceGroup = value;
                    OnPropertyChanged(nameof(DeviceGroup));
                }
            }
            get
            {
                return deviceGroup;
            }
        }
        /// <summary>
        /// Constructor without ICheckWifiNetwork. CheckWiFiNetwork stays null, so
        /// CheckNetworkIsTrue and BackPage for MasterDevice would throw if they run with this
        /// instance, and SelectedNetwork_UpdateNetwork keeps WiFiNetworksEquals false.
        /// </summary>
        public InHomeNetworkPagePageViewModel(InHomeNetworkPagePage page, TypeConnection stypeConnection)
        {
            CallPage = page;
            TypeConnection = stypeConnection;
            // Set before SetPasswordIsVisible runs, so the password visibility is first worked out
            // with Android28 false.
            Android28 = false;

            // The main "next" action. All its work, including the re-entry guard, is in
            // GetNextPageAsync.
            RetCommand = new Command(async () =>
            {
                await GetNextPageAsync();
            });

            ReturnButtonCommand = new Command(async () =>
            {
                await EntryIsCorrectAsync(CurrentNetwork);
            });
            // Needs CallPage and TypeConnection already assigned, because it reads both networks
            // and the mode.
            SetPasswordIsVisible();
            // Overwrites the value SetPasswordIsVisible just computed with a plain SSID comparison
            // that ignores the authentication type. The next network update recomputes it through
            // SetPasswordIsVisible.
            SelectedEqualCurrentNetwork = SelectedNetwork.Ssid == CurrentNetwork.Ssid;
            // Subscribes to the network objects that exist at this moment. Any update from either
            // one re-runs SelectedNetwork_UpdateNetwork.
            CallPage.WiFiFormView.viewModel.SelectedNetwork.UpdateNetwork += SelectedNetwork_UpdateNetwork;
            CallPage.WiFiFormView.viewModel.CurrentNetwork.UpdateNetwork += SelectedNetwork_UpdateNetwork;
        }

        /// <summary>
        /// Same setup as the other constructor, except that CheckWiFiNetwork is assigned first. The
        /// Auto_TCP_IP paths (CheckNetworkIsTrue and BackPage) and WiFiNetworksEquals depend on it.
        /// </summary>
        public InHomeNetworkPagePageViewModel(InHomeNetworkPagePage page, TypeConnection stypeConnection, ICheckWifiNetwork checkWiFiNetwork)
        {
            CheckWiFiNetwork = checkWiFiNetwork;
            CallPage = page;
            TypeConnection = stypeConnection;
            Android28 = false;
            RetCommand = new Command(async () =>
            {
                await GetNextPageAsync();
            });

            ReturnButtonCommand = new Command(async () =>
            {
                await EntryIsCorrectAsync(CurrentNetwork);
            });
            SetPasswordIsVisible();
            SelectedEqualCurrentNetwork = SelectedNetwork.Ssid == CurrentNetwork.Ssid;
            CallPage.WiFiFormView.viewModel.SelectedNetwork.UpdateNetwork += SelectedNetwork_UpdateNetwork;
            CallPage.WiFiFormView.viewModel.CurrentNetwork.UpdateNetwork += SelectedNetwork_UpdateNetwork;
        }

        /// <summary>
        /// Shared handler for updates from both the selected and the current network. The network
        /// argument is not read; both networks are read again through CallPage.
        /// </summary>
        void SelectedNetwork_UpdateNetwork(IWiFiNetwork network)
        {
            // True only when a checker is set, the checker's network and the current network share
            // an SSID and that SSID is not the literal "Setup mode".
            WiFiNetworksEquals = CheckWiFiNetwork != null && CheckWiFiNetwork.CurNetwork.Ssid == CurrentNetwork.Ssid && CheckWiFiNetwork.CurNetwork.Ssid != "Setup mode";
            // Keeps the form's password visibility in step with the network change.
            SetPasswordIsVisible();
        }

        /// <summary>
        /// True when the selected network has an authentication type other than None and the same
        /// SSID as the current network.
        /// </summary>
        bool SelectedEqualCurrentNetwork { set; get; }
        /// <summary>
        /// Sets the form's PaswordIsVisibleState from the mode, Android28 and
        /// SelectedEqualCurrentNetwork. The branches are tried in order and the first match wins.
        /// Example: SearchInInternet with Android28 true, selected "Home" secured and current
        /// "Office" gives true, so the password is shown.
        /// </summary>
        void SetPasswordIsVisible ()
        {
            SelectedEqualCurrentNetwork = SelectedNetwork.TypeAuthentification != TypeAuthentification.None && SelectedNetwork.Ssid == CurrentNetwork.Ssid;

            // The first three branches cover SearchInInternet. When Android28 is false the
            // password is hidden whatever the networks are.
            if (typeConnection == TypeConnection.SearchInInternet && Android28 && SelectedEqualCurrentNetwork)
            {
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = false;
            }
            else if (typeConnection == TypeConnection.SearchInInternet && Android28 && !SelectedEqualCurrentNetwork)
            {
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = true;
            }
            else if (typeConnection == TypeConnection.SearchInInternet && !Android28)
            {
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = false;
            }
            else if (typeConnection == TypeConnection.AddDevice) 
                {
                // AddDevice always shows the password, whichever network the phone is on.
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = true;
            }
            else if (typeConnection == TypeConnection.WiFiRouter && Android28 && !SelectedEqualCurrentNetwork)
            {
                // WiFiRouter is handled only when Android28 is true. With Android28 false no
                // branch matches and the current state is left unchanged.
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = true;
            }
            else if (typeConnection == TypeConnection.WiFiRouter && Android28 && SelectedEqualCurrentNetwork)
            {
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = false;
            }
            else if (typeConnection == TypeConnection.Auto_TCP_IP)
            {
                // Auto_TCP_IP always hides the password. Any other TypeConnection value falls
                // through every branch and leaves the state as it was.
                CallPage.WiFiFormView.viewModel.PaswordIsVisibleState = false;
            }
        }

        /// <summary>
        /// Handler behind RetCommand. Example: AddDevice with selected and current SSID both "Home"
        /// goes straight to ClickButtonPage, while selected "Home" and current "Office" first
        /// connects to "Home".
        /// </summary>
        async Task GetNextPageAsync()
        {
            try
            {
                
                // App.ClickControl is a static, app-wide gate. A tap that arrives while it is
                // false does nothing, and it is set back to true on every exit, including failed
                // validation and exceptions.
                if (App.ClickControl)
                {
                    App.ClickControl = false;

                    // When validation fails, EntryIsCorrectAsync has already shown an alert, so
                    // this method only releases the gate.
                    if (await EntryIsCorrectAsync(CurrentNetwork))
                    {
                        switch (typeConnection)
                        {
                            case TypeConnection.AddDevice:

                                if (SelectedNetwork.Ssid == CurrentNetwork.Ssid)
                                {
                                    await GetClickButtonPageAsync();
                                }
                                else
                                {
                                    // Download is raised only for the connection attempt.
                                    // ConnectToWiFIAsync catches its own exceptions, so the reset
                                    // on the next lines runs even when connecting fails.
                                    Download = true;
                                    CustomLogger.Info("Подключение ВЫБРАНОМУ WiFi: " + SelectedNetwork.Ssid);
                                    await ConnectToWiFIAsync();
                                    Download = false;
                                }
                                break;
                            case TypeConnection.SearchInInternet:
                                if (SelectedNetwork.Ssid == CurrentNetwork.Ssid)
                                {
                                    await GetSearchAllDeviceInHomeNetworkPageAsync();
                                }
                                else
                                {
                                    Download = true;

                                    CustomLogger.Info("Подключение ВЫБРАНОМУ WiFi: " + SelectedNetwork.Ssid);
                                    await ConnectToWiFIAsync();
                                    Download = false;
                                }

                                break;
                           
                            case TypeConnection.WiFiRouter:
                                // With Android28 true the selected network is joined first and
                                // CheckNetworkFAN runs after a successful connect. Otherwise
                                // CheckNetworkFAN checks the network the phone is already on.
                                if (Android28)
                                {
                                    Download = true;
                                    await ConnectToWiFIAsync();
                                    Download = false;
                                }
                                else
                                {
                                    await CheckNetworkFAN();
                                }
                                break;
                            case TypeConnection.Auto_TCP_IP:
                                // Needs CheckWiFiNetwork, which only the three-argument
                                // constructor supplies.
                                await CheckNetworkIsTrue();
                                break;


                        }
                    }

                    App.ClickControl = true;
                }
            }
            catch (Exception exception)
            {
                App.ClickControl = true;
                CustomLogger.Error(exception.Message);
            }
        }

        /// <summary>
        /// If the current SSID differs from the checker's network, opens the system Wi-Fi settings
        /// and stays on this page. If they match, leaves the page and then marks the checker's SSID
        /// as found; the status is set only after the pop completes.
        /// </summary>
        async Task CheckNetworkIsTrue ()
        {
            if (CurrentNetwork.Ssid != CheckWiFiNetwork.CurNetwork.Ssid)
            {
                await WiFiManager.OpenSettingsAsync();
            }
            else
            {
                await CallPage.Navigation.PopAsync();
                CheckWiFiNetwork.SsidIsFinded = NewPasswordWifiViewModel.SsidIsFindedStatus.SsidIsFinded;
            }


        }


        /// <summary>
        /// For Auto_TCP_IP the user must confirm before leaving. "Yes" marks the checker's SSID as
        /// not valid and returns the shell to its root; "No" keeps this page open. Every other mode
        /// uses the base back behaviour.
        /// </summary>
        public override async Task BackPage()
        {
            if (TypeConnection == TypeConnection.Auto_TCP_IP)
            {
                var attention = Resources["Attention_Allert"].ToString();
                var cancel = Resources["Added_Device_Cancel"].ToString();
                var yes = Resources["Yes"].ToString();
                var no = Resources["No"].ToString();
                var result = await CallPage.DisplayAlert(attention,cancel, yes, no);
                if(result)
                {
                    CheckWiFiNetwork.SsidIsFinded = NewPasswordWifiViewModel.SsidIsFindedStatus.SsidIsNotTrue;
                    await Shell.Current.Navigation.PopToRootAsync();
                }
            }
            else
            {
                await base.BackPage();
            }
            

        }

        /// <summary>
        /// Variant of the next-page flow that validates against the network WiFiManager reports
        /// right now instead of the form's current network. It takes the same App.ClickControl
        /// gate.
        /// </summary>
        async Task Return()
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    var network = WiFiManager.GetCurrentNetwork();

                    if (await EntryIsCorrectAsync(network))
                    {
                        if (WiFiManager.GetState() == true)
                        {
                            // The two placeholder SSID strings mean the network name could not be
                            // read, so the user is alerted instead of being sent on.
                            if (network.Ssid != "<unknown ssid>" && network.Ssid != "no determined")
                            {
                                if (typeConnection == TypeConnection.SearchInInternet)
                                {
                                    await SearchInHomeNetworkAsync(network);
                                }
                                else
                                {
                                    CustomLogger.Info("Определена сеть WiFi: " + network.Ssid);

                                    if (network.Ssid == SelectedNetwork.Ssid)
                                    {
                                        await GetClickButtonPageAsync();
                                    }
                                    else
                                    {
                                        await MasterAddedAsync();
                                    }
                                }
                            }
                            else
                            {
                                var attention = Resources["Attention_Allert"].ToString();
                                var wifiNotCheckLabel = Resources["WiFiNetworkIsNotChecked"].ToString();
                                var ok = Resources["OK"].ToString();
                                await DisplayAlertAsync(attention, wifiNotCheckLabel, ok);
                            }
                        }
                        else
                        {

                            var attention = Resources["Attention_Allert"].ToString();
                            var wifiIsDisconect = Resources["WiFiIsDisconect"].ToString();
                            var ok = Resources["OK"].ToString();
                            await DisplayAlertAsync(attention, wifiIsDisconect, ok);
                        }
                    }
                    App.ClickControl = true;
                }
            }
            catch (Exception exception)
            {
                CustomLogger.Error(exception.Message);
                App.ClickControl = true;

            }




        }


        /// <summary>
        /// Clears BaseModelDevice.StackIsOpen before leaving. Exceptions are only logged, so a
        /// failed push leaves the user on this page.
        /// </summary>
        async Task GetClickButtonPageAsync()
        {
            try
            {
                BaseModelDevice.StackIsOpen = false;


                CustomLogger.Info($"Переход на страницу: {nameof(ClickButtonPage)}, для подключения как точка доступа");
                // An empty-string password downgrades the selected network to open (None) before
                // it is handed on. A null password keeps its authentication type.
                SelectedNetwork.TypeAuthentification = SelectedNetwork.Password == "" ? TypeAuthentification.None : SelectedNetwork.TypeAuthentification;
                // The device group and device type are taken from the page, not from this view
                // model's DeviceGroup.
                await CallPage.Navigation.PushAsync(new ClickButtonPage(typeConnection, SelectedNetwork, CallPage.DeviceGroup, CallPage.TypeDevice));
            }
            catch (Exception e)
            {

                CustomLogger.Error(e.Message);
            }

        }

        /// <summary>
        /// Checks location permission, connects to the selected network, saves it through
        /// FileWorkerWiFi and then navigates by mode. FindGroupDevice and every mode except
        /// SearchInInternet go to ClickButtonPage.
        /// </summary>
        async Task MasterAddedAsync()
        {
            try
            {
                Download = true;
                var hasgeolocationgetting = await WiFiFormsViewModel.CheckPermisions(false, this, CurrentNetwork, SelectedNetwork, CallPage);
                CustomLogger.Info($"Проверка прав на геолокацию: {hasgeolocationgetting}");
                if (hasgeolocationgetting)
                {
                    if (await WiFiManager.ConnectToNetworkAsync(SelectedNetwork))
                    {
                        FileWorkerWiFi.AddWiFi(SelectedNetwork.WiFiNetwork);
                        if (typeConnection == TypeConnection.FindGroupDevice)
                        {
                            await GetClickButtonPageAsync();
                        }
                        else if (typeConnection == TypeConnection.SearchInInternet)
                        {
                            await GetSearchAllDeviceInHomeNetworkPageAsync();
                        }
                        else
                        {
                            await GetClickButtonPageAsync();
                        }
                    }
                    else
                    {
                        // The failure alert is shown only while the page is still open, so no
                        // dialog appears over a page the user has already left.
                        if (CallPage.PageIsOpen)
                        {
                            var attention = Resources["Attention_Allert"].ToString();
                            var questionLabel2 = Resources["NotConnectedWithNewNetwork"].ToString();
                            var ok = Resources["OK"].ToString();
                            await DisplayAlertAsync(attention, questionLabel2, ok);
                        }
                    }
                }
                else
                {
                    var attention = Resources["Attention_Allert"].ToString();
                    var questionLabel2 = Resources["СonfirmationGeolocation"].ToString();
                    var ok = Resources["OK"].ToString();
                    await DisplayAlertAsync(attention, questionLabel2, ok);
                }
                Download = false;
            }
            catch (Exception)
            {
                Download = false;
            }
        }

        /// <summary>
        /// Pushes the device search page for the page's group. It sets App.ClickControl back to
        /// true itself, so callers that hold the gate are released even if the push throws.
        /// </summary>
        async Task GetSearchAllDeviceInHomeNetworkPageAsync()
        {
            try
            {

                CustomLogger.Info($"Переход на страницу: {nameof(SearchAllDeviceInHomeNetworkPage)}");
                await CallPage.Navigation.PushAsync(new SearchAllDeviceInHomeNetworkPage(CallPage.DeviceGroup));

                App.ClickControl = true;
            }
            catch (Exception e)
            {
                App.ClickControl = true;

                CustomLogger.Error(e.Message);
            }
        }


        /// <summary>
        /// Decides between opening the device search page, connecting, or alerting, based on the
        /// selected network's authentication and the given network netw. For a secured network, a
        /// null password, a hidden password stack and an active Wi-Fi profile, netw is read again
        /// and checked once more before connecting.
        /// </summary>
        async Task SearchInHomeNetworkAsync(IWiFiNetwork netw)
        {
            try
            {
                if (SelectedNetwork.TypeAuthentification != TypeAuthentification.None)
                {
                    if (netw.Ssid != "<unknown ssid>" && netw.Ssid != "no determined" && netw.Ssid == SelectedNetwork.Ssid)
                    {

                        await GetSearchAllDeviceInHomeNetworkPageAsync();
                    }
                    else
                    {
                        // A non-null password, even an empty one, is enough to try connecting.
                        // Only null falls through to the checks below.
                        if (SelectedNetwork.Password != null)
                        {
                            Download = true;
                            CustomLogger.Info("Подключение ВЫБРАНОМУ WiFi: " + SelectedNetwork.Ssid);
                            await ConnectToWiFIAsync();
                            Download = false;
                        }
                        else
                        {
                            if (CallPage.WiFiFormView.viewModel.PasswordWiFi_Stack_IsVisible)
                            {
                                var attention = Resources["Attention_Allert"].ToString();
                                var wifiIsDisconect = Resources["YouNotInWiFiNetwork_Allert"].ToString();
                                var ok = Resources["OK"].ToString();
                                await DisplayAlertAsync(attention, wifiIsDisconect, ok);

                            }
                            else
                            {
                                netw = WiFiManager.GetCurrentNetwork();
                                CustomLogger.Info("Определена сеть WiFi: " + netw.Ssid);


                                // Xamarin.Essentials reports whether any active connection profile
                                // is Wi-Fi. Without one, the alert says the user is not on a Wi-Fi
                                // network.
                                if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
                                {
                                    if (netw.Ssid == SelectedNetwork.Ssid && typeConnection == TypeConnection.SearchInInternet)
                                    {
                                        await GetSearchAllDeviceInHomeNetworkPageAsync();
                                    }
                                    else
                                    {
                                        CustomLogger.Info("Подключение ВЫБРАНОМУ WiFi: " + SelectedNetwork.Ssid);
                                        // Unlike the other connect calls, this one does not raise
                                        // Download.
                                        await ConnectToWiFIAsync();
                                    }
                                }
                                else
                                {
                                    var attention = Resources["Attention_Allert"].ToString();
                                    var wifiIsDisconect = Resources["YouNotInWiFiNetwork_Allert"].ToString();
                                    var ok = Resources["OK"].ToString();
                                    await DisplayAlertAsync(attention, wifiIsDisconect, ok);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An open selected network skips password handling: it only needs a readable
                    // SSID, then either opens the search page directly or connects.
                    CustomLogger.Info("Определена сеть WiFi: " + netw.Ssid);

                    if (netw.Ssid != "<unknown ssid>" && netw.Ssid != "no determined")
                    {
                        if (netw.Ssid == SelectedNetwork.Ssid)
                        {
                            await GetSearchAllDeviceInHomeNetworkPageAsync();

                        }
                        else
                        {
                            Download = true;
                            CustomLogger.Info("Подключение ВЫБРАНОМУ WiFi: " + SelectedNetwork.Ssid);
                            await ConnectToWiFIAsync();
                            Download = false;
                        }
                    }
                    else
                    {
                        var attention = Resources["Attention_Allert"].ToString();
                        var wifiIsDisconect = Resources["YouNotInWiFiNetwork_Allert"].ToString();
                        var ok = Resources["OK"].ToString();
                        await DisplayAlertAsync(attention, wifiIsDisconect, ok);
                    }
                }
            }
            catch (Exception e)
            {
                Download = false;

                CustomLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Returns true when the flow may go on and false after showing the password error. The
        /// error text comes from CheckFieldPasword, and an empty string means no error. The check
        /// is computed up front even in branches that ignore it.
        /// </summary>
        async Task<bool> EntryIsCorrectAsync(IWiFiNetwork currentnetwork)
        {
            try
            {
                var check = WiFiFormsViewModel.CheckFieldPasword(SelectedNetwork, this);

                switch (typeConnection)
                {
                    // For AddDevice the password is checked only when the network is secured, the
                    // current SSID is readable and the form's CheckGeolocationAccces is true. In
                    // every other AddDevice case the result is true.
                    case TypeConnection.AddDevice:
                        if (SelectedNetwork.TypeAuthentification != TypeAuthentification.None)
                        {
                            if (currentnetwork.Ssid != "<unknown ssid>" && currentnetwork.Ssid != "no determined")
                            {
                                if (CallPage.WiFiFormView.viewModel.CheckGeolocationAccces)
                                {
                                    if (check == "")
                                    {
                                        return await Task.FromResult(true);
                                    }
                                    else
                                    {
                                        await DisplayAlertAsync(Resources["Attention_Allert"].ToString(), check, Resources["OK"].ToString());
                                        return await Task.FromResult(false);
                                    }
                                }
                                else
                                {
                                    return await Task.FromResult(true);
                                }
                            }
                            else
                            {
                                return await Task.FromResult(true);
                            }
                        }
                        else
                        {
                            return await Task.FromResult(true);
                        }
                    // For SearchInInternet the password is checked only when the network is
                    // secured, the current SSID is readable and it differs from the selected one.
                    // Example: selected "Home" with WPA, current "Office" and a non-empty check
                    // gives an alert and false.
                    case TypeConnection.SearchInInternet:
                        if (SelectedNetwork.TypeAuthentification != TypeAuthentification.None)
                        {
                            if (currentnetwork.Ssid != "<unknown ssid>" && currentnetwork.Ssid != "no determined")
                            {
                                if (currentnetwork.Ssid == SelectedNetwork.Ssid)
                                {
                                    return await Task.FromResult(true);
                                }
                                else
                                {
                                    if (check == "")
                                    {
                                        return await Task.FromResult(true);
                                    }
                                    else
                                    {
                                        await DisplayAlertAsync(Resources["Attention_Allert"].ToString(), check, Resources["OK"].ToString());
                                        return await Task.FromResult(false);
                                    }
                                }
                            }
                            else
                            {
                                return await Task.FromResult(true);
                            }
                        }
                        else
                        {
                            return await Task.FromResult(true);
                        }
                        
                    // WiFiRouter uses the same rules as SearchInInternet.
                    case TypeConnection.WiFiRouter:
                        if (SelectedNetwork.TypeAuthentification != TypeAuthentification.None)
                        {
                            if (currentnetwork.Ssid != "<unknown ssid>" && currentnetwork.Ssid != "no determined")
                            {
                                if (currentnetwork.Ssid == SelectedNetwork.Ssid)
                                {
                                    return await Task.FromResult(true);
                                }
                                else
                                {
                                    if (check == "")
                                    {
                                        return await Task.FromResult(true);
                                    }
                                    else
                                    {
                                        await DisplayAlertAsync(Resources["Attention_Allert"].ToString(), check, Resources["OK"].ToString());
                                        return await Task.FromResult(false);
                                    }
                                }
                            }
                            else
                            {
                                return await Task.FromResult(true);
                            }
                        }
                        else
                        {
                            return await Task.FromResult(true);
                        }
                    // Auto_TCP_IP never checks the password.
                    case TypeConnection.Auto_TCP_IP:
                        return await Task.FromResult(true);
                }
            }
            catch (Exception exception)
            {
                CustomLogger.Error(exception.Message);
                return await Task.FromResult(false);
            }
            // Reached only for TypeConnection values the switch does not handle, which are treated
            // as invalid.
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Shows a one-button alert on the page and then logs the same fixed info message whatever
        /// the alert said. Failures, such as a missing page, are logged and swallowed.
        /// </summary>
        async Task DisplayAlertAsync(string v1, string check, string v2)
        {
            try
            {
                await CallPage.DisplayAlert(v1, check, v2);
                CustomLogger.Info("Ошибка в поле пароль");
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Connects to SelectedNetwork and saves it with FileWorkerWiFi on success, then continues
        /// by mode. For Auto_TCP_IP or any other mode nothing follows after the save. On failure
        /// the user is alerted only if the page is still open.
        /// </summary>
        async Task ConnectToWiFIAsync()
        {
            try
            {
                if (await WiFiManager.ConnectToNetworkAsync(SelectedNetwork))
                {
                    FileWorkerWiFi.AddWiFi(SelectedNetwork.WiFiNetwork);
                    switch (typeConnection)
                    {

                        case TypeConnection.AddDevice:
                            await GetClickButtonPageAsync();
                            break;

                        case TypeConnection.SearchInInternet:
                            await GetSearchAllDeviceInHomeNetworkPageAsync();
                            break;

                        case TypeConnection.WiFiRouter:
                            await CheckNetworkFAN();
                            break;
                    }
                }
                else
                {
                    if (CallPage.PageIsOpen)
                    {
                        await DisplayAlertAsync(Resources["Attention_Allert"].ToString(), Resources["NotConnectedWithNewNetwork"].ToString(), Resources["OK"].ToString());
                    }

                }
            }
            catch (Exception e)
            {

                CustomLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Continues only if the current SSID looks like a device access point. It then binds the
        /// process to Wi-Fi where an Android manager exists, pops to the root page and starts a
        /// device search on the shared DeviceListPage. Both this view model's and the list page's
        /// Download flags are raised for the whole sequence.
        /// </summary>
        async Task CheckNetworkFAN()
        {
            if (CheckCurrentNetwork())
            {
                Download = true;
                DeviceListPage.Current.viewModel.Download = true;
                WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(ConnectivityType.Wifi);
                await CallPage.Navigation.PopToRootAsync();
                // The search runs after the pop, using CurrentVentoViewModel.Group rather than
                // DeviceGroup, with TypeDevice.NoCheckDevice.
                await DeviceListPage.Current.SearchTypeDeviceAsync(CurrentVentoViewModel.Group, false, TypeDevice.NoCheckDevice);
                DeviceListPage.Current.viewModel.Download = false;
                Download = false;

            }
            else
            {
                var translate = Resources["NotInFan"].ToString();
                // For the Twin_Fresh group the product word in the error text follows the app
                // name, for example "FAN" becomes "VENTO" in an app whose name starts with
                // "Evvizo".
                if(DeviceGroup == Groups.Twin_Fresh)
                {
                    if (AppInfo.Name.StartsWith("Evvizo") && translate.Contains("FAN"))
                    {
                        translate = translate.Replace("FAN", "VENTO");
                    }
                    else if (AppInfo.Name.StartsWith("Vents") && translate.Contains("FAN"))
                    {
                        translate = translate.Replace("FAN", "TwinFresh");
                    }
                }
               
                // Shown when the current network is not a device access point. This call goes to
                // the page directly, not through DisplayAlertAsync, so nothing extra is logged.
                var error = Resources["Error"].ToString();
                var ok = Resources["OK"].ToString();
                await CallPage.DisplayAlert(error, translate, ok);
            }
        }

        /// <summary>
        /// True when the current SSID starts with one of three prefixes. The string comparison is
        /// case-sensitive: "VENTO:1234" passes and "vento:1234" does not. CurrentNetwork.Ssid must
        /// not be null.
        /// </summary>
        bool CheckCurrentNetwork()
        {
            var group = CurrentVentoViewModel.Group;

            var ssid1 = CurrentNetwork.Ssid.StartsWith("FAN:");
            var ssid2 = CurrentNetwork.Ssid.StartsWith("VENTO:");
            var ssid3 = CurrentNetwork.Ssid.StartsWith("TwinFresh:");
            return ssid1 || ssid2 || ssid3;

        }
    }
}
