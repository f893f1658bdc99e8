/*
 * Binds a new BaseAHUViewModel and keeps the CO2 and PM2.5 sliders' upper bounds in step with the
 * device's reported maxima. The bounds are set once in the constructor and again on each matching
 * property change. The IVentoView members do no asynchronous setup.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views;
using LastVersionUA.Views.AHU.ViewModels;
using VentDevice = IxleNo.AHU;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AIR_QualityView  : ContentView, Vento.Views.IVentoView
    {
        BaseAHUViewModel viewModel = new BaseAHUViewModel();
        public AIR_QualityView()
        {
            BindingContext = viewModel;
            // InitializeComponent must run before the slider fields are read below, because the
            // XAML creates them.
            InitializeComponent();

            viewModel.CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;

            // A maximum is applied only when it exceeds the slider's Minimum; for example, a
            // reported 0 against a Minimum of 0 is skipped, keeping the XAML maximum.
            if (BaseAHUViewModel.currentVentilator.P_MaxCO2_Int > CO2Slider.Minimum)
                CO2Slider.Maximum = BaseAHUViewModel.currentVentilator.P_MaxCO2_Int;
            if (BaseAHUViewModel.currentVentilator.P_MaxPM2_5_Int > PM25Slider.Minimum)
                PM25Slider.Maximum = BaseAHUViewModel.currentVentilator.P_MaxPM2_5_Int;
        }

        /// <summary>
        /// Events for any other property name pass both checks without changing a slider.
        /// </summary>
        private void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (nameof(VentDevice.P_MaxCO2_Int) == e.PropertyName
                && BaseAHUViewModel.currentVentilator.P_MaxCO2_Int > CO2Slider.Minimum)
            {
                CO2Slider.Maximum = BaseAHUViewModel.currentVentilator.P_MaxCO2_Int;
            }
            if (nameof(VentDevice.P_MaxPM2_5_Int) == e.PropertyName
                && BaseAHUViewModel.currentVentilator.P_MaxPM2_5_Int > PM25Slider.Minimum)
            {
                PM25Slider.Maximum = BaseAHUViewModel.currentVentilator.P_MaxPM2_5_Int;
            }
        }


        #region IVentoView

        public Task InitializeAsync()
        {
            // There is nothing to load, so an already completed task is returned.
            return Task.CompletedTask; 
        }

        public BaseDevicePage CallPage { get; set; }

        #endregion
    }
}
