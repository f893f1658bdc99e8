/*
 * Builds a temperature-settings view whose XAML-declared pickers are copied into public fields,
 * then hands the view itself to a TemperatureViewModel that becomes its binding context. A hidden
 * tap counter toggles the view model's AdminActive flag and, while that flag is set, opens a
 * developer console page. InitializeAsync completes immediately, so this view does no asynchronous
 * loading.
 */
using System;
using System.Timers;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Services;
using LastVersionUA.Views.Micra.Views;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.Renderers;

using System.Runtime.CompilerServices;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperaturView : ContentView, IVentoView
    {
        TemperatureViewModel viewModel;
        public NewPicker P_SelTEMP_SENSOR_Picker;
        public NewPicker P_MainHEATER_TYPE_Picker;
        public NewPicker MainModeHeater_Picker;
        public NewPicker CoolerType_Picker;
        public NewPicker CoolerControlType_Picker_Discret;
        public NewPicker BeipasControlType_Picker;
        public NewPicker CoolerSave_Picker;
        public NewPicker CoolerControlType_Picker;
        public NewPicker MaxStartTemp;
        public NewPicker MinStartTemp;
        public NewPicker MaxAlarmTemp;
        public NewPicker MinAlarmTemp;
        public NewPicker MaxStartTime;
        public NewPicker MinTimeOff;
        public NewPicker MinTimeOn;
        public NewPicker P_AutoReductionAirFlow_Picker;

        public TemperaturView()
        {
            InitializeComponent();

            // InitializeComponent must run first, since the XAML-generated picker fields are null
            // until it does; copying them here means they are already set when the view model is
            // constructed with this view.
            P_SelTEMP_SENSOR_Picker = p_SelTEMP_SENSOR_Picker;
            P_MainHEATER_TYPE_Picker = p_MainHEATER_TYPE_Picker;
            MainModeHeater_Picker = mainModeHeater_Picker;
            CoolerType_Picker = coolerType_Picker;
            CoolerControlType_Picker_Discret = coolerControlType_Picker_Discret;
            BeipasControlType_Picker = beipasControlType_Picker;
            CoolerSave_Picker = coolerSave_Picker;
            CoolerControlType_Picker = coolerControlType_Picker;
            MaxStartTemp = max_start_temp;
            MinStartTemp = min_start_temp;
            MaxAlarmTemp = max_alarm_temp;
            MinAlarmTemp = min_alarm_temp;
            MaxStartTime = max_start_time;
            MinTimeOff = min_time_off;
            MinTimeOn = min_time_on;
            P_AutoReductionAirFlow_Picker = p_AutoReductionAirFlow_Picker;

            viewModel = new TemperatureViewModel(this);

            BindingContext = viewModel;
        }

        public BaseDevicePage CallPage { get; set; }


        #region Admin Resetable

        /// <summary>
        /// Counts taps since the last toggle and is reset to zero each time AdminActive flips.
        /// </summary>
        private int clickCount = 0;

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            clickCount++;
            // The fourth tap (count 4 > 3) flips AdminActive, so four taps switch it on and four
            // more switch it off.
            if (clickCount > 3)
            {
                viewModel.AdminActive = !viewModel.AdminActive;
                clickCount = 0;
            }

            // Checked on every tap, not only the toggling one: once active, each tap opens the
            // developer console until the fourth tap turns the flag off and skips navigation.
            if (viewModel.AdminActive)
            {
                await SettingsViewModel.GetNextPage(new DeveloperConsoleView());
            }
        }

        #endregion

        /// <summary>
        /// Meets IVentoView with an already-completed task, since this view has no async setup.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
