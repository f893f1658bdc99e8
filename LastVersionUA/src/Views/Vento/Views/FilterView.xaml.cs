/*
 * Builds a filter settings panel that picks its view model from the current device's group and
 * binds to it before the XAML loads. Page changes go through CallPage and the CallPageUpdate
 * event, which pass the page on to the view model. A button click asks for confirmation before
 * sending a fixed write command. A slider change sends its integer value as a two-character
 * parameter.
 */
using System;
using System.Threading.Tasks;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterView : ContentView, IVentoView
    {
        public delegate void CallPageUpdateDelegate(Page page);
        public event CallPageUpdateDelegate CallPageUpdate;

        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                // Null or unchanged pages are ignored, so the event only fires on a real change.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }
        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        ViewModelBase viewModel { get; set; }
        public FilterView()
        {
            if (BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.FreshboxGroup)
                viewModel = new BaseViewModelMicra();
            else if (BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.AHUGroup)
                viewModel = new BaseAHUViewModel();
            else if (BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.BreezyGroup)
                viewModel = new BaseViewModelBreezy();
            else
                viewModel = new BaseViewModelVento();
            
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against the chosen view model.
            BindingContext = viewModel;
            InitializeComponent();
            CallPageUpdate += FilterView_CallPageUpdate;          
        }
        private void FilterView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // DisplayAlert returns true only when the "Yes" button is chosen, so "No" sends
                // nothing.
                if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                {
                    BaseModelDevice.SentWriteCommand("e\u0001");
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // Slider changes are written only while this flag is true.
                if (BaseModelDevice.currentVentilator.Flag_check_Click == true)
                {
                    // The fraction is dropped, and the value is split into low and high bytes. For
                    // example, 300 gives B1 = 44 and B2 = 1. Bits above 16 are lost.
                    int Value = (int)e.NewValue;
                    Byte B1 = (Byte)Value;
                    Byte B2 = (Byte)(Value >> 8);
                    char Description1 = (char)B1;
                    char Description2 = (char)B2;
                    // The high-byte character comes first. A null result is sent as an empty
                    // string.
                    BaseModelDevice.SentWriteCommand(IxleNo.Device.GetLongParametr(99, Description2 + Description1.ToString()) ?? "");
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        public Task InitializeAsync()
        {
            // There is nothing to load asynchronously, so this returns an already completed task.
            return Task.CompletedTask;
        }
    }
}
