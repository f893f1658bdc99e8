namespace LastVersionUA.Views.Vento.Views
{
    using LastVersionUA.Resources;
    using LastVersionUA.Visitors;

    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using static Helpers.Helper;

    /// <summary>
    /// Экран "Потребление энергии".
    /// </summary>
    public partial class ConsumptionView : ContentView, IVentoView
    {
        /// <summary>
        ///Делегат на void(page)
        /// </summary>
        /// <param name="page">обновляемое представление</param>
        public delegate void CallPageUpdateDelegate(BaseDevicePage page);
    }
}
