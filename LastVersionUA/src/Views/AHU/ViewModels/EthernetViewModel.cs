/*
 * Holds the network values edited on the AHU Ethernet screen: a client-enabled flag, an IP
 * address, a subnet mask and a second IP address. Each one raises PropertyChanged only when its
 * value changes. They default to a 192.168.0.x pair with a /24 mask. WiFiSettingIsChecked is
 * static and raises no notification, so it is shared across instances and bindings do not see its
 * changes.
 */
using Xamarin.Forms;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using IxleNo;

namespace LastVersionUA.Views.AHU.ViewModels
{
    public class EthernetViewModel : BaseAHUViewModel,IEditIP
    {
        /// <summary>
        /// The backing members are private auto-properties rather than fields. Setting them
        /// directly skips notification.
        /// </summary>
        private bool clientEnabled { get; set; }
        public bool ClientEnabled
        {
            get => clientEnabled;
            set
            {
                if (ClientEnabled != value)
                {
                    clientEnabled = value;
                    OnPropertyChanged(nameof(ClientEnabled));
                }
            }
        }

        private string wIFIIP { get; set; } = "192.168.0.1";
        public string WIFIIP
        {
            get => wIFIIP;
            set
            {
                if (wIFIIP != value)
                {
                    wIFIIP = value;
                    OnPropertyChanged(nameof(WIFIIP));
                }
            }
        }

        private string subnetMask { get; set; } = "255.255.255.0";
        public string SubnetMask 
        {
            get => subnetMask;
            set
            {
                if (subnetMask != value)
                {
                    subnetMask = value;
                    OnPropertyChanged(nameof(SubnetMask));
                }
            }
        }

        private string curWIGIIP { get; set; } = "192.168.0.2";
        public string CurWIGIIP
        {
            get => curWIGIIP;
            set
            {
                if (curWIGIIP != value)
                {
                    curWIGIIP = value;
                    OnPropertyChanged(nameof(CurWIGIIP));
                }
            }
        }



        public static bool WiFiSettingIsChecked { get; set; } = false;

    }
}
