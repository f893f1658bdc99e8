/*
 * Declares the IConstValue base and a set of one-property parameter interfaces on the partial
 * ParametrInterfaceCreator class, each of which extends IConstValue. A device class takes on a
 * parameter by implementing its interface, and code holding that object can test for the interface
 * and then read or write the typed value, with ConstValue and Page available on the same object.
 * Each value is typed to its content: bytes for flags and small settings, doubles for readings,
 * strings for addresses, versions and passwords, TimeSpan for durations, and Int16 or byte[] for
 * VOC data. All these interfaces share the one IConstValue, so a class that implements several of
 * them has a single ConstValue and Page for all, unless it implements them explicitly.
 */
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
        /// <summary>
        /// Settable, so the interface does not fix the code: each implementing object chooses it,
        /// within the ushort range of 0 to 65535.
        /// </summary>
        ushort ConstValue { get; set; }
        /// <summary>
        /// Page is an int here but a byte in IParametr, so copying between them needs a conversion.
        /// </summary>
        int Page { get; set; }
    }

    public partial class ParametrInterfaceCreator
    {
        /// <summary>
        /// A byte, so the count this parameter holds stops at 255.
        /// </summary>
        public interface IP_MINUTES_AFTER_REBOOT : IConstValue
        {
            byte P_MINUTES_AFTER_REBOOT { get; set; }
        }

        /// <summary>
        /// This is a different interface from IC_RESET_FILTER_TIMER in the other part of this
        /// class. That one uses a C_ member and does not extend IConstValue, so a type check for
        /// one does not match an object that implements only the other.
        /// </summary>
        public interface IP_RESET_FILTER_TIMER : IConstValue
        {
            byte P_RESET_FILTER_TIMER { get; set; }
        }



        /// <summary>
        /// A byte set point with no fractional part, unlike the double readings such as
        /// P_CurTEMP_Ext below.
        /// </summary>
        public interface IP_SetTEMP : IConstValue
        {
            byte P_SetTEMP { get; set; }
        }

        public interface IP_LOCK : IConstValue
        {
            byte P_LOCK { get; set; }
        }


        /// <summary>
        /// The IC_ interfaces here (maintenance timer reset, alarm reset, factory restore) extend
        /// IConstValue just like the IP_ ones, so the base type alone cannot tell them apart.
        /// </summary>
        public interface IC_RESET_MAINTENANCE_TIMER : IConstValue
        {
            byte C_RESET_MAINTENANCE_TIMER { get; set; }
        }

        /// <summary>
        /// Current temperatures are doubles, so fractional and negative readings fit.
        /// </summary>
        public interface IP_CurTEMP_Ext : IConstValue
        {
            double P_CurTEMP_Ext { get; set; }
        }

        public interface IP_CurTEMP_Water : IConstValue
        {
            double P_CurTEMP_Water { get; set; }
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

        /// <summary>
        /// A 16-bit device type, the same width as P_PanelTYPE further down.
        /// </summary>
        public interface IP_DeviceTYPE : IConstValue
        {
            ushort P_DeviceTYPE { get; set; }
        }

        /// <summary>
        /// The fire alarm control setting is a byte, separate from the P_CurFireALARM interface
        /// below, so a device may implement either one without the other.
        /// </summary>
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
            /// <summary>
            /// Held as a TimeSpan, the same type as P_CurFILTER_TIMER and P_CurTIMER_TIME in the
            /// other part of this class.
            /// </summary>
            TimeSpan P_TotalWorkingTime { get; set; }
        }

        /// <summary>
        /// The version and date strings come in pairs for each firmware: main, HMI and Wi-Fi.
        /// </summary>
        public interface IP_VerMAIN_FMW : IConstValue
        {
            /// <summary>
            /// An implementer of this interface must supply both the version and the date, even if
            /// it only knows one of them.
            /// </summary>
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

        /// <summary>
        /// The network name is a string here, whereas IP_WIFI_NAME in the Fan part is a byte, so
        /// these two interfaces cannot be used in place of each other.
        /// </summary>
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

        /// <summary>
        /// Security type, channel and DHCP flag are each one byte and each sits in its own
        /// interface, so a device can support any subset of them.
        /// </summary>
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

        /// <summary>
        /// The IP address, subnet mask and gateway are strings, so nothing at this level checks
        /// their format.
        /// </summary>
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

        /// <summary>
        /// These mode limits are separate from IP_MinSPEED and IP_MaxSPEED in the other part, which
        /// IP_ManualSPEED inherits. Implementing these does not satisfy that inheritance.
        /// </summary>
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

        /// <summary>
        /// The sensor choice is a byte, while the reading P_CurSelTEMP below is a double.
        /// </summary>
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

        public interface IP_BlowingSPEED : IConstValue
        {
            byte P_BlowingSPEED { get; set; }
        }

        /// <summary>
        /// Weekly schedule speed and temperature for the Micra family.
        /// </summary>
        public interface IP_SetWEEK : IConstValue
        {
            /// <summary>
            /// Both the week speed and the week temperature belong to one interface, so an
            /// implementer must supply the pair.
            /// </summary>
            byte P_SetWEEK_SPEED { get; set; }
            byte P_SetWEEK_TEMP { get; set; }
        }

        public interface IP_WIFI_CONN : IConstValue
        {
            byte P_WIFI_CONN { get; set; }
        }

        /// <summary>
        /// Blowing status is a byte, in an interface of its own apart from P_BlowingSPEED above.
        /// </summary>
        public interface IP_StatusFanBLOWING : IConstValue
        {
            byte P_StatusFanBLOWING { get; set; }
        }

        public interface IP_RECIR_MODE : IConstValue
        {
            byte P_RECIR_MODE { get; set; }
        }

        /// <summary>
        /// The panel type is a 16-bit value, like P_DeviceTYPE.
        /// </summary>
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

        /// <summary>
        /// The 0 V and 10 V signal values are bytes, so each end of the range is limited to 0 to
        /// 255.
        /// </summary>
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

        /// <summary>
        /// The hysteresis is a single byte for each relay set.
        /// </summary>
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
        /// <summary>
        /// This setter exists only in the _01 form among these interfaces.
        /// </summary>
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
            /// <summary>
            /// The fallback is Int16, the same signed type as the detected level, so the two can be
            /// compared without conversion.
            /// </summary>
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
