/*
 * Declares two contracts. One extends the Micra view model contract with a typed AHU view model,
 * and the other holds Wi-Fi IP settings as strings being edited.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using LastVersionUA.Others;
using LastVersionUA.Views.Device.ViewModels;
using IxleNo;
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using Newtonsoft.Json;
using ValueTuple = System.ValueTuple;
using LastVersionUA.Data;
using LastVersionUA.Services;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Renderers;
using Xamarin.Essentials;
using LastVersionUA.Models;
using LastVersionUA.Enums;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Settings;

namespace LastVersionUA.Views.AHU.ViewModels
{
    /// <summary>
    /// Micra view model contract, narrowed to the AHU type.
    /// </summary>
    public interface IAHUViewModel: IMicraViewModel
    {
        /// <summary>
        /// This is typed as AHUViewModel, so callers of this contract get the concrete AHU view
        /// model without a cast.
        /// </summary>
        AHUViewModel CurrentVentoViewModel { get; }
    }
    /// <summary>
    /// Wi-Fi IP settings being edited.
    /// </summary>
    public interface IEditIP
    {
        /// <summary>
        /// All three values are plain strings, so nothing in this contract checks their address
        /// format.
        /// </summary>
        string WIFIIP { get; set; }
        string SubnetMask { get; set; }
        string CurWIGIIP { get; set; }
    }
}
