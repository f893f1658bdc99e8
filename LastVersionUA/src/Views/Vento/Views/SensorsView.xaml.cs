/*
 * Shows a device's sensor settings, choosing a Breezy or a Vento view model from the current
 * ventilator's group and turning slider moves and checkbox taps into command strings passed to
 * BaseModelDevice. The slider handlers send a prefix character followed by the slider value
 * shifted by a fixed offset. The checkbox handlers send fixed two-character read-write commands,
 * and every send is wrapped so exceptions are logged instead of escaping the UI handler. Repeated
 * taps on one element toggle an admin flag, and another tap opens the developer console page.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorsView : ContentView, IVentoView
    {
        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get { return callPage; }
            // A null value is ignored and assigning the same page again raises nothing, so
            // CallPageUpdate fires only on a real change.
            set
            {
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }
        public event CallPageUpdateDelegate CallPageUpdate;

        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        public SensorsView()
        {
            // The two checks are complementary, so exactly one view model is assigned; doing it
            // before InitializeComponent lets the XAML elements inherit it as they are created.
            if (BaseModelDevice.currentVentilator.Group != IxleNo.AddedDevice.Groups.BreezyGroup)
                BindingContext = new BaseViewModelVento();

            if (BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.BreezyGroup)
                BindingContext = new BaseViewModelBreezy();

            InitializeComponent();
        }

        private void Slider_ValueChanged(object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            try
            {
                // Nothing is sent unless the current ventilator's Flag_check_Click is set, so
                // slider changes at other times produce no command.
                if (BaseModelDevice.currentVentilator.Flag_check_Click)
                {
                    // The value is shifted before the cast, and the cast drops any fraction: a
                    // slider value of 20.7 becomes 60.7 and is sent as the character with code 60.
                    BaseModelDevice.SentWriteCommand("\u0019" + ((char)(byte)(e.NewValue + 40)).ToString());
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void Slider_ValueChanged_1(object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            try
            {
                if (BaseModelDevice.currentVentilator.Flag_check_Click)
                {
                    // Uses the same scheme with an offset of 5: a slider value of 10 is sent as
                    // the character with code 15.
                    BaseModelDevice.SentWriteCommand("\u00B8" + ((char)(byte)(e.NewValue + 5)).ToString());
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void CustomCheckBox_TappedOrClickEvent(object sender, EventArgs e)
        {
            try
            {
                BaseModelDevice.SentReadWriteCommand("\u0014\u0002");
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void CustomCheckBox_TappedOrClickEvent_1(object sender, EventArgs e)
        {
            try
            {
                BaseModelDevice.SentReadWriteCommand("\u0016\u0002");
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void CustomCheckBox_TappedOrClickEvent_2(object sender, EventArgs e)
        {
            try
            {
                BaseModelDevice.SentReadWriteCommand("\u000F\u0002");
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private int clickCount = 0;
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The fourth tap flips AdminActive and restarts the count; if the binding context is
            // not a BaseViewModelVento the count is never reset, and each further tap tries the
            // toggle again.
            clickCount++;
            if (clickCount > 3)
            {
                if (BindingContext is BaseViewModelVento viewModel)
                {
                    viewModel.AdminActive = !viewModel.AdminActive;
                    clickCount = 0;
                }
            }
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // A new DeveloperConsoleView is built on every tap and handed to
            // SettingsViewModel.GetNextPage.
            await SettingsViewModel.GetNextPage(new DeveloperConsoleView());
        }

        public Task InitializeAsync()
        {
            // No asynchronous setup is needed, so an already completed task is returned.
            return Task.CompletedTask;
        }
    }
}
