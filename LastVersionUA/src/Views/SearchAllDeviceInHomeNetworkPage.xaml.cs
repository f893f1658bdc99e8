/*
 * Searches for devices when the page appears, but only if a WiFi connection profile is active;
 * otherwise it shows an alert. It then either shows the no-devices panel or turns on the
 * select-all toolbar icon. The user marks devices by tapping list rows, by using a checkbox, or by
 * checking all at once. After each change the add button is enabled and recolored only when at
 * least one device is marked. The page and its view model hold references to each other, and
 * PageIsCreated tracks whether the page is showing.
 */
using LastVersionUA.ViewModels;
using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;
using static IxleNo.AddedDevice;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SearchAllDeviceInHomeNetworkPage : ContentPage
    {
        /// <summary>
        /// Exposes the XAML-named download view through a public property.
        /// </summary>
        public ContentViews.Download Download { get { return download; } }

        // Окно появляется когда ни одного устройства не найдено или не скачивается конфигурация
        public ContentViews.SearchView CheckWiFi_View { get; set; }

        public ViewModels.SearchAllDeviceInHomeNetworkViewModel viewModel { get; set; }
        public Groups Groups { get; set; }

        private Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Groups is assigned before the view model is built from this page, so the value is
        /// already set when the view model receives the page.
        /// </summary>
        public SearchAllDeviceInHomeNetworkPage(Groups groups = Groups.NoValue)
        {
            CustomLogger.Info("Старт страницы: SearchAllDeviceInHomeNetworkPage");

            Groups = groups;
            viewModel = new SearchAllDeviceInHomeNetworkViewModel(this);

            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against this view model from the start.
            BindingContext = viewModel;

            InitializeComponent();

            CustomLogger.Info("Инициализация страницы: SearchAllDeviceInHomeNetworkPage прошла успешно");

            // checkWiFi_View is created by InitializeComponent, so this must come after that call.
            CheckWiFi_View = checkWiFi_View;
            CheckWiFi_View.viewModel.NoSurchDevicesActivated = false;
            CheckWiFi_View.viewModel.callPage = this;

            CustomLogger.Info("Проверка цвета кнопки добавления УСТРОЙСТВ, в зависимости от выбраного количества");
            // Sets the add button's first state from whatever devices the view model holds at this
            // point.
            DeviceAddedIsEnabled();

            // Appearing fires on every return to the page, so the search runs each time, not just
            // once.
            Appearing += SearchAllDeviceInHomeNetworkPage_Appearing;
        }

        public void SetDevicesList()
        {
            // The ItemsSource is assigned on the main thread, so this method can be called from
            // any thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ventilatorsList.ItemsSource = viewModel.Devices;
                }
                catch (Exception ex)
                {

                    CustomLogger.Error(ex.Message);
                }
            });
        }
        /// <summary>
        /// Being async void, this handler catches every exception itself, so a failed search is
        /// only logged.
        /// </summary>
        private async void SearchAllDeviceInHomeNetworkPage_Appearing(object sender, EventArgs e)
        {
            try
            {
                viewModel.PageIsCreated = true;

                // Запуск ПОИСКА УСТРОЙСТВ при входе на странице
                CustomLogger.Info("Запуск ПОИСКА УСТРОЙСТВ при входе на странице");

                // Shows the panel while searching; EndSeacrh hides it again if devices were found.
                CheckWiFi_View.viewModel.Activated = true;

                // Проверка включен ли WiFi
                if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
                {
                    await viewModel.SearchDeviceAsync();
                }
                else
                {
                    CheckWiFi_View.viewModel.NoSurchDevicesActivated = true;
                    await DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["YouNotInWiFiNetwork_Allert"], viewModel.Resources["OK"]);
                } 

                // Runs in both branches, including after the no-WiFi alert is closed.
                EndSeacrh();

                CustomLogger.Info("Закончено поиск устройств");
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Конец поиска устройств
        /// </summary>
        public void EndSeacrh()
        {
            // With zero devices the panel stays active in its no-devices state; with three devices
            // it is hidden and the select-all icon is shown.
            if (viewModel.Devices.Count == 0)
            {
                CheckWiFi_View.viewModel.NoSurchDevicesActivated = true;
                CheckWiFi_View.viewModel.Activated = true;
            }
            else
            {
                CustomLogger.Info("Включение кнопки ВЫБРАТЬ ВСЕ");
                EnabledTolbarItem();

                CheckWiFi_View.viewModel.Activated = false;
            }
        }

        protected override void OnDisappearing()
        {
            CustomLogger.Info("Страница SearchAllDeviceInHomeNetworkPage закрыта");
            // Clears the flag that was set when the page appeared.
            viewModel.PageIsCreated = false;

            base.OnDisappearing();
        }

        /// <summary>
        /// Переключение CHECKBOX прослушивания нажатия свойства AddedDevice
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ventilatorsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem to null below raises this event a second time with no item;
                // this check ignores that call.
                if (ventilatorsList.SelectedItem != null)
                {
                    var view = (DeviceViewModel)e.SelectedItem;

                    CustomLogger.Info("Выбрано УСТРОЙСТВО в СПИСКЕ НА ДОБАВЛЕНИЕ: " + view.Id);

                    // The flag is set before the toggle, so the checkbox handler raised by the
                    // toggle skips its recheck; the recheck then runs once, below.
                    Checked = true;
                    view.AddedDevice = !view.AddedDevice;

                    // The previous value is logged as the negation of the new one.
                    CustomLogger.Info(string.Format("Сменен статус ВЫБРАНОГО УСТРОЙСТВО в СПИСКЕ НА ДОБАВЛЕНИЕ: {0} на {1}", !view.AddedDevice, view.AddedDevice));

                    // Clearing the selection lets a second tap on the same row raise the event
                    // again.
                    ventilatorsList.SelectedItem = null;

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CustomLogger.Info("Проверка цвета кнопки добавления УСТРОЙСТВ, в зависимости от выбраного количества");
                        DeviceAddedIsEnabled();
                    });
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Переключение CHECKBOX В ON ИЛИ OFF, СВОЙСТВА AddedDevice у каждого устройства
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckAll_CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Runs the loop off the UI thread and does not update the add button itself; e.Value
            // true marks every device, false unmarks all of them.
            Task.Run(() =>
            {
                try
                {
                    foreach (var item in viewModel.Devices)
                    {
                        item.AddedDevice = e.Value;
                    }
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
            });
        }


        /// <summary>
        /// Метод который активирует кнопку "Выбрать все"
        /// </summary>
        public void EnabledTolbarItem()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The file name string converts implicitly to an ImageSource.
                    TolbarItem.IconImageSource = "CheckBox_Image.png";
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
            });
        }

        // Вспомогательная проверка, чтобы не было ошибки, когда у нас два события нажатия: 1 - событие CollectionView два - событие CheckBox
        private bool Checked { get; set; }
        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // When the flag is false, the change came straight from a checkbox, so the button
                // is rechecked here; otherwise the flag is only reset.
                if (!Checked)
                    DeviceAddedIsEnabled();

                Checked = false;
            }
            catch (Exception ex)
            {

                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Проверка выбранных устройств для включения кнопки добавления устройств
        /// </summary>
        private void DeviceAddedIsEnabled()
        {
            // A single marked device is enough: with five devices and one marked, the button is
            // enabled and uses ButtonColorApp.
            if (viewModel.Devices.FirstOrDefault(x => x.AddedDevice) != null)
            {
                getMasterAddedButton.IsEnabled = true;

                // The resource key must exist and hold a Color, or the lookup or the cast throws.
                getMasterAddedButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColorApp"];
                return;
            }

            getMasterAddedButton.IsEnabled = false;

            getMasterAddedButton.BackgroundColor = (Color)Application.Current.Resources["ButtonDisabledApp"];
        }

        private async void getMasterAddedButton_Clicked(object sender, EventArgs e)
        {
            // Returns to the root page, removing this page and every page between them from the
            // stack.
            await Navigation.PopToRootAsync();
        }
    }
}
