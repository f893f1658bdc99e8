/*
 * Serves as the shared base for the Vento screen view models. The ventilator view model is held in
 * a static property, so every instance reads and writes the same device state. The temperature
 * unit is forwarded to a TemperatureController that each instance builds for itself. The class
 * also carries change-notifying flags for admin mode and the air-quality info panel. Each instance
 * subscribes to BaseModelDevice.UpdateDevice in its constructor, and a reported VentUral device
 * resets the shared ventilator's parameters to zero.
 */
using NLog;
using System;
using System.Windows;
using System.Windows.Input;
using Xamarin.Forms;

using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;

using IxleNo;
using LastVersionUA.Models;
using LastVersionUA.Settings;
using LastVersionUA.Views.Device.ViewModels;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class BaseViewModelVento : ViewModelBase, IBaseViewModelDevice, IVentoViewModel, ITemperatur, IAQIInfo
    {
        /// <summary>
        /// Reads and writes go straight to the controller's value, and notification fires only when
        /// a different unit is set.
        /// </summary>
        public string CurrentTemperatureType
        {
            get
            {
                return TemperatureController.CurrentTemperatureType;
            }
            set
            {
                if (value != TemperatureController.CurrentTemperatureType)
                {
                    TemperatureController.CurrentTemperatureType = value;
                    OnPropertyChanged(nameof(CurrentTemperatureType));
                }
            }
        }



        #region Инфо по качеству воздуха

        private bool activeAQIInfoIsVisible;
        public bool ActiveAQIInfoIsVisible
        {
            get { return activeAQIInfoIsVisible; }
            set
            {
                if (activeAQIInfoIsVisible != value)
                {
                    activeAQIInfoIsVisible = value;
                    OnPropertyChanged(nameof(ActiveAQIInfoIsVisible));
                }
            }
        }

        /// <summary>
        /// Each read builds a new command whose only action is to show the air-quality info;
        /// assignments are discarded by the empty setter.
        /// </summary>
        public ICommand ActiveAQICheckInfo_Command
        {
            get
            {
                return new Xamarin.Forms.Command(() => {
                    ActiveAQIInfoIsVisible = true;
                });
            }
            set { }
        }


        #endregion

        #region NonStatic



        /// <summary>
        /// Created once in the constructor, with this view model as its owner, and never replaced,
        /// since there is no setter.
        /// </summary>
        public TemperatureController TemperatureController { get; }
     
        public BaseViewModelVento()
        {
            // Every constructed instance adds its own handler, so one UpdateDevice event runs the
            // reset once per subscribed view model.
            BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;
            TemperatureController = new TemperatureController(this);
        }

        /// <summary>
        /// The base returns the static instance shared by every view model of this type; derived
        /// classes can override it.
        /// </summary>
        public virtual VentoViewModel CurrentVentoViewModel 
        {
            get
            {
                return currentVentilator;
            }
        }

        public DeviceViewModel CurrentVentilator { get { return currentVentilator; } }

        private bool adminActive;
        public bool AdminActive
        {
            get { return adminActive; }
            set
            {
                if (adminActive != value)
                {
                    adminActive = value;
                    OnPropertyChanged(nameof(AdminActive));
                }
            }
        }

        private readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
        //--------------------------------------------On Changed Device------------------------------------------------



        #region Callbacks

        public virtual void BaseModelVento_UpdateDevice(DeviceViewModel sender)
        {
            // Only VentUral devices trigger the reset; other groups leave the shared ventilator
            // untouched. The zeros go to CurrentVentoViewModel, not to the sender.
            if (sender.Group == AddedDevice.Groups.VentUral)
            {
                CurrentVentoViewModel.P_ALARM = 0;
                CurrentVentoViewModel.P_ALARM = 0;
                CurrentVentoViewModel.P_POWER = 0;
                CurrentVentoViewModel.P_SPEED_MODE = 0;
                CurrentVentoViewModel.P_ManualSPEED = 0;
                CurrentVentoViewModel.P_DIRECTION_MODE = 0;
                CurrentVentoViewModel.P_WEEK = 0;
                CurrentVentoViewModel.P_TIMER = 0;
                CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan();
                CurrentVentoViewModel.P_BOOST_MODE = 0;
                CurrentVentoViewModel.P_StateFILTER = 0;
                CurrentVentoViewModel.P_CurBoostSWITCH = 0;
                CurrentVentoViewModel.P_SuSPEED1 = 0;
                CurrentVentoViewModel.P_SetFILTER_TIMER = 0;
                CurrentVentoViewModel.P_ReactingHUMIDITY = 0;
                CurrentVentoViewModel.P_Reacting10V_SENSOR = 0;
            }
        }
        #endregion

        /// <summary>
        /// Built once, from BaseModelDevice.currentVentilator, when the type is first used.
        /// </summary>
        public static VentoViewModel currentVentilator { get; } = new VentoViewModel(BaseModelDevice.currentVentilator);
    }
}
