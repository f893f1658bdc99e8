/*
 * Lets the user edit three timer durations (night, party and standard) with time pickers and
 * writes each changed value to the device. Each picker's Focused handler stores the time it shows,
 * and its Unfocused handler compares against that stored time. On a change, it asks for
 * confirmation through the alert on BaseModelDevice.CallPage, then sends a one-byte command code
 * followed by the duration in seconds as three bytes via BaseModelDevice.SentReadWriteCommand. Tap
 * handlers move focus to a picker or toggle the cloud checkbox, and exceptions in the handlers are
 * logged rather than rethrown.
 */
using LastVersionUA.Services;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Views.VentoOld.ViewModels;
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.VentoOld.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView, IVentoView
    {
        /// <summary>
        /// Baseline for the night picker, set on focus and compared on unfocus; the three fields
        /// work the same way for their pickers.
        /// </summary>
        TimeSpan nightTimerPicker_Value;
        TimeSpan prevPartyTimePicker_Value;
        TimeSpan prevStandartTimePicker_Value;
        public LastVersionUA.ViewModels.ViewModelBase viewModel { get; set; }
        private Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public SettingsView()
        {
            // The view model is created and bound before InitializeComponent so XAML bindings
            // resolve against it; its Resources also supply the alert texts.
            viewModel = new SettingsViewModel();
            BindingContext = viewModel;
            InitializeComponent();
        }
        public BaseDevicePage CallPage { get; set; }


        /// <summary>
        /// Focusing the standard picker from a tap starts the same Focused/Unfocused flow as
        /// touching the picker directly.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                StandartTimerPicker.Focus();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// The handler is async void, so the try block is the only place errors raised after the
        /// await are caught; they are logged, not rethrown.
        /// </summary>
        private async void NightTimerPicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (nightTimerPicker_Value != NightTimerPicker.Time)
                {
                    // The baseline is updated before the alert, so if the user answers No, a later
                    // unfocus without a further edit sends nothing.
                    nightTimerPicker_Value = NightTimerPicker.Time;
                    if (await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                    {
                        // The duration is split into its three low bytes, most significant first.
                        // For example, 2:30:00 is 9000 seconds, or 0x002328, giving b3=0x00,
                        // b2=0x23 and b1=0x28. Values up to 16777215 seconds fit; higher bits are
                        // dropped.
                        int value = (int)nightTimerPicker_Value.TotalSeconds;
                        byte b1 = (byte)(value);
                        byte b2 = (byte)((value >> 8));
                        byte b3 = (byte)((value >> 16));
                        // Each byte becomes one char after command code 0x0F, so the string
                        // carries four codes in total.
                        LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\x0f" + (char)b3 + (char)b2 + (char)b1);
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Records the time shown on entry, so the Unfocused handler sends only when the user
        /// actually changed it.
        /// </summary>
        private void NightTimerPicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                nightTimerPicker_Value = NightTimerPicker.Time;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        private void PartyTimerPicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                prevPartyTimePicker_Value = PartyTimerPicker.Time;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        private async void PartyTimerPicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (prevPartyTimePicker_Value != PartyTimerPicker.Time)
                {
                    prevPartyTimePicker_Value = PartyTimerPicker.Time;
                    if (await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                    {
                        // Same encoding as the night timer, using the party picker's value.
                        int value = (int)prevPartyTimePicker_Value.TotalSeconds;
                        byte b1 = (byte)(value);
                        byte b2 = (byte)((value >> 8));
                        byte b3 = (byte)((value >> 16));
                        // Party timer uses command code 0x10.
                        LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\x10" + (char)b3 + (char)b2 + (char)b1);
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                NightTimerPicker.Focus();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        void TapGestureRecognizer_Tapped1(System.Object sender, System.EventArgs e)
        {
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            try
            {
                PartyTimerPicker.Focus();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Tapping the surrounding area flips the checkbox, so the tap acts like a tap on the
            // box itself.
            cloudControl_CheckBox.IsChecked = !cloudControl_CheckBox.IsChecked;
        }

        private async void StandartTimerPicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (prevStandartTimePicker_Value != StandartTimerPicker.Time)
                {
                    prevStandartTimePicker_Value = StandartTimerPicker.Time;
                    if (await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                    {
                        // Same three-byte big-endian encoding of total seconds as the other two
                        // timers.
                        int value = (int)prevStandartTimePicker_Value.TotalSeconds;
                        byte b1 = (byte)(value);
                        byte b2 = (byte)((value >> 8));
                        byte b3 = (byte)((value >> 16));
                        // Standard timer uses command code 0x11.
                        LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\x11" + (char)b3 + (char)b2 + (char)b1);
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        private void StandartTimerPicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Baseline for the standard picker, which is compared when it loses focus.
                prevStandartTimePicker_Value = StandartTimerPicker.Time;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Required by IVentoView; this view loads nothing here, so the task is already complete.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
