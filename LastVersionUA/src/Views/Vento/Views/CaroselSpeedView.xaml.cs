/*
 * Code-behind for a Xamarin.Forms view whose content is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaroselSpeedView : ContentView
    {
        public CaroselSpeedView()
        {
            // Builds the XAML-defined content; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
