/*
 * Settings-page view model with no members of its own; it inherits everything, including the
 * shared device model, from BaseVentoOldViewModel.
 */
using Xamarin.Forms;
using LastVersionUA.ViewModels;
namespace LastVersionUA.Views.VentoOld.ViewModels
{
    public class SettingsViewModel : BaseVentoOldViewModel
    {
        public SettingsViewModel()
        {
        }
    }
}
