/*
 * Backs the screen that edits a device's Wi-Fi IP address, subnet mask and gateway, which are kept
 * as plain strings without change notification. Turning Activated on asks the attached
 * EditWiFiIpView to refresh its entries on the main thread.
 */
using LastVersionUA.Models;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System.Windows;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class EditWiFiIpViewModel : BaseViewModelVento
    {
        public EditWiFiIpView CallView { get; set; }

        private bool activated;
        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                if (activated != value)
                {
                    activated = value;
                    // Only the false-to-true transition triggers a refresh. CallView must be
                    // assigned beforehand, because the queued main-thread action calls UpdateEntry
                    // on it.
                    if (activated)
                    {
                        Task.Run(() => {
                            MainThread.BeginInvokeOnMainThread(() => {
                                CallView.UpdateEntry();
                            });
                        });
                    }
                    OnPropertyChanged(nameof(Activated));
                }
            }
        }

        public string P_SetWIFI_IP { get; set; }
        public string P_WIFI_SubnetMASK { get; set; }
        public string P_WIFI_GATEWAY { get; set; }


        public EditWiFiIpViewModel():base()
        {
            
        }
        public IEditIP CallModelView { get; set; }
           
    }
}
