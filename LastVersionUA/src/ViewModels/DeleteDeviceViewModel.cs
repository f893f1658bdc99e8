/*
 * Holds the state of a delete-device choice: delete locally, in the cloud or both, an enable flag
 * for the delete button, an Activated flag, and the list of devices concerned. Setting Activated
 * raises DeleteDeviceActivated before the value is stored. DeleteDeviceButtonIsEnabled is
 * recomputed from the two delete flags only when something assigns it.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class DeleteDeviceViewModel : ViewModelBase
    {
        public DeleteDeviceViewModel(Page page) : base(page)
        {
            // The list starts empty; the auto-property setter lets callers replace it without
            // change notification.
            DeviceViewModelList = new ObservableCollection<DeviceViewModel>();
        }

        public delegate void DeleteDeviceActivatedDelegate(bool activation);
        public event DeleteDeviceActivatedDelegate DeleteDeviceActivated;

        private bool deleteLocal;
        public bool DeleteLocal
        {
            get
            {
                return deleteLocal;
            }
            set
            {
                if (deleteLocal != value)
                {
                    deleteLocal = value;
                    OnPropertyChanged(nameof(DeleteLocal));
                }
            }
        }

        private bool deleteCloud;
        public bool DeleteCloud
        {
            get
            {
                return deleteCloud;
            }
            set
            {
                if (deleteCloud != value)
                {
                    deleteCloud = value;
                    OnPropertyChanged(nameof(DeleteCloud));
                }
            }
        }

        private bool activated;
        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                if (activated != value)
                {
                    // Subscribers run before the field changes, so a handler that reads Activated
                    // gets the previous value.
                    DeleteDeviceActivated?.Invoke(value);
                    activated = value;
                    OnPropertyChanged(nameof(Activated));
                }
            }
        }

        public ObservableCollection<DeviceViewModel> DeviceViewModelList { get; set; }

        private bool deleteDeviceButtonIsEnabled;
        public bool DeleteDeviceButtonIsEnabled
        {
            get
            {
                return deleteDeviceButtonIsEnabled;
            }
            set
            {
                if (deleteDeviceButtonIsEnabled != value)
                {
                    // The assigned value only triggers the recompute. Example: with DeleteLocal
                    // true and the flag false, assigning true stores true, while assigning false
                    // matches the current value and skips the recompute entirely.
                    if (DeleteCloud || DeleteLocal)
                    {
                        deleteDeviceButtonIsEnabled = true;
                    }
                    else
                    {
                        deleteDeviceButtonIsEnabled = false;
                    }
                    OnPropertyChanged(nameof(DeleteDeviceButtonIsEnabled));
                }
            }
        }
    }
}
