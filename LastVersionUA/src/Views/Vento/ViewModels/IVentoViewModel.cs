/*
 * Vento view model contract: the temperature members from ITemperatur plus a CurrentVentoViewModel
 * getter. IMicraViewModel redeclares that getter with its own type, so a class implementing it
 * must supply both.
 */
using System.Diagnostics.CodeAnalysis;
using LastVersionUA.Others;
using LastVersionUA.Services;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Settings;
using LastVersionUA.Views.Device.ViewModels;
using IxleNo;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Sockets;
using MenuItemType = LastVersionUA.Views.Vento.ViewModels.MenuItemType;
using NLog;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public interface IVentoViewModel: ITemperatur
    {
        VentoViewModel CurrentVentoViewModel { get; }
    }
}
