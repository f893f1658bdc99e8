/*
 * Base view model for the old-protocol Vento pages. It exposes a single static VentoOldViewModel,
 * built from BaseModelDevice.currentVentilator and shared by every instance of this class and its
 * subclasses, under three interface-typed properties. The constructor subscribes to
 * BaseModelDevice.UpdateDevice. When an update names a device in VentoOldGroup, the shared model's
 * parameters are reset and its Ip is replaced. The temperature unit is stored in a
 * TemperatureController created with this instance.
 */
using System;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Settings;
using LastVersionUA.ViewModels;
using IxleNo;

namespace LastVersionUA.Views.VentoOld.ViewModels
{
    public class BaseVentoOldViewModel : ViewModelBase, IBaseViewModelDevice, IVentoViewModel, ITemperatur
    {
        /// <summary>
        /// Set once, when the type is first used, so BaseModelDevice.currentVentilator must already
        /// hold the device by then; with only a getter, this reference never changes afterwards.
        /// </summary>
        public static VentoOldViewModel currentVentilator { get; } = new VentoOldViewModel(BaseModelDevice.currentVentilator);

        /// <summary>
        /// The cast does not change anything: VentoOldViewModel derives from VentoViewModel, so
        /// this returns the same shared object.
        /// </summary>
        VentoViewModel IVentoViewModel.CurrentVentoViewModel => currentVentilator as VentoOldViewModel;

        public DeviceViewModel CurrentVentilator => currentVentilator;

        public VentoOldViewModel VentoOldViewModel => (currentVentilator);

        public BaseVentoOldViewModel() : base()
        {
            // Each new instance adds its own handler, and every handler resets the same static
            // model.
            BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;
            TemperatureController = new TemperatureController(this);
        }
        #region IVentoViewModel
        /// <summary>
        /// Updates for devices outside VentoOldGroup are ignored; for the old group, every reported
        /// value of the shared model is set back to zero, and timers to 0:00:00.
        /// </summary>
        private void BaseModelVento_UpdateDevice(DeviceViewModel obj)
        {
            if (obj.Group == AddedDevice.Groups.VentoOldGroup)
            {
                VentoOldViewModel.P_ALARM = 0;
                VentoOldViewModel.P_POWER = 0;
                VentoOldViewModel.P_SPEED_MODE = 0;
                VentoOldViewModel.P_ManualSPEED = 0;
                VentoOldViewModel.P_DIRECTION_MODE = 0;
                VentoOldViewModel.P_WEEK = 0;
                VentoOldViewModel.P_TIMER = 0;
                VentoOldViewModel.P_CurTIMER_TIME = new TimeSpan(0, 0, 0);
                VentoOldViewModel.P_BOOST_MODE = 0;

                VentoOldViewModel.P_StateFILTER = 0;
                VentoOldViewModel.P_CurBoostSWITCH = 0;

                VentoOldViewModel.P_SuSPEED1 = 0;

                VentoOldViewModel.P_SetFILTER_TIMER = 0;

                VentoOldViewModel.P_ReactingHUMIDITY = 0;
                VentoOldViewModel.P_Reacting10V_SENSOR = 0;

                VentoOldViewModel.Setting_Timer_after_reacting_any_sensor = new TimeSpan(0, 0, 0);

                // Takes obj.Ip unless it is null, empty or whitespace, in which case it copies
                // DevicePWD from the same shared model.
                VentoOldViewModel.Ip = string.IsNullOrWhiteSpace(obj.Ip) ? CurrentVentilator.DevicePWD : obj.Ip;
            }
        }
        #endregion

        #region ITemperature
        public string CurrentTemperatureType
        {
            get
            {
                return TemperatureController.CurrentTemperatureType;
            }
            set
            {
                // PropertyChanged is raised only when the unit actually changes, so setting the
                // same value twice notifies once.
                if (value != TemperatureController.CurrentTemperatureType)
                {
                    TemperatureController.CurrentTemperatureType = value;
                    OnPropertyChanged("CurrentTemperatureType");
                }
            }
        }
        public TemperatureController TemperatureController { get; }
        #endregion
    }
}
