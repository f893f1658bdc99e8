using LastVersionUA.Services;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Micra.Views;
using System;
using static IxleNo.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.FAN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartView : ContentView, IStandartContentView
    {
        /// <summary>
        /// Assigned in the constructor, so each new StartView replaces it and it refers to the most
        /// recently created instance.
        /// </summary>
        public static StartView Current;

        public BaseDevicePage CallPage { get; set; }

        public StartViewModel viewModel { get; set; }

        /// <summary>
        /// Explicit interface member that returns the same StartViewModel instance to callers that
        /// hold the view as IStandartContentView.
        /// </summary>
        LastVersionUA.Views.Vento.ViewModels.IStartPageViewModel IStandartContentView.viewModel { get => viewModel; }

        public StartView()
        {
            // Builds the StartViewModel, binds it and registers the view in the static Current
            // field, then shows a battery alert through the Shell when the tapped element's
            // handler sees a matching battery value and device type.
            this.viewModel = new StartViewModel();
            // The binding context is set before InitializeComponent, so bindings declared in XAML
            // resolve against viewModel when they are created.
            BindingContext = viewModel;

            InitializeComponent();

            StartView.Current = this;
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // A P_BATTERY of 1 alerts only for iFAN04 or iFAN06, and 2 alerts only for VM3. Any
            // other value or device type shows nothing.
            if (BaseViewModeliFAN.currentVentilator.P_BATTERY == 1)
            {
                if (BaseViewModeliFAN.currentVentilator.DeviceType == TypeDevice.iFAN04 || BaseViewModeliFAN.currentVentilator.DeviceType == TypeDevice.iFAN06)
                { await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["MiniAlarm_iFAN"], viewModel.Resources["OK"]); }
            }
            else if (BaseViewModeliFAN.currentVentilator.P_BATTERY == 2)
            {
                if (BaseViewModeliFAN.currentVentilator.DeviceType == TypeDevice.VM3)

                { await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["MiniAlarm_iFAN"], viewModel.Resources["OK"]); }
            }

        }
    }
}
