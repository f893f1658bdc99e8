/*
 * View contract holding the page that called it and an asynchronous initializer.
 */
using System.Threading.Tasks;

namespace LastVersionUA.Views.Vento.Views
{
    public interface IVentoView
    {
        BaseDevicePage CallPage { get; set; }
        Task InitializeAsync();
    }
}
