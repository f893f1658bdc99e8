/*
 * Gives the partial AlarmView content view an NLog logger shared by all its instances.
 */
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Microcharts;
using SkiaSharp;
using LastVersionUA.Resources;
using LastVersionUA.Views.Vento.Views;

namespace LastVersionUA.Views.Micra.Views
{
    public partial class AlarmView : ContentView, IVentoView
    {
        /// <summary>
        /// Created once per type; GetCurrentClassLogger names the logger after this class.
        /// </summary>
        private static Logger CustomLogger = LogManager.GetCurrentClassLogger();

    }
}
