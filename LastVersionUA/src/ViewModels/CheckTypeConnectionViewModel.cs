/*
 * Holds the device group passed to its constructor, exposed without change notification.
 */
using IxleNo;
using Xamarin.Forms;
using static IxleNo.AddedDevice;

namespace LastVersionUA.ViewModels
{
    public class CheckTypeConnectionViewModel : ViewModelBase
    {
        public Groups Group { get; set; }

        public CheckTypeConnectionViewModel(Groups group)
        {
            Group = group;
        }
    }
}
