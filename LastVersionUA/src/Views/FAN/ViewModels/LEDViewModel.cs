/*
 * Empty view model that adds nothing to BaseViewModeliFAN.
 */
namespace LastVersionUA.Views.FAN.ViewModels
{
    public class LEDViewModel : BaseViewModeliFAN
    {
    }
}
