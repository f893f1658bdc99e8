using System;
using System.Linq;
using System.Text;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using LastVersionUA.Views.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using MenuItemType = LastVersionUA.Views.Vento.ViewModels.MenuItemType;

namespace Tests.App
{
    /// <summary>The Vento unit's Wi-Fi settings page and the hidden developer console, both reached from the unit's head page.</summary>
    [Collection("Program")]
    public class UnitWiFiTests
    {
        static readonly Units.Unit Vento = TestProgram.Units.Units.First(u => u.Family == "vento");

        /// <summary>Chooses the Vento unit, opens the settings menu and the item as a tap does; returns the item's view.</summary>
        static T Open<T>(MenuItemType item) where T : View => VentoSettingsTests.Open<T>("vento", item);

        static BaseDevicePage WaitPage(string name) => VentoSettingsTests.WaitPage(name);

        /// <summary>Back to the head page, the unit deleted from the list, as the tests found the program.</summary>
        static void Close()
        {
            TestProgram.OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
            var items = LastVersionUA.App.DeviceControler.Items.Where(d => d.Id == Vento.Id).ToList();
            TestProgram.OnMain(() => LastVersionUA.App.DeviceControler.RemoveItemsAsync(items)).Wait();
        }

        /// <summary>Runs a private event handler of a view on the main thread, as its control would.</summary>
        static void Raise(object view, string handler, object args = null) => TestProgram.OnMain(() =>
            view.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new[] { null, args ?? EventArgs.Empty }));

        [Fact]
        public void UnitWiFiSettingsReadEditedAndApplied()
        {
            var saved = new ushort[] { 0x94, 0x96, 0x9C, 0x9D, 0x9E, 0xA0 }.ToDictionary(c => c, c => Vento.Table[c]);
            Vento.Table[0x9C] = new byte[] { 10, 0, 0, 7 };
            Vento.Table[0x9D] = new byte[] { 255, 255, 0, 0 };
            try
            {
                var view = Open<LastVersionUA.Views.Device.Views.WiFiSettingsView>(MenuItemType.WiFiSetings);
                var vm = (LastVersionUA.Views.Vento.ViewModels.WiFiViewModel)view.BindingContext;
                TestProgram.WaitFor(() => vm.ApplyIsEnabled, what: "the unit's Wi-Fi settings read");
                Assert.Equal(("10.0.0.7", "255.255.0.0", "127.0.0.1", "12345678", true), (vm.CurWIGIIP, vm.SubnetMask, vm.WIFIIP, vm.PasswordAccentPoint, vm.ClientEnabled));

                // The address editor opens with the unit's address; an octet over 255 becomes 255, an emptied one 0.
                Raise(view, "IP_Tapped");
                var editor = view.FindByName<LastVersionUA.Views.Vento.Views.EditWiFiIpView>("EditWiFiIp");
                Entry Octet(string name) => editor.FindByName<Entry>(name);
                TestProgram.WaitFor(() => TestProgram.OnMain(() => editor.IsVisible && Octet("IP_Entry4").Text == "7"), what: "address editor shown");
                TestProgram.OnMain(() => Octet("IP_Entry4").Text = "300");
                Assert.Equal("255", TestProgram.OnMain(() => Octet("IP_Entry4").Text));
                TestProgram.OnMain(() => { Octet("IP_Entry4").Text = "9"; Octet("Subnet_Entry3").Text = "255"; Octet("Getaway_Entry4").Text = ""; });
                Raise(editor, "Button_Clicked");
                TestProgram.WaitFor(() => vm.CurWIGIIP == "10.0.0.9" && vm.SubnetMask == "255.255.255.0" && vm.WIFIIP == "127.0.0.0" && !TestProgram.OnMain(() => editor.IsVisible), what: "address taken");

                // Access-point mode with a new password, applied.
                TestProgram.OnMain(() => { vm.ClientEnabled = false; vm.PasswordAccentPoint = "newpass1"; });
                Raise(view, "Apply_Clicked");
                TestProgram.WaitFor(() => Vento.Table[0xA0][0] == 1, what: "settings applied");
                Assert.Equal((2, "newpass1", "10.0.0.9", "255.255.255.0", "127.0.0.0"), (Vento.Table[0x94][0], Encoding.ASCII.GetString(Vento.Table[0x96]),
                    string.Join(".", Vento.Table[0x9C]), string.Join(".", Vento.Table[0x9D]), string.Join(".", Vento.Table[0x9E])));
            }
            finally
            {
                foreach (var kv in saved) Vento.Table[kv.Key] = kv.Value;
                Close();
            }
        }

        [Fact]
        public void DeveloperConsoleShowsPageListAndPacketLog()
        {
            var sensors = Open<LastVersionUA.Views.Vento.Views.SensorsView>(MenuItemType.Sensors);
            DeveloperConsoleView console = null;
            try
            {
                // The hidden gesture: four taps on the unit's type show the console's button.
                for (int i = 0; i < 4; i++) Raise(sensors, "TapGestureRecognizer_Tapped");
                Assert.True(((LastVersionUA.Views.Vento.ViewModels.BaseViewModelVento)sensors.BindingContext).AdminActive);
                Raise(sensors, "TapGestureRecognizer_Tapped_1");
                console = (DeveloperConsoleView)WaitPage("DeveloperConsoleView").viewModel.CurrentContent;
                // It polls the start view's list and logs the unit's replies.
                TestProgram.WaitFor(() => console.Pakets.Count > 0 && console.ReceiveParametrs.StartsWith("[6] | "), what: "received packets logged");
                var picker = TestProgram.OnMain(() => ((StackLayout)console.Content).Children.OfType<Picker>().First());
                TestProgram.OnMain(() => picker.SelectedItem = "WiFiSettingsView");
                Assert.Equal("[185] | [148] | [149] | [150] | [156] | [157] | [158] | ", console.ListParametrPage);
                // Switched to sent packets: the next request reads the chosen page's list.
                console.EnableReceive = false;
                TestProgram.WaitFor(() => console.ReceiveParametrs.Contains("[1] | [185] | [148] | [149] |"), what: "sent packet logged");
            }
            finally
            {
                // The console's handlers on the shared unit model outlive its page: they are taken off again.
                if (console != null)
                {
                    var cv = BaseModelDevice.currentVentilator;
                    cv.PropertyChanged -= (System.ComponentModel.PropertyChangedEventHandler)Delegate.CreateDelegate(typeof(System.ComponentModel.PropertyChangedEventHandler), console, "CurrentVentilator_PropertyChanged");
                    cv.CurrentDevice.SendedPaket -= (Action<byte[], bool>)Delegate.CreateDelegate(typeof(Action<byte[], bool>), console, "CurrentDevice_SendedPaket");
                }
                Close();
            }
        }
    }
}
