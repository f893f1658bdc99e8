/*
 * Code-behind for a XAML content view that gives each instance its own new BaseViewModelVento as
 * its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LastVersionUA.ViewModels;
using NLog;
using LastVersionUA.Views.Vento.ViewModels;

namespace LastVersionUA.Views.Vento.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SliderView : ContentView
	{

        public SliderView()
        {
            BaseViewModelVento baseViewModelVento = new BaseViewModelVento();
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // as they are created.
            BindingContext = baseViewModelVento;

            InitializeComponent();
        }
    }
}
