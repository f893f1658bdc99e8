/*
 * Runs the app's Shell: it picks the opening section at launch, handles the hardware back button
 * through a fixed order of checks, renames flyout items when the language changes, and intercepts
 * Shell navigation to redirect or rebind titles. The back-button and navigation logic share static
 * state with other classes: BackButtonIsEnabled, App.ClickControl, several BaseModelDevice flags
 * and DeviceListPage.Current. The firstIn flag is false until the first OnNavigating call
 * finishes, so the unknown-type redirect and title rebinding are skipped on that first navigation.
 */
using NLog;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Converters;
using LastVersionUA.Views;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.ViewModels;
using LastVersionUA.Renderers;
using Xamarin.Essentials;
using LastVersionUA.Extensions;
using LastVersionUA.Services.Interfaces;

namespace LastVersionUA
{


	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainShellPage : Shell
    {
        /// <summary>
        /// Assigned only on iOS, so on other platforms it stays null.
        /// </summary>
        private readonly ICustomContextActionsManager _manager;
        public Dictionary<string, Type> Routes { get; } = new Dictionary<string, Type>();
        readonly NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();

        #region СВОЙСТВА
        /// <summary>
        /// Static copy of the HeadPage item, set in the constructor, so code without this instance
        /// can reach it, including ChangeNewMenuItemName, where a local string hides the field.
        /// </summary>
        public static ShellItem HeadPageShellItem { get; private set; }
        /// <summary>
        /// When Item1 is false, the next back press runs Item2 instead of the normal handling;
        /// OverrideBackButonAction then restores (true, no-op), so each override works once.
        /// </summary>
        public static (bool, Action) BackButtonIsEnabled { get; set; }
        public bool firstIn { get; set; }
        public MainShellViewModel ViewModel { get; set; }
        public static Page StartPage { get; set; }
        #endregion


        #region ОСНОВНЫЕ МЕТОДЫ
        public MainShellPage()
        {
            CustomLogger.Info("Запуск страницы: " + this.Title);

            // Resets the static override on every construction so an override left from earlier
            // does not capture the first back press.
            BackButtonIsEnabled = (true, () => { });

            ViewModel = new MainShellViewModel(this);
            // The view model's resources are registered before InitializeComponent, so markup that
            // looks up this key while loading can find it.
            Resources.Add("LanguageResourceSP", ViewModel.Resources);
            BindingContext = ViewModel;
            MainShellViewModel.CallPage = this;
            InitializeComponent();

            CustomLogger.Info("Инициализация старницы: " + this.Title + " прошла успешно");

            HeadPageShellItem = HeadPage;
            SelectStartedPage();

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                //ВЫПОЛНЯЕТ ПОДДЕРЖКУ МОДИФИЦИРОВАННОГО САЙД МЕНЮ УДАЛЕНИЯ И ОБЛАЧКА ДЛЯ iOS
                _manager = DependencyService.Get<ICustomContextActionsManager>();
                _manager.SetCustomView(new DeleteContextActionView(), ContextTypes.Delete);
                _manager.SetCustomView(new CloudContextActionView(), ContextTypes.Cloud);
            }
        }

        // ВЫБОРА СТАРТОВОЙ СТРАНИЦЫ
        void SelectStartedPage()
        {
            // The device list opens when there are no devices or none is marked selected, e.g.
            // three devices with IsSelected all false; otherwise the head page opens.
            if (App.DeviceControler.Items.Count == 0 || App.DeviceControler.Items.Where(x => x.IsSelected == true).Count() == 0)
            {
                CurrentItem = AddedDeviceList;
                return;
            }
            CurrentItem = HeadPage;
        }

        // ЗАКРЫТИЕ ПРИЛОЖЕНИЯ
        async void CloseApp()
        {
            try
            {
                // DisplayAlert returns true only when the "Yes" button is chosen, so any other
                // answer leaves the app running.
                if (await DisplayAlert(ViewModel.Resources["Attention_Allert"], ViewModel.Resources["GetExit_Allert"], ViewModel.Resources["Yes"], ViewModel.Resources["No"]))
                {
                    CustomLogger.Info("Закрытие програмы");
                    DependencyService.Get<ICloseApplication>().closeApplication();
                }
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        // ОБРАБОТКА НАЖАТИЯ КНОПКИ НАЗАД
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // App.ClickControl works as a gate: when it is false the press is swallowed (true
                // is returned) with no action, and every handled path sets it back to true.
                if (App.ClickControl)
                {
                    CustomLogger.Info("Нажата кнопка НАЗАД: " + this.CurrentItem.Title);

                    // Order matters: a pending override wins over the open edit panel, which wins
                    // over the flyout and page navigation.
                    if (BackButtonIsEnabled.Item1 == false)
                    {
                        OverrideBackButonAction();
                    }
                    else if (DeviceListPage.Current.EditDeviceView.viewModel.Activated)
                    {
                        CloseEditDeviceView();
                    }
                    else if (!Current.FlyoutIsPresented)
                    {
                        // A stack of one page means the section's root page is showing; deeper
                        // pages are popped by the base handler below.
                        if (this.Navigation.NavigationStack.Count == 1)
                        {
                            if (Shell.Current.CurrentItem.Route == "headpage")
                            {
                                // On the head page the first press closes an open window and only
                                // a later press offers to exit.
                                if(BaseModelDevice.StartedPage.viewModel.GetWindowIsVisible == true)
                                    { BaseModelDevice.StartedPage.viewModel.GetWindowIsVisible = false; }
                                else
                                    { CloseApp(); }
                                
                            }
                            else if (Shell.Current.CurrentItem.Route == "devicelist")
                            {
                                // Without a selected device of a known group the app offers to
                                // exit, because the head page has nothing to show.
                                if (DeviceListPage.Current.viewModel.SelectedDevice == null || DeviceListPage.Current.viewModel.SelectedDevice?.Group == AddedDevice.Groups.NoValue)
                                {
                                    CloseApp();
                                }
                                else
                                {
                                    GoToHeadPage();
                                }
                            }
                            else
                            {
                                // Any other root section (account, languages, about) returns to
                                // the device list or head page by the same device test.
                                if (DeviceListPage.Current.viewModel.SelectedDevice == null || DeviceListPage.Current.viewModel.SelectedDevice?.Group == AddedDevice.Groups.NoValue)
                                {
                                    GoToDeviceListPage();
                                }
                                else
                                {
                                    GoToHeadPage();
                                }
                            }
                        }
                        else
                        {
                            CustomLogger.Info("Возврат на предыдущую страницу");
                            App.ClickControl = true;
                            // The only path that returns the base result, letting Shell pop the
                            // current page.
                            return base.OnBackButtonPressed();
                        }
                    }
                    else
                    {
                        Current.FlyoutIsPresented = false;
                    }
                    App.ClickControl = true;
                }
                // Returning true marks the press as handled, so the platform does not apply its
                // default back behaviour.
                return true;
            }
            catch (Exception ex)
            {
                // The gate is reopened even after a failure, otherwise every later back press
                // would be ignored.
                App.ClickControl = true;
                CustomLogger.Error(ex.Message ?? "");
                return true;
            }
        }

        void GoToDeviceListPage()
        {
            try
            {
                CustomLogger.Info("Переход на страницу: devicelist");
                // The returned task is not awaited, so the method returns before navigation
                // completes.
                Shell.Current.GoToAsync("//devicelist");
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        void GoToHeadPage()
        {
            try
            {
                CustomLogger.Info("Переход на страницу: headpage");
                Shell.Current.GoToAsync("//headpage");
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        void CloseEditDeviceView()
        {
            try
            {
                CustomLogger.Info("Закрытие окна РЕДАКТИРОВАНИЯ УСТРОЙСТВА при нажатии кнопки НАЗАД");
                // Clearing Activated is what closes the edit panel; OnBackButtonPressed checks
                // this same flag to decide whether the panel is open.
                DeviceListPage.Current.EditDeviceView.viewModel.Activated = false;
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        void OverrideBackButonAction()
        {
            try
            {
                // Runs the stored action, then restores the default so the override is used only
                // once.
                BackButtonIsEnabled.Item2();
                BackButtonIsEnabled = (true, () => { });
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }
#endregion


#region ДОПОЛНИТЕЛЬНЫЕ МЕТОДЫ
        // ЗАМЕНА НАЗВАНИЙ ЭКРАНОВ НАВИГАЦИИ ПРИ СМЕНЕ ЯЗЫКА
        public void ChangeNewMenuItemName()
        {
            try
            {
                CustomLogger.Info("Перевод елементов меню");

                
                // This local string hides the HeadPage field, which is why the head page title is
                // set through HeadPageShellItem below.
                string HeadPage = "HeadPage";
                string DeviceListPageName = "AddedDeviceList";
                string AccountPage = "Account";
                string LanguagePage = "Languages";
                string AboutPage = "About";
                // Same key as DeviceListPageName, so the flyout item and the device list page's
                // view model get the same title.
                string DeviceListPageNameRusUkr = "AddedDeviceList";

                // Each lookup uses App.CurrentLanguage; when GetString finds no string for a key
                // it returns null and that title is left as it was.
                ResourceManager rm = new ResourceManager("LastVersionUA.Resources.Resource", typeof(TranslateExtension).GetTypeInfo().Assembly);

                
                var traslate = rm.GetString(DeviceListPageName, new CultureInfo(App.CurrentLanguage));
                if (traslate != null)
                    this.AddedDeviceList.Title = traslate;

                var traslate4 = rm.GetString(AccountPage, new CultureInfo(App.CurrentLanguage));
                if (traslate4 != null)
                    this.Account.Title = traslate4;

                var traslate3 = rm.GetString(LanguagePage, new CultureInfo(App.CurrentLanguage));
                if (traslate3 != null)
                    this.Languages.Title = traslate3;

                var traslate2 = rm.GetString(AboutPage, new CultureInfo(App.CurrentLanguage));
                if (traslate2 != null)
                    this.About.Title = traslate2;

                var traslate5 = rm.GetString(DeviceListPageNameRusUkr, new CultureInfo(App.CurrentLanguage));
                if (traslate5 != null)
                    DeviceListPage.Current.viewModel.Title = traslate5;

                var traslate6 = rm.GetString(HeadPage, new CultureInfo(App.CurrentLanguage));
                if (traslate6 != null)
                    HeadPageShellItem.Title = traslate6;
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        // ОБРАБОТКА СОБЫТИЙ НАВИГАЦИИ
        protected async override void OnNavigating(ShellNavigatingEventArgs args)
        {
            try
            {
                // Navigating to any top-level route reopens the device control stack flag.
                if (args.Target.Location.OriginalString == "//headpage" ||
                    args.Target.Location.OriginalString == "//account" ||
                    args.Target.Location.OriginalString == "//languages" ||
                    args.Target.Location.OriginalString == "//about" ||
                    args.Target.Location.OriginalString == "//devicelist")
                {
                    if (BaseModelDevice.StackIsOpen == false) 
                    { 
                        BaseModelDevice.StackIsOpen = true;
                        CustomLogger.Info(string.Format($"Стек отвечающий за управление устройством: {BaseModelDevice.StackIsOpen}"));
                    }
                }
                // If currentVentilator is null the ?. comparison is false, so no redirect happens
                // and navigation continues normally.
                if (args.Target.Location.OriginalString == "//headpage" &&
                    (BaseModelDevice.currentVentilator?.Group == AddedDevice.Groups.NoValue &&
                    firstIn == true))
                {
                    // Cancel is called before the first await, because Shell reads the
                    // cancellation once this async void method yields.
                    args.Cancel();
                    if (Shell.Current != null)
                        Shell.Current.FlyoutIsPresented = false;
                    await GetCheckDeviceListAsync();
                }
                else if (args.Target.Location.OriginalString == "//headpage" && firstIn == true)
                {
                    // The old title binding is removed and rebuilt against CurDevNow after copying
                    // the selected device's name, so the head page title shows the current device.
                    BaseModelDevice.StartedPage.RemoveBinding(Page.TitleProperty);

                    if (App.DeviceControler.SelectedItem != null)
                    {
                        BaseModelDevice.CurDevNow.Name = App.DeviceControler.SelectedItem.Name;
                        BaseModelDevice.StartedPage.SetBinding(Page.TitleProperty, new Binding("Name", source: BaseModelDevice.CurDevNow));
                    }
                    base.OnNavigating(args);
                }
                else
                {
                    base.OnNavigating(args);
                }
                // Set after the checks, so the first navigation never triggers the redirect or
                // rebinding above.
                firstIn = true;

                // Moving to any section except the head page sets DefaultIdUpdate.
                if (args.Target.Location.OriginalString == "//account" ||
                args.Target.Location.OriginalString == "//languages" ||
                args.Target.Location.OriginalString == "//about" ||
                args.Target.Location.OriginalString == "//devicelist")
                {
                    BaseModelDevice.DefaultIdUpdate = true;
                }
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        // ВЫПОЛНЯЕТ ПЕРЕХОД НА СТРАНИЦУ ВЫБОРА ТИПА УСТРОЙСТВА, ЕСЛИ ЕГО ТИП НЕИЗВЕСТЕН
        async Task GetCheckDeviceListAsync()
        {
            try
            {
                CustomLogger.Info("У ВЫБРАНОГО УСТРОЙСТВА неизвестен ТИП УСТРОЙСТВА");

                // Navigation is awaited first so the device list page is showing before it picks
                // its default device.
                await Shell.Current.GoToAsync("//devicelist");
                await DeviceListPage.Current.GetDefaultDevicAsync();
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }

        // ВЫПОЛНЯЕТ ПЕРЕХОД НА СТРАНИЦУ ВЫБОРА ТИПА УСТРОЙСТВА, ЕСЛИ НЕТ НИ ОДНОГО ДОБАВЛЕННОГО УСТРОЙСТВА
        async Task DeviceIsNoSelectedDeviceAsync()
        {
            try
            {
                CustomLogger.Info("Нет ВЫБРАНОГО УСТРОЙСТВА");

                await Shell.Current.GoToAsync("//devicelist");
                // The alert is shown on the device list page after navigation completes, so it
                // appears over that page.
                await DeviceListPage.Current.DisplayAlert(ViewModel.Resources["DeviceNotAdded_Allert"], ViewModel.Resources["MinOneDevice_Allert"], ViewModel.Resources["OK"]);
            }
            catch (Exception ex) { CustomLogger.Error(ex.Message ?? ""); }
        }
        #endregion
    }
}
