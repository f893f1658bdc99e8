/*
 * Declares the parameter contract for an IAHU device. The interface inherits IMicra and IVento,
 * plus a long list of IP_ interfaces nested in ParametrInterfaceCreator; the using static
 * directive lets it name those without qualification. It also declares further P_ properties of
 * its own. An implementing class must provide every member from all of these sources together.
 */
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    /// <summary>
    /// Every entry in this base list becomes a requirement on implementers, so adding or removing
    /// one changes what each implementing class must supply.
    /// </summary>
    public interface IAHU : IMicra, IVento,
        IP_SuSPEED0,
        IP_ExSPEED0,
        IP_FPLC_SuSPEED,
        IP_FPLC_ExSPEED,
        IP_SetTEMP_WinterSummer,
        IP_CoolerMODE,
        IP_OPERATION_MODE,
        IP_SetPreHeaterMANUAL,
        IP_PreHeaterMODE,
        IP_KKB_MinTimeOFF,
        IP_KKB_MinTimeON,
        IP_KKB_HYSTERESIS,
        IP_WaterValveMinPos,
        IP_WaterMaxStartTime,
        IP_WaterMaxAlarmTemp,
        IP_WaterMinAlarmTemp,
        IP_WaterMaxStartTemp,
        IP_WaterMinStartTemp,
        IP_DEF_MODE,
        IP_BPS_ROTOR_TYPE,
        IP_BPS_Position,
        IP_AutoReductionAirFlow,
        IP_MAIN_UpdFMW,
        IP_IntVOC_CTRL,
        IP_IntCO2_CTRL,
        IP_CurCO2_Int,
        IP_CurVOC_Int,
        IP_BPS_ROTOR_MODE,
        IP_MainHeaterMODE,
        IP_RS485_ADDR,
        IP_SetBpsRotorMANUAL,
        IP_SetCO2,
        IP_SetCoolerMANUAL,
        IP_SetMainHeaterMANUAL,
        IP_SetMinSuAirOutTEMP,
        IP_SetPM2_5,
        IP_SetVOC
    {
        #region P_

        /// <summary>
        /// External readings use different widths: RH and VOC are byte, while CO2 and PM2.5 are
        /// ushort, so implementers must store and range-check each at its own size.
        /// </summary>
        byte P_CurRH_Ext { get; set; }
        ushort P_CurCO2_Ext { get; set; }
        ushort P_CurPM2_5_Ext { get; set; }
        byte P_CurVOC_Ext { get; set; }
        string P_ENGINEER_PWD { get; set; }
        byte P_StatusSetupMODE { get; set; }
        /// <summary>
        /// P_ETHR_DHCP is an int, while the similar flags around it are byte; the subnet mask,
        /// gateway and IP address are kept as strings, not parsed addresses.
        /// </summary>
        int P_ETHR_DHCP { get; set; }
        string P_ETHR_SubnetMASK { get; set; }
        string P_ETHR_GATEWAY { get; set; }
        string P_SetETHR_IP { get; set; }
        ushort P_CurPM2_5_Int { get; set; }
        byte P_FPLC_MODE { get; set; }
        byte P_RS485_BAUD { get; set; }
        byte P_RS485_StopBITS { get; set; }
        byte P_RS485_PARITY { get; set; }
        /// <summary>
        /// These two reference-typed members have setters, so an implementer may replace the whole
        /// history list or controller object, not just its contents.
        /// </summary>
        P_AlarmsHistoryLIST P_AlarmsHistory { get; set; }
        ALARMControler ALARMControler { get; set; }
        /// <summary>
        /// P_RH_Kp stands apart from P_RH_U, P_RH_Kd and P_RH_Ki further down; together they
        /// complete the same U, Kd, Ki, Kp set that each other subsystem here has.
        /// </summary>
        ushort P_RH_Kp { get; set; }
        /// <summary>
        /// The ushort quartets U, Kd, Ki, Kp are grouped by the subsystem named in the middle of
        /// each property name.
        /// </summary>
        ushort P_KKB_U { get; set; }
        ushort P_KKB_Kd { get; set; }
        ushort P_KKB_Ki { get; set; }
        ushort P_KKB_Kp { get; set; }
        ushort P_BPS_ROTOR_U { get; set; }
        ushort P_BPS_ROTOR_Kd { get; set; }
        ushort P_BPS_ROTOR_Ki { get; set; }
        ushort P_BPS_ROTOR_Kp { get; set; }
        ushort P_MainHeater_U { get; set; }
        ushort P_MainHeater_Kd { get; set; }
        ushort P_MainHeater_Ki { get; set; }
        ushort P_MainHeater_Kp { get; set; }
        ushort P_PreHeater_U { get; set; }
        ushort P_PreHeater_Kd { get; set; }
        ushort P_PreHeater_Ki { get; set; }
        ushort P_PreHeater_Kp { get; set; }
        ushort P_VOC_U { get; set; }
        ushort P_VOC_Kd { get; set; }
        ushort P_VOC_Ki { get; set; }
        ushort P_VOC_Kp { get; set; }
        ushort P_PM2_5_U { get; set; }
        ushort P_PM2_5_Kd { get; set; }
        ushort P_PM2_5_Ki { get; set; }
        ushort P_PM2_5_Kp { get; set; }
        ushort P_CO2_U { get; set; }
        ushort P_CO2_Kd { get; set; }
        ushort P_CO2_Ki { get; set; }
        ushort P_CO2_Kp { get; set; }
        ushort P_RH_U { get; set; }
        ushort P_RH_Kd { get; set; }
        ushort P_RH_Ki { get; set; }
        byte P_ExtRH_CTRL { get; set; }
        byte P_ExtCO2_CTRL { get; set; }
        ushort P_MaxPM2_5_Int { get; set; }
        ushort P_MaxCO2_Int { get; set; }
        byte P_CurExFanPRESS { get; set; }
        byte P_CurSuFanPRESS { get; set; }
        byte P_WaterFLOW_CTRL { get; set; }
        byte P_WaterPRESS_CTRL { get; set; }
        byte P_CurExFilterPRESS { get; set; }
        byte P_CurSuFilterPRESS { get; set; }
        byte P_CurWaterFLOW { get; set; }
        byte P_CurWaterPRESS { get; set; }
        byte P_CurFplcSWITCH { get; set; }
        byte P_FanAlarmCTRL { get; set; }
        byte P_FplcSWITCH_CTRL { get; set; }
        byte P_ExtPM2_5_CTRL { get; set; }
        byte P_ExtVOC_CTRL { get; set; }
        byte P_IntPM2_5_CTRL { get; set; }
        /// <summary>
        /// Only these two temperature readings are double; every other reading in this region is
        /// integral.
        /// </summary>
        double P_CurTEMP_Ext { get; set; }
        double P_CurTEMP_Water { get; set; }
        byte P_COOLER_TYPE { get; set; }
        byte P_MinSuAirOutTEMP_CTRL { get; set; }

        #endregion

        /// <summary>
        /// UpdateList is get-only, unlike the P_ members, so callers cannot swap it through this
        /// interface.
        /// </summary>
        UpdateController UpdateList { get; }

    }
}
