/*
 * Declares two view models based on ViewModelBase: one with no members, and one exposing a device
 * collection and command properties for creating, deleting and saving devices. Both constructors
 * are empty, so every property starts as null.
 */
using LastVersionUA.Models;
using LastVersionUA.Services;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class DevicePagListViewModel: ViewModelBase
    {
        public DevicePagListViewModel()
        {

        }
    }
    public class DevicesListViewModel_New : ViewModelBase
    {
        /// <summary>
        /// ObservableCollection notifies bindings when items are added or removed; assigning a new
        /// collection through this auto-property raises no notification of its own.
        /// </summary>
        public ObservableCollection<DeviceViewModel> Devices { get; set; }
        /// <summary>
        /// Protected setters let only this class or a subclass assign the commands, while views can
        /// still read them.
        /// </summary>
        public ICommand CreateCommandDevice { get; protected set; }
        public ICommand DeleteDeviceCommand { get; protected set; }
        public ICommand DeleteDeviceWhithInternetCommand { get; protected set; }
        public ICommand SaveDeviceCommand { get; protected set; }
        public ICommand SaveDeviceWhithInternetCommand { get; protected set; }

        public ICommand DeviceInternetCommand { get; protected set; }


        public DevicesListViewModel_New()
        {

        }
    }
}
