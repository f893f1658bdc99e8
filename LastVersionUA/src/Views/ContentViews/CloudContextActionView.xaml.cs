/*
 * Code-behind for a ContentView whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloudContextActionView : ContentView
    {
        public CloudContextActionView()
        {
            // Loads the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
