using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.Views
{
    /// <summary>
    /// Start-page carousel panel of a battery unit: the battery voltage of CurrentVentilator; a tap
    /// runs the page's BatteryCommand (Breezy start page).
    /// </summary>
    public class BatteryView : ContentView
    {
        public BatteryView()
        {
            var voltage = new Label { FontSize = 40, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.CenterAndExpand };
            voltage.SetBinding(Label.TextProperty, new Binding("CurrentVentilator.P_CurVBAT", stringFormat: "{0:0.0} V"));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "BatteryCommand");
            GestureRecognizers.Add(tap);
            Content = voltage;
        }
    }
}
