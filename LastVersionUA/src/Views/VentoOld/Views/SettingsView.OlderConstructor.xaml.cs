/*
 * Code-behind for the old Vento settings view. After loading its compiled XAML, it binds to a new
 * SettingsViewModel, which wraps the static device model shared by all these views.
 */
using LastVersionUA.Views.Vento;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Views.VentoOld.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LastVersionUA.Views.VentoOld.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView, IVentoView
    {
        public SettingsView()
        {
            InitializeComponent();
            BindingContext = new SettingsViewModel();
        }
    }
}
