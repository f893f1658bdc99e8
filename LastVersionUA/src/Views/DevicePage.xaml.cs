/*
 * Xamarin.Forms page that loads its compiled XAML layout, then shows data from the device view
 * model passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DevicePage : ContentPage
    {
		public ViewModels.DeviceViewModel ViewModel { get; private set; }

		public DevicePage(ViewModels.DeviceViewModel vm)
		{
			InitializeComponent();
			ViewModel = vm;
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = ViewModel;
        }
	}
}
