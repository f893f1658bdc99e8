/*
 * Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views.Breezy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeadBarView : ContentView
    {
        public HeadBarView()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
