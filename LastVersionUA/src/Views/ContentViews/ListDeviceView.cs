/*
 * A Xamarin.Forms view for a device list that hides itself from two button handlers or after a
 * device is tapped and opened. A tap is guarded by the shared App.ClickControl flag, marks the
 * bound ViewModelBase as downloading while DeviceListPage.Current opens the tapped device, then
 * hides the view and clears both states.
 */
using System;
using NLog;
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Extensions;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListDeviceView : ContentView
    {
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public ListDeviceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the whole view; any exception is swallowed.
        /// </summary>
        private void Button_Clicked_1(object sender, EventArgs e)
        {
#pragma warning disable CA1031 // Не перехватывать исключения общих типов
            try
            {
                IsVisible = false;
            }
            catch (Exception)
            {

            }
#pragma warning restore CA1031 // Не перехватывать исключения общих типов
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
#pragma warning disable CA1031 // Не перехватывать исключения общих типов
            try
            {
                // The shared flag blocks further taps while the awaited navigation is pending, so
                // one device opens at a time.
                if (App.ClickControl == true)
                {
                    App.ClickControl = false;
                    if (BindingContext is ViewModelBase model)
                        model.Download = true;

                    // Expects the sender to be a StackLayout bound to a DeviceViewModel; any other
                    // sender throws InvalidCastException into the catch below.
                    var result = (DeviceViewModel)((StackLayout)sender).BindingContext;
                    CustomLogger.Info($"Нажатие на устройство {result.Id}");
                    await DeviceListPage.Current.GetInHeadPageAsync(result);
                    IsVisible = false;
                    if (BindingContext is ViewModelBase model1)
                        model1.Download = false;
                    // Re-enabled only after the awaited call returns.
                    App.ClickControl = true;
                }
            }
            catch (Exception err)
            {
                CustomLogger.Error($"{err}");
                // Reset here too, otherwise a failed tap would leave every later tap ignored.
                App.ClickControl = true;
                if (BindingContext is ViewModelBase model2)
                    model2.Download = false;
            }
#pragma warning restore CA1031 // Не перехватывать исключения общих типов

        }
        /// <summary>
        /// Same behaviour as Button_Clicked_1.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
#pragma warning disable CA1031 // Не перехватывать исключения общих типов
            try
            {
                IsVisible = false;
            }
            catch (Exception)
            {

            }
#pragma warning restore CA1031 // Не перехватывать исключения общих типов

        }
    }
}
