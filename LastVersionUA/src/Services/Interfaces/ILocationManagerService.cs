/*
 * Requests location asynchronously and reports synchronously whether location is enabled.
 */
using System.Threading.Tasks;

namespace LastVersionUA.Services.Interfaces
{
    public interface ILocationManagerService
    {
        Task<bool> GetLocationRequest();
        bool IsLocationEnabled();
    }
}
