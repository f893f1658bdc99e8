using System;
using System.Collections.Generic;
using System.Linq;
using LastVersionUA.Models;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Groups = global::IxleNo.AddedDevice.Groups;
using MenuItemType = LastVersionUA.Views.Vento.ViewModels.MenuItemType;
using SettingsView = LastVersionUA.Views.Device.Views.SettingsView;

namespace Tests.App
{
    /// <summary>Vento and Breezy settings pages, each opened from the settings menu of the unit chosen in the device list.</summary>
    [Collection("Program")]
    public class VentoSettingsTests
    {
        static Units.Unit Unit(string family) => TestProgram.Units.Units.First(u => u.Family == family);

        /// <summary>Chooses the unit as the device list does and waits for its head page to hear from it.</summary>
        static Units.Unit Choose(string family)
        {
            TestProgram.StartSettled(60);
            var unit = Unit(family);
            var cv = BaseModelDevice.currentVentilator;
            var dvm = new DeviceViewModel(new DeviceModel { Group = family == "vento" ? Groups.VentoGroup : Groups.BreezyGroup,
                DeviceType = (global::IxleNo.Device.TypeDevice)unit.Type, Id = unit.Id, Name = family, Ip = "127.0.0.1", DevicePWD = unit.Password });
            // The program's own start (its search for a unit) may still switch devices: choose again until the choice holds.
            for (int i = 0; i < 5 && !(cv.Id == unit.Id && cv.Connection && (int)cv.DeviceType == unit.Type); i++)
            {
                TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.AddItemAsync(dvm)).Wait();
                TestProgram.OnMain(() => DeviceListPage.Current.GetInHeadPageAsync(dvm)).Wait();
                System.Threading.Thread.Sleep(1000);
            }
            TestProgram.WaitFor(() => cv.Id == unit.Id && cv.Connection, what: family + " chosen and answering");
            return unit;
        }

        /// <summary>Chooses the unit, opens the settings menu and the item as a tap does; returns the item's view.</summary>
        internal static T Open<T>(string family, MenuItemType item) where T : View
        {
            Choose(family);
            TestProgram.OnMain(() => BaseModelDevice.StartedPage.viewModel.GetSettingsCommand.Execute(null));
            var menu = (SettingsView)WaitPage("SettingsView").viewModel.CurrentContent;
            TestProgram.WaitFor(() => menu.viewModel.MenuItems.Any(m => m.Id == item), what: item + " in the menu");
            TestProgram.OnMain(() =>
            {
                menu.viewModel.MenuItemSelected.Execute(menu.viewModel.MenuItems.First(m => m.Id == item));
                menu.viewModel.NextPageCommand.Execute(null);
            });
            var view = (T)(object)WaitPage(typeof(T).Name).viewModel.CurrentContent;
            // The page asks its parameters once it shows; a write sent before that would be replaced.
            System.Threading.Thread.Sleep(500);
            TestProgram.WaitFor(() => !BaseModelDevice.FlagSendParametrs, what: "the page's first read sent");
            return view;
        }

        internal static BaseDevicePage WaitPage(string name)
        {
            BaseDevicePage page = null;
            TestProgram.WaitFor(() => (page = TestProgram.OnMain(() => Shell.Current.Navigation.NavigationStack.LastOrDefault() as BaseDevicePage))?.viewModel.NamePage == name, what: name);
            return page;
        }

        /// <summary>Back to the head page, the unit deleted from the list (the universal device is chosen again), as the tests found the program.</summary>
        static void Close(string family)
        {
            HeadlessNavigation.AlertAnswer = args => false;
            TestProgram.OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
            var items = LastVersionUA.App.DeviceControler.Items.Where(d => d.Id == Unit(family).Id).ToList();
            TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.RemoveItemsAsync(items)).Wait();
        }

        static IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
        static string Texts(View v) => TestProgram.OnMain(() => string.Join("|", Tree(v).OfType<Label>().Select(l => l.Text)));

        /// <summary>Runs a private event handler of a view on the main thread, as its control would.</summary>
        static void Raise(object view, string handler, object args = null) => TestProgram.OnMain(() =>
            view.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new[] { null, args ?? EventArgs.Empty }));
        static void Accept() => HeadlessNavigation.AlertAnswer = args => true;

        [Fact]
        public void FilterTimerShownAndReset()
        {
            var unit = Unit("vento");
            unit.Table[0x64] = new byte[] { 7, 12, 85 };
            var view = Open<LastVersionUA.Views.Vento.Views.FilterView>("vento", MenuItemType.Filter);
            TestProgram.WaitFor(() => Texts(view).Contains("85|"), what: "filter days");
            Accept();
            TestProgram.OnMain(() => ((IButtonController)Tree(view).OfType<Button>().First()).SendClicked());
            TestProgram.WaitFor(() => unit.Table[0x64].SequenceEqual(new byte[] { 0, 0, 90 }), what: "filter reset");
            Close("vento");
        }

        [Fact]
        public void WrongPasswordShownOnSettingsPageAndWriteRefused()
        {
            var unit = Unit("vento");
            unit.Table[0x64] = new byte[] { 0, 12, 85 };
            var view = Open<LastVersionUA.Views.Vento.Views.FilterView>("vento", MenuItemType.Filter);
            var page = (BaseDevicePage)TestProgram.OnMain(() => Shell.Current.Navigation.NavigationStack.Last());
            unit.Password = "9999";
            TestProgram.WaitFor(() => page.viewModel.PWDNotTrueView, what: "wrong-password view");
            Accept();
            TestProgram.OnMain(() => ((IButtonController)Tree(view).OfType<Button>().First()).SendClicked());
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(new byte[] { 0, 12, 85 }, unit.Table[0x64]);
            unit.Password = "1111";
            TestProgram.WaitFor(() => !page.viewModel.PWDNotTrueView, what: "wrong-password view gone");
            Close("vento");
        }

        [Fact]
        public void FactoryResetRestoresUnitValues()
        {
            var unit = Unit("vento");
            unit.Table[0x19] = new byte[] { 75 };
            var view = Open<LastVersionUA.Views.Vento.Views.FactorySettingsView>("vento", MenuItemType.FactorySettings);
            HeadlessNavigation.AlertAnswer = args => false; // not what a test that stopped before its Close left
            Raise(view, "Button_Clicked");
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(75, unit.Table[0x19][0]); // the user said No
            Accept();
            Raise(view, "Button_Clicked");
            TestProgram.WaitFor(() => unit.Table[0x19][0] == 60, what: "factory values");
            Close("vento");
        }

        [Fact]
        public void UnitClockSetFromPhone()
        {
            var unit = Unit("vento");
            unit.Write(0x6F, new byte[] { 0, 0, (byte)((DateTime.Now.Hour + 6) % 24) });
            var view = Open<LastVersionUA.Views.Device.Views.DateTimeView>("vento", MenuItemType.DateTime);
            Accept();
            Raise(view, "getMasterAddedButton_Clicked");
            TestProgram.WaitFor(() => Math.Abs((unit.Read(0x6F)[2] * 60 + unit.Read(0x6F)[1]) - (DateTime.Now.Hour * 60 + DateTime.Now.Minute)) <= 1, what: "unit clock");
            Close("vento");
        }

        static void Focus(VisualElement v, bool on) => TestProgram.OnMain(() => ((IVisualElementController)v).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, on));

        [Fact]
        public void NightTimerWritten()
        {
            var unit = Unit("vento");
            var view = Open<LastVersionUA.Views.Vento.Views.TimersView>("vento", MenuItemType.Timers);
            var picker = view.FindByName<TimePicker>("NightTimerPicker");
            TestProgram.WaitFor(() => TestProgram.OnMain(() => picker.Time) == new TimeSpan(8, 0, 0), what: "night timer shown");
            Accept();
            Focus(picker, true);
            TestProgram.OnMain(() => picker.Time = new TimeSpan(7, 45, 0));
            Focus(picker, false);
            TestProgram.WaitFor(() => unit.Table[0x302].SequenceEqual(new byte[] { 45, 7 }), what: "night timer written");
            Close("vento");
        }

        [Fact]
        public void WeekScheduleReadAndWritten()
        {
            var unit = Unit("vento");
            unit.Write(0x77, new byte[] { 1, 2, 3, 16, 0, 12 }); // Monday's period 2 at 16 degrees
            var view = Open<LastVersionUA.Views.Vento.Views.TimetableView>("vento", MenuItemType.Timetable);
            TimePicker End(int n) => view.FindByName<TimePicker>($"End{n}_TimePicker");
            TestProgram.WaitFor(() => TestProgram.OnMain(() => End(1).Time == new TimeSpan(6, 0, 0) && view.FindByName<Picker>("End1_Picker").SelectedIndex == 2), what: "Monday's periods shown");
            TestProgram.OnMain(() => End(2).Time = new TimeSpan(14, 30, 0));
            Accept();
            Raise(view, "Button_Clicked_1");
            TestProgram.WaitFor(() => unit.Read(0x77, new byte[] { 1, 2 }) is var p && p[2] == 3 && p[3] == 16 && p[4] == 30 && p[5] == 14, what: "period 2 written, its temperature kept");
            Close("vento");
        }

        [Fact]
        public void SensorThresholdsWritten()
        {
            var unit = Unit("vento");
            unit.Table[0x19] = new byte[] { 70 };
            unit.Table[0xB8] = new byte[] { 30 };
            var view = Open<LastVersionUA.Views.Vento.Views.SensorsView>("vento", MenuItemType.Sensors);
            var sliders = TestProgram.OnMain(() => Tree(view).OfType<Slider>().ToList());
            // The unit's thresholds shown: humidity 70 % as 70 - 40, 10 V sensor 30 % as 30 - 5.
            TestProgram.WaitFor(() => TestProgram.OnMain(() => sliders[0].Value == 30 && sliders[1].Value == 25), what: "thresholds read");
            // A drag on each slider: humidity 25 + 40 %, 10 V sensor 45 + 5 %.
            foreach (var (slider, value, code, sent) in new[] { (sliders[0], 25, 0x19, 65), (sliders[1], 45, 0xB8, 50) })
            {
                TestProgram.OnMain(() => { ((ISliderController)slider).SendDragStarted(); slider.Value = value; ((ISliderController)slider).SendDragCompleted(); });
                TestProgram.WaitFor(() => unit.Table[(ushort)code][0] == sent, what: "threshold " + code);
            }
            // The humidity sensor's switch sends 2: the unit switches it off, and on again.
            foreach (var on in new[] { 0, 1 })
            {
                TestProgram.OnMain(() => { var label = Tree(view).OfType<Label>().First(l => l.Text.StartsWith("P_IntRH_CTRL")); label.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(label); });
                TestProgram.WaitFor(() => unit.Table[0x0F][0] == on && Texts(view).Contains("P_IntRH_CTRL: " + on), what: "humidity switch " + on);
            }
            Close("vento");
        }

        [Fact]
        public void NewUnitPasswordTakenByUnitAndApp()
        {
            var unit = Unit("vento");
            var view = Open<LastVersionUA.Vento.Views.NewPasswordDeviceView>("vento", MenuItemType.NewPasswordDevice);
            var entries = new[] { "PasswordEntry", "ForgotPasswordEntry" }.Select(n => view.FindByName<LastVersionUA.Views.ContentViews.MainEntryView>(n).MainCustomEntry).ToArray();
            var vm = (LastVersionUA.ViewModels.NewPasswordDeviceViewModel)view.BindingContext;
            string dialog = null;
            Action<string> shown = t => dialog = t;
            HeadlessNavigation.DialogShown += shown;
            Accept();
            void Enter(string pwd, string confirm) => TestProgram.OnMain(() => { dialog = null; entries[0].Text = pwd; entries[1].Text = confirm; vm.RetCommand.Execute(null); });
            Enter("2222", "2223");
            TestProgram.WaitFor(() => dialog != null, what: "mismatch alert");
            Assert.Equal("1111", unit.Password);
            // The new password, and back to the old one the same way.
            foreach (var pwd in new[] { "2222", "1111" })
            {
                Enter(pwd, pwd);
                TestProgram.WaitFor(() => unit.Password == pwd && BaseModelDevice.currentVentilator.DevicePWD == pwd && dialog != null, 40, "password " + pwd);
                Assert.True(BaseModelDevice.currentVentilator.Connection);
            }
            HeadlessNavigation.DialogShown -= shown;
            Close("vento");
        }

        [Fact]
        public void SpeedSettingsWrittenAndResetToDefault()
        {
            var unit = Unit("vento");
            var view = Open<LastVersionUA.Views.Vento.Views.ConsumptionView>("vento", MenuItemType.Consumption);
            var slider = view.FindByName<Slider>("SuSPEED1");
            TestProgram.WaitFor(() => TestProgram.OnMain(() => slider.Value) > 0, what: "speed 1 shown");
            TestProgram.OnMain(() => { ((ISliderController)slider).SendDragStarted(); slider.Value = 40; ((ISliderController)slider).SendDragCompleted(); });
            TestProgram.WaitFor(() => Math.Abs(unit.Table[0x3A][0] - 102) <= 1, what: "speed 1 written as 40 % of 255");
            Accept();
            Raise(view, "Button_Clicked");
            TestProgram.WaitFor(() => unit.Table[0x3A][0] == 80, what: "the unit's default speed 1 back");
            Close("vento");
        }

        [Fact]
        public void FirmwareVersionShown()
        {
            var view = Open<LastVersionUA.Views.Device.Views.FirmwareView>("vento", MenuItemType.Firmware);
            TestProgram.WaitFor(() => Texts(view).Contains("15.06.2024"), what: "firmware date");
            Close("vento");
        }

        [Fact]
        public void BreezyAirQualityHistoryCharted()
        {
            var unit = Unit("breezy");
            unit.Table[0x27] = BitConverter.GetBytes((short)777); // the CO2 the unit reads now: its history's newest entry
            Choose("breezy");
            var history = LastVersionUA.Views.Vento.ViewModels.Breezy.BaseViewModelBreezy.currentVentilator.ChartList;
            TestProgram.WaitFor(() => history.Elements.Count >= 24, 30, "the unit's 24 hourly entries");
            var start = (LastVersionUA.Views.Vento.Views.StartView)BaseModelDevice.StartedPage.viewModel.CurrentContent;
            // Swiping to the CO2 panel builds its chart from the history.
            LastVersionUA.Views.AHU.Views.MicrochartView Co2() => TestProgram.OnMain(() => start.viewModel.CaroselViewList.OfType<LastVersionUA.Views.AHU.Views.MicrochartView>().FirstOrDefault(c => c.ChartValType == "CO2, ppm"));
            TestProgram.WaitFor(() => Co2() != null, what: "CO2 panel");
            var panel = Co2();
            // A swipe makes the panel the carousel's current item.
            TestProgram.OnMain(() => start.FindByName<CarouselView>("Items_CarouselView").CurrentItem = panel);
            // The unit's CO2 now (777 ppm, not its VOC of 30) is the newest point of the hour's chart.
            TestProgram.WaitFor(() => Co2().Chart?.Entries.Any(e => e.Value == 777) == true, 90, "CO2 chart entries");
            // The Day button: a bar an hour for the last 24 hours, the newest (this hour's entry) last.
            TestProgram.WaitFor(() => history.Elements.Count >= 24 && history.IsDayDataLoaded, 90, "the day's history");
            var day = (Button)((Grid)((StackLayout)Co2().Content).Children[3]).Children[1];
            TestProgram.OnMain(() => day.SendClicked());
            TestProgram.WaitFor(() => Co2().Chart?.Entries.Count() == 24 && Co2().Chart.Entries.Last().Value == 777, 60, "the day's newest bar");
            unit.Table[0x27] = BitConverter.GetBytes((short)650);
            Close("breezy");
        }

        /// <summary>Sends a write as its control does, again every 3 s until the unit has it: the Breezy start page and its chart history's reads share the program's one command slot and may replace a write before it goes out.</summary>
        static void Write(Action send, Func<bool> written, string what)
        {
            var next = DateTime.MinValue;
            TestProgram.WaitFor(() => { if (written()) return true; if (DateTime.UtcNow > next) { TestProgram.OnMain(send); next = DateTime.UtcNow.AddSeconds(3); } return false; }, 20, what);
        }

        [Fact]
        public void BreezyDisplayAndBattery()
        {
            var unit = Unit("breezy");
            unit.Table[0x24] = BitConverter.GetBytes((short)3700);
            unit.Table[0x406] = new byte[] { 1 };
            var view = Open<LastVersionUA.Views.Vento.Views.Breezy.DeviceScreenView>("breezy", MenuItemType.DeviceScreen);
            // The page shows the unit's temperature sensor (1) and time in standby (1); a tap on the second one writes 2.
            foreach (var (group, code) in new[] { ("P_DisplayTempSensor", 0x403), ("P_DisplayTimeInStandby", 0x406) })
            {
                RadioButton Radio(int n) => view.FindByName<RadioButton>(group + "_RadioButton_" + n);
                TestProgram.WaitFor(() => TestProgram.OnMain(() => Radio(1).IsChecked && !Radio(2).IsChecked), what: "the unit's " + group + " shown");
                Write(() => ((TapGestureRecognizer)Radio(2).GestureRecognizers[0]).SendTapped(Radio(2)), () => unit.Table[(ushort)code][0] == 2, group + " written");
                TestProgram.WaitFor(() => TestProgram.OnMain(() => Radio(2).IsChecked && !Radio(1).IsChecked), what: "the new " + group + " shown");
            }
            // The dimmer switch shows the unit's mode (on) and a toggle turns it off (again from on where a retry is needed).
            var dimmer = view.FindByName<Switch>("p_BRIGHTNESS_MODE_Switch");
            TestProgram.WaitFor(() => TestProgram.OnMain(() => dimmer.IsToggled), what: "the unit's dimmer mode shown");
            Write(() => { dimmer.IsToggled = true; dimmer.IsToggled = false; }, () => unit.Table[0x402][0] == 0, "dimmer mode written");
            TestProgram.OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
            var start = (LastVersionUA.Views.Vento.Views.StartView)BaseModelDevice.StartedPage.viewModel.CurrentContent;
            LastVersionUA.Views.Vento.Views.BatteryView battery = null;
            TestProgram.WaitFor(() => (battery = TestProgram.OnMain(() => start.viewModel.CaroselViewList.OfType<LastVersionUA.Views.Vento.Views.BatteryView>().FirstOrDefault())) != null, what: "battery panel");
            TestProgram.WaitFor(() => TestProgram.OnMain(() => ((Label)battery.Content).Text) == string.Format("{0:0.0} V", 3.7), what: "the unit's battery voltage");
            // A tap sends the opposite of the value the program last heard for 0x68 (the start page does not read it): the unit is given that value first; a second tap switches it back.
            var heard = (global::IxleNo.ParametrInterfaces.ParametrInterfaceCreator.IP_TEMP_CTRL)LastVersionUA.Views.Vento.ViewModels.Breezy.BaseViewModelBreezy.currentVentilator;
            var was = unit.Table[0x68];
            var known = heard.P_TEMP_CTRL;
            unit.Table[0x68] = new[] { known };
            foreach (var expected in new[] { 1 - known, known })
                Write(() => ((TapGestureRecognizer)battery.GestureRecognizers[0]).Command.Execute(null), () => unit.Table[0x68][0] == expected && heard.P_TEMP_CTRL == expected, "battery panel's switch written as " + expected);
            unit.Table[0x68] = was;
            unit.Table[0x403] = new byte[] { 1 };
            unit.Table[0x406] = new byte[] { 5 };
            unit.Table[0x402] = new byte[] { 1 };
            unit.Table[0x24] = BitConverter.GetBytes((short)3000);
            Close("breezy");
        }
    }
}
