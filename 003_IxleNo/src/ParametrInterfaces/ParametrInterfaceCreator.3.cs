using System;
using System.Collections.Generic;
using IxleNo;

namespace IxleNo.ParametrInterfaces
{
    /// <summary>
    /// Base for every parameter interface: the parameter's code and the page it belongs to.
    /// </summary>
    public interface IConstValue
    {
        ushort ConstValue { get; set; }
        /// <summary>
        /// Page is an int here but a byte in IParametr, so copying between them needs a conversion.
        /// </summary>
        int Page { get; set; }
    }

    public partial class ParametrInterfaceCreator
    {
        public interface IP_MINUTES_AFTER_REBOOT : IConstValue
        {
            byte P_MINUTES_AFTER_REBOOT { get; set; }
        }

        public interface IP_RESET_FILTER_TIMER : IConstValue
        {
            byte P_RESET_FILTER_TIMER { get; set; }
        }

        public interface IP_BoostDelaySwitchingOff : IConstValue
        {
            byte P_BoostDelaySwitchingOff { get; set; }
        }

        public interface IP_BoostDelaySwitchingOn : IConstValue
        {
            byte P_BoostDelaySwitchingOn { get; set; }
        }

        public interface IP_ManualSPEED : IConstValue
        {
            byte P_ManualSPEED { get; set; }
        }

        public interface IP_MinSPEED : IConstValue
        {
            byte P_MinSPEED { get; set; }
        }

        public interface IP_MaxSPEED : IConstValue
        {
            byte P_MaxSPEED { get; set; }
        }

        public interface IP_Set10V_SENSOR : IConstValue
        {
            byte P_Set10V_SENSOR { get; set; }
        }

        public interface IP_SetRH : IConstValue
        {
            byte P_SetRH { get; set; }
        }

        /// <summary>
        /// A ushort, so the filter timer can go above 255.
        /// </summary>
        public interface IP_SetFILTER_TIMER : IConstValue
        {
            ushort P_SetFILTER_TIMER { get; set; }
        }

        public interface IP_Reacting10V_SENSOR : IConstValue
        {
            byte P_Reacting10V_SENSOR { get; set; }
        }
    
        public interface IP_DIRECTION_MODE : IConstValue
        {
            byte P_DIRECTION_MODE { get; set; }
        }

        public interface IP_TIMER : IConstValue
        {
            byte P_TIMER { get; set; }
        }

        public interface IP_SPEED_MODE : IConstValue
        {
            byte P_SPEED_MODE { get; set; }
        }

        public interface IP_POWER : IConstValue
        {
            byte P_POWER { get; set; }
        }

        public interface IP_CurBoostSWITCH : IConstValue
        {
            byte P_CurBoostSWITCH { get; set; }
        }

        /// <summary>
        /// The remaining timer time as a duration.
        /// </summary>
        public interface IP_CurTIMER_TIME : IConstValue
        {
            TimeSpan P_CurTIMER_TIME { get; set; }
        }

        public interface IP_RTC_TIME : IConstValue
        {
            TimeSpan P_RTC_TIME { get; set; }
        }

        public interface IP_RTC_CALENDAR : IConstValue
        {
            /// <summary>
            /// Only the date part is implied, since the time is held in IP_RTC_TIME.
            /// </summary>
            DateTime P_RTC_CALENDAR { get; set; }
        }

        public interface IP_SetNightTIMER : IConstValue
        {
            TimeSpan P_SetNightTIMER { get; set; }
        }

        public interface IP_SetPartyTIMER : IConstValue
        {
            TimeSpan P_SetPartyTIMER { get; set; }
        }

        public interface IP_CurFILTER_TIMER : IConstValue
        {
            TimeSpan P_CurFILTER_TIMER { get; set; }
        }


        public interface IP_StateFILTER : IConstValue
        {
            byte P_StateFILTER { get; set; }
        }

        public interface IP_ReactingHUMIDITY : IConstValue
        {
            byte P_ReactingHUMIDITY { get; set; }
        }

        public interface IP_BOOST_MODE : IConstValue
        {
            byte P_BOOST_MODE { get; set; }
        }

        public interface IP_CurRH_Int : IConstValue
        {
            byte P_CurRH_Int { get; set; }
        }

        public interface IP_IntRH_CTRL : IConstValue
        {
            byte P_IntRH_CTRL { get; set; }
        }

        public interface IP_BoostSWITCH_CTRL : IConstValue
        {
            byte P_BoostSWITCH_CTRL { get; set; }
        }

        public interface IP_10V_SENSOR_CTRL : IConstValue
        {
            byte P_10V_SENSOR_CTRL { get; set; }
        }

        public interface IP_Cur10V_SENSOR : IConstValue
        {
            byte P_Cur10V_SENSOR { get; set; }
        }

        public interface IP_CurVBAT : IConstValue
        {
            byte P_CurVBAT { get; set; }
        }


       /// <summary>
       /// Correction values are bytes, so any sign convention is not visible from the type.
       /// </summary>
       public interface IP_CorrTEMP_SuAirIn : IConstValue
        {
            byte P_CorrTEMP_SuAirIn { get; set; }
        }

        public interface IP_CorrTEMP_ExAirIn : IConstValue   
        {
            byte P_CorrTEMP_ExAirIn { get; set; }
        }

        public interface IP_CorrTEMP_ExAirOut : IConstValue
        {
            byte P_CorrTEMP_ExAirOut { get; set; }
        }

        public interface IP_CorrTEMP_Ext : IConstValue
        {
            byte P_CorrTEMP_Ext { get; set; }
        }

        public interface IP_CorrTEMP_SuAirOut : IConstValue
        {
            byte P_CorrTEMP_SuAirOut { get; set; }
        }

        public interface IP_CorrTEMP_Water : IConstValue
        {
            byte P_CorrTEMP_Water { get; set; }
        }

        public interface IP_SetTEMP : IConstValue
        {
            byte P_SetTEMP { get; set; }
        }

        public interface IP_SetTIMER_TEMP : IConstValue
        {
            byte P_SetTIMER_TEMP { get; set; }
        }

        public interface IP_TEMP_CTRL : IConstValue
        {
            byte P_TEMP_CTRL { get; set; }
        }

        public interface IP_MainHEATER_TYPE : IConstValue
        {
            byte P_MainHEATER_TYPE { get; set; }
        }

        public interface IP_SuSPEED1 : IConstValue
        {
            byte P_SuSPEED1 { get; set; }
        }

        public interface IP_ExSPEED1 : IConstValue
        {
            byte P_ExSPEED1 { get; set; }
        }

        public interface IP_SuSPEED2 : IConstValue
        {
            byte P_SuSPEED2 { get; set; }
        }

        public interface IP_ExSPEED2 : IConstValue
        {
            byte P_ExSPEED2 { get; set; }
        }

        public interface IP_SuSPEED3 : IConstValue
        {
            byte P_SuSPEED3 { get; set; }
        }

        public interface IP_ExSPEED3 : IConstValue
        {
            byte P_ExSPEED3 { get; set; }
        }

        /// <summary>
        /// Fan speed readings are ushort, up to 65535.
        /// </summary>
        public interface IP_SuRPM : IConstValue
        {
            ushort P_SuRPM { get; set; } 
        }

        public interface IP_ExRPM : IConstValue
        {
            ushort P_ExRPM { get; set; }
        }

        public interface IP_ETHR_AVAIL : IConstValue
        {
            byte P_ETHR_AVAIL { get; set; }
        }

        public interface IP_WIFI_AVAIL : IConstValue
        {
            byte P_WIFI_AVAIL { get; set; }
        }

        public interface IP_LOCK : IConstValue
        {
            byte P_LOCK { get; set; }
        }


        /// <summary>
        /// The C prefix marks a command, written to trigger an action, not a stored setting.
        /// </summary>
        public interface IC_RESET_FILTER_TIMER : IConstValue
        {
            byte C_RESET_FILTER_TIMER { get; set;}
        }

        public interface IC_RESET_MAINTENANCE_TIMER : IConstValue
        {
            byte C_RESET_MAINTENANCE_TIMER { get; set; }
        }

        /// <summary>
        /// Temperature readings are doubles, so fractional values can be kept.
        /// </summary>
        public interface IP_CurTEMP_SuAirIn : IConstValue
        {
            double P_CurTEMP_SuAirIn { get; set; }
        }

        public interface IP_CurTEMP_SuAirOut : IConstValue
        {
            double P_CurTEMP_SuAirOut { get; set; }
        }

        public interface IP_CurTEMP_ExAirIn : IConstValue
        {
            double P_CurTEMP_ExAirIn { get; set; }
        }

        public interface IP_CurTEMP_ExAirOut : IConstValue
        {
            double P_CurTEMP_ExAirOut { get; set; }
        }

        public interface IP_CurTEMP_Ext : IConstValue
        {
            double P_CurTEMP_Ext { get; set; }
        }

        public interface IP_CurTEMP_Water : IConstValue
        {
            double P_CurTEMP_Water { get; set; }
        }

        public interface IP_BEEPER_EN : IConstValue
        {
            byte P_BEEPER_EN { get; set; }
        }
        
        /// <summary>
        /// Alarm state as a raw byte array whose length is not fixed here.
        /// </summary>
        public interface IP_CurALARMS : IConstValue
        {
            byte[] P_CurALARMS { get; set; }
        }

        public interface IP_BRIGHTNESS_SETUP : IConstValue
        {
            byte P_BRIGHTNESS_SETUP { get; set; }
        }

        public interface IC_RESET_ALARM : IConstValue
        {
            byte C_RESET_ALARM { get; set; }
        }

        public interface IC_RESTORE_FACTORY : IConstValue
        {
            byte C_RESTORE_FACTORY { get; set; }
        }

        /// <summary>
        /// The property name starts with a non-Latin С, so it differs from a Latin spelling and
        /// from the interface name.
        /// </summary>
        public interface IC_OUT_WIFI_SetupMODE : IConstValue
        {
             byte С_OUT_WIFI_SetupMODE { get; set; }
        }

        /// <summary>
        /// The current address is kept as a string, so no address validation happens at this level.
        /// </summary>
        public interface IP_CurWIFI_IP : IConstValue
        {
            string P_CurWIFI_IP { get; set; }
        }

        public interface IP_DeviceTYPE : IConstValue
        {
            ushort P_DeviceTYPE { get; set; }
        }

        public interface IP_FireALARM_CTRL : IConstValue
        {
            byte P_FireALARM_CTRL { get; set; }
        }

        /// <summary>
        /// The device password is a plain string.
        /// </summary>
        public interface IP_DevicePWD : IConstValue
        {
            string P_DevicePWD { get; set; }
        }

        public interface IP_TotalWorkingTime : IConstValue
        {
            TimeSpan P_TotalWorkingTime { get; set; }
        }

        /// <summary>
        /// One schedule entry, given as day, period, speed, hour and minute.
        /// </summary>
        public interface IP_SetWEEK_ALL : IConstValue
        {
            byte P_SetWEEK_ALL_Day { get; set; }
            byte P_SetWEEK_ALL_Period { get; set; }
            byte P_SetWEEK_ALL_Speed { get; set; }
            byte P_SetWEEK_ALL_Minuts { get; set; }
            /// <summary>
            /// Spelled Minuts, so code that refers to it must use this exact spelling.
            /// </summary>
            byte P_SetWEEK_ALL_Hour { get; set; }
        }

        public interface IP_WEEK : IConstValue
        {
            /// <summary>
            /// The full weekly schedule as a list of periods.
            /// </summary>
            List<ListPeriod> ListDaysPeriod { get; set; }
        }

        public interface IP_AllowBoostInPassivVentMode : IConstValue
        {
            byte P_AllowBoostInPassivVentMode { get; set; }
        }

        public interface IP_PassivVentMode : IConstValue
        {
            byte P_PassivVentMode { get; set; }
        }

        public interface IP_C_RestorSpeedSettings : IConstValue
        {
            byte P_C_RestorSpeedSettings { get; set; }
        }

        /// <summary>
        /// The version and date strings come in pairs for each firmware: main, HMI and Wi-Fi.
        /// </summary>
        public interface IP_VerMAIN_FMW : IConstValue
        {
            string P_VerMAIN_FMW_Version { get; set; }
            string P_VerMAIN_FMW_Date { get; set; }
        }

        public interface IP_VerHMI_FMW : IConstValue
        {
            string P_VerHMI_FMW_Version { get; set; }
            string P_VerHMI_FMW_Date { get; set; }
        }

        public interface IP_VerWiFi_FMW : IConstValue
        {
            string P_VerWiFi_FMW_Version { get; set; }
            string P_VerWiFi_FMW_Date { get; set; }
        }

        public interface IP_WIFI_MODE : IConstValue
        {
            byte P_WIFI_MODE { get; set; }
        }

        public interface IP_WIFI_SSID : IConstValue
        {
            string P_WIFI_SSID { get; set; }
        }

        public interface IP_WIFI_PWD : IConstValue
        {
            /// <summary>
            /// The Wi-Fi password is a plain string.
            /// </summary>
            string P_WIFI_PWD { get; set; }
        }

        public interface IP_WIFI_SECURITY : IConstValue
        {
            byte P_WIFI_SECURITY { get; set; }
        }

        public interface IP_WIFI_CHANNEL : IConstValue
        {
            byte P_WIFI_CHANNEL { get; set; }
        }

        public interface IP_WIFI_DHCP : IConstValue
        {
            byte P_WIFI_DHCP { get; set; }
        }

        public interface IP_WIFI_IP : IConstValue
        {
            string P_WIFI_IP { get; set; }
        }

        public interface IP_WIFI_SubnetMASK : IConstValue
        {
            string P_WIFI_SubnetMASK { get; set; }
        }

        public interface IP_WIFI_GATEWAY : IConstValue
        {
            string P_WIFI_GATEWAY { get; set; }
        }

        public interface IP_MinSPEED_MODE : IConstValue
        {
            byte P_MinSPEED_MODE { get; set; }
        }

        public interface IP_MaxSPEED_MODE : IConstValue
        {
            byte P_MaxSPEED_MODE { get; set; }
        }

        public interface IP_TIMER_MODE : IConstValue
        {
            byte P_TIMER_MODE { get; set; }
        }

        public interface IP_SelTEMP_SENSOR : IConstValue
        {
            byte P_SelTEMP_SENSOR { get; set; }
        }

        public interface IP_CurSelTEMP : IConstValue
        {
            double P_CurSelTEMP { get; set; }
        }

        public interface IP_CurFireALARM : IConstValue
        {
            byte P_CurFireALARM { get; set; }
        }

        public interface IP_SuSPEED4 : IConstValue
        {
            byte P_SuSPEED4 { get; set; }
        }

        public interface IP_ExSPEED4 : IConstValue
        {
            byte P_ExSPEED4 { get; set; }
        }

        public interface IP_SuSPEED5 : IConstValue
        {
            byte P_SuSPEED5 { get; set; }
        }

        public interface IP_ExSPEED5 : IConstValue
        {
            byte P_ExSPEED5 { get; set; }
        }

        public interface IP_BlowingSPEED : IConstValue
        {
            byte P_BlowingSPEED { get; set; }
        }

        /// <summary>
        /// Weekly schedule speed and temperature for the Micra family.
        /// </summary>
        public interface IP_SetWEEK : IConstValue
        {
            byte P_SetWEEK_SPEED { get; set; }
            byte P_SetWEEK_TEMP { get; set; }
        }

        public interface IP_StatusHEATER : IConstValue
        {
            byte P_StatusHEATER { get; set; }
        }

        public interface IP_WIFI_CONN : IConstValue
        {
            byte P_WIFI_CONN { get; set; }
        }

        public interface IP_StatusFanBLOWING : IConstValue
        {
            byte P_StatusFanBLOWING { get; set; }
        }

        public interface IP_RECIR_MODE : IConstValue
        {
            byte P_RECIR_MODE { get; set; }
        }

        public interface IP_PanelTYPE : IConstValue
        {
            ushort P_PanelTYPE { get; set; }
        }


        /// <summary>
        /// Relay settings come in pairs, and the _01 variant is a second set with the same shape.
        /// </summary>
        public interface IP_Set4Relay_Function : IConstValue
        {
            byte P_Set4Relay_Function { get; set; }
        }
        public interface IP_Set4Relay_Function_01 : IConstValue
        {
            byte P_Set4Relay_Function_01 { get; set; }
        }

        public interface IP_Set4Relay_Sensor : IConstValue
        {
            byte P_Set4Relay_Sensor { get; set; }
        }

        public interface IP_Set4Relay_Sensor_01 : IConstValue
        {
            byte P_Set4Relay_Sensor_01 { get; set; }
        }

        public interface IP_Set4Relay_0V_SignalVal : IConstValue
        {
            byte P_Set4Relay_0V_SignalVal { get; set; }
        }

        public interface IP_Set4Relay_10V_SignalVal : IConstValue
        {
            byte P_Set4Relay_10V_SignalVal { get; set; }
        }

        public interface IP_Set4Relay_0V_SignalVal_01 : IConstValue
        {
            byte P_Set4Relay_0V_SignalVal_01 { get; set; }
        }

        public interface IP_Set4Relay_10V_SignalVal_01 : IConstValue
        {
            byte P_Set4Relay_10V_SignalVal_01 { get; set; }
        }

        public interface IP_Set4Relay_Hyst : IConstValue
        {
            byte P_Set4Relay_Hyst { get; set; }
        }

        public interface IP_Set4Relay_Hyst_01 : IConstValue
        {
            byte P_Set4Relay_Hyst_01 { get; set; }
        }

        /// <summary>
        /// The current relay reading is a double.
        /// </summary>
        public interface IP_Set4Relay_CurVal : IConstValue
        {
            double P_Set4Relay_CurVal { get; set; }
        }

        public interface IP_Set4Relay_CurVal_01 : IConstValue
        {
            double P_Set4Relay_CurVal_01 { get; set; }
        }
        public interface IP_Set4Relay_ValueSeter_01 : IConstValue
        {
            byte P_Set4Relay_ValueSeter_01 { get; set; }
        }

        /// <summary>
        /// VOC levels are signed 16-bit values.
        /// </summary>
        public interface IP_Set4Relay_VOCDetectedLevel : IConstValue
        {
            System.Int16 P_Set4Relay_VOCDetectedLevel { get; set; }
        }
        public interface IP_Set4Relay_VOCDetectedLevel_01 : IConstValue
        {
            System.Int16 P_Set4Relay_VOCDetectedLevel_01 { get; set; }
        }
        /// <summary>
        /// The pollution level is raw bytes, with a length that is not fixed here.
        /// </summary>
        public interface IP_Set4Relay_VOCpollutionLevel : IConstValue
        {
            byte[] P_Set4Relay_VOCpollutionLevel { get; set; }
        }
        public interface IP_Set4Relay_VOCpollutionLevel_01 : IConstValue
        {
            byte[] P_Set4Relay_VOCpollutionLevel_01 { get; set; }
        }
        public interface IP_Set4Relay_VOCfallback : IConstValue
        {
            System.Int16 P_Set4Relay_VOCfallback { get; set; }
        }
        public interface IP_Set4Relay_VOCfallback_01 : IConstValue
        {
            System.Int16 P_Set4Relay_VOCfallback_01 { get; set; }
        }

        /// <summary>
        /// Velocity is a double.
        /// </summary>
        public interface IP_Set4Relay_Velocity : IConstValue
        {
            double P_Set4Relay_Velocity { get; set; }
        }
        public interface IP_Set4Relay_Velocity_01 : IConstValue
        {
            double P_Set4Relay_Velocity_01 { get; set; }
        }
    }
}
