/*
 * Adds three public read-write auto-properties to the partial Xamarin.Forms page class, holding
 * objects that other code can assign and read.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using LastVersionUA.Models;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.Services;
using LastVersionUA.Renderers;
using Microcharts;
using IxleNo;

namespace LastVersionUA.Views
{
    public partial class DeviceListPage : ContentPage
    {
        /// <summary>
        /// Like the two below, this starts as null until something assigns it, so callers should
        /// check before using it.
        /// </summary>
        public EditDeviceView EditDeviceView { get; set; }
        public DeleteDeviceView DeleteDeviceView { get; set; }
        public Download Download { get; set; }
    }
}
