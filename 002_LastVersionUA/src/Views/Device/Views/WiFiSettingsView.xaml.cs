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
        /// <summary>
        /// Handlers receive the page to be updated.
        /// </summary>
        public delegate void CallPageUpdateDelegate(Page page);
        #endregion

        #region Static Field
        /// <summary>
        /// One logger shared by all instances of this view, named after its class by NLog.
        /// </summary>
        static Logger CustomLogger = LogManager.GetCurrentClassLogger();
        #endregion

        public BaseDevicePage CallPage { get; set; }

        public WiFiSettingsView()
        {
            BindingContext = new Vento.ViewModels.WiFiViewModel();
            InitializeComponent();
        }

        public System.Threading.Tasks.Task InitializeAsync() => System.Threading.Tasks.Task.CompletedTask;

        /// <summary>
        /// The four bytes of a dotted IPv4 address ("192.168.4.1" gives 192, 168, 4, 1).
        /// </summary>
        public static byte[] GetIp(string ip) => System.Net.IPAddress.Parse(ip).GetAddressBytes();
    }
}
