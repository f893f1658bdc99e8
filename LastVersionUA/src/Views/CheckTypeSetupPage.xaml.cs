/*
 * Shows a Xamarin.Forms page for choosing setup types of a given device type. The constructor
 * builds the view model, passing the page itself, and binds it before the XAML is loaded. List
 * selection is cleared at once, so row taps are handled through a gesture that sends the tapped
 * row's item to the view model's command.
 */
using System;
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckTypeSetupPage : ContentPage
    {
        public CheckTypeSetupViewModel viewModel { get; set; }

        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        public CheckTypeSetupPage(DeviceType groups)
        {
            CustomLogger.Info("Старт страницы: CheckTypeSetupPage");
            this.viewModel = new CheckTypeSetupViewModel(groups, this);
            // Set before InitializeComponent, so XAML elements inherit this context as they are
            // created.
            BindingContext = this.viewModel;
            InitializeComponent();
            CustomLogger.Info("Инициализация страницы: CheckTypeSetupPage прошла успешно");
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection drops the row highlight, which lets the same row be tapped
            // again.
            typeSetupListView.SelectedItem = null;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            var s = sender as Element;
            if (s != null)
            {
                // Taps on elements bound to anything else are ignored, and a null command is
                // skipped without error.
                var ss = s.BindingContext as CheckTypeSetupViewModel.TypeAddDeviceViewModel;
                if (ss != null)
                {
                    this.viewModel.ChangeTypeSetupCommand?.Execute(ss);
                }
            }
        }
    }
}
