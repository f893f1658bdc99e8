/*
 * Code-behind for the fan work-mode view. Its constructor only loads the compiled XAML layout, and
 * the class declares a delegate type that takes a Page.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Vento.Views;
using NLog;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.FAN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorkModeView : ContentView, IVentoView
	{
		public delegate void CallPageUpdateDelegate(Page page);

		public WorkModeView()
		{
			InitializeComponent();
		}
	}

}
