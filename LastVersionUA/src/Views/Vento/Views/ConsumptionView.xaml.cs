/*
 * Picks a view model from the group of the shared current ventilator, binds it, and keeps the
 * minimum and maximum of the supply and exhaust speed controls in step with the device's
 * P_MinSPEED and P_MaxSPEED values. For Micra and AHU view models it listens to PropertyChanged on
 * the view model's CurrentVentilator and reapplies the limits. For the shared
 * BaseModelDevice.currentVentilator it listens for NotWorkedParametrs to show or hide the restore
 * button. All control updates are queued through MainThread.BeginInvokeOnMainThread. The button
 * asks for confirmation and then sends a write command through BaseModelDevice.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using NLog;
using IxleNo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsumptionView : ContentView, IVentoView
    {
        /// <summary>
        /// Backing field for CallPage, written only through its setter.
        /// </summary>
        private BaseDevicePage callPage;
        public event CallPageUpdateDelegate CallPageUpdate;

        /// <summary>
        /// The setter ignores null and the page already held, so CallPageUpdate fires only on a
        /// real change; assigning the same page twice raises it once.
        /// </summary>
        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        /// <summary>
        /// Holds one of four view model types chosen in the constructor; the handlers below cast it
        /// with as, which gives null for the other types.
        /// </summary>
        private ViewModelBase viewModel { get; set; }
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public ConsumptionView()
        {
            // Any exception during construction is logged and not rethrown, so the view still
            // exists with only the steps that ran before the failure.
            try
            {
                // Only Multimatic, AHUGroup and BreezyGroup are matched; every other group falls
                // through to BaseViewModelVento.
                if ((AddedDevice.Groups)BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.Multimatic)
                {
                    viewModel = new BaseViewModelMicra();
                }
                else if ((AddedDevice.Groups)BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                {
                    viewModel = new BaseAHUViewModel();
                }
                else if ((AddedDevice.Groups)BaseModelDevice.currentVentilator.Group ==
                         AddedDevice.Groups.BreezyGroup)
                {
                    viewModel = new BaseViewModelBreezy();
                }
                else
                {
                    viewModel = new BaseViewModelVento();
                }

                // Set before InitializeComponent so the markup bindings see the chosen view model
                // as the controls are created.
                BindingContext = viewModel;
                // Creates the named controls such as SuSPEED1 and getMasterAddedButton, so every
                // call below that touches them must come after this line.
                InitializeComponent();

                // Subscribes the empty ConsumptionView_CallPageUpdate, so a CallPage change
                // currently has no visible effect.
                CallPageUpdate += ConsumptionView_CallPageUpdate;

                // Micra models follow later limit changes and also get the current limits applied
                // once here; five supply and five exhaust steps plus boost are covered.
                if (viewModel is BaseViewModelMicra)
                {
                    (viewModel as BaseViewModelMicra).CurrentVentilator.PropertyChanged +=
                        CurrentVentilator_PropertyChanged;
                    ChangeMaximumSpeed(viewModel as BaseViewModelMicra);
                    ChangeMinimumSpeed(viewModel as BaseViewModelMicra);
                }

                // AHU models work like Micra but adjust a different set: three steps, boost, the
                // FPLC pair and the SPEED0 pair.
                if (viewModel is BaseAHUViewModel)
                {
                    (viewModel as BaseAHUViewModel).CurrentVentilator.PropertyChanged +=
                        CurrentVentilator_PropertyChanged1; 
                    ChangeMaximumSpeed(viewModel as BaseAHUViewModel);
                    ChangeMinimumSpeed(viewModel as BaseAHUViewModel);
                }
                
                // Breezy gets a fixed minimum of 10 on three supply and three exhaust steps and no
                // subscription, so these limits do not follow the device; the Vento default gets
                // no limit changes.
                if (viewModel is BaseViewModelBreezy)
                {
                    SuSPEED1.ChangeMinimum(10);
                    SuSPEED2.ChangeMinimum(10);
                    SuSPEED3.ChangeMinimum(10);
                    
                    ExSPEED1.ChangeMinimum(10);
                    ExSPEED2.ChangeMinimum(10);
                    ExSPEED3.ChangeMinimum(10);
                }


                // The restore button is shown only when C_RestorSpeedSettings is not listed in the
                // device's NotWorkedParametrs.
                getMasterAddedButton.IsVisible = !BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(BGCP.C_RestorSpeedSettings);
                BaseModelDevice.currentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged2;


            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Recomputes the restore button's visibility when the device reports NotWorkedParametrs as
        /// changed; other property names are ignored.
        /// </summary>
        private void CurrentVentilator_PropertyChanged2(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseModelDevice.currentVentilator.NotWorkedParametrs))
            {
                // The device may raise PropertyChanged from a non-UI thread, so the IsVisible
                // write is queued to the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    getMasterAddedButton.IsVisible = !BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(BGCP.C_RestorSpeedSettings);
                });
            }
        }

        /// <summary>
        /// AHU handler; the names are compared as literal strings, so they must match exactly what
        /// the ventilator raises.
        /// </summary>
        private void CurrentVentilator_PropertyChanged1(object sender, PropertyChangedEventArgs e)
        {
            var vm = viewModel as BaseAHUViewModel;

            if (e.PropertyName == $"P_MinSPEED")
            {
                ChangeMinimumSpeed(vm);
            }

            if (e.PropertyName == $"P_MaxSPEED")
            {
                ChangeMaximumSpeed(vm);
            }
        }

        /// <summary>
        /// Micra counterpart of the AHU handler, routing to the BaseViewModelMicra overloads.
        /// </summary>
        void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var vm = viewModel as BaseViewModelMicra;

            if (e.PropertyName == $"P_MinSPEED")
            {
                ChangeMinimumSpeed(vm);
            }

            if (e.PropertyName == $"P_MaxSPEED")
            {
                ChangeMaximumSpeed(vm);
            }
        }

        /// <summary>
        /// SuSPEED1 is the reference for every control: with P_MinSPEED 20 and SuSPEED1.Maximum
        /// 100, 20 &lt; 100 and all twelve minimums become 20, while a P_MinSPEED of 100 or more
        /// changes nothing.
        /// </summary>
        void ChangeMinimumSpeed(BaseViewModelMicra vm)
        {
            if (vm.CurrentVentoViewModel.P_MinSPEED < SuSPEED1.Maximum)
            {
                // The guard is checked on the calling thread, but P_MinSPEED is read again inside
                // the queued action, so the applied value is the one current when the action runs.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SuSPEED1.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    SuSPEED2.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    SuSPEED3.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    SuSPEED4.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    SuSPEED5.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    P_BOOST_SuSPEED.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);

                    ExSPEED1.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    ExSPEED2.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    ExSPEED3.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    ExSPEED4.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    ExSPEED5.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    P_BOOST_ExSPEED.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                });
            }
        }

        /// <summary>
        /// Same guard as the Micra version, applied to the AHU control set, including the FPLC and
        /// SPEED0 controls.
        /// </summary>
        void ChangeMinimumSpeed(BaseAHUViewModel vm)
        {
            if (vm.CurrentVentoViewModel.P_MinSPEED < SuSPEED1.Maximum)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SuSPEED1.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    SuSPEED2.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    SuSPEED3.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    P_BOOST_SuSPEED.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);

                    ExSPEED1.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    ExSPEED2.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    ExSPEED3.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    P_BOOST_ExSPEED.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);

                    P_FPLC_SuSPEED.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    P_FPLC_ExSPEED.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);

                    P_SuSPEED0.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                    P_ExSPEED0.ChangeMinimum(vm.CurrentVentoViewModel.P_MinSPEED);
                });
            }
        }

        /// <summary>
        /// Mirror of the minimum guard: with SuSPEED1.Minimum 10, a P_MaxSPEED of 80 sets all
        /// twelve maximums to 80, while 10 or less is ignored.
        /// </summary>
        public void ChangeMaximumSpeed(BaseViewModelMicra vm)
        {
            if (vm.CurrentVentoViewModel.P_MaxSPEED > SuSPEED1.Minimum)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SuSPEED1.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    SuSPEED2.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    SuSPEED3.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    SuSPEED4.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    SuSPEED5.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    P_BOOST_SuSPEED.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);

                    ExSPEED1.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    ExSPEED2.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    ExSPEED3.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    ExSPEED4.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    ExSPEED5.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    P_BOOST_ExSPEED.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                });
            }
        }

        /// <summary>
        /// AHU version of the maximum update; it covers the same controls as the AHU minimum
        /// update.
        /// </summary>
        public void ChangeMaximumSpeed(BaseAHUViewModel vm)
        {
            if (vm.CurrentVentoViewModel.P_MaxSPEED > SuSPEED1.Minimum)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SuSPEED1.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    SuSPEED2.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    SuSPEED3.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    P_BOOST_SuSPEED.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);

                    ExSPEED1.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    ExSPEED2.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    ExSPEED3.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    P_BOOST_ExSPEED.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);

                    P_FPLC_SuSPEED.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    P_FPLC_ExSPEED.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);

                    P_SuSPEED0.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                    P_ExSPEED0.ChangeMaximum(vm.CurrentVentoViewModel.P_MaxSPEED);
                });
            }
        }

        /// <summary>
        /// Intentionally empty; it is only attached to CallPageUpdate in the constructor.
        /// </summary>
        private void ConsumptionView_CallPageUpdate(BaseDevicePage page)
        {
        }

        /// <summary>
        /// An exception thrown inside an async void handler cannot be caught by its caller, so the
        /// whole body is wrapped and errors are only logged.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The dialog title, message and button labels come from viewModel.Resources; the
                // command is sent only when the user answers Yes.
                if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"],
                    viewModel.Resources["ApllyParametrs"], viewModel.Resources["Yes"],
                    viewModel.Resources["No"]))
                {
                    // The command is the page selected for C_RestorSpeedSettings followed by a
                    // fixed two-character suffix, sent as a single write.
                    BaseModelDevice.SentWriteCommand(BGCP.SetPage(BGCP.GetPage(BGCP.C_RestorSpeedSettings)) +
                                                     "\u012A\u0001");
                }
            }
            catch (Exception exception)
            {
                CustomLogger.Error($"{exception}");
            }
        }

        /// <summary>
        /// Nothing loads asynchronously, so an already completed task is returned.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
