/*
 * Provides a touch-driven editor for the temperature sensor correction offsets of the current
 * ventilator. Each constructor starts a background polling loop, then builds a
 * SensorCorrectionViewModel for a Freshbox or AHU device. Touching a plus or minus Icon stores the
 * target parameter in CurrentParametr, the direction in inc and the active flag in MovedIsActive.
 * The loop polls these shared fields and, while active, calls SpeedCorrector, which picks a setter
 * by parameter name. Each setter steps the offset by corrector, clamps it to the range -50 to 50
 * and writes it into the matching slider; ending the touch clears the fields and stepping stops.
 */
using LastVersionUA.SkiaLib;
using System;
using System.Threading;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Renderers;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorCorrectionView : ContentView, IVentoView
    {
        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays null when the current ventilator is in neither FreshboxGroup nor AHUGroup; the
        /// loop and the setters dereference it inside try blocks, so the resulting exceptions are
        /// logged.
        /// </summary>
        public SensorCorrectionViewModel viewModel;
        /// <summary>
        /// Runs SendnewSped in an endless loop that this class never stops; IsBackground lets the
        /// process exit without waiting for it.
        /// </summary>
        Thread SpeedSenderer;
        /// <summary>
        /// конструктор конфигурации вентилятора
        /// </summary>
        public SensorCorrectionView(StartPageViewModel context)
        {
            // The thread starts before viewModel is assigned, but the loop only reads viewModel
            // once movedIsActive is true, which only the touch handlers set.
            this.SpeedSenderer = new Thread(SendnewSped);
            this.SpeedSenderer.IsBackground = true;
            this.SpeedSenderer.Start();
            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                viewModel = new SensorCorrectionViewModel(new BaseViewModelMicra());
            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                viewModel = new SensorCorrectionViewModel(new BaseAHUViewModel());
            // XAML bindings resolve against the supplied page context, while the code-behind still
            // works through viewModel.
            BindingContext = context;
            InitializeComponent();
        }
        public SensorCorrectionView()
        {
            this.SpeedSenderer = new Thread(SendnewSped);
            this.SpeedSenderer.IsBackground = true;
            this.SpeedSenderer.Start();
            if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                viewModel = new SensorCorrectionViewModel(new BaseViewModelMicra());
            else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                viewModel = new SensorCorrectionViewModel(new BaseAHUViewModel());

            // Here the XAML binds to the created viewModel itself, which is null for groups other
            // than the two above.
            BindingContext = viewModel;
            InitializeComponent();

        }
        /// <summary>
        /// Polls the shared touch state forever and turns a held button into repeated steps with
        /// acceleration. Trace with inc set: first tick steps and sleeps 100 ms, second tick steps
        /// and sleeps 520 ms, every later tick steps and sleeps 20 ms, so a long press gives one
        /// step, a pause, then fast repeat.
        /// </summary>
        void SendnewSped()
        {
            try
            {
                // Sleep interval in milliseconds; reset to 100 and the tick count to 0 whenever
                // the touch is no longer active, so each new press starts the same sequence.
                Int32 time = 100;
                int periodsCount = 0;
                while (true)
                {
                    try
                    {
                        if (movedIsActive)
                        {
                            // Runs on every active tick, even when inc is 0, keeping the touched
                            // parameter focused for as long as the touch lasts.
                            viewModel.CurrentVentilator.FocusElementCommand?.Execute(CurrentParametr);
                            if (inc != 0)
                            {
                                // periodsCount 0 keeps the current 100 ms, 1 switches to the long
                                // 520 ms pause, 2 or more switches to 20 ms repeat.
                                if (periodsCount == 1)
                                {
                                    time = 520;
                                }
                                if (periodsCount >= 2)
                                {
                                    time = 20;
                                }

                                // The returned old and new values are not used by this loop.
                                SpeedCorrector(inc);
                                periodsCount++;


                            }
                        }
                        else
                        {
                            periodsCount = 0;
                            time = 100;
                        }
                        Thread.Sleep(time);
                    }
                    catch (Exception ex)
                    {
                        // An exception here is logged and the loop continues with the next tick.
                        CustomLogger.Error($"{ex}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for exceptions that escape the inner handler; they are logged only
                // while BaseModelDevice.PageIsCreated is true.
                if (BaseModelDevice.PageIsCreated)
                {
                    CustomLogger.Error($"{ex}");
                }
            }
        }
        (double oldVal, double newVal) SpeedCorrector(byte val)
        {

            // Dispatches on the parameter name, so CurrentParametr must be non-null and its Name
            // must match one of these strings; any other name returns (0, 0) and changes nothing.
            switch (CurrentParametr.Name)
            {



                //Corr T
                case ("P_CorrTEMP_SuAirIn"):
                    {
                        var oldValue = viewModel.CurrentVentilator.P_CorrTEMP_SuAirIn;
                        SetP_CorrTEMP_SuAirIn(val);
                        // The second item is read after the setter has written the slider, so it
                        // shows whatever the property holds at that moment.
                        return (oldValue, viewModel.CurrentVentilator.P_CorrTEMP_SuAirIn);
                    }
                case ("P_CorrTEMP_SuAirOut"):
                    {
                        var oldValue = viewModel.CurrentVentilator.P_CorrTEMP_SuAirOut;
                        SetP_CorrTEMP_SuAirOut(val);
                        return (oldValue, viewModel.CurrentVentilator.P_CorrTEMP_SuAirOut);
                    }
                case ("P_CorrTEMP_ExAirIn"):
                    {
                        var oldValue = viewModel.CurrentVentilator.P_CorrTEMP_ExAirIn;
                        SetP_CorrTEMP_ExAirIn(val);
                        return (oldValue, viewModel.CurrentVentilator.P_CorrTEMP_ExAirIn);
                    }
                case ("P_CorrTEMP_ExAirOut"):
                    {
                        var oldValue = viewModel.CurrentVentilator.P_CorrTEMP_ExAirOut;
                        SetP_CorrTEMP_ExAirOut(val);
                        return (oldValue, viewModel.CurrentVentilator.P_CorrTEMP_ExAirOut);
                    }
                case ("P_CorrTEMP_Water"):
                    {
                        var oldValue = viewModel.CurrentVentilator.P_CorrTEMP_Water;
                        SetP_CorrTEMP_Water(val);
                        return (oldValue, viewModel.CurrentVentilator.P_CorrTEMP_Water);
                    }
                case ("P_CorrTEMP_Ext"):
                    {
                        //OUTDOOR_TEMP
                        var oldValue = viewModel.CurrentVentilator.P_CorrTEMP_Ext;
                        SetP_CorrTEMP_Ext(val);
                        return (oldValue, viewModel.CurrentVentilator.P_CorrTEMP_Ext);
                    }

                default:
                    return (0, 0);
            }

        }
        /// <summary>
        /// Step size per tick: 0.1 for AHU devices, 0.5 for every other group.
        /// </summary>
        double corrector
        {
            get
            {
                if (viewModel.CurrentVentilator.Group == AddedDevice.Groups.AHUGroup)
                    return 0.1;
                else
                    return 0.5;
            }
        }
        /// <summary>
        /// Steps the supply inlet offset: val 1 adds corrector, val 2 subtracts it, each clamped to
        /// 50 or -50; the result goes to the slider rather than to the property.
        /// </summary>
        void SetP_CorrTEMP_SuAirIn(byte val)
        {
            try
            {
                var value = viewModel.CurrentVentilator.P_CorrTEMP_SuAirIn;
                if (val == 1)
                {
                    // Example for a non-AHU device: 49.7 + 0.5 = 50.2, which is at least 50, so
                    // the value becomes exactly 50 instead of overshooting.
                    if (viewModel.CurrentVentilator.P_CorrTEMP_SuAirIn + corrector >= 50)
                        value = 50;
                    else
                        value += corrector;

                }
                else if (val == 2)
                {
                    // Example for AHU: -49.95 - 0.1 = -50.05, which is at most -50, so the value
                    // becomes -50.
                    if (viewModel.CurrentVentilator.P_CorrTEMP_SuAirIn - corrector <= -50)
                        value = -50;
                    else
                        value -= corrector;
                }
                // For any val other than 1 or 2 the current value is written back unchanged.
                P_CorrTEMP_SuAirIn_slider.Value = value;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Same stepping and clamp as SetP_CorrTEMP_SuAirIn, applied to P_CorrTEMP_Ext and its
        /// slider.
        /// </summary>
        void SetP_CorrTEMP_Ext(byte val)
        {
            try
            {
                var value = viewModel.CurrentVentilator.P_CorrTEMP_Ext;
                if (val == 1)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_Ext + corrector >= 50)
                        value = 50;
                    else
                        value += corrector;

                }
                else if (val == 2)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_Ext - corrector <= -50)
                        value = -50;
                    else
                        value -= corrector;
                }
                P_CorrTEMP_Ext_slider.Value = value;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Same stepping and clamp as SetP_CorrTEMP_SuAirIn, applied to P_CorrTEMP_Water and its
        /// slider.
        /// </summary>
        void SetP_CorrTEMP_Water(byte val)
        {
            try
            {
                var value = viewModel.CurrentVentilator.P_CorrTEMP_Water;
                if (val == 1)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_Water + corrector >= 50)
                        value = 50;
                    else
                        value += corrector;

                }
                else if (val == 2)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_Water - corrector <= -50)
                        value = -50;
                    else
                        value -= corrector;
                }
                P_CorrTEMP_Water_slider.Value = value;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Same stepping and clamp as SetP_CorrTEMP_SuAirIn, applied to P_CorrTEMP_ExAirOut and its
        /// slider.
        /// </summary>
        void SetP_CorrTEMP_ExAirOut(byte val)
        {
            try
            {
                var value = viewModel.CurrentVentilator.P_CorrTEMP_ExAirOut;
                if (val == 1)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_ExAirOut + corrector >= 50)
                        value = 50;
                    else
                        value += corrector;

                }
                else if (val == 2)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_ExAirOut - corrector <= -50)
                        value = -50;
                    else
                        value -= corrector;
                }
                P_CorrTEMP_ExAirOut_slider.Value = value;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Same stepping and clamp as SetP_CorrTEMP_SuAirIn, applied to P_CorrTEMP_ExAirIn and its
        /// slider.
        /// </summary>
        void SetP_CorrTEMP_ExAirIn(byte val)
        {
            try
            {
                var value = viewModel.CurrentVentilator.P_CorrTEMP_ExAirIn;
                if (val == 1)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_ExAirIn + corrector >= 50)
                        value = 50;
                    else
                        value += corrector;

                }
                else if (val == 2)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_ExAirIn - corrector <= -50)
                        value = -50;
                    else
                        value -= corrector;
                }
                P_CorrTEMP_ExAirIn_slider.Value = value;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Same stepping and clamp as SetP_CorrTEMP_SuAirIn, applied to P_CorrTEMP_SuAirOut and its
        /// slider.
        /// </summary>
        void SetP_CorrTEMP_SuAirOut(byte val)
        {
            try
            {
                var value = viewModel.CurrentVentilator.P_CorrTEMP_SuAirOut;
                if (val == 1)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_SuAirOut + corrector >= 50)
                        value = 50;
                    else
                        value += corrector;

                }
                else if (val == 2)
                {
                    if (viewModel.CurrentVentilator.P_CorrTEMP_SuAirOut - corrector <= -50)
                        value = -50;
                    else
                        value -= corrector;
                }
                P_CorrTEMP_SuAirOut_slider.Value = value;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Direction code shared with the loop: 0 means no stepping, 1 means increase, 2 means
        /// decrease.
        /// </summary>
        private byte inc { get; set; }
        /// <summary>
        /// Touch handler for the increasing icons; it ignores senders that are not an Icon carrying
        /// an IParametr.
        /// </summary>
        private void TouchEffect_TouchAction(object sender, TouchActionEventArgs args)
        {
            if (sender is Icon)
            {
                var icon = sender as Icon;

                if (icon.CommandParametr is IParametr)
                {
                    // Assigned for every touch type, Entered included, so the loop always targets
                    // the icon touched last.
                    CurrentParametr = icon.CommandParametr as IParametr;
                    switch (args.Type)
                    {
                        case TouchActionType.Entered:

                            break;
                        case TouchActionType.Pressed:
                            inc = 1;
                            MovedIsActive = true;
                            break;
                        // Moved repeats the Pressed settings, so sliding a finger across the icon
                        // keeps stepping.
                        case TouchActionType.Moved:
                            inc = 1;
                            MovedIsActive = true;
                            break;
                        // Released, Exited and Cancelled all stop stepping in the same way and
                        // drop the focus set by the loop.
                        case TouchActionType.Released:

                            inc = 0;
                            MovedIsActive = false;
                            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(CurrentParametr);
                            break;
                        case TouchActionType.Exited:

                            inc = 0;
                            MovedIsActive = false;
                            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(CurrentParametr);
                            break;
                        case TouchActionType.Cancelled:
                            inc = 0;
                            MovedIsActive = false;
                            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(CurrentParametr);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Touch handler for the decreasing icons; identical to TouchEffect_TouchAction except that
        /// it sets inc to 2.
        /// </summary>
        private void TouchEffect_TouchAction_1(object sender, TouchActionEventArgs args)
        {
            if (sender is Icon)
            {
                var icon = sender as Icon;

                if (icon.CommandParametr is IParametr)
                {
                    CurrentParametr = icon.CommandParametr as IParametr;
                    switch (args.Type)
                    {
                        case TouchActionType.Entered:

                            break;
                        case TouchActionType.Pressed:
                            inc = 2;
                            MovedIsActive = true;
                            break;
                        case TouchActionType.Moved:
                            inc = 2;
                            MovedIsActive = true;
                            break;
                        case TouchActionType.Released:

                            inc = 0;
                            MovedIsActive = false;
                            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(CurrentParametr);
                            break;
                        case TouchActionType.Exited:

                            inc = 0;
                            MovedIsActive = false;
                            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(CurrentParametr);
                            break;
                        case TouchActionType.Cancelled:
                            inc = 0;
                            MovedIsActive = false;
                            viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(CurrentParametr);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the touch handlers and read by the background loop on every active tick.
        /// </summary>
        public IParametr CurrentParametr { get; set; }

        private bool movedIsActive;
        /// <summary>
        /// Read by the loop through its backing field; the setter only stores a changed value and
        /// raises no notification.
        /// </summary>
        public bool MovedIsActive         
        {
            get
            {
                return movedIsActive;
            }
            set
            {
                if(movedIsActive!=value)
                movedIsActive = value;
            }
        } 
        public BaseDevicePage CallPage { get; set; }

        #region Интерфейс

        /// <summary>
        /// Part of IVentoView; this view has nothing to load, so it returns an already completed
        /// task.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
        #endregion
    }
}
