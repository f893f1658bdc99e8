/*
 * A device-configuration page bound to a SettupModeViewModel, which is given both the device and
 * this page. The constructor sets up the bindings and prepares the Wi-Fi name and password entries
 * and the pickers. While the page is shown, a background loop checks every 200 ms that Wi-Fi is on
 * and connected to the "Setup mode" network. If that check fails and NoCheckConnect is false, the
 * page shows an alert and navigates back. PageIsOpen is shared between the UI thread and that
 * loop; OnDisappearing clears it to end the loop.
 */
using LastVersionUA.Others;
using LastVersionUA.Services;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
  // Learn more about making custom code visible in the Xamarin.Forms previewer
  // by visiting https://aka.ms/xamarinforms-previewer

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SettupModePage : ContentPage, IStandartPage
  {
    NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
    static WiFiManager WiFiManager => App.WiFiManager;
    public bool WiFiisEnabled { get; set; }
    public Models.WiFiNetwork ControlNetwork { get; set; }
    /// <summary>
    /// When true, the polling loop keeps running but never closes the page after losing the
    /// connection.
    /// </summary>
    public bool NoCheckConnect { get; set; } = false;
    public SettupModeViewModel ViewModel { get; set; }
    /// <summary>
    /// Pause in milliseconds between polls.
    /// </summary>
    const int DelayTime = 200;
    /// <summary>
    /// Loop condition for the background poll; it is cleared on disappearing or after the first
    /// lost connection.
    /// </summary>
    public bool PageIsOpen { get; set; }
    public SettupModePage(ViewModels.DeviceViewModel currentDevice)
    {
      try
      {
        CustomLogger.Info("Старт страницы: " + nameof(SettupModePage));
        ViewModel = new SettupModeViewModel(currentDevice, this);
        BindingContext = ViewModel;
        InitializeComponent();
        // Uses controls created by InitializeComponent, so it must run after that call.
        StartedInitialization(currentDevice);
      }
      catch (Exception exp)
      {
        CustomLogger.Error(exp.Message);
      }
    }
    private void StartedInitialization(ViewModels.DeviceViewModel currentDevice)
    {
      try
      {
        // The Ssid here is what the polling loop compares against the current network.
        ControlNetwork = new Models.WiFiNetwork() { Ssid = "Setup mode", Password = "11111111", TypeAuthentification = Interfaces.TypeAuthentification.WPA2 };
        ViewModel.WiFiName_entry = wiFiName_entry;
        ViewModel.WiFiName_entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("WiFi.svg");
        // The name entry is read-only and shows the view model's Ssid.
        ViewModel.WiFiName_entry.MainCustomEntry.IsEnabled = false;
        ViewModel.WiFiName_entry.MainCustomEntry.Text = ViewModel.Ssid;
        // Every edit to the password is passed through the Wi-Fi password pattern check.
        wiFiPasword_entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;
        ViewModel.WiFiPasword_entry = wiFiPasword_entry;
        ViewModel.WiFiPasword_entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
        ViewModel.WiFiPasword_entry.PasswordStacLayout.IsVisible = true;
        ViewModel.WiFiPasword_entry.PasswordStacLayout.IsEnabled = true;
        ViewModel.WiFiPasword_entry.MainCustomEntry.ReturnCommand = ViewModel.ReturnButtonCommand;
        ViewModel.WiFiPasword_entry.MainCustomEntry.IsPassword = true;             
        ViewModel.WiFiPasword_entry.MainCustomEntry.MaxLength = 64;
        // The placeholder follows the indexed resource, so it updates whenever Resources changes.
        Binding binding = new Binding() { Source = ViewModel, Path = "Resources[CountSymbolWiFiPassword]" };
        wiFiPasword_entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, binding);
        wiFiPasword_entry.TabIndex = 1;

        // Default selections are set by position in each picker's item list.
        SecurityMode_Picker.SelectedIndex = 3;
        WiFiChanel_Picker.SelectedIndex = 12;
      }
      catch (Exception exp)
      {
        CustomLogger.Error(exp.Message);
      }
    }
    private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        PatternChecker.CheckWithPatrern(((Entry)sender), e, PatternChecker.StandartPattens.WiFiPassword);
      }
      catch (Exception exp)
      {
        CustomLogger.Error(exp.Message);
      }
    }
    protected override void OnAppearing()
    {
      try
      {
        PageIsOpen = true;
        Task.Run(() =>
        {
          while (PageIsOpen)
          {
            try
            {
              WiFiisEnabled = WiFiManager.GetState();
              // Because of short-circuiting, GetCurrentNetwork is queried only when Wi-Fi is
              // enabled.
              if (!WiFiisEnabled || ControlNetwork.Ssid != WiFiManager.GetCurrentNetwork().Ssid)
              {
                if (!NoCheckConnect)
                {
                  DisableProzes();
                  // Ending the loop here means one alert per loss, not a new alert every 200 ms.
                  PageIsOpen = false;
                }
              }
              System.Threading.Thread.Sleep(DelayTime);
            }
            catch (Exception exp)
            {
              CustomLogger.Error(exp.Message);
            }
          }
        });
      }
      catch (Exception exp)
      {
        CustomLogger.Error(exp.Message);
      }
      base.OnAppearing();
    }
    private void DisableProzes()
    {
      // Download is set from the polling thread, while the alert and navigation are sent to the
      // main thread.
      ViewModel.Download = false;
      MainThread.BeginInvokeOnMainThread(async () =>
      {
        try
        {
          CustomLogger.Info(ViewModel.Resources["Lost_communication_with_the_device"] + ", возврат к странице " + nameof(ClickButtonPage));
          await DisplayAlert(ViewModel.Resources["Attention_Allert"], ViewModel.Resources["Lost_communication_with_the_device"], ViewModel.Resources["OK"]);
          // Navigation happens only after the user dismisses the alert.
          await Navigation.PopAsync();
        }
        catch (Exception exp)
        {
          CustomLogger.Error(exp.Message);
        }
      });
    }
    protected override void OnDisappearing()
    {
      try
      {
        // The background loop sees this at its next check, after its current sleep.
        PageIsOpen = false;
      }
      catch (Exception exp)
      {
        CustomLogger.Error(exp.Message);
      }
      base.OnDisappearing();
    }
  }
}
