/*
 * Code-behind for a Xamarin.Forms view that builds its compiled XAML layout when constructed and
 * exposes a ventilation view model through a public field.
 */
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using Microcharts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LastVersionUA.Helpers.Enums;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperatureView : ContentView
    {
        public UnitVentilationViewModel vm = new UnitVentilationViewModel();

        public TemperatureView()
        {
            // Named XAML elements stay null until this call builds the element tree.
            InitializeComponent();
        }
    }
}
