using LastVersionUA.Renderers;
using MeteoApp;
using Xamarin.Forms;
using static MeteoApp.MenuComponent;
using static MeteoApp.Resources.Style.CommonStyle;
using static MeteoApp.ValrirexSDK.ValrirexADC;

namespace LastVersionUA.Views.Vento.Views
{
    public partial class TimersView : ContentView, IVentoView
    {
        #region Delegates
        /// <summary>
        /// Callback signature for asking that the given page be refreshed; the page is passed in by
        /// the caller.
        /// </summary>
        public delegate void CallPageUpdateDelegate(Page page);
        #endregion   
    }
}
