/*
 * Adds a nested delegate type to the partial StartView for callbacks that take a Page.
 */
using LastVersionUA.Views.Device.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    public partial class StartView : ContentView,IStandartContentView
    {
        /// <summary>
        /// Handlers get the page and return nothing.
        /// </summary>
        public delegate void CallPageUpdateDelegate(
            Page page);

    }
}
