/*
 * Hosts a Vento factory-settings panel whose button asks the user to confirm and then sends a
 * device write command chosen by the current ventilator's type. A page assigned to CallPage is
 * passed through the CallPageUpdate event into the view model, which is also the binding context.
 * InitializeAsync has no work to do and completes at once.
 */
using LastVersionUA.Models;
using LastVersionUA.Views.Vento.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FactorySettingsView : ContentView, IVentoView
    {
        public event CallPageUpdateDelegate CallPageUpdate;
        public delegate void CallPageUpdateDelegate(Page page);
        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get { return callPage; }
            set
            {
                // Null and repeated assignments are ignored, so CallPageUpdate fires only when a
                // different non-null page is set.
                if (value != null)
                {
                    if (callPage != value)
                    {
                        callPage = value;
                        CallPageUpdate?.Invoke(callPage);
                    }
                }
            }
        }

        public BaseViewModelVento viewModel { get; set; }
        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        public FactorySettingsView()
        {
            viewModel = new BaseViewModelVento();
            BindingContext = viewModel;
            InitializeComponent();

            // Subscribing in the constructor means every later CallPage change reaches the view
            // model.
            CallPageUpdate += FactorySettingsView_CallPageUpdate;
        }

        private void FactorySettingsView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
        }

        /// <summary>
        /// This is an async void handler, so any failure in the dialog or the send is caught and
        /// logged here rather than escaping to the UI.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The dialog is shown on the page held by BaseModelDevice, not on this view's
                // CallPage; answering No sends nothing.
                if (await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"],
                                viewModel.Resources["ApllyParametrs"],
                                viewModel.Resources["Yes"],
                                viewModel.Resources["No"]) == true)
                {
                    // ECO24A and ECO35A take a different command string from every other device
                    // type.
                    if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.ECO24A || LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.ECO35A)
                    {
                        LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand("%\x01");
                    }
                    else
                    {
                        LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand("\x87\x01");
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        public System.Threading.Tasks.Task InitializeAsync()
        {
            // There is nothing to load, so callers awaiting this finish immediately.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
