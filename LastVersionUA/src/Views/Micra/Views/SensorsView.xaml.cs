/*
 * Hosts a Xamarin.Forms sensors view bound to its own BaseViewModelMicra. Repeated taps toggle the
 * view model's AdminActive flag, a button opens a developer console, and InitializeAsync finishes
 * at once.
 */
using LastVersionUA.Converters;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.Views;
using NLog;
using SkiaSharp.Extended.Svg;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Micra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SensorsView : ContentView, IVentoView
	{
		private BaseViewModelMicra viewModel;
		int clickCount;
		private Logger CustomLogger = LogManager.GetCurrentClassLogger();

		public SensorsView()
		{
			viewModel = new BaseViewModelMicra();
			BindingContext = viewModel;
			InitializeComponent();
		}

		public BaseDevicePage CallPage { get; set ; }

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			clickCount++;
			// The fourth tap is the first with a count above 3. It flips AdminActive and resets
			// the count, so taps 1–3 only count.
			if (clickCount > 3)
			{
				viewModel.AdminActive = !viewModel.AdminActive;
				clickCount = 0;
			}
		}

		private async void Button_Clicked(object sender, EventArgs e)
		{
			// Each click builds a new DeveloperConsoleView and hands it to the static GetNextPage.
			await Vento.ViewModels.SettingsViewModel.GetNextPage(new LastVersionUA.Views.ContentViews.DeveloperConsoleView());
			return;
		}

		public System.Threading.Tasks.Task InitializeAsync()
		{
			return System.Threading.Tasks.Task.CompletedTask;
		}
	}
}
