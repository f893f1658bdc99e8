/*
 * Builds the device-type selection page: the constructor creates the view model from the
 * connection type and search flag, binds it, then loads the XAML. Tap handlers show an info alert
 * whose text depends on the connection type, clear list selection after each pick, and open the
 * search page behind the shared App.ClickControl flag, which blocks repeated taps while navigation
 * runs.
 */
using LastVersionUA.Extensions;
using LastVersionUA.ViewModels;
using NLog;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxleNo;
using static IxleNo.AddedDevice;
using static IxleNo.Device;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckTypeDevicePage : ContentPage, INotifyPropertyChanged
    {
        #region -- Переменные --
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        /// ViewModel
        private CheckTypeDeviceViewModel viewModel { get; set; }

        /// Текущая группа
        private Groups GroupDevice { get; set; }

        #endregion

        #region -- Конструркторы --

        public CheckTypeDevicePage(TypeConnection typeConnection = TypeConnection.CheckTypeConnection, bool searchAllDeviceIsVisible = false)
        {
            CustomLogger.Info("Старт страницы: CheckTypeDevicePage");

            // The view model also receives this page. It is created and bound before
            // InitializeComponent so XAML bindings resolve against it as the markup loads.
            viewModel = new CheckTypeDeviceViewModel(typeConnection, this, searchAllDeviceIsVisible);

            BindingContext = viewModel;

            InitializeComponent();

            CustomLogger.Info("Инициализация страницы: CheckTypeDevicePage прошла успешно");
        }

        #endregion

        #region -- Асинхронные методы --

        /// <summary>
        /// Информация о типах девайсь
        /// </summary>
        private async void TapGestureRecognizer_Tapped_10(object sender, EventArgs e)
        {
            try
            {
                // In access-point mode a different message is shown, and the return keeps the
                // general message from appearing as a second alert.
                if (viewModel.TypeConnection == TypeConnection.AccesPointCheckTypeConnection)
                {
                    await DisplayAlert(viewModel.Resources["Info_Allert"], viewModel.Resources["CheckTypeDevicePage_DevTypeInf_NoAdd"], viewModel.Resources["OK"]);
                    return;
                }

                await DisplayAlert(viewModel.Resources["Info_Allert"], viewModel.Resources["CheckTypeDevicePage_DevTypeInf"], viewModel.Resources["OK"]);
            }
            catch (Exception ex)
            {
                // Errors are only logged, since an exception escaping an async void handler is not
                // caught by any caller.
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// После того,как устройство кликнул, сбросить выбранное
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting null raises ItemSelected again with a null item, and lets the same row be
            // picked a second time.
            deviceListView.SelectedItem = null;
        }

        /// <summary>
        /// Перйти на страницу InHomeNetworkPagePage
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                // App.ClickControl is cleared before the awaited push and restored afterwards, so
                // a second tap during navigation does nothing.
                if (App.ClickControl)
                {
                    App.ClickControl = false;

                    BaseModelDevice.StackIsOpen = false;

                    CustomLogger.Info("Переход на страницу: InHomeNetworkPagePage, с типом подключения ПОИСК В ДОМАШНЕЙ СЕТИ");

                    var page = new InHomeNetworkPagePage(TypeConnection.SearchInInternet, Groups.NoValue, TypeDevice.NoCheckDevice);
                    await Navigation.PushAsync(page);

                    // чтоб в OnAppearing не зашел лишний раз
                    page.PageIsCreated = true;

                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                // Restoring the flag here keeps a failed push from leaving every later tap
                // ignored.
                App.ClickControl = true;
            }
        }

        #endregion
    }
}
