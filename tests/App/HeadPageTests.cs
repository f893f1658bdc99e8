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
using Xamarin.Forms;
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
        static DeviceViewModel Open(Units.Unit unit, string password = null, string id = null)
        {
            TestProgram.Start();
            var device = TestProgram.OnMain(() => new DeviceViewModel
            {
                Name = unit.Family + " unit", Id = id ?? unit.Id, DevicePWD = password ?? unit.Password, Ip = "",
                Group = AddedDevice.CheckGroup((TypeDevice)unit.Type), DeviceType = (TypeDevice)unit.Type,
            });
            TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.AddItemAsync(device)).Wait();
            DeviceListPage.Current.GetInHeadPageAsync(device).Wait();
            TestProgram.WaitFor(() => Head.viewModel.CurrentContent is StartView v && v.viewModel.CurrentVentilator.Id == device.Id
                && TestProgram.OnMain(() => Shell.Current.CurrentItem.Route) == "headpage", what: "the unit's start screen");
            return device;
        }

        /// <summary>Removes the device again, the universal device becomes current, the unit gets its factory table.</summary>
        static void Close(DeviceViewModel device, Units.Unit unit)
        {
            TestProgram.OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
            TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.RemoveItemsAsync(new List<DeviceViewModel> { device })).Wait();
            TestProgram.OnMain(() => Shell.Current.GoToAsync("//devicelist")).Wait();
            lock (unit) unit.Reset();
        }

        static byte Value(Units.Unit unit, ushort code)
        {
            lock (unit) return unit.Table[code][0];
        }

        static StartPageViewModel Start => ((StartView)Head.viewModel.CurrentContent).viewModel;

        /// <summary>Runs a command of the start screen and waits until the unit holds the value.</summary>
        static void Press(ICommand command, object parameter, Units.Unit unit, ushort code, byte value)
        {
            TestProgram.WaitFor(() => LastVersionUA.App.ClickControl, what: "the screen to take taps");
            TestProgram.OnMain(() => command.Execute(parameter));
            TestProgram.WaitFor(() => Value(unit, code) == value, what: $"code {code:X} = {value} at the unit");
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
    }
}
