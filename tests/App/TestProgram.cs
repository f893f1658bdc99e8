using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// The program as the job tests run it: the unit and cloud stand-ins on this machine, then the
    /// program from its launcher, each started once per test run. Job tests that start it belong
    /// to the "Program" collection, so they run one after another.
    /// </summary>
    public static class TestProgram
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "embedded-tests-" + Environment.ProcessId);
        public const string SavedDeviceId = "0123456789ABCDEF";
        public const string SavedDeviceName = "Kitchen";
        /// <summary>The unit the setup-mode test plays on its own access point; its network, once set up, is in range.</summary>
        public const string SetupUnitId = "03000000000000AB";

        [ModuleInitializer]
        internal static void Settings()
        {
            void Set(string name, string value) => Environment.SetEnvironmentVariable(name, value);
            // Free ports of this machine, so test runs side by side don't take each other's.
            int Free(bool udp)
            {
                using var socket = new Socket(AddressFamily.InterNetwork, udp ? SocketType.Dgram : SocketType.Stream, udp ? ProtocolType.Udp : ProtocolType.Tcp);
                socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)socket.LocalEndPoint).Port;
            }
            string units = Free(true).ToString(), http = Free(false).ToString();
            Set("UNITS_PORT", units);
            Set("CLOUD_UNIT", "127.0.0.3:" + units); // units away from the phone's network: only the relay reaches them
            Set("CLOUD_HTTP_PORT", http);
            Set("CLOUD_RELAY_PORT", Free(false).ToString());
            Set("CLOUD_SERVER_LINK", "http://127.0.0.1:" + http + "/BL_Universal/");
            Set("CLOUD_RELAY_HOST", "127.0.0.1");
            var modbus = Free(false).ToString();
            Set("UNITS_MODBUS_PORT", modbus);
            Set("MODBUS_PORT", modbus);
            Set("ESSENTIALS_PREFERENCES_FILE", Path.Combine(Folder, "preferences.json"));
            Set("ESSENTIALS_SECURE_STORAGE_FILE", Path.Combine(Folder, "secure_storage.json"));
            Set("ANDROID_FILES_DIR", Path.Combine(Folder, "files"));
            Set("ANDROID_EXTERNAL_STORAGE", Path.Combine(Folder, "external"));
            Set("ANDROID_WIFI_NETWORKS", "Home:homepass1;Setup mode:11111111;FAN: " + SetupUnitId + ":appass123");
            Set("ANDROID_WIFI_CURRENT", "Home");
            // The phone holds one saved device when the program starts.
            Directory.CreateDirectory(Path.Combine(Folder, "files"));
            File.WriteAllText(Path.Combine(Folder, "files", SavedDeviceId + ".ini"),
                $"Name={SavedDeviceName}\nId={SavedDeviceId}\nDevicePWD=1111\nIp=127.0.0.1\nGroup=VentoGroup\n" +
                "DeviceType=Vento\nUpdateType=AddLocal\nInAccountAdded=False\nIsSelected=False\n");
            foreach (var name in new[] { "IXLENO_BROADCAST_IP", "IXLENO_VENTOOLD_BROADCAST_IP", "IXLENO_VENTOOLD_DEFAULT_IP" })
                Set(name, "127.0.0.1");
            Set("IXLENO_SETUP_DEVICE_IP", "127.0.0.2"); // a unit's own access point: no unit there unless a test starts one
        }

        static readonly Lazy<(global::Units.UnitHost Units, global::Cloud.CloudServer Cloud, global::Cloud.CloudRelay Relay)> standIns = new(() =>
        {
            var units = new global::Units.UnitHost("vento", "breezy", "micra", "ahu", "fan", "ventoold").Start();
            var (cloud, relay) = global::Cloud.CloudStandIn.StartFromSettings();
            return (units, cloud, relay);
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>One unit of each family on 127.0.0.1:UNITS_PORT (vento, breezy, micra, ahu, fan, ventoold).</summary>
        public static global::Units.UnitHost Units => standIns.Value.Units;
        public static global::Cloud.CloudServer Cloud => standIns.Value.Cloud;

        /// <summary>The first page the program showed.</summary>
        public static Xamarin.Forms.Page FirstShown { get; private set; }

        [ModuleInitializer]
        internal static void WatchTheScreen() => Xamarin.Forms.Platform.Android.HeadlessNavigation.PageShown += page => FirstShown ??= page;

        /// <summary>Starts the stand-ins and the program (once) and returns the program's application once it shows a page.</summary>
        public static Xamarin.Forms.Application Start()
        {
            _ = standIns.Value;
            var app = Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            WaitFor(() => FirstShown != null, 60, "the first page");
            return app;
        }

        /// <summary>Starts the program and waits for the device list's first showing to end: it searches for a unit in setup mode
        /// (the searcher's one socket), then checks the stored login (with none, the cloud's answer clears the list).</summary>
        public static void StartSettled(int seconds = 30)
        {
            Start();
            var firstIn = typeof(LastVersionUA.ViewModels.DeviceListPageViewModel).GetField("firsIn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            WaitFor(() => OnMain(() => !(bool)firstIn.GetValue(LastVersionUA.Views.DeviceListPage.Current.viewModel) && !LastVersionUA.Views.DeviceListPage.Current.viewModel.Download), seconds, "the device list's start");
            if (!settled) Thread.Sleep(1000);
            settled = true;
        }
        static bool settled;

        /// <summary>The shell's own head page: pages built apart from the shell (as the page tests do) take BaseModelDevice's page slot.</summary>
        public static LastVersionUA.Views.BaseDevicePage ShellHeadPage() => OnMain(() => (LastVersionUA.Views.BaseDevicePage)((Xamarin.Forms.IShellContentController)
            System.Linq.Enumerable.First(Xamarin.Forms.Shell.Current.Items, i => i.Route == "headpage").CurrentItem.CurrentItem).GetOrCreateContent());

        /// <summary>Runs code on the program's main thread and waits for it.</summary>
        public static T OnMain<T>(Func<T> func) => Xamarin.Forms.Device.InvokeOnMainThreadAsync(func).GetAwaiter().GetResult();
        public static void OnMain(Action action) => Xamarin.Forms.Device.InvokeOnMainThreadAsync(action).GetAwaiter().GetResult();

        /// <summary>Waits until a condition holds, or fails the test after the timeout.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 15, string what = "condition")
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline) throw new TimeoutException("Timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }
    }

    [CollectionDefinition("Program", DisableParallelization = true)]
    public class ProgramCollection { }
}
