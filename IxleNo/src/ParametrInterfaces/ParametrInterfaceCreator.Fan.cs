/*
 * Declares one nested interface per fan parameter inside the partial class
 * ParametrInterfaceCreator. Each interface extends IConstValue and has exactly one read-write
 * property, named P_ followed by the part of the interface name after its IP_ prefix. A device
 * type can therefore be assembled from the parameters it supports, and code can test for a single
 * one with a check such as device is IP_BATTERY. Other files reach these types by simple name
 * through using static.
 */
using System;
using IxleNo;
using System.Drawing;

namespace IxleNo.ParametrInterfaces
{
    public partial class ParametrInterfaceCreator
    {
      
        public interface IP_BATTERY : IConstValue
        {
            byte P_BATTERY { get; set; }
        }

        public interface IP_24_HOURS_MODE : IConstValue
        {
            byte P_24_HOURS_MODE { get; set; }
        }

        /// <summary>
        /// P_RPM is int rather than byte, so values above 255 fit.
        /// </summary>
        public interface IP_RPM : IConstValue
        {
            int P_RPM { get; set; }
        }

       /// <summary>
       /// The remaining boost time is a TimeSpan rather than a raw count, so callers read hours,
       /// minutes and seconds directly.
       /// </summary>
       public interface IP_BOOST_LEFTOVER_TIMER : IConstValue
        {
            TimeSpan P_BOOST_LEFTOVER_TIMER { get; set; }
        }
        /// <summary>
        /// Each STATUS_ interface below holds a byte, as do the ENABLE_ interfaces, except
        /// IP_ENABLE_AQI_MODE, which is int.
        /// </summary>
        public interface IP_STATUS_TIMER : IConstValue
        {
            byte P_STATUS_TIMER { get; set; }
        }

        public interface IP_STATUS_HUMIDITY : IConstValue
        {
            byte P_STATUS_HUMIDITY { get; set; }
        }

        public interface IP_STATUS_LIGHT : IConstValue
        {
            byte P_STATUS_LIGHT { get; set; }
        }

        public interface IP_STATUS_TEMPERATURE : IConstValue
        {
            byte P_STATUS_TEMPERATURE { get; set; }
        }

        public interface IP_STATUS_MOTION : IConstValue
        {
            byte P_STATUS_MOTION { get; set; }
        }

        public interface IP_STATUS_SWITCH : IConstValue
        {
            byte P_STATUS_SWITCH { get; set; }
        }

        public interface IP_STATUS_INTERVAL : IConstValue
        {
            byte P_STATUS_INTERVAL { get; set; }
        }

        public interface IP_STATUS_SILENT : IConstValue
        {
            byte P_STATUS_SILENT { get; set; }
        }

        public interface IP_ENABLE_LIGHT : IConstValue
        {
            byte P_ENABLE_LIGHT { get; set; }
        }

        public interface IP_ENABLE_TEMPERATURE : IConstValue
        {
            byte P_ENABLE_TEMPERATURE { get; set; }
        }

        public interface IP_ENABLE_MOTION : IConstValue
        {
            byte P_ENABLE_MOTION { get; set; }
        }

        public interface IP_ENABLE_EXTERNAL_SWITCH : IConstValue
        {
            byte P_ENABLE_EXTERNAL_SWITCH { get; set; }
        }

        public interface IP_ENABLE_INTERVAL_MODE : IConstValue
        {
            byte P_ENABLE_INTERVAL_MODE { get; set; }
        }

        public interface IP_ENABLE_SILENT_MODE : IConstValue
        {
            byte P_ENABLE_SILENT_MODE { get; set; }
        }

        /// <summary>
        /// From and To bound the silent period as TimeSpan values, and no rule here orders them, so
        /// From may be later than To.
        /// </summary>
        public interface IP_FROM_SILENT_MODE : IConstValue
        {
            TimeSpan P_FROM_SILENT_MODE { get; set; }
        }

        public interface IP_TO_SILENT_MODE : IConstValue
        {
           TimeSpan P_TO_SILENT_MODE { get; set; }
        }

        public interface IP_TURN_OFF_DELAY_TIMER : IConstValue
        {
            TimeSpan P_TURN_OFF_DELAY_TIMER { get; set; }
        }

        public interface IP_TURN_ON_DELAY_TIMER : IConstValue
        {
            TimeSpan P_TURN_ON_DELAY_TIMER { get; set; }
        }

        public interface IP_RESET_TO_FACTORY : IConstValue
        {
            byte P_RESET_TO_FACTORY { get; set; }
        }

        /// <summary>
        /// Network name and password are single bytes here rather than text, unlike the string SSID
        /// and password in IVentilator.
        /// </summary>
        public interface IP_WIFI_NAME : IConstValue
        {
            byte P_WIFI_NAME { get; set; }
        }

        public interface IP_WIFI_PASSWORD : IConstValue
        {
            byte P_WIFI_PASSWORD { get; set; }
        }

        public interface IP_TYPE_OF_SECURITY : IConstValue
        {
            byte P_TYPE_OF_SECURITY { get; set; }
        }

        public interface IP_ENABLE_DHCP : IConstValue
        {
            byte P_ENABLE_DHCP { get; set; }
        }

        /// <summary>
        /// The name repeats IP_ because the interface prefix is followed by the parameter name
        /// IP_ADDRESS, and the property is a byte.
        /// </summary>
        public interface IP_IP_ADDRESS : IConstValue
        {
            byte P_IP_ADDRESS { get; set; }
        }

        public interface IP_APPLY_NEW_WIFI_PARAM : IConstValue
        {
            byte P_APPLY_NEW_WIFI_PARAM { get; set; }
        }

        public interface IP_CURRENT_HUMIDITY : IConstValue
        {
            byte P_CURRENT_HUMIDITY { get; set; }
        }

        public interface IP_CURRENT_LIGHT : IConstValue
        {
            byte P_CURRENT_LIGHT { get; set; }
        }

        public interface IP_CURRENT_MOTION : IConstValue
        {
            byte P_CURRENT_MOTION { get; set; }
        }

        /// <summary>
        /// This is the only double in this set of interfaces, so temperatures can carry fractions.
        /// </summary>
        public interface IP_CURRENT_TEMPERATURE : IConstValue
        {
            double P_CURRENT_TEMPERATURE { get; set; }
        }

        /// <summary>
        /// Color comes from System.Drawing, which is why that namespace is imported.
        /// </summary>
        public interface IP_RGB_COLOR : IConstValue
        {
            Color P_RGB_COLOR { get; set; }
        }

        /// <summary>
        /// This is a byte here, matching IiFAN, while IVento declares a string P_SearchDeviceID, so
        /// a class implementing both this interface and IVento would need an explicit
        /// implementation for one of them.
        /// </summary>
        public interface IP_SearchDeviceID : IConstValue
        {
            byte P_SearchDeviceID { get; set; }
        }

        public interface IP_MANUAL_MODE : IConstValue
        {
            byte P_MANUAL_MODE { get; set; }
        }

        public interface IP_RH_SPEED : IConstValue
        {
            byte P_RH_SPEED { get; set; }
        }

        public interface IP_AQI_SPEED : IConstValue
        {
            byte P_AQI_SPEED { get; set; }
        }

        /// <summary>
        /// This is an int here, matching IiFAN's own P_ENABLE_AQI_MODE, so one property in an
        /// implementing class serves both.
        /// </summary>
        public interface IP_ENABLE_AQI_MODE : IConstValue
        {
            int P_ENABLE_AQI_MODE { get; set; }
        }

        public interface IP_STATUS_AQI : IConstValue
        {
            byte P_STATUS_AQI { get; set; }
        }

        public interface IP_24HOURS_SPEED : IConstValue
        {
            byte P_24HOURS_SPEED { get; set; }
        }
    }
}
