/*
 * Continues the partial ParametrInterfaceCreator class with further one-property parameter
 * interfaces. None of these extend IConstValue, so an object reached through one of them exposes
 * no ConstValue or Page by that route. Two interfaces extend others: IP_BOOST_MODE extends
 * IP_POWER, and IP_ManualSPEED extends IP_MinSPEED and IP_MaxSPEED, so implementing the child also
 * requires the parents' members. IP_POWER and IP_SPEED_MODE also declare string-returning command
 * builders, which makes them the only interfaces here with methods. A few members use collection
 * types defined elsewhere: P_AlarmsHistoryLIST, ListPeriod and ChartElementList.
 */
using System;
using System.Collections.Generic;

namespace IxleNo.ParametrInterfaces
{
    /// <summary>
    /// Holds one small interface per device parameter. A device model implements only the
    /// interfaces for the parameters it supports, so callers can test for a parameter with a type
    /// check.
    /// </summary>
    public partial class ParametrInterfaceCreator
    {
        /// <summary>
        /// This interface does not extend IConstValue and is a separate type from
        /// IP_RESET_FILTER_TIMER, so an object may implement one of them without the other.
        /// </summary>
        public interface IC_RESET_FILTER_TIMER
        {
            byte C_RESET_FILTER_TIMER { get; set; }
        }

        /// <summary>
        /// IVentoOld extends this interface, which uses no P_ prefix. IP_CURRENT_HUMIDITY in the
        /// Fan part is a separate interface based on IConstValue.
        /// </summary>
        public interface ICurrent_Humidity
        {
            byte Current_Humidity { get; set; }
        }

        /// <summary>
        /// The 10 V sensor is spread over four interfaces: control here, P_Cur10V_SENSOR,
        /// P_Reacting10V_SENSOR and P_Set10V_SENSOR. A device can implement any of them on its own.
        /// </summary>
        public interface IP_10V_SENSOR_CTRL
        {
            byte P_10V_SENSOR_CTRL { get; set; }
        }

        public interface IP_AllowBoostInPassivVentMode
        {
            byte P_AllowBoostInPassivVentMode { get; set; }
        }

        public interface IP_AutoReductionAirFlow
        {
            byte P_AutoReductionAirFlow { get; set; }
        }

        public interface IP_BEEPER_EN
        {
            byte P_BEEPER_EN { get; set; }
        }

        /// <summary>
        /// Inherits IP_POWER, so any type that offers boost also carries the power state and the
        /// power command.
        /// </summary>
        public interface IP_BOOST_MODE : IP_POWER
        {
             /// <summary>
             /// Any object that is an IP_BOOST_MODE also passes a type check for IP_POWER, so code
             /// that handles power also receives boost-capable devices.
             /// </summary>
             byte P_BOOST_MODE { get; set; }
        }

        public interface IP_BOOST_SPEED
        {
            byte P_BOOST_SPEED { get; set; }
        }

        public interface IP_BPS_Position
        {
            byte P_BPS_Position { get; set; }
        }

        public interface IP_BPS_ROTOR_MODE
        {
            byte P_BPS_ROTOR_MODE { get; set; }
        }

        public interface IP_BPS_ROTOR_TYPE
        {
            byte P_BPS_ROTOR_TYPE { get; set; }
        }

        public interface IP_BRIGHTNESS_MODE
        {
             byte P_BRIGHTNESS_MODE { get; set; }
        }

        public interface IP_BRIGHTNESS_SETUP
        { byte P_BRIGHTNESS_SETUP { get; set; }
        }

        public interface IP_BoostDelaySwitchingOff
        {
            byte P_BoostDelaySwitchingOff { get; set; }
        }

        public interface IP_BoostDelaySwitchingOn
        {
            byte P_BoostDelaySwitchingOn { get; set; }
        }

        public interface IP_BoostSWITCH_CTRL
        {
            byte P_BoostSWITCH_CTRL { get; set; }
        }

        /// <summary>
        /// The AQI reading is an int, unlike P_CurVOC_Int (a byte) and P_CurCO2_Int (a ushort), so
        /// readers must handle each width separately.
        /// </summary>
        public interface IP_CURRENT_AQI
        {
            int P_CURRENT_AQI { get; set; }
        }

        /// <summary>
        /// The interface name starts with IP_ but its member starts with C_, so an implementer must
        /// spell the member exactly as declared.
        /// </summary>
        public interface IP_C_RestorSpeedSettings
        {
            byte C_RestorSpeedSettings { get; set; }
        }

        public interface IP_CoolerMODE
        {
            byte P_CoolerMODE { get; set; }
        }

        /// <summary>
        /// The correction values are doubles, so fractional and negative offsets fit. There is one
        /// correction for each temperature reading in the P_CurTEMP_ interfaces.
        /// </summary>
        public interface IP_CorrTEMP_ExAirIn
        {
            double P_CorrTEMP_ExAirIn { get; set; }
        }

        public interface IP_CorrTEMP_ExAirOut
        {
            double P_CorrTEMP_ExAirOut { get; set; }
        }

        public interface IP_CorrTEMP_Ext
        {
            double P_CorrTEMP_Ext { get; set; }
        }

        public interface IP_CorrTEMP_SuAirIn
        {
            double P_CorrTEMP_SuAirIn { get; set; }
        }

        public interface IP_CorrTEMP_SuAirOut
        {
            double P_CorrTEMP_SuAirOut { get; set; }
        }

        public interface IP_CorrTEMP_Water
        {
            double P_CorrTEMP_Water { get; set; }
        }

        public interface IP_Cur10V_SENSOR
        {
            byte P_Cur10V_SENSOR { get; set; }
        }

        public interface IP_CurALARMS
        {
            /// <summary>
            /// The member is named ALARMs, not P_ plus the interface name, and its type
            /// P_AlarmsHistoryLIST is declared elsewhere.
            /// </summary>
            P_AlarmsHistoryLIST ALARMs { get; set; }
        }

        public interface IP_CurBoostSWITCH
        {
            byte P_CurBoostSWITCH { get; set; }
        }

        /// <summary>
        /// A ushort allows readings up to 65535, the same type as the P_SetCO2 set point, so a
        /// reading and a threshold can be compared directly.
        /// </summary>
        public interface IP_CurCO2_Int
        {
            ushort P_CurCO2_Int { get; set; }
        }

        public interface IP_CurFILTER_TIMER 
        {
            /// <summary>
            /// The current filter timer is a TimeSpan, while P_SetFILTER_TIMER is a ushort. Code
            /// that moves a value between them has to convert.
            /// </summary>
            TimeSpan P_CurFILTER_TIMER { get; set; }
        }

        public interface IP_CurRH_Int
        {
            byte P_CurRH_Int { get; set; }
        }

        public interface IP_CurTEMP_ExAirIn
        {
            double P_CurTEMP_ExAirIn { get; set; }
        }

        public interface IP_CurTEMP_ExAirOut
        {
            double P_CurTEMP_ExAirOut { get; set; }
        }

        public interface IP_CurTEMP_SuAirIn
        {
            double P_CurTEMP_SuAirIn { get; set; }
        }

        public interface IP_CurTEMP_SuAirOut
        {
            double P_CurTEMP_SuAirOut { get; set; }
        }

        public interface IP_CurTIMER_TIME
        {
            /// <summary>
            /// The parameter code of this timer is also listed in
            /// ParametrNumberInDevice.CurTIMER_TIME.
            /// </summary>
            TimeSpan P_CurTIMER_TIME { get; set; }
        }

        public interface IP_CurWeekSpeedMODE
        {
            byte P_CurWeekSpeedMODE { get; set; }
        }

        public interface IP_CurVBAT
        {
            /// <summary>
            /// Battery voltage is a double, so fractional volts fit.
            /// </summary>
            double P_CurVBAT { get; set; }
        }

        public interface IP_CurVOC_Int
        {
            byte P_CurVOC_Int { get; set; }
        }

        public interface IP_DEF_MODE
        {
            byte P_DEF_MODE { get; set; }
        }

        public interface IP_DIRECTION_MODE
        {
            byte P_DIRECTION_MODE { get; set; }
        }

        public interface IP_DefStatus
        {
            byte P_DefStatus { get; set; }
        }

        /// <summary>
        /// Display on/off state and the off window are grouped here so they are always implemented
        /// together.
        /// </summary>
        public interface IP_DisplayOnOff
        {
            byte P_DisplayOnOff { get; set; }
            TimeSpan P_DisplayOffFrom { get; set; }
            TimeSpan P_DisplayOffTo { get; set; }
        }

        public interface IP_DisplayTempSensor
        {
            byte P_DisplayTempSensor { get; set; }
        }

        public interface IP_DisplayTimeInStandby
        {
            byte P_DisplayTimeInStandby { get; set; }
        }


        public interface IP_DisplayTimeSensors
        {
            byte P_DisplayTimeSensors { get; set; }
        }

        public interface IP_DisplayVocCO2Sensor
        {
            byte P_DisplayVocCO2Sensor { get; set; }
        }

        public interface IP_ENABLE_AQI
        {
            byte P_ENABLE_AQI { get; set; }
        }

        public interface IP_ENABLE_HUMIDITY
        {
            /// <summary>
            /// This member is named IP_ENABLE_HUMIDITY, not with the P_ prefix, so implementers
            /// must use that exact name.
            /// </summary>
            byte IP_ENABLE_HUMIDITY { get; set; }
        }

        public interface IP_ETHR_AVAIL
        {
            byte P_ETHR_AVAIL { get; set; }
        }

        /// <summary>
        /// Exhaust and supply RPM are ushort values, while P_RPM in the Fan part is an int.
        /// </summary>
        public interface IP_ExRPM
        {
            ushort P_ExRPM { get; set; }
        }

        /// <summary>
        /// Six exhaust speed levels, numbered 0 to 5, each in its own interface. The supply levels
        /// P_SuSPEED0 to P_SuSPEED5 follow the same pattern.
        /// </summary>
        public interface IP_ExSPEED0
        {
            byte P_ExSPEED0 { get; set; }
        }

        public interface IP_ExSPEED1
        {
            byte P_ExSPEED1 { get; set; }
        }

        public interface IP_ExSPEED2
        {
            byte P_ExSPEED2 { get; set; }
        }

        public interface IP_ExSPEED3
        {
            byte P_ExSPEED3 { get; set; }
        }

        public interface IP_ExSPEED4
        {
            byte P_ExSPEED4 { get; set; }
        }

        public interface IP_ExSPEED5
        {
            byte P_ExSPEED5 { get; set; }
        }

        public interface IP_FPLC_ExSPEED
        {
            byte P_FPLC_ExSPEED { get; set; }
        }

        public interface IP_FPLC_SuSPEED
        {
            byte P_FPLC_SuSPEED { get; set; }
        }

        public interface IP_INTERVAL_SPEED
        {
            byte P_INTERVAL_SPEED { get; set; }
        }

        public interface IP_IntCO2_CTRL
        {
            byte P_IntCO2_CTRL { get; set; }
        }

        public interface IP_IntRH_CTRL
        {
            byte P_IntRH_CTRL { get; set; }
        }

        public interface IP_IntVOC_CTRL
        {
            byte P_IntVOC_CTRL { get; set; }
        }

        /// <summary>
        /// The KKB hysteresis and its minimum on and off times are each one byte.
        /// </summary>
        public interface IP_KKB_HYSTERESIS
        {
            byte P_KKB_HYSTERESIS { get; set; }
        }

        public interface IP_KKB_MinTimeOFF
        {
            byte P_KKB_MinTimeOFF { get; set; }
        }

        public interface IP_KKB_MinTimeON
        {
            byte P_KKB_MinTimeON { get; set; }
        }

        public interface IP_KPD_Recup
        {
            byte P_KPD_Recup { get; set; }
        }

        public interface IP_MAIN_UpdFMW
        {
            string P_MAIN_UpdFMW { get; set; }
        }

        public interface IP_MANUAL_SPEED
        {
            /// <summary>
            /// This is a different interface from IP_ManualSPEED below; the names differ only in
            /// letter case. Only IP_ManualSPEED brings the min and max members with it.
            /// </summary>
            byte P_MANUAL_SPEED { get; set; }
        }

        public interface IP_MOTION_LIGHT_SPEED
        {
             byte P_MOTION_LIGHT_SPEED { get; set; }
        }

        public interface IP_MainHEATER_TYPE
        {
            byte P_MainHEATER_TYPE { get; set; }
        }

        public interface IP_MainHeaterMODE
        {
            byte P_MainHeaterMODE { get; set; }
        }

        /// <summary>
        /// Inherits the min and max speed interfaces, so a manual speed always comes with its
        /// allowed range.
        /// </summary>
        public interface IP_ManualSPEED : IP_MinSPEED, IP_MaxSPEED
        {
            /// <summary>
            /// The interface only makes the bounds available. Keeping P_ManualSPEED between
            /// P_MinSPEED and P_MaxSPEED is up to implementers and callers.
            /// </summary>
            byte P_ManualSPEED { get; set; }
        }

        public interface IP_MaxSPEED
        {
            byte P_MaxSPEED { get; set; }
        }

        public interface IP_MinSPEED
        {
            byte P_MinSPEED { get; set; }
        }

        public interface IP_OPERATION_MODE
        {
            byte P_OPERATION_MODE { get; set; }
        }

        /// <summary>
        /// The power state is paired with the method that builds the command to change it. In
        /// VentoOld, that command flips the current state.
        /// </summary>
        public interface IP_POWER 
        {
            byte P_POWER { get; set; }

            /// <summary>
            /// Takes no argument, so whatever command it builds has to come from the implementing
            /// object's own state.
            /// </summary>
            string CreatePowerCommand();
        }

        public interface IP_PassivVentMode
        {
            byte P_PassivVentMode { get; set; }
        }

        public interface IP_PreHeaterMODE
        {
            byte P_PreHeaterMODE { get; set; }
        }

        public interface IP_RS485_ADDR
        {
            byte P_RS485_ADDR { get; set; }
        }

        public interface IP_RTC_CALENDAR
        {
            /// <summary>
            /// The calendar date is a DateTime, while P_RTC_TIME is a TimeSpan, so date and time of
            /// day are held by two separate interfaces.
            /// </summary>
            DateTime P_RTC_CALENDAR { get; set; }
        }

        public interface IP_RTC_TIME
        {
            TimeSpan P_RTC_TIME { get; set; }
        }

        public interface IP_Reacting10V_SENSOR
        {
            byte P_Reacting10V_SENSOR { get; set; }
        }

        public interface IP_ReactingHUMIDITY
        {
             byte P_ReactingHUMIDITY { get; set; }
        }

        /// <summary>
        /// The speed mode is paired with its command builder. In VentoOld, 0xFF means manual mode
        /// and produces a manual-speed command instead of a mode command.
        /// </summary>
        public interface IP_SPEED_MODE
        {
            byte P_SPEED_MODE { get; set; }

            /// <summary>
            /// Unlike CreatePowerCommand, this takes the target mode as an argument, and the string
            /// returned depends on that value.
            /// </summary>
            string CreateSpeedModeCommand(byte nextSpeedMode);
        }

        public interface IP_Set10V_SENSOR
        {
            byte P_Set10V_SENSOR { get; set; }
        }

        public interface IP_SetBpsRotorMANUAL
        {
            byte P_SetBpsRotorMANUAL { get; set; }
        }

        public interface IP_SetCO2
        {
            ushort P_SetCO2 { get; set; }
        }

        public interface IP_SetCoolerMANUAL
        {
            byte P_SetCoolerMANUAL { get; set; }
        }

        public interface IP_SetFILTER_TIMER
        {
            /// <summary>
            /// The set value is a raw ushort, not a duration. Compare it with the TimeSpan in
            /// P_CurFILTER_TIMER.
            /// </summary>
            ushort P_SetFILTER_TIMER { get; set; }
        }

        public interface IP_SetMainHeaterMANUAL
        {
            byte P_SetMainHeaterMANUAL { get; set; }
        }

        public interface IP_SetMinSuAirOutTEMP
        {
            byte P_SetMinSuAirOutTEMP { get; set; }
        }

        public interface IP_SetNightTIMER
        {
            /// <summary>
            /// The night and party timers are TimeSpans. Their parameter codes appear in
            /// ParametrNumberInDevice as SetNightTHRESHOLD and SetPartyTIMER.
            /// </summary>
            TimeSpan P_SetNightTIMER { get; set; }
        }

        public interface IP_SetPM2_5
        {
             /// <summary>
             /// The PM2.5 set point is a ushort, the same width as P_SetCO2.
             /// </summary>
             ushort P_SetPM2_5 { get; set; }
        }

        public interface IP_SetPartyTIMER
        {
            TimeSpan P_SetPartyTIMER { get; set; }
        }

        public interface IP_SetPreHeaterMANUAL
        {
            byte P_SetPreHeaterMANUAL { get; set; }
        }

        public interface IP_SetRH
        {
            byte P_SetRH { get; set; }
        }

        public interface IP_SetTEMP_WinterSummer
        {
            byte P_SetTEMP_WinterSummer { get; set; }
        }

        public interface IP_SetTIMER_TEMP
        {
            byte P_SetTIMER_TEMP { get; set; }
        }

        public interface IP_SetVOC
        {
            byte P_SetVOC { get; set; }
        }

        public interface IP_SetWEEK_ALL
        {
            /// <summary>
            /// The whole weekly schedule is one settable list of ListPeriod, so assigning the
            /// property replaces the list instead of changing single entries.
            /// </summary>
            List<ListPeriod> P_SetWEEK_ALL { get; set; }
        }

        public interface IP_StateFILTER
        {
            byte P_StateFILTER { get; set; }
        }

        public interface IP_StatusAirQUALITY
        {
            /// <summary>
            /// Five air-quality statuses belong to one interface, so an implementer must supply all
            /// five, one byte each.
            /// </summary>
            byte P_StatusAirQUALITY_RH { get; set; }
            byte P_StatusAirQUALITY_CO2 { get; set; }
            byte P_StatusAirQUALITY_PM25 { get; set; }
            byte P_StatusAirQUALITY_VOC { get; set; }
            byte P_StatusAirQUALITY_AQI { get; set; }
        }

        public interface IP_StatusHEATER
        {
            byte P_StatusHEATER { get; set; }
        }


        public interface IP_SuRPM
        {
            ushort P_SuRPM { get; set; }
        }


        public interface IP_SuSPEED0
        {
            byte P_SuSPEED0 { get; set; }
        }


        public interface IP_SuSPEED1
        {
            byte P_SuSPEED1 { get; set; }
        }


        public interface IP_SuSPEED2
        {
            byte P_SuSPEED2 { get; set; }
        }


        public interface IP_SuSPEED3
        {
            byte P_SuSPEED3 { get; set; }
        }


        public interface IP_SuSPEED4
        {
            byte P_SuSPEED4 { get; set; }
        }


        public interface IP_SuSPEED5
        {
            byte P_SuSPEED5 { get; set; }
        }

        public interface IP_TEMP_CTRL
        {
            byte P_TEMP_CTRL { get; set; }
        }

        public interface IP_TIMER
        {
            byte P_TIMER { get; set; }
        }

        public interface IP_VALUE_AQI
        {
            int P_VALUE_AQI { get; set; }
        }

        public interface IP_VALUE_HUMIDITY
        {
            byte P_VALUE_HUMIDITY { get; set; }
        }

        /// <summary>
        /// Signed, so temperatures below zero can be stored.
        /// </summary>
        public interface IP_VALUE_TEMPERATURE
        {
            sbyte P_VALUE_TEMPERATURE { get; set; }
        }

        public interface IP_WEEK
        {
            byte P_WEEK { get; set; }
        }

        public interface IP_WIFI_AVAIL
        {
            byte P_WIFI_AVAIL { get; set; }
        }

        public interface IP_WIFI_PWD_FirstHALF
        {
            /// <summary>
            /// The Wi-Fi password is split into two separate interfaces, one for each half, so
            /// implementing one half does not require the other.
            /// </summary>
            string P_WIFI_PWD_FirstHALF { get; set; }
        }

        public interface IP_WIFI_PWD_SecondHALF
        {
            string P_WIFI_PWD_SecondHALF { get; set; }
        }

        public interface IP_WaterMaxAlarmTemp
        {

            /// <summary>
            /// The water temperature limits are bytes, covering 0 to 255 with no negative values,
            /// unlike the sbyte in IP_VALUE_TEMPERATURE.
            /// </summary>
            byte P_WaterMaxAlarmTemp { get; set; }
        }

        public interface IP_WaterMaxStartTemp
        {

            byte P_WaterMaxStartTemp { get; set; }
        }

        public interface IP_WaterMaxStartTime
        {
            byte P_WaterMaxStartTime { get; set; }
        }

        public interface IP_WaterMinAlarmTemp
        {

            byte P_WaterMinAlarmTemp { get; set; }
        }

        public interface IP_WaterMinStartTemp
        {

            byte P_WaterMinStartTemp { get; set; }
        }

        public interface IP_WaterValveMinPos
        {
            byte P_WaterValveMinPos { get; set; }
        }

        /// <summary>
        /// Settings for the chart history list: its entries, the cap on entries, and the paging
        /// step used while downloading. The step used for page checks is read-only.
        /// </summary>
        public interface IP_AirQualityHistory
        {
            ChartElementList ChartList { get; set; }

            int MaxCountEntry { get; set; }
            int NextStepChartList { get; set; }

            /// <summary>
            /// Get-only, so callers cannot assign it, and each implementer decides how to produce
            /// the value.
            /// </summary>
            int NextStepChartListForCheckInPage { get; }

            int SpeedChartDownload { get; set; }
        }

        /// <summary>
        /// The timer after any sensor reacts. In VentoOld it is filled from a 3-byte count of
        /// seconds.
        /// </summary>
        public interface ISetting_Timer_after_reacting_any_sensor
        {
            TimeSpan Setting_Timer_after_reacting_any_sensor { get; set; }
        }

    }
}
