/*
 * Bindable description of one selectable device type: a display name with an optional German
 * variant, a group value, a device-type value and a command to select it. Each property setter
 * raises PropertyChanged only when the value really changes, and errors from notification handlers
 * are logged instead of propagated.
 */
using System;
using Xamarin.Forms;
using NLog;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using LastVersionUA.ViewModels;
using IxleNo;
using System.Windows.Input;



namespace LastVersionUA.Views
{
    public class DeviceType : INotifyPropertyChanged
    {
        private string name;
        private string name_De;
        private AddedDevice.Groups typeDevice;
        private IxleNo.Device.TypeDevice realtypeDevice;
        public string Name {
            get {
                // The German name wins only when the app language is "de" and a German name was
                // given; otherwise the default name is returned.
                if(App.CurrentLanguage=="de"&& !string.IsNullOrEmpty(name_De))
                {
                    return name_De;
                }
                return name;
            }
            set 
            {
                // The check is against the stored default name, not against the German text the
                // getter may return, so setting Name never changes name_De.
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public AddedDevice.Groups DeviceTypeNumber 
        {
            get
            {
                return typeDevice;
            }
            set
            {
                if (typeDevice !=value)
                {
                    typeDevice = value;
                    OnPropertyChanged(nameof(DeviceTypeNumber));
                }
            }
        }
        public IxleNo.Device.TypeDevice RealtypeDevice
        {
            get
            {
                return realtypeDevice;
            }
            set
            {
                if(realtypeDevice!= value)
                {
                    realtypeDevice = value;
                    OnPropertyChanged(nameof(RealtypeDevice));
                }

            }

        }
        public ICommand CheckThisTypeCommand  {get; set; }
        readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public DeviceType() { }
        /// <summary>
        /// With the defaults, the device type is NoCheckDevice and the empty German name makes Name
        /// always return the default name.
        /// </summary>
        public DeviceType(string name, AddedDevice.Groups deviceTypeNumber, IxleNo.Device.TypeDevice realtypeDevice=IxleNo.Device.TypeDevice.NoCheckDevice, string name_DE="")

        {
            Name = name;
            DeviceTypeNumber = deviceTypeNumber;
            RealtypeDevice = realtypeDevice;
            // Assigned to the field directly, so no change notification is raised for the German
            // name.
            name_De = name_DE;
        }

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propName = "")
        {
            try
            {
                // The null-conditional skips raising when no handler is attached; a throwing
                // handler is caught below, so the setter that called this still completes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

}
