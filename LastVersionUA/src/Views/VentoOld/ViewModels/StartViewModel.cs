/*
 * Drives the start screen for the older ventilator line. It wires the night and party buttons to
 * timer commands and keeps the speed wheel's range in step with the device's speed mode. Both mode
 * handlers use App.ClickControl as a shared one-at-a-time gate. Each reads the ventilator's alarm,
 * timer and power values and then sends a command through BaseModelDevice. In demo mode they also
 * write the resulting timer state straight into the view model. Changes to the speed-limit or
 * speed-mode properties call ChangeMinMaxSpeed, which resets the wheel on the UI thread.
 */
using System;
using System.ComponentModel;
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using Xamarin.Essentials;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento;
using LastVersionUA.Views.Device;
using System.Timers;

namespace LastVersionUA.Views.VentoOld.ViewModels
{
    public class StartViewModel : StartPageViewModel
    {
        public StartViewModel() : base()
        {
            // This is assigned before the commands are built. Their lambdas read
            // CurrentVentoViewModel only when they run, so each tap uses whatever view model this
            // property holds at that moment.
            BaseModelVithVentilator = new BaseVentoOldViewModel();

            // Both alarm buttons run the same action on CurrentVentilator.
            Alarm_Command = new Command(() => { Reverse_Action(CurrentVentilator); });
            MiniAlarm_Command = new Command(() => { Reverse_Action(CurrentVentilator); });

            NightMode_Command = new Command(() => { NightMode(BaseModelVithVentilator.CurrentVentoViewModel); });
            PartyMode_Command = new Command(() => { PartyMode(BaseModelVithVentilator.CurrentVentoViewModel); });

            CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
        }

        private void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as strings, so renaming any of these three properties
            // needs the same change here.
            if (e.PropertyName == "P_MinSPEED" ||
                e.PropertyName == "P_MaxSPEED" ||
                e.PropertyName == "P_SPEED_MODE")
            {
                ChangeMinMaxSpeed();
            }
        }

        private void NightMode(VentoViewModel currentVentilator)
        {
            try
            {
                // App.ClickControl works as a gate: while one mode command is running, further
                // night or party taps are dropped, not queued.
                if (App.ClickControl == true)
                {
                    App.ClickControl = false;
                    // The inner try lets the gate reopen below even when reading the state or
                    // sending a command throws.
                    try
                    {
                        // There are three cases. With no alarm and the timer not at 1, night mode
                        // is switched on. With no alarm and the timer at 1, it is switched off.
                        // With an alarm active, only a running timer 1 is acted on.
                        if (((IxleNo.IDevice)CurVent).P_ALARM != 1)
                        {
                            if (((IxleNo.ParametrInterfaces.ParametrInterfaceCreator.IP_TIMER)CurVent).P_TIMER != 1)
                            {
                                // Power decides which command string is sent; any power value
                                // other than 1 takes the other branch.
                                if (((IxleNo.ParametrInterfaces.ParametrInterfaceCreator.IP_POWER)CurVent).P_POWER == 1)
                                {
                                    BaseModelDevice.SentReadWriteCommand("\t\u0001");
                                }
                                else
                                {
                                    BaseModelDevice.SentReadWriteCommand("");
                                }
                                // In demo mode the view model is set directly: timer 1 with
                                // 20:00:00 remaining.
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 1;
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(20, 0, 0);
                                }
                            }
                            else
                            {
                                if (currentVentilator.P_TIMER == 1)
                                {
                                    BaseModelDevice.SentReadWriteCommand("\t\u0001");
                                    if (CurrentVentilator.IsDemo)
                                    {
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 0;
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(0, 0, 0);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With an alarm active this sends a separate command, and only when
                            // the timer is 1; otherwise the tap does nothing.
                            if (currentVentilator.P_TIMER == 1)
                            {
                                BaseModelDevice.SentReadWriteCommand("\t\0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ViewModelBase.CustomLogger.Error($"{ex}");
                    }
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                ViewModelBase.CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Mirrors NightMode with timer value 2. Here the alarm and timer checks read
        /// currentVentilator, and only the power check reads CurVent.
        /// </summary>
        private void PartyMode(VentoViewModel currentVentilator)
        {
            try
            {
                if (App.ClickControl == true)
                {
                    App.ClickControl = false;
                    try
                    {
                        if (currentVentilator.P_ALARM != 1)
                        {
                            if (currentVentilator.P_TIMER != 2)
                            {
                                if (((IxleNo.ParametrInterfaces.ParametrInterfaceCreator.IP_POWER)CurVent).P_POWER == 1)
                                {
                                    BaseModelDevice.SentReadWriteCommand("\t\u0002");
                                }
                                else
                                {
                                    BaseModelDevice.SentReadWriteCommand("");
                                }
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 2;
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(20, 0, 0);
                                }
                            }
                            else
                            {
                                // When the timer is already 2, the enable command is sent again,
                                // and demo mode clears the timer to 0 and 00:00:00.
                                BaseModelDevice.SentReadWriteCommand("\t\u0002");
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 0;
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(0, 0, 0);
                                }
                            }
                        }
                        else
                        {
                            if (currentVentilator.P_TIMER == 2)
                            {
                                BaseModelDevice.SentReadWriteCommand("\t\0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ViewModelBase.CustomLogger.Error($"{ex}");
                    }
                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                ViewModelBase.CustomLogger.Error($"{ex}");
            }
        }

        internal void ChangeMinMaxSpeed()
        {
            // The wheel's view properties are set on the main thread, because this runs from a
            // property-change handler.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Speed mode 255 gives a 9–100 wheel labelled with its end values. Any other mode
                // gives a 1–3 wheel with blank end labels; for example, P_SPEED_MODE 2 sets the
                // minimum to 1 and the maximum to 3.
                if (BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE == 255)
                {
                    this.SpeedView.CutWhellView.MinimalSpeed = 9;
                    this.SpeedView.CutWhellView.MaximalSpeed = 100;

                    this.SpeedView.CutWhellView.FirstText = 9.ToString();
                    this.SpeedView.CutWhellView.SecondText = 100.ToString();
                }
                else
                {
                    this.SpeedView.CutWhellView.MinimalSpeed = 1;
                    this.SpeedView.CutWhellView.MaximalSpeed = 3;

                    this.SpeedView.CutWhellView.FirstText = "";
                    this.SpeedView.CutWhellView.SecondText = "";
                }
            });
        }
    }
}
