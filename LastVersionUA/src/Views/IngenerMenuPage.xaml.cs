/*
 * Code-behind for a Xamarin.Forms content page with a compiled XAML layout, constructed with a
 * VentoViewModel from the Vento views namespace.
 */
using LastVersionUA.Views.Vento;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngenerMenuPage : ContentPage
    {
        public IngenerMenuPage(VentoViewModel CurrentDevice)
        {
            InitializeComponent();
        }
    }
}
