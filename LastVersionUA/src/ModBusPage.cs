using System;
using Xamarin.Forms;

namespace LastVersionUA
{
    /// <summary>
    /// Engineering entry to the Modbus page: the unit's address and slave ID, then
    /// ModbusStartPage, which connects at once.
    /// </summary>
    public class ModBusPage : ContentPage
    {
        private readonly Entry addressEntry = new Entry { Placeholder = "IP address", Keyboard = Keyboard.Url };
        private readonly Entry slaveIdEntry = new Entry { Placeholder = "Slave ID", Keyboard = Keyboard.Numeric, Text = "1" };

        public ModBusPage()
        {
            Title = "ModBus";
            var connectButton = new Button { Text = "Connect" };
            connectButton.Clicked += ConnectButton_Clicked;
            Content = new StackLayout { Padding = 15, Children = { addressEntry, slaveIdEntry, connectButton } };
        }

        /// <summary>
        /// A bad slave ID or an unreachable unit is shown in an alert and the page stays.
        /// </summary>
        private async void ConnectButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new ModbusStartPage(addressEntry.Text, byte.Parse(slaveIdEntry.Text)));
            }
            catch (Exception ex)
            {
                await DisplayAlert("ModBus", ex.Message, "OK");
            }
        }
    }
}
