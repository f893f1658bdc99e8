// Stands in for Xamarin.Essentials.Permissions: off a phone no one is asked; the status of every
// permission comes from the setting ESSENTIALS_PERMISSION_STATUS (Granted, Denied or Unknown; default Granted).
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Granted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(
                (PermissionStatus)Enum.Parse(typeof(PermissionStatus), Environment.GetEnvironmentVariable("ESSENTIALS_PERMISSION_STATUS") ?? "Granted", true));
        }

        public class LocationWhenInUse : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();
    }
}
