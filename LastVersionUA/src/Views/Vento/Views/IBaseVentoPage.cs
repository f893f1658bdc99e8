/*
 * Page contract exposing a settable BaseModelDevice view model under the lower-case name
 * viewModel, the same name IPage uses.
 */
using LastVersionUA.Services;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.ContentViews;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.Views
{
    public interface IBaseVentoPage
    {
        BaseModelDevice viewModel { get; set; }
    }
}
