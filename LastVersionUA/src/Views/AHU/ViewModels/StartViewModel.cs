/*
 * Adapts the shared start page to AHU units. The constructor points BaseModelVithVentilator at a
 * new BaseAHUViewModel, so speed-mode checks read the shared AHU model. For AHU-group devices
 * only, it also listens to the device's PropertyChanged. A change of minimum speed, maximum speed
 * or speed mode then calls ChangeMinMaxSpeed, which reshapes the speed wheel on the main thread.
 * CheckSpeedMode toggles the speed-control view and uses App.ClickControl as a gate.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using System;
using System.ComponentModel;
using IxleNo;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.Views.AHU.ViewModels
{
    public class StartViewModel : StartPageViewModel
    {
        public StartViewModel() : base()
        {
            // Assigned before the subscription below, because ChangeMinMaxSpeed reads P_SPEED_MODE
            // through it.
            BaseModelVithVentilator = new BaseAHUViewModel();
            if (CurrentVentilator.Group == AddedDevice.Groups.AHUGroup)
            {
                InitializationAHUGroup();
            }
            TemperaturCutWhellDragStarteCommand = new Command(() => TemperaturCutWhellDragStarte());
            TemperaturCutWhellDragFinishedCommand = new Command(() => TemperaturCutWhellDragFinished());
            MiniAlarm_Command = Alarm_Command;
            WorkModeIsVisible = false;
        }

        private void InitializationAHUGroup()
        {

            CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
        }


        public void ChangeMinMaxSpeed()
        {
            if (CurrentVentilator is IMicra)
            {
                // Runs on the main thread because it changes the wheel view. Any exception inside
                // is caught and ignored, which leaves the remaining assignments undone.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        var temp = CurrentVentilator as IMicra;
                        // Speed mode 255 uses the device's own range: P_MinSPEED 30 and P_MaxSPEED
                        // 100 give a 30–100 wheel labelled "30" and "100". Any other mode shows a
                        // fixed 1–3 scale with blank end labels.
                        if (BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE == 255)
                        {
                            SpeedView.CutWhellView.MinimalSpeed = temp.P_MinSPEED;
                            SpeedView.CutWhellView.MaximalSpeed = temp.P_MaxSPEED;
                            SpeedView.CutWhellView.FirstText = temp.P_MinSPEED.ToString();
                            SpeedView.CutWhellView.SecondText = temp.P_MaxSPEED.ToString();
                        }
                        else
                        {
                            SpeedView.CutWhellView.MinimalSpeed = 1;
                            SpeedView.CutWhellView.MaximalSpeed = 3;
                            SpeedView.CutWhellView.FirstText = "";
                            SpeedView.CutWhellView.SecondText = "";
                        }
                    }
                    catch (Exception)
                    {

                    }

                });

            }
        }


        private void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IP_MinSPEED.P_MinSPEED) || e.PropertyName == nameof(IP_MaxSPEED.P_MaxSPEED)
                || e.PropertyName == nameof(IP_SPEED_MODE.P_SPEED_MODE))
            {
                ChangeMinMaxSpeed();
            }
        }

        public override void CheckSpeedMode()
        {
            try
            {
                // ClickControl is cleared while the view is toggled and set back afterwards. A
                // call made while it is false does nothing.
                if (App.ClickControl == true)
                {
                    App.ClickControl = false;
                    CustomLogger.Info("Смена типа управлением скоростью");
                    ActivatedCheckSpeedView = !ActivatedCheckSpeedView;
                    App.ClickControl = true;
                }

            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
    }
}
