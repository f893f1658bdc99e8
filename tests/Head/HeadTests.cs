using System;
using System.Linq;
using System.Threading.Tasks;
using LastVersionUA;
using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests.Head
{
    [Collection("Program")]
    public class StartTests
    {
        /// <summary>Waits up to 10 s for the condition, read on the main thread.</summary>
        internal static async Task<bool> Until(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (await Device.InvokeOnMainThreadAsync(condition)) return true;
                await Task.Delay(100);
            }
            return false;
        }

        /// <summary>The launcher starts the splash, which starts MainActivity: the shell shows the device list (no device chosen yet).</summary>
        [Fact]
        public async Task ProgramStartsOnTheShellWithItsFivePages()
        {
            var app = Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            var shell = Assert.IsType<MainShellPage>(app.MainPage);
            var pages = await Device.InvokeOnMainThreadAsync(() =>
                shell.Items.Select(item => ((IShellContentController)item.CurrentItem.CurrentItem).Page.GetType()).ToList());
            Assert.Equal(new[] { typeof(BaseDevicePage), typeof(DeviceListPage), typeof(AccountPage), typeof(LanguagePage), typeof(AboutPage) }, pages);
            Assert.True(await Until(() => HeadlessNavigation.Current.ShownPage is DeviceListPage));
        }

        [Fact]
        public async Task SavedDeviceIsInTheDeviceList()
        {
            Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            Assert.True(await Until(() => DeviceListPage.Current.viewModel.Items.Any(d => d.Id == Tests.App.TestProgram.SavedDeviceId && d.Name == Tests.App.TestProgram.SavedDeviceName)));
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
            Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            var networks = await WiFi.GetWiFiNetworksAsync();
            Assert.Equal(new[] { "Home", "Setup mode" }, networks.Select(n => n.Ssid).OrderBy(s => s));
            Assert.All(networks, n => Assert.Equal(TypeAuthentification.WPA2, n.TypeAuthentification));
        }

        [Fact]
        public async Task WrongPasswordFailsAndThePhoneStaysOnItsNetwork()
        {
            Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            Assert.False(await WiFi.ConnectToNetworkAsync(SetupMode("22222222")));
            Assert.Equal("Home", WiFi.GetCurrentNetwork().Ssid);
        }

        [Fact]
        public async Task RightPasswordJoinsAndLeavingReturnsHome()
        {
            Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            Assert.True(await WiFi.ConnectToNetworkAsync(SetupMode("11111111")));
            Assert.Equal("Setup mode", WiFi.GetCurrentNetwork().Ssid);
            Assert.True(WiFi.DisconectWhithCurrentNetwork("Setup mode"));
            Assert.Equal("Home", WiFi.GetCurrentNetwork().Ssid);
            // The connector's watch notices the network is gone and lets go of it.
            Assert.True(await StartTests.Until(() => PriraVel.WiFiConnector.CancelActivated));
        }
    }
}
