using System;
using System.Collections.Generic;
using System.Linq;
using IxleNo;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static Tests.App.TestProgram;
using ProgramApp = LastVersionUA.App;
using TypeDevice = IxleNo.Device.TypeDevice;

namespace Tests.App
{
    /// <summary>The jobs from the program's start: the device list, adding and setting up units, language, about.</summary>
    [Collection("Program")]
    public class DevicesTests
    {
        static DeviceListPage List => DeviceListPage.Current;

        public DevicesTests()
        {
            Start();
            Await(() => Shell.Current.GoToAsync("//devicelist"));
            StartSettled();
        }

        /// <summary>Taps the first tap recognizer found on the view or below it.</summary>
        static void Tap(View view) => OnMain(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));

        /// <summary>Runs an asynchronous step of the program on its main thread and waits for its end.</summary>
        static void Await(Func<System.Threading.Tasks.Task> step) => OnMain(step).GetAwaiter().GetResult();

        /// <summary>The page on top of the shell's stack (call on the main thread).</summary>
        static Page Top => Shell.Current.Navigation.NavigationStack.Last() ?? Shell.Current.CurrentPage;

        static DeviceViewModel Unit(int i, string name = "Unit") => new DeviceViewModel
        {
            Name = name, Id = TestProgram.Units.Units[i].Id, DevicePWD = TestProgram.Units.Units[i].Password, Ip = "127.0.0.1",
            Group = AddedDevice.CheckGroup((TypeDevice)TestProgram.Units.Units[i].Type), DeviceType = (TypeDevice)TestProgram.Units.Units[i].Type,
        };

        /// <summary>Runs the body logged in to a fresh cloud account; then logs out (which empties the list) and puts back the devices there were.</summary>
        static void LoggedIn(Action body)
        {
            var before = OnMain(() => List.viewModel.Items.ToList());
            TestProgram.Cloud.Accounts["devices@test.io"] = new global::Cloud.CloudServer.Account { Email = "devices@test.io", Password = "secret1" };
            OnMain(() => { ProgramApp.AccountController.UpdateLogin("devices@test.io"); ProgramApp.AccountController.UpdateToken("secret1"); });
            Await(() => ProgramApp.AccountController.LoginingAsync());
            try { body(); }
            finally
            {
                OnMain(() => { while (Shell.Current.Navigation.NavigationStack.Count > 1) Shell.Current.Navigation.RemovePage(Top); });
                OnMain(() => ProgramApp.AccountController.UnLogining());
                WaitFor(() => OnMain(() => List.viewModel.Items.Count == 0), 5, "logged out");
                Await(() => ProgramApp.DeviceControler.AddItemsAsync(before));
                TestProgram.Cloud.Accounts.Remove("devices@test.io");
            }
        }

        static string Alert(Action act)
        {
            string text = null;
            Action<string> seen = t => text = t;
            HeadlessNavigation.DialogShown += seen;
            try { act(); WaitFor(() => text != null, 5, "alert"); return text; }
            finally { HeadlessNavigation.DialogShown -= seen; }
        }

        /// <summary>The list's add button, a type from its list (the list checked first), then one of the type's ways of adding.</summary>
        static void AddingWay(Func<LastVersionUA.Views.DeviceType, bool> type, AddedDevice.TypeConnection way, Action<List<LastVersionUA.Views.DeviceType>> check = null)
        {
            OnMain(() => List.viewModel.AddedDevice_Command.Execute(null));
            var types = (CheckTypeDeviceViewModel)OnMain(() => Top.BindingContext);
            check?.Invoke(types.DeviceTypeItems);
            var chosen = types.DeviceTypeItems.First(type);
            OnMain(() => chosen.CheckThisTypeCommand.Execute(chosen));
            var setup = OnMain(() => (CheckTypeSetupPage)Top).viewModel;
            OnMain(() => setup.ChangeTypeSetupCommand.Execute(setup.AddedTypes.Single(t => t.TypeConnection == way)));
        }

        /// <summary>Add button, a type, entry by hand: the checks, then the device saved in the list and the cloud.</summary>
        [Fact]
        public void AddingADeviceByHand()
        {
            LoggedIn(() =>
            {
                Assert.True(List.viewModel.AccountStatus);
                // A BODO: the password goes in the box the layout shows for that type.
                AddingWay(t => t.RealtypeDevice == TypeDevice.BODO, AddedDevice.TypeConnection.HandEnter,
                    types => Assert.DoesNotContain(types, t => t.DeviceTypeNumber == AddedDevice.Groups.NoValue));
                var hand = OnMain(() => (HandEnterPage)Top);
                var box = OnMain(() => hand.FindByName<LastVersionUA.Views.ContentViews.MainEntryView>("devicePasword_entry_Bodo"));
                Assert.True(OnMain(() => ((VisualElement)box.Parent).IsVisible));
                OnMain(() => { hand.IDView.MainCustomEntry.Text = "0D00000000000BD0"; box.MainCustomEntry.Text = "4321"; });
                OnMain(() => hand.viewModel.NextPageCommand.Execute(null));
                WaitFor(() => OnMain(() => Shell.Current.Navigation.NavigationStack.Count == 1), 10, "back to the list");
                Assert.Equal("4321", OnMain(() => List.viewModel.Items.Single(d => d.Id == "0D00000000000BD0").DevicePWD));
                AddingWay(t => t.DeviceTypeNumber == AddedDevice.Groups.VentoGroup, AddedDevice.TypeConnection.HandEnter);
                hand = OnMain(() => (HandEnterPage)Top);
                var unit = TestProgram.Units.Units[0];
                OnMain(() => { hand.NameView.MainCustomEntry.Text = ""; hand.IDView.MainCustomEntry.Text = unit.Id.Substring(1); hand.PasswordView.MainCustomEntry.Text = unit.Password; });
                var alert = Alert(() => OnMain(() => hand.viewModel.NextPageCommand.Execute(null)));
                Assert.Contains(hand.viewModel.Resources["ShortID"], alert);
                Assert.Contains(hand.viewModel.Resources["NameEntryNotField_Alert"], alert);
                OnMain(() => { hand.NameView.MainCustomEntry.Text = "Hall"; hand.IDView.MainCustomEntry.Text = unit.Id; });
                OnMain(() => hand.viewModel.NextPageCommand.Execute(null));
                WaitFor(() => OnMain(() => Shell.Current.Navigation.NavigationStack.Count == 1), 10, "back to the list");
                var added = OnMain(() => List.viewModel.Items.Single(d => d.Id == unit.Id));
                Assert.Equal(("Hall", unit.Password, AddedDevice.Groups.VentoGroup), (added.Name, added.DevicePWD, added.Group));
                Assert.True(added.IsSelected);
                WaitFor(() => System.IO.File.Exists(System.IO.Path.Combine(Folder, "files", unit.Id + ".ini")), 5, "saved device file");
                Assert.Contains(TestProgram.Cloud.Accounts["devices@test.io"].Devices, d => d.Id == unit.Id && d.Name == "Hall");
            });
        }

        /// <summary>The add button's page, then its "search devices": the home Wi-Fi page, the search page's broadcast reaches the units; the chosen ones are added.</summary>
        [Fact]
        public void SearchingTheHomeNetwork()
        {
            LoggedIn(() =>
            {
                OnMain(() => List.viewModel.AddedDevice_Command.Execute(null));
                Handler(OnMain(() => Top), "TapGestureRecognizer_Tapped_1");
                var wifi = OnMain(() => (InHomeNetworkPagePage)Top);
                WaitFor(() => wifi.viewModel.ApplyIsEnabled, 10, "Wi-Fi page ready");
                Assert.Equal("Home", wifi.viewModel.SelectedNetwork.Ssid);
                Assert.Contains(wifi.viewModel.Resources["YourWiFiSsidIs2_Label"], Texts(wifi));
                var onMain = new List<bool>(); // the list's changes, whether each came on the main thread
                var search = OnMain(() => { wifi.viewModel.RetCommand.Execute(null); var page = (SearchAllDeviceInHomeNetworkPage)Top;
                    page.viewModel.Devices.CollectionChanged += (s, e) => { lock (onMain) onMain.Add(Xamarin.Essentials.MainThread.IsMainThread); }; return page; });
                WaitFor(() => OnMain(() => search.CheckWiFi_View.viewModel.Activated), 5, "search started");
                WaitFor(() => OnMain(() => !search.CheckWiFi_View.viewModel.Activated), 20, "search done");
                var units = TestProgram.Units.Units.Where(u => !u.IsOld).ToList();
                var found = OnMain(() => search.viewModel.Devices.ToList());
                lock (onMain) Assert.True(onMain.Count > 0 && onMain.All(m => m), "the found list changed off the main thread");
                foreach (var d in found)
                    Assert.Equal(units.Single(u => u.Id == d.Id).Type, (byte)d.DeviceType);
                Assert.Contains(found, d => d.Id == units[0].Id);
                OnMain(() => { foreach (var d in found.Skip(1)) d.AddedDevice = false; });
                OnMain(() => search.viewModel.DeviceAddedCommand.Execute(null));
                WaitFor(() => OnMain(() => Shell.Current.Navigation.NavigationStack.Count == 1 && List.viewModel.Items.Any(d => d.Id == found[0].Id)), 10, "added, back to the list");
                Assert.DoesNotContain(List.viewModel.Items, d => found.Skip(1).Any(f => f.Id == d.Id));
            });
        }

        /// <summary>Home Wi-Fi: with the phone on another network, the scan list offers the home one; a short and a wrong
        /// password are refused, the right one connects, is remembered and fills the form the next time.</summary>
        [Fact]
        public void ChoosingTheHomeWiFi()
        {
            LoggedIn(() =>
            {
                PhoneJoins("Setup mode", "11111111");
                try
                {
                    OnMain(() => List.viewModel.AddedDevice_Command.Execute(null));
                    Handler(OnMain(() => Top), "TapGestureRecognizer_Tapped_1");
                    var page = OnMain(() => (InHomeNetworkPagePage)Top);
                    var form = page.WiFiFormView;
                    WaitFor(() => page.viewModel.ApplyIsEnabled && form.viewModel.SelectedNetwork.Ssid == "Setup mode", 10, "Wi-Fi page ready");
                    Handler(page.CheckWiFiView, "Button_Clicked");
                    WaitFor(() => OnMain(() => page.CheckWiFiView.viewModel.WiFiList.Any(n => n.Ssid == "Home")), 5, "scan list");
                    var list = OnMain(() => page.CheckWiFiView.FindByName<ListView>("WiFiItemList"));
                    OnMain(() => list.SelectedItem = page.CheckWiFiView.viewModel.WiFiList.First(n => n.Ssid == "Home"));
                    Handler(page.CheckWiFiView, "WiFiItemList_ItemTapped");
                    Assert.Equal("Home", form.viewModel.SelectedNetwork.Ssid);
                    OnMain(() => form.PasswordWifi_Entry.MainCustomEntry.Text = "short");
                    Assert.Contains(page.viewModel.Resources["FieldUnder8Symbol"], Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                    OnMain(() => form.PasswordWifi_Entry.MainCustomEntry.Text = "wrongpass");
                    Assert.Contains(page.viewModel.Resources["NotConnectedWithNewNetwork"], Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                    Assert.Equal("Setup mode", ProgramApp.WiFiManager.GetCurrentNetwork().Ssid);
                    OnMain(() => form.PasswordWifi_Entry.MainCustomEntry.Text = "homepass1");
                    OnMain(() => page.viewModel.RetCommand.Execute(null));
                    WaitFor(() => OnMain(() => Top is SearchAllDeviceInHomeNetworkPage), 10, "search page on the home network");
                    Assert.Equal("Home", ProgramApp.WiFiManager.GetCurrentNetwork().Ssid);
                    Assert.Equal("homepass1", Xamarin.Essentials.SecureStorage.GetAsync("Home").Result);
                    Await(() => Shell.Current.Navigation.PopAsync());
                    Await(() => Shell.Current.Navigation.PopAsync());
                    Handler(OnMain(() => Top), "TapGestureRecognizer_Tapped_1");
                    var again = OnMain(() => (InHomeNetworkPagePage)Top).WiFiFormView;
                    WaitFor(() => again.viewModel.SelectedNetwork.Ssid == "Home" && again.viewModel.SelectedNetwork.Password == "homepass1", 10, "password remembered");
                }
                finally
                {
                    Xamarin.Essentials.SecureStorage.SetAsync("Home", "").Wait();
                    ProgramApp.WiFiManager.DisconectWhithCurrentNetwork("Home");
                    WaitFor(() => PriraVel.WiFiConnector.CancelActivated, 5, "the connector to let go");
                    PhoneJoins("Home", "homepass1");
                }
            });
        }

        static string Text(byte[] value) => System.Text.Encoding.ASCII.GetString(value);

        /// <summary>First setup: the wizard for a Vento, the home Wi-Fi, the unit found on "Setup mode", given the home
        /// network, a device password and the cloud flag; when its access point is gone, it is found at home and added.</summary>
        [Fact]
        public void SettingUpAUnitThroughItsAccessPoint()
        {
            var unit = TestProgram.Units.Add("vento@127.0.0.2");
            try
            {
                LoggedIn(() =>
                {
                    AddingWay(t => t.DeviceTypeNumber == AddedDevice.Groups.VentoGroup, AddedDevice.TypeConnection.AddDevice);
                    var wifi = OnMain(() => (InHomeNetworkPagePage)Top);
                    WaitFor(() => wifi.viewModel.ApplyIsEnabled, 10, "Wi-Fi page ready");
                    OnMain(() => wifi.WiFiFormView.PasswordWifi_Entry.MainCustomEntry.Text = "homepass1");
                    OnMain(() => wifi.viewModel.RetCommand.Execute(null));
                    Handler(OnMain(() => (ClickButtonPage)Top), "Next_Button_Clicked");
                    WaitFor(() => OnMain(() => Top is NewPasswordWifiPage), 20, "unit found on its access point");
                    unit.Silent = true; // the unit answers no more: the phone stays on its access point, and the setup fails back to the button page
                    OnMain(() => ((NewPasswordWifiPage)Top).viewModel.NextPageCommand.Execute(null));
                    WaitFor(() => OnMain(() => Top is ClickButtonPage), 25, "the button page again");
                    unit.Silent = false;
                    Handler(OnMain(() => (ClickButtonPage)Top), "Next_Button_Clicked");
                    WaitFor(() => OnMain(() => Top is NewPasswordWifiPage), 20, "unit found on its access point");
                    Assert.Equal("Setup mode", ProgramApp.WiFiManager.GetCurrentNetwork().Ssid);
                    var form = OnMain(() => (NewPasswordWifiPage)Top);
                    OnMain(() => { form.DeviceName_entry.MainCustomEntry.Text = "Bedroom"; form.DevicePassword_entry.MainCustomEntry.Text = "4321"; form.CloudControl_CheckBox.IsChecked = true; });
                    OnMain(() => form.viewModel.NextPageCommand.Execute(null));
                    WaitFor(() => { lock (unit) return unit.Table[0x94][0] == 1; }, 10, "unit given the home Wi-Fi"); // the stand-in applies one frame under its lock
                    lock (unit) Assert.Equal(("Home", "homepass1", "4321", 1), (Text(unit.Table[0x95]), Text(unit.Table[0x96]), unit.Password, (int)unit.Table[0x9B][0]));
                    PhoneJoins("Home", "homepass1"); // the unit's access point is gone: the phone is back on the home network
                    WaitFor(() => OnMain(() => List.viewModel.Items.Any(d => d.Id == unit.Id) && Shell.Current.CurrentState.Location.OriginalString.Contains("headpage")), 30, "unit added");
                    var added = OnMain(() => List.viewModel.Items.Single(d => d.Id == unit.Id));
                    Assert.Equal(("Bedroom", "4321", AddedDevice.Groups.VentoGroup, true), (added.Name, added.DevicePWD, added.Group, added.IsSelected));
                    Assert.Equal((unit.Id, "Bedroom"), OnMain(() => (BaseModelDevice.CurDevNow.Id, BaseModelDevice.CurDevNow.Name))); // the head page shows the new unit
                    WaitFor(() => ProgramApp.ClickControl, 10, "the setup step's end"); // till then the program takes no tap
                });
            }
            finally
            {
                TestProgram.Units.Remove(unit);
            }
        }

        /// <summary>The universal device row, then the unit's type on its type page: the connection-way page for it.</summary>
        static CheckTypeConnectionPage ConnectionWays(AddedDevice.Groups group)
        {
            Tap(OnMain(() => (View)((Xamarin.Forms.Frame)List.FindByName<ListView>("deviceList").Header).Content));
            var types = OnMain(() => (CheckTypeDevicePage)Top);
            var index = OnMain(() => ((CheckTypeDeviceViewModel)types.BindingContext).DeviceTypeItems.FindIndex(t => t.DeviceTypeNumber == group));
            Tap(OnMain(() => ((Layout<View>)((ViewCell)((ITemplatedItemsView<Cell>)types.FindByName<ListView>("deviceListView")).TemplatedItems[index]).View).Children[0]));
            WaitFor(() => OnMain(() => Top is CheckTypeConnectionPage), 5, "connection ways");
            return OnMain(() => (CheckTypeConnectionPage)Top);
        }

        /// <summary>One of the connection-way page's options: 0 the unit's network (fast connection), 1 setup mode, 2 demo.</summary>
        static View Way(CheckTypeConnectionPage page, int i) => OnMain(() => page.Descendants().OfType<Xamarin.Forms.Frame>().Where(f => f.GestureRecognizers.Any()).ElementAt(i));

        /// <summary>The texts of the page's labels (the hint among them).</summary>
        static List<string> Texts(Page page) => OnMain(() => page.Descendants().OfType<Label>().Select(l => l.Text).ToList());

        static void Click(Page page, string name) => OnMain(() => ((IButtonController)page.FindByName<Button>(name)).SendClicked());

        /// <summary>Setup mode from the universal device: a direct connection to a unit on "Setup mode"; its own access point
        /// gets a password (an empty one refused), security mode and channel; with the phone not on that network yet the next
        /// step is refused, on it the unit opens on the head page.</summary>
        [Fact]
        public void SettingUpTheUnitsOwnAccessPoint()
        {
            var unit = TestProgram.Units.Add("vento::" + SetupUnitId + "@127.0.0.2");
            try
            {
                Tap(Way(ConnectionWays(AddedDevice.Groups.VentoGroup), 1));
                Click(OnMain(() => (ClickButtonPage)Top), "getMasterAddedButton");
                WaitFor(() => OnMain(() => Top is SettupModePage), 20, "unit found on its access point");
                var page = OnMain(() => (SettupModePage)Top);
                var setup = page.ViewModel;
                Assert.Equal("FAN: " + unit.Id, setup.Ssid);
                Assert.Contains(setup.Resources["WiFiPasswordEntryNotField_Alert"], Alert(() => Click(page, "getMasterAddedButton")));
                OnMain(() => { setup.WiFiPasword_entry.MainCustomEntry.Text = "appass123"; page.FindByName<Picker>("SecurityMode_Picker").SelectedIndex = 2; page.FindByName<Picker>("WiFiChanel_Picker").SelectedIndex = 5; });
                Click(page, "getMasterAddedButton");
                WaitFor(() => OnMain(() => Top is InHomeNetworkPagePage), 15, "next: the unit's access point");
                Assert.Equal(("3", 6, "appass123", 1), (Text(unit.Table[0x99]), (int)unit.Table[0x9A][0], Text(unit.Table[0x96]), (int)unit.Table[0xA0][0]));
                var wifi = OnMain(() => (InHomeNetworkPagePage)Top);
                Assert.Contains(wifi.viewModel.Resources["CheckNetworkFAN"], Texts(wifi));
                PhoneJoins("Home", "homepass1"); // the unit's "Setup mode" network is gone: the phone is back home
                WaitFor(() => PriraVel.WiFiConnector.CancelActivated && wifi.viewModel.ApplyIsEnabled && wifi.viewModel.CurrentNetwork.Ssid == "Home", 10, "Wi-Fi page ready");
                Assert.Contains(wifi.viewModel.Resources["NotInFan"], Alert(() => Click(wifi, "getMasterAddedButton")));
                PhoneJoins("FAN: " + unit.Id, "appass123");
                WaitFor(() => wifi.viewModel.CurrentNetwork.Ssid == "FAN: " + unit.Id, 10, "the unit's network shown");
                Click(wifi, "getMasterAddedButton");
                WaitFor(() => OnMain(() => Shell.Current.CurrentState.Location.OriginalString.Contains("headpage")), 20, "head page");
                Assert.Equal((AddedDevice.Groups.VentoGroup, (TypeDevice)unit.Type, false), (BaseModelDevice.currentVentilator.Group, BaseModelDevice.currentVentilator.DeviceType, BaseModelDevice.currentVentilator.IsDemo));
            }
            finally
            {
                TestProgram.Units.Remove(unit);
                Await(() => Shell.Current.Navigation.PopToRootAsync());
                Await(() => Shell.Current.GoToAsync("//devicelist"));
                PhoneJoins("Home", "homepass1");
            }
        }

        /// <summary>The demo from the universal device: a group's demo opens on the head page; no unit is written.</summary>
        [Fact]
        public void OpeningTheDemoDevice()
        {
            string Tables() => string.Join(";", TestProgram.Units.Units.Select(u => { lock (u) return string.Join(",", u.Table.Select(kv => kv.Key + "=" + BitConverter.ToString(kv.Value))); }));
            var before = Tables();
            try
            {
                Tap(Way(ConnectionWays(AddedDevice.Groups.AHUGroup), 2));
                WaitFor(() => OnMain(() => Shell.Current.CurrentState.Location.OriginalString.Contains("headpage")) && BaseModelDevice.currentVentilator.IsDemo, 10, "demo head page");
                Assert.Equal((AddedDevice.Groups.AHUGroup, TypeDevice.SkyNetLarge), (BaseModelDevice.currentVentilator.Group, BaseModelDevice.currentVentilator.DeviceType));
                System.Threading.Thread.Sleep(2000);
                Assert.Equal(before, Tables());
            }
            finally
            {
                Await(() => Shell.Current.GoToAsync("//devicelist"));
            }
        }

        /// <summary>The user puts the phone on a network in its settings.</summary>
        static void PhoneJoins(string ssid, string password)
        {
            var wifi = (Android.Net.Wifi.WifiManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.WifiService);
            wifi.EnableNetwork(wifi.AddNetwork(new Android.Net.Wifi.WifiConfiguration { Ssid = $"\"{ssid}\"", PreSharedKey = $"\"{password}\"" }), true);
            Assert.Equal(ssid, ProgramApp.WiFiManager.GetCurrentNetwork().Ssid);
        }

        /// <summary>The row the device list's template builds for a saved device.</summary>
        static View Row(DeviceViewModel device) => OnMain(() =>
            ((ViewCell)((ITemplatedItemsView<Cell>)List.FindByName<ListView>("deviceList")).TemplatedItems[List.viewModel.Items.IndexOf(device)]).View);

        /// <summary>Calls a page's or view's own event handler, as its control would.</summary>
        static void Handler(object owner, string name) => OnMain(() =>
            owner.GetType().GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(owner, new object[] { null, null }));

        // Edit and delete from the device list's selection mode, which a long press on a row opens.

        /// <summary>The cell the device list's template builds for a saved device (call on the main thread).</summary>
        static ViewCell Cell(DeviceViewModel device) =>
            (ViewCell)((ITemplatedItemsView<Cell>)List.FindByName<ListView>("deviceList")).TemplatedItems[List.viewModel.Items.IndexOf(device)];

        /// <summary>Runs the body logged in; a selection mode it leaves open is closed.</summary>
        static void Selecting(Action body) => LoggedIn(() => { try { body(); } finally { OnMain(() => HeadlessTouch.ActionMode?.Finish()); } });

        /// <summary>A long press on the first device's row opens the selection mode; a tap on each row checks it.</summary>
        static void Check(params DeviceViewModel[] devices)
        {
            Assert.True(OnMain(() => HeadlessTouch.LongPress(Cell(devices[0]))));
            Assert.True(OnMain(() => List.viewModel.CheckMode));
            foreach (var d in devices) Tap(Row(d));
            Assert.All(devices, d => Assert.True(d.CheckedInCheckList));
        }

        /// <summary>The selection mode's bar: delete (column 0) and edit (column 2).</summary>
        static void TapBar(int column) => Tap(OnMain(() => List.FindByName<Grid>("CheckMode_Stack").Children.First(c => Grid.GetColumn(c) == column)));

        static void Click(Element view, string text) => OnMain(() => view.Descendants().OfType<Button>().First(b => b.Text == text).SendClicked());

        static string Saved(DeviceViewModel device) => System.IO.Path.Combine(Folder, "files", device.Id + ".ini");

        /// <summary>The edit form's Apply; then the form and the selection mode close.</summary>
        static void Apply()
        {
            var edit = List.EditDeviceView.viewModel;
            Click(List.EditDeviceView, edit.Resources["Apply"]);
            WaitFor(() => OnMain(() => !edit.Activated && !List.viewModel.CheckMode && HeadlessTouch.ActionMode == null), 10, "the form and the selection mode closed");
        }

        static List<global::Cloud.CloudServer.CloudDevice> InCloud() { lock (TestProgram.Cloud) return TestProgram.Cloud.Accounts["devices@test.io"].Devices.ToList(); }

        [Fact]
        public void EditingADevice()
        {
            Selecting(() =>
            {
                var device = Unit(0);
                Await(() => List.viewModel.AddItemAsync(device));
                Check(device);
                TapBar(2);
                var edit = List.EditDeviceView.viewModel;
                Assert.True(edit.Activated);
                Assert.Equal((device.Name, device.DevicePWD), OnMain(() => (edit.Name_entry.MainCustomEntry.Text, edit.Password_Entry.MainCustomEntry.Text)));
                OnMain(() => edit.Name_entry.MainCustomEntry.Text = "");
                Assert.Contains(edit.Resources["NameEntryNotField_Alert"], Alert(() => Click(List.EditDeviceView, edit.Resources["Apply"])));
                Assert.True(edit.Activated);
                OnMain(() => { edit.Name_entry.MainCustomEntry.Text = "Hall"; edit.Password_Entry.MainCustomEntry.Text = "2222"; });
                Apply();
                Assert.Equal(("Hall", "2222"), (device.Name, device.DevicePWD));
                WaitFor(() => System.IO.File.Exists(Saved(device)) && System.IO.File.ReadAllText(Saved(device)).Contains("Name=Hall\nId=" + device.Id + "\nDevicePWD=2222\n"), 5, "the saved file");
                Assert.Contains(InCloud(), d => d.Id == device.Id && d.Name == "Hall" && d.Pwd == "2222");
            });
        }

        /// <summary>An old Vento added by hand keeps the address typed; its edit changes the address.</summary>
        [Fact]
        public void EditingAnOldVentosAddress()
        {
            Selecting(() =>
            {
                AddingWay(t => t.DeviceTypeNumber == AddedDevice.Groups.VentoOldGroup, AddedDevice.TypeConnection.HandEnter);
                var hand = OnMain(() => (HandEnterPage)Top);
                OnMain(() =>
                {
                    hand.NameView.MainCustomEntry.Text = "Old";
                    hand.IDView.MainCustomEntry.Text = "00000000000000AB";
                    foreach (var (box, text) in new[] { ("ip1", "127"), ("ip2", "0"), ("ip3", "0"), ("ip4", "1") }) hand.FindByName<Entry>(box).Text = text;
                    hand.viewModel.NextPageCommand.Execute(null);
                });
                WaitFor(() => OnMain(() => Shell.Current.Navigation.NavigationStack.Count == 1), 10, "back to the list");
                var old = OnMain(() => List.viewModel.Items.Single(d => d.Id == "00000000000000AB"));
                Assert.Equal((AddedDevice.Groups.VentoOldGroup, "127.0.0.1"), (old.Group, old.Ip));
                Check(old);
                TapBar(2);
                OnMain(() => List.EditDeviceView.FindByName<Entry>("ip4").Text = "9");
                Apply();
                Assert.Equal("127.0.0.9", old.Ip);
                WaitFor(() => System.IO.File.Exists(Saved(old)) && System.IO.File.ReadAllText(Saved(old)).Contains("Ip=127.0.0.9\n"), 5, "the saved file");
            });
        }

        /// <summary>One checked device deleted, then two: gone from the list, their files and the account; the selection mode closes.</summary>
        [Fact]
        public void DeletingDevices()
        {
            Selecting(() =>
            {
                var devices = new[] { Unit(0, "One"), Unit(1, "Two"), Unit(2, "Three") };
                foreach (var d in devices) Await(() => List.viewModel.AddItemAsync(d));
                WaitFor(() => devices.All(d => System.IO.File.Exists(Saved(d))), 5, "the saved files");
                Assert.All(devices, d => Assert.Contains(InCloud(), c => c.Id == d.Id));
                foreach (var chosen in new[] { devices.Take(1).ToArray(), devices.Skip(1).ToArray() })
                {
                    Check(chosen);
                    Assert.Equal((true, chosen.Length == 1), OnMain(() => (List.viewModel.DeleteButtonEnabled, List.viewModel.EditButtonEnabled)));
                    TapBar(0);
                    Assert.Equal(chosen, List.DeleteDeviceView.viewModel.DeviceViewModelList);
                    Click(List.DeleteDeviceView, List.viewModel.Resources["Delete_MenuItem"]);
                    WaitFor(() => OnMain(() => !List.viewModel.Items.Intersect(chosen).Any() && !List.DeleteDeviceView.viewModel.Activated), 10, "the devices deleted");
                    Assert.False(OnMain(() => List.viewModel.CheckMode));
                    Assert.Null(HeadlessTouch.ActionMode);
                    WaitFor(() => !chosen.Any(d => System.IO.File.Exists(Saved(d))), 5, "their files gone");
                    Assert.DoesNotContain(InCloud(), d => chosen.Any(c => c.Id == d.Id));
                }
            });
        }

        /// <summary>An old Vento kept by its address shows a no-ID sign; its tap asks for the ID, which must be 16 hex digits.</summary>
        [Fact]
        public void GivingAnOldVentoItsId()
        {
            var old = Unit(5, "Old");
            old.Id = "127.0.0.1";
            Await(() => List.viewModel.AddItemAsync(old));
            try
            {
                var sign = (View)((Layout<View>)((Layout<View>)Row(old)).Children[0]).Children.Last();
                Assert.True(sign.IsVisible);
                Tap(sign);
                var form = List.FindByName<LastVersionUA.Views.ContentViews.EditIdVentoOld>("editIdVentoOld");
                Assert.True(OnMain(() => form.IsVisible));
                OnMain(() => form.IdEntryView.MainCustomEntry.Text = "12345");
                Assert.Contains(List.viewModel.Resources["ShortID"], Alert(() => Handler(form, "Button_Clicked_1")));
                OnMain(() => form.IdEntryView.MainCustomEntry.Text = "0000000000000ABC");
                Handler(form, "Button_Clicked_1");
                WaitFor(() => OnMain(() => !form.IsVisible && !sign.IsVisible), 5, "form closed, sign gone");
                Assert.Equal("0000000000000ABC", old.Id);
            }
            finally
            {
                Await(() => List.viewModel.RemoveItemAsync(old));
            }
        }

        /// <summary>Each listed language (first the device's own): the shell's titles and the pages' texts follow it.</summary>
        [Fact]
        public void ChoosingALanguage()
        {
            // Showing the page starts its check of the stored choice on the main thread, whose language change rebuilds open pages' lists (the AHU temperature
            // page's pickers) there: with a stored choice other than the shown one that check shows itself, and the choices below start after its end.
            var shown = LanguagePage.Current.viewModel;
            var checkedOnShow = false;
            System.ComponentModel.PropertyChangedEventHandler onCheck = (s, e) => checkedOnShow |= e.PropertyName == "SelectedLanguage" && !Xamarin.Forms.Device.IsInvokeRequired;
            OnMain(() => Application.Current.Properties["language"] = shown.Languages.First(l => l != shown.SelectedLanguage).Code);
            shown.PropertyChanged += onCheck;
            Await(() => Shell.Current.GoToAsync("//languages"));
            var page = WaitForPage<LanguagePage>();
            WaitFor(() => checkedOnShow, 10, "the page's check of the stored choice");
            shown.PropertyChanged -= onCheck;
            var texts = new System.Resources.ResourceManager("LastVersionUA.Resources.Resource", typeof(ProgramApp).Assembly);
            var about = OnMain(() => ProgramApp.CurrentShell.FindByName<FlyoutItem>("About"));
            try
            {
                foreach (var language in page.viewModel.Languages)
                {
                    var code = language.Code == "def" ? DependencyService.Get<LastVersionUA.Services.Interfaces.ILocalize>().GetCurrentCultureInfo().Name : language.Code;
                    var expected = texts.GetString("About", new System.Globalization.CultureInfo(code));
                    WaitFor(() => OnMain(() => { page.viewModel.SelectedLanguage = language; return about.Title; }) == expected && ProgramApp.CurrentLanguage == code, 5, "menu title in " + code);
                    Assert.Equal(language.Code, OnMain(() => Application.Current.Properties["language"]));
                    Assert.Equal(expected, List.viewModel.Resources["About"]);
                }
            }
            finally
            {
                OnMain(() => page.viewModel.SelectedLanguage = page.viewModel.Languages[0]);
                Await(() => Shell.Current.GoToAsync("//devicelist"));
            }
        }

        /// <summary>Version, privacy link, the hidden log page (two double taps on the logo) with the program's log, the Modbus page from its button for the brand the code names.</summary>
        [Fact]
        public void AboutPage()
        {
            Await(() => Shell.Current.GoToAsync("//about"));
            var page = WaitForPage<AboutPage>();
            try
            {
                Assert.Equal(Xamarin.Essentials.VersionTracking.CurrentVersion, page.viewModel.VesionApp);
                var console = new System.IO.StringWriter();
                var stdout = Console.Out;
                Console.SetOut(console);
                try { Handler(page, "TapGestureRecognizer_Tapped"); }
                finally { Console.SetOut(stdout); }
                Assert.Contains(ProgramApp.OEMConfigApp.PathPolcies, console.ToString());
                var logo = OnMain(() => ((Grid)((Grid)page.Content).Children[0]).Children[0]);
                Tap(logo);
                Assert.Equal(1, OnMain(() => Shell.Current.Navigation.NavigationStack.Count));
                Tap(logo);
                var log = Assert.IsType<LogCheckPage>(OnMain(() => Top));
                // What the program logged, such as the About page's start.
                Assert.Contains("Запуск страницы: AboutPage", OnMain(() => ((Label)((ScrollView)log.Content).Content).Text));
                Await(() => Shell.Current.Navigation.PopAsync());
                Assert.Equal("Evvizo", ProgramApp.OEMConfigApp.Name);
                OnMain(() => ((IButtonController)((Grid)page.Content).Children.OfType<Button>().Single()).SendClicked());
                Assert.IsType<LastVersionUA.ModBusPage>(OnMain(() => Top));
                Await(() => Shell.Current.Navigation.PopAsync());
            }
            finally
            {
                Await(() => Shell.Current.GoToAsync("//devicelist"));
            }
        }

        static T WaitForPage<T>() where T : Page
        {
            WaitFor(() => OnMain(() => Shell.Current.CurrentPage is T), 5, typeof(T).Name);
            return OnMain(() => (T)Shell.Current.CurrentPage);
        }

        [Fact]
        public void TappingASavedDeviceSelectsItAndOpensTheHeadPage()
        {
            var device = Unit(0);
            Await(() => List.viewModel.AddItemAsync(device));
            try
            {
                Tap(Row(device));
                WaitFor(() => OnMain(() => Shell.Current.CurrentState.Location.OriginalString.Contains("headpage")), 10, "head page");
                Assert.Same(device, ProgramApp.DeviceControler.SelectedItem);
                Assert.Equal(device.Id, BaseModelDevice.currentVentilator.Id);
            }
            finally
            {
                Await(() => List.viewModel.RemoveItemAsync(device));
            }
        }
    }

}
