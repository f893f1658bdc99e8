/*
 * Holds a single bindable Activated flag, and setting it raises a property-change notification
 * only when the value actually differs.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.ContentViews;
using Xamarin.Essentials;

namespace LastVersionUA.Views
{
    public class WiFiDownloadViewModel : ViewModelBase
    {
        private bool activated;
        public bool Activated
        {
            get => activated;
            set
            {
                if (activated != value)
                {
                    activated = value;
                    OnPropertyChanged(nameof(Activated));
                }
            }
        }
    }
}
