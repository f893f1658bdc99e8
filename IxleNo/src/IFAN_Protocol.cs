/*
 * Byte parameter numbers for a separate device protocol. Three numbers carry two names each (0x0F,
 * 0x17 and 0x18). The Wi-Fi block, P_ALARM, P_SearchDeviceID, P_VerMAIN_FMW and P_DeviceTYPE use
 * the same numbers as in BGCP, while the sensor and mode numbers differ from BGCP's page-3 names.
 */
namespace IxleNo
{
    public class IFAN_Protocol
    {
        public const byte P_POWER = 0x01;
        public const byte P_BATTERY = 0x02;
        public const byte P_24_HOURS_MODE = 0x03;
        public const byte P_RPM = 0x04;
        public const byte P_BOOST_MODE = 0x05;
        public const byte P_BOOST_LEFTOVER_TIMER = 0x06;
        public const byte P_STATUS_TIMER = 0x07;
        public const byte P_STATUS_HUMIDITY = 0x08;
        public const byte P_STATUS_LIGHT = 0x09;
        public const byte P_STATUS_TEMPERATURE = 0x0A;
        public const byte P_STATUS_MOTION = 0x0B;
        public const byte P_STATUS_SWITCH = 0x0C;
        public const byte P_STATUS_INTERVAL = 0x0D;
        public const byte P_STATUS_SILENT = 0x0E;
        public const byte P_ENABLE_HUMIDITY = 0x0F;
        /// <summary>
        /// Same value 0x0F as P_ENABLE_HUMIDITY, so a switch over these constants can use only one
        /// of the two as a case label.
        /// </summary>
        public const byte P_HUMIDITY_MODE = 0x0F;
        public const byte P_ENABLE_LIGHT = 0x10;
        public const byte P_ENABLE_TEMPERATURE = 0x11;
        public const byte P_ENABLE_MOTION = 0x12;
        public const byte P_ENABLE_EXTERNAL_SWITCH = 0x13;
        public const byte P_VALUE_HUMIDITY = 0x14;
        public const byte P_VALUE_TEMPERATURE = 0x16;
        public const byte P_BOOST_SPEED = 0x18;
        public const byte P_MOTION_LIGHT_SPEED = 0x1A;
        public const byte P_INTERVAL_SPEED = 0x1B;
        public const byte P_ENABLE_INTERVAL_MODE = 0x1D;
        public const byte P_ENABLE_SILENT_MODE = 0x1E;
        public const byte P_FROM_SILENT_MODE = 0x1F;
        public const byte P_TO_SILENT_MODE = 0x20;
        public const byte P_CURRENT_TIME = 0x21;
        public const byte P_TURN_OFF_DELAY_TIMER = 0x23;
        public const byte P_TURN_ON_DELAY_TIMER = 0x24;
        public const byte P_RESET_TO_FACTORY = 0x25;

        public const byte P_MANUAL_MODE = 0x26;
        public const byte P_MANUAL_SPEED = 0x44;


        /// <summary>
        /// 0x15, 0x17, 0x19, 0x1C and 0x22 fill gaps in the list above, and 0x27 follows
        /// P_MANUAL_MODE (0x26).
        /// </summary>
        public const byte P_STATUS_AQI = 0x15;
        public const byte P_24HOURS_SPEED = 0x1c;
        public const byte P_CURRENT_AQI = 0x27;
        public const byte P_ENABLE_AQI = 0x17;
        public const byte P_ENABLE_AQI_MODE = 0x17;
        public const byte P_AQI_SPEED = 0x22;
        /// <summary>
        /// 0x18 is also P_BOOST_SPEED, and 0x17 above is shared by P_ENABLE_AQI and
        /// P_ENABLE_AQI_MODE.
        /// </summary>
        public const byte P_RH_SPEED = 0x18;
        public const byte P_VALUE_AQI = 0x19;

        /// <summary>
        /// 0x94–0xA3 match BGCP's Wi-Fi numbers; for example, P_WIFI_NAME here and BGCP.P_WIFI_SSID
        /// are both 0x95.
        /// </summary>
        public const byte P_WIFI_MODE = 0x94;//Режим работы DEVICE WIFI 
        public const byte P_WIFI_NAME = 0x95;
        public const byte P_WIFI_PASSWORD = 0x96;
        public const byte P_TYPE_OF_SECURITY = 0x99;
        public const byte P_WIFI_CHANNEL = 0x9A;
        public const byte P_ENABLE_DHCP = 0x9B;
        public const byte P_IP_ADDRESS = 0x9C;
        public const byte P_WIFI_SubnetMASK = 0x9D;
        public const byte P_WIFI_GATEWAY = 0x9E;
        public const byte P_APPLY_NEW_WIFI_PARAM = 0xA0;
        public const byte P_CurWIFI_IP = 0xA3;

        public const byte P_CURRENT_HUMIDITY = 0x2E;
        public const byte P_CURRENT_LIGHT = 0x2F;
        public const byte P_CURRENT_MOTION = 0x30;
        public const byte P_CURRENT_TEMPERATURE = 0x31;


        public const byte P_RGB_COLOR = 0x32;

        public const byte P_ALARM = 0x83;

        public const byte P_SearchDeviceID = 0x7C;
        public const byte P_VerMAIN_FMW = 0x86;
        public const byte P_DeviceTYPE = 0xB9;
    }
}
