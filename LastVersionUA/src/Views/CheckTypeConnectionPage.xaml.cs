/*
 * Offers three ways to set up a device for the chosen group: through a Wi-Fi router, by direct
 * connection, or as a demo. Each tap handler acts only while the shared App.ClickControl flag is
 * true. It clears the flag while it works, so extra taps during navigation are ignored, and sets
 * it back afterwards, also when an exception is caught and logged. The router and direct handlers
 * push the next setup page with the connection type, group and device type. The demo handler
 * instead fills the device list page's standard item and returns to the root page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.ViewModels;
using IxleNo;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using LastVersionUA.Models;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckTypeConnectionPage : ContentPage
    {
        private bool flagWaitConnectionWhithDevice;

        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        private TypeConnection TypeConnection;
        public bool FlagWaitConnectionWhithDevice
        {
            get { return flagWaitConnectionWhithDevice; }
            set
            {
                // Notification is raised only on a real change, so setting the same value again
                // does not refresh bindings.
                if (flagWaitConnectionWhithDevice != value)
                {
                    flagWaitConnectionWhithDevice = value;
                    OnPropertyChanged("FlagWaitConnectionWhithDevice");
                }
            }
        }
        public CheckTypeConnectionViewModel viewModel { get; set; }
        public Groups Group { get; set; }
        public TypeDevice TypeDevice { get; set; }

        /// <summary>
        /// When the caller names no device type, NoCheckDevice is kept and passed on to whichever
        /// page follows.
        /// </summary>
        public CheckTypeConnectionPage(Groups groups, TypeDevice typeDevice = TypeDevice.NoCheckDevice)
        {
            CustomLogger.Info(string.Format("Старт страницы: CheckTypeConnectionPage"));
            Group = groups;
            TypeDevice = typeDevice;
            viewModel = new CheckTypeConnectionViewModel(Group);
            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML resolve against this view model as soon as they are created.
            BindingContext = viewModel;
            InitializeComponent();
            CustomLogger.Info(string.Format("Инициализация страницы: CheckTypeConnectionPage прошла успешно"));
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    TypeConnection = TypeConnection.WiFiRouter;
                    // StackIsOpen is static on BaseModelDevice, so clearing it here changes it for
                    // every user of that flag, not just this page.
                    BaseModelDevice.StackIsOpen = false;
                    CustomLogger.Info(string.Format("Переход на страницу: InHomeNetworkPagePage, с типом подключения ЧЕРЕЗ РОУТЕР"));
                    await Navigation.PushAsync(new InHomeNetworkPagePage(TypeConnection, Group, TypeDevice));
                    // Runs only after PushAsync finishes, so taps stay blocked for the whole
                    // transition.
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                App.ClickControl = true;
            }
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    TypeConnection = TypeConnection.DirectConnection;
                    BaseModelDevice.StackIsOpen = false;
                    CustomLogger.Info(string.Format("Переход на страницу: {0}, с типом УСТРОЙСТВА {1}", "ClickButtonPage", Group));
                    await Navigation.PushAsync(new ClickButtonPage(TypeConnection, Group, TypeDevice));
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                App.ClickControl = true;
            }
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    TypeConnection = TypeConnection.Demo;
                    BaseModelDevice.StackIsOpen = false;
                    // Download stays true from here until the root page is reached, covering the
                    // awaited device search.
                    viewModel.Download = true;
                    DeviceListPage.Current.viewModel.StandartItem.IsDemo = true;
                    DeviceListPage.Current.viewModel.StandartItem.Group = Group;
                    // With NoCheckDevice the device type comes from AddedDevice.CheckAnyDevice for
                    // the group, otherwise the passed type is used. The search on the same line is
                    // awaited before popping, so the list is updated before it is shown.
                    DeviceListPage.Current.viewModel.StandartItem.DeviceType = TypeDevice == TypeDevice.NoCheckDevice ? AddedDevice.CheckAnyDevice(Group) : TypeDevice;                    await DeviceListPage.Current.SearchTypeDeviceAsync(Group, true, TypeDevice);
                    await Navigation.PopToRootAsync();
                    viewModel.Download = false;
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                App.ClickControl = true;
            }
        }
    }
}
