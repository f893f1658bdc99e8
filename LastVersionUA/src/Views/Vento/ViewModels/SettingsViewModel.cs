/*
 * Builds the settings menu for the currently selected device and turns a chosen entry into
 * navigation to that entry's page. The constructor wires two commands. For an AHU device it also
 * reads the sensor-control, Wi-Fi and Ethernet values and subscribes to their changes. It then
 * calls UpdateListView, which picks a list builder by the device group and runs it on the main
 * thread. Selecting an entry stores it in the static SelectMenuItem and may expand or collapse a
 * group header. NextPageCommand reads that stored entry, so a selection must come before it, and
 * uses the shared App.ClickControl flag so only one navigation runs at a time. MenuItem is the
 * observable entry: its title and image come from its type, and a header shows or hides its
 * children by its group status.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Services;
using LastVersionUA.ViewModels;
using LastVersionUA.Vento.Views;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Device.Views;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.FAN.Views;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Micra.Views;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Views.Vento.Views.Breezy;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class SettingsViewModel : BaseDeviceViewModel
    {
        private bool consumptionIsActive = true;
        public bool ConsumptionIsActive
        {
            get => consumptionIsActive;
            set
            {
                if (consumptionIsActive != value)
                {
                    consumptionIsActive = value;
                    OnPropertyChanged(nameof(ConsumptionIsActive));
                }
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance and each new SettingsViewModel overwrites it;
        /// Nextpage uses it to focus the engineer password entry.
        /// </summary>
        public static SettingsView CallView { get; set; }
        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Replacing the whole collection raises MenuItems so the bound list rebinds; Add, Insert,
        /// Remove and Clear on the current collection rely on ObservableCollection's own change
        /// notifications instead.
        /// </summary>
        private ObservableCollection<MenuItem> menuItems { get; set; } = new ObservableCollection<MenuItem>();
        public ObservableCollection<MenuItem> MenuItems
        {
            get => menuItems;
            set
            {
                if (menuItems != value)
                {
                    menuItems = value;
                    OnPropertyChanged(nameof(MenuItems));
                }
            }
        }

        /// <summary>
        /// Both network flags start true and are only changed in the AHU branch and its change
        /// handler, so for other groups they stay true.
        /// </summary>
        private bool p_WIFI_AVAILIsVisible = true;
        private bool p_ETHR_AVAILIsVisible = true;
        /// <summary>
        /// Nextpage sets this to true when the engineer menu is chosen without a matching password;
        /// the setter raises a change only when the value actually differs.
        /// </summary>
        private bool ingenerPasword { get; set; }
        public bool IngenerPasword
        {
            get => ingenerPasword;
            set
            {
                if (ingenerPasword != value)
                {
                    ingenerPasword = value;
                    OnPropertyChanged(nameof(IngenerPasword));
                }
            }
        }
        public ICommand NextPageCommand { get; set; }
        public ICommand MenuItemSelected { get; set; }
        /// <summary>
        /// Static, so the last selection made in any instance is what Nextpage and GetNextPage
        /// read; it stays null until the first selection.
        /// </summary>
        public static MenuItem SelectMenuItem { get; set; }
        /// <summary>
        /// Chooses between the engineer list and the user list in CreateAHUGroup.
        /// </summary>
        public bool IsIngenerMenu { get; set; } = false;
        public AHUViewModel AHUViewModel { get; set; }
        private bool getSensorsAHUisVisible = true;

        /// <summary>
        /// The AHU values are read before UpdateListView so the first list already knows whether
        /// sensors are present. UpdateListView only queues work on the main thread, so that list is
        /// built after the constructor returns.
        /// </summary>
        public SettingsViewModel(SettingsView view, bool isIngener = false)
        {
            IsIngenerMenu = isIngener;
            CallView = view;
            NextPageCommand = new Command(async () => await Nextpage());
            MenuItemSelected = new Command((x) => SetSelectMenuItem(x));

            MenuItems = new ObservableCollection<MenuItem>();

            if (CurrentVentilator.Group == AddedDevice.Groups.AHUGroup)
            {

                if (BaseModelDevice.CurDevNow is AHUViewModel ahuViewModel)
                {
                    AHUViewModel = ahuViewModel;
                    // Sensors count as present when the eight control values add up to more than
                    // zero. For example, P_IntCO2_CTRL = 1 and the other seven 0 gives a sum of 1,
                    // so the AIR_Quality entry is shown; all zero gives false.
                    getSensorsAHUisVisible = AHUViewModel.P_IntRH_CTRL + AHUViewModel.P_ExtRH_CTRL
                            + AHUViewModel.P_IntCO2_CTRL + AHUViewModel.P_ExtCO2_CTRL
                            + AHUViewModel.P_IntPM2_5_CTRL + AHUViewModel.P_ExtPM2_5_CTRL
                            + AHUViewModel.P_IntVOC_CTRL + AHUViewModel.P_ExtVOC_CTRL > 0;

                    p_WIFI_AVAILIsVisible = AHUViewModel.P_WIFI_AVAIL > 0;
                    p_ETHR_AVAILIsVisible = AHUViewModel.P_ETHR_AVAIL > 0;
                    // Later changes to these values reach CurrentVentilator_PropertyChanged, which
                    // keeps the three flags current.
                    ahuViewModel.PropertyChanged += CurrentVentilator_PropertyChanged;
                }
            }

            UpdateListView();

            // MenuItem reads its Title from Resources only when it is built, so the list is
            // rebuilt on a language change to pick up the new texts.
            LanguageViewModel.LanguageChange += LanguagePage_LanguageChange;
        }

        /// <summary>
        /// Matches the property names as string literals, so only these ten names cause a
        /// recompute; any other AHU property change is ignored.
        /// </summary>
        private void CurrentVentilator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "P_IntRH_CTRL" || e.PropertyName == "P_ExtRH_CTRL" || e.PropertyName == "P_IntCO2_CTRL"
                || e.PropertyName == "P_ExtCO2_CTRL" || e.PropertyName == "P_IntPM2_5_CTRL" || e.PropertyName == "P_ExtPM2_5_CTRL"
                || e.PropertyName == "P_IntVOC_CTRL" || e.PropertyName == "P_ExtVOC_CTRL")
            {
                // Assigned through the property rather than the field so that a real change also
                // rebuilds the list and adds or removes AIR_Quality.
                GetSensorsAHUisVisible = AHUViewModel.P_IntRH_CTRL + AHUViewModel.P_ExtRH_CTRL
                        + AHUViewModel.P_IntCO2_CTRL + AHUViewModel.P_ExtCO2_CTRL
                        + AHUViewModel.P_IntPM2_5_CTRL + AHUViewModel.P_ExtPM2_5_CTRL
                        + AHUViewModel.P_IntVOC_CTRL + AHUViewModel.P_ExtVOC_CTRL > 0;
            }
            if (e.PropertyName == "P_WIFI_AVAIL")
            {
                P_WIFI_AVAILIsVisible = AHUViewModel.P_WIFI_AVAIL > 0;
            }
            if (e.PropertyName == "P_ETHR_AVAIL")
            {
                P_ETHR_AVAILIsVisible = AHUViewModel.P_ETHR_AVAIL > 0;
            }
        }

        public bool P_WIFI_AVAILIsVisible
        {
            get => p_WIFI_AVAILIsVisible; set
            {
                if (p_WIFI_AVAILIsVisible != value)
                {
                    p_WIFI_AVAILIsVisible = value;
                    OnPropertyChanged(nameof(P_WIFI_AVAILIsVisible));
                }
            }
        }
        public bool P_ETHR_AVAILIsVisible
        {
            get => p_ETHR_AVAILIsVisible;
            set
            {

                if (p_ETHR_AVAILIsVisible != value)
                {
                    p_ETHR_AVAILIsVisible = value;
                    OnPropertyChanged(nameof(P_ETHR_AVAILIsVisible));
                }
            }
        }

        public bool GetSensorsAHUisVisible
        {
            get => getSensorsAHUisVisible;
            set
            {

                // The list is rebuilt before the change is raised, so bindings that react to this
                // flag already see the updated menu.
                if (getSensorsAHUisVisible != value)
                {
                    getSensorsAHUisVisible = value;
                    UpdateListView();
                    OnPropertyChanged(nameof(GetSensorsAHUisVisible));
                }
            }
        }

        /// <summary>
        /// These hold the last built group headers. SetBaseSettings, SetBaseSettingsAHU and
        /// SetConnection copy their expanded or collapsed state into the header they build next.
        /// </summary>
        public MenuItem BaseSettings { get; set; }
        public MenuItem ConnectionSettings { get; set; }

        private void LanguagePage_LanguageChange()
        {
            UpdateListView();
        }

        /// <summary>
        /// The try covers only the queuing of the action; the action runs later on the main thread,
        /// so an exception thrown by a list builder is not caught here. A group not named in the
        /// switch leaves the current list as it is.
        /// </summary>
        public void UpdateListView()
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    switch (currentVentilator.Group)
                    {
                        case AddedDevice.Groups.AHUGroup:
                            CreateAHUGroup();
                            break;
                        case AddedDevice.Groups.FreshboxGroup:
                            CreateFreshBoxMenuItemsList();
                            break;
                        case AddedDevice.Groups.VentoGroup:
                            CreateVentoGroupMenuItems();
                            break;
                        case AddedDevice.Groups.SmartGroup:
                            CreateSmartGroupMenuItemsList();
                            break;
                        case AddedDevice.Groups.BreezyGroup:
                            CreateBreezyGroupMenuItems();
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
            return;
        }

        /// <summary>
        /// Builds ten base entries, then makes two inserts whose order fixes the positions. With
        /// Consumption added at 0, Sensors at index 3 lands between Timetable and DateTime. Without
        /// Consumption, it lands between DateTime and DeviceScreen.
        /// </summary>
        private void CreateBreezyGroupMenuItems()
        {
            List<MenuItem> tmpList = new List<MenuItem>()
            {

                new MenuItem(MenuItemType.Timers),
                new MenuItem(MenuItemType.Timetable),
                new MenuItem(MenuItemType.DateTime),
                new MenuItem(MenuItemType.DeviceScreen),
                new MenuItem(MenuItemType.Filter),
                new MenuItem(MenuItemType.FactorySettings),
                new MenuItem(MenuItemType.WiFiSetings),
                new MenuItem(MenuItemType.Firmware),
                new MenuItem(MenuItemType.Allarms),
                new MenuItem()
                {
                    Id = MenuItemType.NewPasswordDevice,
                    Image = ImageResourceExtension.ProvideValue("Lock.svg"),
                    Title = Resources[MenuItemType.NewPasswordDevice.ToString()],
                },
            };
            // Consumption is offered only when P_SuSPEED1 is absent from the device's
            // NotWorkedParametrs list.
            if (!BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(IxleNo.BGCP.P_SuSPEED1))
            {
                tmpList.Insert(0, new MenuItem()
                {
                    Id = MenuItemType.Consumption,
                    Image = ImageResourceExtension.ProvideValue("Ventilator.svg"),
                    Title = Resources["Consumption"]
                });
            }
            if (IsSensorsMenuItemNeeded())
            {
                tmpList.Insert(3, new MenuItem(MenuItemType.Sensors));
            }
            // The finished list is assigned as a new collection, so the view sees one replacement
            // instead of one change per entry.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => MenuItems = new ObservableCollection<MenuItem>(tmpList));
        }

        /// <summary>
        /// True unless all three ids are listed as not worked. For example, a list holding 15 and
        /// 17 but not 789 still returns true; only 15, 17 and 789 together return false.
        /// </summary>
        private bool IsSensorsMenuItemNeeded()
        {
            var notWorkedParams = BaseModelDevice.currentVentilator.NotWorkedParametrs;
            return !notWorkedParams.Contains(15) || !notWorkedParams.Contains(17) || !notWorkedParams.Contains(789);
        }

        /// <summary>
        /// The engineer menu always gets a fresh fixed list of eight entries. The user menu is kept
        /// between calls: only a list that still holds Sensor_correction is cleared, since among
        /// these lists only the engineer list has that entry. The user list is built only when the
        /// collection is empty. AIR_Quality is then adjusted in place.
        /// </summary>
        private void CreateAHUGroup()
        {
            if (IsIngenerMenu)
            {
                MenuItems = new ObservableCollection<MenuItem>()
                {
                        new MenuItem(MenuItemType.Consumption),
                        new MenuItem(MenuItemType.Temperature),
                        new MenuItem(MenuItemType.Sensors),
                        new MenuItem(MenuItemType.Sensor_correction),
                        new MenuItem(MenuItemType.PIDRegulator),
                        new MenuItem(MenuItemType.Firmware),
                        new MenuItem(MenuItemType.FactorySettings),
                        new MenuItem(MenuItemType.IngenerPasword),

                };
            }
            else
            {
                if (MenuItems.Any(x => x.Id == MenuItemType.Sensor_correction))
                {
                    MenuItems.Clear();
                }

                if (!MenuItems.Any())
                {
                    MenuItems = new ObservableCollection<MenuItem>()
                    {
                        new MenuItem(MenuItemType.Timers),
                        new MenuItem(MenuItemType.Timetable),
                        new MenuItem(MenuItemType.DateTime),
                        new MenuItem(MenuItemType.Filter),
                        new MenuItem(MenuItemType.WiFiSetings),
                        new MenuItem(MenuItemType.EthernetSetings),
                        new MenuItem(MenuItemType.RS485Setings),
                        new MenuItem(MenuItemType.Allarms),
                        new MenuItem(MenuItemType.IngenerMenu),
                        new MenuItem(MenuItemType.NewPasswordDevice),
                    };
                }

                AddOrRemoveAirQualityMenuItem();
            }
        }

        /// <summary>
        /// Adds AIR_Quality at the top when sensors are present and it is missing, and removes it
        /// when sensors are absent and it is present. In the other two cases nothing changes, so
        /// repeated calls never add a duplicate.
        /// </summary>
        private void AddOrRemoveAirQualityMenuItem()
        {
            bool isAirQualityMenuExist = MenuItems.Any(x => x.Id == MenuItemType.AIR_Quality);
            if (GetSensorsAHUisVisible && !isAirQualityMenuExist)
            {
                MenuItems.Insert(0, new MenuItem(MenuItemType.AIR_Quality));
            }
            else if (!GetSensorsAHUisVisible && isAirQualityMenuExist)
            {
                var item = MenuItems.FirstOrDefault(x => x.Id == MenuItemType.AIR_Quality);
                if (item != null)
                {
                    MenuItems.Remove(item);
                }
            }

        }

        /// <summary>
        /// A header's expanded state survives a rebuild because it is read from the previous
        /// ConnectionSettings; on the first call it starts collapsed. When expanded, CreateMenuItem
        /// appends each child to MenuItems right after the header and also keeps it in MenuGroup.
        /// </summary>
        private void SetConnection()
        {
            MenuItem.GroupStatus connectIsGroup = MenuItem.GroupStatus.IsGroupInActive;
            if (ConnectionSettings != null)
            {
                connectIsGroup = ConnectionSettings.IsGroup;
            }
            ConnectionSettings = new MenuItem(MenuItemType.Connection)
            {
                IsGroup = connectIsGroup,
                IsSubmenu = false
            };
            MenuItems.Add(ConnectionSettings);
            if (ConnectionSettings.IsGroup == MenuItem.GroupStatus.IsGroupActive)
            {
                ConnectionSettings.MenuGroup = new List<MenuItem>()
                {
                    CreateMenuItem(MenuItemType.WiFiSetings, true),
                    CreateMenuItem(MenuItemType.RS485Setings, true),
                    CreateMenuItem(MenuItemType.EthernetSetings, true)
                };
            }
        }

        /// <summary>
        /// Same pattern as SetConnection, with AIR_Quality and four schedule and filter entries as
        /// children when the header is expanded.
        /// </summary>
        private void SetBaseSettingsAHU()
        {
            MenuItem.GroupStatus connectIsGroup = MenuItem.GroupStatus.IsGroupInActive;
            if (BaseSettings != null)
            {
                connectIsGroup = BaseSettings.IsGroup;
            }
            BaseSettings = new MenuItem(MenuItemType.BaseSettings)
            {
                IsGroup = connectIsGroup,
            };
            MenuItems.Add(BaseSettings);
            if (BaseSettings.IsGroup == MenuItem.GroupStatus.IsGroupActive)
            {
                BaseSettings.MenuGroup = new List<MenuItem>()
                {
                    CreateMenuItem(MenuItemType.AIR_Quality, true),
                    CreateMenuItem(MenuItemType.Timers, true),
                    CreateMenuItem(MenuItemType.Timetable, true),
                    CreateMenuItem(MenuItemType.DateTime, true),
                    CreateMenuItem(MenuItemType.Filter, true),
                };
            }
        }

        /// <summary>
        /// The clear runs at once, but MenuItemsCreator queues the eleven additions on the main
        /// thread, so they appear after this method returns.
        /// </summary>
        private void CreateFreshBoxMenuItemsList()
        {
            MenuItems.Clear();

            List<MenuItemType> menuItemTypes = new List<MenuItemType>
            {
                MenuItemType.Timers,
                MenuItemType.Timetable,
                MenuItemType.DateTime,
                MenuItemType.Filter,
                MenuItemType.Others,
                MenuItemType.WiFiSetings,
                MenuItemType.Allarms,
                MenuItemType.Consumption,
                MenuItemType.Sensors,
                MenuItemType.FactorySettings,
                MenuItemType.Firmware,
            };
            MenuItemsCreator(menuItemTypes);
        }

        /// <summary>
        /// The two device-type checks compare against different values, so at most one of LED and
        /// the password entry is appended after the seven base entries.
        /// </summary>
        private void CreateSmartGroupMenuItemsList()
        {
            List<MenuItem> tmpList = new List<MenuItem>()
            {
                new MenuItem(MenuItemType.WorkMode),
                new MenuItem(MenuItemType.Timers),
                new MenuItem(MenuItemType.CurrentTime),
                new MenuItem(MenuItemType.Sensors),
                new MenuItem(MenuItemType.FactorySettings),
                new MenuItem(MenuItemType.WiFiSetings),
                new MenuItem(MenuItemType.Firmware),
            };
            if (BaseDeviceViewModel.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.DD_120)
            {

                // LED is the only entry here with IsSubmenu explicitly set to false.
                tmpList.Add(new MenuItem(MenuItemType.LED) { IsSubmenu = false });
            }
            if (BaseDeviceViewModel.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.DD_120_v3)
            {
                tmpList.Add(new MenuItem()
                {
                    Id = MenuItemType.NewPasswordDevice,
                    Image = ImageResourceExtension.ProvideValue("Lock.svg"),
                    Title = Resources[MenuItemType.NewPasswordDevice.ToString()],
                });
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => MenuItems = new ObservableCollection<MenuItem>(tmpList));
        }

        /// <summary>
        /// Same scheme as the Breezy list: nine base entries, with Consumption put first under the
        /// same P_SuSPEED1 condition; this list has no conditional Sensors insert.
        /// </summary>
        private void CreateVentoGroupMenuItems()
        {
            List<MenuItem> tmpList = new List<MenuItem>()
            {
                new MenuItem(MenuItemType.Timers),
                new MenuItem(MenuItemType.Timetable),
                new MenuItem(MenuItemType.DateTime),
                new MenuItem(MenuItemType.Sensors),
                new MenuItem(MenuItemType.Filter),
                new MenuItem(MenuItemType.FactorySettings),
                new MenuItem(MenuItemType.WiFiSetings),
                new MenuItem(MenuItemType.Firmware),
                new MenuItem()
                {
                    Id = MenuItemType.NewPasswordDevice,
                    Image = ImageResourceExtension.ProvideValue("Lock.svg"),
                    Title = Resources[MenuItemType.NewPasswordDevice.ToString()],
                },
            };
            if(!BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(IxleNo.BGCP.P_SuSPEED1))
            {
                tmpList.Insert(0, new MenuItem()
                {
                    Id= MenuItemType.Consumption,
                    Image = ImageResourceExtension.ProvideValue("Ventilator.svg"),
                    Title = Resources["Consumption"]
                });
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => MenuItems = new ObservableCollection<MenuItem>(tmpList));
        }

        /// <summary>
        /// Only appends, one new MenuItem per type in the given order, so callers must clear the
        /// list first; a type given twice produces two entries.
        /// </summary>
        public void MenuItemsCreator(List<MenuItemType> menuItems)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                foreach (var item in menuItems)
                {
                    MenuItems.Add(new MenuItem(item));
                }
            });
        }

        /// <summary>
        /// Same as SetBaseSettingsAHU, but with Others as the last child instead of AIR_Quality.
        /// </summary>
        private void SetBaseSettings()
        {
            MenuItem.GroupStatus BaseIsGroup = MenuItem.GroupStatus.IsGroupInActive;
            if (BaseSettings != null)
            {
                BaseIsGroup = BaseSettings.IsGroup;
            }

            BaseSettings = new MenuItem(MenuItemType.BaseSettings)
            {
                IsGroup = BaseIsGroup,
            };
            MenuItems.Add(BaseSettings);
            if (BaseSettings.IsGroup == MenuItem.GroupStatus.IsGroupActive)
            {
                BaseSettings.MenuGroup = new List<MenuItem>()
                {
                    CreateMenuItem(MenuItemType.Timers, true),
                    CreateMenuItem(MenuItemType.Timetable, true),
                    CreateMenuItem(MenuItemType.DateTime, true),
                    CreateMenuItem(MenuItemType.Filter, true),
                    CreateMenuItem(MenuItemType.Others, true)
                };
            }
        }

        /// <summary>
        /// Adds the item to the flat MenuItems list and returns it so the caller can also keep it
        /// in a header's MenuGroup.
        /// </summary>
        public MenuItem CreateMenuItem(MenuItemType type, bool isSubmenu)
        {
            var item = new MenuItem(type) { IsSubmenu = isSubmenu };
            MenuItems.Add(item);
            return item;
        }

        /// <summary>
        /// A new MenuItem starts as Standart, so plain entries just become the selection. Headers
        /// flip between active and inactive, and the list is rebuilt before the selection is
        /// stored. A null or non-MenuItem argument throws here; the exception is logged and the old
        /// selection is kept.
        /// </summary>
        private void SetSelectMenuItem(object menuItem)
        {
            try
            {
                MenuItem item = (MenuItem)menuItem;
                if (item.IsGroup == MenuItem.GroupStatus.IsGroupActive)
                {
                    item.IsGroup = MenuItem.GroupStatus.IsGroupInActive;
                    UpdateListView();
                }
                else if (item.IsGroup == MenuItem.GroupStatus.IsGroupInActive)
                {
                    item.IsGroup = MenuItem.GroupStatus.IsGroupActive;
                    UpdateListView();
                }
                SelectMenuItem = item;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Wraps the view in a BaseDevicePage titled with the view's type name and tags it with the
        /// selected entry's numeric id. It gives the view a back-reference to the page before
        /// pushing. Null content returns null. A view that is not an IVentoView makes the
        /// back-reference assignment throw before the push, so nothing is shown and null is
        /// returned.
        /// </summary>
        public static async Task<BaseDevicePage> GetNextPage(ContentView content)
        {
            try
            {
                if (content != null)
                {
                    var page = new BaseDevicePage(content, content.GetType().Name);
                    var itemNumber = (int)SelectMenuItem.Id;
                    page.viewModel.CurentNameView = itemNumber;
                    (content as IVentoView).CallPage = page;
                    await Shell.Current.Navigation.PushAsync(page);
                    return page;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Runs on the main thread. It sets Download only when CallPage is a BaseDevicePage with a
        /// view model; otherwise it logs an error.
        /// </summary>
        private void SetDownloadIndicator(bool isActive)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                if ((CallPage as BaseDevicePage)?.viewModel is { } vm)
                {
                    vm.Download = isActive;
                }
                else
                {
                    CustomLogger.Error("ViewModel is null.");
                }
            });
        }

        /// <summary>
        /// App.ClickControl acts as a shared single-entry flag: when it is false another navigation
        /// is running and this call does nothing. guardTaken makes sure only the call that cleared
        /// the flag restores it. The finally block repeats the reset so an exception between the
        /// two points still turns off the indicator and frees the flag.
        /// </summary>
        private async Task Nextpage()
        {
            bool guardTaken = false;
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    guardTaken = true;
                    SetDownloadIndicator(true);
                    // A null SelectMenuItem throws here and is handled by the outer catch and
                    // finally. Ids with no case, such as header entries, only flash the download
                    // indicator.
                    switch (SelectMenuItem.Id)
                    {
                        case MenuItemType.DeviceScreen:
                            await GetNextPage(new DeviceScreenView());
                            break;
                        case MenuItemType.Consumption:
                            await GetNextPage(new ConsumptionView());
                            break;
                        // The Smart group uses the FAN timers view and the four other known groups
                        // use the Vento one; any other group opens nothing, and errors are logged
                        // without leaving the switch.
                        case MenuItemType.Timers:
                            try
                            {
                                if (BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.SmartGroup)
                                {
                                    await GetNextPage(new LastVersionUA.Views.FAN.Views.TimersView());
                                }
                                else if (BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.VentoGroup
                                    || BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.FreshboxGroup
                                    || BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.AHUGroup
                                    || BaseModelDevice.currentVentilator.Group == IxleNo.AddedDevice.Groups.BreezyGroup)
                                {
                                    await GetNextPage(new LastVersionUA.Views.Vento.Views.TimersView());
                                }
                            }
                            catch (Exception ex)
                            {
                                CustomLogger.Error($"{ex}");
                            }
                            break;
                        case MenuItemType.Timetable:
                            await GetNextPage(new TimetableView());
                            break;
                        // Both time entries open the same view.
                        case MenuItemType.DateTime:
                        case MenuItemType.CurrentTime:
                            await GetNextPage(new DateTimeView());
                            break;
                        // The sensors page is chosen by device group, and any group not named
                        // falls through to the Vento view.
                        case MenuItemType.Sensors:
                            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.SmartGroup)
                            {
                                var page = await GetNextPage(new LastVersionUA.Views.FAN.Views.SensorsView());
                                // For a Smart device of type DD_120_v3, leaving the sensors page
                                // sets MainShellPage.BackButtonIsEnabled to true with an empty
                                // action; the check on page skips this when navigation failed.
                                if (BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.DD_120_v3 && page != null)
                                {
                                    page.Disappearing += (sender, e) =>
                                    {
                                        MainShellPage.BackButtonIsEnabled = (true, () => { });
                                    };
                                }
                            }
                            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                            {
                                await GetNextPage(new LastVersionUA.Views.Micra.Views.SensorsView());
                            }
                            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                            {
                                await GetNextPage(new LastVersionUA.Views.AHU.Views.SensorsView());
                            }
                            else
                            {
                                await GetNextPage(new LastVersionUA.Views.Vento.Views.SensorsView());
                            }
                            break;
                        case MenuItemType.Filter:
                            await GetNextPage(new FilterView());
                            break;
                        case MenuItemType.FactorySettings:
                            await GetNextPage(new FactorySettingsView());
                            break;
                        case MenuItemType.WiFiSetings:
                            await GetNextPage(new WiFiSettingsView());
                            break;
                        case MenuItemType.Firmware:
                            await GetNextPage(new FirmwareView());
                            break;
                        case MenuItemType.NewPasswordDevice:
                            await GetNextPage(new NewPasswordDeviceView(false));
                            break;
                        case MenuItemType.WorkMode:
                            await GetNextPage(new WorkModeView());
                            break;
                        case MenuItemType.LED:
                            await GetNextPage(new LEDView());
                            break;
                        case MenuItemType.Others:
                            await GetNextPage(new OthersView());
                            break;
                        case MenuItemType.Allarms:
                            await GetNextPage(new AlarmView());
                            break;
                        case MenuItemType.RS485Setings:
                            await GetNextPage(new RS485View());
                            break;
                        case MenuItemType.EthernetSetings:
                            await GetNextPage(new EthernetView());
                            break;
                        case MenuItemType.AIR_Quality:
                            await GetNextPage(new AIR_QualityView());
                            break;
                        // On an AHU device, the engineer menu opens only when the entered
                        // IngenerPWDisChange equals P_ENGINEER_PWD. Otherwise the password entry
                        // on the static CallView gets focus and IngenerPasword is raised; other
                        // devices only raise the flag.
                        case MenuItemType.IngenerMenu:
                            if (BaseModelDevice.CurDevNow is AHUViewModel ahu)
                            {
                                if (ahu.IngenerPWDisChange == ahu.P_ENGINEER_PWD)
                                {
                                    await GetNextPage(new SettingsView(true));
                                }
                                else
                                {
                                    CallView.IngenerPasswordView.MainEntry.Focus();
                                    IngenerPasword = true;
                                }
                            }
                            else
                            {
                                IngenerPasword = true;
                            }
                            break;
                        // Passing true opens the password view for the engineer password, while
                        // NewPasswordDeviceView(false) above opens it for the device password.
                        case MenuItemType.IngenerPasword:
                            await GetNextPage(new NewPasswordDeviceView(true));
                            break;
                        case MenuItemType.PIDRegulator:
                            await GetNextPage(new PIDRegulatorView());
                            break;

                        case MenuItemType.Sensor_correction:
                            await GetNextPage(new SensorCorrectionView());
                            break;

                        case MenuItemType.Temperature:
                            await GetNextPage(new TemperaturView());
                            break;
                    }
                    SetDownloadIndicator(false);
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
            finally
            {
                if (guardTaken)
                {
                    App.ClickControl = true;
                    SetDownloadIndicator(false);
                }
            }

        }



    }
    /// <summary>
    /// An observable menu entry. Its type fixes the resource key for its title and the name of its
    /// image. An entry that heads a group also holds child entries and shows or hides them when its
    /// group status changes.
    /// </summary>
    public class MenuItem : ViewModelBase
    {
        /// <summary>
        /// Standart is the default value, so every new entry starts as a plain entry; only headers
        /// are given IsGroupActive or IsGroupInActive.
        /// </summary>
        public enum GroupStatus
        {
            Standart,
            IsGroupActive,
            IsGroupInActive
        }
        private MenuItemType id;
        private string title;
        private string image;
        private bool isSubmenu;
        private GroupStatus isGroup;

        public MenuItemType Id
        {
            get => id; set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(id));
                }
            }
        }
        public string Title
        {
            get => title; set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }
        public string Image
        {
            get => image; set
            {
                if (image != value)
                {
                    image = value;
                    OnPropertyChanged(nameof(Image));
                }
            }
        }
        /// <summary>
        /// Starts visible; a header's group status switches this for each of its children.
        /// </summary>
        private bool isVisible = true;
        public bool IsVisible
        {
            get => isVisible; set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }
        public bool IsSubmenu
        {
            get => isSubmenu; set
            {
                if (isSubmenu != value)
                {
                    isSubmenu = value;
                    OnPropertyChanged(nameof(IsSubmenu));
                }
            }
        }
        public GroupStatus IsGroup
        {
            get => isGroup; set
            {
                if (isGroup != value)
                {
                    isGroup = value;
                    OnPropertyChanged(nameof(IsGroup));
                }
            }
        }
        /// <summary>
        /// Children of a group header; it stays null for plain entries, and the status handler
        /// skips a null list.
        /// </summary>
        public List<MenuItem> MenuGroup { get; set; }
        /// <summary>
        /// The type name is used both as the resource key and as the image file name; for example,
        /// MenuItemType.Timers gives the key "Timers" and the image "Timers.svg".
        /// </summary>
        public MenuItem(MenuItemType itemType)
        {
            Id = itemType;
            Title = Resources[itemType.ToString()];
            Image = GetMenuItemImagePath(itemType);
            PropertyChanged += MenuItem_PropertyChanged;
        }

        private string GetMenuItemImagePath(MenuItemType itemType)
        {
            return ImageResourceExtension.ProvideValue($"{itemType}.svg");
        }

        /// <summary>
        /// Listens to the entry's own IsGroup changes: active shows every child, inactive hides
        /// every child, and Standart changes nothing. In SetBaseSettings the initializer sets
        /// IsGroup before MenuGroup is assigned, so at that moment the handler finds no children
        /// and they keep their default visibility.
        /// </summary>
        private void MenuItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsGroup))
            {
                switch (IsGroup)
                {
                    case GroupStatus.Standart:
                        break;
                    case GroupStatus.IsGroupActive:
                        if (MenuGroup != null)
                        {
                            foreach (var item in MenuGroup)
                            {
                                item.IsVisible = true;
                            }
                        }
                        break;
                    case GroupStatus.IsGroupInActive:
                        if (MenuGroup != null)
                        {
                            foreach (var item in MenuGroup)
                            {
                                item.IsVisible = false;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Id, Title and Image are left for the object initializer to fill; the same status handler
        /// is attached as in the typed constructor.
        /// </summary>
        public MenuItem() : base()
        {
            PropertyChanged += MenuItem_PropertyChanged;
        }
    }
}
