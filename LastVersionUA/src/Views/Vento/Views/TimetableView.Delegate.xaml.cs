/*
 * Nests in TimetableView a delegate type for void callbacks taking a Xamarin.Forms Page.
 */
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.Views
{
    public partial class TimetableView : ContentView, IVentoView
    {
        public delegate void CallPageUpdateDelegate(Page page);
    }
}
