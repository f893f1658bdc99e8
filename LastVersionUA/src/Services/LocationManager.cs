using LastVersionUA.Services.Interfaces;
using Xamarin.Forms;

namespace LastVersionUA.Services
{
    /// <summary>
    /// Answer of the request to turn location on.
    /// </summary>
    public enum LocationStatus
    {
        notDetermined = 0,
        accepted = 1,
        notAccepted = 2
    }

    /// <summary>
    /// Location state from the platform location service.
    /// </summary>
    public static class LocationManager
    {
        public static bool CheckGeolocationIsOnEnabled() => DependencyService.Get<ILocationManagerService>().IsLocationEnabled();
    }
}
