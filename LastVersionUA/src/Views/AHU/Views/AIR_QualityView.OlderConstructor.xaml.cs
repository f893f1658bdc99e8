/*
 * A compiled-XAML content view implementing IVentoView, whose constructor builds its layout from
 * the paired markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views.Vento.Views;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AIR_QualityView : ContentView, IVentoView
    {
        public AIR_QualityView()
        {
            // Named controls from the XAML stay null until this call has run.
            InitializeComponent();
        }
    }
}
