/*
 * Declares a Xamarin.Forms content view whose children come from its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperatureIsVisibleViewCheck : ContentView
    {
        /// <summary>
        /// InitializeComponent builds the XAML-defined children; without it the view stays empty.
        /// </summary>
        public TemperatureIsVisibleViewCheck() => InitializeComponent();
    }
}
