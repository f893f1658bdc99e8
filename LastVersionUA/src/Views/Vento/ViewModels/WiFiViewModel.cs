/*
 * Holds bindable Wi-Fi settings for a settings screen. These are the access-point address, subnet
 * mask, current address and password strings, plus client and apply flags, and each raises
 * PropertyChanged under its own name only when the new value differs. CallView and
 * WiFiSettingIsChecked are static, so every instance and any other code share one value of each.
 */
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Device.Views;
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using LastVersionUA.Models;
using LastVersionUA.Views.Vento.Views;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class WiFiViewModel : BaseDeviceViewModel, IEditIP
    {

        /// <summary>
        /// These private auto-properties are the backing stores for the public address properties.
        /// They start with fixed default strings, so the screen shows values before anything is
        /// assigned.
        /// </summary>
        private string wIFIIP { get; set; } = "192.168.0.1";
        private string subnetMask { get; set; } = "255.255.255.0";
        private string curWIGIIP { get; set; } = "192.168.0.2";

        private bool clientEnabled;
        private bool applyIsEnabled;
        private string passwordAccentPoint;

        public bool ClientEnabled
        {
            get { return clientEnabled; }
            set
            {
                // The check goes through the property getter, which returns the field, so it
                // behaves like the other setters.
                if (ClientEnabled != value)
                {
                    clientEnabled = value;
                    OnPropertyChanged("ClientEnabled");
                }
            }
        }
        public bool ApplyIsEnabled
        {
            get { return applyIsEnabled; }
            set
            {
                if (applyIsEnabled != value)
                {
                    applyIsEnabled = value;
                    OnPropertyChanged("ApplyIsEnabled");
                }
            }
        }

        public string WIFIIP
        {
            get { return wIFIIP; }
            set
            {
                if (wIFIIP != value)
                {
                    wIFIIP = value;
                    OnPropertyChanged("WIFIIP");
                }
            }
        }
        public string SubnetMask
        {
            get { return subnetMask; }
            set
            {
                if (subnetMask != value)
                {
                    subnetMask = value;
                    OnPropertyChanged("SubnetMask");
                }
            }
        }
        public string CurWIGIIP
        {
            get { return curWIGIIP; }
            set
            {
                if (curWIGIIP != value)
                {
                    curWIGIIP = value;
                    OnPropertyChanged("CurWIGIIP");
                }
            }
        }

        public string PasswordAccentPoint
        {
            get { return passwordAccentPoint; }
            set
            {
                // Assigning an equal string again raises nothing; null and empty count as
                // different values.
                if (passwordAccentPoint != value)
                {
                    passwordAccentPoint = value;
                    OnPropertyChanged("PasswordAccentPoint");
                }
            }
        }

        public WiFiNetworkViewModel SelectedNetwork { get; }

        public WiFiNetworkViewModel CurrentNetwork { get; }

        public WiFiViewModel()
        {

        }

        /// <summary>
        /// This is static, so setting it from one instance replaces it for every other.
        /// </summary>
        public static WiFiSettingsView CallView { get; set; }

        public static bool WiFiSettingIsChecked { get; set; }

    }
}
