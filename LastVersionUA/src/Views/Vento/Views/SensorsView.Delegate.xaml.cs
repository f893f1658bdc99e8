/*
 * Adds a nested delegate type to the partial SensorsView, which is a ContentView implementing
 * IVentoView.
 */
using LastVersionUA.Services;
using LastVersionUA.Views.Vento;
using LastVersionUA.Views.Vento.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    public partial class SensorsView : ContentView, IVentoView
    {
        /// <summary>
        /// Any method that takes one Page and returns nothing fits this delegate.
        /// </summary>
        public delegate void CallPageUpdateDelegate(Page page);

    }
}
