/*
 * Drives the program's real screens on the main thread and checks each action against the register
 * tables of units held by the test program. A test opens a device's head page (Open) or the Modbus
 * page (Modbus), and may walk to a settings screen through the menu (Menu). It then acts as a
 * finger would (Tap, Drag, Pick, clicks) and polls with WaitFor until both the unit's table and
 * the view model hold the new value. Shared static state links these steps: the SetAlarmActivation
 * handler sets appeared, and Appeared waits on it before any tap. Every test ends in Back, which
 * resets the fan and old Vento units and returns to the device list. The tests share the "Program"
 * collection, so xUnit runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNo;
using LastVersionUA.Models;
using Device = IxleNo.Device;
using MenuItemType = LastVersionUA.Views.Vento.ViewModels.MenuItemType;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.VentoOld.ViewModels;
using Xamarin.Forms;
using Xunit;
using static Tests.App.TestProgram;
using FAN = LastVersionUA.Views.FAN.Views;
using MenuItem = LastVersionUA.Views.Vento.ViewModels.MenuItem;

namespace Tests.App
{
    /// <summary>
    /// The FAN screens, the old Vento screens and the Modbus page, each from the program's start
    /// against the unit stand-in's units.
    /// </summary>
    [Collection("Program")]
    public class FanVentoOldModbusTests
    {
        /// <summary>
        /// Read anew on each access, so it follows whichever fan view model the program currently
        /// holds in that static field.
        /// </summary>
        static iFANViewModel Fan => BaseViewModeliFAN.currentVentilator;
        /// <summary>
        /// The first unit of the given family; First throws if the test program holds none.
        /// </summary>
        static global::Units.Unit Unit(string family) => TestProgram.Units.Units.First(u => u.Family == family);
        /// <summary>
        /// The byte array stored under a register code, fetched while holding the unit's lock, the
        /// same lock the rest of this file takes on a unit. The code is cast to ushort, so 0x1F
        /// looks up key 31.
        /// </summary>
        static byte[] Table(string family, int code) { lock (Unit(family)) return Unit(family).Table[(ushort)code]; }

        /// <summary>Opens the unit as the device list's row does; the head page shows it.</summary>
        static BaseDevicePage Open(string family, AddedDevice.Groups group, Device.TypeDevice type, string id = null)
        {
            // Start brings the program up from its start before anything is opened.
            Start();
            var u = Unit(family);
            // The device is built as a list row would build it, with the unit's own id and
            // password unless an id is passed, and the loopback address.
            var device = new DeviceViewModel(new DeviceModel { Group = group, DeviceType = type, Id = id ?? u.Id, DevicePWD = u.Password, Name = family, Ip = "127.0.0.1" });
            // Right after the start the shell may still be moving to the device list: open again until the head page shows the unit.
            bool shown() => OnMain(() => Shell.Current.CurrentPage) is BaseDevicePage && BaseModelDevice.currentVentilator.Id == device.Id && BaseModelDevice.currentVentilator.Group == group;
            // The loop ends only when the head page shows this unit twice, 700 ms apart, so a page
            // that flashes by during the shell's move does not count. Pause returns true so it can
            // sit inside the condition.
            for (var until = DateTime.Now.AddSeconds(20); !(shown() && Pause(700) && shown());)
            {
                // After 20 seconds without a steady head page, the test fails with the family
                // named.
                if (DateTime.Now > until) throw new TimeoutException("head page of " + family);
                // The open is asked again only when the unit is not shown, then the loop waits 300
                // ms before checking.
                if (!shown()) OnMain(() => DeviceListPage.Current.GetInHeadPageAsync(device)).Wait();
                Pause(300);
            }
            // The page is read and cast on the main thread, as every UI read in this file is.
            return OnMain(() => (BaseDevicePage)Shell.Current.CurrentPage);
        }

        /// <summary>The content of the page whose OnAppearing ended last: OnAppearing sends the page's first read (the program holds
        /// one command, so a tap before it is lost) and ends by raising SetAlarmActivation.</summary>
        static volatile object appeared;
        /// <summary>
        /// The static constructor hooks the event once for the whole class. The handler stores the
        /// calling page's current content, or null when there is no calling page.
        /// </summary>
        static FanVentoOldModbusTests() => BaseModelDevice.SetAlarmActivation += _ => appeared = BaseModelDevice.CallPage?.viewModel.CurrentContent;

        /// <summary>Waits till the page showing content has appeared, its first read is out and the unit answers over UDP (else commands are dropped).</summary>
        static void Appeared(object content) => WaitFor(() => appeared == content && !BaseModelDevice.FlagSendParametrs && BaseModelDevice.CurDevNow.UdpConnection, 10, "page appeared");

        /// <summary>
        /// Returns true only so it can be chained with &amp;&amp; inside a condition.
        /// </summary>
        static bool Pause(int ms) { System.Threading.Thread.Sleep(ms); return true; }

        /// <summary>From the head page's settings button, the settings menu's entry opens its page; its content.</summary>
        static T Menu<T>(BaseDevicePage head, MenuItemType entry) where T : View
        {
            // Taps the settings button, then waits until a page other than the head tops the
            // navigation stack.
            OnMain(() => head.viewModel.GetSettingsCommand.Execute(null));
            WaitFor(() => OnMain(() => Shell.Current.Navigation.NavigationStack.LastOrDefault()) is BaseDevicePage p && p != head, 10, "settings");
            // The settings content is cast to SettingsView. Its menu fills later, so the test
            // waits first for any entry and then for the wanted one.
            var settings = (LastVersionUA.Views.Device.Views.SettingsView)OnMain(() => ((BaseDevicePage)Shell.Current.Navigation.NavigationStack.Last()).viewModel.CurrentContent);
            WaitFor(() => settings.viewModel.MenuItems?.Any() == true, 10, "menu");
            WaitFor(() => settings.viewModel.MenuItems.Any(x => x.Id == entry), 10, entry + " in the menu");
            var item = settings.viewModel.MenuItems.First(x => x.Id == entry);
            // Cleared before the tap so that Appeared waits for the new page's OnAppearing, not an
            // older one.
            appeared = null;
            // Selection and the next-page command run in one main-thread call, in that order.
            OnMain(() => { settings.viewModel.MenuItemSelected.Execute(item); settings.viewModel.NextPageCommand.Execute(item); });
            // Waits until the top page's content is of the requested type T.
            WaitFor(() => OnMain(() => (Shell.Current.Navigation.NavigationStack.Last() as BaseDevicePage)?.viewModel.CurrentContent) is T, 10, typeof(T).Name);
            var view = OnMain(() => (T)(object)((BaseDevicePage)Shell.Current.Navigation.NavigationStack.Last()).viewModel.CurrentContent);
            // Returns only after the new page's first read is out, so a test's first tap is not
            // lost.
            Appeared(view);
            return view;
        }

        /// <summary>Back to the device list, where the program stood.</summary>
        static void Back() => OnMain(async () =>
        {
            // Each fan and old Vento unit is reset under its lock, so values a test wrote do not
            // reach the next test.
            foreach (var u in TestProgram.Units.Units.Where(x => x.Family == "fan" || x.Family == "ventoold")) lock (u) u.Reset();
            // Every shell section with pages above its root is popped without animation before
            // routing to the device list.
            foreach (var section in Shell.Current.Items.SelectMany(i => i.Items).Where(s => s.Stack.Count > 1)) await section.Navigation.PopToRootAsync(false);
            await Shell.Current.GoToAsync("//devicelist");
        }).Wait();

        /// <summary>
        /// Searches the view and its logical descendants in pre-order and returns the first T that
        /// matches. First throws if none does.
        /// </summary>
        static T Find<T>(View view, Func<T, bool> which = null) where T : Element => OnMain(() => All(view).OfType<T>().First(which ?? (x => true)));

        /// <summary>
        /// Fires the view's first gesture recognizer; the cast throws if that one is not a
        /// TapGestureRecognizer.
        /// </summary>
        static void Tap(View label) => OnMain(() => ((TapGestureRecognizer)label.GestureRecognizers[0]).SendTapped(label));

        /// <summary>A slider dragged to a value, as a finger does.</summary>
        static void Drag(Slider slider, double value) => OnMain(() => { ((ISliderController)slider).SendDragStarted(); slider.Value = value; ((ISliderController)slider).SendDragCompleted(); });

        /// <summary>A picker or time picker opened, changed and closed; its alert answered yes.</summary>
        static void Pick(VisualElement picker, Action change)
        {
            // The current alert answer is saved and restored in finally, so a failing change
            // cannot leave later alerts answered yes.
            var answer = Xamarin.Forms.Platform.Android.HeadlessNavigation.AlertAnswer;
            Xamarin.Forms.Platform.Android.HeadlessNavigation.AlertAnswer = a => true;
            // Focus is set, the value is changed, then focus is cleared. SetValueFromRenderer is
            // used because IsFocused has a read-only key.
            try { OnMain(() => { picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true); change(); picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false); }); }
            finally { Xamarin.Forms.Platform.Android.HeadlessNavigation.AlertAnswer = answer; }
        }

        /// <summary>
        /// The element, then all its logical descendants, recursively in pre-order.
        /// </summary>
        static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));

        [Fact]
        public void FanStartScreenShowsTheUnitAndSwitchesBoost()
        {
            var head = Open("fan", AddedDevice.Groups.SmartGroup, Device.TypeDevice.iFan);
            try
            {
                // Waits for the fan's read values (1500 rpm, humidity 55), for a UDP connection,
                // and for the no-connection sign to be gone.
                WaitFor(() => Fan.P_RPM == 1500 && Fan.P_CURRENT_HUMIDITY == 55 && Fan.UdpConnection && !OnMain(() => head.viewModel.NoConnectionActivated), 10, "fan values");
                // IsType fails the test unless the head shows the FAN start view.
                var start = Assert.IsType<FAN.StartView>(OnMain(() => head.viewModel.CurrentContent));
                OnMain(() => start.viewModel.BoostClickCommand.Execute(null));
                // Boost toggles: register 5 holds 1 after the first command and 0 after the
                // second, and each is read back.
                WaitFor(() => Table("fan", 5)[0] == 1 && Fan.P_BOOST_MODE == 1, 10, "boost on");
                OnMain(() => start.viewModel.BoostClickCommand.Execute(null));
                WaitFor(() => Table("fan", 5)[0] == 0 && Fan.P_BOOST_MODE == 0, 10, "boost off");
            }
            finally { Back(); }

        }

        [Fact]
        public void FanWorkModesSetSpeedsSilentHoursAnd24HourAndIntervalModes()
        {
            var view = Menu<FAN.WorkModeView>(Open("fan", AddedDevice.Groups.SmartGroup, Device.TypeDevice.iFan), MenuItemType.WorkMode);
            try
            {
                // Each switch is a label tapped once: the unit switches it over and the screen reads it back.
                foreach (var (name, code) in new[] { ("P_24_HOURS_MODE", 3), ("P_ENABLE_INTERVAL_MODE", 0x1D), ("P_ENABLE_SILENT_MODE", 0x1E) })
                {
                    // The label is found by its "name:" prefix. After one tap it must read "name:
                    // 1" and its register must hold 1.
                    var label = Find<Label>(view, l => l.Text.StartsWith(name + ":"));
                    Assert.True(OnMain(() => label.IsVisible && ((View)label.Parent).IsVisible), name + " shown");
                    Tap(label);
                    WaitFor(() => Table("fan", code)[0] == 1 && OnMain(() => label.Text) == name + ": 1", 10, name);
                }
                // The first slider in the view is the boost speed; dragging it to 4 must put 4 in
                // register 0x18.
                Drag(Find<Slider>(view), 4);
                WaitFor(() => Table("fan", 0x18)[0] == 4 && Fan.P_BOOST_SPEED == 4, 10, "boost speed");
                // Silent mode from 23:30: seconds of the day in three bytes.
                var from = Find<TimePicker>(view);
                Pick(from, () => from.Time = new TimeSpan(23, 30, 0));
                // 23:30 is 84600 seconds, 0x014A78, held low byte first as 0x78, 0x4A, 0x01.
                WaitFor(() => Table("fan", 0x1F).SequenceEqual(new byte[] { 0x78, 0x4A, 0x01 }) && Fan.P_FROM_SILENT_MODE == new TimeSpan(23, 30, 0), 10, "silent from");
                var interval = Find<Picker>(view);
                // Picker index 3 becomes interval speed 3 in register 0x1B.
                Pick(interval, () => interval.SelectedIndex = 3);
                WaitFor(() => Table("fan", 0x1B)[0] == 3 && Fan.P_INTERVAL_SPEED == 3, 10, "interval speed");
            }
            finally { Back(); }
        }

        [Fact]
        public void FanTimersSetTheOnAndOffDelays()
        {
            var view = Menu<FAN.TimersView>(Open("fan", AddedDevice.Groups.SmartGroup, Device.TypeDevice.iFan), MenuItemType.Timers);
            try
            {
                // The radio button valued "4" is reached through the view whose tap recognizer
                // carries that button as its parameter.
                var radio = Find<RadioButton>(view, r => Equals(r.Value, "4"));
                Tap(Find<View>(view, v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => g.CommandParameter == radio)));
                // Register 0x23 holding 4 is read back as a 30-minute off delay.
                WaitFor(() => Table("fan", 0x23)[0] == 4 && Fan.P_TURN_OFF_DELAY_TIMER == TimeSpan.FromMinutes(30), 10, "off delay");
                // The on-delay option is the tap whose parameter is the string "2"; register 0x24
                // holding 2 reads back as 5 minutes.
                Tap(Find<View>(view, v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => Equals(g.CommandParameter, "2"))));
                WaitFor(() => Table("fan", 0x24)[0] == 2 && Fan.P_TURN_ON_DELAY_TIMER == TimeSpan.FromMinutes(5), 10, "on delay");
            }
            finally { Back(); }
        }

        [Fact]
        public void FanSensorsSwitchAndSetThresholds()
        {
            var view = Menu<FAN.SensorsView>(Open("fan", AddedDevice.Groups.SmartGroup, Device.TypeDevice.iFan), MenuItemType.Sensors);
            try
            {
                // The temperature and motion switches go to registers 0x11 and 0x12, each tapped
                // once to 1.
                foreach (var (name, code) in new[] { ("P_ENABLE_TEMPERATURE", 0x11), ("P_ENABLE_MOTION", 0x12) })
                {
                    Tap(Find<Label>(view, l => l.Text.StartsWith(name + ":")));
                    WaitFor(() => Table("fan", code)[0] == 1, 10, name);
                }
                // The slider ranging 0 to 100 is the humidity threshold; 70 must reach register
                // 0x14.
                Drag(Find<Slider>(view, s => s.Maximum == 100 && s.Minimum == 0), 70);
                WaitFor(() => Table("fan", 0x14)[0] == 70 && Fan.P_VALUE_HUMIDITY == 70, 10, "humidity threshold");
                // The motion-light speed picker (after the motion switch) shows the unit's speed and sets it.
                var motion = Find<Label>(view, l => l.Text.StartsWith("P_ENABLE_MOTION:"));
                // The picker is the child right after the motion label in the same StackLayout.
                // ElementAt(1) skips past the label itself.
                var picker = OnMain(() => (Picker)((StackLayout)motion.Parent).Children.SkipWhile(c => c != motion).ElementAt(1));
                // The picker must show index 2 before it is changed.
                Assert.Equal(2, OnMain(() => picker.SelectedIndex));
                Pick(picker, () => picker.SelectedIndex = 4);
                WaitFor(() => Table("fan", 0x1A)[0] == 4 && Fan.P_MOTION_LIGHT_SPEED == 4, 10, "motion-light speed");
                // The air-quality speed (the last picker): the unit holds it plus 3, and the picker shows it read back.
                var aqi = OnMain(() => (Picker)((StackLayout)motion.Parent).Children.Last());
                Pick(aqi, () => aqi.SelectedIndex = 4);
                // Index 4 is stored as 7 (4 + 3) in register 0x22, while P_AQI_SPEED reads 4.
                WaitFor(() => Table("fan", 0x22)[0] == 7 && Fan.P_AQI_SPEED == 4, 10, "air-quality speed");
                Assert.Equal(4, OnMain(() => aqi.SelectedIndex));
            }
            finally { Back(); }
        }

        [Fact]
        public void FanLedColourIsSentFromTheColourPicker()
        {
            // The menu offers LED to a DD-120 fan (type 47).
            var dd120 = TestProgram.Units.Add("fan:47");
            try
            {
                // The added unit is addressed by its own id. In finally, Remove drops it even when
                // the test fails, before Back runs.
                var view = Menu<FAN.LEDView>(Open("fan", AddedDevice.Groups.SmartGroup, Device.TypeDevice.DD_120, dd120.Id), MenuItemType.LED);
                var triangle = Find<ColorPicker.ColorTriangle>(view);
                // The triangle's starting colour is asserted as RGB 0, 120, 255 before it is
                // changed.
                Assert.Equal(Color.FromRgb(0, 120, 255), OnMain(() => triangle.SelectedColor));
                OnMain(() => triangle.SelectedColor = Color.FromRgb(255, 0, 0));
                // Red goes to register 0x32 as three bytes R, G, B, checked under the added unit's
                // lock.
                WaitFor(() => { lock (dd120) return dd120.Table[0x32].SequenceEqual(new byte[] { 255, 0, 0 }) && Fan.P_RGB_COLOR.R == 255; }, 10, "colour");
            }
            finally { TestProgram.Units.Remove(dd120); Back(); }
        }
    
        /// <summary>The Modbus page from About's ModBus button, with the address typed in.</summary>
        static Page Modbus(string address)
        {
            // Starts the program and routes to About, waiting until the About page is current.
            Start();
            OnMain(() => Shell.Current.GoToAsync("//about")).Wait();
            WaitFor(() => OnMain(() => Shell.Current.CurrentPage) is AboutPage, 10, "About");
            var about = OnMain(() => Shell.Current.CurrentPage);
            var button = Find<Button>(OnMain(() => ((ContentPage)about).Content), b => b.Text == "ModBus");
            // ModBus is found by button text and clicked, then the test waits for the ModBus page.
            OnMain(() => ((IButtonController)button).SendClicked());
            WaitFor(() => OnMain(() => Shell.Current.CurrentPage) is LastVersionUA.ModBusPage, 10, "ModBus page");
            var page = OnMain(() => Shell.Current.CurrentPage);
            // Types the address into the first entry and clicks the page's button; Single throws
            // if the page holds more than one.
            OnMain(() => { All(page).OfType<Entry>().First().Text = address; ((IButtonController)All(page).OfType<Button>().Single()).SendClicked(); });
            return page;
        }

        [Fact]
        public void ModbusPageReadsRegistersAndChangesModeAndSetpoint()
        {
            // The first unit of the test program answers Modbus here, and it is reset in finally.
            var unit = TestProgram.Units.Units[0];
            try
            {
                Modbus("127.0.0.1");
                WaitFor(() => OnMain(() => Shell.Current.CurrentPage) is LastVersionUA.ModbusStartPage, 10, "Modbus start page");
                var page = OnMain(() => (LastVersionUA.ModbusStartPage)Shell.Current.CurrentPage);
                // Before any change, the temperature register reads 215 and the mode reads 1.
                WaitFor(() => page.CurrentTemperatur.Value?[0] == 215 && page.WorkMode.Value?[0] == 1, 10, "registers read");
                OnMain(() => page.FindByName<Picker>("workModePicker").SelectedIndex = 3);
                // Picker index 3 must reach holding register 82 as 3.
                WaitFor(() => { lock (unit) return unit.Holding[82] == 3; }, 10, "mode written");
                // '+' before the wheel has moved steps the mode's setpoint as read (23.0 for 230) by 0.1.
                WaitFor(() => page.ComfortSpeed.Value?[0] == 230, 10, "setpoint read");
                // Press delivers a Released touch at Point.Zero to the label's single TouchEffect;
                // Single throws if it has none or several.
                void Press(string sign)
                {
                    var label = Find<Label>((View)page.Content, l => l.Text == sign);
                    OnMain(() => label.Effects.OfType<LastVersionUA.SkiaLib.TouchEffect>().Single().OnTouchAction(label, new LastVersionUA.SkiaLib.TouchActionEventArgs(0, LastVersionUA.SkiaLib.TouchActionType.Released, Point.Zero, false)));
                }
                Press("+");
                // 23.0 plus 0.1 is 23.1, written as 231.
                WaitFor(() => { lock (unit) return unit.Holding[18] == 231; }, 10, "setpoint stepped");
                // The wheel's 1.5 goes to the mode's setpoint register at ten times its size; the page reads it back.
                OnMain(() => page.FindByName<Slider>("cutWhell").Value = 1.5);
                // 1.5 × 10 = 15 in holding register 18.
                WaitFor(() => { lock (unit) return unit.Holding[18] == 15; }, 10, "setpoint written");
                // The page reads the written setpoint back as 15.
                WaitFor(() => page.CurentUST.Value?[0] == 15, 10, "setpoint read");
                // Two '-' from 1.5 step by a tenth each: 1.3, written as 13.
                Press("-");
                // One press from 1.5 gives 1.4, written as 14; a second press gives 13.
                WaitFor(() => { lock (unit) return unit.Holding[18] == 14; }, 10, "setpoint stepped down");
                Press("-");
                WaitFor(() => { lock (unit) return unit.Holding[18] == 13; }, 10, "setpoint stepped down twice");
                // Back from the page: it reads the unit no more, so a new room temperature stays unread.
                OnMain(() => Shell.Current.Navigation.PopAsync(false)).Wait();
                // After leaving the page, input register 1 becomes 216. 2.5 seconds later the page
                // must still hold 215.
                lock (unit) unit.Input[1] = 216;
                System.Threading.Thread.Sleep(2500);
                Assert.Equal(215, (int)page.CurrentTemperatur.Value[0]);
            }
            finally { lock (unit) unit.Reset(); Back(); }
        }

        [Fact]
        public void RefusedModbusConnectionIsShownAndThePageStays()
        {
            // Every dialog text is recorded under a lock. The handler is removed in finally so
            // later dialogs do not reach this list.
            var dialogs = new List<string>();
            Action<string> shown = d => { lock (dialogs) dialogs.Add(d); };
            Xamarin.Forms.Platform.Android.HeadlessNavigation.DialogShown += shown;
            try
            {
                // Once a dialog beginning "ModBus:" appears, the Modbus page must still be the
                // current page.
                var page = Modbus("127.0.0.2");
                WaitFor(() => { lock (dialogs) return dialogs.Any(d => d.StartsWith("ModBus:")); }, 10, "alert");
                Assert.Same(page, OnMain(() => Shell.Current.CurrentPage));
            }
            finally { Xamarin.Forms.Platform.Android.HeadlessNavigation.DialogShown -= shown; Back(); }
        }
    
        [Fact]
        public void OldVentoStartScreenSwitchesPowerAndSpeed()
        {
            var head = Open("ventoold", AddedDevice.Groups.VentoOldGroup, Device.TypeDevice.VentoOld);
            try
            {
                // The content is cast to the Vento start view, but its view model must be the old
                // Vento's StartViewModel.
                var vm = OnMain(() => ((LastVersionUA.Views.Vento.Views.StartView)head.viewModel.CurrentContent).viewModel);
                var old = Assert.IsType<LastVersionUA.Views.VentoOld.ViewModels.StartViewModel>(vm);
                // Waits for power 1, speed 1 and a UDP connection before any tap.
                WaitFor(() => BaseVentoOldViewModel.currentVentilator.P_POWER == 1 && BaseVentoOldViewModel.currentVentilator.P_SPEED_MODE == 1 && BaseVentoOldViewModel.currentVentilator.UdpConnection, 10, "old Vento read");
                // The power control is the view in SpeedView whose tap recognizer runs
                // Power_Command. The tap must write 0 to register 3.
                Tap(Find<View>(vm.SpeedView, v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => g.Command == vm.Power_Command)));
                WaitFor(() => Table("ventoold", 3)[0] == 0 && BaseVentoOldViewModel.currentVentilator.P_POWER == 0, 10, "power off");
                // SpeedUp from speed 1 must write 2 to register 4.
                OnMain(() => vm.SpeedUp_Command.Execute(vm.CurrentVentilator));
                WaitFor(() => Table("ventoold", 4)[0] == 2 && BaseVentoOldViewModel.currentVentilator.P_SPEED_MODE == 2, 10, "speed 2");
            }
            finally { Back(); }
        }
    
        [Fact]
        public void OldVentoSettingsSetTimerSensorsAndCloud()
        {
            var head = Open("ventoold", AddedDevice.Groups.VentoOldGroup, Device.TypeDevice.VentoOld);
            try
            {
                // Cleared before settings opens, since these settings come straight from the head
                // and not through Menu.
                appeared = null;
                OnMain(() => head.viewModel.GetSettingsCommand.Execute(null));
                WaitFor(() => OnMain(() => (Shell.Current.CurrentPage as BaseDevicePage)?.viewModel.CurrentContent) is LastVersionUA.Views.VentoOld.Views.SettingsView, 10, "old Vento settings");
                var view = OnMain(() => ((BaseDevicePage)Shell.Current.CurrentPage).viewModel.CurrentContent);
                Appeared(view);
                var old = BaseVentoOldViewModel.currentVentilator;
                // The settings start with the 10 V sensor off and the humidity threshold at 60.
                WaitFor(() => old.P_10V_SENSOR_CTRL == 0 && old.P_SetRH == 60, 10, "settings read");
                // The night timer: two hours in three bytes, most significant first.
                var night = OnMain(() => All(view).OfType<TimePicker>().ElementAt(1));
                Pick(night, () => night.Time = TimeSpan.FromHours(2));
                WaitFor(() => Table("ventoold", 0x0F).SequenceEqual(new byte[] { 0, 0x1C, 0x20 }), 10, "night timer");
                // The party timer while the unit answers (the edited value held back): the turn-off delay stays 30 minutes.
                var delays = new List<TimeSpan>();
                // Every property change logs the after-sensor delay; each logged value must be 30
                // minutes.
                System.ComponentModel.PropertyChangedEventHandler heard = (o, e) => { lock (delays) delays.Add(old.Setting_Timer_after_reacting_any_sensor); };
                old.PropertyChanged += heard;
                var party = OnMain(() => All(view).OfType<TimePicker>().ElementAt(2));
                Pick(party, () => party.Time = new TimeSpan(1, 15, 0));
                // 1:15 is 4500 seconds, 0x001194, so the bytes are 0, 0x11, 0x94.
                WaitFor(() => Table("ventoold", 0x10).SequenceEqual(new byte[] { 0, 0x11, 0x94 }) && old.P_SetPartyTIMER == new TimeSpan(1, 15, 0), 10, "party timer");
                old.PropertyChanged -= heard;
                lock (delays) Assert.All(delays, d => Assert.Equal(TimeSpan.FromMinutes(30), d));
                // The second switch is the 10 V sensor; toggling it on must put 1 in register
                // 0x17.
                var sensor10V = OnMain(() => All(view).OfType<Switch>().ElementAt(1));
                OnMain(() => sensor10V.IsToggled = true);
                WaitFor(() => Table("ventoold", 0x17)[0] == 1 && old.P_10V_SENSOR_CTRL == 1, 10, "10 V sensor");
                // The first slider is the humidity threshold; 70 must reach register 0x0B.
                var rh = OnMain(() => All(view).OfType<Slider>().First());
                Drag(rh, 70);
                WaitFor(() => Table("ventoold", 0x0B)[0] == 70 && old.P_SetRH == 70, 10, "humidity threshold");
                var cloud = OnMain(() => All(view).OfType<CheckBox>().First());
                // The checkbox is flipped from its current state, and register 0x1F must end at 0
                // with cloud control read back as 0.
                OnMain(() => cloud.IsChecked = !cloud.IsChecked);
                WaitFor(() => Table("ventoold", 0x1F)[0] == 0 && old.P_CLOUD_CTRL == 0, 10, "cloud off");
            }
            finally { Back(); }
        }
    
        [Fact]
        public void FanThatDoesNotAnswerShowsNoConnection()
        {
            // Opened with an id the test expects no unit to answer.
            var head = Open("fan", AddedDevice.Groups.SmartGroup, Device.TypeDevice.iFan, "FFFFFFFFFFFFFFFF");
            try
            {
                // Three polls go unanswered: the no-connection sign stays and nothing is read.
                Pause(3000);
                // After 3 seconds the sign must still show, Connection must be false, and rpm must
                // stay 0.
                Assert.True(OnMain(() => head.viewModel.NoConnectionActivated) && !Fan.Connection && Fan.P_RPM == 0);
            }
            finally { Back(); }
        }
    }
}
