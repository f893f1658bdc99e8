/*
 * Contract with one method, CheckVersion, that returns an integer.
 */
namespace LastVersionUA.Services.Interfaces
{
    public interface ISystemPlatform
    {
        int CheckVersion();
    }
}
