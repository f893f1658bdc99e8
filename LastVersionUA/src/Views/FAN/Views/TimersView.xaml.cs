/*
 * Code-behind for a timer settings view. Radio buttons carry numeric values that are turned into
 * one-character codes and sent through BaseModelDevice.SentReadWriteCommand, with a prefix chosen
 * by which handler fired and by the device type. A nested view model, set as BindingContext before
 * the XAML loads, exposes commands that send "$" and "#" codes directly. When the hosting page
 * assigns CallPage, the change is raised through CallPageUpdate, which the constructor wires to
 * copy the page into the view model.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.FAN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimersView : ContentView, IVentoView
    {
        public delegate void CallPageUpdateDelegate(BaseDevicePage page);
        public event CallPageUpdateDelegate CallPageUpdate;
        private TimersViewModel viewModel { get; set; }
        public TimersView()
        {
            // The view model is created and bound before InitializeComponent, so bindings in the
            // XAML resolve against it as soon as they load.
            viewModel = new TimersViewModel();
            BindingContext = viewModel;
            InitializeComponent();
            // This subscription makes every later CallPage change reach viewModel.CallPage.
            this.CallPageUpdate += TimersView_CallPageUpdate;
        }

        private void TimersView_CallPageUpdate(BaseDevicePage page)
        {
            viewModel.CallPage = page;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            var context = this.BindingContext;
        }

        /// <summary>
        /// Maps a radio value to the code sent to BODO devices. For example, 3 gives 15, so the
        /// command becomes "f" followed by the character with code 15. Any value other than 0, 2,
        /// 3, 4 or 6 gives 0.
        /// </summary>
        byte GetValueForBODO(byte val)
        {
            switch(val)
            {
                case 0:
                    return 0;
                case 2:
                    return 5;
                case 3:
                    return 15;
                case 4:
                    return 30;
                case 6:
                    return 60;
                default:
                    return 0;
            }
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged also fires for the button being unchecked, so returning on false
            // sends only one command per selection.
            if (!e.Value)
                return;
            // Value must be a string holding a number from 0 to 255, or byte.Parse throws. The
            // byte is then sent as the character with that code.
            var command = byte.Parse((sender as RadioButton).Value as string);
            if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.BODO)
                BaseModelDevice.SentReadWriteCommand("f" + ((char)GetValueForBODO(command)).ToString());
            else
                BaseModelDevice.SentReadWriteCommand("#" + ((char)command).ToString());
        }
        private void RadioButton_CheckedChanged_1(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value)
                return;
            var command = byte.Parse((sender as RadioButton).Value as string);
            // BODO devices get the "f" prefix from both radio groups. Other devices get "$" here
            // and "#" in the handler above.
            if (viewModel.CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.BODO)
                BaseModelDevice.SentReadWriteCommand("f" + ((char)GetValueForBODO(command)).ToString());
            else
                BaseModelDevice.SentReadWriteCommand("$" + ((char)command).ToString());
        }

        public class TimersViewModel : BaseViewModeliFAN
        {
            public TimersViewModel()
            {
                P_TURN_OFF_DELAY_TIMER_RadioBurronComand = new Command<object>(P_TURN_OFF_DELAY_TIMER_RadioBurron);
                P_TURN_ON_DELAY_TIMER_RadioBurronComand = new Command<object>(P_TURN_ON_DELAY_TIMER_RadioBurron);
                SetRadioButtonValueCommand = new Command<object>((x) => this.SetRadioButtonValue(x));
            }
            void SetRadioButtonValue(object x)
            {
                // Only a RadioButton parameter is checked; any other value is ignored.
                var rb = x as RadioButton;
                if (rb != null)
                    rb.IsChecked = true;


            }
            void P_TURN_ON_DELAY_TIMER_RadioBurron(object obj)
            {
                // This uses the same encoding as the code-behind handlers, but without the BODO
                // mapping.
                var command = byte.Parse(obj as string);
                BaseModelDevice.SentReadWriteCommand("$" + ((char)command).ToString());
            }
            void P_TURN_OFF_DELAY_TIMER_RadioBurron(object obj)
            {
                var command = byte.Parse(obj as string);
                BaseModelDevice.SentReadWriteCommand("#" + ((char)command).ToString());
            }
            public Command P_TURN_OFF_DELAY_TIMER_RadioBurronComand { get; set; }
            public Command P_TURN_ON_DELAY_TIMER_RadioBurronComand { get; set; }
            public Command SetRadioButtonValueCommand { get; set; }
        }


        BaseDevicePage callPage;
        #region IVentoView
        public BaseDevicePage CallPage
        {
            get
            {
                return callPage;
            }
            set
            {
                // Null and the current page are ignored, so CallPageUpdate fires only on a real
                // change.
                if (value != null)
                    if (callPage != value)
                    {
                        callPage = value;
                        CallPageUpdate?.Invoke(callPage);
                    }
            }
        }

        public Task InitializeAsync()
        {
            // There is nothing to load, so a completed task lets callers await this view like any
            // other.
            return Task.CompletedTask;
        }
        #endregion
    }
}
