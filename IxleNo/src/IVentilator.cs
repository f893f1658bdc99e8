/*
 * Lists a ventilator's state as flat read-write properties and has no base interfaces: power,
 * speed and mode bytes, timers as TimeSpan, firmware, counters, Wi-Fi settings and a weekly
 * schedule. Working time and filter time are split into separate day, hour and minute strings
 * instead of a single duration. CurrentDevice links this state to the device it describes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Threading;
using IxleNo.ParametrInterfaces;

namespace IxleNo
{
    public interface IVentilator
    {
        /// <summary>
        /// The IDevice this state belongs to; the interface places no rule on when it must be set.
        /// </summary>
        IDevice CurrentDevice { get; set; }

        byte State_power { get; set; }
        byte Speed { get; set; }
        byte Boost { get; set; }
        string Time_Timer { get; set; }
        byte Timer { get; set; }
        byte Week { get; set; }
        byte DIRECTION_MODE { get; set; }
        byte StateFILTER { get; set; }
        byte ALARM { get; set; }
        byte ReactingHUMIDITY { get; set; }
        byte Reacting10V_SENSOR { get; set; }
        byte CurBoostSWITCH { get; set; }
        byte ManualSPEED { get; set; }

        byte P_SuSPEED1_Value { get; set; }
        byte P_SuSPEED2_Value { get; set; }
        byte P_SuSPEED3_Value { get; set; }
        byte P_ExSPEED1_Value { get; set; }
        byte P_ExSPEED2_Value { get; set; }
        byte P_ExSPEED3_Value { get; set; }
        byte P_BoostDelaySwitchingOff_Value { get; set; }
        TimeSpan P_SetNightTIMER_Value { get; set; }
        TimeSpan P_SetPartyTIMER_Value { get; set; }
        TimeSpan P_RTC_TIME_Value { get; set; }
        DateTime P_RTC_CALENDAR_Value { get; set; }
        string P_VerMAIN_FMW_Version { get; set; }
        string P_VerMAIN_FMW_Date { get; set; }
        byte P_Cur10V_SENSOR_Value { get; set; }
        byte P_CurRH_Int_Value { get; set; }
        byte P_SetRH_Value { get; set; }
        byte P_Set10V_SENSOR_Value { get; set; }
        byte P_BoostSWITCH_CTRL_Value { get; set; }
        byte P_IntRH_CTRL_Value { get; set; }
        byte P_10V_SENSOR_CTRL_Value { get; set; }
        string P_TotalWorkingTime_Minuten { get; set; }
        string P_TotalWorkingTime_Hour { get; set; }
        string P_TotalWorkingTime_Days { get; set; }
        string P_CurFILTER_TIMER_Hour { get; set; }
        string P_CurFILTER_TIMER_Minuten { get; set; }
        string P_CurFILTER_TIMER_Days { get; set; }
        ushort P_SetFILTER_TIMER_Value { get; set; }


        /// <summary>
        /// Wi-Fi mode, security, channel and DHCP flag are bytes, while SSID, password and
        /// addresses are strings.
        /// </summary>
        byte P_WIFI_MODE_Value { get; set; }
        string P_WIFI_SSID_Value { get; set; }
        string P_WIFI_PWD_Value { get; set; }
        byte P_WIFI_SECURITY_Value { get; set; }
        byte P_WIFI_CHANNEL_Value { get; set; }
        byte P_WIFI_DHCP_Value { get; set; }

        string P_SetWIFI_IP_Value { get; set; }
        string P_WIFI_SubnetMASK_Value { get; set; }
        string P_WIFI_GATEWAY_Value { get; set; }
        string P_CurWIFI_IP_Value { get; set; }

        /// <summary>
        /// The five SetWEEK_ALL bytes describe one schedule entry by day, period, speed, hour and
        /// minute. ListDaysPeriod holds the periods as ListPeriod objects, and nothing in the
        /// interface keeps the two views in agreement.
        /// </summary>
        byte P_SetWEEK_ALL_Day { get; set; }
        byte P_SetWEEK_ALL_Period { get; set; }
        byte P_SetWEEK_ALL_Speed { get; set; }
        byte P_SetWEEK_ALL_Minuts { get; set; }
        byte P_SetWEEK_ALL_Hour { get; set; }

        List<ListPeriod> ListDaysPeriod { get; set; }
    }
}
