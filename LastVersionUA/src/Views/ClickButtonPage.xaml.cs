/*
 * Runs the first step of adding a device. When the user taps the next button, the phone joins
 * SetupModeNetwork and DeviceSearcher looks for the device; if either fails, the flow pushes a
 * home-network page and searches again. A found device is checked against the group chosen
 * earlier, then sent to setup-mode or home-network configuration, or the user is sent back.
 * App.ClickControl blocks repeated taps, App.WiFiManager handles networks, and SecondConnection
 * polls the public SsidIsFinded property. CurrentDevice goes to the searcher and then to the next
 * page.
 */
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.OEMClientsConfigs;
using LastVersionUA.Others;
using LastVersionUA.Services;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.ViewModels;

using NLog;
using static IxleNo.AddedDevice;
using static IxleNo.Device;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WifiManager = LastVersionUA.Services.WiFiManager;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClickButtonPage : ContentPage, IStandartPage, ICheckWifiNetwork
    {
		#region -----Private object-----

		private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Static shortcut to the application-wide App.WiFiManager, used to join networks and read
		/// the current one.
		/// </summary>
		private static WifiManager WiFiManager { get => App.WiFiManager; }

		public UdpClient uDPClient { get; set; }
        /// <summary>
        /// Static, so every instance of this page shares it; it holds the result of the last
        /// attempt to join SetupModeNetwork.
        /// </summary>
        private static bool flagConnectionWhithDevice { get; set; }
        private TypeConnection TypeConnection { get; set; }
        private bool deviceIsSearched { get; set; }
        private bool udpClientIsCreated { get; set; }

        public NewPasswordWifiPage NewPasswordWifiPage { get; set; }

		// Mode SetupMode ====================================================

		public WiFiNetwork SetupModeNetwork { get; set; } = new WiFiNetwork { Ssid = "Setup mode", Password = "11111111", TypeAuthentification = TypeAuthentification.WPA2 };
        #endregion

        #region -----Public properties-----
        /// <summary>
        /// Lets the permission check in the Appearing handler run on the first appearance only, not
        /// each time the page returns to the top of the stack.
        /// </summary>
        private bool firstOpen = true;

        public ClickButtonViewModel viewModel { get; set; }

        public DeviceViewModel CurrentDevice { get; set; }

		/// <summary>
		/// Set only by the constructor that takes a network; GetNewPasswordWifiPageAsync passes it
		/// on to NewPasswordWifiPage.
		/// </summary>
		public WiFiNetworkViewModel CurrentNetwork { get; }

        public Groups GroupDevice { get; set; }

        #endregion

        #region -----Constructor-----
        public ClickButtonPage(TypeConnection typeConnection, Groups groupDevice, TypeDevice typeDevice = TypeDevice.NoCheckDevice) 
        {
            try
            {
				CustomLogger.Info($"Старт страницы: {nameof(ClickButtonPage)}");

				GroupDevice = groupDevice;

                // Starting device given to DeviceSearcher.SearchDevice; after a successful search
                // its Id, Ip, Group and DeviceType are read to name it and choose the next page.
                CurrentDevice = new DeviceViewModel
                {
                    Name = "No Determinate",
                    Id = BroadCastDevice.Id,
                    DevicePWD = "1111",
                    ProtocolType = 2,

                    InLocalAdded = true
                };
                viewModel = new ClickButtonViewModel();
                viewModel.GroupDevice = groupDevice;
                viewModel.TypeDevice = typeDevice; 
                BindingContext = viewModel;

                TypeConnection = typeConnection;
				InitializeComponent();
                CustomLogger.Info($"Инициализация страницы: {nameof(ClickButtonPage)} прошла успешно");

                // The embedded form's name and password rows are hidden. The page relies on its
                // view model for the permission and WiFi-state flags, and its PaswordIsVisible
                // event updates NextPageIsTrue.
                wifiform.PasswordWiFi_Grid.IsVisible = false;
                wifiform.WiFiName_Grid.IsVisible = false;
                wifiform.viewModel.PaswordIsVisible += ViewModel_PaswordIsVisible;
                wifiform.CallPage = this;
                wifiform.viewModel.TypeConnection = typeConnection;
                // Only this constructor subscribes to Appearing, so ClickButtonPage_Appearing runs
                // the permission check only for pages built this way.
                this.Appearing += ClickButtonPage_Appearing;
            }
            catch (Exception e)
            {
				CustomLogger.Error(e.Message);
			}
        }

        private async void ClickButtonPage_Appearing(object sender, EventArgs e)
        {
			try
			{
                PageIsOpen = true;
				if (firstOpen)
				{
					CustomLogger.Info("Проверка прав на пользование WiFi");
                    // Runs the shared permission check with this page's view model and the form's
                    // networks. firstOpen is cleared only after the check returns, so if it
                    // throws, the check runs again on the next appearance.
                    await WiFiFormsViewModel.CheckPermisions(true, viewModel, wifiform.viewModel.CurrentNetwork, wifiform.viewModel.SelectedNetwork, this);

					firstOpen = false;
				}
			}
			catch (Exception x)
			{

				CustomLogger.Error(x.Message);
			}
		}

        private void ViewModel_PaswordIsVisible()
        {
            // Both flags must be set; for example, geolocation granted but WiFi off gives
            // NextPageIsTrue = false.
            if (wifiform.viewModel.CheckGeolocationAccces && wifiform.viewModel.WiFiState)
            {
                viewModel.NextPageIsTrue = true;
            }
            else
            {
                viewModel.NextPageIsTrue = false;
            }
        }

        /// <summary>
        /// Same setup as the other constructor, but keeps the given network for NewPasswordWifiPage
        /// and does not subscribe to Appearing.
        /// </summary>
        public ClickButtonPage(TypeConnection typeConnection, WiFiNetworkViewModel currentNetwork, Groups groupDevice, TypeDevice typeDevice = TypeDevice.NoCheckDevice)
        {
            try
            {
				CustomLogger.Info($"Старт страницы: {nameof(ClickButtonPage)}");

				GroupDevice = groupDevice;
				this.CurrentNetwork = currentNetwork;
				CurrentDevice = new DeviceViewModel
                {
                    Name = "No Determinate",
                    Id = BroadCastDevice.Id,
                    DevicePWD = "1111",
                    ProtocolType = 2,
                    InLocalAdded = true
                };
                viewModel = new ClickButtonViewModel();
                viewModel.GroupDevice = groupDevice;
                viewModel.TypeDevice = typeDevice;
                BindingContext = viewModel;

                TypeConnection = typeConnection;
                InitializeComponent();
                CustomLogger.Info($"Инициализация страницы: {nameof(ClickButtonPage)} прошла успешно");

                wifiform.PasswordWiFi_Grid.IsVisible = false;
                wifiform.WiFiName_Grid.IsVisible = false;
                wifiform.viewModel.PaswordIsVisible += ViewModel_PaswordIsVisible;
                wifiform.viewModel.TypeConnection = typeConnection;
                wifiform.CallPage = this;
            }
            catch (Exception e)
            {
				CustomLogger.Error(e.Message);
			}
        }
    

        private async void Next_Button_Clicked(object sender, EventArgs e)
        {
			try
			{
                // Shared guard: it is cleared while the process runs so further taps are ignored,
                // and set again on completion or on an exception.
                if (App.ClickControl == true)
                {
                    App.ClickControl = false;
					CustomLogger.Info($"Нажата кнопка ДАЛЕЕ");
					CustomLogger.Info($"WiFi включен, стартует окно загрузки и запуск процеса подключения");

					// Download shows the loading state; ProcessAsync clears it whether it finishes
					// or fails.
					viewModel.Download = true;

                    await ProcessAsync();
                    App.ClickControl = true;
                }
            }
            catch (Exception x)
            {
				CustomLogger.Error(x.Message);
				App.ClickControl = true;
			}
        }

        public bool PageIsOpen { get; set; }

		#endregion

		#region -----AditionalMetods-----

		//Settup Mode ===================================================================

		public IWiFiNetwork CurNetwork => SetupModeNetwork;

        public NewPasswordWifiViewModel.SsidIsFindedStatus SsidIsFinded { get; set; }

        protected override void OnDisappearing()
        {
            PageIsOpen = false;
            base.OnDisappearing();
        }

        private async Task ProcessAsync()
        {
			try
			{
				// Settup Mode
				CustomLogger.Info($"Начало процеса подключения к УСТРОЙСТВУ в режиме Settup Mode");

				// A false result goes straight to the home-network fallback without any search on
				// the setup network.
				flagConnectionWhithDevice = await WiFiManager.ConnectToNetworkAsync(SetupModeNetwork);

				if (flagConnectionWhithDevice == true)
				{				
					await AddedNewDeviceAsync();
				}
				else
				{
					await SecondConnection();
				}	
				
				viewModel.Download = false;
			}
			catch (Exception x2)
			{
				CustomLogger.Error(x2.Message);
                viewModel.Download = false;
			}
		}


        private async Task AddedNewDeviceAsync()
        {
			CustomLogger.Info("Запуск добавления нового устройства");

			// Uses the type chosen in the wizard. These two types are searched with an empty
			// password instead of the default one.
			if (viewModel.TypeDevice == TypeDevice.MX_A_W || viewModel.TypeDevice == TypeDevice.HRW_T_1K)
			{
                CurrentDevice.DevicePWD = "";
			}

			// True leads on to naming the device and GetNextPageAsync; false starts the wait and
			// fallback below.
			var flagPasswordIsCorrect = await DeviceSearcher.SearchDevice(CurrentDevice, false);

            CustomLogger.Info($"Новое устройство добавлено: {flagPasswordIsCorrect}");

            if (flagPasswordIsCorrect)
            {
				CustomLogger.Info("ВЫБРАННОЕ УСТРОЙСТВО на данной странице после получения параметров: " + CurrentDevice.Id + " - IP = " + CurrentDevice.Ip);

				CurrentDevice.Name = OEMS.GetNameTypeDevice(CurrentDevice.Group, CurrentDevice.DeviceType);

                // Checks the type the device reported, not the type chosen in the wizard.
                if (CurrentDevice.DeviceType == TypeDevice.HRW_T_1K)
                {
					CurrentDevice.CloudNotSupport = false;
				}

				CustomLogger.Info($"Смена имени устройства по типу устройства: {CurrentDevice.Id}");

				await GetNextPageAsync();
			}
            else
            {
				// Polls up to 100 times, 100 ms apart (about 10 seconds), and stops as soon as the
				// current SSID equals SetupModeNetwork's.
				for (int i = 0; i < 100 && WiFiManager.GetCurrentNetwork().Ssid != SetupModeNetwork.Ssid; i++)
				{
					await Task.Delay(100);
				}

				if (WiFiManager.GetCurrentNetwork().Ssid != SetupModeNetwork.Ssid)
                {
					await SecondConnection();

                    return;
				}

				// The phone is still on the setup network. On Android the link to it is dropped
				// before the fallback; other platforms go to the fallback as they are.
				if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    App.WiFiManager.AndroidWiFiManager?.DisconectWhithNetwork(this.SetupModeNetwork);
				}

				await SecondConnection();
            }
        }

        private async Task SecondConnection()
        {
			// Re-enabled before navigating, so App.ClickControl is already true while the wait
			// below runs.
			App.ClickControl = true;
			// The pushed page receives this page as a parameter; the loop below waits for
			// SsidIsFinded to reach one of two final values.
			await Navigation.PushAsync(new InHomeNetworkPagePage(TypeConnection.Auto_TCP_IP, this));

			// Polls every 100 ms on a pool thread with no time limit. Only SsidIsFinded or
			// SsidFailed ends the wait, and both lead on to the search.
			await Task.Run(async () =>
			{
				while (SsidIsFinded != NewPasswordWifiViewModel.SsidIsFindedStatus.SsidIsFinded
					&& SsidIsFinded != NewPasswordWifiViewModel.SsidIsFindedStatus.SsidFailed)
				{
					await Task.Delay(100);
				}
			});

			// Resets the status so a later call waits again instead of passing through at once.
			SsidIsFinded = NewPasswordWifiViewModel.SsidIsFindedStatus.SsidIsNotFinded;

			// Tells the searcher which network the device is expected on before the second search.
			DeviceSearcher.WiFiNetwork = SetupModeNetwork;

			var flagPasswordIsCorrect = await DeviceSearcher.SearchDevice(CurrentDevice, false);

			CustomLogger.Info($"Новое устройство добавлено: {flagPasswordIsCorrect}");

			if (flagPasswordIsCorrect)
			{
				CustomLogger.Info("ВЫБРАННОЕ УСТРОЙСТВО на данной странице после получения параметров: " + CurrentDevice.Id + " - IP = " + CurrentDevice.Ip);

				CurrentDevice.Name = OEMS.GetNameTypeDevice(CurrentDevice.Group, CurrentDevice.DeviceType);

				CustomLogger.Info($"Смена имени устройства по типу устройства: {CurrentDevice.Id}");

				await GetNextPageAsync();
			}
			else
			{
				// Both attempts found nothing; after the alert the user stays on this page.
				await DisplayAlertAsync(viewModel.Resources["Error"], viewModel.Resources["Failed_to_set_parameters_for_device"], viewModel.Resources["OK"]);
			}
		}

		/// <summary>
		/// A device whose reported group differs from the group picked in the wizard is rejected
		/// and the user is sent back. A matching device goes to setup-mode configuration for
		/// DirectConnection, and to home-network configuration otherwise.
		/// </summary>
		private async Task GetNextPageAsync()
		{ 
			if(this.CurrentDevice.Group != this.GroupDevice)
            {
				// Exactly two entries in DeviceNameList selects the one-device wording; any other
				// count uses the general text.
				if (App.OEMConfigApp.DeviceNameList.Count == 2)
				{
					await DisplayAlertAsync(viewModel.Resources["Error"], viewModel.Resources["This_device_is_not_supported_by_this_application_one_device"], viewModel.Resources["OK"]);
				}
				else
				{
					await DisplayAlertAsync(viewModel.Resources["Error"], viewModel.Resources["This_device_is_not_supported_by_this_application"], viewModel.Resources["OK"]);
				}

				await GetCheckTypePageAsync();
			}
            else
            {
				if (TypeConnection == TypeConnection.DirectConnection)
				{
					await GetSettupModePageAsync();
				}
				else
				{
					await GetNewPasswordWifiPageAsync();
				}
			}
        }

		#endregion


		#region -----Navigation_method'-----
		private async Task GetCheckTypePageAsync()
		{
			try
			{
				// Переход на предыдущую страницу для возможности смены типа устройства

				CustomLogger.Info($"Сообщение: Данное устройство не соответсвует типу устройства выбраному ранее, уточните тип Вашего устройства и повторите попытку");

				// For TypeConnection.wifi, one page is popped. Otherwise two pages are popped
				// through Shell, the first without animation, to go back one step further.
				if (this.TypeConnection == TypeConnection.wifi)
				{
					await Navigation.PopAsync();
				}
				else
				{
					await Shell.Current.Navigation.PopAsync(false);
					await Shell.Current.Navigation.PopAsync();
				}

            }
			catch (Exception x)
			{
				CustomLogger.Error(x.Message);
			}
		}

        private async Task GetNewPasswordWifiPageAsync()
        {
			try
			{
				CustomLogger.Info($"Переход на страницу: NewPasswordWifiPage, переданное УСТРОЙСТВО: {CurrentDevice.Name}, переданная сеть WiFi: {this.CurrentNetwork.Ssid}");
				// Kept in the public NewPasswordWifiPage property before pushing, so this page
				// keeps a reference to the instance.
				NewPasswordWifiPage = new NewPasswordWifiPage(this.CurrentDevice, this.CurrentNetwork);
				await Navigation.PushAsync(NewPasswordWifiPage);
			}
			catch (Exception x)
			{
				CustomLogger.Error(x.Message);
			}
		}

        private async Task GetSettupModePageAsync()
        {
			try
			{
				// On the setup-mode page the device is shown under its Id rather than the
				// type-based name set earlier.
				CurrentDevice.Name = CurrentDevice.Id;

				await Navigation.PushAsync(new SettupModePage(CurrentDevice));
			}
			catch (Exception x)
			{
				CustomLogger.Error(x.Message);
			}
		}

		private async Task DisplayAlertAsync(string v1, string v2, string v3)
		{
			try
			{
				CustomLogger.Info($"Сообщение: Данное устройство не соответсвует типу устройства выбраному ранее, уточните тип Вашего устройства и повторите попытку");

				await DisplayAlert(v1, v2, v3);
			}
			catch (Exception x)
			{
				CustomLogger.Error(x.Message);
			}
		}
		private async Task GetStartedPageAsync()
		{
			try
			{
				CustomLogger.Error($"Сообщение: Данное устройство не соответсвует типу устройства выбраному ранее, уточните тип Вашего устройства и повторите попытку");

				await Navigation.PopToRootAsync();
			}
			catch (Exception x2)
			{
				CustomLogger.Error(x2.Message);
			}
		}

		#endregion

		/// <summary>
		/// Sets PageIsOpen on each appearance; OnDisappearing clears it again.
		/// </summary>
		protected override void OnAppearing()
		{
			PageIsOpen = true;
			base.OnAppearing();
		}
	}
}
