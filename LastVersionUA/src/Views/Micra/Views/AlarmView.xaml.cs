/*
 * Shows the current device's alarm list and lets the user reset active alarms or, after repeated
 * taps, the alarm history. The constructor picks the AlarmViewModel base by device group and sets
 * it as binding context before loading the XAML. CallPage changes reach the view model through the
 * CallPageUpdate event. Each reset asks for confirmation before a write command is sent.
 */
using LastVersionUA.Resources;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Micra.Views;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using NLog;
using System;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlarmView : ContentView , IVentoView
    {
        private BaseDevicePage callPage;
        private AlarmViewModel viewModel;
        /// <summary>
        /// Taps on the client button since the last history prompt.
        /// </summary>
        int count;
        public event CallPageUpdateDelegate CallPageUpdate;

        public BaseDevicePage CallPage
        {
            get
            {
                return callPage;
            }
            set
            {
                // Null and an unchanged page are ignored, so subscribers hear only real changes.
                if (value != null && callPage != value)
                {
                    callPage = value;

                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        public AlarmView()
        {
            // AHU and Breezy get their own base. Every other group falls back to the Micra base.
            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                viewModel = new AlarmViewModel(new BaseAHUViewModel());

            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.BreezyGroup)
                viewModel = new AlarmViewModel(new BaseViewModelBreezy());

            else
                viewModel = new AlarmViewModel(new BaseViewModelMicra());

            BindingContext = viewModel;

            InitializeComponent();
            CallPageUpdate += AlarmView_CallPageUpdate;           
        }

        void AlarmView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
        }

        private async void getMasterAddedButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The dialog is shown on the device-wide page, not this view's CallPage. Any
                // failure is logged and the reset is skipped.
                if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ResetAlarm"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                {
                    //Resetting Alarms
                    BaseModelDevice.SentWriteCommand("" + (char)0x80 + (char)0x01);
                }
            }
            catch (Exception ex){ CustomLogger.Error($"{ex}"); }
        }

        private void ListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection keeps rows from staying highlighted.
            ALARMs_listView.SelectedItem = null;
        }

        private void AccentPoint_Button_Clicked(object sender, EventArgs e)
        {
            viewModel.ClientEnabled = false;
        }

        private async void Client_Button_Clicked(object sender, EventArgs e)
        {
            viewModel.ClientEnabled = true;

            // The check comes before the increment, so taps 1 to 10 only count and the 11th tap
            // prompts. The count then returns to 0 whatever the answer.
            if (count >= 10)
            {
                if (await Shell.Current.DisplayAlert(viewModel.Resources["Info_Allert"],
                        viewModel.Resources["Reset_the_alarms_history"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                {
                    BaseModelDevice.SentWriteCommand("\u00ff\u0001\u011d\u0001");
                }

                count = 0;
            }
            else
            {
                count++;
            }
        }

        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
