/*
 * Sets up the Breezy start page: it plugs in a BaseViewModelBreezy and wires the wheel-drag and
 * battery commands.
 */
using System.Windows.Input;
using LastVersionUA.ViewModels;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels.Breezy
{
    public class StartViewModel: StartPageViewModel
    {
        public ICommand TapOnBatteryCommand => new Command(() => {
        });
        public ICommand BatteryCommand { get; set; }


        public StartViewModel()
            : base()
        {
            BaseModelVithVentilator = new BaseViewModelBreezy();
            TemperaturCutWhellDragStarteCommand = new Command(() => TemperaturCutWhellDragStarte());
            TemperaturCutWhellDragFinishedCommand = new Command(() => TemperaturCutWhellDragFinished());
            BatteryCommand = new Command(BatteryOnOff);
        }
        private void BatteryOnOff(object obj)
        {
            // The toggle runs only when the current ventilator implements IP_TEMP_CTRL. In demo
            // mode the value flips locally. Otherwise a read-write command is sent: "h" plus one
            // character, which is code 0 when P_TEMP_CTRL is 1 and code 1 for any other value. In
            // that case the local value is left as it is.
            if (CurrentVentilator as  IxleNo.ParametrInterfaces.ParametrInterfaceCreator.IP_TEMP_CTRL is IxleNo.ParametrInterfaces.ParametrInterfaceCreator.IP_TEMP_CTRL ip)
            {
                if (CurrentVentilator.IsDemo)
                {
                    ip.P_TEMP_CTRL = ip.P_TEMP_CTRL == 1 ? (byte)0 : (byte)1;
                }
                else
                {
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("h" + (ip.P_TEMP_CTRL == 1 ? ((char)0).ToString() : ((char)1).ToString()));
                }
            }
        }
    }
}
