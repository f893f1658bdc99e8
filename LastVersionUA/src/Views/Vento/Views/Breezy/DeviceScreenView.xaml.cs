/*
 * A Xamarin.Forms view bound to a Breezy DeviceScreenViewModel whose two time pickers write time
 * parameters to the device. Each picker's Focused handler stores its current time, and its
 * Unfocused handler compares against that snapshot. If the time changed, the handler asks for
 * confirmation through the static BaseModelDevice.CallPage alert. For VentsNextGeneration devices
 * it then sends parameter 1033 or 1032. Errors are logged instead of propagated. Setting CallPage
 * raises CallPageUpdate.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views.Breezy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceScreenView : ContentView, IVentoView
    {
        BaseDevicePage callPage;

        private ViewModels.Breezy.DeviceScreenViewModel viewModel { get; set; }

        private readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        public DeviceScreenView()
        {
            // The view model is assigned as BindingContext before InitializeComponent, so bindings
            // created from the XAML resolve against it immediately.
            viewModel = new ViewModels.Breezy.DeviceScreenViewModel();

            BindingContext = viewModel;

            InitializeComponent();
        }

        public event CallPageUpdateDelegate CallPageUpdate;

        public BaseDevicePage CallPage
        {
            get { return callPage; }
            set
            {
                // Null and same-page assignments are ignored, so CallPageUpdate fires only when
                // the page actually changes.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    this.CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        TimeSpan P_DisplayOffFrom;
        TimeSpan P_DisplayOffTo;

        

        private void CustomTimePicker_Focused(object sender, FocusEventArgs e)
        {
            // The snapshot lets the Unfocused handler skip the prompt and the send when the user
            // closes the picker without changing the time.
            P_DisplayOffTo = ((Xamarin.Forms.TimePicker)sender).Time;
        }

        private async void CustomTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var time = ((Xamarin.Forms.TimePicker)sender).Time;
                if (P_DisplayOffTo != time)
                {
                    // The alert goes through the static BaseModelDevice.CallPage, not this view's
                    // CallPage property.
                    if (
                            await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"],
                                          viewModel.Resources["ApllyParametrs"],
                                          viewModel.Resources["Yes"],
                                          viewModel.Resources["No"]))
                    {
                        if (viewModel.CurrentVentilator.Group == IxleNo.AddedDevice.Groups.VentsNextGeneration)
                        {
                          // Minutes come first, then hours, each as one character of the payload;
                          // 07:05 gives the characters U+0005 then U+0007.
                          var P_ = (byte)time.Minutes;
                          var H_ = (byte)time.Hours;

                                string value = IxleNo.Device.GetLongParametr(1033,
                                                    $"{Convert.ToChar(P_)}{Convert.ToChar(H_)}");

                                           // The page prefix for parameter 1033 is prepended to
                                           // the encoded value to form the read-write command.
                                           LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(IxleNo.BGCP.SetPage(IxleNo.BGCP.GetPage(1033)) + value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // These handlers are async void, so an exception would not reach any caller; it is
                // logged here instead.
                CustomLogger.Error($"{ex}");
            }
        }
        private void CustomTimePicker_Focused_1(object sender, FocusEventArgs e)
        {
            // This is the snapshot for the second picker, compared in
            // CustomTimePicker_Unfocused_1.
            P_DisplayOffFrom = ((Xamarin.Forms.TimePicker)sender).Time;
        }
        
        private async void CustomTimePicker_Unfocused_1(object sender, FocusEventArgs e)
        {
            try
            {
                var time = ((Xamarin.Forms.TimePicker)sender).Time;
                if (P_DisplayOffFrom != time)
                {
                    if (
                            await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"],
                                          viewModel.Resources["ApllyParametrs"],
                                          viewModel.Resources["Yes"],
                                          viewModel.Resources["No"]))
                    {
                        // Same encoding and send as the other picker, but for parameter 1032;
                        // other device groups get nothing sent after confirmation.
                        if(viewModel.CurrentVentilator.Group == IxleNo.AddedDevice.Groups.VentsNextGeneration)
                        {
                            var P_ = (byte)time.Minutes;
                            var H_ = (byte)time.Hours;

                                          string value = IxleNo.Device.GetLongParametr(1032,
                                              $"{Convert.ToChar(P_)}{Convert.ToChar(H_)}");

                            LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(IxleNo.BGCP.SetPage(IxleNo.BGCP.GetPage(1032)) + value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// No asynchronous setup is needed, so an already completed task is returned.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;


    }
}
