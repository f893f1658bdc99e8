/*
 * Presents a ventilator as a bindable view model. The constructor wraps the given IDevice in a
 * VentilatorModel held in CurrentDevice, and nearly every property reads and writes straight
 * through to that model, raising a change notification only when the new value differs from the
 * model's current one. The view model keeps only two values of its own, PrevSpeed and ActualSpeed,
 * which the speed-mode and manual-speed setters refresh. Protocol checks, parsing of received
 * bytes, group checks and command strings are handed to the model unchanged, so changes the model
 * makes there raise no notifications from this class.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using System;
using System.Collections.Generic;
using IxleNo;
using IxleNo.ParametrInterfaces;
using BYTE = System.Byte;
using WORD = System.UInt16;

namespace LastVersionUA.Views.Vento
{
    /// <summary>
    /// Every member of the parameter interfaces listed here is served by delegating to
    /// CurrentDevice. Code written against any one interface therefore sees the model's values
    /// through this wrapper.
    /// </summary>
    public class VentoViewModel : DeviceViewModel, IVento, ParametrInterfaceCreator.IP_RTC_TIME, ParametrInterfaceCreator.IP_RTC_CALENDAR, ParametrInterfaceCreator.IP_BoostDelaySwitchingOff, ParametrInterfaceCreator.IP_ManualSPEED, ParametrInterfaceCreator.IP_MinSPEED,
              ParametrInterfaceCreator.IP_MaxSPEED, ParametrInterfaceCreator.IP_Set10V_SENSOR, ParametrInterfaceCreator.IP_SetRH, ParametrInterfaceCreator.IP_SetFILTER_TIMER, ParametrInterfaceCreator.IP_Reacting10V_SENSOR, ParametrInterfaceCreator.IP_DIRECTION_MODE, ParametrInterfaceCreator.IP_SPEED_MODE, ParametrInterfaceCreator.IP_POWER, ParametrInterfaceCreator.IP_TIMER, ParametrInterfaceCreator.IP_CurBoostSWITCH, ParametrInterfaceCreator.IP_CurTIMER_TIME, ParametrInterfaceCreator.IP_SetNightTIMER, ParametrInterfaceCreator.IP_SetPartyTIMER, ParametrInterfaceCreator.IP_CurFILTER_TIMER, ParametrInterfaceCreator.IP_StateFILTER, ParametrInterfaceCreator.IP_ReactingHUMIDITY, ParametrInterfaceCreator.IP_BOOST_MODE, ParametrInterfaceCreator.IP_CurRH_Int, ParametrInterfaceCreator.IP_IntRH_CTRL, ParametrInterfaceCreator.IP_BoostSWITCH_CTRL, ParametrInterfaceCreator.IP_10V_SENSOR_CTRL, ParametrInterfaceCreator.IP_Cur10V_SENSOR, ParametrInterfaceCreator.IP_CurVBAT, ParametrInterfaceCreator.IP_SuSPEED1, ParametrInterfaceCreator.IP_ExSPEED1, ParametrInterfaceCreator.IP_SuSPEED2, ParametrInterfaceCreator.IP_ExSPEED2, ParametrInterfaceCreator.IP_SuSPEED3, ParametrInterfaceCreator.IP_ExSPEED3, ParametrInterfaceCreator.IP_SuRPM, ParametrInterfaceCreator.IP_ExRPM, ParametrInterfaceCreator.IC_RESET_FILTER_TIMER, ParametrInterfaceCreator.IP_WEEK, ParametrInterfaceCreator.IP_SetWEEK_ALL, ParametrInterfaceCreator.IP_AllowBoostInPassivVentMode, ParametrInterfaceCreator.IP_PassivVentMode, ParametrInterfaceCreator.IP_C_RestorSpeedSettings
    {
        // This is assigned once in the constructor and never replaced, so every property below
        // reads and writes the same model instance.
        public Models.VentilatorModel CurrentDevice { get; }
        public VentoViewModel(IDevice device) : base(device)
        {
            // The base constructor receives the raw device, but the properties of this class use
            // only the model built here.
            CurrentDevice = new Models.VentilatorModel(device);
        }
        // This override gives the parameter the view model itself, the wrapper, as its device,
        // rather than the inner CurrentDevice.
        public override void SetDeviceForCommands(IParametr param)
        {
            param.Device = this;
        }
        // The explicit cast throws InvalidCastException if the model is not an IxleNo.Device;
        // otherwise the call is forwarded with the same argument.
        public override void GetStandartDevice(IDevice device)
        {
            ((IxleNo.Device)CurrentDevice).GetStandartDevice(device);
        }

        #region PROPERTYES

        // This is the pattern shared by the pass-through properties: compare with the model's
        // value, write it, then notify. Assigning the value the model already holds changes
        // nothing and raises no event.
        public BYTE P_POWER { get => CurrentDevice.P_POWER; set { if (CurrentDevice.P_POWER != value) { CurrentDevice.P_POWER = value; OnPropertyChanged(nameof(P_POWER)); } } }

        // The mode is written to the model before ActualSpeed is set, which matters because
        // ActualSpeed reads the mode back from CurrentDevice. Setting 2 makes ActualSpeed 2 and
        // PrevSpeed 2. Setting 255 leaves PrevSpeed at its last other value, and ActualSpeed takes
        // P_ManualSPEED.
        public BYTE P_SPEED_MODE { get => CurrentDevice.P_SPEED_MODE; set { if (CurrentDevice.P_SPEED_MODE != value) { CurrentDevice.P_SPEED_MODE = value; OnPropertyChanged(nameof(P_SPEED_MODE)); ActualSpeed = value; PrevSpeed = value; } } }
        // Holds 1 until a speed value other than 255 is stored through PrevSpeed.
        byte prevSpeed = 1;
        public BYTE PrevSpeed
        {
            get => prevSpeed;
            set
            {
                // Values of 255 are not stored, so PrevSpeed keeps the last other speed mode. The
                // change notification below is still raised when 255 is passed.
                if (prevSpeed != value)
                {
                    if (value != 255)
                    {
                        prevSpeed = value;

                    }
                    else if (value <= 0)
                    {
                        prevSpeed = 1;
                    }
                    OnPropertyChanged(nameof(PrevSpeed));
                }
            }
        }

        // Starts at 1. After any recompute it is taken from the model, never from the value handed
        // to the setter.
        byte actualSpeed = 1;
        public BYTE ActualSpeed
        {
            get => actualSpeed;
            set
            {
                // The passed value only decides whether to recompute. If it equals the current
                // actualSpeed, nothing is read and no event is raised, even when the model has
                // changed since.
                if (actualSpeed != value)
                {
                    // A mode of 255 selects the manual speed. With mode 255 and P_ManualSPEED 40,
                    // ActualSpeed becomes 40, while with mode 3 it becomes 3 whatever the manual
                    // speed is.
                    if (CurrentDevice.P_SPEED_MODE != 255)
                    {
                        actualSpeed = CurrentDevice.P_SPEED_MODE;
                    }
                    else
                    {
                        actualSpeed = CurrentDevice.P_ManualSPEED;
                    }
                    // This is raised after any recompute, including one that leaves actualSpeed
                    // unchanged, for example when the mode was already the stored value.
                    OnPropertyChanged(nameof(ActualSpeed));
                }
            }
        }
        public BYTE P_BOOST_MODE { get => CurrentDevice.P_BOOST_MODE; set { if (CurrentDevice.P_BOOST_MODE != value) { CurrentDevice.P_BOOST_MODE = value; OnPropertyChanged(nameof(P_BOOST_MODE)); } } }

        public BYTE P_TIMER { get => CurrentDevice.P_TIMER; set { if (CurrentDevice.P_TIMER != value) { CurrentDevice.P_TIMER = value; OnPropertyChanged(nameof(P_TIMER)); } } }

        // TimeSpan compares by duration, so an equal span built anew raises no event.
        public TimeSpan P_CurTIMER_TIME { get => CurrentDevice.P_CurTIMER_TIME; set { if (CurrentDevice.P_CurTIMER_TIME != value) { CurrentDevice.P_CurTIMER_TIME = value; OnPropertyChanged(nameof(P_CurTIMER_TIME)); } } }

        public BYTE P_BoostSWITCH_CTRL { get => CurrentDevice.P_BoostSWITCH_CTRL; set { if (CurrentDevice.P_BoostSWITCH_CTRL != value) { CurrentDevice.P_BoostSWITCH_CTRL = value; OnPropertyChanged(nameof(P_BoostSWITCH_CTRL)); } } }

        public BYTE P_FireALARM_CTRL { get => CurrentDevice.P_FireALARM_CTRL; set { if (CurrentDevice.P_FireALARM_CTRL != value) { CurrentDevice.P_FireALARM_CTRL = value; OnPropertyChanged(nameof(P_FireALARM_CTRL)); } } }

        public BYTE P_10V_SENSOR_CTRL { get => CurrentDevice.P_10V_SENSOR_CTRL; set { if (CurrentDevice.P_10V_SENSOR_CTRL != value) { CurrentDevice.P_10V_SENSOR_CTRL = value; OnPropertyChanged(nameof(P_10V_SENSOR_CTRL)); } } }

        public BYTE P_CurBoostSWITCH { get => CurrentDevice.P_CurBoostSWITCH; set { if (CurrentDevice.P_CurBoostSWITCH != value) { CurrentDevice.P_CurBoostSWITCH = value; OnPropertyChanged(nameof(P_CurBoostSWITCH)); } } }

        public WORD P_SetFILTER_TIMER { get => CurrentDevice.P_SetFILTER_TIMER; set { if (CurrentDevice.P_SetFILTER_TIMER != value) { CurrentDevice.P_SetFILTER_TIMER = value; OnPropertyChanged(nameof(P_SetFILTER_TIMER)); } } }

        public TimeSpan P_CurFILTER_TIMER { get => CurrentDevice.P_CurFILTER_TIMER; set { if (CurrentDevice.P_CurFILTER_TIMER != value) { CurrentDevice.P_CurFILTER_TIMER = value; OnPropertyChanged(nameof(P_CurFILTER_TIMER)); } } }

        // Command values follow the same rule: writing the value the model already holds again
        // neither reaches the model nor notifies.
        public BYTE C_RESET_FILTER_TIMER { get => CurrentDevice.C_RESET_FILTER_TIMER; set { if (CurrentDevice.C_RESET_FILTER_TIMER != value) { CurrentDevice.C_RESET_FILTER_TIMER = value; OnPropertyChanged(nameof(C_RESET_FILTER_TIMER)); } } }

        public BYTE P_BoostDelaySwitchingOff { get => CurrentDevice.P_BoostDelaySwitchingOff; set { if (CurrentDevice.P_BoostDelaySwitchingOff != value) { CurrentDevice.P_BoostDelaySwitchingOff = value; OnPropertyChanged(nameof(P_BoostDelaySwitchingOff)); } } }

        public BYTE P_WEEK { get => CurrentDevice.P_WEEK; set { if (CurrentDevice.P_WEEK != value) { CurrentDevice.P_WEEK = value; OnPropertyChanged(nameof(P_WEEK)); } } }

        // List equality is by reference. A different list with the same periods still notifies,
        // while editing the current list in place raises nothing here.
        public List<ListPeriod> P_SetWEEK_ALL { get => CurrentDevice.P_SetWEEK_ALL; set { if (CurrentDevice.P_SetWEEK_ALL != value) { CurrentDevice.P_SetWEEK_ALL = value; OnPropertyChanged(nameof(P_SetWEEK_ALL)); } } }

        // Strings compare by content, so reassigning an equal ID is ignored.
        public string P_SearchDeviceID { get => CurrentDevice.P_SearchDeviceID; set { if (CurrentDevice.P_SearchDeviceID != value) { CurrentDevice.P_SearchDeviceID = value; OnPropertyChanged(nameof(P_SearchDeviceID)); } } }

        public string P_DevicePWD { get => CurrentDevice.P_DevicePWD; set { if (CurrentDevice.P_DevicePWD != value) { CurrentDevice.P_DevicePWD = value; OnPropertyChanged(nameof(P_DevicePWD)); } } }

        public TimeSpan P_TotalWorkingTime { get => CurrentDevice.P_TotalWorkingTime; set { if (CurrentDevice.P_TotalWorkingTime != value) { CurrentDevice.P_TotalWorkingTime = value; OnPropertyChanged(nameof(P_TotalWorkingTime)); } } }

        // Arrays also compare by reference. A new array with identical bytes is written and
        // notified, and changing bytes inside the held array is not noticed.
        public BYTE[] P_CurALARMS { get => CurrentDevice.P_CurALARMS; set { if (CurrentDevice.P_CurALARMS != value) { CurrentDevice.P_CurALARMS = value; OnPropertyChanged(nameof(P_CurALARMS)); } } }

        public BYTE C_RESET_ALARM { get => CurrentDevice.C_RESET_ALARM; set { if (CurrentDevice.C_RESET_ALARM != value) { CurrentDevice.C_RESET_ALARM = value; OnPropertyChanged(nameof(C_RESET_ALARM)); } } }

        public BYTE C_RESTORE_FACTORY { get => CurrentDevice.C_RESTORE_FACTORY; set { if (CurrentDevice.C_RESTORE_FACTORY != value) { CurrentDevice.C_RESTORE_FACTORY = value; OnPropertyChanged(nameof(C_RESTORE_FACTORY)); } } }

        public BYTE P_StateFILTER { get => CurrentDevice.P_StateFILTER; set { if (CurrentDevice.P_StateFILTER != value) { CurrentDevice.P_StateFILTER = value; OnPropertyChanged(nameof(P_StateFILTER)); } } }

        // Uses the same compare, write and notify steps as the other command properties, applied
        // to the model's member of the same name.
        public BYTE С_APPLY_WIFI_PARAM { get => CurrentDevice.С_APPLY_WIFI_PARAM; set { if (CurrentDevice.С_APPLY_WIFI_PARAM != value) { CurrentDevice.С_APPLY_WIFI_PARAM = value; OnPropertyChanged(nameof(С_APPLY_WIFI_PARAM)); } } }

        public BYTE С_OUT_WIFI_SetupMODE { get => CurrentDevice.С_OUT_WIFI_SetupMODE; set { if (CurrentDevice.С_OUT_WIFI_SetupMODE != value) { CurrentDevice.С_OUT_WIFI_SetupMODE = value; OnPropertyChanged(nameof(С_OUT_WIFI_SetupMODE)); } } }

        public string P_CurWIFI_IP { get => CurrentDevice.P_CurWIFI_IP; set { if (CurrentDevice.P_CurWIFI_IP != value) { CurrentDevice.P_CurWIFI_IP = value; OnPropertyChanged(nameof(P_CurWIFI_IP)); } } }

        public WORD P_DeviceTYPE { get => CurrentDevice.P_DeviceTYPE; set { if (CurrentDevice.P_DeviceTYPE != value) { CurrentDevice.P_DeviceTYPE = value; OnPropertyChanged(nameof(P_DeviceTYPE)); } } }

        public BYTE P_IntRH_CTRL { get => CurrentDevice.P_IntRH_CTRL; set { if (CurrentDevice.P_IntRH_CTRL != value) { CurrentDevice.P_IntRH_CTRL = value; OnPropertyChanged(nameof(P_IntRH_CTRL)); } } }

        public BYTE P_SetRH { get => CurrentDevice.P_SetRH; set { if (CurrentDevice.P_SetRH != value) { CurrentDevice.P_SetRH = value; OnPropertyChanged(nameof(P_SetRH)); } } }

        // The double is compared exactly, so even a tiny difference in the reading counts as a
        // change.
        public double P_CurVBAT { get => CurrentDevice.P_CurVBAT; set { if (CurrentDevice.P_CurVBAT != value) { CurrentDevice.P_CurVBAT = value; OnPropertyChanged(nameof(P_CurVBAT)); } } }

        public BYTE P_CurRH_Int { get => CurrentDevice.P_CurRH_Int; set { if (CurrentDevice.P_CurRH_Int != value) { CurrentDevice.P_CurRH_Int = value; OnPropertyChanged(nameof(P_CurRH_Int)); } } }

        public BYTE P_Cur10V_SENSOR { get => CurrentDevice.P_Cur10V_SENSOR; set { if (CurrentDevice.P_Cur10V_SENSOR != value) { CurrentDevice.P_Cur10V_SENSOR = value; OnPropertyChanged(nameof(P_Cur10V_SENSOR)); } } }

        // The manual speed is written to the model first, then ActualSpeed is refreshed. This only
        // changes the displayed speed when the mode is 255. With mode 2 and a new manual speed of
        // 50, ActualSpeed is recomputed from the mode and stays 2, though its event is still
        // raised.
        public BYTE P_ManualSPEED { get => CurrentDevice.P_ManualSPEED; set { if (CurrentDevice.P_ManualSPEED != value) { CurrentDevice.P_ManualSPEED = value; OnPropertyChanged(nameof(P_ManualSPEED)); ActualSpeed = value; } } }

        public WORD P_SuRPM { get => CurrentDevice.P_SuRPM; set { if (CurrentDevice.P_SuRPM != value) { CurrentDevice.P_SuRPM = value; OnPropertyChanged(nameof(P_SuRPM)); } } }

        public WORD P_ExRPM { get => CurrentDevice.P_ExRPM; set { if (CurrentDevice.P_ExRPM != value) { CurrentDevice.P_ExRPM = value; OnPropertyChanged(nameof(P_ExRPM)); } } }

        public byte P_DIRECTION_MODE { get => CurrentDevice.P_DIRECTION_MODE; set { if (CurrentDevice.P_DIRECTION_MODE != value) { CurrentDevice.P_DIRECTION_MODE = value; OnPropertyChanged(nameof(P_DIRECTION_MODE)); } } }

        public byte P_Set10V_SENSOR { get => CurrentDevice.P_Set10V_SENSOR; set { if (CurrentDevice.P_Set10V_SENSOR != value) { CurrentDevice.P_Set10V_SENSOR = value; OnPropertyChanged(nameof(P_Set10V_SENSOR)); } } }

        public TimeSpan P_SetNightTIMER { get => CurrentDevice.P_SetNightTIMER; set { if (CurrentDevice.P_SetNightTIMER != value) { CurrentDevice.P_SetNightTIMER = value; OnPropertyChanged(nameof(P_SetNightTIMER)); } } }

        public TimeSpan P_SetPartyTIMER { get => CurrentDevice.P_SetPartyTIMER; set { if (CurrentDevice.P_SetPartyTIMER != value) { CurrentDevice.P_SetPartyTIMER = value; OnPropertyChanged(nameof(P_SetPartyTIMER)); } } }

        public BYTE P_ReactingHUMIDITY { get => CurrentDevice.P_ReactingHUMIDITY; set { if (CurrentDevice.P_ReactingHUMIDITY != value) { CurrentDevice.P_ReactingHUMIDITY = value; OnPropertyChanged(nameof(P_ReactingHUMIDITY)); } } }

        public BYTE P_Reacting10V_SENSOR { get => CurrentDevice.P_Reacting10V_SENSOR; set { if (CurrentDevice.P_Reacting10V_SENSOR != value) { CurrentDevice.P_Reacting10V_SENSOR = value; OnPropertyChanged(nameof(P_Reacting10V_SENSOR)); } } }

        public BYTE C_RestorSpeedSettings { get => CurrentDevice.C_RestorSpeedSettings; set { if (CurrentDevice.C_RestorSpeedSettings != value) { CurrentDevice.C_RestorSpeedSettings = value; OnPropertyChanged(nameof(C_RestorSpeedSettings)); } } }

        #endregion PROPERTYES

        #region INTERFACE METHODS

        // The answer comes entirely from the model; the view model adds no group membership of its
        // own.
        public virtual bool CheckGroupContains(IxleNo.Device.TypeDevice type)
        {
            return CurrentDevice.CheckGroupContains(type);
        }

        // The received bytes, offset and size pass straight to the model, which updates its own
        // values. Because the view model's setters are bypassed, no PropertyChanged comes from
        // this call.
        public virtual void ChangeParametrsValue(IDevice ventilator, UInt16 param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            CurrentDevice.ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);
        }

        #region PROPERTIES

        public BYTE P_SuSPEED1
        {
            get => CurrentDevice.P_SuSPEED1;
            set
            {

                // The value is written and notified only on change, as in the other pass-through
                // setters.
                if (CurrentDevice.P_SuSPEED1 != value)
                {
                    CurrentDevice.P_SuSPEED1 = value;
                    OnPropertyChanged(nameof(P_SuSPEED1));
                }
                // This step runs on every assignment, even when the value was unchanged. It marks
                // consumption as active on the settings view model reached through
                // SettingsViewModel.CallView.
                try
                {
                    // If any link in this chain is null, the NullReferenceException is caught and
                    // discarded, so the setter still completes with the model already updated.
                    SettingsViewModel.CallView.viewModel.ConsumptionIsActive = true;
                }
                catch (Exception)
                {

                }
            }
        }

        // Unlike P_SuSPEED1, this setter and the other speed setters below have no side effect
        // beyond the model write and notification.
        public byte P_ExSPEED1
        {
            get => CurrentDevice.P_ExSPEED1;
            set
            {
                if (CurrentDevice.P_ExSPEED1 != value)
                {
                    CurrentDevice.P_ExSPEED1 = value;
                    OnPropertyChanged(nameof(P_ExSPEED1));
                }
            }
        }

        public byte P_SuSPEED2
        {
            get => CurrentDevice.P_SuSPEED2;
            set
            {
                if (CurrentDevice.P_SuSPEED2 != value)
                {
                    CurrentDevice.P_SuSPEED2 = value;
                    OnPropertyChanged(nameof(P_SuSPEED2));
                }
            }
        }

        public byte P_ExSPEED2
        {
            get => CurrentDevice.P_ExSPEED2;
            set
            {
                if (CurrentDevice.P_ExSPEED2 != value)
                {
                    CurrentDevice.P_ExSPEED2 = value;
                    OnPropertyChanged(nameof(P_ExSPEED2));
                }
            }
        }

        public byte P_SuSPEED3
        {
            get => CurrentDevice.P_SuSPEED3;
            set
            {
                if (CurrentDevice.P_SuSPEED3 != value)
                {
                    CurrentDevice.P_SuSPEED3 = value;
                    OnPropertyChanged(nameof(P_SuSPEED3));
                }
            }
        }

        public byte P_ExSPEED3
        {
            get => CurrentDevice.P_ExSPEED3;
            set
            {
                if (CurrentDevice.P_ExSPEED3 != value)
                {
                    CurrentDevice.P_ExSPEED3 = value;
                    OnPropertyChanged(nameof(P_ExSPEED3));
                }
            }
        }

        // Whatever the model stores is used unchanged; no range check against P_MaxSPEED is made
        // here.
        public byte P_MinSPEED
        {
            get => CurrentDevice.P_MinSPEED;
            set
            {
                if (CurrentDevice.P_MinSPEED != value)
                {
                    CurrentDevice.P_MinSPEED = value;
                    OnPropertyChanged(nameof(P_MinSPEED));
                }
            }
        }

        // Likewise, P_MinSPEED is not compared here, so any byte the caller assigns reaches the
        // model.
        public byte P_MaxSPEED
        {
            get => CurrentDevice.P_MaxSPEED;
            set
            {
                if (CurrentDevice.P_MaxSPEED != value)
                {
                    CurrentDevice.P_MaxSPEED = value;
                    OnPropertyChanged(nameof(P_MaxSPEED));
                }
            }
        }

        // Reads and writes the model's P_AllowBoostInPassivVentMode.
        public BYTE P_AllowBoostInPassivVentMode
        {
            get => CurrentDevice.P_AllowBoostInPassivVentMode;
            set
            {
                if (CurrentDevice.P_AllowBoostInPassivVentMode != value)
                {
                    CurrentDevice.P_AllowBoostInPassivVentMode = value;
                    OnPropertyChanged(nameof(P_AllowBoostInPassivVentMode));
                }
            }
        }

        // Uses the plain compare, write and notify steps, paired with P_AllowBoostInPassivVentMode
        // above.
        public BYTE P_PassivVentMode { get => CurrentDevice.P_PassivVentMode; set { if (CurrentDevice.P_PassivVentMode != value) { CurrentDevice.P_PassivVentMode = value; OnPropertyChanged(nameof(P_PassivVentMode)); } } }

        // As with GetStandartDevice, the cast throws if the model is not an IxleNo.Device. The
        // result comes from the model's check of the raw data for the given protocol type.
        public override bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType)
        {
            return ((IxleNo.Device)CurrentDevice).CheckStartProtocol(data, ventilator, protocolType);
        }
        #endregion
        #endregion

        #region StandartCommands
        // Returns the model's command string as is. The view model's own P_POWER value is not
        // consulted or changed here.
        public virtual string CreatePowerCommand()
        {
            return CurrentDevice.CreatePowerCommand();
        }
        // The requested mode is passed to the model to build the command. P_SPEED_MODE,
        // ActualSpeed and PrevSpeed stay untouched until a new mode is set through the property.
        public virtual string CreateSpeedModeCommand(byte nextSpeedMode)
        {
            return CurrentDevice.CreateSpeedModeCommand(nextSpeedMode);
        }
        #endregion
    }

}
