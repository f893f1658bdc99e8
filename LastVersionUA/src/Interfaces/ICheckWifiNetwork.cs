/*
 * Exposes the current Wi-Fi network and a settable status of whether an SSID was found.
 */
using LastVersionUA.ViewModels;

namespace LastVersionUA.Interfaces
{
    public interface ICheckWifiNetwork
    {
        IWiFiNetwork CurNetwork { get; }
        NewPasswordWifiViewModel.SsidIsFindedStatus SsidIsFinded { get; set; }
    }
}
