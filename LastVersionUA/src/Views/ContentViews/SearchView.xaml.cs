/*
 * Runs a device search from a content view bound to its own SearchViewModel, but only while a
 * Wi-Fi connection profile is present; otherwise it shows a localized alert through the view
 * model's callPage.
 */
using LastVersionUA.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchView : ContentView
    {
        public SearchViewModel viewModel { get; set; }

        public SearchView()
        {
            viewModel = new SearchViewModel();
            BindingContext = viewModel;
            InitializeComponent();
        }

        private async void getMasterAddedButton_Clicked(object sender, EventArgs e)
        {
            // Passes whenever Wi-Fi is any one of the active profiles, even alongside cellular.
            if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                viewModel.Activated = true;
                viewModel.NoSurchDevicesActivated = false;
                await viewModel.callPage.viewModel.SearchDeviceAsync();
                // Runs only after the awaited search finishes; if SearchDeviceAsync throws, this
                // call is skipped.
                viewModel.callPage.EndSeacrh();
            }
            else
            {
                await viewModel.callPage.DisplayAlert(viewModel.Resources["Attention_Allert"] as string, viewModel.Resources["YouNotInWiFiNetwork_Allert"] as string, viewModel.Resources["OK"] as string);
            }
        }
    }
}
