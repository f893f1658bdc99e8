using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LastVersionUA;
using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.Views;
using Tests.App;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests.Head
{
    [Collection("Program")]
    public class StartTests
    {
        /// <summary>The launcher starts the splash, which starts MainActivity: the shell shows the device list first (no device chosen yet).</summary>
        [Fact]
        public void ProgramStartsOnTheShellWithItsFivePages()
        {
            var shell = Assert.IsType<MainShellPage>(TestProgram.Start().MainPage);
            var pages = TestProgram.OnMain(() =>
                shell.Items.Select(item => ((IShellContentController)item.CurrentItem.CurrentItem).Page.GetType()).ToList());
            Assert.Equal(new[] { typeof(BaseDevicePage), typeof(DeviceListPage), typeof(AccountPage), typeof(LanguagePage), typeof(AboutPage) }, pages);
            Assert.IsType<DeviceListPage>(TestProgram.FirstShown);
        }

        /// <summary>
        /// A device file saved in the app's folder is read by the app's start-up loading into the
        /// device list. The file is written and loaded again here, as other tests may have deleted
        /// the device since the start.
        /// </summary>
        [Fact]
        public void SavedDeviceIsInTheDeviceList()
        {
            var app = (global::LastVersionUA.App)TestProgram.Start();
            File.WriteAllText(Path.Combine(TestProgram.Folder, "files", TestProgram.SavedDeviceId + ".ini"),
                $"Name={TestProgram.SavedDeviceName}\nId={TestProgram.SavedDeviceId}\nDevicePWD=1111\nIp=127.0.0.1\nGroup=VentoGroup\n" +
                "DeviceType=Vento\nUpdateType=AddLocal\nInAccountAdded=False\nIsSelected=False\n");
            TestProgram.OnMain(() => app.StartedUpdateDevices());
            TestProgram.WaitFor(() => TestProgram.OnMain(() =>
                DeviceListPage.Current.viewModel.Items.Any(d => d.Id == TestProgram.SavedDeviceId && d.Name == TestProgram.SavedDeviceName)), what: "the saved device");
        }
    }

    /// <summary>The app's Wi-Fi service (through the head's Android service) on the stand-in radio.</summary>
    [Collection("Program")]
    public class WiFiTests
    {
        private static LastVersionUA.Services.WiFiManager WiFi => global::LastVersionUA.App.WiFiManager;

        private static WiFiNetwork SetupMode(string password) =>
            new WiFiNetwork { Ssid = "Setup mode", Password = password, TypeAuthentification = TypeAuthentification.WPA2 };

        [Fact]
        public async Task ScanListsTheNetworksInRange()
        {
            TestProgram.Start();
            var networks = await WiFi.GetWiFiNetworksAsync();
            Assert.Equal(new[] { "FAN: " + TestProgram.SetupUnitId, "Home", "Setup mode" }, networks.Select(n => n.Ssid).OrderBy(s => s));
            Assert.All(networks, n => Assert.Equal(TypeAuthentification.WPA2, n.TypeAuthentification));
        }

        [Fact]
        public async Task WrongPasswordFailsAndThePhoneStaysOnItsNetwork()
        {
            TestProgram.Start();
            Assert.False(await WiFi.ConnectToNetworkAsync(SetupMode("22222222")));
            Assert.Equal("Home", WiFi.GetCurrentNetwork().Ssid);
        }

        [Fact]
        public async Task RightPasswordJoinsAndLeavingReturnsHome()
        {
            TestProgram.Start();
            Assert.True(await WiFi.ConnectToNetworkAsync(SetupMode("11111111")));
            Assert.Equal("Setup mode", WiFi.GetCurrentNetwork().Ssid);
            Assert.True(WiFi.DisconectWhithCurrentNetwork("Setup mode"));
            Assert.Equal("Home", WiFi.GetCurrentNetwork().Ssid);
            // The connector's watch notices the network is gone and lets go of it.
            TestProgram.WaitFor(() => PriraVel.WiFiConnector.CancelActivated, what: "the connector to let go");
        }
    }
}
