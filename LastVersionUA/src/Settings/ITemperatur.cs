
/*
 * Exposes a TemperatureController and the current temperature type as a settable string.
 */
namespace LastVersionUA.Settings
{
    public interface ITemperatur
    {
        TemperatureController TemperatureController { get; }
        string CurrentTemperatureType { get; set; }
    }
}
