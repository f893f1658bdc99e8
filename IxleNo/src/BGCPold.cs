/*
 * Constant codes of an older single-byte command set, with the value bytes listed after the
 * command they belong to. LastFirstByte and LastSecondByte are carriage return and line feed.
 * Several value codes match BGCP's, but the command numbers differ, so the two classes are not
 * interchangeable.
 */
namespace IxleNo
{
    public class BGCPold
    {
        public const byte LastFirstByte = 0x0D;
        public const byte LastSecondByte = 0x0A;

        public const byte Sync_data_control = 0x01;

        public const byte Sync_data_setting = 0x02;

        public const byte Power = 0x03;
        public const byte OFF = 0x00;
        public const byte ON = 0x01;

        public const byte Speed_mode = 0x04;
        /// <summary>
        /// Speed_mode values run 0–4, with None at 0 and Custom at 4, unlike BGCP, where speeds run
        /// 1–5 and manual speed is 0xFF.
        /// </summary>
        public const byte None = 0x00;
        public const byte Low = 0x01;
        public const byte Medium = 0x02;
        public const byte High = 0x03;
        public const byte Custom = 0x04;

        public const byte Speed_fan = 0x05;

        public const byte Direction_mode = 0x06;
        /// <summary>
        /// Same numbers as BGCP's Ventilation, Recuperation and Forced_Supply; there is no
        /// Forced_Exhaust here.
        /// </summary>
        public const byte Ventilation = 0x00;
        public const byte Recuperation = 0x01;
        public const byte Forced_Supply = 0x02;

        public const byte Invert_Direction_fan = 0x07;

        public const byte Current_Humidity = 0x08;

        public const byte Operating_mode = 0x09;
        /// <summary>
        /// Night_Mode and Party_Mode have the same values, 1 and 2, as in BGCP.
        /// </summary>
        public const byte Normal_Mode = 0x00;
        public const byte Night_Mode = 0x01;
        public const byte Party_Mode = 0x02;

        public const byte Speed_fan_percent = 0x0A;

        public const byte Setting_Humidity = 0x0B;

        public const byte Crash_Stop = 0x0C;

        public const byte Reacting_Sensor_external_1 = 0x0D;

        public const byte Residue_Timer = 0x0E;

        public const byte Setting_Timer_Night_Mode = 0x0F;

        public const byte Setting_Timer_Party_Mode = 0x10;

        public const byte Setting_Timer_after_reacting_any_sensor = 0x11;

        public const byte Replacement_Filter = 0x12;

        public const byte Reacting_Humidity = 0x13;

        public const byte Reacting_any_sensor = 0x14;

        public const byte Chosen_Sensor_Humidity = 0x15;
        public const byte Chosen_Sensor_External_1 = 0x16;
        public const byte Chosen_Sensor_External_2 = 0x17;

        public const byte IP_Number_Slave = 0x18;

        public const byte Setting_Sensor_External_2 = 0x19;

        public const byte Reacting_Sensor_external_2 = 0x1A;

        public const byte Ping_Slaves = 0x1B;

        public const byte Search_Master = 0x1C;

        public const byte Start_silent_Recuperation = 0x1D;

        public const byte Reset_time_filter = 0x1E;

        public const byte Enable_Cloud = 0x1F;

        /// <summary>
        /// A property with an internal setter, not a const: only this assembly can replace the
        /// prefix, and every reader sees the current value.
        /// </summary>
        public static string StartForTCP { get; internal set; } = "BL_Vento_Expert/";
        public const byte WIFI_SSID = 0X20;
        public const byte WIFI_PWD = 0X21;
        public const byte SET_NEW_PARAM_OUT_SETUP_MODE = 0X22;
        public const byte MASTER_IP = 0X23;

        public const byte GET_WIFI_PARAM = 0X24;
        public const byte Current_Sensor_External_2 = 0X25;
    }
}
