/*
 * Code-behind for a XAML content view that sets no BindingContext of its own, so it inherits its
 * parent's.
 */
using LastVersionUA.ViewModels;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedModeView : ContentView
    {
        public SpeedModeView()
        {
            // Builds the XAML-defined layout.
            InitializeComponent();
        }
    }
}
