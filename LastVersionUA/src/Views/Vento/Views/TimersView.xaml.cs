/*
 * Backs a timer settings view for the currently selected ventilator: the constructor picks a view
 * model by device group, binds it, and trims or fills pickers to suit that group. Time pickers
 * record their value when focused and, on losing focus with a changed value, ask for confirmation
 * on BaseModelDevice.CallPage before sending the new hours and minutes to the device. The boost
 * slider sends its value straight away. Setting CallPage raises CallPageUpdate, whose handler
 * passes the page on to the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LastVersionUA.Localization;
using LastVersionUA.Renderers;
using LastVersionUA.Services;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using LastVersionUA.Converters;
using NLog;
using IxleNo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimersView : ContentView, IVentoView
    {
        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public event CallPageUpdateDelegate CallPageUpdate;
        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get
            {
                return callPage;
            }
            set
            {
                // Null and repeated assignments are ignored, so CallPageUpdate subscribers,
                // including the constructor's handler that forwards to viewModel.CallPage, only
                // hear of a real change.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }
        public ViewModelBase viewModel { get; set; }
        /// <summary>
        /// Baseline times captured on focus. nightTimerPicker_Value is shared by the
        /// NightTimerPicker and TimerPicker1 handlers, so a focus on either overwrites what the
        /// other stored.
        /// </summary>
        TimeSpan nightTimerPicker_Value, prevPartyTimePicker_Value;

        /// <summary>
        /// Backs Temperature_Picker's items; UpdateTemperature_Picker refills it in place, so the
        /// picker sees the changes without a new ItemsSource.
        /// </summary>
        ObservableCollection<String> TempList = new ObservableCollection<string>();

        public TimersView()
        {
            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
            {
                viewModel = new BaseViewModelMicra();
            }
            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
            {
                viewModel = new BaseAHUViewModel();
            }
            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.BreezyGroup)
            {
                viewModel = new BaseViewModelBreezy();
            }
            else
            {
                viewModel = new BaseViewModelVento();
            }
            // The chosen view model is already the binding context when InitializeComponent
            // creates the XAML bindings.
            BindingContext = viewModel;
            InitializeComponent();
            Temperature_Picker.ItemsSource = TempList;
            CallPageUpdate += TimersView_CallPageUpdate;
            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
            {
                // AHU devices drop the last two speed entries; each Remove takes whatever item is
                // last at that moment.
                Speed_Picker.Items.Remove(Speed_Picker.Items.Last());
                Speed_Picker.Items.Remove(Speed_Picker.Items.Last());
            }
            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup || BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
            {
                UpdateTemperature_Picker();
            }
        }

        public void UpdateTemperature_Picker()
        {
            TempList.Clear();
            // The list holds 17 entries: index 0 is "Off" and index k for k from 1 to 16 is 14 + k
            // degrees, so index 1 is 15 and index 16 is 30, shown in the unit read from
            // preferences.
            TempList.Add("Off");
            for (int i = 15; i < 31; i++)
            {
                object[] values = new object[] { i, Preferences.Get("temperature", "°C") }; //зчітуємо обрану одиницю виміру та значення температури
                string value = (string)((TemperatureMultiBindingConverter)Resources["TemperatureMultiBindingConverter"]).Convert(values, typeof(string), "0", LocalizedResources.CurrentCultureInfo);
                TempList.Add(value);
            }
            // The binding is detached while SelectedIndex is set from the stored value, then
            // reattached. P_SetTIMER_TEMP is used directly as a list index, so 0 selects "Off".
            Temperature_Picker.RemoveBinding(NewPicker.ChangeValueProperty);
            if (viewModel is IMicraViewModel micraModel)
            {
                Temperature_Picker.SelectedIndex = (int)micraModel.CurrentVentoViewModel.P_SetTIMER_TEMP;
            }
            Temperature_Picker.SetBinding(NewPicker.ChangeValueProperty, new Binding { Path = "CurrentVentilator.P_SetTIMER_TEMP" });
        }

        void TimersView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
        }

        // change value of boost timer

        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // Only sends when the current ventilator's Flag_check_Click is set; otherwise
                // slider moves change nothing on the device.
                if (BaseModelDevice.currentVentilator.Flag_check_Click)
                {
                    // The slider value is truncated to a byte and sent as one character after "f",
                    // e.g. 12.7 becomes byte 12.
                    BaseModelDevice.SentWriteCommand("f" + ((char)(byte)e.NewValue));
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        // party timer proccess

        private void PartyTimerPicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                prevPartyTimePicker_Value = PartyTimerPicker.Time;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private async void PartyTimerPicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Nothing is sent unless the time differs from the one captured on focus.
                if (prevPartyTimePicker_Value != PartyTimerPicker.Time)
                {
                    // The baseline is updated before the dialog, so answering No keeps the new
                    // time as the baseline and the same time is not offered again.
                    prevPartyTimePicker_Value = PartyTimerPicker.Time;
                    if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                    {
                        // Minutes go first, then hours: 01:45 is sent as bytes {45, 1}.
                        BaseModelDevice.SentReadWriteCommand(BGCP.ChangeNewParametrsWhithPage(3, 0x0303, new byte[2] { (byte)prevPartyTimePicker_Value.Minutes, (byte)prevPartyTimePicker_Value.Hours }));
                    }
                }
            } 
            catch (Exception ex) 
            {
                CustomLogger.Error($"{ex}");
            }
        }

        // night timer proccess

        private async void NightTimerPicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (nightTimerPicker_Value != NightTimerPicker.Time)
                {
                    nightTimerPicker_Value = NightTimerPicker.Time;
                    if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                    {
                        // Same flow as the party timer but with parameter 0x0302; 22:30 is sent as
                        // bytes {30, 22}.
                        BaseModelDevice.SentReadWriteCommand(BGCP.ChangeNewParametrsWhithPage(3, 0x0302, new byte[2] { (byte)nightTimerPicker_Value.Minutes, (byte)nightTimerPicker_Value.Hours }));
                    }
                }
            } 
            catch (Exception ex) 
            {
                CustomLogger.Error($"{ex}");
            }
        }

        // showing timepicker's values on timer's border

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Focusing the picker from a tap on the timer's border also fires its Focused
                // handler, which captures the baseline time.
                PartyTimerPicker.Focus();
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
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
                CustomLogger.Error($"{ex}");
            }
        }

        private void NightTimerPicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                nightTimerPicker_Value = NightTimerPicker.Time;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void TimerPicker1_Focused(object sender, FocusEventArgs e)
        {
            // Writes the same field as NightTimerPicker_Focused, so this picker's change check
            // compares against its own time only if it was focused last.
            nightTimerPicker_Value = (TimerPicker1.Time);
        }

        private async void TimerPicker1_Unfocused(object sender, FocusEventArgs e)
        {

            if (nightTimerPicker_Value != TimerPicker1.Time)
            {
                nightTimerPicker_Value = TimerPicker1.Time;
                if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]))
                {
                    // Unlike the paged commands above, hours come before minutes here, each as one
                    // character: 22:30 becomes "\n", char 22, "\t", char 30.
                    BaseModelDevice.SentReadWriteCommand("\n" + (char)(byte)nightTimerPicker_Value.Hours + "\t" + (char)(byte)nightTimerPicker_Value.Minutes);
                }
            }
        }

        public Task InitializeAsync()
        {
            // Nothing is loaded asynchronously; the view is fully set up in its constructor.
            return Task.CompletedTask;
        }
    }
}
