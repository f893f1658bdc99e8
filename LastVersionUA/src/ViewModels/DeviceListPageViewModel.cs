/*
 * Presents and manages the device list page, backed by the shared collection held in
 * App.DeviceControler and kept in step with the signed-in account through App.AccountController.
 * The constructor wires the commands and subscribes to controller and account events, so any add,
 * update, remove or selection change re-raises Items, saves the local list and recounts it. Each
 * time the page appears, a background task prepares the StandartItem placeholder, searches for
 * devices and logs in on the first appearance only, then runs RefreshDevicesAsync. That refresh
 * reconciles cloud devices with local entries according to each entry's UpdateType, then
 * SyncronizedDevicesInCloud handles local entries the cloud lacks. Cloud calls that fail leave an
 * UpdateType or a RemoveItems entry behind, which a later refresh acts on, while CheckMode drives
 * a multi-select mode for editing and deleting.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
using static IxleNo.AddedDevice;
using LastVersionUA.Data;
using LastVersionUA.OEMClientsConfigs;
using LastVersionUA.Resources;
using LastVersionUA.Services;
using LastVersionUA.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxleNo;
using LastVersionUA.Account;
using System.Reflection;
using static LastVersionUA.Account.Status;
using static IxleNo.AddedDevice.TypeConnection;
using static IxleNo.Device;
using static LastVersionUA.ViewModels.BaseModelDevice;
using System.Globalization;
using LastVersionUA.Extensions;
using LastVersionUA.Interfaces;
using System.Xml.Serialization;
using NLog;
using SkiaSharp;
using Device = IxleNo.Device;

namespace LastVersionUA.ViewModels
{
    /// <summary>
    /// Items is not owned here: it is App.DeviceControler.Items, so changes made through the
    /// controller elsewhere show up in this list and its count.
    /// </summary>
    public class DeviceListPageViewModel : ViewModelBase, IItems<DeviceViewModel, Status>, IViewModelBase
    {
        readonly NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        private bool searachDeviceIsActivated;
        private bool editIdVentoOldIsVisible;
        private int itemsCount;
        /// <summary>
        /// Private event whose only subscriber is UpdateItems, added in the constructor;
        /// RefreshDevicesAsync raises it when its counter of changed devices stays above zero.
        /// </summary>
        private event Action<object> ReselvinorgAction;
        public bool SearchDeviceIsActivated
        {
            get { return searachDeviceIsActivated; }
            set
            {
                if (searachDeviceIsActivated != value)
                {
                    searachDeviceIsActivated = value;
                    OnPropertyChanged(nameof(SearchDeviceIsActivated));
                }
            }
        }
        public bool EditIdVentoOldIsVisible
        {
            get { return editIdVentoOldIsVisible; }
            set
            {
                if (editIdVentoOldIsVisible != value)
                {
                    editIdVentoOldIsVisible = value;
                    OnPropertyChanged(nameof(EditIdVentoOldIsVisible));
                }
            }
        }
        public Command AddedDevice_Command { get; set; }
        public Command EditDeviceCommand { get; set; }
        public Command ActionModeCommand { get; set; }
        public Command DeleteDevicesCommand { get; set; }
        public DeviceListPage CallPage { get; set; }
        /// <summary>
        /// CallPage is set before UpDateTitle runs, because the Title setter copies the new title
        /// onto the page when CallPage is not null.
        /// </summary>
        public DeviceListPageViewModel(DeviceListPage page) : base(page)
        {

            CallPage = page;
            AddedDevice_Command = new Command(async () => await AddedDevice());
            UpDateTitle();
            EditDeviceCommand = new Command(() => EditDevice());
            App.ActionMenuAndroidActivation += App_ActionMenuAndroidActivation;
            CallPage = page;
            CheckAllCommand = new Command(async (obj) => await CheckAllAsync(obj));
            DeleteDeviceCommand = new Command(async (obj) => await DeleteDevice(obj));
            DeleteDevicesCommand = new Command(async () => await DeleteDeviceViewStartedAsync());
            ActionModeCommand = new Command(async (obj) => await ActionMode(obj));
            // Appearing fires on every return to the page, so a refresh against the account runs
            // each time, not only on the first display.
            CallPage.Appearing += CallPage_Appearing;
            App.AccountController.UpdateAccountStatusAction += AccountController_UpdateAccountStatusAction;
            // UpdateSelectedItemAction has three handlers that run in this order: the Items
            // refresh, the StandartItem fallback check, then
            // BaseModelDevice.Items_UpdateSelectedItem.
            App.DeviceControler.UpdateSelectedItemAction += UpdateItems;
            App.DeviceControler.UpdateSelectedItemAction += DeviceControler_UpdateSelectedItemAction;
            App.DeviceControler.UpdateSelectedItemAction += BaseModelDevice.Items_UpdateSelectedItem;
            App.DeviceControler.UpdateItemAction += UpdateItems;
            App.DeviceControler.AddItemsAction += UpdateItems;
            App.DeviceControler.RemoveItemsAction += UpdateItems;
            App.DeviceControler.RemoveItemsAction += DeviceControler_RemoveItemsAction;
            ReselvinorgAction += UpdateItems;
            PropertyChanged += DeviceListPageViewModel_PropertyChanged;
            // StandartItem becomes selected when the list is empty or no item is selected.
            // Example: three items with none selected gives true; one selected gives false.
            StandartItem.IsSelected = Items.Count == 0 || Items.Where(x => x.IsSelected == true).Count() == 0;
        }
        /// <summary>
        /// After a removal, if no remaining item is selected, StandartItem is selected and passed
        /// to BaseModelDevice.Items_UpdateSelectedItem, so the page falls back to the placeholder.
        /// </summary>
        private void DeviceControler_RemoveItemsAction(object obj)
        {
            StandartItem.IsSelected = Items.Count == 0 || Items.Where(x => x.IsSelected == true).Count() == 0;
            if (StandartItem.IsSelected)
            {
                BaseModelDevice.Items_UpdateSelectedItem(StandartItem);
            }
        }
        /// <summary>
        /// The cast throws if obj is not a DeviceViewModel. Comparing by Id skips the fallback when
        /// the notification is about StandartItem itself.
        /// </summary>
        private void DeviceControler_UpdateSelectedItemAction(object obj)
        {
            if (((DeviceViewModel)obj).Id != StandartItem.Id)
            {
                StandartItem.IsSelected = Items.Count == 0 || Items.Where(x => x.IsSelected == true).Count() == 0;
                if (StandartItem.IsSelected)
                {
                    BaseModelDevice.Items_UpdateSelectedItem(StandartItem);
                }
            }
        }
        /// <summary>
        /// On iOS the passed item is deleted at once through RemoveItemsAsync. On Android nothing
        /// is deleted here; the delete view opens only when at least one non-placeholder item is
        /// checked. Other platforms do nothing.
        /// </summary>
        private async Task DeleteDevice(object obj)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                await RemoveItemsAsync(new List<DeviceViewModel>() { (DeviceViewModel)obj });
            }
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && CheckedItemSelectedInActionMode >= 1)
            {
                await DeleteDeviceViewStartedAsync();
            }
        }
        /// <summary>
        /// Only flips CheckMode; DeviceListPageViewModel_PropertyChanged then copies the new mode
        /// onto every item.
        /// </summary>
        private async Task<bool> ActionMode(object obj)
        {
            CheckMode = !CheckMode;
            return await Task.FromResult(true);
        }
        /// <summary>
        /// The local list is saved on a thread-pool task that is not awaited, so this returns
        /// before saving finishes. ItemsCount raises its own notification only when the count
        /// actually changed.
        /// </summary>
        private void UpdateItems(object obj)
        {
            OnPropertyChanged(nameof(Items));
            Task.Run(async () => await FileWorker.UpdateLocalDeviceList());
            ItemsCount = Items.Count;
        }
        public int ItemsCount
        {
            get { return itemsCount; }
            set
            {
                if (itemsCount != value)
                {
                    itemsCount = value;
                    OnPropertyChanged(nameof(ItemsCount));
                }
            }
        }
        /// <summary>
        /// signedOut is true only on a change from signed in to signed out. Example: AccountStatus
        /// true and obj false removes every item; false and false removes nothing.
        /// </summary>
        private async void AccountController_UpdateAccountStatusAction(bool obj)
        {
            bool signedOut = AccountStatus && !obj;
            AccountStatus = obj;
            if (signedOut)
            {
                // Items itself, the controller's shared collection, is passed for removal.
                await App.DeviceControler.RemoveItemsAsync(Items);
            }
        }
        /// <summary>
        /// Read once from App.AccountController when the view model is built; after that it changes
        /// only through AccountController_UpdateAccountStatusAction.
        /// </summary>
        private bool accountStatus = App.AccountController.AccountStatus;
        public bool AccountStatus
        {
            get
            {
                return accountStatus;
            }
            set
            {
                if (accountStatus != value)
                {
                    accountStatus = value;
                    OnPropertyChanged(nameof(AccountStatus));
                }
            }
        }
        /// <summary>
        /// Every read builds a new Command. Running it raises an IsReselvinorg change before and
        /// after it awaits RefreshDevicesAsync.
        /// </summary>
        public ICommand RefreshCommand
        {
            get => new Command(async () =>
            {
                IsReselvinorg = true;
                await RefreshDevicesAsync();
                IsReselvinorg = false;
            });
        }
        private bool _isReselvinorg = false;
        public bool IsReselvinorg
        {
            get { return _isReselvinorg; }
            set { _isReselvinorg = false; OnPropertyChanged(nameof(IsReselvinorg)); }
        }
        /// <summary>
        /// Entering or leaving the Android action menu sets CheckMode and requests the delete
        /// button state. The DeleteButtonEnabled setter keeps the button off while nothing is
        /// checked. Leaving the menu also closes the edit and delete views. Errors are logged and
        /// not rethrown.
        /// </summary>
        private void App_ActionMenuAndroidActivation(bool activation)
        {
            try
            {
                CheckMode = activation;
                DeleteButtonEnabled = activation;
                if (!activation)
                {
                    CallPage.EditDeviceView.viewModel.Activated = false;
                    CallPage.DeleteDeviceView.viewModel.Activated = false;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// App.ClickControl is a shared guard against repeated taps: it is cleared while the edit
        /// request runs and set again on both the normal and the exception path. Editing starts
        /// only when exactly one non-placeholder item is checked.
        /// </summary>
        private void EditDevice()
        {
            try
            {

                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    if (CheckedItemSelectedInActionMode == 1)
                    {
                        CallPage.EditDeviceView.viewModel.Activated = true;
                        // Uses the same filter as CheckedItemSelectedInActionMode, so a count of
                        // one means this lookup finds an item.
                        var item = Items.FirstOrDefault(x => x.CheckedInCheckList == true && x.Id != StandartDevice.Id);
                        CustomLogger.Info("Установка УСТРОЙСТВА для РЕЖИМА РЕДАКТИРОВАНИЯ УСТРОЙСТВА: " + item.Id);
                        CustomLogger.Info("Запуск режима редактирования устройства: " + item.Id);
                        CallPage.ChangeEditDevice(item);
                        CustomLogger.Info($"Включение РЕЖИМА РЕДАКТИРОВАНИЯ УСТРОЙСТВА: {CallPage.EditDeviceView.viewModel.Activated}");
                    }
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                App.ClickControl = true;
            }
        }
        string title;
        /// <summary>
        /// The setter copies the title to the page even when the value has not changed, so the page
        /// title follows the stored one.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(nameof(Title));
                }
                if (CallPage != null)
                    CallPage.Title = title;
            }
        }
        private bool editButtonEnabled;
        public bool EditButtonEnabled
        {
            get
            {
                return editButtonEnabled;
            }
            set
            {
                if (editButtonEnabled != value)
                {
                    editButtonEnabled = value;
                    OnPropertyChanged(nameof(EditButtonEnabled));
                }
            }
        }
        private bool deleteButtonEnabled;
        /// <summary>
        /// With nothing checked, any change request stores false and also turns off the edit
        /// button. The notification is raised whenever the requested value differs from the stored
        /// one. Example: stored false, set true, zero checked gives false, yet the notification
        /// still fires.
        /// </summary>
        public bool DeleteButtonEnabled
        {
            get
            {
                return deleteButtonEnabled;
            }
            set
            {
                if (deleteButtonEnabled != value)
                {
                    if (CheckedItemSelectedInActionMode == 0)
                    {
                        deleteButtonEnabled = false;
                        EditButtonEnabled = false;
                    }
                    else
                    {
                        deleteButtonEnabled = value;
                    }

                    OnPropertyChanged(nameof(DeleteButtonEnabled));
                }
            }
        }
        private bool checkMode { get; set; }
        /// <summary>
        /// Setting false always resets countCheckAllClicked, even when the mode was already off.
        /// The change notification is what DeviceListPageViewModel_PropertyChanged reacts to.
        /// </summary>
        public bool CheckMode
        {
            get { return checkMode; }
            set
            {
                if (checkMode != value)
                {
                    checkMode = value;
                    OnPropertyChanged(nameof(CheckMode));
                }
                if (!CheckMode)
                { countCheckAllClicked = 0; }
            }
        }
        /// <summary>
        /// Looks up the "AddedDeviceList" string for App.CurrentLanguage. A null result keeps the
        /// old Title. An unknown culture name makes the CultureInfo constructor throw, and only the
        /// exception message is logged.
        /// </summary>
        private void UpDateTitle()
        {
            try
            {
                var manager = new ResourceManager("LastVersionUA.Resources.Resource", typeof(TranslateExtension).GetTypeInfo().Assembly);
                string resource = "AddedDeviceList";
                string res = manager.GetString(resource, new CultureInfo(App.CurrentLanguage));
                if (res != null)
                    Title = res;
                CustomLogger.Info("Обновление заголовка страницы: " + Title);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        private bool locDevListCountIsNull { get; set; }
        /// <summary>
        /// The getter is always computed from Items. The setter only updates the separate field and
        /// raises a notification, after which bindings read the computed value again.
        /// </summary>
        public bool LocDevListCountIsNull
        {
            get
            {
                return Items.Count == 0;
            }
            set
            {
                if (locDevListCountIsNull != value)
                {
                    locDevListCountIsNull = value;
                    OnPropertyChanged(nameof(LocDevListCountIsNull));
                }
            }
        }
        /// <summary>
        /// Guarded by App.ClickControl and ignored while the Android action menu is active. Signed
        /// in opens CheckTypeDevicePage. Signed out with no internet or constrained internet shows
        /// an alert. Signed out with internet goes to the account route. The network is checked
        /// only when signed out.
        /// </summary>
        private async Task AddedDevice()
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    if (!App.ActionMenuAndroidIsActivation)
                    {
                        if (AccountStatus)
                        {
                            CustomLogger.Info("Переход на страницу: CheckTypeSetupPage");
                            await CallPage.Navigation.PushAsync(new CheckTypeDevicePage(TypeConnection.Default, true));
                        }
                        else if (Connectivity.NetworkAccess != NetworkAccess.Internet && Connectivity.NetworkAccess != NetworkAccess.ConstrainedInternet)
                        {
                            await CallPage.DisplayAlert(Resources["Result_Alert"], Resources["NoInternet"], Resources["OK"]);
                        }
                        else
                        {
                            CustomLogger.Info("Переход на страницу: AccountPage");
                            await Shell.Current.GoToAsync("//account");
                        }
                    }
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                App.ClickControl = true;
            }
        }
        public DeviceListPageViewModel CallModel { get; set; }
        public bool clickOnCheckAllButton { get; set; } = false;
        public int countTapedOnListView { get; set; } = 0;
        /// <summary>
        /// Used as a trigger: any change recomputes the button states on CallPage.viewModel. Delete
        /// is on when at least one item is checked and Edit only when exactly one is. Example: two
        /// checked gives Delete on and Edit off. Assigning the same value changes nothing.
        /// </summary>
        public int CountTapedOnListView
        {
            get
            {
                return countTapedOnListView;
            }
            set
            {
                if (countTapedOnListView != value)
                {
                    countTapedOnListView = value;
                    CallPage.viewModel.DeleteButtonEnabled = CheckedItemSelectedInActionMode > 0 ? true : false;
                    CallPage.viewModel.EditButtonEnabled = CheckedItemSelectedInActionMode == 1 ? true : false;
                }
            }
        }
        /// <summary>
        /// Returns true when no item is checked. It counts every entry in Items, without the
        /// StandartDevice exclusion that CheckedItemSelectedInActionMode applies.
        /// </summary>
        public bool CheckOneItemSelectedinActionMode
        {
            get
            {
                int selectedItem = 0;
                foreach (var item in Items)
                {
                    if (item.CheckedInCheckList)
                    {
                        selectedItem += 1;
                    }
                }
                return selectedItem < 1;
            }
        }
        /// <summary>
        /// Recounted on each read: checked items whose Id differs from StandartDevice.Id.
        /// </summary>
        public int CheckedItemSelectedInActionMode
        {
            get
            {
                return Items.Where(x => x.CheckedInCheckList == true && x.Id != StandartDevice.Id).Count();
            }
        }
        public ICommand CheckAllCommand { get; protected set; }
        public ICommand DeleteDeviceCommand { get; protected set; }
        public ICommand DeviceInternetCommand { get; protected set; }
        public Command LoadItemsCommand { get; set; }
        DeviceViewModel selectedDevice { get; set; }
        /// <summary>
        /// Runs reconciliation only when the account call reports Success, Not_Found or
        /// Not_Found_Devices. Each valid cloud device is matched against local state and handled by
        /// its UpdateType. The returned flag is whatever the last branch that set it produced, and
        /// false when no branch set it. Exceptions are logged and return false.
        /// </summary>
        public async Task<bool> RefreshDevicesAsync()
        {
            try
            {
                CustomLogger.Info("Запуск обновление списка УСТРОЙСТВ ДЛЯ ДОБАВЛЕНИЯ");
                bool status = false;
                // Item1 is the call's Status and Item2 the devices stored under Groups.Add in the
                // account.
                var deviceinanotherApp = await App.AccountController.GetDeviceList(Groups.Add);

                // This is a deferred query. Count(), the loop, the inner FirstOrDefault and
                // SyncronizedDevicesInCloud each enumerate it again and re-run the OEM filter over
                // Item2.
                var list = deviceinanotherApp.Item2.Where(x => OEMS.CheckOEMisValid(x.Group));

                // Starts at the number of cloud devices and is decremented for each Default-state
                // device that needed no change; ReselvinorgAction fires only if something is left.
                // Example: 5 cloud devices, 3 unchanged, gives 2 and a refresh.
                int updateItems = list.Count();
                if (deviceinanotherApp.Item1 is Status response &&
                (response.Statuses == CloudStatus.Success ||
                response.Statuses == CloudStatus.Not_Found ||
                response.Statuses == CloudStatus.Not_Found_Devices))
                {
                    foreach (var item in list)
                    {
                        // A match in Items wins. An entry waiting in RemoveItems is used only when
                        // Items has none, so a device deleted locally but not yet in the cloud
                        // reaches the Remove branch.
                        var deviceInLocal = App.DeviceControler.Items.FirstOrDefault(x => x.Id == item.Id);
                        var removeDevice = App.DeviceControler.RemoveItems.FirstOrDefault(x => x.Id == item.Id);
                        if (removeDevice != null)
                            deviceInLocal = deviceInLocal == null ? removeDevice : deviceInLocal;
                        // A device known only to the cloud is added locally with InAccountAdded
                        // set and UpdateType NoChecked.
                        if (deviceInLocal == null)
                        {
                            status = await App.DeviceControler.AddItemAsync(new DeviceViewModel(item) { InAccountAdded = true, UpdateType = TypeUpdates.NoChecked });
                        }
                        else if (deviceInLocal.UpdateType == TypeUpdates.NoChecked)
                        {
                            // For an already synced device, only a name change is copied from the
                            // cloud. When the names match, updateItems is decremented, and this is
                            // the only place the counter goes down.
                            var deviceinCloud = list.FirstOrDefault(x => x.Id == deviceInLocal.Id);
                            if (deviceinCloud is Device devcl && deviceInLocal.Name != devcl.Name)
                            {
                                await App.DeviceControler.UpdateItemAsync(devcl.Name, deviceInLocal.Id, deviceInLocal.DevicePWD, TypeUpdates.NoChecked, Groups.Add, TypeDevice.NoCheckDevice, deviceInLocal.Ip);
                            }
                            else
                                updateItems -= 1;
                        }
                        else if (deviceInLocal.UpdateType == TypeUpdates.Update)
                        {
                            // Local edits marked Update are pushed to the cloud, and the entry is
                            // marked NoChecked only if the cloud reports Success.
                            var result = await App.AccountController.UpdateDevice(deviceInLocal.Name, deviceInLocal.Id, deviceInLocal.DevicePWD);
                            status = result.Statuses == CloudStatus.Success ? true : false;
                            if (status)
                            {
                                await App.DeviceControler.UpdateItemAsync(deviceInLocal.Name, deviceInLocal.Id, deviceInLocal.DevicePWD, TypeUpdates.NoChecked, Groups.Add, TypeDevice.NoCheckDevice, deviceInLocal.Ip);
                            }
                        }
                        else if (deviceInLocal.UpdateType == TypeUpdates.Remove)
                        {
                            // A pending deletion is sent to the cloud. On success, only the
                            // RemoveItems entry is dropped; any entry in Items is left as it is.
                            var result = await App.AccountController.DeleteDevice(item.Id);
                            status = result.Statuses == CloudStatus.Success ? true : false;
                            if (status)
                            {
                                if (removeDevice != null)
                                {
                                    App.DeviceControler.RemoveItems.Remove(removeDevice);
                                }
                            }
                        }
                        else if (deviceInLocal.UpdateType == default(TypeUpdates))
                        {
                            // When the entry has the default UpdateType, it compares password,
                            // name, type and group with the cloud copy. On any difference, the
                            // cloud values are sent back through UpdateDevice and stored locally
                            // as NoChecked only on success. With no difference, they are stored as
                            // NoChecked directly.
                            if (!(deviceInLocal.DevicePWD == item.DevicePWD && deviceInLocal.Name == item.Name && deviceInLocal.DeviceType == item.DeviceType &&
                                deviceInLocal.Group == item.Group))
                            {
                                var result = await App.AccountController.UpdateDevice(item.Name, item.Id, item.DevicePWD);
                                status = result.Statuses == CloudStatus.Success ? true : false;
                                if (status)
                                {
                                    await App.DeviceControler.UpdateItemAsync(item.Name, item.Id, item.DevicePWD, TypeUpdates.NoChecked);
                                }
                            }
                            else
                            {
                                await App.DeviceControler.UpdateItemAsync(item.Name, item.Id, item.DevicePWD, TypeUpdates.NoChecked);
                            }
                        }
                        else if (deviceInLocal.UpdateType == TypeUpdates.Added)
                        {
                            // The update type is changed on the cloud Device item, not the local
                            // entry. Duplicate falls back to UpdateItemAsync; any other failure
                            // marks the device Update, so the next refresh takes the Update
                            // branch. The local store then receives the resulting type.
                            var result = await App.AccountController.AddDeviceAsync(item.Name, item.Id, item.DevicePWD, item.Group, item.DeviceType);
                            Status response1 = result;
                            if(response1.Statuses == CloudStatus.Success)
                            {
                                item.UpdateType = TypeUpdates.NoChecked;
                            }
                            else
                            {
                                if(response1.Statuses == CloudStatus.Duplicate)
                                {
                                    result = await UpdateItemAsync(item.Name, item.Id, item.DevicePWD, item.UpdateType);
                                    status = result.Statuses == CloudStatus.Success ? true : false;
                                    if(result.Statuses == CloudStatus.Success)
                                    {
                                        item.UpdateType = TypeUpdates.NoChecked;
                                    }
                                }
                                else
                                    item.UpdateType = TypeUpdates.Update;
                            }
                            await App.DeviceControler.UpdateItemAsync(item.Name, item.Id, item.DevicePWD, item.UpdateType);
                        }
                    }
                    // Local entries that were absent from the cloud list are handled after all
                    // cloud devices are processed.
                    await SyncronizedDevicesInCloud(list);
                }
                // The counter starts at the cloud device count and drops only for unchanged
                // NoChecked devices, so the event still fires when reconciliation was skipped.
                // Example: an error status with two devices leaves 2 and raises the event.
                if (updateItems > 0)
                {
                    ReselvinorgAction?.Invoke(list);
                }
                return status;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return false;
            }
        }

        /// <summary>
        /// Handles local items that the cloud list lacks. NoChecked or Remove entries are collected
        /// and deleted. Any other entry is added to the cloud, using the same Duplicate-to-update
        /// and failure-to-Update fallback as RefreshDevicesAsync. Errors are logged and swallowed.
        /// </summary>
        private async Task SyncronizedDevicesInCloud(IEnumerable<Device> devices)
        {
            try
            {
                // Deferred and re-read during the loop below. Deleting inside that loop would
                // change Items while it is being enumerated, which raises
                // InvalidOperationException, so removals wait for the second loop.
                var list = Items.Where(x => devices.FirstOrDefault(y => y.Id == x.Id) == null);
                List<DeviceViewModel> removeList = new List<DeviceViewModel>();
                foreach (var item in list)
                {
                    var result = item.UpdateType;
                    if (result == TypeUpdates.NoChecked || result == TypeUpdates.Remove)
                    {
                        removeList.Add(item);
                    }
                    else
                    {
                        var result1 = await App.AccountController.AddDeviceAsync(item.Name, item.Id, item.DevicePWD, item.Group, item.DeviceType);
                        Status response1 = result1;
                        if (response1.Statuses == CloudStatus.Success)
                        {
                            item.UpdateType = TypeUpdates.NoChecked;
                        }
                        else
                        {
                            if(response1.Statuses == CloudStatus.Duplicate)
                            {
                                result1 = await UpdateItemAsync(item.Name, item.Id, item.DevicePWD, item.UpdateType);
                                if(result1.Statuses == CloudStatus.Success)
                                {
                                    item.UpdateType = TypeUpdates.NoChecked;
                                }
                            }else
                                item.UpdateType = TypeUpdates.Update;
                        }
                        await App.DeviceControler.UpdateItemAsync(item.Name, item.Id, item.DevicePWD, item.UpdateType);
                    }
                }
                // RemoveItemAsync queues the entry for a retry only when the cloud delete fails
                // with something other than Not_Found, and it always drops the local entry.
                foreach (var item in removeList)
                {
                    await RemoveItemAsync(item);
                }
                return;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// The Download flag is set on the calling thread before the background work starts, and
        /// only on the first appearance with nothing selected.
        /// </summary>
        private void CallPage_Appearing(object sender, EventArgs e)
        {
            if (firsIn)
            {
                if (App.DeviceControler.Items.Where(x => x.IsSelected == true).Count() == 0)
                    CallPage.viewModel.Download = true;
            }
            // This work runs on a thread-pool thread: StandartItem and the current ventilator are
            // reset each time, while the device search and login run only on the first appearance.
            // The refresh runs on every appearance.
            Task.Run(async () =>
            {

                try
                {
                    StandartItem.DeviceType = TypeDevice.NoCheckDevice;
                    StandartItem.Group = Groups.Add;
                    StandartItem.IsDemo = false;
                    currentVentilator.IsDemo = false;


                    if (firsIn)
                    {
                        // The flag is cleared inside the task, so a second Appearing before this
                        // point would also see the first-appearance state.
                        firsIn = false;
                        if (App.DeviceControler.Items.Where(x => x.IsSelected == true).Count() == 0)
                            await CallPage.SearchTypeDeviceAsync(Groups.Add, false, TypeDevice.NoCheckDevice);
                        await App.AccountController.LoginingAsync();
                    }

                    await RefreshDevicesAsync();
                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{ex}");
                }
            });
        }
        /// <summary>
        /// Acts only on CheckMode changes. It copies the mode onto every item. On leaving the mode,
        /// it resets the tap counter, which also recomputes the buttons, unchecks all items and
        /// clears checkAll. The title is then reloaded.
        /// </summary>
        private void DeviceListPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "CheckMode")
                {
                    foreach (var item in Items)
                    {
                        item.CheckMode = CheckMode;
                    }
                    if (!CheckMode)
                    {
                        CountTapedOnListView = 0;
                        foreach (var item in Items)
                        {
                            item.CheckedInCheckList = false;
                        }
                        checkAll = false;
                    }
                    UpDateTitle();
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Counts presses of the check-all command since CheckMode was last set to false; the first
        /// press sets App.NoActivatedActionMode.
        /// </summary>
        public int countCheckAllClicked { get; set; } = 0;
        public bool checkAll = false;
        /// <summary>
        /// On Android this toggles the whole list: if not every item is checked, all become
        /// checked, otherwise all are cleared. Example: three items with one checked checks all
        /// three; three checked clears them; an empty list gives false. On iOS the call deletes the
        /// item passed in obj.
        /// </summary>
        public async Task<bool> CheckAllAsync(object obj)
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    CustomLogger.Info("Вызов команды ВЫБРАТЬ ВСЕ");
                    countCheckAllClicked += 1;
                    if (countCheckAllClicked == 1)
                    {
                        App.NoActivatedActionMode = true;
                        CustomLogger.Info($"Установка флага NoActivatedActionMode: {App.NoActivatedActionMode}");
                    }
                    int selectedItem = Items.Where(x => x.CheckedInCheckList == true).Count();
                    CustomLogger.Info($"Количество устройств выбрано: {selectedItem}");
                    // A count is never negative, so the result depends only on whether every item
                    // is already checked.
                    if (selectedItem >= 0 && selectedItem != Items.Count)
                        checkAll = true;
                    else
                    {
                        checkAll = false;
                    }
                    CustomLogger.Info($"Выбраны все устройства: {checkAll}");
                    foreach (var item in Items)
                    {
                        item.CheckedInCheckList = checkAll;
                    }
                    clickOnCheckAllButton = true;
                    // Raising the tap counter makes its setter recompute the delete and edit
                    // button states after the bulk change.
                    CountTapedOnListView += 1;
                    CustomLogger.Info($"Увеличение нажатий по Елементам СПИСКА УСТРОЙСТВ в режиме выбора нескольких, количетсво нажатий: {CountTapedOnListView}");
                }
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    await DeleteDevice(obj);
                }
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Opens the delete view and gives it a new collection of the checked items, leaving out
        /// StandartDevice. This method deletes nothing itself.
        /// </summary>
        private async Task<bool> DeleteDeviceViewStartedAsync()
        {
            try
            {
                CallPage.DeleteDeviceView.viewModel.Activated = true;
                CustomLogger.Info($"Включение РЕЖИМА УДАЛЕНИЯ УСТРОЙСТВ: {CallPage.DeleteDeviceView.viewModel.Activated}");
                CallPage.DeleteDeviceView.viewModel.DeviceViewModelList = new ObservableCollection<DeviceViewModel>();
                foreach (var item in Items)
                {
                    if (item.CheckedInCheckList && item.Id != StandartDevice.Id)
                    {
                        CallPage.DeleteDeviceView.viewModel.DeviceViewModelList.Add(item);
                    }
                }
                CustomLogger.Info($"Установка СПИСКА УСТРОЙСТВА для РЕЖИМА УДАЛЕНИЯ УСТРОЙСТВ, количество: {CallPage.DeleteDeviceView.viewModel.DeviceViewModelList.Count}");
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        public DeviceViewModel SelectedDevice => App.DeviceControler.SelectedItem;

        /// <summary>
        /// A placeholder DeviceViewModel created with this view model and not part of Items. It is
        /// selected whenever no real item is.
        /// </summary>
        public DeviceViewModel StandartItem { get; } = new DeviceViewModel();
        public ObservableCollection<DeviceViewModel> Items => App.DeviceControler.Items;
        /// <summary>
        /// The cloud add comes first. Success marks the device NoChecked, Duplicate turns into a
        /// cloud update, and any other failure marks it Added, which the next refresh retries. The
        /// device is added and selected locally whatever the cloud result. In the Duplicate case,
        /// the returned Status comes from the update call.
        /// </summary>
        public async Task<Status> AddItemAsync(DeviceViewModel device)
        {
            var status = await App.AccountController.AddDeviceAsync(device.Name, device.Id, device.DevicePWD, device.Group, device.DeviceType);
            Status response = status;
            if (response.Statuses == CloudStatus.Success)
            {
                device.UpdateType = TypeUpdates.NoChecked;
            }
            else
            {
                if(response.Statuses == CloudStatus.Duplicate)
                {
                    // UpdateItemAsync also updates the controller's entry, and it does so before
                    // the local add further down.
                    status = await UpdateItemAsync(device.Name, device.Id, device.DevicePWD, device.UpdateType, device.Group, device.DeviceType);
                    if(status.Statuses == CloudStatus.Success)
                    {
                        device.UpdateType = TypeUpdates.NoChecked;
                    }
                }
                else
                {
                    device.UpdateType = TypeUpdates.Added;
                }
            }
            await App.DeviceControler.AddItemAsyncAndSelectThis(device);
            status.RefencesObject = device;
            AddItemAction?.Invoke(device);
            return status;
        }
        private async Task<Status> DeviceInAccountUpdate(string name, string id, string pwd)
        {
            return await App.AccountController.UpdateDevice(name, id, pwd);
        }
        /// <summary>
        /// Sends the change to the cloud. Success turns the type into NoChecked; otherwise the
        /// passed isUpdate value is kept. The local entry is updated either way, UpdateItemAction
        /// receives the id, and the cloud status is returned unchanged.
        /// </summary>
        public async Task<Status> UpdateItemAsync(string name, string id, string pwd, TypeUpdates isUpdate, Groups groups = Groups.Add, TypeDevice typeDevice = TypeDevice.NoCheckDevice, string ip = "")
        {
            TypeUpdates type = isUpdate;
            var statusInInternetAdded = await DeviceInAccountUpdate(name, id, pwd);
            Status response = statusInInternetAdded;
            if (response.Statuses == CloudStatus.Success)
            {
                type = TypeUpdates.NoChecked;
            }
            await App.DeviceControler.UpdateItemAsync(name, id, pwd, type, groups, typeDevice, ip);
            UpdateItemAction?.Invoke(id);
            return statusInInternetAdded;
        }

        /// <summary>
        /// Not_Found counts as already deleted. Any other failure marks the device Remove and adds
        /// it to RemoveItems once, for a later refresh to retry. The local entry is removed
        /// regardless of the cloud result.
        /// </summary>
        public async Task<Status> RemoveItemAsync(DeviceViewModel device)
        {
            var statusInInternetAdded = await App.AccountController.DeleteDevice(device.Id);

            if (App.DeviceControler.RemoveItems.FirstOrDefault(x => x.Id == device.Id) == null &&
                statusInInternetAdded.Statuses!= CloudStatus.Success &&
                statusInInternetAdded.Statuses!= CloudStatus.Not_Found)
            {
                device.UpdateType = TypeUpdates.Remove;
                App.DeviceControler.RemoveItems.Add(device);
            }

            await App.DeviceControler.RemoveItemAsync(device);
            RemoveItemAction?.Invoke(device);
            return statusInInternetAdded;
        }

        /// <summary>
        /// All adds start at once. Statuses are collected in completion order, not input order. If
        /// an add faults, reading Result throws, the rest are not collected, the partial list is
        /// returned, and AddItemsAction is not raised.
        /// </summary>
        public async Task<List<Status>> AddItemsAsync(IEnumerable<DeviceViewModel> devices)
        {
            List<Status> statuses = new List<Status>();
            try
            {
                List<Task<Status>> taskStatuses = new List<Task<Status>>();
                foreach (var item in devices)
                {
                    taskStatuses.Add(AddItemAsync(item));
                }
                while (taskStatuses.Count > 0)
                {
                    Task<Status> LastTask = await Task.WhenAny(taskStatuses);
                    statuses.Add(LastTask.Result);
                    taskStatuses.Remove(LastTask);
                }
                AddItemsAction?.Invoke(devices);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
            return statuses;
        }

        /// <summary>
        /// Deletes one device at a time. Success drops any pending RemoveItems entry, while any
        /// failure, Not_Found included, queues the device unless it is already queued. The devices
        /// are then removed locally in one call. Exceptions are not caught here.
        /// </summary>
        public async Task<List<Status>> RemoveItemsAsync(IEnumerable<DeviceViewModel> devices)
        {
            List<Status> statuses = new List<Status>();
            foreach (var item in devices)
            {
                statuses.Add(await App.AccountController.DeleteDevice(item.Id));
                if (statuses.Last().Statuses == CloudStatus.Success)
                {
                    var removeoDev = App.DeviceControler.RemoveItems.FirstOrDefault(x => x.Id == item.Id);
                    if (removeoDev != null)
                    {
                        App.DeviceControler.RemoveItems.Remove(removeoDev);
                    }
                }
                else
                {
                    if (App.DeviceControler.RemoveItems.FirstOrDefault(x => x.Id == item.Id) == null)
                    {
                        item.UpdateType = TypeUpdates.Remove;
                        App.DeviceControler.RemoveItems.Add(item);
                    }
                }
            }
            await App.DeviceControler.RemoveItemsAsync(devices);
            RemoveItemsAction?.Invoke(devices);
            return statuses;
        }
        /// <summary>
        /// True until the first Appearing task starts; it gates the device search, login and
        /// Download flag.
        /// </summary>
        bool firsIn = true;

        /// <summary>
        /// These events are raised by the public item methods above, after the controller has been
        /// updated.
        /// </summary>
        public event Action<object> AddItemAction;
        public event Action<object> UpdateItemAction;
        public event Action<object> RemoveItemAction;
        public event Action<object> AddItemsAction;
        public event Action<object> RemoveItemsAction;
    }
}
