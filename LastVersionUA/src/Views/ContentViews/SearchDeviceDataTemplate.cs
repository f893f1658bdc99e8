/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchDeviceDataTemplate : ContentView
    {
        public SearchDeviceDataTemplate()
        {
            // Loads the elements declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
