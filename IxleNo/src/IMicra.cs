/*
 * Defines the Micra device contract as an extension of IVento. The base list mixes in
 * single-parameter interfaces from ParametrInterfaceCreator, reachable by simple name through the
 * using static directive, and the body adds further parameters directly. Every member here is a
 * read-write property, so an implementing class decides how each value is stored and sent.
 */
using System;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    public interface IMicra : IVento,
        IP_BRIGHTNESS_SETUP,
        IP_CorrTEMP_SuAirIn, IP_CorrTEMP_ExAirIn, IP_CorrTEMP_ExAirOut, IP_CorrTEMP_Ext, IP_CorrTEMP_SuAirOut, IP_CorrTEMP_Water,
        IP_BoostDelaySwitchingOn, IP_SetTIMER_TEMP, IP_TEMP_CTRL, IP_MainHEATER_TYPE,
        IP_ETHR_AVAIL, IP_WIFI_AVAIL,
        IP_CurTEMP_SuAirIn, IP_CurTEMP_SuAirOut, IP_CurTEMP_ExAirIn, IP_CurTEMP_ExAirOut,
        IP_BEEPER_EN, IP_CurALARMS
    {
        byte P_MaxSPEED_MODE { get; set; }
        byte P_TIMER_MODE { get; set; }
        byte P_SetTIMER_MINUTES { get; set; }
        byte P_SetTIMER_HOURS { get; set; }
        /// <summary>
        /// P_SetTIMER sits beside the separate byte hour and minute members, and the interface does
        /// not link them, so an implementation must keep them in step itself.
        /// </summary>
        TimeSpan P_SetTIMER { get; set; }
        /// <summary>
        /// Set points such as P_SetTEMP are bytes, while readings such as P_CurSelTEMP are double,
        /// so a reading can hold a fraction that a set point cannot.
        /// </summary>
        byte P_SetTEMP { get; set; }
        byte P_SelTEMP_SENSOR { get; set; }
        double P_CurSelTEMP { get; set; }
        byte P_CurFireALARM { get; set; }

        byte P_SuSPEED4 { get; set; }
        byte P_ExSPEED4 { get; set; }
        byte P_SuSPEED5 { get; set; }
        byte P_ExSPEED5 { get; set; }
        byte P_BlowingSPEED { get; set; }
        byte P_BOOST_SuSPEED { get; set; }
        byte P_BOOST_ExSPEED { get; set; }
        byte P_RTC_SECONDS { get; set; }
        byte P_RTC_HOURS { get; set; }
        byte P_SetWEEK_SPEED { get; set; }
        byte P_SetWEEK_TEMP { get; set; }

        byte P_StatusHEATER { get; set; }
        byte P_WIFI_CONN { get; set; }
        byte P_StatusFanBLOWING { get; set; }
        byte P_RECIR_MODE { get; set; }
        ushort P_PanelTYPE { get; set; }

        byte P_CurMainHeaterThermostat { get; set; }
        byte P_CurPreHeaterThermostat { get; set; }
        double P_CurTEMP_BeforeMainHeater { get; set; }

    }
}
