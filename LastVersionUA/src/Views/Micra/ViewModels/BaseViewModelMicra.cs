/*
 * Provides the Micra view model, which shares one static MicraViewModel across every instance;
 * that object is built once from BaseModelDevice.currentVentilator and exposed through several
 * interface properties. Each constructor subscribes a static handler to
 * BaseModelDevice.UpdateDevice. That handler zeroes the shared ventilator's parameters whenever a
 * VentoU device reports an update. The temperature type is read and written through a static
 * setting on TemperatureController.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using System;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.Micra.ViewModels
{
    public class BaseViewModelMicra : LastVersionUA.ViewModels.ViewModelBase, Device.ViewModels.IBaseViewModelDevice, IMicraViewModel, IVentoViewModel, Settings.ITemperatur
    {

        /// <summary>
        /// Proxies a static setting, so a change made here is seen by every instance, but change
        /// notification is raised only on this instance.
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

        /// <summary>
        /// Created once for the type, so every instance and both interface views below return the
        /// same object.
        /// </summary>
        public static MicraViewModel currentVentilator { get; } = new MicraViewModel(LastVersionUA.ViewModels.BaseModelDevice.currentVentilator);
        public DeviceViewModel CurrentVentilator
        {
			get => currentVentilator;
        }
        LastVersionUA.Views.Vento.VentoViewModel IVentoViewModel.CurrentVentoViewModel => currentVentilator;
        public MicraViewModel CurrentVentoViewModel => currentVentilator;
        private bool adminActive;

		public bool AdminActive
		{
			get => adminActive;
			set
			{
				if (adminActive != value)
				{
					adminActive = value;
					OnPropertyChanged(nameof(AdminActive));
				}
			}
		}
		public BaseViewModelMicra()
        {
            // Removing before adding keeps a single subscription however many instances are built,
            // because the handler is static and each extra += of it would add another call.
            BaseModelDevice.UpdateDevice -= BaseModelVento_UpdateDevice;
            BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;
            
            TemperatureController = new Settings.TemperatureController(this);
        }

        /// <summary>
        /// Acts only for senders in the VentoU group and otherwise ignores the sender, resetting
        /// the shared ventilator whichever VentoU device sent the update. Alarms and the not-worked
        /// parameter list are emptied, and the not-worked count is set to -1 rather than 0.
        /// </summary>
        private static void BaseModelVento_UpdateDevice(DeviceViewModel sender)
        {
            if (sender.Group == AddedDevice.Groups.VentoU)
            {
                currentVentilator.P_ALARM = 0;
                currentVentilator.P_POWER = 0;
                currentVentilator.P_SPEED_MODE = 0;
                currentVentilator.P_ManualSPEED = 0;
                currentVentilator.P_DIRECTION_MODE = 0;
                currentVentilator.P_SetTIMER_HOURS = 0;
                currentVentilator.P_RECIR_MODE = 0;
                currentVentilator.P_CurSelTEMP = 0;
                currentVentilator.P_WEEK = 0;
                currentVentilator.P_TIMER = 0;
                currentVentilator.P_CurTIMER_TIME = new TimeSpan();
                currentVentilator.P_BOOST_MODE = 0;
                currentVentilator.P_StateFILTER = 0;
                currentVentilator.P_CurBoostSWITCH = 0;
                currentVentilator.P_SuSPEED1 = 0;
                currentVentilator.P_SetFILTER_TIMER = 0;
                currentVentilator.P_StatusFanBLOWING = 0;
                currentVentilator.P_StatusHEATER = 0;
                currentVentilator.P_SetTEMP = 0;
                currentVentilator.P_ReactingHUMIDITY = 0;
                currentVentilator.P_Reacting10V_SENSOR = 0;
                currentVentilator.ALARMs.Clear();
                currentVentilator.CountNotWorkedParametrsInLastPaket = -1;
                currentVentilator.NotWorkedParametrs.Clear();
            }
            
        }
    }
}
