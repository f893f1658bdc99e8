/*
 * Holds a static table of device parameters, each a Parametr built from a name, a numeric register
 * id and optional callbacks: a value setter that writes into the device model, a send-value
 * creator that turns the parameter's Value into an outgoing string, and a value checker. Every
 * send creator here follows the same steps. It switches on the runtime type name of Value to get a
 * number, hands the normalized number to ValueSeter for Parametr.Device, and applies any offset
 * the device needs. It then joins a BGCP page prefix, the register id as a char and the value as
 * one char, or as two bytes through Device.GetLongParametr. GetConstValue remaps ids per device
 * group and type, so Device must be set before building a frame. The fields are static, so every
 * caller shares them, and CreateSendP_BOOST_MODE also overwrites Device on two other entries.
 */
using System;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;



namespace IxleNo
{
    public class ParametrList
    {
       
        /// <summary>
        /// Each entry passes its callbacks as named arguments, so their order varies from line to
        /// line. Ids written as 0x400 + n sit in one block, here 0x402 = 1026, and the entries in
        /// that block pass typeVal Byte.
        /// </summary>
        public static IParametr P_BRIGHTNESS_MODE = new Parametr("P_BRIGHTNESS_MODE", 0x400 + 0x2, valueSeter: SetValueCreater.SetValueP_BRIGHTNESS_MODE, typeVal: Parametr.TypeValue.Byte, valueChecker: ValueChecker.GetValueP_BRIGHTNESS_MODE);
        public static IParametr P_DisplayTimeSensors = new Parametr("P_DisplayTimeSensors", 0x400+0x5, valueSeter: SetValueCreater.SetValueP_DisplayTimeSensors, typeVal: Parametr.TypeValue.Byte, valueChecker: ValueChecker.GetValueP_DisplayTimeSensors);
        public static IParametr P_DisplayTempSensor = new Parametr("P_DisplayTempSensor", 0x400 + 3, valueSeter: SetValueCreater.SetValueP_DisplayTempSensor, typeVal: Parametr.TypeValue.Byte, valueChecker: ValueChecker.GetValueP_DisplayTempSensor);
        public static IParametr P_DisplayVocCO2Sensor = new Parametr("P_DisplayVocCO2Sensor", 0x400 + 4, valueSeter: SetValueCreater.SetValueP_DisplayVocCO2Sensor, typeVal: Parametr.TypeValue.Byte, valueChecker: ValueChecker.GetValueP_DisplayVocCO2Sensor);
        /// <summary>
        /// Entries with only a name and an id get no local setter, send creator or checker, so they
        /// take whatever Parametr does when no callbacks are supplied.
        /// </summary>
        public static IParametr P_StatusHEATER = new Parametr("P_StatusHEATER", 0x81);
        public static IParametr P_DisplayTimeInStandby = new Parametr("P_DisplayTimeInStandby", 0x400 + 6);
        public static IParametr P_DisplayOnOff = new Parametr("P_DisplayOnOff", 0x400 + 7, valueSeter: SetValueCreater.SetValueP_DisplayOnOff);
        public static IParametr P_DisplayOffFrom = new Parametr("P_DisplayOffFrom", 0x400 + 8);
        public static IParametr P_DisplayOffTo = new Parametr("P_DisplayOffTo", 0x400 + 9);
        public static IParametr P_AllowBoostInPassivVentMode = new Parametr("P_AllowBoostInPassivVentMode", 0x0300 + 0x2A);
        public static IParametr P_PassivVentMode = new Parametr("P_PassivVentMode", 0x0300 + 0x2B);
      
        /// <summary>
        /// This is the only entry wired to both private boost callbacks. CreateSendP_BOOST_MODE
        /// calls back into SetP_BOOST_MODE through ValueSeter.
        /// </summary>
        public static IParametr P_BOOST_MODE = new Parametr("P_BOOST_MODE", 0x5, valueSeter: SetP_BOOST_MODE, sendValueCreater: CreateSendP_BOOST_MODE);
        /// <summary>
        /// This entry and P_STATUS_TIMER are read by CreateSendP_BOOST_MODE, which assigns their
        /// Device before asking GetConstValue for their ids.
        /// </summary>
        public static IParametr P_BOOST_LEFTOVER_TIMER = new Parametr("P_BOOST_LEFTOVER_TIMER", 6);
        public static IParametr P_STATUS_TIMER = new Parametr("P_STATUS_TIMER", 7);
        public static IParametr P_POWER = new Parametr("P_POWER", 1);
        public static IParametr P_ENABLE_HUMIDITY = new Parametr("P_ENABLE_HUMIDITY", 15);

        /// <summary>
        /// Under a BODO device GetConstValue turns 38 into 2, and GetConstValueBODO turns 2 back
        /// into 38.
        /// </summary>
        public static IParametr P_MANUAL_MODE = new Parametr("P_MANUAL_MODE", 38);
        public static IParametr P_24_HOURS_MODE = new Parametr("P_24_HOURS_MODE", 3);
        public static IParametr P_ENABLE_SILENT_MODE = new Parametr("P_ENABLE_SILENT_MODE", 30);
        public static IParametr P_ENABLE_INTERVAL_MODE = new Parametr("P_ENABLE_INTERVAL_MODE", 29);
        public static IParametr P_FROM_SILENT_MODE = new Parametr("P_FROM_SILENT_MODE", 31);
        public static IParametr P_TO_SILENT_MODE = new Parametr("P_TO_SILENT_MODE", 32);

        public static IParametr P_ENABLE_TEMPERATURE = new Parametr("P_ENABLE_TEMPERATURE", 17);
        public static IParametr P_ENABLE_MOTION = new Parametr("P_ENABLE_MOTION", 18);
        public static IParametr P_ENABLE_LIGHT = new Parametr("P_ENABLE_LIGHT", 16);
        public static IParametr P_ENABLE_AQI = new Parametr("P_ENABLE_AQI", 23);
        public static IParametr P_ENABLE_AQI_BGCP = new Parametr("P_ENABLE_AQI_BGCP", 0x0300+0x15);
        public static IParametr P_ENABLE_EXTERNAL_SWITCH = new Parametr("P_ENABLE_EXTERNAL_SWITCH", 19);

        /// <summary>
        /// For BODO devices the creator adds 2 to the value and maps id 26 to 795. Every other
        /// device goes through CreateSendParametrForSlider.
        /// </summary>
        public static IParametr P_MOTION_LIGHT_SPEED = new Parametr("P_MOTION_LIGHT_SPEED", 26, valueSeter: SetValueCreater.SetValueP_MOTION_LIGHT_SPEED, sendValueCreater: CreateSendParametrP_MOTION_LIGHT_SPEED, valueChecker: ValueChecker.GetValueP_MOTION_LIGHT_SPEED);
        public static IParametr P_BOOST_SPEED = new Parametr("P_BOOST_SPEED", 24, valueSeter: SetValueCreater.SetValueP_BOOST_SPEED, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_BOOST_SPEED);
        public static IParametr P_INTERVAL_SPEED = new Parametr("P_INTERVAL_SPEED", 27, valueSeter: SetValueCreater.SetValueP_INTERVAL_SPEED, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_INTERVAL_SPEED);
        /// <summary>
        /// Shares id 68 with P_ManualSPEED further down, but that entry sends through the
        /// percentage creator instead of the slider one.
        /// </summary>
        public static IParametr P_MANUAL_SPEED = new Parametr("P_MANUAL_SPEED", 68, valueSeter: SetValueCreater.SetValueP_MANUAL_SPEED, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_MANUAL_SPEED);

        public static IParametr P_VALUE_TEMPERATURE = new Parametr("P_VALUE_TEMPERATURE", 22, valueSeter: SetValueCreater.SetValueP_VALUE_TEMPERATURE, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_VALUE_TEMPERATURE);
        public static IParametr P_VALUE_AQI = new Parametr("P_VALUE_AQI", 25, valueSeter: SetValueCreater.SetValueP_VALUE_AQI, sendValueCreater: CreateSendParametrP_VALUE_AQI, valueChecker: ValueChecker.GetValueP_VALUE_AQI);
        public static IParametr P_VALUE_HUMIDITY = new Parametr("P_VALUE_HUMIDITY", 20, valueSeter: SetValueCreater.SetValueP_VALUE_HUMIDITY, sendValueCreater: CreateSendParametrP_VALUE_HUMIDITY, valueChecker: ValueChecker.GetValueP_VALUE_HUMIDITY);

        /// <summary>
        /// Its creator always adds 3 to the value on the wire, whatever the device type. Under
        /// BODO, id 34 maps to 796.
        /// </summary>
        public static IParametr P_AQI_SPEED = new Parametr("P_AQI_SPEED", 34, sendValueCreater: CreateSendParametrP_AQI_SPEED);
        /// <summary>
        /// Shares id 24 with P_BOOST_SPEED and P_SetTEMP. Under BODO all three map to 794, and only
        /// this entry adds 3 to the value on top of that.
        /// </summary>
        public static IParametr P_RH_SPEED = new Parametr("P_RH_SPEED", 24, sendValueCreater: CreateSendParametrP_RH_SPEED);
        public static IParametr P_24HOURS_SPEED = new Parametr("P_24HOURS_SPEED", 28, sendValueCreater: CreateSendParametrP_24HOURS_SPEED);

        /// <summary>
        /// Both this entry and P_HUMIDITY_MODE use the same creator, which sends value + 1. For a
        /// Breezy device neither is remapped, because GetConstValue matches Breezy ids by Name and
        /// only lists P_ENABLE_AQI and P_VALUE_AQI.
        /// </summary>
        public static IParametr P_ENABLE_AQI_MODE = new Parametr("P_ENABLE_AQI_MODE", 23, sendValueCreater: StandartSendValueCreatorP_ENABLE_AQI_MODE);
        public static IParametr P_HUMIDITY_MODE = new Parametr("P_HUMIDITY_MODE", 15, sendValueCreater: StandartSendValueCreatorP_ENABLE_AQI_MODE);

        /// <summary>
        /// The hex ids evaluate to 17 here and to 31 for Enable_Cloud.
        /// </summary>
        public static IParametr Setting_Timer_after_reacting_any_sensor = new Parametr("Setting_Timer_after_reacting_any_sensor", 0x11);
        public static IParametr Enable_Cloud = new Parametr("Enable_Cloud", 0x1F);
        /// <summary>
        /// 0x300 + 3 = 771 and 0x300 + 2 = 770. For a VentoOldGroup device, GetConstValue sends
        /// them as 16 and 15.
        /// </summary>
        public static IParametr P_SetPartyTIMER = new Parametr("P_SetPartyTIMER", 0x300 + 3);
        public static IParametr P_SetNightTIMER = new Parametr("P_SetNightTIMER", 0x300 + 2);
        public static IParametr P_RTC_TIME = new Parametr("P_RTC_TIME", 111);
        public static IParametr P_RTC_CALENDAR = new Parametr("P_RTC_CALENDAR", 112);
        /// <summary>
        /// 0x66 = 102, and its partner P_BoostDelaySwitchingOn is 0x67 = 103.
        /// </summary>
        public static IParametr P_BoostDelaySwitchingOff = new Parametr("P_BoostDelaySwitchingOff", 0x66, valueSeter: SetValueCreater.SetValueP_BoostDelaySwitchingOff, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_BoostDelaySwitchingOff);
        /// <summary>
        /// 0x19 = 25. A VentoOldGroup device sends it as 11 and a BODO device as 799.
        /// </summary>
        public static IParametr P_SetRH = new Parametr("P_SetRH", 0x19, valueSeter: SetValueCreater.SetValueP_SetRH, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SetRH);


        public static IParametr P_10V_SENSOR_CTRL = new Parametr("P_10V_SENSOR_CTRL", 0x16);
        public static IParametr P_IntRH_CTRL = new Parametr("P_IntRH_CTRL", 0xF);
        public static IParametr P_BoostSWITCH_CTRL = new Parametr("P_BoostSWITCH_CTRL", 0x14);
        /// <summary>
        /// VentoOldGroup devices send id 184 as 25.
        /// </summary>
        public static IParametr P_Set10V_SENSOR = new Parametr("P_Set10V_SENSOR", 184, valueSeter: SetValueCreater.SetValueP_Set10V_SENSOR, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_Set10V_SENSOR);


        /// <summary>
        /// The supply and exhaust speed entries from 58 to 67 all use the percentage creator. It
        /// runs the byte through Vento.CheckManualSpeedInBytes for VentoGroup and VentoOldGroup
        /// devices and sends no page prefix.
        /// </summary>
        public static IParametr P_SuSPEED1 = new Parametr("P_SuSPEED1", 58, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_ExSPEED1 = new Parametr("P_ExSPEED1", 59, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_SuSPEED2 = new Parametr("P_SuSPEED2", 60, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_ExSPEED2 = new Parametr("P_ExSPEED2", 61, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_SuSPEED3 = new Parametr("P_SuSPEED3", 62, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_ExSPEED3 = new Parametr("P_ExSPEED3", 0x3F, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);

        public static IParametr C_RestorSpeedSettings = new Parametr("C_RestorSpeedSettings", 298);
        /// <summary>
        /// The filter timer is sent as a two-byte value, low byte first, through
        /// CreateSendParametrLongParametr.
        /// </summary>
        public static IParametr P_SetFILTER_TIMER = new Parametr("P_SetFILTER_TIMER", 99, valueSeter: SetValueCreater.SetValueP_SetFILTER_TIMER, sendValueCreater: CreateSendParametrLongParametr, valueChecker: ValueChecker.GetValueP_SetFILTER_TIMER);
        public static IParametr P_ManualSPEED = new Parametr("P_ManualSPEED", 68, valueSeter: SetValueCreater.SetValueP_ManualSPEED, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage, valueChecker: ValueChecker.GetValueP_ManualSPEED);
        public static IParametr P_RECIR_MODE = new Parametr("P_RECIR_MODE", 0xF0);
        public static IParametr P_SetTEMP = new Parametr("P_SetTEMP", 24);


        public static IParametr P_BoostDelaySwitchingOn = new Parametr("P_BoostDelaySwitchingOn", 0x67, valueSeter: SetValueCreater.SetValueP_BoostDelaySwitchingOn, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_BoostDelaySwitchingOn);


        public static IParametr P_TIMER_MODE = new Parametr("P_TIMER_MODE", 8);
        public static IParametr P_SetTIMER_MINUTES = new Parametr("P_SetTIMER_MINUTES", 9);
        public static IParametr P_SetTIMER_HOURS = new Parametr("P_SetTIMER_HOURS", 10);
        /// <summary>
        /// The temperature creator sends 0 unchanged and adds 0x0E (14) to any other value. Unlike
        /// most creators it adds no page prefix and does no id remapping.
        /// </summary>
        public static IParametr P_SetTIMER_TEMP = new Parametr("P_SetTIMER_TEMP", 13, valueSeter: SetValueCreater.SetValueP_SetTIMER_TEMP, sendValueCreater: CreateSendParametrForTemperature, valueChecker: ValueChecker.GetValueP_SetTIMER_TEMP);

        /// <summary>
        /// 0x400 + 0 = 1024. Its creator subtracts 20 from the value, floored at 0, for every group
        /// except BreezyGroup.
        /// </summary>
        public static IParametr P_BRIGHTNESS_SETUP = new Parametr("P_BRIGHTNESS_SETUP", 0x400 + 0x0, valueSeter: SetValueCreater.SetValueP_BRIGHTNESS_SETUP, sendValueCreater: CreateSendParametrForP_BRIGHTNESS_SETUP, typeVal: Parametr.TypeValue.Byte, valueChecker: ValueChecker.GetValueP_BRIGHTNESS_SETUP);


        public static IParametr P_SuSPEED4 = new Parametr("P_SuSPEED4", 64, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_ExSPEED4 = new Parametr("P_ExSPEED4", 65, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_SuSPEED5 = new Parametr("P_SuSPEED5", 66, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);
        public static IParametr P_ExSPEED5 = new Parametr("P_ExSPEED5", 67, sendValueCreater: CreateSendParametrConvertToByteValueWithPercentage);

        public static IParametr P_BOOST_SuSPEED = new Parametr("P_BOOST_SuSPEED", 70);
        public static IParametr P_BOOST_ExSPEED = new Parametr("P_BOOST_ExSPEED", 71);

        public static IParametr P_CurTEMP_BeforeMainHeater = new Parametr("P_CurTEMP_BeforeMainHeater", 106);
        public static IParametr P_CurTEMP_ExAirOut = new Parametr("P_CurTEMP_ExAirOut", 34);
        public static IParametr P_CurTEMP_ExAirIn = new Parametr("P_CurTEMP_ExAirIn", 33);
        public static IParametr P_CurTEMP_SuAirOut = new Parametr("P_CurTEMP_SuAirOut", 32);
        public static IParametr P_CurTEMP_SuAirIn = new Parametr("P_CurTEMP_SuAirIn", 31);
        /// <summary>
        /// 0x100 + 6 = 262. The correction creator scales the value into tenths, sends it as a
        /// signed two-byte number, and hands the rounded temperature back to this entry's setter as
        /// a double.
        /// </summary>
        public static IParametr P_CorrTEMP_SuAirIn = new Parametr("P_CorrTEMP_SuAirIn", 0x100+6, valueSeter: P_CorrTEMP_SuAirInValueSeter, sendValueCreater: CreateSendParametrLongParametrCorrTEMP, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_CorrTEMP_SuAirIn);
        public static IParametr P_RS485_BAUD = new Parametr("P_RS485_BAUD", 164);
        /// <summary>
        /// The RS485 address creator adds 1 before sending. P_MainHeaterMODE and P_CoolerMODE reuse
        /// it, so their values go out offset by 1 as well.
        /// </summary>
        public static IParametr P_RS485_ADDR = new Parametr("P_RS485_ADDR", 165, sendValueCreater: CreateSendParametrP_RS485_ADDR);
        /// <summary>
        /// CreateSendParametrFor10 rounds non-byte values to the nearest multiple of ten and sends
        /// the result as two bytes. P_SetPM2_5 uses the same creator.
        /// </summary>
        public static IParametr P_SetCO2 = new Parametr("P_SetCO2", 26, valueSeter: SetValueCreater.SetValueP_SetCO2, sendValueCreater: CreateSendParametrFor10, valueChecker: ValueChecker.GetValueP_SetCO2);
        public static IParametr P_SetPM2_5 = new Parametr("P_SetPM2_5", 27, valueSeter: SetValueCreater.SetValueP_SetPM2_5, sendValueCreater: CreateSendParametrFor10, valueChecker: ValueChecker.GetValueP_SetPM2_5);
        public static IParametr P_SetVOC = new Parametr("P_SetVOC", 28, valueSeter: SetValueCreater.SetValueP_SetVOC, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SetVOC);
        public static IParametr P_FPLC_SuSPEED = new Parametr("P_FPLC_SuSPEED", 72, valueSeter: SetValueCreater.SetValueP_FPLC_SuSPEED, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_FPLC_SuSPEED);
        public static IParametr P_FPLC_ExSPEED = new Parametr("P_FPLC_ExSPEED", 73, valueSeter: SetValueCreater.SetValueP_FPLC_ExSPEED, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_FPLC_ExSPEED);
        public static IParametr P_SuRPM = new Parametr("P_SuRPM", 74);
        public static IParametr P_ExRPM = new Parametr("P_ExRPM", 75);
        public static IParametr P_SuSPEED0 = new Parametr("P_SuSPEED0", 56, valueSeter: SetValueCreater.SetValueP_SuSPEED0, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SuSPEED0);
        public static IParametr P_ExSPEED0 = new Parametr("P_ExSPEED0", 57, valueSeter: SetValueCreater.SetValueP_ExSPEED0, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_ExSPEED0);

        /// <summary>
        /// Each group of four entries (Kp, Ki, Kd, U) takes consecutive ids and sends a two-byte
        /// value through CreateSendParametrLongParametr.
        /// </summary>
        public static IParametr P_RH_Kp = new Parametr("P_RH_Kp", 190, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_RH_Ki = new Parametr("P_RH_Ki", 191, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_RH_Kd = new Parametr("P_RH_Kd", 192, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_RH_U = new Parametr("P_RH_U", 193, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_CO2_Kp = new Parametr("P_CO2_Kp", 194, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_CO2_Ki = new Parametr("P_CO2_Ki", 195, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_CO2_Kd = new Parametr("P_CO2_Kd", 196, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_CO2_U = new Parametr("P_CO2_U", 197, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_PM2_5_Kp = new Parametr("P_PM2_5_Kp", 198, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_PM2_5_Ki = new Parametr("P_PM2_5_Ki", 199, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_PM2_5_Kd = new Parametr("P_PM2_5_Kd", 200, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_PM2_5_U = new Parametr("P_PM2_5_U", 201, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_VOC_Kp = new Parametr("P_VOC_Kp", 202, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_VOC_Ki = new Parametr("P_VOC_Ki", 203, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_VOC_Kd = new Parametr("P_VOC_Kd", 204, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_VOC_U = new Parametr("P_VOC_U", 205, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_PreHeater_Kp = new Parametr("P_PreHeater_Kp", 206, sendValueCreater: CreateSendParametrLongParametr); 
        /// <summary>
        /// Kd is declared before Ki here, but the ids still run 206 to 209. No initializer reads
        /// another field, so declaration order does not change any value.
        /// </summary>
        public static IParametr P_PreHeater_Kd = new Parametr("P_PreHeater_Kd", 208, sendValueCreater: CreateSendParametrLongParametr); 
        public static IParametr P_PreHeater_Ki = new Parametr("P_PreHeater_Ki", 207, sendValueCreater: CreateSendParametrLongParametr); 
        public static IParametr P_PreHeater_U = new Parametr("P_PreHeater_U", 209, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_MainHeater_Kp = new Parametr("P_MainHeater_Kp", 210, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_MainHeater_Ki = new Parametr("P_MainHeater_Ki", 0xD3, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_MainHeater_Kd = new Parametr("P_MainHeater_Kd", 0xD4, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_MainHeater_U = new Parametr("P_MainHeater_U", 0xD5, sendValueCreater: CreateSendParametrLongParametr);

        /// <summary>
        /// The hex ids evaluate to 227, 228, 229 and 230 in turn.
        /// </summary>
        public static IParametr P_BPS_ROTOR_Kp = new Parametr("P_BPS_ROTOR_Kp", 0xE3, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_BPS_ROTOR_Ki = new Parametr("P_BPS_ROTOR_Ki", 228, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_BPS_ROTOR_Kd = new Parametr("P_BPS_ROTOR_Kd", 0xE5, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_BPS_ROTOR_U = new Parametr("P_BPS_ROTOR_U", 0xE6, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_KKB_Kp = new Parametr("P_KKB_Kp", 0xE7, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_KKB_Ki = new Parametr("P_KKB_Ki", 0xE8, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_KKB_Kd = new Parametr("P_KKB_Kd", 0xE9, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_KKB_U = new Parametr("P_KKB_U", 0xEA, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_MaxCO2_Int = new Parametr("P_MaxCO2_Int", 178, sendValueCreater: CreateSendParametrLongParametr);
        public static IParametr P_MaxPM2_5_Int = new Parametr("P_MaxPM2_5_Int", 179, sendValueCreater: CreateSendParametrLongParametr);

        public static IParametr P_ExtRH_CTRL = new Parametr("P_ExtRH_CTRL", 120);
        public static IParametr P_ExtCO2_CTRL = new Parametr("P_ExtCO2_CTRL", 121);
        public static IParametr P_ExtPM2_5_CTRL = new Parametr("P_ExtPM2_5_CTRL", 122);
        public static IParametr P_ExtVOC_CTRL = new Parametr("P_ExtVOC_CTRL", 123);
        public static IParametr P_IntCO2_CTRL = new Parametr("P_IntCO2_CTRL", 17);
        public static IParametr P_IntPM2_5_CTRL = new Parametr("P_IntPM2_5_CTRL", 18);
        public static IParametr P_IntVOC_CTRL = new Parametr("P_IntVOC_CTRL", 19);
        public static IParametr P_FplcSWITCH_CTRL = new Parametr("P_FplcSWITCH_CTRL", 23);
        public static IParametr P_WaterPRESS_CTRL = new Parametr("P_WaterPRESS_CTRL", 0xDA);
        public static IParametr P_WaterFLOW_CTRL = new Parametr("P_WaterFLOW_CTRL", 0xDB);
        public static IParametr P_CurRH_Int = new Parametr("P_CurRH_Int", 37);
        public static IParametr P_FireALARM_CTRL = new Parametr("P_FireALARM_CTRL", 21);
        public static IParametr P_CurBoostSWITCH = new Parametr("P_CurBoostSWITCH", 50);
        public static IParametr P_SelTEMP_SENSOR = new Parametr("P_SelTEMP_SENSOR", 29);
        public static IParametr P_MinSuAirOutTEMP_CTRL = new Parametr("P_MinSuAirOutTEMP_CTRL", 188);
        public static IParametr P_SetMinSuAirOutTEMP = new Parametr("P_SetMinSuAirOutTEMP", 189, sendValueCreater: CreateSendParametrForSlider, valueSeter: SetValueCreater.SetValueP_SetMinSuAirOutTEMP, valueChecker: ValueChecker.GetValueP_SetMinSuAirOutTEMP);
        public static IParametr P_SetTEMP_WinterSummer = new Parametr("P_SetTEMP_WinterSummer", 12, valueSeter: SetValueCreater.SetValueP_SetTEMP_WinterSummer, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SetTEMP_WinterSummer);
        public static IParametr P_MainHEATER_TYPE = new Parametr("P_MainHEATER_TYPE", 0x60, valueSeter: SetValueCreater.SetValueP_MainHEATER_TYPE, valueChecker: ValueChecker.GetValueP_MainHEATER_TYPE);
        /// <summary>
        /// Despite the name, this entry uses the RS485 address creator, so the mode goes out as
        /// value + 1. P_CoolerMODE does the same.
        /// </summary>
        public static IParametr P_MainHeaterMODE = new Parametr("P_MainHeaterMODE", 238, valueSeter: SetValueCreater.SetValueP_MainHeaterMODE, sendValueCreater: CreateSendParametrP_RS485_ADDR, valueChecker: ValueChecker.GetValueP_MainHeaterMODE);

        public static IParametr P_SetMainHeaterMANUAL = new Parametr("P_SetMainHeaterMANUAL", 235, valueSeter: SetValueCreater.SetValueP_SetMainHeaterMANUAL, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SetMainHeaterMANUAL);
        public static IParametr P_COOLER_TYPE = new Parametr("P_COOLER_TYPE", 0x61);
        public static IParametr P_CoolerMODE = new Parametr("P_CoolerMODE", 0xEF, valueSeter: SetValueCreater.SetValueP_CoolerMODE, sendValueCreater: CreateSendParametrP_RS485_ADDR, valueChecker: ValueChecker.GetValueP_CoolerMODE);
        public static IParametr P_SetCoolerMANUAL = new Parametr("P_SetCoolerMANUAL", 236, valueSeter: SetValueCreater.SetValueP_SetCoolerMANUAL, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SetCoolerMANUAL);
        
        /// <summary>
        /// Its creator uses parametr.ConstValue directly, not GetConstValue. Id 4 therefore goes
        /// out as 4 even for BODO devices, where GetConstValue would give 75.
        /// </summary>
        public static IParametr P_BPS_ROTOR_MODE = new Parametr("P_BPS_ROTOR_MODE", 4, sendValueCreater: CreateSendParametrP_BPS_ROTOR_MODE, valueSeter: SetValueCreater.SetValueP_BPS_ROTOR_MODE, valueChecker: ValueChecker.GetValueP_BPS_ROTOR_MODE);
        public static IParametr P_BPS_Position = new Parametr("P_BPS_Position", 0x10E);
        public static IParametr P_AutoReductionAirFlow = new Parametr("P_AutoReductionAirFlow", 0x128, valueSeter: SetValueCreater.SetValueP_AutoReductionAirFlow, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_AutoReductionAirFlow);
        public static IParametr P_SetBpsRotorMANUAL = new Parametr("P_SetBpsRotorMANUAL", (ushort)237, valueSeter: SetValueCreater.SetValueP_SetBpsRotorMANUAL, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_SetBpsRotorMANUAL);
        /// <summary>
        /// The DEF_MODE creator may raise the value by one depending on the IAHU rotor type and
        /// position. See CreateSendParametrP_DEF_MODE.
        /// </summary>
        public static IParametr P_DEF_MODE = new Parametr("P_DEF_MODE", (ushort)98, valueSeter: SetValueCreater.SetValueP_DEF_MODE, sendValueCreater: CreateSendParametrP_DEF_MODE, valueChecker: ValueChecker.GetValueP_DEF_MODE);

        public static IParametr P_CurTEMP_Water = new Parametr("P_CurTEMP_Water", (ushort)16);
        public static IParametr P_CurTEMP_Ext = new Parametr("P_CurTEMP_Ext", (ushort)0x23);
        public static IParametr P_CurSelTEMP = new Parametr("P_CurSelTEMP", (ushort)0x1E);
        /// <summary>
        /// 0x100 + 0x05 = 261. The two minimum-time entries that follow are 260 and 259 and have no
        /// send creator of their own.
        /// </summary>
        public static IParametr P_KKB_HYSTERESIS = new Parametr("P_KKB_HYSTERESIS", (ushort)(0x100+0x05), valueSeter: SetValueCreater.SetValueP_KKB_HYSTERESIS, sendValueCreater: CreateSendParametrForSlider, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_KKB_HYSTERESIS);
        public static IParametr P_KKB_MinTimeON = new Parametr("P_KKB_MinTimeON", (ushort)(0x100+0x4), valueSeter: SetValueCreater.SetValueP_KKB_MinTimeON, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_KKB_MinTimeON);
        public static IParametr P_KKB_MinTimeOFF = new Parametr("P_KKB_MinTimeOFF", (ushort)(0x100+0x3), valueSeter: SetValueCreater.SetValueP_KKB_MinTimeOFF, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_KKB_MinTimeOFF);
        
        /// <summary>
        /// Its creator inverts the value, so nonzero becomes 0 and zero becomes 1, before adding 1
        /// for the wire. The setter receives the inverted value.
        /// </summary>
        public static IParametr P_PreHeaterMODE = new Parametr("P_PreHeaterMODE", (ushort)(0x100+0x0F), valueSeter: SetValueCreater.SetValueP_PreHeaterMODE, sendValueCreater:CreateSendParametrP_PreHeaterMODE, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_PreHeaterMODE);
        public static IParametr P_SetPreHeaterMANUAL = new Parametr("P_SetPreHeaterMANUAL", (ushort)(0x100+0x10), valueSeter: SetValueCreater.SetValueP_SetPreHeaterMANUAL, sendValueCreater: CreateSendParametrForSlider,typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_SetPreHeaterMANUAL);

        public static IParametr P_TEMP_CTRL = new Parametr("P_TEMP_CTRL", (ushort)(0x68), valueSeter: SetValueCreater.SetValueP_TEMP_CTRL, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_TEMP_CTRL);
        /// <summary>
        /// The water entries add fixed offsets on the wire: 30 for the start temperatures, 10 for
        /// the alarm temperatures and 2 for the maximum start time. The setter gets the value
        /// without the offset.
        /// </summary>
        public static IParametr P_WaterMinStartTemp = new Parametr("P_WaterMinStartTemp", (ushort)(0x100+0x15), valueSeter: SetValueCreater.SetValueP_WaterMinStartTemp, sendValueCreater: CreateSendParametrP_WaterStartTemp ,typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_WaterMinStartTemp);
        public static IParametr P_WaterMaxStartTemp = new Parametr("P_WaterMaxStartTemp", (ushort)(0x100+0x16), valueSeter: SetValueCreater.SetValueP_WaterMaxStartTemp, sendValueCreater: CreateSendParametrP_WaterStartTemp, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_WaterMaxStartTemp);
        public static IParametr P_WaterMinAlarmTemp = new Parametr("P_WaterMinAlarmTemp", (ushort)(0x100+0x17), valueSeter: SetValueCreater.SetValueP_WaterMinAlarmTemp, sendValueCreater: CreateSendParametrP_WaterAlarmTemp, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_WaterMinAlarmTemp);
        public static IParametr P_WaterMaxAlarmTemp = new Parametr("P_WaterMaxAlarmTemp", (ushort)(0x100+0x18), valueSeter: SetValueCreater.SetValueP_WaterMaxAlarmTemp, sendValueCreater: CreateSendParametrP_WaterAlarmTemp, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_WaterMaxAlarmTemp);
        public static IParametr P_WaterMaxStartTime = new Parametr("P_WaterMaxStartTime", (ushort)(0x100+0x19), valueSeter: SetValueCreater.SetValueP_WaterMaxStartTime, sendValueCreater: CreateSendParametrP_WaterMaxStartTime, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_WaterMaxStartTime);
        public static IParametr P_WaterValveMinPos = new Parametr("P_WaterValveMinPos", (ushort)(0x100+0x1A), valueSeter: SetValueCreater.SetValueP_WaterValveMinPos, sendValueCreater: CreateSendParametrForSlider, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_WaterValveMinPos);

        public static IParametr P_ETHR_AVAIL = new Parametr("P_ETHR_AVAIL", (ushort)(0x89));
        public static IParametr P_WIFI_AVAIL = new Parametr("P_WIFI_AVAIL", (ushort)(0x93));
        public static IParametr P_BPS_ROTOR_TYPE = new Parametr("P_BPS_ROTOR_TYPE", (ushort)(5));
        /// <summary>
        /// 0x101 = 257. Its creator accepts a string Value and passes the text to
        /// Device.GetLongParametr.
        /// </summary>
        public static IParametr P_MAIN_UpdFMW = new Parametr("P_MAIN_UpdFMW", (ushort)(0x101), valueSeter: SetValueCreater.SetValueP_MAIN_UpdFMW, sendValueCreater: CreateSendParametrP_MAIN_UpdFMW, typeVal: Parametr.TypeValue.Short, valueChecker: ValueChecker.GetValueP_MAIN_UpdFMW);
        public static IParametr P_RS485_StopBITS = new Parametr("P_RS485_StopBITS", (ushort)166);
        public static IParametr P_RS485_PARITY = new Parametr("P_RS485_PARITY", (ushort)167);

        /// <summary>
        /// Id 14 goes out unchanged for most devices. BODO devices send it as 785, and
        /// VentoOldGroup devices leave it as 14.
        /// </summary>
        public static IParametr P_OPERATION_MODE = new Parametr("P_OPERATION_MODE", (ushort)(14), valueSeter: SetValueCreater.SetValueP_OPERATION_MODE, sendValueCreater: CreateSendParametrForSlider, valueChecker: ValueChecker.GetValueP_OPERATION_MODE);
        
        /// <summary>
        /// These correction entries pass no valueChecker, unlike P_CorrTEMP_SuAirIn, but use the
        /// same scaling creator and a matching double setter.
        /// </summary>
        public static IParametr P_CorrTEMP_SuAirOut = new Parametr("P_CorrTEMP_SuAirOut", (ushort)(0x100+7), valueSeter: P_CorrTEMP_SuAirOutValueSeter, sendValueCreater: CreateSendParametrLongParametrCorrTEMP, typeVal: Parametr.TypeValue.Short);
        public static IParametr P_CorrTEMP_ExAirIn = new Parametr("P_CorrTEMP_ExAirIn", (ushort)(0x100+8), valueSeter: P_CorrTEMP_ExAirInValueSeter, sendValueCreater: CreateSendParametrLongParametrCorrTEMP, typeVal: Parametr.TypeValue.Short);
        public static IParametr P_CorrTEMP_ExAirOut = new Parametr("P_CorrTEMP_ExAirOut", (ushort)(0x100+9), valueSeter: P_CorrTEMP_ExAirOutValueSeter, sendValueCreater: CreateSendParametrLongParametrCorrTEMP, typeVal: Parametr.TypeValue.Short);
        public static IParametr P_CorrTEMP_Water = new Parametr("P_CorrTEMP_Water", (ushort)(0x100+10), valueSeter: P_CorrTEMP_WaterValueSeter, sendValueCreater: CreateSendParametrLongParametrCorrTEMP, typeVal: Parametr.TypeValue.Short);
        public static IParametr P_CorrTEMP_Ext = new Parametr("P_CorrTEMP_Ext", (ushort)(0x100+11), valueSeter: P_CorrTEMP_ExtValueSeter, sendValueCreater: CreateSendParametrLongParametrCorrTEMP, typeVal: Parametr.TypeValue.Short);
        /// <summary>
        /// 0x400 + 0x1 = 1025. It has no callbacks beyond typeVal Byte.
        /// </summary>
        public static IParametr P_BEEPER_EN = new Parametr("P_BEEPER_EN", (ushort)(0x400+0x1), typeVal: Parametr.TypeValue.Byte);

        /// <summary>
        /// Value setter for P_BOOST_MODE. When device implements IP_BOOST_MODE, it stores the value
        /// as a byte and returns the device's resulting P_BOOST_MODE. For any other device it
        /// returns value unchanged and touches nothing.
        /// </summary>
        private static object SetP_BOOST_MODE(object device, object value)
        {
            if (device is IP_BOOST_MODE)
            {
                // Matching uses the exact runtime type name, so Double, Decimal and Boolean values
                // hit the default branch. They leave P_BOOST_MODE as it was, and the method still
                // returns that current mode.
                switch (value.GetType().Name)
                {
                    case "Byte":
                        // When boost is not already 1, P_POWER is set to 1 before the new mode is
                        // stored. Example: current mode 0, value (byte)1 sets power to 1 and mode
                        // to 1. Current mode 1 with value 0 only stores 0 and leaves power alone.
                        if ((device as IP_BOOST_MODE).P_BOOST_MODE == 1)
                            (device as IP_BOOST_MODE).P_BOOST_MODE = (byte)value;
                        else
                        {
                            (device as IP_BOOST_MODE).P_POWER = 1;
                            (device as IP_BOOST_MODE).P_BOOST_MODE = (byte)value;
                        }
                        break;
                    case "UInt16":
                        // A boxed ushort must be unboxed as ushort first and then narrowed to
                        // byte. Unboxing straight to byte would throw.
                        if ((device as IP_BOOST_MODE).P_BOOST_MODE == 1)
                            (device as IP_BOOST_MODE).P_BOOST_MODE = (byte)(ushort)value;
                        else
                        {
                            (device as IP_BOOST_MODE).P_POWER = 1;
                            (device as IP_BOOST_MODE).P_BOOST_MODE = (byte)(ushort)value;
                        }
                        break;
                    case "Int16":
                    case "Int32":
                    case "Int64":
                        if ((device as IP_BOOST_MODE).P_BOOST_MODE == 1)
                            (device as IP_BOOST_MODE).P_BOOST_MODE = (byte)(int)value;
                        else
                        {
                            (device as IP_BOOST_MODE).P_POWER = 1;
                            (device as IP_BOOST_MODE).P_BOOST_MODE = (byte)(int)value;
                        }
                        break;
                    default: break;
                }

                return (device as IP_BOOST_MODE).P_BOOST_MODE;
                
            }
            return value;
        }

        /// <summary>
        /// Builds the boost frame. It adds no BGCP page prefix and, unlike the other creators,
        /// joins several register ids in one string. Switching boost on sends the boost id and
        /// value, then the fixed chars and the two timer ids. Any other value puts the power id and
        /// "\x0001" in front of that.
        /// </summary>
        private static string CreateSendP_BOOST_MODE(IParametr parametr)
        {
            // Value types not listed, such as UInt16, leave res at 0, so the switching-off frame
            // is built.
            byte res = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    res = (byte)parametr.Value;
                    break;
                case "Double":
                    res = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    res = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    // Double rounding uses Math.Round with its default midpoint rule, round half
                    // to even, so 2.5 gives 2.
                    res = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                case "Boolean":
                    res = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
            }
            GetConstValue(parametr);
           
            // For P_BOOST_MODE this calls SetP_BOOST_MODE, which updates the device model before
            // the frame is built. If boost was not already 1, that includes forcing P_POWER to 1.
            parametr.ValueSeter?.Invoke(parametr.Device, res);
            string str = "";
            if (res == 1)
            {
                if (parametr.Device != null)
                {
                    // The timer entries are shared statics. They get this device so GetConstValue
                    // picks the right id mapping for them, and they keep it for every later
                    // caller.
                    P_BOOST_LEFTOVER_TIMER.Device = parametr.Device;
                    P_STATUS_TIMER.Device = parametr.Device;
                }
                // Example for a plain device with res 1: ids 5, 6 and 7 pass through unchanged,
                // giving the chars 5, 1, 'ü', 1, 6, 7. On a BODO device the ids become 6, 11 and
                // 7.
                str =  "" + (char)GetConstValue(P_BOOST_MODE) + (char)res + 'ü' + '\x0001' + (char)GetConstValue(P_BOOST_LEFTOVER_TIMER) + (char)GetConstValue (P_STATUS_TIMER);
            }
            else
            {
                if (parametr.Device != null)
                {
                    P_BOOST_LEFTOVER_TIMER.Device = parametr.Device;
                    P_STATUS_TIMER.Device = parametr.Device;
                }
                // Example for a plain device with res 0: chars 1, 1, 5, 0, 'ü', 1, 6, 7. The power
                // id 1 passes through every mapping unchanged.
                str = (char)GetConstValue(P_POWER) + "\x0001" + (char)GetConstValue(P_BOOST_MODE) + (char)res + 'ü' + '\x0001' + (char)GetConstValue(P_BOOST_LEFTOVER_TIMER) + (char)GetConstValue(P_STATUS_TIMER);
            }
            return str + "";
        }

        /// <summary>
        /// BODO-only creator for the motion/light speed. Every other device type is handed to
        /// CreateSendParametrForSlider. It reads Device.DeviceType first, so Device must not be
        /// null.
        /// </summary>
        private static string CreateSendParametrP_MOTION_LIGHT_SPEED(IParametr parametr)
        {
            if(parametr.Device.DeviceType != Device.TypeDevice.BODO)
            {
                return CreateSendParametrForSlider(parametr);
            }
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    // Casting a double straight to byte truncates toward zero instead of rounding,
                    // so 2.7 becomes 2. The slider path would round it to 3.
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }

            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            var constValue = (char)GetConstValue(parametr);
            // The setter sees the user value and the wire gets value + 2. Example on BODO: value 3
            // is stored as 3, id 26 maps to 795, and the value char is 5.
            speedValue += 0x02;
            return BGCP.SetPage(BGCP.GetPage(constValue)) + constValue + (char)speedValue;
        }

        /// <summary>
        /// Sends the AQI setpoint as two bytes for BODO and BreezyGroup devices. Every other device
        /// goes through the one-byte slider creator, which caps the value at one byte.
        /// </summary>
        private static string CreateSendParametrP_VALUE_AQI(IParametr parametr)
        {
            if (parametr.Device.DeviceType != Device.TypeDevice.BODO && parametr.Device.Group != AddedDevice.Groups.BreezyGroup)
            {
                return CreateSendParametrForSlider (parametr);
            }
            short speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (short)Math.Round((double)(byte)parametr.Value);
                    break;
                case "Double":
                    speedValue = (short)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (short)Math.Round((double)(decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (short)Math.Round((double)(int)parametr.Value);
                    break;
                default:
                    break;
            }

            // The setter receives a boxed int, not a short or byte, so the device's setter must
            // accept int.
            parametr.ValueSeter?.Invoke(parametr.Device, (int)speedValue);
            var secondByte = (byte)speedValue;
            // The low byte is placed first. Example: 300 gives secondByte 44 (0x2C) and firstByte
            // 1, sent as the chars 44 then 1. Id 25 maps to 799 for BODO and also for Breezy, by
            // name.
            var firstByte = (byte)(speedValue >> 8);
            var constValue = GetConstValue(parametr);
            return BGCP.SetPage(BGCP.GetPage(constValue)) + Device.GetLongParametr(constValue, "" + (char)secondByte + (char)firstByte);
        }

        /// <summary>
        /// One-byte humidity setpoint with no device offset. Values are rounded as in the slider
        /// creator. Id 20 is sent as 22 on VentoOldGroup devices and as 25 on BODO devices.
        /// </summary>
        private static string CreateSendParametrP_VALUE_HUMIDITY (IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                case "Boolean":
                    speedValue = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
                default:
                    break;
            }
            // The id is resolved before the setter runs. The setter cannot change it unless it
            // reassigns Device.
            var constValue = GetConstValue(parametr);
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            return BGCP.SetPage(BGCP.GetPage(constValue)) + (char)constValue + (char)speedValue;
        }

        /// <summary>
        /// Sends the AQI speed with a fixed +3 for every device type. Values are truncated, not
        /// rounded.
        /// </summary>
        private static string CreateSendParametrP_AQI_SPEED(IParametr parametr) 
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }

            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            var constValue = (char)GetConstValue(parametr);
            // This is byte arithmetic, so it wraps: 254 + 3 becomes 1. Example: value 2 is stored
            // as 2 and sent as 5.
            speedValue += 0x03;
            return BGCP.SetPage(BGCP.GetPage(constValue)) + constValue + ((char)speedValue);
        }

        private static string CreateSendParametrP_RH_SPEED(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }

            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            var constValue = (char)GetConstValue(parametr);
            // Only BODO devices add 3. Example: value 1 on BODO sends id 794 and char 4, while
            // other devices send id 24 and char 1.
            if (parametr.Device.DeviceType == Device.TypeDevice.BODO)
            {
                speedValue+=0x03;
            }
            return BGCP.SetPage(BGCP.GetPage(constValue)) + constValue + (char)speedValue;
        }

        private static string CreateSendParametrP_24HOURS_SPEED(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }
            // Unlike the other speed creators, the BODO +1 is applied before ValueSeter, so the
            // device model also stores the shifted value. Example: 2 on BODO stores 3 and sends 3
            // with id 798.
            if (parametr.Device.DeviceType == Device.TypeDevice.BODO)
            {
                speedValue += 1;
            }
            
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            
            var constValue = (char)GetConstValue(parametr);
            return BGCP.SetPage(BGCP.GetPage(constValue)) + constValue + (char)speedValue;
        }

        /// <summary>
        /// Sends the rotor mode unshifted under the raw ConstValue, with no group or type
        /// remapping.
        /// </summary>
        private static string CreateSendParametrP_BPS_ROTOR_MODE(IParametr parametr) 
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)speedValue;
        }

        private static string CreateSendParametrP_DEF_MODE(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // Only IAHU devices are adjusted. For any other device, or a null Device, the value
            // goes out as given, after the setter has stored it.
            var ahu = parametr.Device as IAHU;
            if (ahu != null)
            {
                // Rotor types 1, 2 and 5 skip a code only when P_BPS_Position is 1. Types 0 and 3
                // always skip it. Any other type sends the value unchanged. Example: type 3, value
                // 2 sends 3, and value 1 stays 1. Type 1 at position 0 sends 2 as 2.
                if (ahu.P_BPS_ROTOR_TYPE == 1 || ahu.P_BPS_ROTOR_TYPE == 2 || ahu.P_BPS_ROTOR_TYPE == 5)
                {
                    if (ahu.P_BPS_Position == 1 && speedValue > 1) speedValue++;
                }
                else if (ahu.P_BPS_ROTOR_TYPE == 3 || ahu.P_BPS_ROTOR_TYPE == 0)
                {
                    if (speedValue > 1) speedValue++;
                }
            }

            

            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue +(char) speedValue;
        }

        /// <summary>
        /// Builds a text value for the firmware-update register and passes it unchanged to
        /// Device.GetLongParametr. A type not listed yields an empty string.
        /// </summary>
        private static string CreateSendParametrP_MAIN_UpdFMW(IParametr parametr) 
        {
            string speedValue = "";
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = parametr.Value.ToString();
                    break;
                case "Double":
                    // double.ToString uses the current culture, so the decimal separator can
                    // differ between machines.
                    speedValue = ((double)parametr.Value).ToString();
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = ((int)parametr.Value).ToString();
                    break;
                case "String":
                    speedValue = (string)parametr.Value;
                    break;
                default:
                    break;
            }
            // The setter receives the string itself, not a number.
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + Device.GetLongParametr(parametr.ConstValue ,speedValue);
        }

        private static string CreateSendParametrP_RS485_ADDR(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // The setter gets the plain value and the wire gets value + 1. Example: address 5 goes
            // out as 6.
            speedValue += 0x01;
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)speedValue;
        }

        /// <summary>
        /// Pre-heater mode creator. It also accepts SByte and Boolean, inverts the flag and then
        /// adds 1 for the wire.
        /// </summary>
        private static string CreateSendParametrP_PreHeaterMODE(IParametr parametr) 
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)(int)parametr.Value;
                    break;
                case "SByte":
                    speedValue = (byte)(sbyte)parametr.Value;
                    break;
                case "Boolean":
                    speedValue = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
                default:
                    break;
            }
            // Example: true becomes 1, then 0, so the setter stores 0 and 1 is sent. False becomes
            // 0, then 1, so the setter stores 1 and 2 is sent.
            speedValue = (byte)(speedValue != 0 ? 0 : 1);
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            speedValue += 1;
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)speedValue;
        }

        /// <summary>
        /// Correction setters cast the argument to double. CreateSendParametrLongParametrCorrTEMP
        /// always passes a double, so the cast holds on that path. They return the device, not the
        /// value.
        /// </summary>
        private static object P_CorrTEMP_SuAirInValueSeter (object device, object arg2)
        {
            if (device is IP_CorrTEMP_SuAirIn)
                (device as IP_CorrTEMP_SuAirIn).P_CorrTEMP_SuAirIn = (double)arg2;
            return device;
        }
        private static object P_CorrTEMP_SuAirOutValueSeter(object device, object arg2)
        {
            if (device is IP_CorrTEMP_SuAirOut)
                (device as IP_CorrTEMP_SuAirOut).P_CorrTEMP_SuAirOut = (double)arg2;
            return device;
        }
        private static object P_CorrTEMP_ExAirInValueSeter(object device, object arg2)
        {
            if (device is IP_CorrTEMP_ExAirIn)
                (device as IP_CorrTEMP_ExAirIn).P_CorrTEMP_ExAirIn = (double)arg2;
            return device;
        }
        private static object P_CorrTEMP_ExAirOutValueSeter(object device, object arg2)
        {
            if (device is IP_CorrTEMP_ExAirOut)
                (device as IP_CorrTEMP_ExAirOut).P_CorrTEMP_ExAirOut = (double)arg2;
            return device;
        }
        private static object P_CorrTEMP_WaterValueSeter(object device, object arg2)
        {
            if (device is IP_CorrTEMP_Water)
                (device as IP_CorrTEMP_Water).P_CorrTEMP_Water = (double)arg2;
            return device;
        }
        private static object P_CorrTEMP_ExtValueSeter(object device, object arg2)
        {
            if (device is IP_CorrTEMP_Ext)
                (device as IP_CorrTEMP_Ext).P_CorrTEMP_Ext = (double)arg2;
            return device;
        }

        /// <summary>
        /// Brightness creator. Outside BreezyGroup it lowers the value by 20, floored at 0, before
        /// both storing and sending. It reads Device.Group, so Device must be set.
        /// </summary>
        private static string CreateSendParametrForP_BRIGHTNESS_SETUP(IParametr parametr) 
        {
            byte brightnessValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    brightnessValue = (byte)parametr.Value;
                    break;
                case "Double":
                    brightnessValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    brightnessValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    brightnessValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                default:
                    break;
            }
            if(parametr.Device.Group != AddedDevice.Groups.BreezyGroup)
            {
                // Example: 50 becomes 30, and 15 becomes 0 because 15 - 20 <= 0. A Breezy device
                // sends 50 unchanged.
                brightnessValue = (byte)(brightnessValue - 20 <= 0 ? 0 : brightnessValue - 20);
            }
            parametr.ValueSeter?.Invoke(parametr.Device, brightnessValue);
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)brightnessValue;
        }

        public static string CreateSendParametrP_WaterStartTemp(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                case "Boolean":
                    speedValue = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // Example: 40 is stored as 40 and sent as 70. Byte arithmetic wraps above 255, so 230
            // goes out as 4.
            speedValue += 30;
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)speedValue;
        }

        public static string CreateSendParametrP_WaterAlarmTemp(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                case "Boolean":
                    speedValue = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // Example: a value of 5 is stored as 5 and sent as 15.
            speedValue += 10;
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)speedValue;
        }

        public static string CreateSendParametrP_WaterMaxStartTime(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                case "Boolean":
                    speedValue = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // Example: a value of 3 is stored as 3 and sent as 5.
            speedValue += 2;
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + (char)parametr.ConstValue + (char)speedValue;
        }

        /// <summary>
        /// General one-byte creator used by most slider entries. Values are rounded half to even
        /// (2.5 gives 2, 3.5 gives 4), and unlisted types send 0. BODO devices get +1 after the
        /// setter has stored the plain value. Device must be non-null.
        /// </summary>
        public static string CreateSendParametrForSlider(IParametr parametr)
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                case "Boolean":
                    speedValue = (byte)((bool)parametr.Value ? 1 : 0);
                    break;
                default:
                    break;
            }
            var constValue = GetConstValue(parametr);
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // Example: P_BOOST_SPEED with 2.5 on BODO rounds to 2, stores 2, and sends id 794 with
            // char 3. On other devices it sends id 24 with char 2.
            if (parametr.Device.DeviceType == Device.TypeDevice.BODO)
            {
                speedValue += 1;
            }
            return BGCP.SetPage(BGCP.GetPage(constValue)) + (char)constValue + (char)speedValue;
        }

        /// <summary>
        /// Maps BODO-side ids back to generic ids. Each case undoes one mapping in the BODO branch
        /// of GetConstValue, for example 794 back to 24 and 25 back to 20. Ids it does not list,
        /// including 131, 781 and 75, come back unchanged.
        /// </summary>
        public static ushort GetConstValueBODO(ushort parametr)
        {
            switch (parametr)
            {
                case 6: return 5;
                case 11: return 6;
                case 7: return 7;
                case 15: return 15;
                case 2: return 38;
                case 791: return 30;
                case 790: return 29;
                case 792: return 31;
                case 793: return 32;
                case 788: return 18;
                case 787: return 16;
                case 789: return 23;
                case 795: return 26;
                case 797: return 27;
                case 68: return 68;
                case 799: return 25;
                case 796: return 34;
                case 794: return 24;
                case 798: return 28;
                case 25: return 20;
                default: return parametr;
            }
        }

        /// <summary>
        /// Resolves the id to send for the parameter's device. A null Device yields ConstValue.
        /// Otherwise the VentoOldGroup table is checked first, then the BODO table, then the
        /// BreezyGroup name lookup, falling back to ConstValue.
        /// </summary>
        public static ushort GetConstValue(IParametr parametr)
        {
            if(parametr.Device != null)
            {
                if (parametr.Device.Group == AddedDevice.Groups.VentoOldGroup)
                {
                    // Because this branch returns first, a VentoOldGroup device never reaches the
                    // BODO table, whatever its DeviceType. Examples: 68 becomes 5, 771 becomes 16,
                    // and 22 becomes 23. Ids not listed, such as 24, pass through.
                    return parametr.ConstValue == 2 ? (ushort)4 : parametr.ConstValue == 25 ? (ushort)11 : parametr.ConstValue == 184 ? (ushort)25 : parametr.ConstValue == 771 ? (ushort)16 : parametr.ConstValue == 770 ? (ushort)15 : parametr.ConstValue == 11 ? (ushort)14 : parametr.ConstValue == 68 ? (ushort)5 : parametr.ConstValue == 15 ? (ushort)21 : parametr.ConstValue == 20 ? (ushort)22 : parametr.ConstValue == 22 ? (ushort)23 : parametr.ConstValue;
                }
                if (parametr.Device.DeviceType == Device.TypeDevice.BODO)
                {
                    // Examples: 5 becomes 6, 38 becomes 2 and 20 becomes 25. Both 15 and 68 are
                    // listed but map to themselves. Any id not listed, such as 1, is returned
                    // unchanged.
                    return parametr.ConstValue == 2 ? (ushort)131 : parametr.ConstValue == 3 ? (ushort)781 : parametr.ConstValue == 4 ? (ushort)75 : parametr.ConstValue == 5 ? (ushort)6 : parametr.ConstValue == 6 ? (ushort)11 : parametr.ConstValue == 7 ? (ushort)7 : parametr.ConstValue == 8 ? (ushort)772 : parametr.ConstValue == 9 ? (ushort)782 : parametr.ConstValue == 11 ? (ushort)783 : parametr.ConstValue == 13 ? (ushort)784 : parametr.ConstValue == 14 ? (ushort)785 : parametr.ConstValue == 15 ? (ushort)15 : parametr.ConstValue == 16 ? (ushort)787 : parametr.ConstValue == 18 ? (ushort)788 : parametr.ConstValue == 20 ? (ushort)25 : parametr.ConstValue == 21 ? (ushort)786 : parametr.ConstValue == 23 ? (ushort)789 : parametr.ConstValue == 24 ? (ushort)794 : parametr.ConstValue == 25 ? (ushort)799 : parametr.ConstValue == 26 ? (ushort)795 : parametr.ConstValue == 27 ? (ushort)797 : parametr.ConstValue == 28 ? (ushort)798 : parametr.ConstValue == 29 ? (ushort)790 : parametr.ConstValue == 30 ? (ushort)791 : parametr.ConstValue == 31 ? (ushort)792 : parametr.ConstValue == 32 ? (ushort)793 : parametr.ConstValue == 34 ? (ushort)796 : parametr.ConstValue == 35 ? (ushort)102 : parametr.ConstValue == 37 ? (ushort)135 : parametr.ConstValue == 38 ? (ushort)2 : parametr.ConstValue == 39 ? (ushort)800 : parametr.ConstValue == 68 ? (ushort)68 : parametr.ConstValue == 47 ? (ushort)801 : parametr.ConstValue == 48 ? (ushort)802 : parametr.ConstValue == 49 ? (ushort)33 : parametr.ConstValue;
                }
                if(parametr.Device.Group == AddedDevice.Groups.BreezyGroup)
                {
                    // Breezy remapping goes by Name rather than id, so P_ENABLE_AQI_MODE keeps 23
                    // even though P_ENABLE_AQI, which shares id 23, becomes 789.
                    switch (parametr.Name)
                    {
                        case "P_ENABLE_AQI": return 789; 
                        case "P_VALUE_AQI": return 799;
                    }
                }
            }
            
            return parametr.ConstValue;
        }



        /// <summary>
        /// Sends the raw ConstValue and the value with no page prefix and no remapping. Doubles are
        /// rounded half to even.
        /// </summary>
        public static string CreateSendParametrForTemperature (IParametr parametr) 
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            // Zero is sent unchanged. Any other value goes out 14 higher, so 20 is stored as 20
            // and sent as 34. The setter sees the value before the shift.
            speedValue = (byte)(speedValue == 0 ? 0 : speedValue + 0x0E);
            return "" + (char)parametr.ConstValue + (char)speedValue;
        }

        /// <summary>
        /// Percentage-style speed creator. It stores the rounded byte and then, for VentoGroup and
        /// VentoOldGroup devices, sends the byte returned by Vento.CheckManualSpeedInBytes instead.
        /// No page prefix is added. Device must be non-null.
        /// </summary>
        public static string CreateSendParametrConvertToByteValueWithPercentage(IParametr parametr) 
        {
            byte speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (byte)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (byte)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (byte)Math.Round((double)(int)parametr.Value);
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            if((parametr.Device.Group != AddedDevice.Groups.BreezyGroup && parametr.Device.Group == AddedDevice.Groups.VentoGroup) || parametr.Device.Group == AddedDevice.Groups.VentoOldGroup)
            {
                speedValue = Vento.CheckManualSpeedInBytes(speedValue);
            }
            // On a VentoOldGroup device, P_ManualSPEED's id 68 becomes 5. The speed ids 58 to 67
            // pass through unchanged there, though 68 is still sent as 68 on BODO.
            var constValue = (char)GetConstValue(parametr);
            return ("" + constValue + (char)speedValue);
        }



        /// <summary>
        /// Sends a value as a multiple of ten in two bytes, low byte first. Byte and UInt16 inputs
        /// are taken as tens already, while Double, Decimal and integer inputs are first divided by
        /// 10 and rounded.
        /// </summary>
        public static string CreateSendParametrFor10 (IParametr parametr) 
        {
            int speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    // Example: a double 847 becomes 84.7, rounds to 85, and ends as 850. A byte
                    // 80, by contrast, becomes 800.
                    speedValue = (int)Math.Round((double)parametr.Value /10);
                    break;
                case "Decimal":
                    speedValue = (int)Math.Round((decimal)parametr.Value/10);
                        break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (int)Math.Round((double)(int)parametr.Value /10);
                    break;
                case "UInt16":
                    speedValue = (ushort)parametr.Value;
                    break;
                default:
                    break;
            }
            // The setter receives the int after multiplying. Example: 850 goes out as low byte 82
            // and high byte 3, since 3 × 256 + 82 = 850.
            speedValue = speedValue *10;
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            var secondByte = (byte)speedValue;
            var firstByte = (byte)(speedValue >> 8);
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + Device.GetLongParametr(parametr.ConstValue, "" + (char)secondByte + (char)firstByte);
        }

        /// <summary>
        /// Generic two-byte creator: the value is rounded to an int, stored, and then split low
        /// byte first. Only the low 16 bits reach the wire, so 70000 is sent as 4464.
        /// </summary>
        public static string CreateSendParametrLongParametr(IParametr parametr) 
        {
            int speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    speedValue = (byte)parametr.Value;
                    break;
                case "Double":
                    speedValue = (int)Math.Round((double)parametr.Value);
                    break;
                case "Decimal":
                    speedValue = (int)Math.Round((decimal)parametr.Value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (int)Math.Round((double)(int)parametr.Value);
                    break;
                case "UInt16":
                    speedValue = (ushort)parametr.Value;
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, speedValue);
            var lowByte = (byte)speedValue;
            // Example: 1000 gives lowByte 232 and highByte 3. A negative int such as -1 gives 255
            // and 255, the 16-bit two's-complement form.
            var highByte = (byte)(speedValue >> 8);
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + Device.GetLongParametr(parametr.ConstValue, "" + (char)lowByte + (char)highByte);
        }

        /// <summary>
        /// Sends a temperature correction as signed tenths. IAHU devices use steps of 0.1. All
        /// other devices round to steps of 0.5, which k = 5 then turns into tenths.
        /// </summary>
        public static string CreateSendParametrLongParametrCorrTEMP(IParametr parametr)
        {
            double corr = 0.5;
            int k = 5;
            if(parametr.Device is IAHU)
            {
                corr = 0.1;
                k = 1;
            }
            short speedValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    // Example for a non-IAHU device: -1.3 divided by 0.5 is -2.6, rounds to -3,
                    // and times 5 gives -15 tenths. For an IAHU device: 2.34 divided by 0.1 rounds
                    // to 23 tenths.
                    speedValue = (short)(Math.Round(((byte)parametr.Value / corr))*k);
                    break;
                case "Double":
                    speedValue = (short)(Math.Round(((double)parametr.Value / corr))*k);
                    break;
                case "Decimal":
                    speedValue = (short)(Math.Round(((double)(decimal)parametr.Value / corr))*k);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    speedValue = (short)(Math.Round((int)parametr.Value / corr)*k);
                    break;
                default:
                    break;
            }
            // The setter is given the rounded result in degrees as a double, matching the double
            // casts in the correction setters. Example: -15 tenths is stored as -1.5.
            parametr.ValueSeter?.Invoke(parametr.Device,((double)speedValue/10)); 
            var lowByte = (byte)speedValue;
            // The short is split in two's complement, so -15 goes out as low byte 241 and high
            // byte 255.
            var highByte = (byte)(speedValue >> 8);
            // The fixed tail from CheckParametrsTemperatur follows the two-byte value.
            return BGCP.SetPage(BGCP.GetPage(parametr.ConstValue)) + Device.GetLongParametr(parametr.ConstValue, "" + (char)lowByte + (char)highByte) + CheckParametrsTemperatur();
        }

        /// <summary>
        /// A constant tail appended to every correction frame: function read (FC 01), page 1
        /// (FF 01) and the correction registers, so the unit answers with the values it applied.
        /// </summary>
        private static string CheckParametrsTemperatur()
        {
            return "ü\u0001" + (char)255 + "\u0001ĆćĈĉĊċĆ";
        }

        /// <summary>
        /// Enable-style creator shared by P_ENABLE_AQI_MODE and P_HUMIDITY_MODE. It truncates the
        /// value, stores it unshifted, and sends it as value + 1 under the id GetConstValue picks.
        /// </summary>
        public static string StandartSendValueCreatorP_ENABLE_AQI_MODE(IParametr parametr)
        {
            byte humValue = 0;
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    humValue = (byte)parametr.Value;
                    break;
                case "Double":
                    humValue = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    humValue = (byte)(int)parametr.Value;
                    break;
                default:
                    break;
            }
            parametr.ValueSeter?.Invoke(parametr.Device, humValue);
            var constValue = ParametrList.GetConstValue(parametr);
            // The (byte) cast wraps, so 255 goes out as 0. Example: P_ENABLE_AQI_MODE with 1 on
            // BODO sends id 789 with char 2, and on a Breezy device it sends id 23 with char 2.
            return BGCP.SetPage(BGCP.GetPage(constValue)) + (char)constValue + (char)(byte)(humValue + 1);
        }
    }
}
