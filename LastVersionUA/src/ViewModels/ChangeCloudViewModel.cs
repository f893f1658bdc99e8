/*
 * Holds the state of a two-option cloud choice: the AddCloud and Cloud flags, an ApplyIsEnabled
 * flag derived from them, and an Activated flag. Setting Activated raises ChangeCloudActivated.
 * The view model listens to its own event, so deactivation clears both options, and each cleared
 * option in turn recomputes ApplyIsEnabled.
 */
using IxleNo;
using static IxleNo.Device;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class ChangeCloudViewModel : ViewModelBase
    {
        public ChangeCloudViewModel(Page page) : base(page)
        {
            // Subscribing to its own event keeps the reset-on-deactivate rule inside the view
            // model; any outside subscribers to the same event are invoked as well.
            ChangeCloudActivated += ChangeCloudViewModel_ChangeCloudActivated;
        }
        public delegate void ChangeCloudActivatedDelegate(bool activation);
        public event ChangeCloudActivatedDelegate ChangeCloudActivated;

        private void ChangeCloudViewModel_ChangeCloudActivated(bool activation)
        {
            if (!activation)
            {
                AddCloud = false;
                Cloud = false;
            }
        }

        private bool addCloud;
        public bool AddCloud
        {
            get
            {
                return addCloud;
            }
            set
            {
                if (addCloud != value)
                {
                    addCloud = value;
                    OnPropertyChanged(nameof(AddCloud));
                    ApplyIsEnabled = value;
                }
            }
        }

        private bool cloud;
        public bool Cloud
        {
            get
            {
                return cloud;
            }
            set
            {
                if (cloud != value)
                {
                    cloud = value;
                    OnPropertyChanged(nameof(Cloud));
                    ApplyIsEnabled = value;
                }
            }
        }

        private bool applyIsEnabled;
        public bool ApplyIsEnabled
        {
            get
            {
                return applyIsEnabled;
            }
            set
            {
                // The assigned value only triggers a recompute; the stored flag is AddCloud ||
                // Cloud. Example: with both options on, clearing Cloud passes false, which differs
                // from the current true, yet AddCloud keeps the result true.
                if (applyIsEnabled != value)
                {
                    if (AddCloud || Cloud)
                    {
                        applyIsEnabled = true;
                    }
                    else
                    {
                        applyIsEnabled = false;
                    }
                    OnPropertyChanged(nameof(ApplyIsEnabled));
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
                    // The event fires before the field changes, so a handler that reads Activated
                    // still sees the previous value.
                    ChangeCloudActivated?.Invoke(value);
                    activated = value;
                    OnPropertyChanged(nameof(Activated));
                }
            }
        }

        public DeviceViewModel DeviceViewModel { get; set; }
    }
}
