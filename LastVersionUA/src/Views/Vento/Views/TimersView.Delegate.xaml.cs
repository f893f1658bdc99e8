/*
 * Declares, inside the partial TimersView content view, a delegate type for callbacks that receive
 * a Page.
 */
using LastVersionUA.Renderers;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.Views
{
    public partial class TimersView : ContentView, IVentoView
    {
        #region Delegates
        public delegate void CallPageUpdateDelegate(Page page);
        #endregion   
    }
}
