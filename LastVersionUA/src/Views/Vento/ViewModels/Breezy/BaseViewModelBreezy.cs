/*
 * Gives Breezy screens one shared BreezyViewModel. It is built once from
 * BaseModelDevice.currentVentilator when the type is first used, and it is exposed through the
 * Vento, Micra and device interfaces, so every instance and subclass sees the same object. Each
 * constructor keeps a single static UpdateDevice handler, which resets that shared view model's
 * chart state when a Breezy-group device updates. Instance state is an AQI-info visibility flag,
 * an admin flag and a TemperatureController that stores the temperature type.
 */
using System.Windows.Input;
using LastVersionUA.Settings;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels.Breezy
{
    public class BaseViewModelBreezy : ViewModelBase, IBaseViewModelDevice, IBreezyViewModel, IVentoViewModel, ITemperatur, IAQIInfo, IMicraViewModel
    {
        private bool activeAQIInfoIsVisible;
        private bool adminActive;

        /// <summary>
        /// The static initializer takes whatever BaseModelDevice.currentVentilator holds when the
        /// type is first touched. The property has no setter, so later changes to that field never
        /// replace this object.
        /// </summary>
        public static BreezyViewModel currentVentilator { get; } = new BreezyViewModel(BaseModelDevice.currentVentilator);
        VentoViewModel IVentoViewModel.CurrentVentoViewModel => currentVentilator;
        MicraViewModel IMicraViewModel.CurrentVentoViewModel => currentVentilator;

        public DeviceViewModel CurrentVentilator => currentVentilator;
        public bool ActiveAQIInfoIsVisible
        {
            get { return activeAQIInfoIsVisible; }
            set
            {
                if (activeAQIInfoIsVisible != value)
                {
                    activeAQIInfoIsVisible = value;
                    OnPropertyChanged("ActiveAQIInfoIsVisible");
                }
            }
        }
        public ICommand ActiveAQICheckInfo_Command { get => new Command(() => ActiveAQIInfoIsVisible = true); set { } }

        public string CurrentTemperatureType
        {
            // Reads and writes go to the TemperatureController that the constructor creates, so
            // the value lives there and a notification is raised only when it changes.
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

        public bool AdminActive
        {
            get { return adminActive; }
            set
            {
                if (adminActive != value)
                {
                    adminActive = value;
                    OnPropertyChanged("AdminActive");
                }
            }
        }

        /// <summary>
        /// The handler is static and is removed before it is added, so the static event holds
        /// one handler and keeps no instance alive.
        /// </summary>
        public BaseViewModelBreezy()
        {
            BaseModelDevice.UpdateDevice -= BaseModelVento_UpdateDevice;
            BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;
            TemperatureController = new TemperatureController(this);
        }

        private static void BaseModelVento_UpdateDevice(DeviceViewModel sender)
        {
            // Only Breezy-group updates reset the charts. The elements are emptied, the download
            // flag is cleared and both step counters go back to zero, so the next download starts
            // again from the first step.
            if (sender.Group == IxleNo.AddedDevice.Groups.BreezyGroup)
            {
                currentVentilator.ChartList.Elements.Clear();
                currentVentilator.ChartList.ChartDownloadedFull = false;
                currentVentilator.ChartList.NextStep = 0;
                currentVentilator.NextStepChartList = 0;
            }
        }
    }

}
