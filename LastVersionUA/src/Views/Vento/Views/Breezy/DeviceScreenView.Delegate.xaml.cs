/*
 * Declares a delegate type, nested in the partial DeviceScreenView content view, for callbacks
 * that take a Page and return nothing.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.Vento;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views.Breezy
{
    public partial class DeviceScreenView : ContentView, IVentoView
    {
        public delegate void CallPageUpdateDelegate(Page page);

    }
}
