/*
 * Code-behind for a sensor settings screen that turns control events into short commands for the
 * connected unit, sent through the static BaseModelDevice helpers. Each command string starts with
 * a register character followed by the value character, or by a two-byte value for the long
 * parameter. Pickers work in pairs of handlers: Focused records the current value and tells the
 * view model which parameter has focus, and Unfocused sends a write only if the choice changed,
 * then clears the focus. Sliders send only while the current ventilator's Flag_check_Click is set.
 * Switches read the unit's current state to decide what to send.
 */
using ColorPicker;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static IxleNo.ParametrList;

namespace LastVersionUA.Views.FAN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorsView : ContentView, IVentoView
    {
        /// <summary>
        /// Created by this view and used both as the binding context and as the source of the focus
        /// and unfocus commands.
        /// </summary>
        private BaseViewModeliFAN viewModel;
        /// <summary>
        /// These byte fields hold the value a picker showed when it gained focus, so Unfocused can
        /// skip the write when nothing changed. They share names with members brought in by the
        /// static import of ParametrList, which is why lookups of those parameters' Name are
        /// written fully qualified.
        /// </summary>
        byte P_ENABLE_HUMIDITY;
        byte P_ENABLE_AQI_MODE;
        byte P_MOTION_LIGHT_SPEED;
        byte P_AQI_SPEED;
        byte P_RH_SPEED;

        public SensorsView()
        {
            // The property-change hook is attached for only one device type, so the back-button
            // handling below applies to that type alone.
            viewModel = new BaseViewModeliFAN();

            if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.iFAN_S)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }

            // Setting BindingContext before InitializeComponent lets the XAML bindings resolve
            // against the view model as the controls are built.
            BindingContext = viewModel;
            InitializeComponent();
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // While the AQI info panel is open, the back button is disabled and its action is set
            // to close the panel. When the panel closes, the button is enabled again with an empty
            // action.
            if (e.PropertyName == nameof(viewModel.ActiveAQIInfoIsVisible))
            {
                if (viewModel.ActiveAQIInfoIsVisible)
                {
                    MainShellPage.BackButtonIsEnabled = (false, () =>
                    {
                        viewModel.ActiveAQIInfoIsVisible = false;
                    });
                }
                else
                {
                    MainShellPage.BackButtonIsEnabled = (true, () =>
                    {

                    });
                }
            }
        }

        public BaseDevicePage CallPage { get; set; }

        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0011\u0002");
        }
        void Switch_Toggled_1(object sender, ToggledEventArgs e)
        {

        }
        void Switch_Toggled_2(object sender, ToggledEventArgs e)
        {
        }

        private void Switch_Toggled_3(object sender, ToggledEventArgs e)
        {
            // Flips the humidity setting based on the unit's reported state: 0 sends 1, and any
            // nonzero value sends 0.
            if (BaseViewModeliFAN.currentVentilator.P_ENABLE_HUMIDITY == 0)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u000F\u0001");
            }
            else
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u000F\0");
            }
        }

        private void P_ENABLE_HUMIDITY_Picker_Focused(object sender, FocusEventArgs e)
        {
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_ENABLE_HUMIDITY.Name]);
            // SelectedIndex is zero-based but the unit's values start at 1, so index 2 is stored
            // as 3. No selection (-1) yields 0.
            P_ENABLE_HUMIDITY = (byte)((sender as Picker).SelectedIndex + 1);
        }

        private void P_ENABLE_HUMIDITY_Picker_Unfocused(object sender, FocusEventArgs e)
        {
            var value = (byte)((sender as Picker).SelectedIndex + 1);
            if (P_ENABLE_HUMIDITY != value)
            {
                // Sends the one-based value as the second character. For example, choosing the
                // third entry sends register 0x0F followed by character 3.
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"\u000F{(char)value}");
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_ENABLE_HUMIDITY.Name]);
        }

        private void P_VALUE_TEMPERATURE_Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The flag gates sending, so value changes made while it is clear are not written. The
            // slider value is truncated to a byte and sent as a single character.
            if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Flag_check_Click)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand($"\u0016{(char)(byte)e.NewValue}");
            }
        }

        private void P_ENABLE_HUMIDITY_Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Flag_check_Click)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand($"\u0014{(char)(byte)e.NewValue}");
            }
        }

        private void P_ENABLE_TEMPERATURE_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
             LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0011\u0002");
        }

        private void CustomSwitch_TappedOrClickEvent(object sender, EventArgs e)
        {
            LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0012\u0002");
        }

        private void CustomSwitch_TappedOrClickEvent_1(object sender, EventArgs e)
        {
            LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0013\u0002");
        }

        private void P_ENABLE_HUMIDITY_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
            // Same toggle rule as Switch_Toggled_3: a reported 0 sends 1, and anything else sends
            // 0.
            if (BaseViewModeliFAN.currentVentilator.P_ENABLE_HUMIDITY == 0)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u000F\u0001");
            }
            else
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u000F\0");
            }
        }

        private void P_Air_Quality_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
            // Flips the AQI setting on the same rule, using the P_ENABLE_AQI value the unit
            // reported.
            if (BaseViewModeliFAN.currentVentilator.P_ENABLE_AQI == 0)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0017\u0001");
            }
            else
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0017\0");
            }
        }

        private void P_ENABLE_LIGHT_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
            LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("\u0010\u0002");
        }

        private void P_ENABLE_AQI_MODE_Picker_Focused(object sender, FocusEventArgs e)
        {
            // P_ENABLE_AQI is not qualified here because no field of this class has that name, so
            // the statically imported member is used.
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[P_ENABLE_AQI.Name]);
            P_ENABLE_AQI_MODE = (byte)((sender as Picker).SelectedIndex + 1);
        }

        private void P_ENABLE_AQI_MODE_Picker_Unfocused(object sender, FocusEventArgs e)
        {
            var value = (byte)((sender as Picker).SelectedIndex + 1);
            if (P_ENABLE_AQI_MODE != value)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"\u0017{(char)value}");
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[P_ENABLE_AQI.Name]);
        }

        private void P_MOTION_LIGHT_SPEED_Picker_Focused(object sender, FocusEventArgs e)
        {
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_MOTION_LIGHT_SPEED.Name]);
            // The picker items are numeric strings, and GetAirFlow turns the displayed number into
            // the small index the unit expects.
            P_MOTION_LIGHT_SPEED = GetAirFlow(short.Parse((string)(sender as Picker).SelectedItem));
        }

        private void P_MOTION_LIGHT_SPEED_Picker_Unfocused(object sender, FocusEventArgs e)
        {
            var value = GetAirFlow(short.Parse((string)(sender as Picker).SelectedItem));
            if (P_MOTION_LIGHT_SPEED != value)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"\u001A{(char)value}");
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_MOTION_LIGHT_SPEED.Name]);
        }

        /// <summary>
        /// Maps the picker's displayed numbers to indices 0–5: 0→0, 20→1, 40→2, 60→3, 90→4 and
        /// 115→5. Any other value falls back to 0, the same as the first entry, so an unknown item
        /// is sent as 0. For example, "90" parses to 90 and is sent as character 4.
        /// </summary>
        byte GetAirFlow(int value)
        {
            switch (value)
            {
                case 0: return (byte)0;
                case 20: return (byte)1;
                case 40: return (byte)2;
                case 60: return (byte)3;
                case 90: return (byte)4;
                case 115: return (byte)5;
                default: return (byte)0;
            }
        }

        private void P_AQI_SPEED_Picker_Focused(object sender, FocusEventArgs e)
        {
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_AQI_SPEED.Name]);
            P_AQI_SPEED = GetAirFlow(short.Parse((string)(sender as Picker).SelectedItem));
        }

        private void P_AQI_SPEED_Picker_Unfocused(object sender, FocusEventArgs e)
        {
            var value = GetAirFlow(short.Parse((string)(sender as Picker).SelectedItem));
            if (P_AQI_SPEED != value)
            {
                // The leading quote character is the register byte for this parameter and is sent
                // the same way as the escaped bytes in the other writes. The unit holds the speed
                // plus 3, as ParametrList's P_AQI_SPEED writes it.
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"\"{(char)(value + 3)}");
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_AQI_SPEED.Name]);
        }

        private void P_RH_SPEED_Picker_Focused(object sender, FocusEventArgs e)
        {
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_RH_SPEED.Name]);

            // If the picker is null or has no selection, the stored value is left unchanged, so
            // Unfocused compares against whatever was recorded last.
            if (sender != null && ((Picker)sender).SelectedItem != null)
            {
                P_RH_SPEED = GetAirFlow(short.Parse((string)((Picker)sender).SelectedItem));
            }
        }

        private void P_RH_SPEED_Picker_Unfocused(object sender, FocusEventArgs e)
        {
            var value = GetAirFlow(short.Parse((string)(sender as Picker).SelectedItem));
            if (P_RH_SPEED != value)
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"\u0018{(char)value}");
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[IxleNo.ParametrList.P_RH_SPEED.Name]);
        }

        private void P_AIR_Slider_BODO_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Flag_check_Click)
            {
                // The long parameter takes two bytes. msb holds the bits above the lowest eight of
                // the integer value, so 300 gives 1. The string passes the low byte first, then
                // the high byte, to GetLongParametr for parameter 25.
                var msb = (byte)((int)e.NewValue >> 8);
                var lsb = (byte)(e.NewValue);

                LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand(IxleNo.Device.GetLongParametr((ushort)25, $"{(char)lsb}{(char)msb}"));
            }
        }

        public System.Threading.Tasks.Task InitializeAsync()
        {
            // This view has nothing to load asynchronously, so it returns an already completed
            // task.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
