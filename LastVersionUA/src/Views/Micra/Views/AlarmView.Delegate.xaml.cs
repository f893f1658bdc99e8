using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using IxleNo;
using LastVersionUA.Views.Vento.Views;
using NLog;
using LastVersionUA.Views.Micra.ViewModels;

namespace LastVersionUA.Views.Micra.Views
{
    public partial class AlarmView : ContentView, IVentoView
    {
        #region Делегаты

        /// <summary>
        /// Делегат для обновления страницы для обновления пункта меню "Компоненты".
        /// </summary>
        /// <param name="page">Страница.</param>
        public delegate void CallPageUpdateDelegate(Page page);

        #endregion
    }
}
