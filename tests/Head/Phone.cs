using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Tests.Head
{
    /// <summary>
    /// The phone every test's program runs on (set before any test starts it): an app folder of its
    /// own holding one saved device, and a Wi-Fi radio that hears the home network and a unit's
    /// setup network. Settings already given from outside are kept.
    /// </summary>
    public static class Phone
    {
        public const string SavedDeviceId = "0123456789ABCDEF";
        public const string SavedDeviceName = "Kitchen";

        [ModuleInitializer]
        internal static void Prepare()
        {
            if (Environment.GetEnvironmentVariable("ANDROID_FILES_DIR") == null)
            {
                var folder = Directory.CreateTempSubdirectory("priravel-").FullName;
                File.WriteAllText(Path.Combine(folder, SavedDeviceId + ".ini"),
                    $"Name={SavedDeviceName}\nId={SavedDeviceId}\nDevicePWD=1111\nIp=127.0.0.1\nGroup=VentoGroup\n" +
                    "DeviceType=Vento\nUpdateType=AddLocal\nInAccountAdded=False\nIsSelected=False\n");
                Environment.SetEnvironmentVariable("ANDROID_FILES_DIR", folder);
            }
            if (Environment.GetEnvironmentVariable("ANDROID_WIFI_NETWORKS") == null)
                Environment.SetEnvironmentVariable("ANDROID_WIFI_NETWORKS", "Home:homepass;Setup mode:11111111");
        }
    }
}
