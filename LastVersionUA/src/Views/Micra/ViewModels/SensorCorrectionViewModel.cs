/*
 * Gives a sensor-correction view the current Micra view model by casting CurrentVentoViewModel on
 * each read; a non-null object of another type makes the cast throw InvalidCastException.
 */
using System.Net.Sockets;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;

namespace LastVersionUA.Views.Micra.ViewModels
{
    public class SensorCorrectionViewModel : ViewModelBase
    {
        public IMicraViewModel MicraViewModel { get; set; }
 
        public MicraViewModel CurrentVentilator
        {
            get => (MicraViewModel) MicraViewModel.CurrentVentoViewModel;
        }
 

        public SensorCorrectionViewModel(IMicraViewModel micraViewModel)
        {
            MicraViewModel = micraViewModel;
        }
    }
}
