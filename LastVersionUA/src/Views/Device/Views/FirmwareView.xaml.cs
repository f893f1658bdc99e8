/*
 * A Xamarin.Forms content view that creates a BaseDeviceViewModel as its binding context and, on a
 * button click, navigates to a new FirmwareHistoryView through SettingsViewModel.GetNextPage.
 * Setting CallPage raises CallPageUpdate, and the handler subscribed in the constructor copies
 * that page into the view model.
 */
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Device.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirmwareView : ContentView, IVentoView
    {
        public FirmwareView()
        {
            // The binding context is set before InitializeComponent, so the XAML bindings find the
            // view model as soon as they are created.
            viewModel = new BaseDeviceViewModel();
            BindingContext = viewModel;
            InitializeComponent();
            CallPageUpdate += FirmwareView_CallPageUpdate;
        }
        private void FirmwareView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
        }
        public delegate void CallPageUpdateDelegate(Page page);
        public event CallPageUpdateDelegate CallPageUpdate;

        BaseDevicePage callPage = null;
        public BaseDevicePage CallPage
        {
            get { return callPage; }
            set
            {
                // Null values and repeats of the current page are ignored, so the event fires only
                // for a new non-null page.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        BaseDeviceViewModel viewModel { get; }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           

        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            await LastVersionUA.Views.Vento.ViewModels.SettingsViewModel.GetNextPage(new LastVersionUA.Views.AHU.Views.FirmwareHistoryView());

        }
        public Task InitializeAsync()
        {
            // No setup is done here; an already completed task is returned.
            return Task.CompletedTask;
        }
    }
}
