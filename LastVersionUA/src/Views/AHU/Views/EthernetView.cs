using System.Threading.Tasks;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.Views;
using Xamarin.Forms;

namespace LastVersionUA.Views.AHU.Views
{
    /// <summary>
    /// Ethernet settings of an AHU: DHCP and the unit's address, mask and gateway, as read from
    /// the unit (CurrentVentilator).
    /// </summary>
    public class EthernetView : ContentView, IVentoView
    {
        public BaseDevicePage CallPage { get; set; }

        public EthernetView()
        {
            BindingContext = new EthernetViewModel();
            var layout = new StackLayout { Margin = new Thickness(15) };
            foreach (var path in new[] { "P_ETHR_DHCP", "P_SetETHR_IP", "P_ETHR_SubnetMASK", "P_ETHR_GATEWAY" })
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "CurrentVentilator." + path);
                layout.Children.Add(label);
            }
            Content = layout;
        }

        public Task InitializeAsync() => Task.CompletedTask;
    }
}
