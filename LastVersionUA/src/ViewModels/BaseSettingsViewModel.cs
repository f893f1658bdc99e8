/*
 * Empty view model: a parameterless constructor with no state, members or behaviour.
 */
namespace LastVersionUA.ViewModels
{
    public class BaseSettingsViewModel
    {
        public BaseSettingsViewModel()
        {

        }
    }
}
