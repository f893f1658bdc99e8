/*
 * Gives the two separate Android conditions for Wi-Fi scans: the while-in-use location permission,
 * asked for, and the system location switch, read.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using LastVersionUA.Services.Interfaces;
using Xamarin.Essentials;

namespace PriraVel
{
    /// <summary>The location permission and switch that Wi-Fi scans need on Android.</summary>
    public class LocationManagerService : ILocationManagerService
    {
        public async Task<bool> GetLocationRequest()
        {
            // Denied, restricted or unknown all come back as false.
            return await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;
        }

        public bool IsLocationEnabled()
        {
            return ((LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService)).IsLocationEnabled;
        }
    }
}
