/*
 * Backs the fan screens with bindable state: flags that show or hide the temperature, air-quality
 * and AQI-info panels, the chosen temperature and air-quality display modes kept in app
 * preferences, and the temperature unit held by a TemperatureController. A command bound from the
 * view sets a flag to open a panel. The matching select command parses its string parameter,
 * stores the mode and closes the panel. A static fan model is shared by all instances and is
 * zeroed when a smart-group device update arrives.
 */
using System;
using System.Windows.Input;
using LastVersionUA.Settings;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using Xamarin.Forms;
using IxleNo;
using Command = Xamarin.Forms.Command;
using Xamarin.Essentials;

namespace LastVersionUA.Views.FAN.ViewModels
{
    /// <summary>
    /// Every bindable property below raises OnPropertyChanged only when the new value differs from
    /// the current one, so writing the same value again causes no view refresh.
    /// </summary>
    public class BaseViewModeliFAN : ViewModelBase, IBaseViewModelDevice, ITemperatur, IStartPageViewModel, IActiveWindow, IAQIInfo
    {
        private bool adminActive;

        /// <summary>
        /// Backing flags for the panels: the visibility commands set them true, and the select
        /// methods and temperature events set them false.
        /// </summary>
        private bool activatedCheckSpeedView;
        private bool activeTemperatureCheck;
        private bool activeTemperatureCheckView;
        private bool activeAIRQualityCheck;
        private bool activeAQIInfoIsVisible;

        public DeviceViewModel CurrentVentilator => currentVentilator;

        public bool AdminActive
        {
            get => adminActive;
            set
            {
                if (adminActive != value)
                {
                    adminActive = value;
                    OnPropertyChanged("AdminActive");
                }
            }
        }

        public BaseViewModeliFAN()
        {
            // The handler is static and is removed before it is added, so the static event holds
            // one handler and keeps no instance alive.
            BaseModelDevice.UpdateDevice -= BaseModelVento_UpdateDevice;
            BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;

            // The controller is built before the event subscription at the end of the constructor,
            // which needs it to exist.
            TemperatureController = new TemperatureController(this);
            // The command parameter reaches CheckTemperaturView as an object and is parsed there.
            CheckTemperaturViewCommand =  new Command(obj => CheckTemperaturView(obj));
            CheckTemperaturViewIsVisibleCommand =  new Command(() =>
            {
                ActiveTemperatureCheckView = true;
            });

            CheckAIRQualityViewIsVisibleCommand = new Command(() =>
            {
                ActiveAIRQualityCheck = true;
            });

            CheckAIRQualityViewCommand = new Command(obj => CheckAIRQualityView(obj));
            ActiveTemperatureCheckCommand = new Command(() =>
            {
                ActiveTemperatureCheck = true;
            });

            ActiveAQICheckInfo_Command = new Command(() => 
            { 
                ActiveAQIInfoIsVisible = true; 
            });

            // Any change reported by the controller closes both temperature panels through the
            // handler below.
            TemperatureController.TemperatureChanged += TemperatureController_TemperatureChanged;
        }

        /// <summary>
        /// Example: parameter "2" stores 2 under curAIRQualityView, while a null or non-numeric
        /// string leaves the stored mode as it was. Either way the air-quality flag is cleared, so
        /// the panel closes even on bad input. The parameter must be a string or null, because any
        /// other type makes the cast throw.
        /// </summary>
        void CheckAIRQualityView(object obj)
        {
            int currentAIRQualityView;

            if (Int32.TryParse((string)obj, out currentAIRQualityView))
            {
                CurrentAIRQualityView = currentAIRQualityView;
            }

            ActiveAIRQualityCheck = false;
        }

        /// <summary>
        /// Same parsing as CheckAIRQualityView but for curTemperatureView, and it clears both
        /// temperature flags, so the panel and the picker view close together.
        /// </summary>
        void CheckTemperaturView(object obj)
        {
            int currentTemperaturView;

            if (Int32.TryParse((string)obj, out currentTemperaturView))
            {
                CurrentTemperaturView = currentTemperaturView;
            }

            ActiveTemperatureCheck = false;
            ActiveTemperatureCheckView = false;
        }

        /// <summary>
        /// The string argument is ignored; only the fact that a change happened matters here.
        /// </summary>
        void TemperatureController_TemperatureChanged(string obj)
        {
            ActiveTemperatureCheck = false;
            ActiveTemperatureCheckView = false;
        }

        /// <summary>
        /// Has no field of its own: reads and writes go straight to TemperatureController, and the
        /// notification fires only when this setter made the change.
        /// </summary>
        public string CurrentTemperatureType
        {
            get => TemperatureController.CurrentTemperatureType;
            set
            {
                if (value != TemperatureController.CurrentTemperatureType)
                {
                    TemperatureController.CurrentTemperatureType = value;
                    OnPropertyChanged("CurrentTemperatureType");
                }
            }
        }

        public TemperatureController TemperatureController { get; }
        public ICommand CheckTemperaturViewCommand { get; set; }
        public ICommand CheckAIRQualityViewCommand { get; set; }
        public ICommand CheckTemperaturViewIsVisibleCommand { get; set; }
        public ICommand CheckAIRQualityViewIsVisibleCommand { get; set; }
        public ICommand TemperaturCutWhellDragStarteCommand { get; set; }
        public ICommand TemperaturCutWhellDragFinishedCommand { get; set; }
        public ICommand ActiveTemperatureCheckCommand { get; set; }
        public ICommand ActiveAQICheckInfo_Command { get; set; }


        public bool ActivatedCheckSpeedView
        {
            get => activatedCheckSpeedView;
            set
            {
                if (activatedCheckSpeedView != value)
                {
                    activatedCheckSpeedView = value;
                    OnPropertyChanged("ActivatedCheckSpeedView");
                }
            }
        }

        public bool ActiveTemperatureCheck
        {
            get => activeTemperatureCheck;
            set
            {
                if (activeTemperatureCheck != value)
                {
                    activeTemperatureCheck = value;
                    OnPropertyChanged("ActiveTemperatureCheck");
                }
            }
        }

        public bool ActiveTemperatureCheckView
        {
            get => activeTemperatureCheckView;
            set
            {
                if (activeTemperatureCheckView != value)
                {
                    activeTemperatureCheckView = value;
                    OnPropertyChanged("ActiveTemperatureCheckView");
                }
            }
        }

        public bool ActiveAIRQualityCheck
        {
            get => activeAIRQualityCheck;
            set
            {
                if (activeAIRQualityCheck != value)
                {
                    activeAIRQualityCheck = value;
                    OnPropertyChanged("ActiveAIRQualityCheck");
                }
            }
        }

        public bool ActiveAQIInfoIsVisible
        {
            get => activeAQIInfoIsVisible;
            set
            {
                if (activeAQIInfoIsVisible != value)
                {
                    activeAQIInfoIsVisible = value;
                    OnPropertyChanged("ActiveAQIInfoIsVisible");
                }
            }
        }


        /// <summary>
        /// Kept in Xamarin.Essentials Preferences under curTemperatureView with 0 as the default,
        /// so the choice survives app restarts and is shared by every instance. The setter reads
        /// the stored value to compare before it writes.
        /// </summary>
        public int CurrentTemperaturView
        {
            get => Preferences.Get("curTemperatureView", 0);
            set
            {
                if (value != Preferences.Get("curTemperatureView", 0))
                {
                    Preferences.Set("curTemperatureView", value);
                    OnPropertyChanged("CurrentTemperaturView");
                }
            }
        }

        /// <summary>
        /// Same storage scheme as CurrentTemperaturView, under the key curAIRQualityView with
        /// default 0.
        /// </summary>
        public int CurrentAIRQualityView
        {
            get => Preferences.Get("curAIRQualityView", 0);
            set
            {
                if (value != Preferences.Get("curAIRQualityView", 0))
                {
                    Preferences.Set("curAIRQualityView", value);
                    OnPropertyChanged("CurrentAIRQualityView");
                }
            }
        }

        /// <summary>
        /// Built once, on first use of the class, around BaseModelDevice.currentVentilator.
        /// CurrentVentilator exposes this same object to bindings, so all instances and the static
        /// handler below work on one fan model.
        /// </summary>
        public static iFANViewModel currentVentilator { get; } = new iFANViewModel(BaseModelDevice.currentVentilator);

        /// <summary>
        /// Runs for every device update. A sender outside SmartGroup leaves the fan model
        /// untouched. For a SmartGroup sender, the shared model is reset, not the sender itself.
        /// </summary>
        static void BaseModelVento_UpdateDevice(DeviceViewModel sender)
        {
            if(sender.Group == AddedDevice.Groups.SmartGroup)
            {
                // Сброс настроек

                currentVentilator.P_STATUS_TIMER = 0;
                currentVentilator.P_STATUS_HUMIDITY = 0;
                currentVentilator.P_STATUS_TEMPERATURE = 0;
                currentVentilator.P_BATTERY = 0;
                currentVentilator.P_STATUS_SWITCH = 0;
                currentVentilator.P_STATUS_MOTION = 0;
                currentVentilator.P_STATUS_INTERVAL = 0;
                currentVentilator.P_STATUS_SILENT = 0;
                currentVentilator.P_ENABLE_TEMPERATURE = 0;
                currentVentilator.P_POWER = 0;
                currentVentilator.P_BATTERY = 0;
                currentVentilator.P_24_HOURS_MODE = 0;
                currentVentilator.P_RPM = 0;
                currentVentilator.P_BOOST_MODE = 0;
                // Boost time left becomes zero hours, minutes and seconds.
                currentVentilator.P_BOOST_LEFTOVER_TIMER = new TimeSpan(0, 0, 0);
                currentVentilator.P_STATUS_TIMER = 0;
                currentVentilator.P_STATUS_LIGHT = 0;
                currentVentilator.P_STATUS_MOTION = 0;
                currentVentilator.P_STATUS_SWITCH = 0;
                currentVentilator.P_STATUS_INTERVAL = 0;
                currentVentilator.P_CURRENT_HUMIDITY = 0;
                currentVentilator.P_CURRENT_TEMPERATURE = 0;
                currentVentilator.P_TURN_ON_DELAY_TIMER = new TimeSpan();
                // Hours 0, minutes 60, seconds 0: the turn-off delay resets to one hour rather
                // than to zero, while the turn-on delay above becomes zero.
                currentVentilator.P_TURN_OFF_DELAY_TIMER = new TimeSpan(0, 60, 0);

                // The air-quality readings and the alarm are cleared along with the other values.
                currentVentilator.P_CURRENT_AQI = 0;
                currentVentilator.P_STATUS_AQI = 0;
                currentVentilator.P_ALARM = 0;
            }
        }
    }
}
