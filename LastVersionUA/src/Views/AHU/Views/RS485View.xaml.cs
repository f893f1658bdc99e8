/*
 * Shows an RS485 settings view bound to a new BaseAHUViewModel, and sends a read/write command
 * through BaseModelDevice only after the user confirms a prompt.
 */
using System;
using System.Threading.Tasks;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microcharts;
using ColorPicker;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.Views;

namespace LastVersionUA.Views.AHU.Views
{
    public partial class RS485View : ContentView, IVentoView
    {
        public RS485View()
        {

            // Field initializers run before the constructor body, so viewModel is already set
            // here, and the XAML loaded next binds against it.
            BindingContext = viewModel;
            InitializeComponent();
        }

        ViewModelBase viewModel = new BaseAHUViewModel();

        /// <summary>
        /// Окно, вызывающее это окно
        /// </summary>
        public BaseDevicePage CallPage { get; set; }

        async void getMasterAddedButton_Clicked(System.Object sender, System.EventArgs e)
        {

            // The prompt appears on BaseModelDevice.CallPage, not this view's CallPage.
            if (await ((Page)BaseModelDevice.CallPage).DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
            {
                // Runs only when the user picks Yes.
                BaseModelDevice.SentReadWriteCommand("");
            }

        }

        public Task InitializeAsync()
        {
            // Completes at once, with nothing to load.
            return Task.CompletedTask;
        }
    }
}
