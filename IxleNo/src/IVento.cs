/*
 * Defines the common ventilator contract. It combines IBaseDevice with single-parameter interfaces
 * from ParametrInterfaceCreator for RTC, speeds, sensors, timers, boost, filter and weekly
 * schedule, and declares the remaining parameters, commands and two methods directly.
 */
using System;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    public interface IVento: IBaseDevice,
        IP_RTC_TIME, IP_RTC_CALENDAR,
        IP_BoostDelaySwitchingOff,
        IP_ManualSPEED, IP_MinSPEED, IP_MaxSPEED, IP_Set10V_SENSOR, IP_SetRH, IP_SetFILTER_TIMER,
        IP_Reacting10V_SENSOR,
        IP_DIRECTION_MODE, IP_SPEED_MODE, IP_POWER, IP_TIMER,
        IP_CurBoostSWITCH,
        IP_CurTIMER_TIME, IP_SetNightTIMER, IP_SetPartyTIMER, IP_CurFILTER_TIMER,

        IP_StateFILTER,
        IP_ReactingHUMIDITY,
        IP_BOOST_MODE, IP_CurRH_Int, IP_IntRH_CTRL,
        IP_BoostSWITCH_CTRL, IP_10V_SENSOR_CTRL,
        IP_Cur10V_SENSOR, IP_CurVBAT,
        IP_SuSPEED1, IP_ExSPEED1, IP_SuSPEED2, IP_ExSPEED2, IP_SuSPEED3, IP_ExSPEED3,
        IP_SuRPM, IP_ExRPM,

        IC_RESET_FILTER_TIMER,

        IP_WEEK, IP_SetWEEK_ALL,
        IP_AllowBoostInPassivVentMode,
        IP_PassivVentMode,
        IP_C_RestorSpeedSettings
    {

        byte P_FireALARM_CTRL { get; set; }
        string P_SearchDeviceID { get; set; }
        string P_DevicePWD { get; set; }


        TimeSpan P_TotalWorkingTime { get; set; }
        byte[] P_CurALARMS { get; set; }
        
   
        byte C_RESET_ALARM { get; set; }
        byte C_RESTORE_FACTORY { get; set; }
        byte С_OUT_WIFI_SetupMODE { get; set; }
        string P_CurWIFI_IP { get; set; }
        ushort P_DeviceTYPE { get; set; }


        /// <summary>
        /// Answers, as a bool, whether a given Device.TypeDevice value belongs to this device's
        /// group.
        /// </summary>
        bool CheckGroupContains(Device.TypeDevice type);
        /// <summary>
        /// Receives the target device, a ushort parameter code of the same type as
        /// IParametr.ConstValue, a byte buffer and two ints, and updates parameter values from that
        /// buffer.
        /// </summary>
        void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size);

    }
}
