/*
 * View model for a Wi-Fi credentials form. It tracks the network the device is on
 * (CurrentNetwork), the network being edited (SelectedNetwork), whether Wi-Fi is on and whether
 * location access is available, and derives from these which form rows are visible. The
 * constructor subscribes to its own UpdateNetwork and PaswordIsVisible events, copies the current
 * network into SelectedNetwork and loads its saved password from SecureStorage, keyed by SSID.
 * GetNetworkInformation polls the network and location state, and each change to the Wi-Fi, SSID
 * or location flags raises PaswordIsVisible, which recomputes visibility. Static helpers validate
 * passwords per platform and request location permission, using one shared static flag so that
 * prompts do not overlap.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.Services;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Views.ContentViews;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class WiFiFormsViewModel : ViewModelBase, IGeolocation
    {       
        /// <summary>
        /// Raised by CheckCurrentNetwork with the freshly read network and Wi-Fi state when the
        /// SSID changes; WiFiViewModel_UpdateNetwork handles it.
        /// </summary>
        public delegate void UpdateNetworkDelegate(IWiFiNetwork network, bool state);
        public event UpdateNetworkDelegate UpdateNetwork;

        /// <summary>
        /// SelectedNetwork holds what the form edits and validates; CurrentNetwork mirrors what the
        /// device reports.
        /// </summary>
        public WiFiNetworkViewModel SelectedNetwork { get; }
        public WiFiNetworkViewModel CurrentNetwork { get; }

        public Command OpenWiFiCheckCommand { get; set; }

        private bool wiFiName_Stack_IsVisible = true;
        public bool WiFiName_Stack_IsVisible
        {
            get => wiFiName_Stack_IsVisible;
            set
            {
                if (wiFiName_Stack_IsVisible != value)
                {
                    wiFiName_Stack_IsVisible = value;
                    OnPropertyChanged(nameof(WiFiName_Stack_IsVisible));
                }
            }
        }

        /// <summary>
        /// Parameterless signal that row visibility must be recomputed; the flag setters below
        /// raise it, and the constructor routes it to WiFiFormsViewModel_PaswordIsVisible.
        /// </summary>
        public delegate void PaswordIsVisibleDelegate();
        public event PaswordIsVisibleDelegate PaswordIsVisible;

        private bool passwordWiFi_Stack_IsVisible = true;
        public bool PasswordWiFi_Stack_IsVisible
        {
            get => passwordWiFi_Stack_IsVisible;
            private set
            {
                if (passwordWiFi_Stack_IsVisible != value)
                {
                    passwordWiFi_Stack_IsVisible = value;
                    OnPropertyChanged(nameof(PasswordWiFi_Stack_IsVisible));
                }
            }
        }

        public Timer NetworkTimer { get; set; }

        public WiFiFormView WiFiFormView { get; }

        /// <summary>
        /// Evaluated once per instance. When the platform reports version 29 or above, every
        /// detected network change also overwrites SelectedNetwork.
        /// </summary>
        public bool CheckVersionAndroid { get; set; } = DependencyService.Get<ISystemPlatform>().CheckVersion() >= 29;

        /// <summary>
        /// Both network view models are created before any handler that reads them is subscribed.
        /// StartedSelectedNetwork is async void and is not awaited, so the constructor returns
        /// before the saved password is loaded.
        /// </summary>
        public WiFiFormsViewModel(WiFiFormView wiFiFormView)
        {
            WiFiFormView = wiFiFormView;
            SelectedNetwork = new WiFiNetworkViewModel();
            CurrentNetwork = new WiFiNetworkViewModel();
            OpenWiFiCheckCommand = new Command(async () =>
            {
                await OpenWiFiCheckAsync();
            });
            UpdateNetwork += WiFiViewModel_UpdateNetwork;
            PaswordIsVisible += WiFiFormsViewModel_PaswordIsVisible;
            SelectedNetwork.UpdateNetwork += SelectedNetwork_UpdateNetwork;
            ReturnButtonCommand = new Command(async () => await ReturnButtonClicked());
            StartedSelectedNetwork();
            PropertyChanged += WiFiFormsViewModel_PropertyChanged;
        }

        /// <summary>
        /// On iOS, when CheckWifiList turns true, the name and password entries are unbound and the
        /// name entry is enabled. The SSID and password are then cleared in this view model, in the
        /// one the view holds, and in the entries, so the user types both from empty fields.
        /// </summary>
        private void WiFiFormsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CheckWifiList))
            {
                if (Device.RuntimePlatform == Device.iOS && CheckWifiList)
                {
                    WiFiFormView.WiFiName_Entry.MainCustomEntry.RemoveBinding(Entry.TextProperty);
                    WiFiFormView.PasswordWifi_Entry.MainCustomEntry.RemoveBinding(Entry.TextProperty);
                    WiFiFormView.WiFiName_Entry.MainCustomEntry.IsEnabled = true;
                    SelectedNetwork.Ssid = "";
                    SelectedNetwork.Password = "";
                    WiFiFormView.viewModel.SelectedNetwork.Ssid = "";
                    WiFiFormView.viewModel.SelectedNetwork.Password = "";
                    WiFiFormView.WiFiName_Entry.MainCustomEntry.Text = "";
                    WiFiFormView.PasswordWifi_Entry.MainCustomEntry.Text = "";
                }
            }
        }

        /// <summary>
        /// SelectedNetwork.Update also raises SelectedNetwork.UpdateNetwork when the network is
        /// non-null. That handler starts the same password lookup, so the lookup runs twice here.
        /// </summary>
        private async void StartedSelectedNetwork()
        {
            var current = WiFiManager.GetCurrentNetwork();

            SelectedNetwork.Update(current);
            await UpdateSelectedNetworkPasswordAsync();
        }
        /// <summary>
        /// Returns an empty string when the input is acceptable, otherwise a localized message. A
        /// null password always fails. On Android the length must be 8 to 64 inclusive. On iOS an
        /// empty password passes, 1 to 7 characters or more than 64 fail, and then an empty SSID
        /// fails. Other platforms always pass. Example: on Android "abc" gives FieldUnder8Symbol,
        /// while on iOS "" with SSID "Home" gives "". Any exception, such as a null SSID on iOS, is
        /// reported as FieldUnder8Symbol.
        /// </summary>
        public static string CheckFieldPasword(IWiFiNetwork network, ViewModelBase viewModel)
        {
            try
            {

                if (network.Password is null)
                {
                    CustomLogger.Info("Поле пароль имеет меньше 8 символов");
                    return viewModel.Resources["FieldUnder8Symbol"];
                }

                if (Device.RuntimePlatform == DevicePlatform.Android.ToString())
                {
                    if (network.Password.Length < 8)
                    {
                        CustomLogger.Info($"Поле пароль имеет меньше 8 символов: {network.Password.Length}");
                        return viewModel.Resources["FieldUnder8Symbol"];
                    }
                    if (network.Password.Length > 64)
                    {
                        CustomLogger.Info($"Поле пароль имеет больше 64 символов: {network.Password.Length}");
                        return viewModel.Resources["FieldMore64Symbol"];
                    }
                    return "";
                }

                if (Device.RuntimePlatform == DevicePlatform.iOS.ToString())
                {
                    if (network.Password.Length < 8 && network.Password.Length != 0)
                    {
                        CustomLogger.Info($"Поле пароль имеет меньше 8 символов: {network.Password.Length}");
                        return viewModel.Resources["FieldUnder8Symbol"];
                    }
                    if (network.Password.Length > 64)
                    {
                        CustomLogger.Info($"Поле пароль имеет больше 64 символов: {network.Password.Length}");
                        return viewModel.Resources["FieldMore64Symbol"];
                    }
                    // The SSID is checked only on iOS and only after the password checks pass, so
                    // a password message takes precedence.
                    if (network.Ssid.Length < 1)
                    {
                        return viewModel.Resources["SsidFieldMore1Symbol"];
                    }
                    return "";
                }
                return "";
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
                CustomLogger.Info("Поле пароль имеет меньше 8 символов");
                return viewModel.Resources["FieldUnder8Symbol"];
            }
        }
        /// <summary>
        /// Open networks (TypeAuthentification.None) skip validation. On a failed check the user
        /// sees an alert and focus moves to the password entry.
        /// </summary>
        private async Task ReturnButtonClicked()
        {

            try
            {
                if (SelectedNetwork.TypeAuthentification != TypeAuthentification.None)
                {
                    var text = CheckFieldPasword(SelectedNetwork, this);
                    if (text != "")
                    {
                        try
                        { 
                            // The alert is awaited before focusing, so focus lands after the
                            // dialog closes.
                            await CallPage.DisplayAlert(Resources["Attention_Allert"], text, Resources["OK"]);
                            
                            WiFiFormView.PasswordWifi_Entry.MainCustomEntry.Focus();
                            CustomLogger.Info("Ошибка в поле пароль");
                            return;
                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error(e.Message);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
            }
        }
        /// <summary>
        /// Whenever SelectedNetwork.Update copies in a network, the saved password for the new SSID
        /// is loaded, replacing the copied one.
        /// </summary>
        private async void SelectedNetwork_UpdateNetwork(IWiFiNetwork network)
        {
            await UpdateSelectedNetworkPasswordAsync();
        }
        public bool SelectedNetworkIsUnknown
        {
            // Exact matches against three placeholder strings. UnknownSsid and
            // WiFiNetworkViewModel.Name check only the first two.
            get => SelectedNetwork.Ssid == "<unknown ssid>" || SelectedNetwork.Ssid == "no determined" || SelectedNetwork.Ssid == "unknow ssid";
        }
        /// <summary>
        /// The password row is hidden when Wi-Fi is off, location access is missing, the network is
        /// open or the SSID is a placeholder; otherwise it follows PaswordIsVisibleState. The name
        /// row depends only on Wi-Fi and location. Example: Wi-Fi on, access granted, WPA network
        /// "Home", state false: name row shown, password row hidden.
        /// </summary>
        public void WiFiFormsViewModel_PaswordIsVisible()
        {
            if (WiFiState == false || CheckGeolocationAccces == false || SelectedNetwork.TypeAuthentification == TypeAuthentification.None || SelectedNetworkIsUnknown == true)
            {
                PasswordWiFi_Stack_IsVisible = false;
            }
            else
            {
                PasswordWiFi_Stack_IsVisible = PaswordIsVisibleState;
            }
            if (WiFiState == false || CheckGeolocationAccces == false)
            {
                WiFiName_Stack_IsVisible = false;
            }
            else
            {
                WiFiName_Stack_IsVisible = true;
            }
        }
        bool paswordIsVisibleState;
        /// <summary>
        /// The setter raises PaswordIsVisible even when the value is unchanged, so assigning the
        /// same value still forces a recompute. It raises no PropertyChanged.
        /// </summary>
        public bool PaswordIsVisibleState
        {
            get => paswordIsVisibleState;
            set
            {
                if (paswordIsVisibleState != value)
                {
                    paswordIsVisibleState = value;
                }
                PaswordIsVisible?.Invoke();
            }
        }

        /// <summary>
        /// Its signature matches a System.Threading timer callback. It refreshes the network first,
        /// then the location-access flag, and each step can trigger a visibility recompute.
        /// </summary>
        public void GetNetworkInformation(Object state)
        {
            CheckCurrentNetwork();
            Connectivity_ConnectivityChanged(this);
        }

        bool wifiState;
        /// <summary>
        /// Notifies and recomputes visibility only on an actual change.
        /// </summary>
        public bool WiFiState
        {
            get => wifiState;
            set
            {
                if (wifiState != value)
                {
                    wifiState = value;
                    OnPropertyChanged(nameof(WiFiState));
                    PaswordIsVisible?.Invoke();
                }
            }
        }
        private bool unknownSsid;
        public bool UnknownSsid
        {
            get => unknownSsid;
            set
            {
                if (unknownSsid != value)
                {
                    unknownSsid = value;
                    OnPropertyChanged(nameof(UnknownSsid));
                    PaswordIsVisible?.Invoke();
                }
            }
        }
        bool checkGeolocationAccces;
        public bool CheckGeolocationAccces
        {
            get => checkGeolocationAccces;
            set
            {
                if (checkGeolocationAccces != value)
                {
                    checkGeolocationAccces = value;
                    OnPropertyChanged(nameof(CheckGeolocationAccces));
                    PaswordIsVisible?.Invoke();
                }
            }
        }
        /// <summary>
        /// The manager is shared app-wide through App.WiFiManager and is read on every access.
        /// </summary>
        private static WiFiManager WiFiManager { get => App.WiFiManager; }
        /// <summary>
        /// CurrentNetwork always follows the device. SelectedNetwork is overwritten only on version
        /// 29 or above, or while it still holds a placeholder SSID, so on older versions a
        /// user-chosen name survives network changes.
        /// </summary>
        private void WiFiViewModel_UpdateNetwork(IWiFiNetwork network, bool state)
        {

            CurrentNetwork.Update(network);
            UnknownSsid = network.Ssid == "<unknown ssid>" || network.Ssid == "no determined";

            if (CheckVersionAndroid || SelectedNetworkIsUnknown)
            {
                SelectedNetwork.Update(network);
                PaswordIsVisible?.Invoke();
            }
        }

        /// <summary>
        /// UpdateNetwork fires only when the SSID differs from CurrentNetwork. Polls on the same
        /// network only refresh WiFiState.
        /// </summary>
        private void CheckCurrentNetwork()
        {
            var currentNetwork = WiFiManager.GetCurrentNetwork();
            WiFiState = WiFiManager.GetState();

            if (CurrentNetwork.Ssid != currentNetwork.Ssid)
            {
                UpdateNetwork?.Invoke(currentNetwork, WiFiState);
            }
        }
        public ICommand ReturnButtonCommand { get; internal set; }
        bool checkWifiList;
        public bool CheckWifiList
        {
            get => checkWifiList;
            set
            {
                if (checkWifiList != value)
                {
                    checkWifiList = value;
                    OnPropertyChanged(nameof(CheckWifiList));
                }
            }
        }
        /// <summary>
        /// On Android, when CheckWifiList is set, the in-app network check view is activated;
        /// otherwise system settings are opened. On iOS nothing happens when CheckWifiList is set.
        /// Otherwise an alert chosen by TypeConnection is shown and settings are opened; if no
        /// branch matches, settings open without an alert.
        /// </summary>
        private async Task OpenWiFiCheckAsync()
        {

            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (CheckWifiList == true)
                    {
                        WiFiFormView.CheckWiFiView.viewModel.Activated = true;
                    }
                    else
                    {
                        CustomLogger.Info($"Показать табличку ВЫБОРА WIFI");
                        await WiFiManager.OpenSettingsAsync();
                    }
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    if (CheckWifiList == false)
                    {

                        if (TypeConnection == IxleNo.AddedDevice.TypeConnection.remoteDevice)
                        {
                            await CallPage.DisplayAlert(Resources["Attention_Allert"], Resources["GetInSystemSettings"], Resources["OK"]);
                        }
                        else if (TypeConnection == IxleNo.AddedDevice.TypeConnection.deviceInSearch)
                        {
                            await CallPage.DisplayAlert(Resources["Attention_Allert"], Resources["GetInSystemSettingsSearchDevices"], Resources["OK"]);
                        }
                        else if (TypeConnection == IxleNo.AddedDevice.TypeConnection.fanСAT300Module)
                        {
                            await CallPage.DisplayAlert(Resources["Attention_Allert"], Resources["GetInSystemSettingsFAN"], Resources["OK"]);
                        }
                        else if (TypeConnection == IxleNo.AddedDevice.TypeConnection.deviceInSearchSetupMode || (TypeConnection == IxleNo.AddedDevice.TypeConnection.deviceConfiguredSetupMode && WiFiFormView.CheckWifiNetwork.CurNetwork.Ssid == "Setup mode"))
                        {
                            await CallPage.DisplayAlert(Resources["Attention_Allert"], Resources["GetInSystemSettingsSetupmode"], Resources["OK"]);
                        }
                        else if (TypeConnection == IxleNo.AddedDevice.TypeConnection.deviceConfiguredSetupMode)
                        {
                            await CallPage.DisplayAlert(Resources["Attention_Allert"], Resources["GetInSystemSettingsReturnInNetwork"], Resources["OK"]);
                        }

                        CustomLogger.Info($"Перевести пользователя в настройки для выбора правильного WIFI");
                        await WiFiManager.OpenSettingsAsync();
                    }
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// A missing SecureStorage entry yields null, which becomes an empty password. It returns
        /// true on success and false when the lookup throws, leaving the password unchanged.
        /// </summary>
        private async Task<bool> UpdateSelectedNetworkPasswordAsync()
        {
            try
            {
                var password = await GetWiFiNetwork(SelectedNetwork.Ssid);               
                if (password != null && SelectedNetwork != null)
                {
                    SelectedNetwork.Password = password;
                }
                else
                {
                    SelectedNetwork.Password = "";
                }
                return await Task.FromResult(true);
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
                return await Task.FromResult(false);
            }

        }

        private async Task<string> GetWiFiNetwork(string ssid)
        {
            // The SSID itself is the storage key, so passwords are saved per network name.
            return await SecureStorage.GetAsync(ssid);
        }
        static readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared across all instances. It is true while a permission or location-enable prompt is
        /// awaited, so an overlapping CheckPermisions call skips prompting and keeps its default
        /// status.
        /// </summary>
        static bool CheckPermisionsCallBackIsVisible { get; set; }
        public IxleNo.AddedDevice.TypeConnection TypeConnection { get; internal set; }

        /// <summary>
        /// Returns true at once when the reported version is 23 or below. Otherwise it asks for
        /// location-in-use permission. If permission is granted and location is on, it refreshes
        /// the networks and returns true. If location is off, it asks to enable it and returns true
        /// only if that is accepted. Example: a call made while another prompt is open keeps status
        /// Unknown and returns false. On an exception, CurrentNetwork.Ssid is set to the localized
        /// not-determined text.
        /// </summary>
        public static async Task<bool> CheckPermisions(bool updateSsid, ViewModelBase viewModel, WiFiNetworkViewModel CurrentNetwork, WiFiNetworkViewModel SelectedNetwork, Page CallPage)
        {
            bool state = false;

            try
            {
                int version = DependencyService.Get<ISystemPlatform>().CheckVersion();
                CustomLogger.Info($"Проверка версии мобильного устройства: {version}");
                if (version <= 23)
                {
                    state = true;
                    return state;
                }

                CustomLogger.Info($"Проводим запрос на разрешение ПРИЛОЖЕНИЮ использовать геолокацию");
                PermissionStatus permisionStatus = PermissionStatus.Unknown;

                if (!CheckPermisionsCallBackIsVisible)
                {
                    permisionStatus = await CheckPermisionsCallBackVisible();
                }

                CustomLogger.Info($"Итог запроса на разрешение ПРИЛОЖЕНИЮ использовать геолокацию, статус: {permisionStatus}");

                if (permisionStatus == PermissionStatus.Granted)
                {
                    if (LocationManager.CheckGeolocationIsOnEnabled())
                    {
                        UpdateNetworksAsync(updateSsid, CurrentNetwork, SelectedNetwork);
                        state = true;
                        return state;
                    }

                    int locationtatus = (int)LocationStatus.notDetermined;
                    CustomLogger.Info($"Геолокация выключена, далее будет проведен запрос в систему в гланвом потоке для запроса на включение, начальный статус: {locationtatus}");

                    if (!CheckPermisionsCallBackIsVisible)
                    {
                        locationtatus = await GetLocationRequest();
                    }

                    if (locationtatus == (int)LocationStatus.accepted)
                    {
                        UpdateNetworksAsync(updateSsid, CurrentNetwork, SelectedNetwork);
                    }
                    state = locationtatus == (int)LocationStatus.accepted;
                    return state;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
                CustomLogger.Info("Установлен название WiFi: " + viewModel.Resources["Not_determined_Alert"]);
                CurrentNetwork.Ssid = viewModel.Resources["Not_determined_Alert"];
            }
            return state;
        }

        /// <summary>
        /// The shared flag is set before awaiting and cleared on both the success and the exception
        /// path, so it does not stay set and block later prompts.
        /// </summary>
        private static async Task<PermissionStatus> CheckPermisionsCallBackVisible()
        {
            PermissionStatus permisionStatus = PermissionStatus.Unknown;
            try
            {
                CheckPermisionsCallBackIsVisible = true;
                permisionStatus = await PermisionsLocationWhenInUseRequest();
                CustomLogger.Info($"Запрос на разрешение ПРИЛОЖЕНИЮ использовать геолокацию, в главном потоке, статус: {permisionStatus}");
                CheckPermisionsCallBackIsVisible = false;
            }
            catch (Exception e)
            {
                CheckPermisionsCallBackIsVisible = false;
                CustomLogger.Error(e.Message);
            }

            return permisionStatus;
        }

        /// <summary>
        /// Runs synchronously. SelectedNetwork is overwritten from CurrentNetwork only when
        /// updateSsid is true.
        /// </summary>
        private static void UpdateNetworksAsync(bool updateSsid, WiFiNetworkViewModel CurrentNetwork, WiFiNetworkViewModel SelectedNetwork)
        {
            CurrentNetwork.Update(WiFiManager.GetCurrentNetwork());
            CustomLogger.Info("Геолокация включена, название сети WiFi: " + CurrentNetwork.Ssid);
            if (updateSsid)
            {
                SelectedNetwork.Update(CurrentNetwork);
            }
        }
        /// <summary>
        /// The result maps to LocationStatus accepted or notAccepted; if the service call throws,
        /// it stays at its initial 0.
        /// </summary>
        private static async Task<int> GetLocationRequest()
        {
            int locationtatus = 0;
            try
            {
                CheckPermisionsCallBackIsVisible = true;
                var state = await DependencyService.Get<ILocationManagerService>().GetLocationRequest();
                locationtatus = state ? (int)LocationStatus.accepted : (int)LocationStatus.notAccepted;
                CustomLogger.Info($"Проверка возможности использование геолокации: {locationtatus}");
                CheckPermisionsCallBackIsVisible = false;
            }
            catch (Exception e)
            {
                CheckPermisionsCallBackIsVisible = false;
                CustomLogger.Error(e.Message);
            }
            return locationtatus;
        }

        /// <summary>
        /// Starts as Denied, so a failing status check reports Denied. The request dialog is used
        /// only when the permission is not already granted.
        /// </summary>
        private static async Task<PermissionStatus> PermisionsLocationWhenInUseRequest()
        {
            var status = PermissionStatus.Denied;
            try
            {
                status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                CustomLogger.Info($"Проверка прав на геолокацию: {status}");

                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    CustomLogger.Info($"Повторная проверка прав на геолокацию: {status}");
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error(e);
            }
            return status;
        }

        /// <summary>
        /// async void, so callers cannot await it or see its exceptions; errors are caught here.
        /// Access is true only when permission is Granted and location services are on; every other
        /// outcome, including an exception, sets it false.
        /// </summary>
        public static async void Connectivity_ConnectivityChanged(IGeolocation viewModel)
        {
            try
            {
                var status = PermissionStatus.Unknown;
                status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                CustomLogger.Info($"Проверка прав на геолокацию: {status}");

                bool geolocationIsOnEnUbled = LocationManager.CheckGeolocationIsOnEnabled();

                // The non-short-circuit & has the same result as && here, since both operands are
                // plain booleans already computed.
                if (status == PermissionStatus.Granted & geolocationIsOnEnUbled)
                {
                    if (!viewModel.CheckGeolocationAccces)
                    {
                        CustomLogger.Info($"Доступ к геолокации: {viewModel.CheckGeolocationAccces} и она включена");
                    }

                    viewModel.CheckGeolocationAccces = true;
                    return;
                }

                if (viewModel.CheckGeolocationAccces)
                {
                    viewModel.CheckGeolocationAccces = false;
                }
                CustomLogger.Info($"Доступ к геолокации: {viewModel.CheckGeolocationAccces}");
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
                viewModel.CheckGeolocationAccces = false;
                CustomLogger.Info($"Доступ к геолокации: {viewModel.CheckGeolocationAccces}");
            }
        }
    }

    /// <summary>
    /// Wraps an IWiFiNetwork and exposes its fields as change-notifying properties. The setters
    /// write through to the wrapped object.
    /// </summary>
    public class WiFiNetworkViewModel : ViewModelBase, IWiFiNetwork
    {
        public delegate void UpdateNetworkDelegate(IWiFiNetwork network);
        public event UpdateNetworkDelegate UpdateNetwork;
        /// <summary>
        /// The parameterless constructor creates its own WiFiNetwork; this one wraps the given
        /// instance, so edits show through to it.
        /// </summary>
        public WiFiNetworkViewModel(IWiFiNetwork wiFiNetwork, Page page) : base(page)
        {
            WiFiNetwork = wiFiNetwork;
        }
        public WiFiNetworkViewModel()
        {
            WiFiNetwork = new WiFiNetwork();
        }



        /// <summary>
        /// Copies SSID, signal, authentication type and password but not ConnectivityType, then
        /// raises UpdateNetwork with the source network. A null argument changes nothing and raises
        /// no event. Exceptions are logged, and the method returns this either way.
        /// </summary>
        public WiFiNetworkViewModel Update(IWiFiNetwork currentNetwork)
        {
            try
            {
                if (currentNetwork != null)
                {
                    Ssid = currentNetwork.Ssid;
                    Signal = currentNetwork.Signal;
                    TypeAuthentification = currentNetwork.TypeAuthentification;
                    Password = currentNetwork.Password;
                    UpdateNetwork?.Invoke(currentNetwork);
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
            return this;
        }
        public IWiFiNetwork WiFiNetwork { get; }

        string name;
        /// <summary>
        /// Display name: null and the two placeholder SSIDs map to the localized Unknown_ssid text.
        /// The comparison uses the raw value, so setting null again still differs from the stored
        /// text and raises PropertyChanged again.
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                if (name != value)
                {
                    if (value == null || value == "<unknown ssid>" || value == "no determined")
                    {
                        name = Resources["Unknown_ssid"];
                    }
                    else
                    {
                        name = value;
                    }
         
                    OnPropertyChanged(nameof(Name));
                }
            }
        }
        /// <summary>
        /// A changed SSID is also pushed into Name, so the display text stays in step with it.
        /// </summary>
        public string Ssid
        {
            get => WiFiNetwork.Ssid;
            set
            {
                if (WiFiNetwork.Ssid != value)
                {
                    WiFiNetwork.Ssid = value;
                    Name = value;
                    OnPropertyChanged(nameof(Ssid));
                }
            }
        }
        public double Signal
        {
            get => WiFiNetwork.Signal;
            set
            {
                if (WiFiNetwork.Signal != value)
                {
                    WiFiNetwork.Signal = value;
                    OnPropertyChanged(nameof(Signal));
                }
            }
        }
        public TypeAuthentification TypeAuthentification
        {
            get => WiFiNetwork.TypeAuthentification;
            set
            {
                if (WiFiNetwork.TypeAuthentification != value)
                {
                    WiFiNetwork.TypeAuthentification = value;
                    OnPropertyChanged(nameof(TypeAuthentification));
                }
            }
        }

        /// <summary>
        /// As with the other properties, PropertyChanged is raised only when the wrapped value
        /// actually changes.
        /// </summary>
        public string Password
        {
            get => WiFiNetwork.Password;
            set
            {
                if (WiFiNetwork.Password != value)
                {
                    WiFiNetwork.Password = value;
                    OnPropertyChanged(nameof(Password));
                }
            }
        }

        public ConnectivityType ConnectivityType
        {
            get => WiFiNetwork.ConnectivityType;
            set
            {
                if (WiFiNetwork.ConnectivityType != value)
                {
                    WiFiNetwork.ConnectivityType = value;
                    OnPropertyChanged(nameof(ConnectivityType));
                }
            }
        }

        static NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
    }
}
