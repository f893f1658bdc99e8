/*
 * A temperature-unit picker that hides itself when its first tap handler fires. Each numbered tap
 * handler checks one radio button, and two checked-changed handlers store a Celsius or Fahrenheit
 * unit string in the shared TemperatureController setting.
 */
using LastVersionUA.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperatureIsVisibleViewCheck : ContentView
    {
        public TemperatureIsVisibleViewCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets IsVisible to false rather than removing the view, so setting IsVisible back to true
        /// shows it again.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.IsVisible = false;
        }

        /// <summary>
        /// Checking the radio button here also raises that button's CheckedChanged event.
        /// </summary>
        void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            Radio_0.IsChecked = true;
        }
        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            Radio_1.IsChecked = true;
        }
        void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            Radio_2.IsChecked = true;
        }

        void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            Radio_3.IsChecked = true;
        }
        void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            Radio_4.IsChecked = true;
        }
        void TapGestureRecognizer_Tapped_6(object sender, EventArgs e)
        {
            Radio_5.IsChecked = true;
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged also fires with e.Value false when a button is unchecked, so only the
            // newly chosen unit is written.
            if (e.Value == true)
            {
                TemperatureController.CurrentTemperatureType = "°C";
            }
        }
        void RadioButton_CheckedChanged_1(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value == true)
            {
                TemperatureController.CurrentTemperatureType = "°F";
            }
        }
    }
}
