/*
 * Holds two bindable flags, Activated and NoSurchDevicesActivated, for a search status view; each
 * raises a change notification only when its value actually changes.
 */
namespace LastVersionUA.ViewModels
{
    public class SearchViewModel : ViewModelBase
    {
        /// <summary>
        /// A plain settable reference to the search page; nothing here reads it.
        /// </summary>
        public Views.SearchAllDeviceInHomeNetworkPage callPage { get; set; }

        private bool activated;
        private bool noSurchDevicesActivated;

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
                    OnPropertyChanged("Activated");
                }
            }
        }

        public bool NoSurchDevicesActivated
        {
            get
            {
                return noSurchDevicesActivated;
            }
            set
            {
                if (noSurchDevicesActivated != value)
                {
                    noSurchDevicesActivated = value;
                    OnPropertyChanged("NoSurchDevicesActivated");
                }
            }
        }
    }
}
