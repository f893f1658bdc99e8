/*
 * Code-behind for a Xamarin.Forms content view, whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditContextActionView : ContentView
    {
        public EditContextActionView()
        {
            // Builds the XAML-declared layout; nothing from the markup exists before this call.
            InitializeComponent();
        }
    }
}
