/*
 * Collects a device's name, password and cloud-control choice for a chosen Wi-Fi network, and
 * wires the page's XAML controls to a NewPasswordWifiViewModel created in the constructor. The
 * constructor builds and binds the view model, loads the XAML, and only then configures the
 * controls, because StartedInitialization reads the named XAML fields. While the page is shown, a
 * background loop checks the Wi-Fi state every 200 ms. Unless NoCheckConnect is set, the loop
 * leaves the page with an alert once Wi-Fi is off or the current SSID differs from ControlNetwork.
 * PageIsOpen is the flag that starts and stops this loop.
 */
using LastVersionUA.Others;
using LastVersionUA.ViewModels;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Extensions;
using System.Threading.Tasks;
using LastVersionUA.Models;

using LastVersionUA.Services;
using LastVersionUA.Views.ContentViews;
using System.Net.Sockets;
using static Xamarin.Essentials.Permissions;
using LastVersionUA.Interfaces;
using LastVersionUA.Services.Interfaces;
using Xamarin.Essentials;

namespace LastVersionUA.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewPasswordWifiPage : ContentPage, IStandartPage
    {
        #region Property
        private Services.WiFiManager WiFiManager => App.WiFiManager;
        public bool disableConnectivityChanged { get; set; } = false;
        public MainEntryView DeviceName_entry { get; set; }
        public MainEntryView WiFiName_entry { get; set; }
        public MainEntryView DevicePassword_entry { get; set; }
        public NewPasswordWifiViewModel viewModel { get; set; }
        public CheckBox CloudControl_CheckBox { get; set; }
        public bool WiFiisEnabled { get; set; }
        public WiFiNetwork ControlNetwork { get; set; }
        public bool PageIsOpen { get; set; }
        public bool NoCheckConnect { get; set; }
        private Logger CustomLogger = LogManager.GetCurrentClassLogger();
        #endregion

        public NewPasswordWifiPage(DeviceViewModel currentDevice, WiFiNetworkViewModel currentNetwork)
        {
			try
			{
				CustomLogger.Info("Старт страницы: " + GetType().Name);

                // The view model gets a reference to this page, and it is created before
                // BindingContext is set so that XAML bindings resolve against it.
                viewModel = new NewPasswordWifiViewModel(this, currentNetwork) { CurrentDevice = currentDevice};

				this.BindingContext = viewModel;

                // Must run before StartedInitialization, which copies the generated fields such as
                // deviceName_entry into the public properties.
                InitializeComponent();

				StartedInitialization();
            }
			catch (Exception ex)
			{
                CustomLogger.Error(ex.Message);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The polling runs on a thread-pool task, so any UI work it triggers goes through
			// MainThread in DisableProzes.
			Task.Run(async () =>
			{
				PageIsOpen = true;
				// Ends when OnDisappearing clears PageIsOpen, or right after one lost connection
				// is handled, so the alert is raised at most once per appearance.
				while (PageIsOpen)
				{
					try
					{
						WiFiisEnabled = WiFiManager.GetState();
						// The page leaves when Wi-Fi is off or the SSID no longer matches
						// ControlNetwork. NoCheckConnect suppresses leaving without stopping the
						// loop.
						if (!WiFiisEnabled || ControlNetwork.Ssid != WiFiManager.GetCurrentNetwork().Ssid)
						{
							if (!NoCheckConnect)
							{
								DisableProzes();
								PageIsOpen = false;
							}
						}
						await Task.Delay(200);
					}
					catch (Exception ex)
					{
                        CustomLogger.Error(ex.Message);
					}
				}
			});
		}
		private void DisableProzes()
		{
			viewModel.Download = false;
			// The alert and PopAsync are posted to the main thread because this method is called
			// from the polling task.
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					CustomLogger.Info($"{viewModel.Resources["Lost_communication_with_the_device"]}, возврат к странице ClickButtonPage");
					await DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["Lost_communication_with_the_device"], viewModel.Resources["OK"]);

					// Runs only after the alert is dismissed, returning to the previous page on
					// the navigation stack.
					await Navigation.PopAsync();
				}
				catch (Exception ex)
				{
                    CustomLogger.Error(ex.Message);
				}
			});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops the polling loop, and a later OnAppearing starts a new one.
			PageIsOpen = false;
		}

		#region Methods
		private void StartedInitialization()
		{
			try
			{
				// This is the network the page expects to stay connected to, and the polling loop
				// compares its Ssid with the current network's Ssid.
				ControlNetwork = new WiFiNetwork() { Ssid = "Setup mode", Password = "11111111", TypeAuthentification = TypeAuthentification.WPA2 };

				CustomLogger.Info("Инициализация старницы: " + GetType().Name + " прошла успешно");

				#region Property_Default

				// DeviceName_entry
				DeviceName_entry = deviceName_entry;
				DeviceName_entry.MainCustomEntry.Text = viewModel.CurrentDevice.Name;
				DeviceName_entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("SpeedVentilator.svg");
				DeviceName_entry.FirstImage.ColorLine = (Color)Xamarin.Forms.Application.Current.Resources["IconColor"];
				DeviceName_entry.MainCustomEntry.ReturnType = ReturnType.Next;
				DeviceName_entry.MainCustomEntry.MaxLength = 32;

				// The placeholder shows the localized value inside the "1-{0}" format, so a
				// resource value of 32 displays as 1-32.
				Binding bindingDevice = new Binding { Source = viewModel, Path = "Resources[CountSymbolDeviceName]", StringFormat = "1-{0}" };
				DeviceName_entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, bindingDevice);


				// WiFiName_entry
				WiFiName_entry = wiFiName_entry;
				WiFiName_entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("WiFi.svg");
				WiFiName_entry.MainCustomEntry.ReturnType = ReturnType.Next;
				// The SSID field is read-only and filled from the network passed to the
				// constructor.
				WiFiName_entry.MainCustomEntry.IsEnabled = false;
				WiFiName_entry.MainCustomEntry.MaxLength = 64;
				WiFiName_entry.MainCustomEntry.Text = viewModel.CurrentNetwork.Ssid;


				// DevicePassword_entry
				DevicePassword_entry = devicePassword_entry;
				DevicePassword_entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("BlockLogo.svg");
				DevicePassword_entry.PasswordStacLayout.IsVisible = true;
				DevicePassword_entry.PasswordStacLayout.IsEnabled = true;
				DevicePassword_entry.MainCustomEntry.ReturnCommand = viewModel.ReturnButtonCommand;
				DevicePassword_entry.MainCustomEntry.MaxLength = 8;
                // GVU and GVU_2023 devices start with an empty password, and every other device
                // type gets preset text.
                if(viewModel.CurrentDevice.DeviceType == IxleNo.Device.TypeDevice.GVU || viewModel.CurrentDevice.DeviceType == IxleNo.Device.TypeDevice.GVU_2023)
                {
				    DevicePassword_entry.MainCustomEntry.Text = "";
                }
                else
                {
				    DevicePassword_entry.MainCustomEntry.Text = "1111";
				}
				// The handler is attached after the initial text is set, so that preset value is
				// not passed through the pattern check.
				DevicePassword_entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;

				Binding binding1 = new Binding { Source = viewModel, Path = "Resources[CountSymbolDevicePWD]" };
				DevicePassword_entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, binding1);

				// CloudControl_CheckBox
				CloudControl_CheckBox = cloudControl_CheckBox;
                // The cloud-control section is hidden for the same two device types that get an
                // empty starting password.
                if (viewModel.CurrentDevice.DeviceType == IxleNo.Device.TypeDevice.GVU || viewModel.CurrentDevice.DeviceType == IxleNo.Device.TypeDevice.GVU_2023)
                {
					cloud_StackLayout.IsVisible = false;
                }


                #endregion
            }
            catch (Exception ex)
			{
				CustomLogger.Error(ex.Message);
			}
		}

		private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Checks each edit of the password entry against the DevicePassword pattern. The
				// cast to Entry holds because only MainCustomEntry is subscribed to this handler.
				PatternChecker.CheckWithPatrern((Entry)sender, e, PatternChecker.StandartPattens.DevicePassword );
			}
			catch (Exception ex)
			{
                CustomLogger.Error(ex.Message);
			}
		}

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Each tap on the recognizer's element flips the checkbox state.
			cloudControl_CheckBox.IsChecked = !cloudControl_CheckBox.IsChecked;
		}

        #endregion
    }
}
