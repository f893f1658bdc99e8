/*
 * Shows and edits the unit's Wi-Fi settings. InitializeAsync clears the checked flag and listens
 * to the shared device. Once the flag is true and LastReceiveParametrs changes, the handler copies
 * mode, password and addresses into the view model a single time and enables Apply. IP_Tapped
 * hands the addresses to the EditWiFiIp editor, and Apply_Clicked packs the view model's values
 * into one write command.
 */
using LastVersionUA.Resources;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.ContentViews;
using NLog;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Device.Views
{
    public partial class WiFiSettingsView : ContentView, Vento.Views.IVentoView
    {
        #region Events
        public delegate void CallPageUpdateDelegate(Page page);
        #endregion

        #region Static Field
        static Logger CustomLogger = LogManager.GetCurrentClassLogger();
        #endregion

        public BaseDevicePage CallPage { get; set; }

        readonly Vento.ViewModels.WiFiViewModel viewModel;

        public WiFiSettingsView()
        {
            // The view model and the static CallView link are in place before InitializeComponent
            // builds the XAML.
            BindingContext = viewModel = new Vento.ViewModels.WiFiViewModel();
            Vento.ViewModels.WiFiViewModel.CallView = this;
            InitializeComponent();
        }

        /// <summary>
        /// The form takes the unit's settings once a reply carrying them has been read through
        /// (the next reply begins); Apply is enabled from then on.
        /// </summary>
        public System.Threading.Tasks.Task InitializeAsync()
        {
            Vento.ViewModels.WiFiViewModel.WiFiSettingIsChecked = false;
            // Removing before adding keeps repeated InitializeAsync calls from attaching the
            // handler twice.
            viewModel.CurrentVentilator.PropertyChanged -= Unit_Answered;
            viewModel.CurrentVentilator.PropertyChanged += Unit_Answered;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        void Unit_Answered(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "LastReceiveParametrs" || !Vento.ViewModels.WiFiViewModel.WiFiSettingIsChecked)
                return;
            var unit = viewModel.CurrentVentilator;
            // Unsubscribes at once, so later replies no longer overwrite the form.
            unit.PropertyChanged -= Unit_Answered;
            viewModel.ClientEnabled = unit.P_WIFI_MODE == IxleNo.BGCP.CLIENT;
            viewModel.PasswordAccentPoint = unit.P_WIFI_PWD;
            viewModel.CurWIGIIP = unit.P_SetWIFI_IP;
            viewModel.SubnetMask = unit.P_WIFI_SubnetMASK;
            viewModel.WIFIIP = unit.P_WIFI_GATEWAY;
            viewModel.ApplyIsEnabled = true;
        }

        void IP_Tapped(object sender, System.EventArgs e)
        {
            // CallModelView points the editor back at this view model, and the three addresses are
            // copied in before it is activated.
            EditWiFiIp.viewModel.CallModelView = viewModel;
            EditWiFiIp.viewModel.P_SetWIFI_IP = viewModel.CurWIGIIP;
            EditWiFiIp.viewModel.P_WIFI_SubnetMASK = viewModel.SubnetMask;
            EditWiFiIp.viewModel.P_WIFI_GATEWAY = viewModel.WIFIIP;
            EditWiFiIp.viewModel.Activated = true;
        }

        /// <summary>
        /// Writes mode, password and addresses, then has the unit apply them (A0).
        /// </summary>
        void Apply_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                string Ip(byte code, string ip) => IxleNo.Device.GetLongParametr(code, new string(System.Array.ConvertAll(GetIp(ip), b => (char)b)));
                BaseModelDevice.SentReadWriteCommand("\u0094" + (char)(viewModel.ClientEnabled ? IxleNo.BGCP.CLIENT : IxleNo.BGCP.AP)
                    + IxleNo.Device.GetLongParametr(IxleNo.BGCP.P_WIFI_PWD, IxleNo.BGCP.GetWiFiInfo(viewModel.PasswordAccentPoint))
                    + Ip(IxleNo.BGCP.P_SetWIFI_IP, viewModel.CurWIGIIP) + Ip(IxleNo.BGCP.P_WIFI_SubnetMASK, viewModel.SubnetMask)
                    + Ip(IxleNo.BGCP.P_WIFI_GATEWAY, viewModel.WIFIIP) + "\u00A0\u0001");
            }
            catch (System.Exception ex)
            {
                // An address that IPAddress.Parse rejects arrives here as a FormatException, and
                // only the log records it.
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// The four bytes of a dotted IPv4 address ("192.168.4.1" gives 192, 168, 4, 1).
        /// </summary>
        public static byte[] GetIp(string ip) => System.Net.IPAddress.Parse(ip).GetAddressBytes();
    }
}
