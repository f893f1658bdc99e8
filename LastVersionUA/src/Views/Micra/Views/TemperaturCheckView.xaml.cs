/*
 * Lets the user pick a temperature unit and an operation mode, and hides itself on request. Two
 * radio-button handlers write a unit symbol to the static
 * TemperatureController.CurrentTemperatureType, but only when their button becomes checked. Four
 * tap handlers each check one P_OPERATION_MODE radio button, so tapping an area selects that mode.
 */
using LastVersionUA.Renderers;
using LastVersionUA.Settings;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperaturCheckView : ContentView
    {
        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public TemperaturCheckView()
        {
            // Must run before any handler, because it creates the named elements such as
            // P_OPERATION_MODE_0.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Hides the view instead of discarding it, so the radio selections stay in place if it
            // is shown again.
            this.IsVisible=false;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
           // CheckedChanged also fires when a button is unchecked, so this check stops the button
           // losing selection from overwriting the unit.
           if(e.Value)
            {
               TemperatureController.CurrentTemperatureType = "°C";
            }
        }

        private void RadioButton_CheckedChanged_1(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                TemperatureController.CurrentTemperatureType = "°F";
            }
        }
        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
               // Setting IsChecked raises that button's own CheckedChanged, so tapping here acts
               // like tapping the button.
               P_OPERATION_MODE_0.IsChecked = true;
        }
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {

            P_OPERATION_MODE_1.IsChecked = true;
        }
        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {

            P_OPERATION_MODE_2.IsChecked = true;
        }
        private void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {

            P_OPERATION_MODE_3.IsChecked = true;
        }
        private void RadioButtonView_CheckedChanged(CheckedChangedEventArgs obj)
        {
        }
    }
}
