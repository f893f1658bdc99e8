/*
 * Backs the page where the user picks how to add a device of one type. The constructor keeps the
 * chosen DeviceType, copies its group into Groups, and wraps each hand-entry method that
 * AddedDevice.AddedTypes returns for that group in a TypeAddDeviceViewModel. A tap runs
 * ChangeTypeSetup, which uses the shared App.ClickControl guard and routes by the item's
 * TypeConnection. It goes to the home-network search page, to the same page in AddDevice mode, or
 * to the hand-entry page.
 */
using LastVersionUA.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using IxleNo;
using Xamarin.Forms;
using static IxleNo.AddedDevice;

namespace LastVersionUA.ViewModels
{
    public class CheckTypeSetupViewModel : ViewModelBase
    {
        private Groups groups;
        public Groups Groups
        {
            get
            {
                return groups;
            }
            set
            {
                if (groups != value)
                {
                    groups = value;
                    OnPropertyChanged(nameof(Groups));
                }
            }
        }

        public List<TypeAddDeviceViewModel> AddedTypes { get; set; }

        public ICommand ChangeTypeSetupCommand { get; set; }

        public CheckTypeSetupPage CheckTypeSetupPage { get; set; }

        private DeviceType DeviceType { get; }

        public CheckTypeSetupViewModel(DeviceType groups, CheckTypeSetupPage checkTypeSetupPage)
        {
            DeviceType = groups;
            Groups = groups.DeviceTypeNumber;
            CheckTypeSetupPage = checkTypeSetupPage;
            AddedTypes = new List<TypeAddDeviceViewModel>();

            // Only entries whose SubTypeConnection is Hand are offered; if none match, AddedTypes
            // stays empty and the page has nothing to list.
            List<AddedDevice.TypeAddDevice> addedTypesList = AddedDevice.AddedTypes(groups.DeviceTypeNumber).Where(x => x.SubTypeConnection == SubTypeConnection.Hand).ToList();
            foreach (AddedDevice.TypeAddDevice item in addedTypesList)
            {
                AddedTypes.Add(new TypeAddDeviceViewModel(item));
            }

            // ChangeTypeSetup is async void, so the command returns at its first await; its
            // exceptions are caught inside it, not by the command.
            ChangeTypeSetupCommand = new Command(obj => ChangeTypeSetup(obj));
        }

        private async void ChangeTypeSetup(object obj)
        {
            try
            {
                // Shares the tap guard with the other pages, so a tap during a pending navigation
                // does nothing.
                if (App.ClickControl)
                {
                    TypeAddDeviceViewModel tad = obj as TypeAddDeviceViewModel;
                    // A parameter that is not a TypeAddDeviceViewModel leaves the guard untouched
                    // and does nothing.
                    if (tad != null)
                    {
                        App.ClickControl = false;
                        CustomLogger.Info("Переход на страницу: CheckTypeDevicePage, с типом подключения ДОБАВЛЕНИЕ МАСТЕРОМ");
                        // Any TypeConnection other than SearchInInternet and AddDevice is treated
                        // as hand entry.
                        if (tad.TypeConnection == TypeConnection.SearchInInternet)
                        {
                            await ChangeSearchInNetwork();
                        }
                        else if (tad.TypeConnection == TypeConnection.AddDevice)
                        {
                            await ChangeMasterAdded();
                        }
                        else
                        {
                            await ChangeHandAdded();
                        }
                        // Restored only after the push has been awaited; if it throws, the catch
                        // block restores it instead.
                        App.ClickControl = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                App.ClickControl = true;
            }
        }

        private async Task ChangeHandAdded()
        {
            CustomLogger.Info("Переход на страницу: CheckTypeDevicePage, с типом подключения РУЧНОЕ ДОБАВЛЕНИЕ");
            // When the config lists exactly two device types, the last one is used instead of this
            // page's group; one is the "No Check Device" entry, which GetListAddedDevices filters out.
            Groups group = App.OEMConfigApp.DeviceNameList.Count == 2 ? App.OEMConfigApp.DeviceNameList.Last().DeviceTypeNumber : Groups;
            await CheckTypeSetupPage.Navigation.PushAsync(new HandEnterPage(group, DeviceType.RealtypeDevice));
        }

        private async Task ChangeSearchInNetwork()
        {
            BaseModelDevice.StackIsOpen = false;
            CustomLogger.Info("Переход на страницу: InHomeNetworkPagePage, с типом подключения ПОИСК В ДОМАШНЕЙ СЕТИ");
            var page = new InHomeNetworkPagePage(TypeConnection.SearchInInternet, Groups, DeviceType.RealtypeDevice);
            await CheckTypeSetupPage.Navigation.PushAsync(page);
            // Set only after the push has been awaited, so the flag is still false while the push
            // is under way.
            page.PageIsCreated = true;
        }

        private async Task ChangeMasterAdded()
        {
            await CheckTypeSetupPage.Navigation.PushAsync(new InHomeNetworkPagePage(TypeConnection.AddDevice, Groups, DeviceType.RealtypeDevice));
        }

        /// <summary>
        /// Wraps an AddedDevice.TypeAddDevice and writes TypeConnection changes straight through to
        /// it, raising change notification only when the value differs.
        /// </summary>
        public class TypeAddDeviceViewModel : ViewModelBase
        {
            TypeAddDevice TypeAddDevice;

            public TypeAddDeviceViewModel(TypeAddDevice typeAddDevice)
            {
                TypeAddDevice = typeAddDevice;
            }

            public TypeConnection TypeConnection
            {
                get
                {
                    return TypeAddDevice.TypeConnection;
                }
                set
                {
                    if (TypeAddDevice.TypeConnection != value)
                    {
                        TypeAddDevice.TypeConnection = value;
                        OnPropertyChanged(nameof(this.TypeConnection));

                    }
                }
            }
        }
    }
}
