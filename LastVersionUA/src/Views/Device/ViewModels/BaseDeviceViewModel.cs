/*
 * Exposes one shared device to bound views, refreshes their bindings whenever the device model
 * reports an update, and turns a numeric command parameter into a two-character read/write
 * request.
 */
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using static LastVersionUA.ViewModels.BaseModelDevice;

namespace LastVersionUA.Views.Device.ViewModels
{
    public class BaseDeviceViewModel : ViewModelBase, IBaseViewModelDevice
    {    
        /// <summary>
        /// Read once when the type is initialized, so every instance shares the same device object.
        /// </summary>
        public static DeviceViewModel currentVentilator { get; } = BaseModelDevice.currentVentilator;
        public DeviceViewModel CurrentVentilator => currentVentilator;

        public Command Switch_Command { get; set; }


        public BaseDeviceViewModel()
        {
            Switch_Command = new Command(obj => { SwitchAction(obj); });
            // Every new instance adds its own handler to this static event.
            BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;

        }

        /// <summary>
        /// The sender is not used; notifications always go to the shared device for these nine
        /// property names.
        /// </summary>
        private void BaseModelVento_UpdateDevice(DeviceViewModel sender)
        {
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.CloudNotSupport));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.Connection));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.DeviceType));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.Group));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.Id));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.Name));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.NotWorkedParametrs));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.ProtocolType));
            CurrentVentilator.OnPropertyChanged(nameof(CurrentVentilator.DevicePWD));

        }

        void SwitchAction(object obj)
        {
            if (byte.TryParse((string)obj, out byte IDCommand))
                BaseModelDevice.SentReadWriteCommand($"{(char)IDCommand}\u0002");

        }
    }
}
