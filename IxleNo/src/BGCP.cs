/*
 * Holds the parameter numbers and value codes of a byte-oriented device protocol, plus helpers
 * that build its paged frames and escape Wi-Fi text. Numbers up to 0xFF sit on page 0. The ushort
 * numbers carry their page in the high byte, which GetPage extracts and SetPage turns into a
 * page-select prefix that is empty for page 0. ChangeNewParametrsWhithPage writes a complete page,
 * size and value frame for one parameter. The two GetWiFiInfo overloads work in opposite
 * directions: one backslash-escapes text and packs its UTF-8 bytes one per char, and the other
 * decodes UTF-8 bytes and removes those escapes.
 */
using System.Text;

namespace IxleNo
{
    public class BGCP
    {
        /// <summary>
        /// StartForTCP and StartForTCPReceive are public static fields rather than const, so any
        /// code can reassign them at run time and every later reader sees the new value.
        /// </summary>
        public static string StartForTCP = "BL_Universal/Mobile/";

        public static string StartForTCPReceive = "BL_Universal/Vent/";

        /// <summary>
        /// The unprefixed constants listed after a P_ constant are value bytes grouped under it, so
        /// one byte means different things under different parameters: 0 is OFF here, STANDBY under
        /// P_TIMER_MODE and VENTILETION under P_OPERATION_MODE.
        /// </summary>
        public const byte P_POWER = 1;
        public const byte OFF = 0;
        public const byte ON = 1;
        public const byte SWITCH = 2;

        public const byte P_SPEED_MODE = 2;
        public const byte SPEED1 = 1;
        public const byte SPEED2 = 2;
        public const byte SPEED3 = 3;
        public const byte SPEED4 = 4;
        public const byte SPEED5 = 5;
        /// <summary>
        /// MANUAL_SPEED is 0xFF, outside the 1–5 range of SPEED1–SPEED5 and equal to
        /// Protocol_Function.BGCP_CMD_PAGE.
        /// </summary>
        public const byte MANUAL_SPEED = 0xFF;

        public const byte P_MaxSPEED_MODE = 3;

        public const byte P_BPS_ROTOR_MODE = 4;
        /// <summary>
        /// Only the automatic value 2 is named for this parameter; AUTO_MainHEATER, AUTO_COOLER and
        /// AUTO_PreHEATER below also use 2.
        /// </summary>
        public const byte AUTO_BPS = 2;

        public const byte P_BPS_ROTOR_TYPE = 5;
        public const byte BPS_RELAY = 1;     // реле. значение 
        public const byte BPS_ANALOG = 2;    // аналог  обратный сигнал ротора
        public const byte ROTOR_RELAY = 3;
        public const byte ROTOR_ANALOG = 4;
        public const byte BPS_3_POINT = 5;   // 3-х точечный, аналоговый ротор

        public const byte P_BOOST_MODE = 6;

        public const byte P_TIMER = 7;
        /// <summary>
        /// Night_Mode and Party_Mode have the same values, 1 and 2, as the Operating_mode values in
        /// BGCPold.
        /// </summary>
        public const byte Night_Mode = 1;
        public const byte Party_Mode = 2;

        public const byte P_TIMER_MODE = 8;
        /// <summary>
        /// STANDBY is 0, and TIMER1–TIMER5 equal their index, 1–5.
        /// </summary>
        public const byte STANDBY = 0;
        public const byte TIMER1 = 1;
        public const byte TIMER2 = 2;
        public const byte TIMER3 = 3;
        public const byte TIMER4 = 4;
        public const byte TIMER5 = 5;

        /// <summary>
        /// Minutes and hours of the timer setting are separate numbers, 9 and 10, and
        /// ChangeNewParametrsWhithPage builds one parameter per call, so setting both takes two
        /// frames.
        /// </summary>
        public const byte P_SetTIMER_MINUTES = 9;
        public const byte P_SetTIMER_HOURS = 10;
        public const byte P_CurTIMER_TIME = 11;

        //Установки температуры
        public const byte P_SetTEMP_WinterSummer = 12;
        public const byte P_SetTIMER_TEMP = 13;

        //Режимы работы
        public const byte P_OPERATION_MODE = 14;
        public const byte VENTILETION = 0;
        public const byte HEATING = 1;
        public const byte COOLING = 2;
        public const byte AUTO = 3;

        public const byte P_IntRH_CTRL = 15;
        public const byte P_CurTEMP_Water = 16;

        public const byte P_IntCO2_CTRL = 17;

        public const byte P_IntPM2_5_CTRL = 18;

        public const byte P_IntVOC_CTRL = 19;

        public const byte P_BoostSWITCH_CTRL = 20;

        public const byte P_FireALARM_CTRL = 21;

        public const byte P_10V_SENSOR_CTRL = 22;

        public const byte P_FplcSWITCH_CTRL = 23;


        //Настройка значений устави
        public const byte P_SetTEMP = 24;
        public const byte P_SetRH = 25;
        public const byte P_SetCO2 = 26;
        public const byte P_SetPM2_5 = 27;
        public const byte P_SetVOC = 28;

        //Значения текущих датчиков
        public const byte P_SelTEMP_SENSOR = 29;

        public const byte P_CurSelTEMP = 30;
        public const byte P_CurTEMP_SuAirIn = 31; //BGCP 1.10	//Значения приточного и вытяжного каналов до и после 
        public const byte P_CurTEMP_SuAirOut = 32; //BGCP 1.10//установки рекуперации
        public const byte P_CurTEMP_ExAirIn = 33; //BGCP 1.10
        public const byte P_CurTEMP_ExAirOut = 34; //BGCP 1.10

        public const byte P_CurTEMP_Ext = 35;       //Значение внешних датчиков
        public const byte P_CurVBAT = 36;
        public const byte P_CurRH_Int = 37;
        public const byte P_CurRH_Ext = 38;
        public const byte P_CurCO2_Int = 39;
        public const byte P_CurCO2_Ext = 40;
        public const byte P_CurPM2_5_Int = 41;
        public const byte P_CurPM2_5_Ext = 42;
        public const byte P_CurVOC_Int = 43;
        public const byte P_CurVOC_Ext = 44;
        public const byte P_Cur10V_SENSOR = 45;

        public const byte P_CurSuAirFLOW = 46;		//Поля со значениями текущего потока и перепада давления
        public const byte P_CurExAirFLOW = 47;		//до и поосле фильтров
        public const byte P_CurSuPRESS = 48;
        public const byte P_CurExPRESS = 49;

        //Значения внешних контролов
        public const byte P_CurBoostSWITCH = 50;
        public const byte P_CurFireALARM = 51;
        public const byte P_CurFplcSWITCH = 52;

        //Установки вентиляции
        public const byte P_VENTILATION_MODE = 53;

        public const byte P_MinSPEED = 54;
        public const byte P_MaxSPEED = 55;

        /// <summary>
        /// Supply and exhaust numbers alternate: speed n uses 56 + 2n for supply and 57 + 2n for
        /// exhaust. Speed 3 gives 62 and 63, matching P_SuSPEED3 and P_ExSPEED3.
        /// </summary>
        public const byte P_SuSPEED0 = 56;
        public const byte P_ExSPEED0 = 57;

        public const byte P_SuSPEED1 = 58;
        public const byte P_ExSPEED1 = 59;

        public const byte P_SuSPEED2 = 60;
        public const byte P_ExSPEED2 = 61;

        public const byte P_SuSPEED3 = 62;
        public const byte P_ExSPEED3 = 63;

        public const byte P_SuSPEED4 = 64;
        public const byte P_ExSPEED4 = 65;

        public const byte P_SuSPEED5 = 66;
        public const byte P_ExSPEED5 = 67;

        /// <summary>
        /// 68 is followed by 70; 69 is not defined in this class.
        /// </summary>
        public const byte P_ManualSPEED = 68;

        //Установки BOOST
        public const byte P_BOOST_SuSPEED = 70;
        public const byte P_BOOST_ExSPEED = 71;

        //Установки FPLC
        public const byte P_FPLC_SuSPEED = 72;
        public const byte P_FPLC_ExSPEED = 73;

        //Настройки (RPM)
        public const byte P_SuRPM = 74;
        public const byte P_ExRPM = 75;

        //Настройки (AirFLOW)
        public const byte P_MinAirFLOW = 76;
        public const byte P_MaxAirFLOW = 77;

        /// <summary>
        /// Same pairing as the plain speeds on base 78: speed 5 gives 78 + 10 = 88 for supply and
        /// 89 for exhaust.
        /// </summary>
        public const byte P_SuSPEED0_FLOW = 78;
        public const byte P_ExSPEED0_FLOW = 79;

        public const byte P_SuSPEED1_FLOW = 80;
        public const byte P_ExSPEED1_FLOW = 81;

        public const byte P_SuSPEED2_FLOW = 82;
        public const byte P_ExSPEED2_FLOW = 83;

        public const byte P_SuSPEED3_FLOW = 84;
        public const byte P_ExSPEED3_FLOW = 85;

        public const byte P_SuSPEED4_FLOW = 86;
        public const byte P_ExSPEED4_FLOW = 87;

        public const byte P_SuSPEED5_FLOW = 88;
        public const byte P_ExSPEED5_FLOW = 89;

        //Настройки (AirPRESS)
        public const byte P_MinAirPRESS = 90;
        public const byte P_MaxAirPRESS = 91;

        /// <summary>
        /// Pressure settings exist only for speeds 0 and 1 and take 92 to 95, right before
        /// P_MainHEATER_TYPE at 96.
        /// </summary>
        public const byte P_SuSPEED0_PRESS = 92;
        public const byte P_ExSPEED0_PRESS = 93;

        public const byte P_SuSPEED1_PRESS = 94;
        public const byte P_ExSPEED1_PRESS = 95;

        //Настройка нагревателя L-Vento
        public const byte P_MainHEATER_TYPE = 96;           //ELECT, WATER - Настраивается пользователем
        public const byte HEATER_ELECT = 1;       //BGCP 3.16
        public const byte HEATER_WATER = 2;       //BGCP 3.16

        public const byte P_COOLER_TYPE = 97;
        public const byte COOLER_RELAY = 1;       //RELAY, ANALOG - Настраивается пользователем
        public const byte COOLER_ANALOG = 2;

        public const byte P_DEF_MODE = 98;      //BGCP 1.10

        public const byte P_SetFILTER_TIMER = 99;      //BGCP 1.11
        public const byte P_CurFILTER_TIMER = 100;    //BGCP 1.11
        public const byte C_RESET_FILTER_TIMER = 101;    //BGCP 1.11

        public const byte P_BoostDelaySwitchingOff = 102;
        public const byte P_BoostDelaySwitchingOn = 103;

        public const byte P_TEMP_CTRL = 104;
        public const byte P_CurTEMP_AfterPreHeater = 105;
        public const byte P_CurTEMP_BeforeMainHeater = 106;



        //----- TCP setings -------

        //Real Time Clock Settings
        public const byte P_RTC_TIME = 0x6F;
        /// <summary>
        /// From here the numbers are written in hex. P_RTC_TIME is 0x6F (111), so 107 to 110, after
        /// P_CurTEMP_BeforeMainHeater, are not defined in this class.
        /// </summary>
        public const byte P_RTC_CALENDAR = 0x70;

        public const byte P_FPLC_MODE = 0x71;
        public const byte P_WEEK = 0x72;
        public const byte P_SetWEEK_SPEED = 0x73;
        public const byte P_SetWEEK_TEMP = 0x74;
        public const byte P_SetWEEK_StartPERIOD = 0x75;
        public const byte P_SetWEEK_EndPERIOD = 0x76;
        public const byte P_SetWEEK_ALL = 0x77;

        public const byte P_ExtRH_CTRL = 0x78;
        public const byte P_ExtCO2_CTRL = 0x79;
        public const byte P_ExtPM2_5_CTRL = 0x7A;
        public const byte P_ExtVOC_CTRL = 0x7B;

        public const byte P_SearchDeviceID = 0x7C;
        public const byte P_DevicePWD = 0x7D;         //used
        public const byte P_TotalWorkingTime = 0x7E;

        //Состояния системы и настройки
        public const byte P_CurALARMS = 0x7F;
        public const byte C_RESET_ALARM = 0x80;

        public const byte P_StatusHEATER = 0x81;
        public const byte P_StatusCOOLER = 0x82;

        public const byte P_ALARM = 0x83;
        public const byte Alarm = 0x01;
        public const byte Warning = 0x02;

        public const byte P_StatusAirQUALITY = 0x84;
        public const byte P_CLOUD_CTRL = 0x85;
        public const byte P_VerMAIN_FMW = 0x86;            //Текущая версия прошивки device
        public const byte C_RESTORE_FACTORY = 0x87;
        public const byte P_StateFILTER = 0x88;            //Состояние фильтра

        //Настройка WI-FI
        public const byte P_ETHR_AVAIL = 0x89;
        public const byte P_ETHR_DHCP = 0x8A;
        public const byte P_SetETHR_IP = 0x8B;
        public const byte P_ETHR_SubnetMASK = 0x8C;
        public const byte P_ETHR_GATEWAY = 0x8D;
        /// <summary>
        /// The first letter of this name is the Cyrillic С, not the Latin C of C_RESET_ALARM, so
        /// references must use that character; the same holds for С_APPLY_WIFI_PARAM and
        /// С_OUT_WIFI_SetupMODE.
        /// </summary>
        public const byte С_APPLY_ETHR_PARAM = 0x90;

        public const byte P_CurETHR_IP = 0x92;

        public const byte P_WIFI_AVAIL = 0x93;               //CurrWIFI_AVAIL		//Наличие платы WI-FI
        public const byte P_WIFI_MODE = 0x94;
        public const byte CLIENT = 0x01;
        public const byte AP = 0x02;
        public const byte P_WIFI_SSID = 0x95;
        public const byte P_WIFI_PWD = 0x96;
        public const byte P_WIFI_PWD_FirstHALF = 0x97;
        public const byte P_WIFI_PWD_SecondHALF = 0x98;
        public const byte P_WIFI_SECURITY = 0x99;
        /// <summary>
        /// Value bytes for P_WIFI_SECURITY; 0x31 has no name here.
        /// </summary>
        public const byte OPEN = 0x30;
        public const byte WPA_PSK = 0x32;
        public const byte WPA2_PSK = 0x33;
        public const byte WPA_WPA2_PSK = 0x34;

        public const byte P_WIFI_CHANNEL = 0x9A;
        public const byte P_WIFI_DHCP = 0x9B;
        public const byte STATIC = 0x00;
        public const byte DHCP = 0x01;
        public const byte P_SetWIFI_IP = 0x9C;
        public const byte P_WIFI_SubnetMASK = 0x9D;
        public const byte P_WIFI_GATEWAY = 0x9E;
        public const byte P_WIFI_DNS = 0x9F;
        public const byte С_APPLY_WIFI_PARAM = 0xA0;

        public const byte P_WIFI_CONN = 0xA1;
        public const byte С_OUT_WIFI_SetupMODE = 0xA2;
        public const byte P_CurWIFI_IP = 0xA3;

        public const byte P_RS485_BAUD = 0xA4;
        public const byte P_RS485_ADDR = 0xA5;
        public const byte P_RS485_StopBITS = 0xA6;
        public const byte P_RS485_PARITY = 0xA7;

        //Макисмальные значения датчиков
        public const byte P_MaxCO2_Int = 0xB2;
        public const byte P_MaxPM2_5_Int = 0xB3;

        public const byte P_StatusFanBLOWING = 0xB6;

        //Режим направления потоков
        //#BGCP 1.6
        public const byte P_DIRECTION_MODE = 0xB7;    //Direction of air flows
        /// <summary>
        /// BGCPold.Direction_mode uses the same 0–2 for Ventilation, Recuperation and
        /// Forced_Supply; Forced_Exhaust (3) exists only here.
        /// </summary>
        public const byte Ventilation = 0x00;
        public const byte Recuperation = 0x01;
        public const byte Forced_Supply = 0x02;
        public const byte Forced_Exhaust = 0x03;

        public const byte P_Set10V_SENSOR = 0xB8;
        public const byte P_DeviceTYPE = 0xB9;

        //Тэрмостаты
        public const byte P_CurPreHeaterThermostat = 0xBA;   // BGCP 1.7
        public const byte P_CurMainHeaterThermostat = 0xBB;  // BGCP 1.7

        //Минимальная температура выходящего потока воздуха
        public const byte P_MinSuAirOutTEMP_CTRL = 0xBC;  // BGCP 1.7
        public const byte P_SetMinSuAirOutTEMP = 0xBD;  // BGCP 1.7

        //Настройки датчиков и нагревателей
        public const byte P_RH_Kp = 0xBE;
        /// <summary>
        /// Each regulator takes four consecutive numbers in the order Kp, Ki, Kd, U. RH starts at
        /// 0xBE and each later block (CO2, PM2_5, VOC, PreHeater, MainHeater) starts four higher,
        /// so P_MainHeater_Kp is 0xBE + 5 × 4 = 0xD2.
        /// </summary>
        public const byte P_RH_Ki = 0xBF;
        public const byte P_RH_Kd = 0xC0;
        public const byte P_RH_U = 0xC1;

        public const byte P_CO2_Kp = 0xC2;
        public const byte P_CO2_Ki = 0xC3;
        public const byte P_CO2_Kd = 0xC4;
        public const byte P_CO2_U = 0xC5;

        public const byte P_PM2_5_Kp = 0xC6;
        public const byte P_PM2_5_Ki = 0xC7;
        public const byte P_PM2_5_Kd = 0xC8;
        public const byte P_PM2_5_U = 0xC9;

        public const byte P_VOC_Kp = 0xCA;
        public const byte P_VOC_Ki = 0xCB;
        public const byte P_VOC_Kd = 0xCC;
        public const byte P_VOC_U = 0xCD;

        public const byte P_PreHeater_Kp = 0xCE;
        public const byte P_PreHeater_Ki = 0xCF;
        public const byte P_PreHeater_Kd = 0xD0;
        public const byte P_PreHeater_U = 0xD1;

        public const byte P_MainHeater_Kp = 0xD2;
        public const byte P_MainHeater_Ki = 0xD3;
        public const byte P_MainHeater_Kd = 0xD4;
        public const byte P_MainHeater_U = 0xD5;



        // 2.19
        //Поля со значениями текущих данных давлений и потоков

        //Waterheating && Filters PRESS or Air PRESS/FLOW
        public const byte P_CurWaterPRESS = 0xD6;
        public const byte P_CurWaterFLOW = 0xD7;		//Вместе с конфигурируемым (входной аналоговый сигнал 0-10В)

        public const byte P_CurSuFilterPRESS = 0xD8;		//Аналоговые дифференциальные датчики давления для автоматического
        public const byte P_CurExFilterPRESS = 0xD9;		//контроля степени загрязнения фильтров

        //Датчик потока, управление клапаном по потоку воды, датчики давления вентсистемы, больше не поддерживаются
        public const byte P_WaterPRESS_CTRL = 0xDA;		//Управление ВКЛ./ОТКЛ. водного нагревателя по датчику давления
        public const byte P_WaterFLOW_CTRL = 0xDB;		//Управление вентиляционной установкой по датчику потока воды

        //Управление ВКЛ./ОТКЛ. вентиляционной установки по датчику давления
        public const byte P_CurSuFanPRESS = 0xDC;		//Аналоговые дифференциальные датчики давления для контроля вентиляторов
        public const byte P_CurExFanPRESS = 0xDD;		//Обороты ЭТО или живое сечение
        public const byte P_FanAlarmCTRL = 0xDE;

        public const byte P_SetTimeDetectFanALARM = 0xDF;		//Задержка выявления неисправности вентиляционных установок и
        //отсутствия потока воды
        public const byte P_SetTimeOpenVALVE = 0xE1;	//Время открытия клапана гликолевого контура

        public const byte P_SetTimeFanBLOWING = 0xE2;	//Время работы вентилятора после закрытия клапана гликолевого контура


        // #2.20
        //Настройки регулятора ротора
        public const byte P_BPS_ROTOR_Kp = 0xE3;
        /// <summary>
        /// Same four-number layout as the regulators above: the rotor block starts at 0xE3 and the
        /// KKB block at 0xE7.
        /// </summary>
        public const byte P_BPS_ROTOR_Ki = 0xE4;
        public const byte P_BPS_ROTOR_Kd = 0xE5;
        public const byte P_BPS_ROTOR_U = 0xE6;

        public const byte P_KKB_Kp = 0xE7;
        public const byte P_KKB_Ki = 0xE8;
        public const byte P_KKB_Kd = 0xE9;
        public const byte P_KKB_U = 0xEA;


        // #2.21
        public const byte P_SetMainHeaterMANUAL = 0xEB;				//Temporary not supported in the app
        public const byte P_SetCoolerMANUAL = 0xEC;				//Temporary not supported in the app
        public const byte P_SetBpsRotorMANUAL = 0xED;				//Temporary not supported in the app


        public const byte P_MainHeaterMODE = 0xEE;
        public const byte AUTO_MainHEATER = 0x02;

        public const byte P_CoolerMODE = 0xEF;
        public const byte AUTO_COOLER = 0x02;

        public const byte P_RECIR_MODE = 0xF0;				//Temporary not supported in the app

        public const byte P_ENGINEER_PWD = 0xF1;
        public const byte P_StatusSetupMODE = 0xF2;

        //  2.22
        public const ushort P_SetNightTIMER = 0x0302;
        /// <summary>
        /// From here the numbers exceed a byte and are declared ushort; GetPage(0x0303) returns
        /// page 3.
        /// </summary>
        public const ushort P_SetPartyTIMER = 0x0303;

        /// <summary>
        /// 0x0304 is also the value of P_STATUS_HUMIDITY further down, so the two names cannot be
        /// told apart by number.
        /// </summary>
        public const ushort P_ReactingHUMIDITY = 0x0304;		//Temporary not supported in the app
        public const ushort P_Reacting10V_SENSOR = 0x0305;	//Temporary not supported in the app

        public const ushort P_DefStatus = 0x030B;			//Temporary not supported in the app


        /// <summary>
        /// GetPage(0x101) returns 1, the same page as the 0x103–0x12A group below.
        /// </summary>
        public const ushort P_MAIN_UpdFMW = 0x101;

        //2.23
        public const ushort P_KKB_MinTimeOFF = 0x103;
        public const ushort P_KKB_MinTimeON = 0x104;
        public const ushort P_KKB_HYSTERESIS = 0x105;

        public const ushort P_CorrTEMP_SuAirIn = 0x106;
        public const ushort P_CorrTEMP_SuAirOut = 0x107;
        public const ushort P_CorrTEMP_ExAirIn = 0x108;
        public const ushort P_CorrTEMP_ExAirOut = 0x109;
        public const ushort P_CorrTEMP_Water = 0x10A;
        public const ushort P_CorrTEMP_Ext = 0x10B;


        public const ushort P_SuAirOutSetTemp = 0x10D;


        public const ushort P_BPS_Position = 0x10E;
        public const ushort BPS_SupplyDuct = 0x00;   // Приточный канал
        public const ushort BPS_ExtractDuct = 0x01;   // Вытяжной канал

        public const ushort P_PreHeaterMODE = 0x10F;

        /// <summary>
        /// A byte value among ushort parameter numbers: AUTO_PreHEATER is a value for
        /// P_PreHeaterMODE, and 2 means auto here as it does for the main heater and cooler.
        /// </summary>
        public const byte AUTO_PreHEATER = 0x02;

        public const ushort P_SetPreHeaterMANUAL = 0x110;				//EXT PreHeating in %	//Temporary not supported in the app

        public const ushort P_PanelTYPE = 0x111;

        public const ushort P_VerPanel_FMW = 0x112;			//CurrFirmwareVer

        //2.24
        public const ushort P_WaterPreheatingStatus = 0x114;

        public const ushort P_WaterMinStartTemp = 0x115;
        public const ushort P_WaterMaxStartTemp = 0x116;
        public const ushort P_WaterMinAlarmTemp = 0x117;
        public const ushort P_WaterMaxAlarmTemp = 0x118;
        public const ushort P_WaterMaxStartTime = 0x119;
        public const ushort P_WaterValveMinPos = 0x11A;
        public const ushort P_WaterHeaterAutoRestart = 0x11B;

        public const ushort P_AlarmsHistory = 0x11C;
        public const ushort C_ResetAlarmsHistory = 0x11D;

        public const ushort P_WaterStandbySetTemp = 0x11E;

        //2.25

        public const ushort P_ReturnWater_Kp = 0x120;
        /// <summary>
        /// The return-water regulator uses the same Kp, Ki, Kd, U order on 0x120–0x123 of page 1.
        /// </summary>
        public const ushort P_ReturnWater_Ki = 0x121;
        public const ushort P_ReturnWater_Kd = 0x122;
        public const ushort P_ReturnWater_U = 0x123;

        /// <summary>
        /// 0x128 is also the value of P_AutoReductionAirFlow below; both names resolve to the same
        /// number on page 1.
        /// </summary>
        public const ushort P_AirQualityHistory = 0x128;

        public const ushort P_KPD_Recup = 0x129;

        // BGCP 2.26
        public const ushort P_AutoReductionAirFlow = 0x128;   // Автоматическая корректровка потока в зависимости от t снаружи
        public const ushort C_RestorSpeedSettings = 0x12A;   // Восстановить настройки скоростей вентиляции по умолчанию

        //2.27
        public const ushort P_STATUS_HUMIDITY = 0x304;
        /// <summary>
        /// The page-3 block 0x304–0x322 reuses names from IFAN_Protocol with different numbers. For
        /// example, P_ENABLE_LIGHT is 0x313 here and 0x10 there, so the two classes' constants are
        /// not interchangeable.
        /// </summary>
        public const ushort P_24_HOURS_MODE = 0x30D;
        public const ushort P_STATUS_LIGHT = 0x30E;
        public const ushort P_STATUS_MOTION = 0x30F;
        public const ushort P_STATUS_INTERVAL = 0x310;
        public const ushort P_STATUS_SILENT = 0x311;
        public const ushort P_STATUS_AQI = 0x312;
        public const ushort P_ENABLE_LIGHT = 0x313;
        public const ushort P_ENABLE_MOTION = 0x314;
        public const ushort P_ENABLE_AQI = 0x315;
        public const ushort P_ENABLE_INTERVAL_MODE = 0x316;
        public const ushort P_ENABLE_SILENT_MODE = 0x317;
        public const ushort P_FROM_SILENT_MODE = 0x318;
        public const ushort P_TO_SILENT_MODE = 0x319;
        public const ushort P_RH_SPEED = 0x31A;
        public const ushort P_MOTION_LIGHT_SPEED = 0x31B;
        public const ushort P_AQI_SPEED = 0x31C;
        public const ushort P_INTERVAL_SPEED = 0x31D;
        public const ushort P_24HOURS_SPEED = 0x31E;
        public const ushort P_VALUE_AQI = 0x31F;
        public const ushort P_CURRENT_AQI = 0x320;
        public const ushort P_CURRENT_LIGHT = 0x321;
        public const ushort P_CURRENT_MOTION = 0x322;

        //2.28
        public const ushort P_AllowBoostInPassivVentMode = 0x32A;
        public const ushort P_PassivVentMode = 0x32B;

        //2.29
        public const ushort P_BRIGHTNESS_SETUP = 0x400;
        /// <summary>
        /// GetPage returns 4 for every number from 0x400 to 0x409.
        /// </summary>
        public const ushort P_BEEPER_EN = 0x401;
        public const ushort P_BRIGHTNESS_MODE = 0x402;
        public const ushort P_DisplayTempSensor = 0x403;
        public const ushort P_DisplayVocCO2Sensor = 0x404;
        public const ushort P_DisplayTimeSensors = 0x405;
        public const ushort P_DisplayTimeInStandby = 0x406;
        public const ushort P_DisplayOnOff = 0x407;
        public const ushort P_DisplayOffFrom = 0x408;
        public const ushort P_DisplayOffTo = 0x409;

        /// <summary>
        /// Integer device codes 0x00–0x06. GetType below switches on the Device.TypeDevice enum,
        /// not on these ints.
        /// </summary>
        public class DeviceType
        {
            public const int NoDeterminated = 0x00;

            public const int SkyNet_Large = 0x01;
            public const int Micra = 0x02;
            public const int TwinFresh_Expert = 0x03;
            public const int TwinFresh_Expert_Duo = 0x04;
            public const int TwinFresh_Expert_RW_30 = 0x05;
            public const int iFan = 0x06;

            /// <summary>
            /// Maps a Device.TypeDevice value to display text; any enum value without a case here
            /// falls to the default text.
            /// </summary>
            public static string GetType(Device.TypeDevice type)
            {
                switch (type)
                {
                    case Device.TypeDevice.SkyNetLarge: return "SkyNet Large";
                    case Device.TypeDevice.Micra: return "Micra";
                    case Device.TypeDevice.Vento: return "TwinFresh Expert";
                    case Device.TypeDevice.Vento_Expert_Duo: return "TwinFresh Expert Duo";
                    case Device.TypeDevice.Vento_Expert_A30: return "TwinFresh Expert RW 30";
                    case Device.TypeDevice.iFan: return "iFan";

                    default: return "NoDeterminated";
                }
            }
        }

        /// <summary>
        /// Prepares text for sending. It puts a backslash before each comma, double quote and
        /// backslash, UTF-8 encodes the result and turns each byte into one char (0–255). For a,b
        /// the output is a\,b; é becomes the two chars 0xC3 0xA9. A null entry throws at
        /// entry.Length.
        /// </summary>
        public static string GetWiFiInfo(string entry)
        {
            string recolor = "";
            for (int i = 0; i < entry.Length; i++)
            {
                // The backslash itself is escaped too, so a literal backslash survives the byte[]
                // overload, which drops every unescaped backslash it meets.
                if (entry[i] == ',' || entry[i] == '"' || entry[i] == '\\')
                {
                    recolor += $"\\{entry[i]}";
                }
                else
                {
                    recolor += entry[i];
                }
            }

            // Encoding after escaping keeps each added backslash a single byte, while non-ASCII
            // characters expand to two to four bytes.
            byte[] array = Encoding.UTF8.GetBytes(recolor);

            recolor = "";
            for (int i = 0; i < array.Length; i++)
            {
                // Each char takes the numeric value of one byte, so the string carries the UTF-8
                // bytes rather than the original characters, and its length equals the byte count.
                recolor += (char)array[i];
            }
            return recolor;
        }

        /// <summary>
        /// Reverses the escaping for received bytes. It decodes them as UTF-8, then drops each
        /// backslash and copies the next character unchanged, so a\,b becomes a,b and a doubled
        /// backslash becomes one.
        /// </summary>
        public static string GetWiFiInfo(byte[] entry)
        {
            string str = Encoding.UTF8.GetString(entry);

            string recolor = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\\')
                {
                    // Stepping past the backslash makes the next character literal, even when it
                    // is itself a backslash.
                    i++;
                    recolor += $"{str[i]}";
                }
                else
                {
                    recolor += $"{str[i]}";
                }
            }
            return recolor;
        }

        /// <summary>
        /// Builds one frame as a string of byte-valued chars: 'ÿ' (0xFF,
        /// Protocol_Function.BGCP_CMD_PAGE) and the page, then 'þ' (0xFE, BGCP_CMD_SIZE) and the
        /// value count, then the parameter and each value byte. Page 3, parameter 0x04 and values
        /// {0x01} give FF 03 FE 01 04 01.
        /// </summary>
        public static string ChangeNewParametrsWhithPage(byte pageNumber, ushort parametr, byte[] parametrValues)
        {
            // Starting with a string literal makes every + a string concatenation, so the chars
            // are appended rather than added as numbers; (char)parametr keeps all 16 bits of the
            // parameter.
            string mess = "ÿ" + (char)pageNumber + 'þ' + (char)parametrValues.Length + (char)parametr;
            // With an empty array the size char is 0 and the frame ends right after the parameter.
            for (int i = 0; i < parametrValues.Length; i++)
            {
                mess += (char)parametrValues[i];
            }
            return mess;
        }

        /// <summary>
        /// Returns 'ÿ' plus the page char, so page 3 gives FF 03; page 0 gives an empty string, so
        /// page-0 parameters are sent with no prefix.
        /// </summary>
        public static string SetPage(byte page)
        {
            if (page == 0x00)
            {
                return "";
            }
            else
            {
                return "ÿ" + (char)page;
            }
        }

        /// <summary>
        /// Takes the high byte of a parameter number: 0x0302 gives 3, 0x101 gives 1, and any
        /// byte-sized constant such as P_ALARM (0x83) gives 0, for which SetPage adds nothing.
        /// </summary>
        public static byte GetPage(ushort parametr)
        {
            return (byte)(parametr >> 8);
        }

    }
}
