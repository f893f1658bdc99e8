/*
 * Two view-model contracts. IBaseViewModelDevice exposes the current device view model as
 * CurrentVentilator. IStandartContentView exposes a content view's start-page view model.
 */
using LastVersionUA.Others;
using IxleNo;
using Xamarin.Forms;
using LastVersionUA.Account;
using LastVersionUA.ViewModels;

namespace LastVersionUA.Views.Device.ViewModels
{
    public interface IBaseViewModelDevice
    {
        DeviceViewModel CurrentVentilator { get; }
    }
    public interface IStandartContentView
    {
        LastVersionUA.Views.Vento.ViewModels.IStartPageViewModel viewModel { get; }
    }
}
