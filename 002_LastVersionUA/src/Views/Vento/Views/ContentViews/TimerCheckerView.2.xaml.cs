using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimerCheckerView : ContentView
    {
    }
}
