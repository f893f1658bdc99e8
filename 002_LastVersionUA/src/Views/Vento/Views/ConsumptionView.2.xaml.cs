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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsumptionView : ContentView, IVentoView
    {
        /// <summary>
        /// InitializeComponent loads the XAML-compiled layout; named elements from the markup are
        /// null until it has run, so any setup touching them must come after.
        /// </summary>
        public ConsumptionView() => InitializeComponent();

        /// <summary>
        ///Делегат на void(page)
        /// </summary>
        /// <param name="page">обновляемое представление</param>
        public delegate void CallPageUpdateDelegate(BaseDevicePage page);
    }
}
