/*
 * Gives the AHU screens one shared device model and a temperature-unit setting. Every instance
 * returns the same static currentVentilator, built from BaseModelDevice.currentVentilator, and
 * exposes it through the AHU, Micra, Vento and device interfaces. Each constructor registers one
 * static handler for BaseModelDevice.UpdateDevice. When the sender belongs to the AHU group, that
 * handler zeroes the shared model's modes, readings, speeds, temperatures and alarm state.
 */
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using IxleNo;

namespace LastVersionUA.Views.AHU.ViewModels
{
    public class BaseAHUViewModel : LastVersionUA.ViewModels.ViewModelBase, IBaseViewModelDevice, IAHUViewModel, IMicraViewModel, Vento.ViewModels.IVentoViewModel, Settings.ITemperatur
    {
        /// <summary>
        /// Reads and writes the static TemperatureController.CurrentTemperatureType, so every
        /// instance shares one unit. PropertyChanged is raised only on this instance, and only when
        /// the value actually differs.
        /// </summary>
        public string CurrentTemperatureType
        {
            get => Settings.TemperatureController.CurrentTemperatureType;
            set
            {
                if (value != Settings.TemperatureController.CurrentTemperatureType)
                {
                    Settings.TemperatureController.CurrentTemperatureType = value;
                    OnPropertyChanged(nameof(CurrentTemperatureType));
                }
            }
        }

        public Settings.TemperatureController TemperatureController { get; }

        public BaseAHUViewModel() : base()
        {
            TemperatureController = new Settings.TemperatureController(this);
            // The handler is static and is removed before it is added, so the static event holds
            // one handler and keeps no instance alive.
            LastVersionUA.ViewModels.BaseModelDevice.UpdateDevice -= BaseModelVento_UpdateDevice;
            LastVersionUA.ViewModels.BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;
        }


        /// <summary>
        /// Resets the shared static model, not the sender object. The sender is only tested for its
        /// group, and a non-AHU sender leaves everything untouched.
        /// </summary>
        private static void BaseModelVento_UpdateDevice(LastVersionUA.ViewModels.DeviceViewModel sender)
        {
            if (sender.Group == AddedDevice.Groups.AHUGroup)
            {
                currentVentilator.P_POWER = 0;
                currentVentilator.P_MaxSPEED_MODE = 0;
                currentVentilator.P_SPEED_MODE = 0;
                currentVentilator.P_BOOST_MODE = 0;
                currentVentilator.P_TIMER = 0;
                currentVentilator.P_CurTIMER_TIME = new System.TimeSpan(0);
                currentVentilator.P_SelTEMP_SENSOR = 0;
                currentVentilator.P_CurSelTEMP = 0;
                currentVentilator.P_CurRH_Ext = 0;
                currentVentilator.P_CurCO2_Ext = 0;
                currentVentilator.P_CurPM2_5_Ext = 0;
                currentVentilator.P_CurVOC_Ext = 0;
                currentVentilator.P_CurRH_Int = 0;
                currentVentilator.P_CurCO2_Int = 0;
                currentVentilator.P_CurPM2_5_Int = 0;
                currentVentilator.P_CurVOC_Int = 0;
                currentVentilator.P_MinSPEED = 0;
                currentVentilator.P_MaxSPEED = 0;
                currentVentilator.P_ManualSPEED = 0;
                currentVentilator.P_StatusFanBLOWING = 0;
                currentVentilator.P_OPERATION_MODE = 0;
                currentVentilator.P_StateFILTER = 0;
                currentVentilator.P_WEEK = 0;
                // The password field is the one text value among the numeric resets and gets a
                // fixed string. IngenerPWDisChange below is emptied, and the failed-parameter
                // count goes to -1 rather than 0.
                currentVentilator.P_ENGINEER_PWD = "npwd";
                currentVentilator.P_StatusSetupMODE = 0;
                currentVentilator.P_ALARM = 0;
                currentVentilator.P_SetTEMP = 0;
                currentVentilator.P_CurTEMP_SuAirIn = 0;
                currentVentilator.P_CurTEMP_ExAirIn = 0;
                currentVentilator.P_CurTEMP_ExAirOut = 0;
                currentVentilator.P_CurTEMP_SuAirOut = 0;
                currentVentilator.P_ALARM = 0;
                currentVentilator.ALARMs.Clear();
                currentVentilator.CountNotWorkedParametrsInLastPaket = -1;
                currentVentilator.NotWorkedParametrs.Clear();
                currentVentilator.IngenerPWDisChange = "";
            }
        }

        public LastVersionUA.ViewModels.DeviceViewModel CurrentVentilator => currentVentilator;
        public AHUViewModel CurrentVentoViewModel => currentVentilator;
        /// <summary>
        /// Explicit implementations let the AHU view model answer each interface's
        /// CurrentVentoViewModel with the type that interface declares.
        /// </summary>
        Micra.ViewModels.MicraViewModel IMicraViewModel.CurrentVentoViewModel => CurrentVentoViewModel;

        Vento.VentoViewModel Vento.ViewModels.IVentoViewModel.CurrentVentoViewModel => CurrentVentoViewModel;

        /// <summary>
        /// Built once and shared by every instance, by the static UpdateDevice handler and by
        /// anything reaching the model through CurrentVentilator.
        /// </summary>
        public static AHUViewModel currentVentilator { get; } = new AHUViewModel(LastVersionUA.ViewModels.BaseModelDevice.currentVentilator);
    }
}
