/*
 * Toggles boost mode: the command reads the shared boost-mode parameter from application
 * resources, sets it to 1 if the ventilator reports 0, otherwise to 0, and sends it through the
 * ventilator's read-write command.
 */
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.FAN.ViewModels
{
    public class StartViewModel : BaseViewModeliFAN
    {
        public Command BoostClickCommand { get; set; }

        public StartViewModel() : base()
        {
            BoostClickCommand = new Command(() =>
            {
                IParametr param = (IParametr)Application.Current.Resources[ParametrList.P_BOOST_MODE.Name];
                // Any nonzero current value, not only 1, switches boost off.
                param.Value = currentVentilator.P_BOOST_MODE == 0 ? (byte)1 : (byte)0;
                CurrentVentilator.SendReadWriteCommand?.Execute(param);
            });
        }
    }
}
