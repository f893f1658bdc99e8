/*
 * Micra view model contract that combines the Vento and temperature contracts and redeclares the
 * current view model as a MicraViewModel.
 */
using LastVersionUA.Settings;
using LastVersionUA.Views.Vento.ViewModels;
namespace LastVersionUA.Views.Micra.ViewModels
{
    public interface IMicraViewModel: IVentoViewModel, ITemperatur
    {
        MicraViewModel CurrentVentoViewModel { get; }
    }
} 
