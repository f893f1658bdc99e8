/*
 * Defines the iFan device contract. It combines IBaseDevice with single-parameter interfaces for
 * RTC, sensor values, speeds, boost, power and AQI, and declares the remaining parameters directly
 * in the body. Many of those direct members match an interface property in
 * ParametrInterfaceCreator.Fan.cs by both name and type, so a single public property in an
 * implementing class satisfies both.
 */
using System;
using IxleNo.ParametrInterfaces;
using System.Drawing;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;


namespace IxleNo
{
    public interface IiFAN : IBaseDevice,
       IP_RTC_TIME, IP_RTC_CALENDAR, IP_VALUE_TEMPERATURE, IP_VALUE_AQI, IP_VALUE_HUMIDITY, IP_MOTION_LIGHT_SPEED, 
       IP_BOOST_SPEED, IP_INTERVAL_SPEED, IP_MANUAL_SPEED, IP_BOOST_MODE, IP_POWER, IP_CURRENT_AQI, IP_ENABLE_AQI 
    {

        byte P_BATTERY { get; set; }
        byte P_24_HOURS_MODE { get; set; }
        int P_RPM { get; set; }
        TimeSpan P_BOOST_LEFTOVER_TIMER { get; set; }
        byte P_STATUS_TIMER { get; set; }
        byte P_STATUS_HUMIDITY { get; set; }
        byte P_STATUS_LIGHT { get; set; }
        byte P_STATUS_TEMPERATURE { get; set; }
        byte P_STATUS_MOTION { get; set; }
        byte P_STATUS_SWITCH { get; set; }
        byte P_STATUS_INTERVAL { get; set; }
        byte P_STATUS_SILENT { get; set; }

        byte P_ENABLE_HUMIDITY { get; set; }
        byte P_ENABLE_LIGHT { get; set; }
        byte P_ENABLE_TEMPERATURE { get; set; }
        byte P_ENABLE_MOTION { get; set; }
        byte P_ENABLE_EXTERNAL_SWITCH { get; set; }
        byte P_ENABLE_INTERVAL_MODE { get; set; }
        byte P_ENABLE_SILENT_MODE { get; set; }
        /// <summary>
        /// The silent-mode window and the delay timers are TimeSpan values, and nothing here
        /// requires the start to come before the end.
        /// </summary>
        TimeSpan P_FROM_SILENT_MODE { get; set; }
        TimeSpan P_TO_SILENT_MODE { get; set; }
        TimeSpan P_TURN_OFF_DELAY_TIMER { get; set; }
        TimeSpan P_TURN_ON_DELAY_TIMER { get; set; }
        byte P_RESET_TO_FACTORY { get; set; }
        /// <summary>
        /// Wi-Fi name, password, security, DHCP and IP address are bytes here, not strings, unlike
        /// P_CurWIFI_IP below.
        /// </summary>
        byte P_WIFI_NAME { get; set; }
        byte P_WIFI_PASSWORD { get; set; }
        byte P_TYPE_OF_SECURITY { get; set; }
        byte P_ENABLE_DHCP { get; set; }
        byte P_IP_ADDRESS { get; set; }
        byte P_APPLY_NEW_WIFI_PARAM { get; set; }
        string P_CurWIFI_IP { get; set; }
        byte P_CURRENT_HUMIDITY { get; set; }
        byte P_CURRENT_LIGHT { get; set; }
        byte P_CURRENT_MOTION { get; set; }
        /// <summary>
        /// Temperature is the only fractional current reading, while humidity, light and motion are
        /// bytes.
        /// </summary>
        double P_CURRENT_TEMPERATURE { get; set; }
        Color P_RGB_COLOR { get; set; }
        byte P_SearchDeviceID { get; set; }
        byte P_MANUAL_MODE { get; set; }
        byte P_RH_SPEED { get; set; }
        byte P_AQI_SPEED { get; set; }
        int P_ENABLE_AQI_MODE { get; set; }
        byte P_STATUS_AQI { get; set; }
        byte P_24HOURS_SPEED { get; set; }
    }
}
