/*
 * Code-behind with no logic; XAML compiled at build time defines the view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteContextActionView : ContentView
    {
        public DeleteContextActionView()
        {
            // Builds the XAML-declared content once, at construction.
            InitializeComponent();
        }
    }
}
