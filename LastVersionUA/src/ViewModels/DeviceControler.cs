using LastVersionUA.Data;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static IxleNo.AddedDevice;
using static IxleNo.Device;

namespace LastVersionUA.ViewModels
{
    /// <summary>
    /// Контролер вывода челнов в меню страницы DevicesPage и вывода устройства на страницу DevicePage
    /// </summary>
    public class DeviceControler : ISelectedItem<DeviceViewModel>, IItems<DeviceViewModel, bool>
    {
        public Logger CustomLogger { get; } = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Список отображаемых СВ
        /// </summary>
        public ObservableCollection<DeviceViewModel> Items { get; } = new ObservableCollection<DeviceViewModel>();

        /// <summary>
        /// Список СВ которые нужно удалить
        /// </summary>
        public ObservableCollection<DeviceViewModel> RemoveItems { get; } = new ObservableCollection<DeviceViewModel>();

        #region [События]
        /// <summary>
        /// Событие добавления устройства в контроллер
        /// </summary>
        public event Action<object> AddItemAction;
        /// <summary>
        /// Событие обновления данных устройства в контроллере
        /// </summary>
        public event Action<object> UpdateItemAction;
        /// <summary>
        /// Событие удаления устройства из контроллера
        /// </summary>
        public event Action<object> RemoveItemAction;
        /// <summary>
        /// Событие обновления выбранного устройства
        /// </summary>
        public event Action<object> UpdateSelectedItemAction;


        /// <summary>
        /// Событие добавления нескольких устройств в контроллер
        /// </summary>
        public event Action<object> AddItemsAction;
        public event Action<object> AddItemsAndSelectLastItems;
        /// <summary>
        /// Событие удаления нескольких устройств из контроллера
        /// </summary>
        public event Action<object> RemoveItemsAction;
        public event Action<object> RemoveItemsAndSelectLastItems;
        #endregion

        /// <summary>
        /// Выбранное устройство
        /// </summary>
        public DeviceViewModel SelectedItem
        {
            get
            {
                return Items.FirstOrDefault(x => x.IsSelected == true);
            }
        }

        /// <summary>
        /// Добавление устройства в список 
        /// </summary>
        /// <param name="device">Объект типа DeviceViewModel сдержищий информацию об устройстве</param>
        /// <returns>Статус добавления</returns>
        public async Task<bool> AddItemAsync(DeviceViewModel device)
        {
            try
            {
                if (device != null)
                {
                    //Необходимо исключить повторение устройства с одинаковым Id
                    DeviceViewModel existDevice = Items.FirstOrDefault(x => x.Id == device.Id);
                    if (existDevice == null)
                    {
                        if (device.UpdateType == TypeUpdates.Remove) //Если устройство хочет быть удаленным
                        {
                            DeviceViewModel existDeviceRemove = RemoveItems.FirstOrDefault(x => x.Id == device.Id);
                            if (existDeviceRemove != null) //Если в списке на удаление есть устройство с таким Id, то добавить его повторно
                            {
                                // Adds the existing entry again, so RemoveItems can hold
                                // duplicates of one Id.
                                RemoveItems.Add(existDeviceRemove);
                            }
                            else
                            {
                                RemoveItems.Add(device); //Если такого устройства нет в списке на удаление, то добавить
                            }
                        }
                        else
                        {
                            Items.Add(device); //Если такого устройства нет в списке, то добавить
                            if (device.IsSelected)
                            {
                                await UpdateSelectedItemAsync(device);
                            }
                        }
                        // Raised for both new and remove-list additions, but not when an existing
                        // Id is updated.
                        AddItemAction?.Invoke(device);
                        return await Task.FromResult(true);
                    }
                    else
                    {
                        await UpdateItemAsync(device.Name, device.Id, device.DevicePWD, device.UpdateType, device.Group, device.DeviceType, device.Ip);
                        return await Task.FromResult(true);
                    }
                }
                else
                {
                    // device is null here, so reading device.Id throws; the catch then returns
                    // false.
                    bool ss = Items.FirstOrDefault(x => x.Id == device.Id) != null;
                    return await Task.FromResult(ss);
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Обновление данных об устройстве в контроллере
        /// </summary>
        /// <param name="name">Имя устройства</param>
        /// <param name="id">Id устройства</param>
        /// <param name="pwd">Пароль устройства</param>
        /// <param name="isUpdate">Тип обновления</param>
        /// <returns>Статус обновления</returns>
        public async Task<bool> UpdateItemAsync(string name, string id, string pwd, TypeUpdates isUpdate, Groups groups = Groups.Add, TypeDevice typeDevice = TypeDevice.NoCheckDevice, string ip = "")
        {
            try
            {
                DeviceViewModel exist = Items.FirstOrDefault(x => x.Id == id);
                if (exist != null)
                {
                    exist.Name = name;
                    exist.DevicePWD = pwd;
                    exist.UpdateType = isUpdate;
                    if (groups != Groups.Add)
                    {
                        exist.Group = groups;
                    }
                    if (typeDevice != TypeDevice.NoCheckDevice)
                    {
                        exist.DeviceType = typeDevice;
                    }
                    if (ip != "")
                    {
                        exist.Ip = ip;
                    }
                    // The update event fires before the selected-item event.
                    UpdateItemAction?.Invoke(exist);
                    if (exist.IsSelected)
                    {
                        UpdateSelectedItemAction?.Invoke(exist);
                    }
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

        /// <summary>
        /// Удаление устройства из контроллера
        /// </summary>
        /// <param name="device">Объект типа DeviceViewModel содержащий информацию об устройстве</param>
        /// <returns>Статус удаления</returns>
        public async Task<bool> RemoveItemAsync(DeviceViewModel device)
        {
            try
            {
                DeviceViewModel item = Items.FirstOrDefault(x => x.Id == device.Id);
                if (item != null)
                {
                    Items.Remove(item);
                    RemoveItemAction?.Invoke(device);
                    // True after a successful removal unless another entry with the same Id
                    // remains.
                    return await Task.FromResult(Items.FirstOrDefault(x => x.Id == device.Id) == null);
                }
                else
                {
                    return await Task.FromResult(false);
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Обновление выбранного устройства в контроллере
        /// </summary>
        /// <param name="device">Объект типа DeviceViewModel содержащий информацию об устройстве</param>
        /// <returns>Статус обновления</returns>
        public async Task<bool> UpdateSelectedItemAsync(DeviceViewModel device)
        {
            try
            {
                DeviceViewModel item = Items.FirstOrDefault(x => x.Id == device.Id);
                if (item != null)
                {
                    if (SelectedItem != null)
                    {
                        SelectedItem.IsSelected = false; //Снять выделение с выбранного устройства
                    }
                    item.IsSelected = true; //Обновить выделение
                    UpdateSelectedItemAction?.Invoke(device);
                    // Returns false even on success, because the item is still in Items.
                    return await Task.FromResult(Items.FirstOrDefault(x => x.Id == device.Id) == null);
                }
                else if (device.Id == StandartDevice.Id)
                {
                    if (SelectedItem != null)
                    {
                        SelectedItem.IsSelected = false; //Снять выделение с выбранного устройства
                    }
                    device.IsSelected = true; //Обновить выделение
                    UpdateSelectedItemAction?.Invoke(device);
                }
                // Also reached after selecting the standard device, so callers cannot rely on the
                // result.
                return await Task.FromResult(false);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Добавление нескольких устройств в контроллере одновременно
        /// </summary>
        /// <param name="devices">Список объектов типа DeviceViewModel содержащий информацию об устройствах</param>
        /// <returns>статусы добавления</returns>
        public async Task<System.Collections.Generic.List<bool>> AddItemsAsync(System.Collections.Generic.IEnumerable<DeviceViewModel> devices)
        {
            try
            {
                System.Collections.Generic.List<bool> statuses = new System.Collections.Generic.List<bool>();
                if (devices != null)
                {
                    foreach (var item in devices)
                    {
                        statuses.Add(await AddItemAsync(item));
                    }
                    AddItemsAction?.Invoke(devices);
                    return statuses;
                }
                return statuses;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return new System.Collections.Generic.List<bool>();
            }
        }

        public async Task<bool> AddItemsAndSelectLastItemsAsync(System.Collections.Generic.IEnumerable<DeviceViewModel> devices)
        {
            try
            {
                await AddItemsAsync(devices);
                // An empty sequence makes Last() throw, so false is returned after any additions;
                // null fails at this point too.
                await UpdateSelectedItemAsync(devices.Last());
                AddItemsAndSelectLastItems?.Invoke(devices);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// Удаление нескольких устройств из контроллера
        /// </summary>
        /// <param name="devices">Список объектов типа DeviceViewModel содержащий информацию об устройствах</param>
        /// <returns>статусы удаления</returns>
        public async Task<System.Collections.Generic.List<bool>> RemoveItemsAsync(System.Collections.Generic.IEnumerable<DeviceViewModel> devices)
        {
            try
            {
                System.Collections.Generic.List<bool> statuses = new System.Collections.Generic.List<bool>();
                // Copies the input first, because the caller may pass Items itself, which
                // RemoveItemAsync modifies.
                System.Collections.Generic.List<DeviceViewModel> statusClone = new System.Collections.Generic.List<DeviceViewModel>(devices);
                foreach (var item in statusClone)
                {
                    statuses.Add(await RemoveItemAsync(item));
                }
                RemoveItemsAction?.Invoke(devices);
                return statuses;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return new System.Collections.Generic.List<bool>();
            }
        }

        public async Task<bool> RemoveItemsAndSelectLastItemsAsync(System.Collections.Generic.IEnumerable<DeviceViewModel> devices)
        {
            try
            {
                await RemoveItemsAsync(devices);
                // The first item is selected only when no selection remains and the list is
                // not empty, so an empty list never reaches First().
                if (Items.Where(x => x.IsSelected == true).Count() == 0 && Items.Count != 0)
                {
                    await UpdateSelectedItemAsync(Items.First());
                }
                RemoveItemsAndSelectLastItems?.Invoke(devices);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult(false);
            }
        }

        /// <summary>
        /// If AddItemAsync only updated an existing Id, the passed object is still matched by Id
        /// and that existing item is selected.
        /// </summary>
        public async Task<bool> AddItemAsyncAndSelectThis(DeviceViewModel device)
        {
            try
            {
                await AddItemAsync(device);
                await UpdateSelectedItemAsync(device);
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
