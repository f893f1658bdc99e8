/*
 * Adds four bindable firmware-update values to the AHU base view model, which already supplies the
 * shared unit and temperature setting; none of the code here reads the unit or sends anything to
 * it.
 */
using Xamarin.Forms;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using IxleNo;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace LastVersionUA.Views.AHU.ViewModels
{
    /// <summary>
    /// Firmware update state for the firmware history screen. Each property raises its change event
    /// only when its value actually changes.
    /// </summary>
    public class FirmwareHistoryViewModel : BaseAHUViewModel
    {
        /// <summary>
        /// All four fields start at their defaults, false or null, so writing that same default
        /// first raises no change event.
        /// </summary>
        private bool downloadfmw;
        private bool updateFMVViewIsVisible;
        private string lastUpdatenumbet;
        private bool updateFirmvareIsTrue;
        public bool DownloadFMW
        {
            get => downloadfmw;
            set
            {
                if (value != downloadfmw)
                {
                    // The field is set before the event is raised, so a handler that reads
                    // DownloadFMW already sees the new value.
                    downloadfmw = value;
                    OnPropertyChanged(nameof(DownloadFMW));
                }
            }
        }
        public bool UpdateFMVViewIsVisible
        {
            get => updateFMVViewIsVisible;
            set
            {
                if (value != updateFMVViewIsVisible)
                {
                    updateFMVViewIsVisible = value;
                    OnPropertyChanged(nameof(UpdateFMVViewIsVisible));
                }
            }
        }

        public string LastUpdateNumber
        {
            get => lastUpdatenumbet;
            set
            {
                // String != compares text, not references, so an equal string built elsewhere
                // counts as no change.
                if (value != lastUpdatenumbet)
                {
                    lastUpdatenumbet = value;
                    OnPropertyChanged(nameof(LastUpdateNumber));
                }
            }
        }

        public bool UpdateFirmvareIsTrue
        {
            get => updateFirmvareIsTrue;
            set
            {
                if (value != updateFirmvareIsTrue)
                {
                    updateFirmvareIsTrue = value;
                    OnPropertyChanged(nameof(UpdateFirmvareIsTrue));
                }
            }
        }

    }
}
