using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using IxleNo;
using LastVersionUA;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using LastVersionUA.Views.Vento;
using LastVersionUA.Views.Vento.ViewModels;
using MenuItemType = LastVersionUA.Views.Vento.ViewModels.MenuItemType;
using Xamarin.Forms;
using Device = IxleNo.Device;
using LastVersionUA.Views.Vento.Views;
using Xunit;
using StartView = LastVersionUA.Views.Vento.Views.StartView;
using TypeDevice = IxleNo.Device.TypeDevice;

namespace Tests.App
{
    /// <summary>
    /// A unit's head page and the Vento/Breezy start screen, from the program's start: a unit of
    /// the unit stand-in is added and opened from the device list as a tap on its row does.
    /// </summary>
    [Collection("Program")]
    public class HeadPageTests
    {
        static Units.Unit Unit(string family) => TestProgram.Units.Units.First(u => u.Family == family);


        static BaseDevicePage Head => BaseModelDevice.StartedPage;

        /// <summary>Adds the unit to the device list (as the add pages do) and opens it from the list.</summary>
        static DeviceViewModel Open(Units.Unit unit, string password = null, string id = null, bool answers = true)
        {
            TestProgram.StartSettled();
            var device = Add(unit, password, id);
            BaseModelDevice.StartedPage = TestProgram.ShellHeadPage();
            DeviceListPage.Current.GetInHeadPageAsync(device).Wait();
            TestProgram.WaitFor(() => Head.viewModel.CurrentContent is StartView v && v.viewModel.CurrentVentilator.Id == device.Id
                && (BaseModelDevice.CurDevNow.Connection || !answers) && TestProgram.OnMain(() => Shell.Current.CurrentItem.Route) == "headpage", what: "the unit's start screen");
            // The page's first read goes out from its appearing; the screen's commands share its one-command slot.
            System.Threading.Thread.Sleep(500);
            TestProgram.WaitFor(() => !BaseModelDevice.FlagSendParametrs, what: "the first read");
            return device;
        }

        static DeviceViewModel Add(Units.Unit unit, string password = null, string id = null)
        {
            var device = TestProgram.OnMain(() => new DeviceViewModel
            {
                Name = unit.Family + " unit", Id = id ?? unit.Id, DevicePWD = password ?? unit.Password, Ip = "",
                Group = AddedDevice.CheckGroup((TypeDevice)unit.Type), DeviceType = (TypeDevice)unit.Type,
            });
            TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.AddItemAsync(device)).Wait();
            return device;
        }

        /// <summary>Removes the device again, the universal device becomes current, the unit gets its factory table.</summary>
        static void Close(DeviceViewModel device, Units.Unit unit)
        {
            TestProgram.OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
            TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.RemoveItemsAsync(new List<DeviceViewModel> { device })).Wait();
            TestProgram.OnMain(() => Shell.Current.GoToAsync("//devicelist")).Wait();
            lock (unit) unit.Reset();
            // Answers still on their way reach the universal device, which takes any unit's; it
            // goes back to looking at a unit's own access point, as after the start.
            System.Threading.Thread.Sleep(300);
            BaseModelDevice.currentVentilator.Ip = Device.StandartDevice.Ip;
            BaseModelDevice.CurDevNow.PingUDP = 10;
        }

        static byte Value(Units.Unit unit, ushort code)
        {
            lock (unit) return unit.Table[code][0];
        }

        static StartPageViewModel Start => ((StartView)Head.viewModel.CurrentContent).viewModel;

        /// <summary>Runs a command of the start screen and waits until the unit holds the value.</summary>
        static void Press(ICommand command, object parameter, Units.Unit unit, ushort code, byte value) =>
            Tap(() => command.Execute(parameter), () => Value(unit, code) == value, $"code {code:X} = {value} at the unit");

        /// <summary>Taps and waits for the result; the screen's commands share one slot with the page's own
        /// reads, so a tap the page overwrote is tapped again, as a user would.</summary>
        static void Tap(Action tap, Func<bool> done, string what)
        {
            for (int i = 0; ; i++)
            {
                TestProgram.WaitFor(() => LastVersionUA.App.ClickControl && !BaseModelDevice.FlagSendParametrs, what: "the screen to take taps");
                TestProgram.OnMain(tap);
                try { TestProgram.WaitFor(() => done() && !BaseModelDevice.FlagSendParametrs, 4, what); return; }
                catch (TimeoutException) when (i < 2) { }
            }
        }

        [Fact]
        public void HeadPagePollsTheUnitsParametersAndShowsThem()
        {
            var unit = Unit("vento");
            lock (unit) { unit.Table[0x32B] = new byte[] { 1 }; unit.Table[0x63] = BitConverter.GetBytes((short)75); }
            var device = Open(unit);
            try
            {
                // Vento's start list: the filter timer (0x63) and page 1 and 3 codes, among them passive mode.
                var vento = (VentoViewModel)Start.CurrentVentilator;
                TestProgram.WaitFor(() => vento.P_PassivVentMode == 1 && vento.P_SetFILTER_TIMER == 75, what: "the polled values");
                Assert.Equal(typeof(StartPageViewModel), Start.GetType());
                Assert.DoesNotContain((ushort)0x163, vento.NotWorkedParametrs);
                Assert.False(TestProgram.OnMain(() => Head.viewModel.NoConnectionView.IsVisible));
                Assert.Equal(device.Name, TestProgram.OnMain(() => Head.Title));
            }
            finally { Close(device, unit); }
        }

        /// <summary>The button of the start screen's layout that runs the command.</summary>
        static Action Button(ICommand command) => () => ((StartView)Head.viewModel.CurrentContent).Descendants().OfType<Button>().Single(b => b.Command == command).SendClicked();

        [Fact]
        public void VentoStartScreenSendsItsCommandsAndShowsTheAnswers()
        {
            var unit = Unit("vento");
            lock (unit) { unit.Table[1] = new byte[] { 1 }; unit.Table[2] = new byte[] { 2 }; unit.Table[0x44] = new byte[] { 57 }; }
            var device = Open(unit);
            try
            {
                var start = Start;
                var vento = (VentoViewModel)start.CurrentVentilator;
                // The screen reads what the unit holds; its first power tap switches the unit off.
                TestProgram.WaitFor(() => vento.P_POWER == 1 && vento.P_SPEED_MODE == 2 && vento.P_ManualSPEED == global::IxleNo.Vento.CheckManualSpeedInPercentage(57), what: "power, speed and manual speed read");
                var power = TestProgram.OnMain(() => start.SpeedView.Descendants().OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().Single(t => t.Command == start.Power_Command));
                Tap(() => power.Command.Execute(power.CommandParameter), () => Value(unit, 0x01) == 0 && vento.P_POWER == 0, "power off at the unit and shown");
                Tap(() => power.Command.Execute(power.CommandParameter), () => Value(unit, 0x01) == 1 && vento.P_POWER == 1, "power on at the unit and shown");
                // Settings, week schedule, back, back at once: the closed pages leave the shown start screen its speed-mode panel.
                TestProgram.OnMain(() => Head.viewModel.GetSettingsCommand.Execute(null));
                var menu = (LastVersionUA.Views.Device.Views.SettingsView)VentoSettingsTests.WaitPage("SettingsView").viewModel.CurrentContent;
                TestProgram.WaitFor(() => menu.viewModel.MenuItems.Any(m => m.Id == MenuItemType.Timetable), what: "the menu");
                TestProgram.OnMain(() => { menu.viewModel.MenuItemSelected.Execute(menu.viewModel.MenuItems.First(m => m.Id == MenuItemType.Timetable)); menu.viewModel.NextPageCommand.Execute(null); });
                VentoSettingsTests.WaitPage("TimetableView");
                TestProgram.OnMain(() => Shell.Current.Navigation.PopAsync()).Wait();
                TestProgram.OnMain(() => Shell.Current.Navigation.PopAsync()).Wait();
                System.Threading.Thread.Sleep(1500);
                Assert.Same(start, Start);
                // The speed-mode panel: manual speed, then back to the preset speed; each choice closes the panel.
                var modes = TestProgram.OnMain(() => ((Grid)((StartView)Head.viewModel.CurrentContent).Content).Children.OfType<CheckSpeedView>().Single());
                TestProgram.OnMain(() => start.CheckSpeedMode_Command.Execute(null));
                Assert.True(start.ActivatedCheckSpeedView);
                Action Handler(string name) => () => typeof(CheckSpeedView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(modes, new object[] { null, EventArgs.Empty });
                Tap(Handler("TapGestureRecognizer_Tapped_1"), () => Value(unit, 0x02) == 255, "manual speed mode at the unit");
                Assert.False(start.ActivatedCheckSpeedView);
                Press(start.ManualSpeedUp_Command, null, unit, 0x44, (byte)(vento.P_ManualSPEED + 2));
                // The preset is the last preset speed the screen showed (1 to 3); then one step up and back, or down and back.
                byte preset = vento.PrevSpeed is >= 1 and <= 3 ? vento.PrevSpeed : (byte)1, next = (byte)(preset < 3 ? preset + 1 : 2);
                TestProgram.OnMain(() => start.CheckSpeedMode_Command.Execute(null));
                Tap(Handler("TapGestureRecognizer_Tapped"), () => Value(unit, 0x02) == preset && vento.P_SPEED_MODE == preset, "the preset speed");
                Press(preset < 3 ? start.SpeedUp_Command : start.SpeedDown_Command, null, unit, 0x02, next);
                TestProgram.WaitFor(() => vento.P_SPEED_MODE == next, what: "the next speed shown");
                Press(preset < 3 ? start.SpeedDown_Command : start.SpeedUp_Command, null, unit, 0x02, preset);
                // The layout's buttons: ventilation direction, week schedule, night and party timers.
                foreach (var (command, code, value) in new[] { (start.Forced_Supply_Command, 0xB7, 2), (start.Recuperation_Command, 0xB7, 1), (start.Ventilation_Command, 0xB7, 0),
                    (start.WeekMode_Command, 0x72, 1), (start.NightMode_Command, 0x07, 1), (start.PartyMode_Command, 0x07, 2), (start.PartyMode_Command, 0x07, 0) })
                    Tap(Button(command), () => Value(unit, (ushort)code) == value, $"code {code:X} = {value} at the unit");
                TestProgram.WaitFor(() => vento.P_DIRECTION_MODE == 0 && vento.P_WEEK == 1 && vento.P_TIMER == 0, what: "direction, week and timer shown");
                lock (unit) { unit.Table[0x07] = new byte[] { 1 }; unit.Table[0x0B] = new byte[] { 0, 30, 7 }; }
                TestProgram.WaitFor(() => vento.P_TIMER == 1 && vento.P_CurTIMER_TIME == new TimeSpan(7, 30, 0), what: "the unit's night timer read");
            }
            finally { Close(device, unit); }
        }

        /// <summary>A unit that does not answer shows the no-connection view; a wrong password (function 07) the password view.</summary>
        [Fact]
        public void HeadPageShowsNoConnectionAndWrongPasswordViews()
        {
            var unit = Unit("vento");
            var device = Open(unit, id: "03FFFFFFFFFFFFFF", answers: false);
            try
            {
                System.Threading.Thread.Sleep(6000);
                Assert.True(TestProgram.OnMain(() => Head.viewModel.NoConnectionView.IsVisible) && !BaseModelDevice.CurDevNow.Connection);
                // Past the five-second receive timeout the receive loop waits for the next reply; it does not spin.
                var cpu = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
                System.Threading.Thread.Sleep(2000);
                Assert.True((System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime - cpu).TotalMilliseconds < 1000);
            }
            finally { Close(device, unit); }
            device = Open(unit, password: "9999");
            try
            {
                TestProgram.WaitFor(() => TestProgram.OnMain(() => Head.viewModel.IngenerPasswordView.IsVisible), what: "the password view");
                Assert.True(Head.viewModel.PWDNotTrueView && BaseModelDevice.CurDevNow.PWD_NOT_TRUE);
                Assert.False(TestProgram.OnMain(() => Head.viewModel.NoConnectionView.IsVisible));
            }
            finally { Close(device, unit); }
        }

        static Page Top => TestProgram.OnMain(() => Shell.Current.Navigation.NavigationStack.LastOrDefault());

        /// <summary>The settings button opens the family's menu; each entry opens its page on the stack.</summary>
        [Fact]
        public void SettingsMenuListsTheFamilysPagesAndOpensEach()
        {
            var unit = Unit("vento");
            var device = Open(unit);
            try
            {
                TestProgram.WaitFor(() => LastVersionUA.App.ClickControl, what: "the screen to take taps");
                TestProgram.OnMain(() => Head.viewModel.GetSettingsCommand.Execute(null));
                TestProgram.WaitFor(() => (Top as BaseDevicePage)?.viewModel.CurrentContent is LastVersionUA.Views.Device.Views.SettingsView, what: "the settings page");
                var settings = (BaseDevicePage)Top;
                var menu = (LastVersionUA.Views.Device.Views.SettingsView)settings.viewModel.CurrentContent;
                TestProgram.WaitFor(() => menu.viewModel.MenuItems.Count > 0, what: "the menu");
                var items = menu.viewModel.MenuItems.ToList();
                Assert.Equal(new[] { MenuItemType.Consumption, MenuItemType.Timers, MenuItemType.Timetable, MenuItemType.DateTime, MenuItemType.Sensors,
                    MenuItemType.Filter, MenuItemType.FactorySettings, MenuItemType.WiFiSetings, MenuItemType.Firmware, MenuItemType.NewPasswordDevice },
                    items.Select(i => i.Id));
                var opened = new List<string>();
                foreach (var item in items)
                {
                    TestProgram.WaitFor(() => LastVersionUA.App.ClickControl, what: "the menu to take taps");
                    TestProgram.OnMain(() => typeof(LastVersionUA.Views.Device.Views.SettingsView).GetMethod("TestList_ItemTapped", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(menu, new object[] { null, new ItemTappedEventArgs(null, item, 0) }));
                    TestProgram.WaitFor(() => Top != settings && LastVersionUA.App.ClickControl, what: item.Id + " to open");
                    opened.Add(((Top as BaseDevicePage)?.viewModel.CurrentContent ?? (object)Top).GetType().Name);
                    TestProgram.OnMain(() => Shell.Current.Navigation.PopAsync()).Wait();
                }
                Assert.Equal(new[] { "ConsumptionView", "TimersView", "TimetableView", "DateTimeView", "SensorsView", "FilterView", "FactorySettingsView",
                    "WiFiSettingsView", "FirmwareView", "NewPasswordDeviceView" }, opened);
            }
            finally { Close(device, unit); }
        }

        /// <summary>The device picker lists the units; a tap switches the head page to the Breezy's start screen, whose power reaches the unit.</summary>
        [Fact]
        public void DevicePickerSwitchesToAnotherUnit()
        {
            var (vento, breezy) = (Unit("vento"), Unit("breezy"));
            var first = Open(vento);
            var second = Add(breezy);
            lock (breezy) breezy.Table[1] = new byte[] { 0 };
            try
            {
                TestProgram.WaitFor(() => LastVersionUA.App.ClickControl, what: "the screen to take taps");
                TestProgram.OnMain(() => Head.viewModel.GetSelectedDeviceCommand.Execute(null));
                Assert.True(Head.viewModel.SelectedDeviceIsActive);
                var picker = TestProgram.OnMain(() => ((Grid)Head.Content).Children.OfType<LastVersionUA.Views.ContentViews.ListDeviceView>().Single());
                Assert.True(TestProgram.OnMain(() => picker.IsVisible));
                TestProgram.OnMain(() => typeof(LastVersionUA.Views.ContentViews.ListDeviceView).GetMethod("TapGestureRecognizer_Tapped_1", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(picker, new object[] { new StackLayout { BindingContext = second }, EventArgs.Empty }));
                TestProgram.WaitFor(() => Head.viewModel.CurrentContent is StartView v && v.viewModel is LastVersionUA.Views.Vento.ViewModels.Breezy.StartViewModel
                    && v.viewModel.CurrentVentilator.Id == second.Id && !Head.viewModel.SelectedDeviceIsActive && BaseModelDevice.CurDevNow.Connection, what: "the Breezy's start screen");
                Press(Start.Power_Command, Start.CurrentVentilator, breezy, 0x01, 1);
                TestProgram.WaitFor(() => ((VentoViewModel)Start.CurrentVentilator).P_POWER == 1, what: "power on shown");
            }
            finally { Close(second, breezy); Close(first, vento); }
        }
    }
}
