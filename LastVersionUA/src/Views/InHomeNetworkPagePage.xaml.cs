/*
 * Code-behind for a page that collects home Wi-Fi details while a device is being added. Each
 * constructor links the XAML Wi-Fi form and Wi-Fi check views back to the page and builds the page
 * view model. It then binds that view model and subscribes to the page's Appearing event and the
 * form's password-visibility event. The first appearance runs a permission check. The Apply
 * button's enabled state follows the form's geolocation, Wi-Fi and network state. When the
 * connection type is Unavailable, the back button asks for confirmation before returning to the
 * navigation root.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.ViewModels;
using Newtonsoft.Json;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InHomeNetworkPagePage : ContentPage, IStandartPage, IWiFiPage
    {

        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Read-only static pass-through to the application-wide App.WiFiManager.
        /// </summary>
        static Services.WiFiManager WiFiManager { get { return App.WiFiManager; } }
        /// <summary>
        /// Set to true in both constructors and cleared only after the first permission check
        /// completes, so a check that throws is retried on the next appearance.
        /// </summary>
        bool firstOpen;

        /// <summary>
        /// Used when adding a device to a known group. The group is stored both on the page and on
        /// the view model.
        /// </summary>
        public InHomeNetworkPagePage(IxleNo.AddedDevice.TypeConnection typeConnection, IxleNo.AddedDevice.Groups deviceGroup, IxleNo.Device.TypeDevice typeDevice = IxleNo.Device.TypeDevice.NoCheckDevice)
        {
            CustomLogger.Info("Старт страницы: InHomeNetworkPagePage");
            DeviceGroup = deviceGroup;
            TypeDevice = typeDevice;
            firstOpen = true;
            InitializeComponent();
            // Must follow InitializeComponent, because wiFiFormView and checkWiFi_View are the
            // XAML-created elements. The getter-only WiFiFormView property can only be assigned
            // here, in a constructor.
            WiFiFormView = wiFiFormView;
            WiFiFormView.CallPage = this;
            WiFiFormView.viewModel.TypeConnection = typeConnection;
            // CallPage was just set to this page, which implements IWiFiPage, so the check passes.
            // The cast writes the explicitly implemented IWiFiPage.WiFiFormView, which is a
            // separate property from the public getter-only one.
            if(WiFiFormView.CallPage is IWiFiPage)
                (WiFiFormView.CallPage as IWiFiPage).WiFiFormView = WiFiFormView;

            CheckWiFiView = checkWiFi_View;
            WiFiFormView.CheckWiFiView = CheckWiFiView;
            CheckWiFiView.CallPage = this;
            WiFiFormView.viewModel.CheckVersionAndroid = true;
            viewModel = new InHomeNetworkPagePageViewModel(this, typeConnection);
            viewModel.DeviceGroup = deviceGroup;
            BindingContext = viewModel;
            
            CustomLogger.Info("Инициализация страницы: InHomeNetworkPagePage прошла успешно");
            Appearing += InHomeNetworkPagePage_Appearing;
            WiFiFormView.viewModel.PaswordIsVisible += ViewModel_PaswordIsVisible;
            // For Unavailable or Auto_TCP_IP connections, the SSID label is rebound to the page
            // view model's YourWiFiSsidIs_Label resource, replacing the form's own binding.
            if(viewModel.TypeConnection == IxleNo.AddedDevice.TypeConnection.Unavailable || viewModel.TypeConnection == IxleNo.AddedDevice.TypeConnection.Auto_TCP_IP)
            {
                WiFiFormView.WiFiName_Label.RemoveBinding(Label.TextProperty);
                WiFiFormView.WiFiName_Label.SetBinding(Label.TextProperty, new Binding { Source = viewModel, Path = "Resources[YourWiFiSsidIs_Label]" });
            }
        }
        /// <summary>
        /// Used when the network is checked through an ICheckWifiNetwork. That object goes to both
        /// the form and the view model, and DeviceGroup is left unset. Only the Unavailable
        /// connection type triggers the label rebinding here.
        /// </summary>
        public InHomeNetworkPagePage(IxleNo.AddedDevice.TypeConnection typeConnection, ICheckWifiNetwork newPasswordWifiViewModel, IxleNo.Device.TypeDevice typeDevice = IxleNo.Device.TypeDevice.NoCheckDevice)
        {
            TypeDevice = typeDevice;
            CustomLogger.Info("Старт страницы: InHomeNetworkPagePage");
            firstOpen = true;
            InitializeComponent();
            WiFiFormView = wiFiFormView;
            WiFiFormView.CheckWifiNetwork = newPasswordWifiViewModel;
            WiFiFormView.CallPage = this;
            WiFiFormView.viewModel.TypeConnection = typeConnection;
            if (WiFiFormView.CallPage is IWiFiPage)
                (WiFiFormView.CallPage as IWiFiPage).WiFiFormView = WiFiFormView;

            CheckWiFiView = checkWiFi_View;
            WiFiFormView.CheckWiFiView = CheckWiFiView;
            CheckWiFiView.CallPage = this;
            WiFiFormView.viewModel.CheckVersionAndroid = true;
            viewModel = new InHomeNetworkPagePageViewModel(this,typeConnection, newPasswordWifiViewModel);
            BindingContext = viewModel;

            CustomLogger.Info("Инициализация страницы: InHomeNetworkPagePage прошла успешно");
            Appearing += InHomeNetworkPagePage_Appearing;
            WiFiFormView.viewModel.PaswordIsVisible += ViewModel_PaswordIsVisible;
            if (viewModel.TypeConnection == IxleNo.AddedDevice.TypeConnection.Unavailable)
            {
                WiFiFormView.WiFiName_Label.RemoveBinding(Label.TextProperty);
                WiFiFormView.WiFiName_Label.SetBinding(Label.TextProperty, new Binding { Source = viewModel, Path = "Resources[YourWiFiSsidIs_Label]" });
            }
        }
        /// <summary>
        /// Returning true consumes the back press, so for Unavailable connections navigation
        /// happens only through the confirmation in DispAlert.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if(viewModel.TypeConnection == IxleNo.AddedDevice.TypeConnection.Unavailable)
            {
                DispAlert();
                return true;
            }
            else return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Returns at once. The dialog is shown on the main thread, while a background task polls
        /// every 100 ms until the user answers.
        /// </summary>
        public void DispAlert()
        {
            Task.Run(async () =>
            {
                bool result = false;
                bool isChecked = false;
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    result = await DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["Added_Device_Cancel"], viewModel.Resources["Yes"], viewModel.Resources["No"]);
                    isChecked = true;
                });

                while (!isChecked) await Task.Delay(100);
                // On "Yes", the shared Wi-Fi check result is marked SsidIsNotTrue before popping
                // to the root page. Both steps run on the main thread.
                if(result)
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        viewModel.CheckWiFiNetwork.SsidIsFinded = ViewModels.NewPasswordWifiViewModel.SsidIsFindedStatus.SsidIsNotTrue;
                        await Shell.Current.Navigation.PopToRootAsync();
                    });
            });
    }
        /// <summary>
        /// Raised by the form view model. Apply is enabled only when geolocation access is granted,
        /// Wi-Fi is on and the selected network is known; otherwise it is disabled.
        /// </summary>
        private void ViewModel_PaswordIsVisible()
        {
            if(WiFiFormView.viewModel.CheckGeolocationAccces && WiFiFormView.viewModel.WiFiState && !WiFiFormView.viewModel.SelectedNetworkIsUnknown)
                viewModel.ApplyIsEnabled = true;
            else viewModel.ApplyIsEnabled = false;
        }

        /// <summary>
        /// PageIsOpen is set on every appearance, but the permission check (with true as its first
        /// argument) runs only once. Exceptions are logged and not rethrown, because this is an
        /// async void handler.
        /// </summary>
        async void InHomeNetworkPagePage_Appearing(object sender, EventArgs e)
        {
            try
            {
                PageIsOpen = true;
                if (firstOpen)
                {
                    CustomLogger.Info("Проверка прав на пользование WiFi");
                    await WiFiFormsViewModel.CheckPermisions(true, viewModel, viewModel.CurrentNetwork, viewModel.SelectedNetwork, this);
                    firstOpen = false;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Validates or filters the entry's text against the Wi-Fi password pattern on
                // every change. The sender is assumed to be an Entry; any error is logged.
                Others.PatternChecker.CheckWithPatrern((Xamarin.Forms.Entry)sender, e, Others.PatternChecker.StandartPattens.WiFiPassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        /// <summary>
        /// Re-runs the permission check on tap, passing false instead of the first-appearance value
        /// true.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await WiFiFormsViewModel.CheckPermisions(false, viewModel, viewModel.CurrentNetwork, viewModel.SelectedNetwork, this);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        public IxleNo.AddedDevice.Groups DeviceGroup { get; set; }
        public bool PageIsOpen { get; set; }
        Views.ContentViews.WiFiFormView IWiFiPage.WiFiFormView { get; set; }
        public bool PageIsCreated { get; set; }
        public InHomeNetworkPagePageViewModel viewModel { get; set; }
        Timer Timer { get; set; }
        public Views.ContentViews.WiFiFormView WiFiFormView { get; }
        public Views.ContentViews.CheckWiFiView CheckWiFiView { get; set; }
        public IxleNo.Device.TypeDevice TypeDevice { get; set; }
    }

}
