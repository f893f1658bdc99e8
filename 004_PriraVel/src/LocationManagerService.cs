using System.Threading.Tasks;
using LastVersionUA.Services.Interfaces;
using Xamarin.Essentials;

namespace PriraVel
{
    /// <summary>Asks for the location permission that Wi-Fi scans need on Android.</summary>
    public class LocationManagerService : ILocationManagerService
    {
        public async Task<bool> GetLocationRequest()
        {
            return await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;
        }
    }
}
