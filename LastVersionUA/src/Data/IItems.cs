/*
 * Generic item-collection contracts. ISelectedItem tracks one selected item; its add, update and
 * batch methods each report success as a bool and raise events. IItems exposes an
 * ObservableCollection with single and batch add and remove. Single calls return an S result and
 * batch calls return a list of S. Updates take separate fields, including a type of update, a
 * group, a device type and an IP, rather than an item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using IxleNo;
using static IxleNo.AddedDevice;
using static IxleNo.Device;

namespace LastVersionUA.Data
{
    public interface ISelectedItem<T>
    {
        T SelectedItem { get; }
        Task<bool> AddItemAsyncAndSelectThis(T device);
        Task<bool> UpdateSelectedItemAsync(T device);
        Task<bool> AddItemsAndSelectLastItemsAsync(IEnumerable<T> devices);
        Task<bool> RemoveItemsAndSelectLastItemsAsync(IEnumerable<T> devices);
        event Action<object> UpdateSelectedItemAction;
        event Action<object> AddItemsAndSelectLastItems;
        event Action<object> RemoveItemsAndSelectLastItems;
    }
    public interface IItems<T, S>
    {
        event Action<object> AddItemAction;
        event Action<object> UpdateItemAction;
        event Action<object> RemoveItemAction;
        event Action<object> AddItemsAction;
        event Action<object> RemoveItemsAction;
        ObservableCollection<T> Items { get; }
        Task<S> AddItemAsync(T device);
        Task<S> UpdateItemAsync(string name, string id, string pwd, TypeUpdates isUpdate, Groups groups, TypeDevice deviceType, string ip);
        Task<S> RemoveItemAsync(T device);
        Task<List<S>> AddItemsAsync(IEnumerable<T> devices);
        Task<List<S>> RemoveItemsAsync(IEnumerable<T> devices);

    }
}
