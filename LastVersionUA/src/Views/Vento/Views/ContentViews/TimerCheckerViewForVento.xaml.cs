/*
 * Declares a Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimerCheckerViewForVento : ContentView
    {
        public TimerCheckerViewForVento()
        {
            // Loads the XAML-defined content.
            InitializeComponent();
        }
    }
}
