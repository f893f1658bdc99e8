/*
 * A Xamarin.Forms view for controlling a ventilator's fan speed. When the current view model's
 * P_SPEED_MODE is not 255, a click on the wheel is turned into a discrete speed level and sent as
 * a command. When it is 255, holding one of two touch areas sets the shared inc and movedIsActive
 * fields. A background thread started by each constructor polls those fields and repeatedly writes
 * a stepped manual speed into an application resource parameter and runs the slider command. A pan
 * handler separately records whether a gesture has moved more than 30 units.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Renderers;
using LastVersionUA.SkiaLib;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Linq;
using System.Windows.Input;
using IxleNo;
using static IxleNo.AddedDevice;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedView : ContentView
    {
        /// <summary>
        /// Pan totals captured when a gesture starts; OnPanUpdated measures later totals against
        /// them.
        /// </summary>
        private double startX;
        private double startY;
        /// <summary>
        /// Set true once a running pan moves more than 30 units on either axis, and reset to false
        /// only when the next pan starts.
        /// </summary>
        bool isSwiping = false;

        public CutWhellView CutWhellView { get; set; }
        public StartPageViewModel viewModel { get; set; }

        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The sender thread starts before viewModel is assigned. Its loop reads viewModel only
        /// while movedIsActive is true, and any exception there is caught and logged, so the loop
        /// keeps running.
        /// </summary>
        public SpeedView(StartPageViewModel context)
        {
            SpeedSenderer = new System.Threading.Thread(SendnewSped);
            SpeedSenderer.IsBackground = true;
            SpeedSenderer.Start();

            viewModel = context;
            BindingContext = viewModel;
            InitializeComponent();
            CutWhellView = cutWhell;
        }

        /// <summary>
        /// Parameterless constructor, used when the view is created from XAML. viewModel stays
        /// unset until a StartPageViewModel arrives through BindingContextChanged.
        /// </summary>
        public SpeedView()
        {
            SpeedSenderer = new System.Threading.Thread(SendnewSped);
            SpeedSenderer.IsBackground = true;
            SpeedSenderer.Start();

            InitializeComponent();
            BindingContextChanged += SpeedView_BindingContextChanged;
            CutWhellView = cutWhell;
        }

        /// <summary>
        /// Any other binding context type leaves the previous viewModel in place.
        /// </summary>
        private void SpeedView_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext is StartPageViewModel)
            {
                viewModel = (StartPageViewModel)BindingContext;
            }
        }

        /// <summary>
        /// Read by the sender thread on every cycle to decide whether to step the speed.
        /// </summary>
        bool movedIsActive = false;
        System.Threading.Thread SpeedSenderer;
        public bool MovedIsActive
        {
            get { return movedIsActive; }
            set
            {
                // Commands run only when the value actually changes, so repeated Pressed and Moved
                // events do not execute them again. Setting the flag true runs the finished
                // command, and setting it false runs the started command.
                if (movedIsActive != value)
                {
                    movedIsActive = value;
                    ICommand TemperaturCutWhellDragStarteCommandOrFinish = value ? viewModel.TemperaturCutWhellDragFinishedCommand : viewModel.TemperaturCutWhellDragStarteCommand;
                    TemperaturCutWhellDragStarteCommandOrFinish?.Execute(null);                 
                }
            }
        }


        private void cutWhell_ValueChanged(object sender, ValueChangedEventArgs obj)
        {
            
        }

        /// <summary>
        /// Maps the wheel position obj to a speed level using fixed thresholds. For example, with
        /// MaximalSpeed 3, obj 2.0 is above 1.667 and gives level 2; with a larger maximum, obj 3.0
        /// is above 2.5 and gives level 3. Zero or a negative position gives 0.
        /// </summary>
        private void cutWhell_Clicked(double obj)
        {
            if (viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE != 255)
            {
                var tmpVal = obj;
                byte newValue = 0;
                if (cutWhell.MaximalSpeed <= 3)
                {
                    if (tmpVal > 2.334) newValue = 3;
                    else if (tmpVal > 1.667) newValue = 2;
                    else if (tmpVal > 0) newValue = 1;
                    else newValue = 0;
                }
                else
                {
                    if (tmpVal > 4.32) newValue = 5;
                    else if (tmpVal > 3.4) newValue = 4;
                    else if (tmpVal > 2.5) newValue = 3;
                    else if (tmpVal > 1.667) newValue = 2;
                    else if (tmpVal > 0) newValue = 1;
                    else newValue = 0;
                }

                
                // A null command string is sent as an empty string.
                BaseModelDevice.SentReadWriteCommand(viewModel.BaseModelVithVentilator.CurrentVentoViewModel.CreateSpeedModeCommand(newValue) ?? string.Empty);
                // In demo mode the level is also written directly into the view model's
                // P_SPEED_MODE.
                if (BaseViewModelVento.currentVentilator.IsDemo)
                {
                    viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE = newValue;
                }
            }
        }

        private void cutWhell_CircleClicked()
        {
        }

        /// <summary>
        /// Step direction shared with the sender thread: 1 raises the manual speed, 2 lowers it,
        /// and 0 stops stepping.
        /// </summary>
        byte inc { get; set; } = 0;

        /// <summary>
        /// Touch handler for the increase area. In mode 255, Pressed or Moved starts continuous
        /// stepping up. Released, Exited or Cancelled stops it and runs the device's unfocus
        /// command, with byte 5 for the Freshbox group and P_ManualSPEED for all others. In any
        /// other mode, only the release-type events act, running SpeedUp_Command once per touch.
        /// </summary>
        private void TouchEffect_TouchAction(object sender, LastVersionUA.SkiaLib.TouchActionEventArgs args)
        {
            if (viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE == 255)
            {
                switch (args.Type)
                {
                    case TouchActionType.Entered:
                        break;
                    case TouchActionType.Pressed:
                        inc = 1;
                        MovedIsActive = true;
                        break;
                    case TouchActionType.Moved:
                        inc = 1;
                        MovedIsActive = true;
                        break;
                    case TouchActionType.Released:
                    case TouchActionType.Exited:
                    case TouchActionType.Cancelled:

                        inc = 0;
                        MovedIsActive = false;
                        if (BaseModelDevice.CurDevNow is DeviceViewModel deviceViewModel)
                        {
                            if (deviceViewModel.Group == AddedDevice.Groups.FreshboxGroup)
                            {
                                deviceViewModel.UnFocusElementCommand?.Execute((byte)5);
                            }
                            else
                            {
                                deviceViewModel.UnFocusElementCommand?.Execute(ParametrList.P_ManualSPEED);
                            }
                        }

                        break;
                }
            }
            else
            {
                switch (args.Type)
                {
                    case TouchActionType.Entered:
                        break;
                    case TouchActionType.Pressed:
                        break;
                    case TouchActionType.Moved:
                        break;
                    case TouchActionType.Released:
                    case TouchActionType.Exited:
                    case TouchActionType.Cancelled:
                        viewModel.SpeedUp_Command?.Execute(viewModel.CurrentVentilator);
                        break;

                }
            }


            // A null carousel list compares as false, so swiping stays unchanged. It is re-enabled
            // only when there is more than one item.
            if (viewModel.CaroselViewList?.Count() > 1)
                viewModel.IsSwipeEnable = true;
        }

        /// <summary>
        /// Mirror of the increase handler for the decrease area. It sets inc to 2, and outside mode
        /// 255 it runs SpeedDown_Command on release.
        /// </summary>
        private void TouchEffect_TouchAction_1(object sender, LastVersionUA.SkiaLib.TouchActionEventArgs args)
        {
            if (viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE == 255)
            {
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
                    case TouchActionType.Exited:
                    case TouchActionType.Cancelled:
                        inc = 0;
                        MovedIsActive = false;
                        if (BaseModelDevice.CurDevNow is DeviceViewModel deviceViewModel)
                        {
                            if (deviceViewModel.Group == AddedDevice.Groups.FreshboxGroup)
                            {
                                deviceViewModel.UnFocusElementCommand?.Execute((byte)5);
                            }
                            else
                            {
                                deviceViewModel.UnFocusElementCommand?.Execute(ParametrList.P_ManualSPEED);
                            }
                        }
                        break;
                }
            }
            else
            {
                switch (args.Type)
                {
                    case TouchActionType.Entered:
                        break;
                    case TouchActionType.Pressed:
                        break;
                    case TouchActionType.Moved:
                        break;
                    case TouchActionType.Released:
                    case TouchActionType.Exited:
                    case TouchActionType.Cancelled:
                        viewModel.SpeedDown_Command?.Execute(viewModel.CurrentVentilator);

                        break;
                }
            }

            if (viewModel.CaroselViewList?.Count() > 1)
                viewModel.IsSwipeEnable = true;
        }

        /// <summary>
        /// Endless polling loop with accelerating repeat. Idle cycles sleep 100 ms. While held with
        /// inc set, the first step is followed by 100 ms, the second by 520 ms, and every later
        /// step by 20 ms. Releasing resets both the count and the delay.
        /// </summary>
        private void SendnewSped()
        {
            try
            {
                int DelayWithMoved = 100;
                int CountAfterPressed = 0;
                while (true)
                {
                    // The inner catch logs per-cycle failures so the loop survives them.
                    try
                    {
                        if (movedIsActive)
                        {
                            // The manual speed field is focused again on every active cycle.
                            viewModel.CurrentVentilator.FocusElementCommand?.Execute(ParametrList.P_ManualSPEED);//фокусируем нужное поле
                            // If movedIsActive is true while inc is 0, no step is made and the
                            // delay keeps its current value.
                            if (inc != 0)
                            {
                                if (CountAfterPressed == 1) DelayWithMoved = 520;
                                if (CountAfterPressed >= 2) DelayWithMoved = 20;

                                var result = SpeedCorrector(inc);
                                // The new value is written into the shared resource parameter
                                // looked up by name. That same resource object is then passed to
                                // SliderCommand.
                                var ss = (IParametr)Application.Current.Resources[ParametrList.P_ManualSPEED.Name];
                                ss.Value = result.Item2;
                                viewModel.CurrentVentilator.SliderCommand?.Execute(Application.Current.Resources[ParametrList.P_ManualSPEED.Name]);

                                CountAfterPressed++;
                            }
                        }
                        else
                        {
                            CountAfterPressed = 0;
                            DelayWithMoved = 100;
                        }

                        System.Threading.Thread.Sleep(DelayWithMoved);
                    }
                    catch (Exception er)
                    {
                        CustomLogger.Error(string.Format("{0}", er));
                    }
                }
            }
            catch (Exception er)
            {
                // Errors escaping the loop are logged only when BaseModelDevice reports the page
                // as created.
                if (BaseModelDevice.PageIsCreated)
                {
                    CustomLogger.Error(string.Format("{0}", er));
                }
            }
        }
        /// <summary>
        /// Returns the current manual speed and a value one step up or down, clamped to the
        /// ventilator's minimum and maximum. If the ventilator does not implement IP_ManualSPEED,
        /// the limits default to 5 and 100. For example, with a maximum of 100, 99 becomes 100 and
        /// 100 stays 100; with a minimum of 5, stepping down from 5 stays at 5. A value above the
        /// maximum snaps to it when stepping up. Any val other than 1 or 2 returns the value
        /// unchanged.
        /// </summary>
        private (byte, byte) SpeedCorrector(byte val)
        {
            var oldValue = viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED;
            byte newvalue = viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED;
            try
            {
                byte pMinSPEED = viewModel.CurrentVentilator is IP_ManualSPEED ? (viewModel.CurrentVentilator as IP_ManualSPEED).P_MinSPEED : (byte)5;
                byte pMaxSPEED = viewModel.CurrentVentilator is IP_ManualSPEED ? (viewModel.CurrentVentilator as IP_ManualSPEED).P_MaxSPEED : (byte)100;

                if (val == 1)
                {
                    if (viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED >= pMaxSPEED)
                    {
                        newvalue = pMaxSPEED;
                    }
                    else
                    {
                        newvalue += 1;
                    }
                }
                else if (val == 2)
                {
                    if (viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED <= pMinSPEED)
                    {
                        newvalue = pMinSPEED;
                    }
                    else
                    {
                        newvalue -= 1;
                    }
                }
                return (oldValue, newvalue);
            }
            catch (Exception er)
            {
                CustomLogger.Error(string.Format("{0}", er));
            }
            // Reached only after an exception; it re-reads the current manual speed as the new
            // value.
            return (oldValue, viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED);
        }

        /// <summary>
        /// TotalX and TotalY are cumulative from the start of the gesture. The running distance is
        /// therefore the difference from the totals captured at Started, tested against a 30-unit
        /// threshold.
        /// </summary>
        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    startX = e.TotalX;
                    startY = e.TotalY;
                    isSwiping = false;
                    break;

                case GestureStatus.Running:
                    double deltaX = e.TotalX;
                    double deltaY = e.TotalY;

                    double totalDeltaX = Math.Abs(deltaX - startX);
                    double totalDeltaY = Math.Abs(deltaY - startY);

                    if (totalDeltaX > 30 || totalDeltaY > 30)
                    {
                        isSwiping = true;
                    }

                    break;

                // Completed and Canceled clear only the start totals; isSwiping keeps its value
                // until the next Started.
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    startX = 0;
                    startY = 0;
                    break;
            }
        }
    }
}
