/*
 * A Xamarin.Forms view sets up a Wi-Fi name field and a password field, binding them to a view
 * model's resource strings and its selected network. The constructor creates the view model and
 * binding context, then runs InitializeComponent and copies the named XAML elements into
 * properties before StartedInitialization configures them. StartedInitialization reads those
 * properties, so this order is required. Assigning CallPage raises CallPageUpdate, which hands the
 * page to the view model and hooks its Appearing and Disappearing events. Appearing starts a
 * one-second network polling timer and Disappearing disposes it.
 */
using System;
using System.Threading.Tasks;
using LastVersionUA.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WiFiFormView : ContentView
    {
        /// <summary>
        /// Backing field written only through the CallPage setter.
        /// </summary>
        private Page callPage;

        public delegate void CallPageUpdateDelegate(Page page);

        public event CallPageUpdateDelegate CallPageUpdate;

        public Page CallPage
        {
            get => callPage;
            set
            {
                // Null and repeated assignment of the same page are ignored, so a second
                // assignment of the current page adds no extra Appearing handlers.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        public CheckWiFiView CheckWiFiView { get; set; }

        public ViewModels.WiFiFormsViewModel viewModel { get; }

        public MainEntryView WiFiName_Entry { get; }

        public MainEntryView PasswordWifi_Entry { get; }

        public VisualElement PasswordWiFi_Grid { get; }

        public System.Threading.Timer NetworkTimer { get; set; }

        public VisualElement WiFiName_Grid { get; set; }

        private static Services.WiFiManager WiFiManager => App.WiFiManager;

        public Interfaces.ICheckWifiNetwork CheckWifiNetwork { get; set; }

        public Label WiFiName_Label { get; set; }

        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        public WiFiFormView()
        {

            // BindingContext is set before InitializeComponent, so bindings declared in XAML
            // resolve against the view model as soon as they are created.
            viewModel = new ViewModels.WiFiFormsViewModel(this);
            BindingContext = viewModel;

            InitializeComponent();

            // The x:Name fields exist only after InitializeComponent, and StartedInitialization
            // dereferences these properties.
            WiFiName_Label = wiFiName_Label;
            WiFiName_Entry = wiFiName_Entry;
            PasswordWifi_Entry = passwordWifi_Entry;
            PasswordWiFi_Grid = passwordWiFi_Grid;
            WiFiName_Grid = wiFiName_Grid;
            StartedInitialization();

            // Subscribed last, so only CallPage assignments made after construction reach the
            // handler.
            CallPageUpdate += WiFiFormView_CallPageUpdate;
        }

        private void WiFiFormView_CallPageUpdate(Page page)
        {
            // Reads the field instead of the argument; both hold the same page because the setter
            // assigns before invoking.
            viewModel.CallPage = callPage;
            callPage.Appearing += CallPage_Appearing;
            callPage.Disappearing += CallPage_Disappearing;
        }

        private void CallPage_Disappearing(object sender, System.EventArgs e)
        {
            // Disposal runs on a pool thread, and failures are logged rather than rethrown.
            Task.Run(() => { try { NetworkTimer?.Dispose(); } catch (Exception ex) { CustomLogger.Error(ex.Message); } });
        }

        private void CallPage_Appearing(object sender, System.EventArgs e)
        {
            // A due time of 0 and a period of 1000 ms run GetNetworkInformation at once and then
            // every second on pool threads. Each appearance replaces NetworkTimer with a new
            // timer.
            Task.Run(() => { try { NetworkTimer = new System.Threading.Timer(viewModel.GetNetworkInformation,null,0,1000);} catch (Exception ex) { CustomLogger.Error(ex.Message); } });
        }

        private void StartedInitialization()
        {
            WiFiName_Entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("WiFi.svg");
            Binding binding = new Binding
            {
                Source = viewModel,
                Path = "Resources[CountSymbolSsid]"
            };
            // The placeholder follows the view model's Resources indexer entry for
            // CountSymbolSsid.
            WiFiName_Entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, binding);


            //for changing name
            Binding networkNameBinding = new Binding
            {
                Source = viewModel.SelectedNetwork,
                Path = "Name"
            };
            // The binding source is the SelectedNetwork object held at this moment, so the text
            // follows that object's Name.
            WiFiName_Entry.MainCustomEntry.SetBinding(Entry.TextProperty, networkNameBinding);
            // The name cannot be typed here; it changes only through the binding after the tap
            // below.
            WiFiName_Entry.MainCustomEntry.IsEnabled = false;

            //for showing arrow
            WiFiName_Entry.TwoImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("arrow.svg");
            WiFiName_Entry.TwoImage.Rotation = 90;
            WiFiName_Entry.TwoImage.WidthRequest = 15;
            WiFiName_Entry.TwoImage.HeightRequest = 15;


            WiFiName_Entry.PasswordStacLayout.IsVisible = true;
            // Caps the network name at 32 characters.
            WiFiName_Entry.MainCustomEntry.MaxLength = 32;

            WiFiName_Entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;

            // The tap is attached to the surrounding stack layout because the disabled entry does
            // not take input.
            TapGestureRecognizer Tap = new TapGestureRecognizer { Command = viewModel.OpenWiFiCheckCommand };
            WiFiName_Entry.MainStackLayout.GestureRecognizers.Add(Tap);


            PasswordWifi_Entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");

            PasswordWifi_Entry.MainCustomEntry.IsPassword = true;
            // The chained assignment first sets IsEnabled and then IsVisible, both to true.
            PasswordWifi_Entry.PasswordStacLayout.IsVisible = PasswordWifi_Entry.PasswordStacLayout.IsEnabled = true;

            Binding PasswordWifiBinding = new Binding
            {
                Source = viewModel,
                Path = "Resources[CountSymbolWiFiPassword]"
            };
            PasswordWifi_Entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, PasswordWifiBinding);

            Binding PasswordWifiTextBinding = new Binding
            {
                Source = viewModel.SelectedNetwork,
                Path = "Password",
                Mode = BindingMode.TwoWay
            };
            // Two-way mode writes the typed password back to SelectedNetwork.Password.
            PasswordWifi_Entry.MainCustomEntry.SetBinding(Entry.TextProperty, PasswordWifiTextBinding);
            PasswordWifi_Entry.MainCustomEntry.ReturnCommand = viewModel.ReturnButtonCommand;



            PasswordWifi_Entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;
        }

      

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Both entries are checked with the WiFiPassword pattern. A failed check or cast
                // is logged and does not propagate.
                LastVersionUA.Others.PatternChecker.CheckWithPatrern((Entry)sender, e, LastVersionUA.Others.PatternChecker.StandartPattens.WiFiPassword);
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message); }
        }  
        

        private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                LastVersionUA.Others.PatternChecker.CheckWithPatrern((Entry)sender, e, LastVersionUA.Others.PatternChecker.StandartPattens.WiFiPassword);
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message); }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Passes false along with the view model, both networks and the current CallPage
                // to the static permission check.
                await ViewModels.WiFiFormsViewModel.CheckPermisions(false, viewModel, viewModel.CurrentNetwork, viewModel.SelectedNetwork, CallPage);
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message); }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the catch sees only exceptions thrown
                // before OpenSettingsAsync returns.
                WiFiManager.OpenSettingsAsync();
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message); }
        }
    }
}
