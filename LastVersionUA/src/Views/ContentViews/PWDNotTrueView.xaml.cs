/*
 * Reusable content view whose layout is declared in its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PWDNotTrueView : ContentView
    {
        public PWDNotTrueView()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
