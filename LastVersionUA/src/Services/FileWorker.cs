using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxleNo;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.ViewModels;
using NLog;
using Xamarin.Forms;
using static IxleNo.Device;

namespace LastVersionUA.Services
{
    /// <summary>
    /// The saved device list: one .ini file per device (key=value lines) in the app's documents
    /// folder; devices waiting for their cloud delete are saved as RemovedUpdate.
    /// </summary>
    public static class FileWorker
    {
        private static readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();
        private static readonly SemaphoreSlim Lock = new SemaphoreSlim(1, 1);
        private static IFileWorker Files => DependencyService.Get<IFileWorker>();

        /// <summary>
        /// Reads the given device files; a file that cannot be read is logged and skipped.
        /// </summary>
        public static async Task<List<DeviceViewModel>> GetLocaldevicesAsync(IEnumerable<string> names)
        {
            var devices = new List<DeviceViewModel>();
            foreach (var name in names)
            {
                try
                {
                    var values = (await Files.LoadTextAsync(name)).Split('\n').Select(x => x.Trim().Split(new[] { '=' }, 2))
                        .Where(x => x.Length == 2).ToDictionary(x => x[0], x => x[1]);
                    devices.Add(new DeviceViewModel
                    {
                        Name = values["Name"],
                        Id = values["Id"],
                        DevicePWD = values["DevicePWD"],
                        Ip = values["Ip"],
                        Group = (AddedDevice.Groups)Enum.Parse(typeof(AddedDevice.Groups), values["Group"]),
                        DeviceType = (TypeDevice)Enum.Parse(typeof(TypeDevice), values["DeviceType"]),
                        UpdateType = (TypeUpdates)Enum.Parse(typeof(TypeUpdates), values["UpdateType"]),
                        InAccountAdded = bool.Parse(values["InAccountAdded"]),
                        IsSelected = bool.Parse(values["IsSelected"]),
                    });
                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{name}: {ex.Message}");
                }
            }
            return devices;
        }

        /// <summary>
        /// Rewrites the files from DeviceControler's lists; runs one at a time, as list changes
        /// start it in the background.
        /// </summary>
        public static async Task UpdateLocalDeviceList()
        {
            await Lock.WaitAsync();
            try
            {
                foreach (var name in (await Files.GetFilesAsync()).Where(x => x.Contains(".ini")))
                    await Files.DeleteAsync(name);
                foreach (var item in App.DeviceControler.Items.ToList())
                    await Files.SaveTextAsync(item.Id + ".ini", ToIni(item, item.UpdateType));
                foreach (var item in App.DeviceControler.RemoveItems.ToList())
                    await Files.SaveTextAsync(item.Id + ".remove.ini", ToIni(item, TypeUpdates.Remove));
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
            finally
            {
                Lock.Release();
            }
        }

        private static string ToIni(DeviceViewModel item, TypeUpdates updateType)
        {
            return $"Name={item.Name}\nId={item.Id}\nDevicePWD={item.DevicePWD}\nIp={item.Ip}\nGroup={item.Group}\n" +
                $"DeviceType={item.DeviceType}\nUpdateType={updateType}\nInAccountAdded={item.InAccountAdded}\nIsSelected={item.IsSelected}\n";
        }
    }

    /// <summary>
    /// Wi-Fi passwords the user gave, kept in SecureStorage under the network's SSID (read back by
    /// WiFiFormsViewModel).
    /// </summary>
    public static class FileWorkerWiFi
    {
        private static readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public static async void AddWiFi(LastVersionUA.Interfaces.IWiFiNetwork network)
        {
            try
            {
                await Xamarin.Essentials.SecureStorage.SetAsync(network.Ssid, network.Password ?? "");
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
    }
}
