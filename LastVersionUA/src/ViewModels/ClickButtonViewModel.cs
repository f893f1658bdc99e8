/*
 * Holds bindable state for the click-button page: a NextPageIsTrue flag, the device group and the
 * device type. Each setter stores the value and raises PropertyChanged only when it differs from
 * the current one, so assigning the same value again notifies nobody. There is no constructor
 * logic, so each property keeps its type's default until set.
 */
using IxleNo;
using static IxleNo.AddedDevice;
using static IxleNo.Device;

namespace LastVersionUA.ViewModels
{
    public class ClickButtonViewModel : ViewModelBase
    {
        private bool nextPageIsTrue;
        public bool NextPageIsTrue
        {
            get
            {
                return nextPageIsTrue;
            }
            set
            {
                if (nextPageIsTrue != value)
                {
                    nextPageIsTrue = value;
                    OnPropertyChanged(nameof(NextPageIsTrue));
                }
            }
        }

        private Groups groupDevice;
        public Groups GroupDevice
        {
            get
            {
                return groupDevice;
            }
            set
            {
                if (groupDevice != value)
                {
                    groupDevice = value;
                    OnPropertyChanged(nameof(GroupDevice));
                }
            }
        }

        private TypeDevice typeDevice;
        public TypeDevice TypeDevice
        {
            get
            {
                return typeDevice;
            }
            set
            {
                if (typeDevice != value)
                {
                    typeDevice = value;
                    OnPropertyChanged(nameof(TypeDevice));
                }
            }
        }
    }
}
