/*
 * Lets the user edit a fan's work-mode settings and forwards each change to the connected device
 * as a command string through the static BaseModelDevice send methods. Sliders write at once while
 * the current ventilator's Flag_check_Click is set. Pickers and time pickers record their value on
 * focus and send only if it differs on unfocus, and time pickers also ask the user to confirm.
 * Switch taps send fixed commands. Behaviour branches on whether the current ventilator is an
 * iV_800C, which changes the visible rows and the time encoding, and enables the hidden admin
 * toggle.
 */
using LastVersionUA.Renderers;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Vento.Views;
using NLog;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BaseModelDevice = LastVersionUA.ViewModels.BaseModelDevice;

namespace LastVersionUA.Views.FAN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkModeView : ContentView, IVentoView
    {
        /// <summary>
        /// Raised by the CallPage setter with the newly assigned page.
        /// </summary>
        public delegate void CallPageUpdateDelegate(BaseDevicePage page);
        public event CallPageUpdateDelegate CallPageUpdate;

        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                // Null and re-assignment of the same page are ignored, so subscribers are told
                // only of real changes to a non-null page.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        private BaseViewModeliFAN viewModel;

        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The view model is created and bound before InitializeComponent, so the XAML bindings
        /// resolve against it from the start.
        /// </summary>
        public WorkModeView()
        {
            viewModel = new WorkModeViewModel();
            BindingContext = viewModel;
            InitializeComponent();

            if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.iV_800C)
            {
                // The binding is removed first because a live IsVisible binding would overwrite
                // the forced value on its next update; for iV_800C these rows stay visible
                // whatever the view model says.
                hour24_Switch_StackLayout.RemoveBinding(IsVisibleProperty);
                hour24_Switch_StackLayout.IsVisible = true;

                P_ENABLE_INTERVAL_MODE_StackLayout.RemoveBinding(IsVisibleProperty);
                P_ENABLE_INTERVAL_MODE_StackLayout.IsVisible = true;

            }

        }
        private void motionLightSpeed_Sliedr_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // Writes are skipped while the ventilator's Flag_check_Click is false, so slider
                // movements are not sent when that flag is off.
                if (BaseModelDevice.currentVentilator.Flag_check_Click != false)
                {
                    // The slider value is cast to byte, dropping any fraction (42.7 becomes 42),
                    // and appended as a single character after the command byte.
                    BaseModelDevice.SentWriteCommand("\x1A" + ((char)(byte)e.NewValue).ToString());
                }
            }
            catch (System.Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }
        private void boostSpeed_Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                if (BaseModelDevice.currentVentilator.Flag_check_Click != false)
                {
                    // Same gating and byte conversion as the slider above, with a different
                    // leading command byte.
                    BaseModelDevice.SentWriteCommand("\x18" + ((char)(byte)e.NewValue).ToString());
                }
            }
            catch (System.Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }
        private void intervalSpeed_Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                if (BaseModelDevice.currentVentilator.Flag_check_Click != false)
                {
                    BaseModelDevice.SentWriteCommand("\x1B" + ((char)(byte)e.NewValue).ToString());
                }
            }
            catch (System.Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }
        }
        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {


        }
        private void Switch_Toggled_1(object sender, ToggledEventArgs e)
        {


        }
        private void Switch_Toggled_2(object sender, ToggledEventArgs e)
        {


        }
        private void CustomTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Time the picker held when it gained focus; CustomTimePicker_Unfocused compares against
        /// it, so an unchanged picker sends nothing.
        /// </summary>
        private TimeSpan P_TO_SILENT_MODE_Time;
        private void CustomTimePicker_Focused(object sender, FocusEventArgs e)
        {
            P_TO_SILENT_MODE_Time = ((TimePicker)sender).Time;
        }

        private async void CustomTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                TimeSpan time = ((TimePicker)sender).Time;
                if (P_TO_SILENT_MODE_Time != time)
                {
                    // The user must confirm; if they decline, nothing is sent, while the picker
                    // keeps its new time.
                    bool answer = await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]);
                    if (answer)
                    {

                        // iV_800C takes seconds, minutes and hours as three separate characters,
                        // prefixed by a page selection for parameter 793 built with BGCP.
                        if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.iV_800C)
                        {
                            byte seconds = (byte)time.Seconds;
                            byte minutes = (byte)time.Minutes;
                            byte hours = (byte)time.Hours;
                            string str = IxleNo.Device.GetLongParametr((ushort)793, ((char)seconds).ToString() + ((char)minutes).ToString() + ((char)hours).ToString());
                            BaseModelDevice.SentReadWriteCommand(BGCP.SetPage(BGCP.GetPage((ushort)793)) + str);
                        }
                        else
                        {
                            // Other devices take the total seconds as a three-byte little-endian
                            // value: 01:30:00 is 5400 seconds, or 0x001518, sent as 0x18, 0x15,
                            // 0x00.
                            int time_int = (int)time.TotalSeconds;
                            byte time1 = (byte)time_int;
                            byte time2 = (byte)(time_int >> 8);
                            byte time3 = (byte)(time_int >> 16);
                            BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr((ushort)32, ((char)time1).ToString() + ((char)time2).ToString() + ((char)time3).ToString()));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }

        }

        /// <summary>
        /// Same role as P_TO_SILENT_MODE_Time for the second time picker, read by
        /// CustomTimePicker_Unfocused_1.
        /// </summary>
        private TimeSpan P_FROM_SILENT_MODE;
        private void CustomTimePicker_Focused_1(object sender, FocusEventArgs e)
        {
            P_FROM_SILENT_MODE = ((TimePicker)sender).Time;
        }

        private async void CustomTimePicker_Unfocused_1(object sender, FocusEventArgs e)
        {
            try
            {
                TimeSpan time = ((TimePicker)sender).Time;
                if (P_FROM_SILENT_MODE != time)
                {
                    bool answer = await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]);
                    if (answer)
                    {

                        // Mirrors the first time picker's two encodings, but uses parameter 792
                        // for iV_800C and 31 otherwise.
                        if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.iV_800C)
                        {
                            byte seconds = (byte)time.Seconds;
                            byte minutes = (byte)time.Minutes;
                            byte hours = (byte)time.Hours;
                            string str = IxleNo.Device.GetLongParametr((ushort)792, ((char)seconds).ToString() + ((char)minutes).ToString() + ((char)hours).ToString());
                            BaseModelDevice.SentReadWriteCommand(BGCP.SetPage(BGCP.GetPage((ushort)792)) + str);
                        }
                        else
                        {
                            int time_int = (int)time.TotalSeconds;
                            byte time1 = (byte)time_int;
                            byte time2 = (byte)(time_int >> 8);
                            byte time3 = (byte)(time_int >> 16);
                            BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr((ushort)31, ((char)time1).ToString() + ((char)time2).ToString() + ((char)time3).ToString()));
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                CustomLogger.Error(string.Format("{0}", ex));
            }

        }
        /// <summary>
        /// Each switch tap sends a fixed two-character command; the switch's own state is not part
        /// of the string.
        /// </summary>
        private void hour24_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
            BaseModelDevice.SentReadWriteCommand("\x3\x2");
        }

        private void internalMode_switch_TappedOrClickEvent(object sender, EventArgs e)
        {

            BaseModelDevice.SentReadWriteCommand("\x1D\x2");
        }

        private void noSouns_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
            BaseModelDevice.SentReadWriteCommand("\x1E\x2");
        }

        private void P_INTERVAL_SPEED_Focused(object sender, FocusEventArgs e)
        {
            // The focus command runs before the starting value is read, and the matching UnFocus
            // command runs in P_INTERVAL_SPEED_Unfocused after any send.
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[ParametrList.P_INTERVAL_SPEED.Name]);
            // The picker items are numeric strings; GetAirFlow turns the shown number into the
            // index the command carries.
            P_INTERVAL_SPEED = GetAirFlow(Int16.Parse((string)((Picker)sender).SelectedItem));
        }

        private byte P_INTERVAL_SPEED;
        
        private void P_INTERVAL_SPEED_Unfocused(object sender, FocusEventArgs e)
        {

            byte selectedValue = GetAirFlow(short.Parse((string)((Picker)sender).SelectedItem));

            // Only a changed index is sent, so opening and closing the picker without choosing
            // anything sends nothing.
            if (P_INTERVAL_SPEED != selectedValue)
            {
                BaseModelDevice.SentReadWriteCommand("\x1B" + ((char)selectedValue).ToString());
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[ParametrList.P_INTERVAL_SPEED.Name]);
        }
        private byte P_24HOURS_SPEED;

        private void P_24HOURS_SPEED_Focused(object sender, FocusEventArgs e)
        {
            viewModel.CurrentVentilator.FocusElementCommand?.Execute(Application.Current.Resources[ParametrList.P_24HOURS_SPEED.Name]);
            P_24HOURS_SPEED = GetAirFlow(Int16.Parse((string)((Picker)sender).SelectedItem));
        }

        private void P_24HOURS_SPEED_Unfocused(object sender, FocusEventArgs e)
        {
            byte selectedValue = GetAirFlow(short.Parse((string)((Picker)sender).SelectedItem));

            if (P_24HOURS_SPEED != selectedValue)
            {
                // Same compare-then-send pattern as the interval picker, with its own command byte
                // and its own stored value.
                BaseModelDevice.SentReadWriteCommand("\x1C" + ((char)selectedValue).ToString());
            }
            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(Application.Current.Resources[ParametrList.P_24HOURS_SPEED.Name]);
        }

        /// <summary>
        /// Maps the picker's displayed values 0, 20, 40, 60, 90 and 115 to indices 0 to 5; for
        /// example, 90 gives 0x04. Any other value falls to the default and yields 0x00, the same
        /// as 0.
        /// </summary>
        private byte GetAirFlow(int value)
        {
            switch (value)
            {

                case 0:
                    {
                        return 0x00;
                    }
                case 20:
                    {
                        return 0x01;
                    }
                case 40:
                    {
                        return 0x02;
                    }
                case 60:
                    {
                        return 0x03;
                    }
                case 90:
                    {
                        return 0x04;
                    }
                case 115:
                    {
                        return 0x05;
                    }
                default:
                    {
                        return 0x00;
                    }
            }
                

        }

        /// <summary>
        /// Counts taps on the hidden area for iV_800C devices. It resets only when admin mode
        /// toggles, so the taps need not come in quick succession.
        /// </summary>
        private int clickCount = 0;

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.iV_800C)
            {
                clickCount++;
                // The fourth tap flips AdminActive and starts the count again from zero.
                if(clickCount > 3)
                {
                    viewModel.AdminActive = !viewModel.AdminActive;
                    clickCount = 0;
                }
            }
        }

        private void P_MANUAL_MODE_Switch_TappedOrClickEvent(object sender, EventArgs e)
        {
            BaseModelDevice.SentReadWriteCommand("&\x2");

        }

        private void testSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (BaseModelDevice.currentVentilator.Flag_check_Click != false)
            {
                // Same gating and byte conversion as the other sliders, sending the value after
                // the 'D' command character.
                BaseModelDevice.SentWriteCommand("D" + ((char)(byte)e.NewValue).ToString());
            }
        }
        /// <summary>
        /// Returns an already completed task, so awaiting it finishes immediately.
        /// </summary>
        public System.Threading.Tasks.Task InitializeAsync()
        {
            return Task.CompletedTask;
        }


    }

}
