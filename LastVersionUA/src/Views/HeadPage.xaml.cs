/*
 * Code-behind for a Xamarin.Forms content page that only builds its compiled XAML layout when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeadPage : ContentPage
    {
        public HeadPage()
        {
            InitializeComponent();
        }
    }
}
