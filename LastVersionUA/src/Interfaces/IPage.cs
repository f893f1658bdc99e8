/*
 * Page contract exposing a view model, an awaitable alert taking title, content and button text,
 * and Xamarin.Forms navigation.
 */
using LastVersionUA.ViewModels;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Interfaces
{
    public interface IPage
    {
        IViewModelBase viewModel { get; set; }
        Task DisplayAlert(string titel, string content, string button);
        INavigation Navigation { get; }
    }
}
