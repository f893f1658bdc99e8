/*
 * Keeps an in-memory collection of devices, unique by Id, plus a selected device, and raises an
 * event after each change so listeners can mirror it. Adding a device whose Id already exists
 * becomes an update of the stored entry. Batch methods loop over the single-item ones and then
 * fire their own batch event, and the select variants add or remove first, then copy fields into
 * the selected device. Every async method logs exceptions through CustomLogger and reports them as
 * false or an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using IxleNo;

namespace LastVersionUA.Data
{
    public class ItemControler : ISelectedItem<IDevice>, IItems<IDevice, bool>
    {
        public Logger CustomLogger { get; } = LogManager.GetCurrentClassLogger();

        public event Action<object> AddItemAction;
        public event Action<object> UpdateItemAction;
        public event Action<object> RemoveItemAction;
        public event Action<object> UpdateSelectedItemAction;
        public event Action<object> AddItemsAction;
        public event Action<object> AddItemsAndSelectLastItems;
        public event Action<object> RemoveItemsAction;
        public event Action<object> RemoveItemsAndSelectLastItems;

        public ItemControler()
        {

        }

        /// <summary>
        /// Every lookup below matches entries by Id, not by reference.
        /// </summary>
        public ObservableCollection<IDevice> Items { get; } = new ObservableCollection<IDevice>();

        /// <summary>
        /// Set only by the two add-and-select methods; while it is null, UpdateSelectedItemAsync
        /// does nothing and returns false.
        /// </summary>
        public IDevice SelectedItem { get; private set; }

        public async Task<bool> AddItemAsync(IDevice device)
        {
            try
            {
                if (device != null)
                {
                    // A new Id is appended and announced through AddItemAction; a known Id is
                    // routed to UpdateItemAsync, which fires UpdateItemAction instead.
                    if (Items.FirstOrDefault(x => x.Id == device.Id) == null)
                    {
                        if (Items != null)
                        {
                            Items.Add(device);
                            AddItemAction?.Invoke(device);
                            return await Task.FromResult(true);
                        }
                    }
                    else
                    {
                        await UpdateItemAsync(device.Name, device.Id, device.DevicePWD, device.UpdateType, device.Group, device.DeviceType, device.Ip);
                        return await Task.FromResult(true);
                    }
                }
                // Reached with a null device: reading device.Id throws here, and the catch returns
                // false.
                return await Task.FromResult(Items.FirstOrDefault(x => x.Id == device.Id) != null);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Finds the entry by id and always overwrites Name, password and update type. Group,
        /// device type and ip change only when they differ from the keep-as-is values Groups.Add,
        /// TypeDevice.NoCheckDevice and null. Returns false for an unknown id.
        /// </summary>
        public async Task<bool> UpdateItemAsync(string name, string id, string pwd, Device.TypeUpdates isUpdate, AddedDevice.Groups groups, Device.TypeDevice deviceType, string ip)
        {
            try
            {
                var device = Items.FirstOrDefault(x => x.Id == id);
                if (device != null)
                {
                    device.Name = name;
                    device.DevicePWD = pwd;
                    device.UpdateType = isUpdate;

                    if (groups != AddedDevice.Groups.Add)
                        device.Group = groups;

                    if (deviceType != Device.TypeDevice.NoCheckDevice)
                        device.DeviceType = deviceType;

                    if (ip != null)
                        device.Ip = ip;

                    UpdateItemAction?.Invoke(device);
                    return await Task.FromResult(true);
                }
                return await Task.FromResult(false);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        public async Task<bool> RemoveItemAsync(IDevice device)
        {
            try
            {
                var d = Items.FirstOrDefault(x => x.Id == device.Id);
                if (d !=null && Items != null)
                {
                    Items.Remove(d);
                    // The event receives the caller's device, not the removed instance, and the
                    // result confirms that no entry with that Id remains.
                    RemoveItemAction?.Invoke(device);
                    return await Task.FromResult(Items.FirstOrDefault(x => x.Id == device.Id) == null);
                }
                return await Task.FromResult(false);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        public async Task<bool> UpdateSelectedItemAsync(IDevice device)
        {
            try
            {
                // Copies name, password, type and group only, so UpdateType and Ip of the selected
                // entry stay as they were.
                if (SelectedItem != null)
                {
                    SelectedItem.Name = device.Name;
                    SelectedItem.DevicePWD = device.DevicePWD;
                    SelectedItem.DeviceType = device.DeviceType;
                    SelectedItem.Group = device.Group;
                    UpdateSelectedItemAction?.Invoke(device);
                    return await Task.FromResult(true);
                }
                return await Task.FromResult(false);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        public async Task<List<bool>> AddItemsAsync(IEnumerable<IDevice> devices)
        {
            try
            {
                List<bool> stasuses = new List<bool>();
                foreach (var d in devices)
                {
                    // Statuses follow input order, and each item fires its own add or update event
                    // before the single AddItemsAction for the whole sequence.
                    stasuses.Add(await AddItemAsync(d));
                }
                AddItemsAction?.Invoke(devices);
                return stasuses;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return new List<bool>();
            }
        }

        public async Task<bool> AddItemAsyncAndSelectThis(IDevice device)
        {
            try
            {
                // The add result is ignored: the lookup can yield null and the following update
                // return false, yet this method still returns true. Only an exception, such as one
                // from a null device, gives false.
                await AddItemAsync(device);
                SelectedItem = Items.FirstOrDefault(x => x.Id == device.Id);
                await UpdateSelectedItemAsync(device);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        public async Task<bool> AddItemsAndSelectLastItemsAsync(IEnumerable<IDevice> devices)
        {
            try
            {
                await AddItemsAsync(devices);
                // Selects the stored entry matching the first device of the sequence; an empty
                // sequence makes First throw, which yields false.
                SelectedItem = Items.FirstOrDefault(x => x.Id == devices.First().Id);
                await UpdateSelectedItemAsync(devices.First());
                AddItemsAndSelectLastItems?.Invoke(devices);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        public async Task<List<bool>> RemoveItemsAsync(IEnumerable<IDevice> devices)
        {
            try
            {
                List<bool> statuses = new List<bool>();
                foreach (var d in devices)
                    statuses.Add(await RemoveItemAsync(d));

                RemoveItemsAction?.Invoke(devices);
                return statuses;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return new List<bool>();
            }
        }

        public async Task<bool> RemoveItemsAndSelectLastItemsAsync(IEnumerable<IDevice> devices)
        {
            try
            {
                await RemoveItemsAsync(devices);
                // SelectedItem itself is not reassigned here; the last device's fields are copied
                // into whatever is already selected.
                await UpdateSelectedItemAsync(devices.Last());
                RemoveItemsAndSelectLastItems?.Invoke(devices);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }
    }
}
