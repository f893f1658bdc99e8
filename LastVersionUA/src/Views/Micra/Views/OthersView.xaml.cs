/*
 * Lets the user hold one of two touch targets to step a brightness-setup parameter up or down,
 * repeating while the touch lasts. The touch handlers only set a direction code in inc and the
 * MovedIsActive flag. A background thread started in the constructor polls these values, focuses
 * the parameter, calls SpeedCorrector to move the view-model value by one within 20..100, writes
 * the result into the shared application resource, sends it through the wheel control's command
 * and mirrors it through cutWhell_ValueChanged. Releasing, leaving or cancelling a touch clears
 * the flag and unfocuses the parameter.
 */
using LastVersionUA.Renderers;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views.Micra.ViewModels;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OthersView : ContentView, IVentoView
    {
        /// <summary>
        /// Step direction read by the polling thread: 1 raises the value, 2 lowers it, 0 means no
        /// step.
        /// </summary>
        private byte inc { get; set; }

        private readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        private BaseViewModelMicra viewModel;
        /// <summary>
        /// Polling thread that turns a held touch into repeated parameter steps.
        /// </summary>
        private Thread SpeedSenderer;
        /// <summary>
        /// Конструктор класса, здесь происходит инициализация компонентов и создание (запуск) потока, который отвечает за слайдер управления оборотами
        /// </summary>
        public OthersView()
        {
            SpeedSenderer = new Thread(SendnewSped);
            // Marked as background so its endless loop does not keep the process alive.
            SpeedSenderer.IsBackground = true;
            SpeedSenderer.Start();
            viewModel = new BaseViewModelMicra();
            BindingContext = viewModel;
            InitializeComponent();
        }
        /// <summary>
        /// Функция, выполняющаяся после перехода на страницу (в момент прогрузки страницы)
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
        public BaseDevicePage CallPage { get; set; }
        /// <summary>
        /// Если указатель зажат на иконке скорости, то отправляет изменения в виде команд на вентиляционную установку, постепенно уменьшая задержку между командами
        /// Если указатель не нажат, то сбрасывает счётчик циклов и задержку
        /// </summary>
        private void SendnewSped()
        {
            try
            {
                // Delay between ticks; it is reset to 100 ms whenever no touch is active.
                int del = 100;
                int countcicles = 0;
                while (true)
                {
                    try
                    {
                        if (movedIsActive)
                        {
                            // Focus is sent on every active tick, even while inc is 0.
                            viewModel.CurrentVentilator.FocusElementCommand?.Execute(ParametrList.P_BRIGHTNESS_SETUP);
                            if (this.inc != 0)
                            {
                                // Acceleration, traced: tick 1 (count 0) steps and sleeps 100 ms,
                                // tick 2 (count 1) steps and sleeps 520 ms, and from tick 3 (count
                                // 2 and up) it steps every 20 ms. Holding therefore gives one
                                // step, a second one soon after, a pause, then fast repeats.
                                if (countcicles == 1)
                                {
                                    del = 520;
                                }
                                if (countcicles >= 2)
                                {
                                    del = 20;
                                }
                                (byte oldSpeed, byte newSpeed) = SpeedCorrector(this.inc);
                                ((IParametr)Application.Current.Resources[ParametrList.P_BRIGHTNESS_SETUP.Name]).Value = newSpeed;
                                (this.cutWhell as CutWhellView).SendCommand?.Execute(Application.Current.Resources[ParametrList.P_BRIGHTNESS_SETUP.Name]);
                                // The wheel handler is called directly with the old and new
                                // values, so the view model takes the rounded new value as if the
                                // wheel had been turned.
                                cutWhell_ValueChanged(this, new ValueChangedEventArgs(oldSpeed, newSpeed));
                                countcicles++;
                            }

                        }
                        else
                        {
                            countcicles = 0;
                            del = 100;
                        }
                        // The sleep runs in both branches, so while idle the flag is polled every
                        // 100 ms.
                        Thread.Sleep(del);
                    }
                    catch (Exception e)
                    {
                        // A failure in one tick is logged and the loop carries on with the next
                        // tick.
                        CustomLogger.Error($"{e}");
                    }
                }
            }
            catch (Exception e)
            {
                // The outer handler logs only while BaseModelDevice.PageIsCreated is set.
                if (BaseModelDevice.PageIsCreated)
                    CustomLogger.Error($"{e}");
            }
        }
        /// <summary>
        /// Функция корректировки скорости, изменяет данные параметра в зависимости от аргумента
        /// </summary>
        /// <param name="val">Аргумент, в котором лежит сила и направление коректировки скорости</param>
        (byte, byte) SpeedCorrector(byte val)
        {
            // Captured before the change so the caller gets both values; for example, 50 with val
            // 1 returns (50, 51).
            byte oldSpeed = viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP;
            try
            {
                // Any val other than 1 or 2 leaves the value unchanged and returns it as both old
                // and new.
                if (val == 1)
                {
                    // An upward step clamps at the top: 100 or more becomes exactly 100, so
                    // holding at the limit keeps returning (100, 100).
                    if (viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP >= 100)
                    {
                        viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP = 100;
                    }
                    else
                    {
                        viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP += 1;
                    }

                }
                else if (val == 2)
                {
                    // A downward step stops at 20: 21 with val 2 gives (21, 20), and anything at
                    // or below 20 is set to 20.
                    if (viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP <= 20)
                    {
                        viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP = 20;
                    }
                    else
                    {
                        viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP -= 1;
                    }
                }
                return (oldSpeed, viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP);
            }
            catch(Exception e)
            {
                CustomLogger.Error($"{e}");
            }
            // After a logged failure, the captured old value is returned together with whatever
            // the property holds now.
            return (oldSpeed, viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP);
        }

        bool movedIsActive;
        public bool MovedIsActive
        { 
            get { return movedIsActive; }
            set 
            { 
                if(movedIsActive != value)
                {
                    movedIsActive = value;
                }
            }
        }

        

        private void cutWhell_ValueChanged(object arg1, ValueChangedEventArgs arg2)
        {
            // The write is skipped when this parameter's constant is listed in the ventilator's
            // unsupported parameters, but the log line still records the current value.
            if (!viewModel.CurrentVentilator.NotWorkedParametrs.Contains(ParametrList.P_BRIGHTNESS_SETUP.ConstValue))
            {
                // The new value is rounded to a whole byte; for example, 37.6 becomes 38.
                viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP = (byte)Math.Round(arg2.NewValue);
            }
            CustomLogger.Info($"Задание скорости через колесо:{viewModel.CurrentVentoViewModel.P_BRIGHTNESS_SETUP}");
        }
        private void TouchEffect_TouchAction(object sender, SkiaLib.TouchActionEventArgs args)
        {
            switch (args.Type)
            {
                case SkiaLib.TouchActionType.Pressed:
                    // Pressed and Moved both set direction 2, so a finger held or dragged on this
                    // target keeps lowering the value.
                    inc = 2;
                    MovedIsActive = true;
                    break;
                case SkiaLib.TouchActionType.Moved:
                    inc = 2;
                    MovedIsActive = true;
                    break;
                case SkiaLib.TouchActionType.Released:
                case SkiaLib.TouchActionType.Exited:
                case SkiaLib.TouchActionType.Cancelled:
                    // Any end of the touch stops stepping, and the unfocus command balances the
                    // focus that the polling thread sends on each tick.
                    inc = 0;
                    MovedIsActive = false;
                    viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(ParametrList.P_BRIGHTNESS_SETUP);
                    break;
            }
        }

        private void TouchEffect_TouchAction_1(object sender, SkiaLib.TouchActionEventArgs args)
        {
            switch (args.Type)
            {
                case SkiaLib.TouchActionType.Pressed:
                    // Mirrors the other handler but uses direction 1, so this target raises the
                    // value.
                    inc = 1;
                    MovedIsActive = true;
                    break;
                case SkiaLib.TouchActionType.Moved:
                    inc = 1;
                    MovedIsActive = true;
                    break;
                case SkiaLib.TouchActionType.Released:
                case SkiaLib.TouchActionType.Exited:
                case SkiaLib.TouchActionType.Cancelled:
                    inc = 0;
                    MovedIsActive = false;
                    viewModel.CurrentVentilator.UnFocusElementCommand?.Execute(ParametrList.P_BRIGHTNESS_SETUP);
                    break;
            }
        }
    }
}
