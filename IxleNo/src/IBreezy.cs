/*
 * Declares the IBreezy contract as IVento plus a list of IP_ parameter interfaces from
 * ParametrInterfaceCreator, and adds one delegate property.
 */
using System;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    public interface IBreezy : IVento,
        IP_IntCO2_CTRL,
        IP_IntVOC_CTRL,
        IP_SetCO2,
        IP_CurTEMP_SuAirIn,
        IP_CurTEMP_SuAirOut,
        IP_CurTEMP_ExAirIn,
        IP_CurTEMP_ExAirOut,
        IP_CurCO2_Int,
        IP_CurVOC_Int,
        IP_TEMP_CTRL,
        IP_StatusAirQUALITY,
        IP_WIFI_AVAIL,
        IP_WIFI_PWD_FirstHALF,
        IP_AirQualityHistory,
        IP_KPD_Recup,
        IP_CurWeekSpeedMODE,
        IP_ENABLE_AQI,
        IP_VALUE_AQI,
        IP_CURRENT_AQI,
        IP_BRIGHTNESS_SETUP,
        IP_DefStatus,
        IP_DisplayTempSensor,
        IP_DisplayVocCO2Sensor,
        IP_DisplayTimeSensors,
        IP_BRIGHTNESS_MODE,
        IP_StatusHEATER,
        IP_BEEPER_EN,
        IP_DisplayTimeInStandby,
        IP_DisplayOnOff,
        IP_CurALARMS

    {
        /// <summary>
        /// SentParametrs is a settable callback that takes a string and returns a bool; because it
        /// has a setter, any holder of the device can replace it.
        /// </summary>
        Func<string, bool> SentParametrs { get; set; }
    }
}
