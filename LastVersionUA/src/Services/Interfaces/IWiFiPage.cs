/*
 * Page contract exposing a settable WiFiFormView content view.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.Views.ContentViews;

namespace LastVersionUA.Services.Interfaces
{
    public interface IWiFiPage
    {
        WiFiFormView WiFiFormView { get; set; }
    }
}
