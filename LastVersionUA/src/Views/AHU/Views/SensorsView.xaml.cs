/*
 * Hosts the AHU sensor settings panel. It binds a PIDRegulatorViewModel limited to 500–10000, and
 * its two tap handlers send the typed CO2 and PM2.5 limits to their send controllers.
 */
using LastVersionUA.Renderers;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorsView : ContentView, IVentoView
    {
        PIDRegulatorViewModel viewModel = new PIDRegulatorViewModel();

        public SensorsView()
        {
            // Set before BindingContext and InitializeComponent, so bindings read these bounds
            // from the start.
            viewModel.MinValue = 500;
            viewModel.MaxValue = 10000;
            BindingContext = viewModel;
            InitializeComponent();
            // Must follow InitializeComponent, because editPropertyView is a XAML element created
            // there.
            viewModel.editPropertyView = editPropertyView;
        }

        public BaseDevicePage CallPage { get; set; }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Text that is not a whole number from 0 to 65535, such as empty or "70000", is
            // ignored. The old value is always sent as 0.
            if (ushort.TryParse(P_MaxCO2_Int.Text, out ushort parseResult))
                P_MaxCO2_Int.SendValueController.ValueChanged(sender, new ValueChangedEventArgs(0, parseResult));
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (ushort.TryParse(P_MaxPM2_5_Int.Text, out ushort parseResult))
                P_MaxPM2_5_Int.SendValueController.ValueChanged(sender, new ValueChangedEventArgs(0, parseResult));
        }

        /// <summary>
        /// Loads nothing and returns an already completed task.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;
    }
}
