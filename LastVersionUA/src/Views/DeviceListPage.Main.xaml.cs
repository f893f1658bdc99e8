using System;
using System.Threading.Tasks;
using IxleNo;
using LastVersionUA.Others;
using LastVersionUA.ViewModels;
using NLog;
using Xamarin.Forms;

namespace LastVersionUA.Views
{
    /// <summary>
    /// Main code-behind of the device list: the page, its panels, the row template of
    /// DeviceListPage.RowTemplate and the taps of both.
    /// </summary>
    public partial class DeviceListPage : ContentPage
    {
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The page the shell created; the app reaches the list through it.
        /// </summary>
        public static DeviceListPage Current { get; private set; }

        public DeviceListPageViewModel viewModel { get; set; }

        public DeviceListPage()
        {
            Current = this;
            viewModel = new DeviceListPageViewModel(this);
            BindingContext = viewModel;
            InitializeComponent();

            EditDeviceView = editDeviceView;
            DeleteDeviceView = deleteDeviceView;
            Download = search_DeviceType;
            // The panels build their view models before they know their page.
            EditDeviceView.viewModel.CallPage = this;
            DeleteDeviceView.viewModel.CallPage = this;
            // Each saved device is shown by the row template of DeviceListPage.RowTemplate.
            deviceList.ItemTemplate = new DataTemplate(new cp { root = this }.LoadDataTemplate);
        }

        private sealed partial class cp
        {
            internal DeviceListPage root;
        }

        /// <summary>
        /// Fills the edit panel with the device; the IP fields only when Ip is a dotted address.
        /// </summary>
        public void ChangeEditDevice(DeviceViewModel device)
        {
            var model = EditDeviceView.viewModel;
            model.DeviceViewModel = device;
            model.Name = device.Name;
            model.Id = device.Id;
            model.Password = device.DevicePWD;
            model.CurrentdeviceGroup = device.Group;
            model.CurrentdeviceType = device.DeviceType;
            var ip = (device.Ip ?? "").Split('.');
            if (ip.Length == 4)
            {
                model.Ip1 = ip[0];
                model.Ip2 = ip[1];
                model.Ip3 = ip[2];
                model.Ip4 = ip[3];
            }
        }

        /// <summary>
        /// Opens the universal device as a unit of the given group and type (the group's first
        /// type for None). Outside demo mode the unit is first looked for at the setup-mode
        /// address and the group and type it answers with are taken; when none answers, the list
        /// stays.
        /// </summary>
        public async Task SearchTypeDeviceAsync(AddedDevice.Groups group, bool isDemo = true, IxleNo.Device.TypeDevice typeDevice = IxleNo.Device.TypeDevice.NoCheckDevice)
        {
            try
            {
                viewModel.Download = true;
                var item = viewModel.StandartItem;
                item.IsDemo = isDemo;
                item.Group = group;
                item.DeviceType = typeDevice == IxleNo.Device.TypeDevice.NoCheckDevice ? AddedDevice.CheckAnyDevice(group) : typeDevice;
                if (!isDemo)
                {
                    // Asked over UDP (frame type 2), as the setup pages ask a unit on its access point.
                    var found = new DeviceViewModel { ProtocolType = 2 };
                    if (!await DeviceSearcher.SearchDevice(found))
                    {
                        CustomLogger.Info("Устройство в режиме точки доступа не найдено");
                        return;
                    }
                    item.Group = found.Group;
                    item.DeviceType = found.DeviceType;
                }
                await GetInHeadPageAsync(item);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
            finally
            {
                viewModel.Download = false;
            }
        }

        /// <summary>
        /// Makes the universal device the current one, as when no device is selected; the shell
        /// calls it when the selected device's type is unknown.
        /// </summary>
        public async Task GetDefaultDevicAsync()
        {
            viewModel.StandartItem.Group = AddedDevice.Groups.Add;
            viewModel.StandartItem.DeviceType = IxleNo.Device.TypeDevice.NoCheckDevice;
            await App.DeviceControler.UpdateSelectedItemAsync(viewModel.StandartItem);
        }

        /// <summary>
        /// Selects the device, makes it the one the head page polls, and shows the head page.
        /// </summary>
        public async Task GetInHeadPageAsync(DeviceViewModel device)
        {
            await App.DeviceControler.UpdateSelectedItemAsync(device);
            BaseModelDevice.Items_UpdateSelectedItem(device);
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => Shell.Current.GoToAsync("//headpage"));
        }

        /// <summary>
        /// A device row: toggles its check in check mode, opens the device otherwise.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var device = (DeviceViewModel)((BindableObject)sender).BindingContext;
            if (viewModel.CheckMode)
                device.CheckedInCheckList = !device.CheckedInCheckList;
            else
                await OpenDeviceAsync(device);
        }

        /// <summary>
        /// The sign a row shows when its Id is no unit ID (NoIdConverter: an old Vento kept by its
        /// address) asks for the unit's ID.
        /// </summary>
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            editIdVentoOld.Device = (DeviceViewModel)((BindableObject)sender).BindingContext;
            viewModel.EditIdVentoOldIsVisible = true;
        }

        /// <summary>
        /// The universal device row: the unit on its own access point; its type is chosen first.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            if (App.ClickControl)
            {
                App.ClickControl = false;
                await Navigation.PushAsync(new CheckTypeDevicePage(AddedDevice.TypeConnection.AccesPointCheckTypeConnection));
                App.ClickControl = true;
            }
        }

        /// <summary>
        /// The universal device's info sign.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert(viewModel.Resources["Info_Allert"], viewModel.Resources["Connect_to_device_as_acces_point"], viewModel.Resources["OK"]);
        }

        /// <summary>
        /// A check changed, by tap or by the model: the edit and delete buttons follow the count.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            viewModel.CountTapedOnListView += 1;
        }

        /// <summary>
        /// Context actions of a row; their commands (EditDeviceCommand, CheckAllCommand) do the work.
        /// </summary>
        private void MenuItem_Clicked_1(object sender, EventArgs e)
        {
            CustomLogger.Info("Контекстное меню: редактирование устройства");
        }

        private void MenuItem_Clicked(object sender, EventArgs e)
        {
            CustomLogger.Info("Контекстное меню: удаление устройства");
        }

        /// <summary>
        /// App.ClickControl keeps a second tap from starting another opening meanwhile.
        /// </summary>
        private async Task OpenDeviceAsync(DeviceViewModel device)
        {
            if (App.ClickControl)
            {
                App.ClickControl = false;
                try
                {
                    CustomLogger.Info($"Нажатие на устройство {device.Id}");
                    await GetInHeadPageAsync(device);
                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{ex}");
                }
                App.ClickControl = true;
            }
        }
    }
}
