/*
 * Hosts device control content bound to a BaseModelDevice view model, adds toolbar items for
 * picking a device and opening settings, and keeps the title and shown content in step with the
 * current ventilator. The parameterless constructor registers the page as StartedPage and
 * subscribes to device updates, ventilator and view model changes and language switches. The
 * second constructor wraps a given ContentView under a given name and adds the toolbar only for
 * "StartView". On appearing, content is initialized, then a background task rebuilds the polled
 * parameter list, sends a read, refreshes content and the no-connection panel and polls the
 * device, but only while this page is still BaseModelDevice.CallPage.
 */
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.Views.Device.ViewModels;
using System;
using System.Threading.Tasks;
using System.Resources;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.ViewModels;
using NLog;
using LastVersionUA.Views.Vento.Views;
using static IxleNo.Device;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Search;
using LastVersionUA.Extensions;
using System.Globalization;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseDevicePage : ContentPage, IBaseVentoPage, IWiFiPage
    {
        /// <summary>
        /// Each constructor creates this before InitializeComponent so that XAML bindings resolve
        /// against it.
        /// </summary>
        public BaseModelDevice viewModel { get; set; }
        Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        private DeviceSearchHandler DeviceSearchHandler { get; set; }

        /// <summary>
        /// Used only by ChangeLanguage to read localized strings from the assembly that holds
        /// TranslateExtension.
        /// </summary>
        readonly ResourceManager resmgr = new ResourceManager("LastVersionUA.Resources.Resource",
       typeof(TranslateExtension).GetTypeInfo().Assembly);
        public BaseDevicePage()
		{
			try
			{
				CustomLogger.Info("Запуск страницы: BaseDevicePage");
                BaseModelDevice.StartedPage = this;

				viewModel = new BaseModelDevice(this) { NamePage = "StartView" };
                this.BindingContext = viewModel;

				// The named elements noConnection and ingenerPasswordView exist only after this
				// call, so the assignments below must stay after it.
				InitializeComponent();


                var settingsButton = new ToolbarItem
                {
                    IconImageSource = "Settings.png",
                    Command = viewModel.GetSettingsCommand
                };

                var selectedVento = new ToolbarItem
                {   
                    IconImageSource = "CheckAny.png",
                    Command = viewModel.GetSelectedDeviceCommand
                };

                // The device selector is added before settings, the same order the second
                // constructor uses.
                this.ToolbarItems.Add(selectedVento);
                this.ToolbarItems.Add(settingsButton);

                CustomLogger.Info("Инициализация старницы: BaseDevicePage прошла успешно");

                viewModel.NoConnectionView = noConnection;
                // The panel is shown when the current ventilator reports no connection.
                viewModel.NoConnectionActivated = !BaseModelDevice.currentVentilator.Connection;
                // These subscriptions are made only in this constructor; pages built with the
                // other constructor do not react to device switches, language changes or view
                // changes.
                BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice; ;
                viewModel.CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
                LanguageViewModel.LanguageChange += LanguagePage_LanguageChange;
                viewModel.PropertyChanged += ViewModel_PropertyChanged;

                viewModel.IngenerPasswordView = ingenerPasswordView;
                ingenerPasswordView.CallPage = this;
               

            }
            catch (Exception ex)
			{
				// A failing step skips the rest of the setup and is only logged, so the caller
				// never sees the exception.
				CustomLogger.Error($"{ex}");
			}
		}
        /// <summary>
        /// Метод для множественного переключения языка
        /// </summary>
        void ChangeTitleLanguage()
        {
            // Title is set on the main thread because the event handlers that call this may run on
            // other threads.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Only the start views get a title here; other views keep whatever title they
                    // already have.
                    if (viewModel.CurentNameView == (int)EnumPage.StartView || viewModel.CurentNameView == (int)EnumPage.UniversalStartView)
                    {
                        // The standard device gets the localized "UniversalDevice" text; any other
                        // device shows its own name.
                        if (viewModel.CurrentVentilator.Id == StandartDevice.Id)
                        {
                            this.Title = ChangeLanguage("UniversalDevice");
                        }
                        else
                        {
                            this.Title = viewModel.CurrentVentilator.Name;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{ex}");
                }
            });
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurentNameView")
            {
                ChangeTitleLanguage();
            }
        }

        string ChangeLanguage(string recId)
        {
            // The culture is built from App.CurrentLanguage on each call, so a language switch
            // applies on the next lookup; a missing key yields null and so an empty title.
            string ret = resmgr.GetString(recId, new CultureInfo(App.CurrentLanguage));
            if (ret != null)
            {
                return ret;
            }
            else
            {
                return "";
            }
        }
        private void LanguagePage_LanguageChange()
        {
            ChangeTitleLanguage();
        }

        private void CurrentVentilator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change of the device group can need a different content view, so the content is
            // rebuilt.
            if (e.PropertyName == "Group")
            {
                // The handler returns at once; GetContent is queued back onto the main thread from
                // a pool thread.
                Task.Run(() =>
                {
                    MainThreadManager.InvokeInMainThread(() =>
                    {
                        viewModel.GetContent();
                    });
                });
            }
        }

        private void BaseModelVento_UpdateDevice(DeviceViewModel obj)
        {
            // Content comes first because it sets CurentNameView, on which the title logic
            // depends; the title is then refreshed directly, since the device name can change
            // while the view number stays the same.
            UpdateCurrentContent();
            ChangeTitleLanguage();
        }

        string Name { get; set; }
        public WiFiFormView WiFiFormView { get; set; }

        public BaseDevicePage(ContentView content, string name)
        {
            try
            {
                CustomLogger.Info($"Запуск страницы: BaseDevicePage, название контент-страницы внутри: {name}");

                // The view model is built around the supplied content rather than the default
                // start content.
                viewModel = new BaseModelDevice(content, this) { NamePage = name };

                this.BindingContext = viewModel;

                InitializeComponent();

                if (viewModel.NamePage == "StartView")
                {
                    var selectedVento = new ToolbarItem
                    {
                        IconImageSource = "CheckAny.png",
                        Command = viewModel.GetSelectedDeviceCommand
                    };

                    this.ToolbarItems.Add(selectedVento);

                    var settingsButton = new ToolbarItem
                    {
                        IconImageSource = "Settings.png",
                        Command = viewModel.GetSettingsCommand
                    };

                    this.ToolbarItems.Add(settingsButton);
                }

                // NoConnectionActivated is not set here; SetNoConnection sets it when the page
                // appears.
                viewModel.NoConnectionView = noConnection;
                viewModel.IngenerPasswordView = ingenerPasswordView;
                ingenerPasswordView.CallPage = this;
            }
            
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Отключение таблички о нет связи
        /// </summary>
        private void SetNoConnection()
        {
            // In settings the panel is hidden and the static flag is raised; elsewhere the flag is
            // cleared and the panel follows the link, e.g. Connection false gives
            // NoConnectionActivated true.
            if (viewModel.NamePage == EnumPage.SettingsView.ToString())
            {
                CustomLogger.Info("Выключаем табличку нет связи, по сколько контент-страница SettingsView");
                viewModel.NoConnectionActivated = false;
                BaseModelDevice.disabledNoConetion = true;
            }
            else
            {
                CustomLogger.Info("Отключаем табличку нет связи");
                BaseModelDevice.disabledNoConetion = false;
                viewModel.NoConnectionActivated = !BaseModelDevice.currentVentilator.Connection;
                CustomLogger.Info($"Присваиваем табличке Нет связи статус - {viewModel.NoConnectionActivated}");
            }

        }
        /// <summary>
        /// Логика при отображении страницы на экране
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Content is initialized and awaited before any polling starts.
            if(viewModel.CurrentContent is IVentoView content)
            {
                await content.InitializeAsync();
            }

            // The remaining steps run on a pool thread in a fixed order: parameter list, content,
            // panel, then the device poll.
            await Task.Run(async () =>
            {
                // A page closed while its content was initializing is no longer CallPage: its late
                // read list and content would take the slot and the start view of the page shown.
                if (BaseModelDevice.CallPage != this)
                    return;
                CustomLogger.Info("Открытие страницы в стеке управлением устройством");
                // The new parameter list must be in place before CallPage_OnAppearingAsync polls
                // the device.
                UpdateCurrentPage();
                UpdateCurrentContent();

                //Включить или отключить табличку нет связи
                SetNoConnection();

                //Опрашиваем устройство
                await BaseModelDevice.CallPage_OnAppearingAsync();
            });
        }

        private void UpdateCurrentContent()
        {
            try
            {
                // This checks the name of the page registered in BaseModelDevice, which need not
                // be this instance when a device switch calls it.
                if (BaseModelDevice.CallPage.viewModel.NamePage == "StartView")
                {
                    // The standard device uses the universal start view; every other device uses
                    // the regular one.
                    if (viewModel.CurrentVentilator.Id == StandartDevice.Id)
                    {
                        viewModel.CurentNameView = (int)EnumPage.UniversalStartView;
                    }
                    else
                    {
                        viewModel.CurentNameView = (int)EnumPage.StartView;
                    }
                    CustomLogger.Info("Определение нового контента на странице, при изминении типа устройства");

                    // This also refreshes the panel on device switches; on appearing it runs again
                    // right afterwards.
                    SetNoConnection();

                    // GetContent touches the visual tree, so it is queued on the main thread.
                    MainThreadManager.InvokeInMainThread(() =>
                    {
                        viewModel.GetContent();
                    });


                    //При переключении устройства, обновляем в начальной странице данные Винта и Марки
                    if (viewModel.CurrentContent is IStandartContentView StandartView)
                    {
                        if(StandartView.viewModel is StartPageViewModel StartView)
                        {
                            // Raising these names makes the start view re-read the group and type
                            // of the newly chosen device.
                            StartView.CurrentVentilator.OnPropertyChanged("Group");
                            StartView.CurrentVentilator.OnPropertyChanged("DeviceType");
                        }
                    }
                }   
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Обновление параметров на странице
        /// </summary>
        private void UpdateCurrentPage()
        {
            try
            {
                CustomLogger.Info("Задание нового списка опрашиваемых параметров страницы при переходе на другую страницу");
                // The list is rebuilt first so that the read command below asks for this page's
                // parameters.
                BaseModelDevice.SetNewListParametrsPage();

                CustomLogger.Info("Отправление параметров страницы, при первом входе на нее");

                //отправляет команду 
                BaseModelDevice.SentReadCommand(BaseModelDevice.ListParametrsPage);
            }  
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Логика при закрытии страницы
        /// </summary>
        protected override void OnDisappearing()
        {
            // Cleanup runs on a pool thread and is not awaited, so base.OnDisappearing runs
            // without waiting for it.
            Task.Run(() =>
            {
                try
                {
                    BaseModelDevice.CallPage_OnDisappearing();
                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{ex}");
                }
            });
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true suppresses the default back navigation, so BackCommand alone decides;
            // if it is null, the back press does nothing.
            viewModel.BackCommand?.Execute("");

            return true;
        }
    }
}
