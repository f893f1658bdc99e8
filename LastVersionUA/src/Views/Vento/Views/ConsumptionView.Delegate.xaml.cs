namespace LastVersionUA.Views.Vento.Views
{
    using LastVersionUA.Resources;

    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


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
