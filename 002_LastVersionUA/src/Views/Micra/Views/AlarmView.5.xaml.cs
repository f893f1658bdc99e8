using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using IxleNo;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Views.Modbus.Views.Components;
using NLog;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Micra.AppLogic;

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
