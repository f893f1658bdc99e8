/*
 * Opens a Micra or AHU unit as a saved device and drives its screens and the AHU firmware update,
 * checking each result both in the unit's table and on the device model. Open snapshots the chosen
 * unit's table into the shared static fields and retries opening until the head page shows that
 * unit connected; Close restores the table and removes the device, so every test brackets its body
 * with the two. Controls are driven on the main thread through OnMain: wheels get synthesized
 * touches, private tap handlers are invoked by reflection, and commands receive parameter objects
 * from the application's resources. Dialogs shown by HeadlessNavigation are collected so tests can
 * detect a refusal or read an update's outcome.
 */
using System;
using System.Linq;
using IxleNo;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.SkiaLib;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static Tests.App.TestProgram;
using Unit = Units.Unit;
using TypeDevice = IxleNo.Device.TypeDevice;
using Device = IxleNo.Device;

namespace Tests.App
{
    /// <summary>Micra and AHU screens and the AHU firmware update, each from the program's start.</summary>
    [Collection("Program")]
    public class MicraAhuTests
    {
        /// <summary>
        /// The unit opened by the last Open; Close, Value and the tests all use it, so only one
        /// test of this class may run at a time.
        /// </summary>
        static Unit unit;
        /// <summary>
        /// Snapshot of the unit's table, taken when the unit is opened; each array is copied, so
        /// later changes the unit makes to its own arrays don't reach it.
        /// </summary>
        static System.Collections.Generic.Dictionary<ushort, byte[]> table;

        /// <summary>Opens the family's unit from the device list as a saved device and waits for its replies.</summary>
        static void Open(string family)
        {
            Start();
            unit = TestProgram.Units.Units.First(x => x.Family == family);
            // Every access to the unit's table in this class is done under the unit's lock.
            lock (unit) table = unit.Table.ToDictionary(x => x.Key, x => x.Value.ToArray());
            var micra = family == "micra";
            // A family of "micra" gets the Freshbox group and the Micra type; any other family
            // gets the AHU group and SkyNetLarge.
            var d = new DeviceViewModel { Id = unit.Id, DevicePWD = unit.Password, Ip = "127.0.0.1", Name = family, UpdateType = Device.TypeUpdates.AddLocal,
                Group = micra ? AddedDevice.Groups.FreshboxGroup : AddedDevice.Groups.AHUGroup, DeviceType = micra ? TypeDevice.Micra : TypeDevice.SkyNetLarge };
            OnMain(() => LastVersionUA.App.DeviceControler.AddItemAsync(d)).Wait();
            // The unit counts as shown only when it is the current ventilator, its connection is
            // up and the top page has content.
            bool Shown() => BaseModelDevice.currentVentilator.Id == unit.Id && BaseModelDevice.CurDevNow.Connection && Top?.viewModel.CurrentContent != null;
            // The program's own start may still choose a device just after; the unit must stay chosen.
            for (int i = 0; i < 6 && !Shown(); i++)
            {
                // Each attempt opens the device again from the list; a timeout is swallowed so the
                // loop retries, six attempts at most. The 1.5 s pause also runs after a success,
                // so a late switch by the program is seen by the next check.
                OnMain(() => DeviceListPage.Current.GetInHeadPageAsync(d)).Wait();
                try { WaitFor(Shown, 5); } catch (TimeoutException) { }
                System.Threading.Thread.Sleep(1500);
            }
            Assert.True(Shown(), family + " stays open");
        }

        /// <summary>Back to the device list, the device removed, the unit's values as they were.</summary>
        static void Close()
        {
            // Clearing first drops codes the test added; then every snapshot entry goes back.
            lock (unit) { unit.Table.Clear(); foreach (var x in table) unit.Table[x.Key] = x.Value; }
            OnMain(() => Shell.Current.Navigation.PopToRootAsync(false)).Wait();
            // The device may already be gone from the list, hence the null check.
            var d = LastVersionUA.App.DeviceControler.Items.FirstOrDefault(x => x.Id == unit.Id);
            if (d != null) OnMain(() => LastVersionUA.App.DeviceControler.RemoveItemAsync(d)).Wait();
            OnMain(() => Shell.Current.GoToAsync("//devicelist")).Wait();
        }

        /// <summary>
        /// Null while the shell has no current page or that page isn't a BaseDevicePage.
        /// </summary>
        static BaseDevicePage Top => Shell.Current?.CurrentPage as BaseDevicePage;

        /// <summary>The settings menu of the shown page, then one of its items; returns the item's view.</summary>
        static T Setting<T>(MenuItemType item) where T : View
        {
            // The page shown before is kept, so the wait can tell the newly opened settings page
            // apart from it.
            var before = Top;
            OnMain(() => before.viewModel.GetSettingsCommand.Execute(null));
            WaitFor(() => Top is BaseDevicePage t && t != before && t.viewModel.CurrentContent is LastVersionUA.Views.Device.Views.SettingsView, 10, "settings");
            return Item<T>(item);
        }

        static T Item<T>(MenuItemType item) where T : View
        {
            var settings = (LastVersionUA.Views.Device.Views.SettingsView)Top.viewModel.CurrentContent;
            // Selecting the item and moving on run in one main-thread call, just as one tap on the
            // menu would.
            OnMain(() => { settings.viewModel.MenuItemSelected.Execute(new LastVersionUA.Views.Vento.ViewModels.MenuItem(item)); settings.viewModel.NextPageCommand.Execute(null); });
            WaitFor(() => Top?.viewModel.CurrentContent is T, 10, typeof(T).Name);
            System.Threading.Thread.Sleep(300); // the page's first read goes out as it appears
            return (T)(object)Top.viewModel.CurrentContent;
        }

        /// <summary>A control's send: the parameter takes the value and the control's command sends it.</summary>
        static void Send(Command command, string parametr, object value) => OnMain(() =>
        {
            // The control's command takes the resource's IParametr object itself, after its Value
            // is set.
            var p = (IParametr)Application.Current.Resources[parametr];
            p.Value = value;
            command.Execute(p);
        });

        /// <summary>
        /// Returns a copy, so callers can read it outside the lock.
        /// </summary>
        static byte[] Value(ushort code) { lock (unit) return unit.Table[code].ToArray(); }

        /// <summary>
        /// Typed dynamic so tests can read family-specific P_ properties without casting.
        /// </summary>
        static dynamic Model => BaseModelDevice.CurDevNow;
        static dynamic Context(View view) => OnMain(() => view.BindingContext);
        static void Back() => OnMain(() => Shell.Current.Navigation.PopAsync(false)).Wait();

        /// <summary>A finger on the wheel from its start to the given share of its sweep.</summary>
        static void Turn(View wheel, double share) => OnMain(() =>
        {
            // The wheel and its canvas are laid out at 300 by 300, so the touch points below fall
            // at known places.
            var canvas = ((ContentView)wheel).Content;
            wheel.Layout(new Rectangle(0, 0, 300, 300));
            canvas.Layout(new Rectangle(0, 0, 300, 300));
            // The canvas's first effect is taken as its TouchEffect.
            var touch = (TouchEffect)canvas.Effects[0];
            foreach (var (type, at) in new[] { (TouchActionType.Pressed, 0.0), (TouchActionType.Moved, share), (TouchActionType.Released, share) })
            {
                // The sweep starts at 150 degrees and spans 240 of them; share 1 gives 390 (that
                // is, 30) degrees, and share 0.625 gives 300 degrees.
                var a = (150 + 240 * at) * Math.PI / 180;
                // Points lie 130 from the centre at (150, 150); at 300 degrees that is about (215,
                // 37).
                touch.OnTouchAction(canvas, new TouchActionEventArgs(0, type, new Point(150 + 130 * Math.Cos(a), 150 + 130 * Math.Sin(a)), true));
            }
        });

        /// <summary>
        /// The shown page's content, read as a start view.
        /// </summary>
        static LastVersionUA.Views.Vento.Views.StartView Head => (LastVersionUA.Views.Vento.Views.StartView)Top.viewModel.CurrentContent;

        /// <summary>
        /// Finds the named button and raises its click through IButtonController, as a tap would.
        /// </summary>
        static void Click(Element view, string name) => OnMain(() => ((IButtonController)view.FindByName<Button>(name)).SendClicked());

        /// <summary>
        /// Depth-first over logical children: the root if it matches, otherwise the first match in
        /// child order, or null if nothing matches.
        /// </summary>
        static Element Find(Element root, Func<Element, bool> match) => match(root) ? root
            : ((IElementController)root).LogicalChildren.Select(c => Find(c, match)).FirstOrDefault(x => x != null);

        static readonly System.Collections.Generic.List<string> dialogs = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The static constructor runs once, so the handler is added once; the list is locked
        /// because dialogs may be reported from another thread.
        /// </summary>
        static MicraAhuTests() => HeadlessNavigation.DialogShown += d => { lock (dialogs) dialogs.Add(d); };
        static int Dialogs { get { lock (dialogs) return dialogs.Count; } }
        static string LastDialog { get { lock (dialogs) return dialogs.LastOrDefault(); } }

        [Fact]
        public void MicraSpeedIsSetOnTheWheel()
        {
            Open("micra");
            try
            {
                // A turn across the whole sweep should end on speed 5 of 5.
                Turn(Head.viewModel.SpeedView.CutWhellView, 1);
                WaitFor(() => Value(0x02)[0] == 5, 10, "speed 5 of 5");
                Assert.Equal(5, (int)Model.P_SPEED_MODE);
                // The arrows (a finger lifted from them) step down from 5 to 3 and up again.
                var speed = Head.viewModel.SpeedView;
                var upArrow = speed.FindByName<View>("speedUpIcon");
                // The down arrow is the Icon in the speed view, other than the up arrow, that
                // carries a TouchEffect.
                var downArrow = OnMain(() => (View)Find(speed, e => e is LastVersionUA.Renderers.Icon i && i != upArrow && i.Effects.OfType<TouchEffect>().Any()));
                foreach (var (arrow, to) in new[] { (downArrow, 4), (downArrow, 3), (upArrow, 4), (upArrow, 5) })
                {
                    // Only a Released touch is sent; each step also waits for ClickControl, so the
                    // next tap isn't dropped.
                    OnMain(() => ((TouchEffect)arrow.Effects[0]).OnTouchAction(arrow, new TouchActionEventArgs(0, TouchActionType.Released, Point.Zero, false)));
                    WaitFor(() => Value(0x02)[0] == to && Model.P_SPEED_MODE == to && LastVersionUA.App.ClickControl, 10, "speed " + to);
                }
                // The speed-mode panel: manual, then the preset row brings back the unit's last preset speed.
                byte preset = BaseViewModelVento.currentVentilator.PrevSpeed == 3 ? (byte)2 : (byte)3;
                // The preset always differs from the PrevSpeed value read just above (2 when that
                // is 3, otherwise 3), and the unit gets it directly, to be picked up by the next
                // poll.
                lock (unit) unit.Table[0x02] = new[] { preset };
                WaitFor(() => Model.P_SPEED_MODE == preset, 10, "preset speed read");
                var modes = OnMain(() => ((Grid)Head.Content).Children.OfType<LastVersionUA.Views.Vento.Views.CheckSpeedView>().Single());
                // The manual row must write 255 to code 0x02; the preset row must bring back the
                // preset.
                foreach (var (row, to) in new[] { ("TapGestureRecognizer_Tapped_1", 255), ("TapGestureRecognizer_Tapped", preset) })
                {
                    OnMain(() => modes.GetType().GetMethod(row, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(modes, new object[] { null, EventArgs.Empty }));
                    WaitFor(() => Value(0x02)[0] == to, 10, "speed mode " + to);
                }
            }
            finally { Close(); }
        }

        [Fact]
        public void MicraSetTemperatureIsSetOnTheTemperatureWheel()
        {
            Open("micra");
            try
            {
                var view = OnMain(() => Head.viewModel.CaroselViewList.OfType<LastVersionUA.Views.Micra.Views.TemperatureView>().First());
                Turn(view.FindByName<View>("cutWhell"), 1);
                // Any change away from 22 counts; the model must then show the same value the unit
                // holds.
                WaitFor(() => Value(0x18)[0] != 22, 10, "set temperature");
                Assert.Equal((int)Value(0x18)[0], (int)Model.P_SetTEMP);
            }
            finally { Close(); }
        }

        [Fact]
        public void MicraHomeTemperatureShowsTheRoomAndOpensTheChooser()
        {
            Open("micra");
            try
            {
                // The short 215 must come out as 21.5 on the model, that is, in tenths of a
                // degree.
                lock (unit) unit.Table[0x1F] = BitConverter.GetBytes((short)215);
                WaitFor(() => Model.P_CurTEMP_SuAirIn == 21.5, 10, "room temperature on the start page");
                var home = Head.viewModel.HomeTemperaturView;
                // The home view's own command and parameter must open the temperature chooser.
                OnMain(() => home.SendCommand.Execute(home.CommandParametr));
                Assert.True(Head.viewModel.ActiveTemperatureCheck);
            }
            finally { Close(); }
        }

        [Fact]
        public void MicraSensorsAreRead()
        {
            Open("micra");
            try
            {
                Setting<LastVersionUA.Views.Micra.Views.SensorsView>(MenuItemType.Sensors);
                WaitFor(() => Model.P_CurTEMP_SuAirIn == 5.0 && Model.P_CurTEMP_ExAirOut == 8.0, 10, "sensor temperatures");
            }
            finally { Close(); }
        }

        [Fact]
        public void MicraSensorCorrectionIsWritten()
        {
            Open("micra");
            try
            {
                var view = Setting<LastVersionUA.Views.Micra.Views.SensorCorrectionView>(MenuItemType.Sensor_correction);
                // 3.0 must arrive at code 0x106 as the short 30; the following send sets it back
                // to 0.
                Send(Context(view).CurrentVentilator.SliderCommand, "P_CorrTEMP_SuAirIn", 3.0);
                WaitFor(() => BitConverter.ToInt16(Value(0x106), 0) == 30 && Model.P_CorrTEMP_SuAirIn == 3.0, 10, "correction");
                Send(Context(view).CurrentVentilator.SliderCommand, "P_CorrTEMP_SuAirIn", 0.0);
                WaitFor(() => BitConverter.ToInt16(Value(0x106), 0) == 0, 10, "correction back");
            }
            finally { Close(); }
        }

        [Fact]
        public void MicraOthersReadAndSetBrightnessAndBeeper()
        {
            Open("micra");
            try
            {
                var view = Setting<LastVersionUA.Views.Micra.Views.OthersView>(MenuItemType.Others);
                WaitFor(() => Model.P_BRIGHTNESS_SETUP == 80 && Model.P_BEEPER_EN == 1, 10, "brightness and beeper read");
                // A turn to 0.625 of the sweep (300 degrees) must leave 50 at code 0x400 while the
                // model reports 70.
                Turn(view.FindByName<View>("cutWhell"), 0.625);
                WaitFor(() => Value(0x400)[0] == 50, 10, "brightness");
                Assert.Equal(70, (int)Model.P_BRIGHTNESS_SETUP);
                // The switch takes bools: false must write 0 to code 0x401, true must write 1.
                Send(Context(view).CurrentVentilator.SwitchCommand, "P_BEEPER_EN", false);
                WaitFor(() => Value(0x401)[0] == 0 && Model.P_BEEPER_EN == 0, 10, "beeper off");
                Send(Context(view).CurrentVentilator.SwitchCommand, "P_BEEPER_EN", true);
                WaitFor(() => Value(0x401)[0] == 1, 10, "beeper on");
            }
            finally { Close(); }
        }

        [Fact]
        public void MicraAlarmsAreShownAndReset()
        {
            Open("micra");
            // Two code and value pairs, that is, two active alarms, are written before the alarm
            // page opens.
            lock (unit) unit.Table[0x7F] = new byte[] { 5, 1, 7, 2 };
            var answer = HeadlessNavigation.AlertAnswer;
            // Every confirmation is answered yes; the previous answerer is restored in the finally
            // block.
            HeadlessNavigation.AlertAnswer = a => true;
            try
            {
                var view = Setting<LastVersionUA.Views.Micra.Views.AlarmView>(MenuItemType.Allarms);
                var alarms = (LastVersionUA.Views.Micra.ViewModels.AlarmViewModel)Context(view);
                WaitFor(() => alarms.ALARMs.Count == 2 && alarms.ResetButtonIsEnabled, 10, "two alarms");
                // This button must reset the alarms, which leaves every byte of 0x7F at zero.
                Click(view, "getMasterAddedButton1");
                WaitFor(() => Value(0x7F).All(b => b == 0), 10, "alarms reset");
            }
            finally { HeadlessNavigation.AlertAnswer = answer; Close(); }
        }

        [Fact]
        public void AhuAlarmHistoryIsReadPageByPage()
        {
            Open("ahu");
            var answer = HeadlessNavigation.AlertAnswer;
            HeadlessNavigation.AlertAnswer = a => true;
            try
            {
                var view = Setting<LastVersionUA.Views.Micra.Views.AlarmView>(MenuItemType.Allarms);
                var alarms = (LastVersionUA.Views.Micra.ViewModels.AlarmViewModel)Context(view);
                // The unit raises alarms 5 and 12, then 3 as they end: its history keeps all three.
                lock (unit) unit.Table[0x7F] = new byte[] { 5, 1, 12, 2 };
                WaitFor(() => alarms.ALARMs.Count == 2, 10, "two alarms raised");
                lock (unit) unit.Table[0x7F] = new byte[] { 3, 1 };
                WaitFor(() => alarms.ALARMs.Count == 1, 10, "one alarm raised");
                // The history button lists the three alarms in the order the unit raised them.
                Click(view, "Client_Button");
                WaitFor(() => alarms.ALARMs.Count == 3, 10, "three alarms of the history");
                Assert.Equal(new byte[] { 5, 12, 3 }, alarms.ALARMs.Select(a => a.Code));
                // Ten more taps on the history button offer to reset it; the unit empties it.
                for (int i = 0; i < 10; i++) Click(view, "Client_Button");
                // The third byte read from code 0x11C must drop to zero once the unit has emptied
                // its history.
                WaitFor(() => { lock (unit) return unit.Read(0x11C)[2] == 0; }, 10, "history reset at the unit");
                WaitFor(() => alarms.ALARMs.Count == 0, 10, "history emptied on the screen");
            }
            finally { HeadlessNavigation.AlertAnswer = answer; lock (unit) unit.Reset(); Close(); }
        }
        [Fact]
        public void AhuOperatingModeIsChosenFromTheHomeTemperature()
        {
            Open("ahu");
            try
            {
                // Opens the operating-mode chooser; choosing a mode must close it again
                // (ActiveTemperatureCheck false).
                OnMain(() => Head.viewModel.HomeTemperaturView.SendCommand.Execute(null));
                // The value is a double, just as a control would pass it; 2 must reach code 0x0E
                // as 2.
                Send((Command)Head.viewModel.ChangeControlModeCommand, "P_OPERATION_MODE", 2.0);
                WaitFor(() => Value(0x0E)[0] == 2 && Model.P_OPERATION_MODE == 2 && !Head.viewModel.ActiveTemperatureCheck, 10, "mode 2");
                Send((Command)Head.viewModel.ChangeControlModeCommand, "P_OPERATION_MODE", 0.0);
                WaitFor(() => Value(0x0E)[0] == 0, 10, "mode back");
            }
            finally { Close(); }
        }

        [Fact]
        public void AhuTemperatureSettingsAreReadAndWritten()
        {
            Open("ahu");
            try
            {
                var view = Setting<LastVersionUA.Views.AHU.Views.TemperaturView>(MenuItemType.Temperature);
                WaitFor(() => Model.P_MainHeaterMODE == 1, 10, "heater mode read");
                // The parameter's 2 must arrive as 3 at code 0xEE.
                Send(Context(view).CurrentVentilator.SliderCommand, "P_MainHeaterMODE", 2.0);
                WaitFor(() => Value(0xEE)[0] == 3, 10, "heater mode written");
            }
            finally { Close(); }
        }

        [Fact]
        public void AhuSensorsAreRead()
        {
            Open("ahu");
            try
            {
                Setting<LastVersionUA.Views.AHU.Views.SensorsView>(MenuItemType.Sensors);
                WaitFor(() => Model.P_MaxCO2_Int == 2000, 10, "CO2 sensor range read");
            }
            finally { Close(); }
        }

        [Fact]
        public void AhuAirQualitySetPointIsReadAndWritten()
        {
            Open("ahu");
            try
            {
                var air = Setting<LastVersionUA.Views.AHU.Views.AIR_QualityView>(MenuItemType.AIR_Quality);
                WaitFor(() => Model.P_SetCO2 == 800, 10, "CO2 set point read");
                Send(Context(air).CurrentVentilator.SliderCommand, "P_SetCO2", 900.0);
                // The set point must be written as a short: 900 at code 0x1A.
                WaitFor(() => BitConverter.ToInt16(Value(0x1A), 0) == 900, 10, "CO2 set point written");
            }
            finally { Close(); }
        }

        [Fact]
        public void AhuRs485IsReadAndWritten()
        {
            Open("ahu");
            try
            {
                var rs485 = Setting<LastVersionUA.Views.AHU.Views.RS485View>(MenuItemType.RS485Setings);
                WaitFor(() => Model.P_RS485_ADDR == 0 && Model.P_RS485_BAUD != 0, 10, "RS485 read");
                // The parameter's 4 must arrive as 5 at code 0xA5.
                Send(Context(rs485).CurrentVentilator.SliderCommand, "P_RS485_ADDR", 4.0);
                WaitFor(() => Value(0xA5)[0] == 5, 10, "RS485 address written");
            }
            finally { Close(); }
        }

        [Fact]
        public void AhuEthernetIsRead()
        {
            Open("ahu");
            try
            {
                Setting<LastVersionUA.Views.AHU.Views.EthernetView>(MenuItemType.EthernetSetings);
                WaitFor(() => Model.P_SetETHR_IP == "127.0.0.1" && Model.P_ETHR_SubnetMASK == "255.255.255.0" && Model.P_ETHR_DHCP == 1, 10, "Ethernet read");
            }
            finally { Close(); }
        }

        /// <summary>The engineer menu opens with the unit's engineer password only; a wrong one is refused.</summary>
        [Fact]
        public void AhuEngineerPasswordGuardsThePidRegulators()
        {
            Open("ahu");
            try
            {
                var before = Top;
                OnMain(() => before.viewModel.GetSettingsCommand.Execute(null));
                WaitFor(() => Top != before && Top?.viewModel.CurrentContent is LastVersionUA.Views.Device.Views.SettingsView, 10, "settings");
                // The settings page has to have read the engineer password before the entry can
                // check it.
                WaitFor(() => Model.P_ENGINEER_PWD == "1111", 10, "engineer password read");
                var settings = Top;
                // The password entry is found inside the settings page before the engineer item is
                // chosen.
                var entry = OnMain(() => (LastVersionUA.Views.AHU.Views.IngenerPasswordView)Find(settings, e => e is LastVersionUA.Views.AHU.Views.IngenerPasswordView));
                // Choosing the engineer item must not navigate: the same settings page stays on
                // top, waiting for the password.
                Item<LastVersionUA.Views.Device.Views.SettingsView>(MenuItemType.IngenerMenu);
                Assert.Same(settings, Top);
                int shown = Dialogs;
                // A wrong password must bring up one more dialog and leave the settings page in
                // place.
                OnMain(() => entry.MainEntry.Text = "1234");
                OnMain(() => entry.MainEntry.ReturnCommand.Execute(null));
                WaitFor(() => Dialogs > shown, 10, "refused");
                Assert.Same(settings, Top);
                // The right password must open a new settings page, the engineer menu.
                OnMain(() => entry.MainEntry.Text = "1111");
                OnMain(() => entry.MainEntry.ReturnCommand.Execute(null));
                WaitFor(() => Top != settings && Top?.viewModel.CurrentContent is LastVersionUA.Views.Device.Views.SettingsView, 10, "engineer menu");
                var pid = Item<LastVersionUA.Views.AHU.Views.PIDRegulatorView>(MenuItemType.PIDRegulator);
                var vm = (LastVersionUA.Views.AHU.ViewModels.PIDRegulatorViewModel)Context(pid);
                // Clicking the label with the P_RH_Kp resource must open its editor.
                OnMain(() => vm.OnLabelClickCommand.Execute(Application.Current.Resources["P_RH_Kp"]));
                Assert.True(vm.EditEnable);
                OnMain(() =>
                {
                    // 25 entered and confirmed with OK must reach code 0xBE as a short.
                    vm.editPropertyView.CustomEntry.Text = "25";
                    ((IButtonController)Find(vm.editPropertyView, e => e is Button b && b.Text == "OK")).SendClicked();
                });
                WaitFor(() => BitConverter.ToInt16(Value(0xBE), 0) == 25, 10, "Kp written");
            }
            finally { Close(); }
        }
        /// <summary>From the firmware page to the cloud's newer image, sent to the unit packet by packet.</summary>
        static string UpdateFirmware(Action beforeSending)
        {
            var firmware = Setting<LastVersionUA.Views.Device.Views.FirmwareView>(MenuItemType.Firmware);
            // The first two bytes of 0x86 are the unit's main and patch version; the cloud's last
            // release is the one expected on offer.
            var (version, newest) = (Value(0x86), TestProgram.Cloud.Releases.Last());
            WaitFor(() => Model.P_VerMAIN_FMW.Item1 == version[0] && Model.P_VerMAIN_FMW.Item2 == version[1], 10, "unit's firmware version");
            var onMain = new System.Collections.Generic.List<bool>(); // the history list's changes, whether each came on the main thread
            // The click and the subscription to the history list share one main-thread call, so
            // the list's changes made while it fills are recorded.
            OnMain(() => { ((IButtonController)Find(firmware, e => e is Button)).SendClicked(); ((LastVersionUA.Views.AHU.Views.FirmwareHistoryView)Top.viewModel.CurrentContent)
                .FMVList.CollectionChanged += (s, e) => { lock (onMain) onMain.Add(Xamarin.Essentials.MainThread.IsMainThread); }; });
            var history = (LastVersionUA.Views.AHU.Views.FirmwareHistoryView)Top.viewModel.CurrentContent;
            var vm = (LastVersionUA.Views.AHU.ViewModels.FirmwareHistoryViewModel)Context(history);
            // Waits until an update is offered, the history lists every cloud release and the
            // offer shows the newest as main.patch.
            WaitFor(() => vm.UpdateFirmvareIsTrue && OnMain(() => history.FindByName<ListView>("FMWList").ItemsSource.Cast<string>().Count()) == TestProgram.Cloud.Releases.Count
                && OnMain(() => Find(history.FindByName<View>("newVersionFirmwareView"), e => e is Label l && l.Text == $"{newest.Main}.{newest.Patch}")) != null, 10, "newer firmware, its version and history");
            lock (onMain) Assert.True(onMain.Count > 0 && onMain.All(m => m), "the history list changed off the main thread");
            // Only the enabled "Update firmware" button is clicked; it must open the confirmation
            // view.
            OnMain(() => ((IButtonController)Find(history, e => e is Button b && b.IsEnabled && b.Text == "Update firmware")).SendClicked());
            Assert.True(vm.UpdateFMVViewIsVisible);
            // The hook runs before the confirmation, so a test can change the unit or the cloud
            // link just before the packets go out.
            beforeSending();
            int shown = Dialogs;
            OnMain(() => ((IButtonController)Find(history.FindByName<View>("updateFMVView"), e => e is Button b && b.Text == "Yes")).SendClicked());
            Assert.True(vm.DownloadFMW);
            // The update's result comes as a new dialog within 60 s; its text is returned for the
            // caller to check.
            WaitFor(() => Dialogs > shown, 60, "update result");
            WaitFor(() => !vm.DownloadFMW, 10, "download view closed");
            return LastDialog;
        }

        [Fact]
        public void AhuFirmwareIsUpdatedThroughTheCloud()
        {
            Open("ahu");
            // A unit at 1.2 is offered release 2.1 (main.patch) and reports it once updated.
            var release = new global::Cloud.CloudServer.Release { DeviceType = -1, Main = 2, Patch = 1, Notes = "Firmware 2.1" };
            // Only the first two bytes change, to version 1.2; the rest of 0x86 is kept.
            lock (unit) unit.Table[0x86] = new byte[] { 1, 2 }.Concat(unit.Table[0x86].Skip(2)).ToArray();
            // The release is removed again in the finally block, so other tests see the cloud's
            // own releases only.
            TestProgram.Cloud.Releases.Add(release);
            try
            {
                Assert.Contains("The firmware was updated", UpdateFirmware(() => { }));
                Assert.Equal(new byte[] { 2, 1 }, Value(0x86).Take(2));
                Back();
                // The firmware page's label carries a leading space before the version.
                WaitFor(() => Model.P_VerMAIN_FMW_Version == "2.1" && OnMain(() => Find(Top, e => e is Label l && l.Text == " 2.1")) != null, 10, "version 2.1 on the firmware page");
            }
            finally { TestProgram.Cloud.Releases.Remove(release); Close(); }
        }

        /// <summary>A packet the unit reports damaged (CRC error) is sent again, with the one before it.</summary>
        [Fact]
        public void AhuFirmwarePacketWithCrcErrorIsSentAgain()
        {
            Open("ahu");
            try
            {
                // Packet 5 is reported damaged once; the unit sets DamagedPacket back to -1 once
                // that packet has been resent.
                Assert.Contains("The firmware was updated", UpdateFirmware(() => unit.DamagedPacket = 5));
                Assert.Equal(-1, unit.DamagedPacket);
                // After this successful update the patch byte is 4.
                Assert.Equal(4, Value(0x86)[1]);
            }
            finally { unit.DamagedPacket = -1; Close(); }
        }

        [Fact]
        public void AhuFirmwareUpdateReportsADownloadThatFails()
        {
            Open("ahu");
            var link = LastVersionUA.Services.CloudWorker.ServerLink;
            try
            {
                // Nothing can be downloaded from port 1 on the loopback address; the link is
                // restored in the finally block.
                Assert.Contains("The update failed", UpdateFirmware(() => LastVersionUA.Services.CloudWorker.ServerLink = "http://127.0.0.1:1/BL_Universal/"));
                // After a failed update the patch byte is 3, where the successful update left 4.
                Assert.Equal(3, Value(0x86)[1]);
            }
            finally { LastVersionUA.Services.CloudWorker.ServerLink = link; Close(); }
        }

        [Fact]
        public void AhuFirmwareUpdateFailsWhenTheUnitStopsAnswering()
        {
            Open("ahu");
            try
            {
                // The unit stops answering only from the confirmation on, so the page has already
                // read the firmware version before that.
                Assert.Contains("The update failed", UpdateFirmware(() => unit.Silent = true));
                Assert.Equal(3, Value(0x86)[1]);
            }
            finally { unit.Silent = false; Close(); }
        }
    }
}
