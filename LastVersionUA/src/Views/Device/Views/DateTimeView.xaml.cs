/*
 * Lets the user send the ventilator either the phone's current time or a date or time chosen in
 * two pickers, after a yes/no confirmation. Each send builds one or two parameter strings with
 * IxleNo.Device.GetLongParametr and passes them to BaseModelDevice.SentReadWriteCommand. VT400 and
 * KIV250 units take the time as seconds since midnight, packed into three bytes under parameter
 * 33. Other types take second, minute and hour bytes under parameter 111, and day, weekday, month
 * and year bytes under parameter 112. The focus handlers store each picker's value so the unfocus
 * handlers prompt only when that value changed.
 */
using LastVersionUA.Services;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento.Views;
using Microcharts;
using NLog;
using System;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Device.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimeView : ContentView, IVentoView
    {
        /// <summary>
        /// Raised by the CallPage setter; the constructor subscribes DateTimeView_CallPageUpdate so
        /// the view model receives the same page.
        /// </summary>
        public delegate void CallPageUpdateDelegate(BaseDevicePage page);
        public event CallPageUpdateDelegate CallPageUpdate;
        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get
            { return callPage; }
            set
            {
                // A null value, or the page already held, is ignored, so subscribers never get
                // null or the same page twice in a row.
                if (value != null)
                {
                    if (this.callPage != value)
                    {
                        callPage = value;
                        CallPageUpdate?.Invoke(callPage);
                    }
                }
            }
        }
        private BaseDeviceViewModel viewModel { get; set; }
        NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        DateTime prevDate;
        TimeSpan prevTime;
        public DateTimeView()
        {
            // The view model is created and bound before InitializeComponent, so the XAML bindings
            // resolve against it from the start.
            viewModel = new BaseDeviceViewModel();
            this.BindingContext = viewModel;
            InitializeComponent();
            CallPageUpdate += DateTimeView_CallPageUpdate;
        }
        private void DateTimeView_CallPageUpdate(BaseDevicePage page)
        {
            viewModel.CallPage = page;
        }
        private async void getMasterAddedButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The confirmation goes through BaseModelDevice.CallPage, not through the page
                // stored in this view.
                bool action = await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]);

                if (action == true)
                {
                    if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.VT400 || viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.KIV250)
                    {
                        // Seconds since midnight need at most 17 bits, so three bytes, low byte
                        // first, can hold them; 13:05:10 gives 47110 = 0x00B806, sent as 0x06,
                        // 0xB8, 0x00.
                        int seconds = (int)DateTime.Now.TimeOfDay.TotalSeconds;
                        byte byte0 = (byte)(seconds); seconds >>= 8;
                        byte byte1 = (byte)(seconds); seconds >>= 8;
                        byte byte2 = (byte)(seconds);
                        BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr(33, $"{(char)byte0}{(char)byte1}{(char)byte2}"));
                    }
                    else
                    {
                        // Both parameters are joined into one command, with each value carried as
                        // a char. DayOfWeek is sent as its enum number, where Sunday is 0, and the
                        // year is sent as the year minus 2000, cut to one byte.
                        BaseModelDevice.SentReadWriteCommand(
                            IxleNo.Device.GetLongParametr(111, $"{(char)DateTime.Now.Second}{(char)DateTime.Now.Minute}{(char)DateTime.Now.Hour}") +
                            IxleNo.Device.GetLongParametr(112, $"{(char)DateTime.Now.Day}{(char)DateTime.Now.DayOfWeek}{(char)DateTime.Now.Month}{(char)(byte)(DateTime.Now.Year - 2000)}"));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, because an exception leaving an async
                // void handler has no caller to catch it.
                CustomLogger.Error($"{ex}");
            }
        }

        private void DatePicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                CustomLogger.Info("Сохранение даты синхронно");
                // This snapshot is the value DatePicker_Unfocused compares against.
                prevDate = RTC_DatePicker.Date;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        private async void DatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var date = ((DatePicker)sender).Date;

                // Leaving the picker with the date unchanged sends nothing and shows no prompt.
                if (prevDate != RTC_DatePicker.Date)
                {
                    bool action = await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]);

                    if (action == true)
                    {
                        // Only parameter 112 is sent, so the device's time fields are left as they
                        // are; the bytes follow the same layout as the date part of the send-now
                        // button.
                        BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr(112, $"{(char)date.Day}{(char)date.DayOfWeek}{(char)RTC_DatePicker.Date.Month}{(char)(byte)(date.Year - 2000)}"));
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        private void TimePicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // This snapshot is the value TimePicker_Unfocused compares against.
                prevTime = RTC_TimePicker.Time;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        private async void TimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var time = ((TimePicker)sender).Time;

                // The comparison ignores seconds, and neither send below carries the picker's
                // seconds.
                if (prevTime.Hours != RTC_TimePicker.Time.Hours || prevTime.Minutes != RTC_TimePicker.Time.Minutes)
                {
                    bool action = await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"], viewModel.Resources["No"]);

                    if (action == true)
                    {
                        if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.VT400 || viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.KIV250)
                        {
                            // Seconds are left out; 08:30 gives 30600 = 0x007788, sent as 0x88,
                            // 0x77, 0x00.
                            int seconds = time.Hours * 3600 + time.Minutes * 60;
                            byte byte0 = (byte)(seconds); seconds >>= 8;
                            byte byte1 = (byte)(seconds); seconds >>= 8;
                            byte byte2 = (byte)(seconds);
                            BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr(33, $"{(char)byte0}{(char)byte1}{(char)byte2}"));
                        }
                        else
                        {
                            // The seconds byte is sent as zero, followed by minutes and hours in
                            // the same order as the send-now path.
                            BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr(111, $"{(char)0}{(char)time.Minutes}{(char)time.Hours}"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap on the surrounding element opens the time picker by giving it focus.
                RTC_TimePicker.Focus();
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// There is nothing to load, so this IVentoView member returns an already completed task.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
