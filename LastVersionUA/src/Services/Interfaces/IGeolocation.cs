/*
 * Contract exposing a settable flag named for geolocation access checking.
 */
namespace LastVersionUA.Services.Interfaces
{
    public interface IGeolocation
    {
        bool CheckGeolocationAccces { get; set; }
    }
}
