using LastVersionUA.Models;
using LastVersionUA.Renderers;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.Views;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorCorrectionView : ContentView, IVentoView
    {
    }
}
