/*
 * Backs the device-type picker. It builds the list of selectable device types from the app
 * configuration, gives each item this view model's command, and on a tap navigates according to
 * the TypeConnection given at construction. App.ClickControl is a shared tap guard. It is cleared
 * while a navigation runs and restored afterward, also after a failure, so taps that arrive during
 * an await are ignored. Download is raised around the longer navigations so the UI can show
 * progress.
 */
using LastVersionUA.Data;
using LastVersionUA.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using ItemTuple = System.ValueTuple<string, System.Windows.Input.ICommand>;

namespace LastVersionUA.ViewModels
{
    public class CheckTypeDeviceViewModel : ViewModelBase
    {
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public CheckTypeDeviceViewModel(TypeConnection typeConnection, Page page, bool searchAllDeviceIsVisible = false)
        {
            SearchAllDeviceIsVisible = searchAllDeviceIsVisible;
            CallPage = page;
            // The command must exist before GetListAddedDevices runs two lines later, because
            // every kept item receives this instance; swapping the order would hand the items a
            // null command.
            CheckDeviceTypeCommand = new Command(async param => await CheckDeviceType(param));
            TypeConnection = typeConnection;
            DeviceTypeItems = GetListAddedDevices(App.OEMConfigApp.DeviceNameList);
        }

        public Page CallPage { get; set; }

        public TypeConnection TypeConnection { get; set; }
        private List<DeviceType> deviceTypeItems;
        public List<DeviceType> DeviceTypeItems
        {
            get
            {
                return deviceTypeItems;
            }
            set
            {
                if (deviceTypeItems != value)
                {
                    deviceTypeItems = value;
                    OnPropertyChanged(nameof(DeviceTypeItems));
                }
            }
        }

        public Command CheckDeviceTypeCommand { get; set; }

        bool searchAllDeviceIsVisible;
        public bool SearchAllDeviceIsVisible
        {
            get
            {
                return searchAllDeviceIsVisible;
            }
            set
            {
                if (searchAllDeviceIsVisible != value)
                {
                    searchAllDeviceIsVisible = value;
                    OnPropertyChanged(nameof(SearchAllDeviceIsVisible));
                }
            }
        }

        private async Task CheckDeviceType(object obj)
        {
            // A parameter that is not a DeviceType is ignored without touching ClickControl or
            // Download.
            if (obj is DeviceType)
            {
                try
                {
                    // While an earlier tap is still navigating, ClickControl is false, so this tap
                    // is dropped rather than queued.
                    if (App.ClickControl)
                    {
                        App.ClickControl = false;
                        DeviceType di = obj as DeviceType;

                        // A TypeConnection value with no case here, such as SearchInInternet,
                        // falls through without navigating, and the guard is simply restored
                        // below.
                        switch (TypeConnection)
                        {
                            case TypeConnection.AddDevice:
                                CustomLogger.Info($"Переход на страницу: {nameof(InHomeNetworkPagePage)}, с типом УСТРОЙСТВА {di}");
                                await CallPage.Navigation.PushAsync(new InHomeNetworkPagePage(TypeConnection, di.DeviceTypeNumber, di.RealtypeDevice));
                                break;
                            case TypeConnection.HandEnter:
                                CustomLogger.Info($"Переход на страницу: {nameof(HandEnterPage)}, с типом УСТРОЙСТВА {di}");
                                await CallPage.Navigation.PushAsync(new HandEnterPage(di.DeviceTypeNumber, di.RealtypeDevice));
                                break;
                            case TypeConnection.ClickOnDevice:
                                CustomLogger.Info($"Переход на страницу: {nameof(ClickButtonPage)}, с типом УСТРОЙСТВА {di}");
                                await CallPage.Navigation.PushAsync(new ClickButtonPage(TypeConnection, di.DeviceTypeNumber, di.RealtypeDevice));
                                break;
                            // Download is raised only for the duration of the push so the UI can
                            // show progress. The universal device row opens this page with
                            // AccesPointCheckTypeConnection.
                            case TypeConnection.AccesPointCheckTypeConnection:
                            case TypeConnection.Download:
                                Download = true;
                                await CallPage.Navigation.PushAsync(new CheckTypeConnectionPage(di.DeviceTypeNumber, di.RealtypeDevice));
                                Download = false;
                                break;
                            case TypeConnection.Demo:
                                // Demo pushes no page: it marks the shared standard item of the
                                // current DeviceListPage as a demo of the chosen group and device
                                // type, runs that page's search for the group, then returns to the
                                // root page.
                                Download = true;
                                DeviceListPage.Current.viewModel.StandartItem.IsDemo = true;

                                DeviceListPage.Current.viewModel.StandartItem.Group = di.DeviceTypeNumber;
                                DeviceListPage.Current.viewModel.StandartItem.DeviceType = CheckAnyDevice(di.DeviceTypeNumber);
                                await DeviceListPage.Current.SearchTypeDeviceAsync(di.DeviceTypeNumber);
                                await CallPage.Navigation.PopToRootAsync();
                                Download = false;
                                break;
                            // The device list's add button opens this page with Default.
                            case TypeConnection.Default:
                            case TypeConnection.CheckAddType:
                                Download = true;
                                await CallPage.Navigation.PushAsync(new CheckTypeSetupPage(di));
                                Download = false;
                                break;
                        }
                        // Reached only when nothing threw; the catch block restores the same two
                        // flags.
                        App.ClickControl = true;
                        Download = false;
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged. Resetting the tap guard and Download keeps the
                    // picker usable after a failed navigation.
                    CustomLogger.Error(ex.Message);
                    App.ClickControl = true;
                    Download = false;
                }
            }
        }

        /// <summary>
        /// Drops the "No Check Device" entry (group NoValue), which is not a real device type. The
        /// kept items are the shared config objects, now carrying this view model's command.
        /// </summary>
        private List<DeviceType> GetListAddedDevices(List<DeviceType> devices)
        {
            List<DeviceType> _devices = new List<DeviceType>();
            foreach (DeviceType item in devices)
            {
                if (item.DeviceTypeNumber != Groups.NoValue)
                {
                    // Because the items are shared, constructing another picker reassigns this
                    // property, so taps then reach the most recently created view model.
                    item.CheckThisTypeCommand = CheckDeviceTypeCommand;
                    _devices.Add(item);
                }
            }
            return _devices;
        }
    }
}
