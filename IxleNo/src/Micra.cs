/*
 * Decodes received parameter packets into a ventilation unit model that extends the shared Vento
 * handling, and supplies that model's reference values. ChangeParametrsValue is called once per
 * parameter with the whole receive buffer, the parameter's offset i and its size. It lets the base
 * class decode first, then writes the value into the IMicra device passed in, which need not be
 * this instance. Temperature codes also record out-of-range readings in the device's
 * NotWorkedParametrs list. Code 127 hands the alarm bytes to the static P_CurALARMSSet, which
 * rebuilds the device's alarm list and latest alarm string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using static IxleNo.Device;

namespace IxleNo
{
    /// <summary>
    /// Decodes parameter packets for this unit model on top of the shared Vento handling.
    /// </summary>
    public class Micra : Vento, IMicra
    {
        /// <summary>
        /// Runs the Vento constructor, then gives this instance a new Device as CurrentDevice;
        /// unlike the other constructor it does not create an alarm list.
        /// </summary>
        public Micra() :base()
        {
            CurrentDevice = new Device();
        }
        /// <summary>
        /// Hands the device to the Vento constructor and starts this instance with an empty alarm
        /// history, so alarm code 127 decoded into this instance has a list to update.
        /// </summary>
        public Micra(IDevice device) : base(device)
        {
            ALARMs = new P_AlarmsHistoryLIST();
        }

        #region IO properties

        /// <summary>
        /// Filled from code 106 as degrees Celsius, using the same tenths encoding and range check
        /// as the other sensors.
        /// </summary>
        public double P_CurTEMP_BeforeMainHeater { get; set; }
        public byte P_MaxSPEED_MODE { get; set; }
        public byte P_TIMER_MODE { get; set; }
        /// <summary>
        /// Minutes from code 9 and hours from code 10 are stored here and also merged into
        /// P_SetTIMER.
        /// </summary>
        public byte P_SetTIMER_MINUTES { get; set; }
        public byte P_SetTIMER_HOURS { get; set; }

        /// <summary>
        /// Holds code 13's byte after the minus-14 offset, not the raw byte.
        /// </summary>
        public byte P_SetTIMER_TEMP { get; set; }
        public byte P_SetTEMP { get; set; }
        public byte P_SelTEMP_SENSOR { get; set; }
        /// <summary>
        /// Filled from code 30 in degrees, for example a raw 251 is stored as 25.1.
        /// </summary>
        public double P_CurSelTEMP { get; set; }

        public double P_CurTEMP_SuAirIn { get; set; }
        public double P_CurTEMP_SuAirOut { get; set; }
        public double P_CurTEMP_ExAirIn { get; set; }
        public double P_CurTEMP_ExAirOut { get; set; }
        public byte P_CurFireALARM { get; set; }

        public byte P_SuSPEED4 { get; set; }
        public byte P_ExSPEED4 { get; set; }
        public byte P_SuSPEED5 { get; set; }
        public byte P_ExSPEED5 { get; set; }
        public byte P_RECIR_MODE { get; set; }

        public byte P_BOOST_SuSPEED { get; set; }
        public byte P_BOOST_ExSPEED { get; set; }
        public byte P_MainHEATER_TYPE { get; set; }
        public byte P_BoostDelaySwitchingOn { get; set; }

        public byte P_RTC_SECONDS { get; set; }
        public byte P_RTC_HOURS { get; set; }
        public byte P_SetWEEK_SPEED { get; set; }
        public byte P_SetWEEK_TEMP { get; set; }
        public byte P_StatusHEATER { get; set; }
        public byte P_StatusCOOLER { get; set; }
        public byte P_ETHR_AVAIL { get; set; }
        public byte P_WIFI_AVAIL { get; set; }
        public byte P_WIFI_CONN { get; set; }
        public byte P_StatusFanBLOWING { get; set; }

        public ushort P_PanelTYPE { get; set; }
        public byte P_BlowingSPEED { get; set; }
        /// <summary>
        /// Holds the received byte plus 20, so a received 0 reads as 20.
        /// </summary>
        public byte P_BRIGHTNESS_SETUP { get; set; }
        public byte P_BEEPER_EN { get; set; }

        public byte P_CurWeekSpeedMODE { get; set; }
        /// <summary>
        /// Rebuilt by codes 9 and 10; the seconds part is carried over unchanged, because no packet
        /// sets it.
        /// </summary>
        public TimeSpan P_SetTIMER { get; set; }

        public byte P_CurMainHeaterThermostat { get; set; }
        public byte P_CurPreHeaterThermostat { get; set; }
        /// <summary>
        /// Replaced as a whole by the device constructor; P_CurALARMSSet updates it in place.
        /// </summary>
        public P_AlarmsHistoryLIST ALARMs { get; set; }

        /// <summary>
        /// These six corrections come from codes 262 to 267, in degrees, and may be negative.
        /// </summary>
        public double P_CorrTEMP_SuAirIn { get; set; }
        public double P_CorrTEMP_SuAirOut { get; set; }
        public double P_CorrTEMP_ExAirIn { get; set; }
        public double P_CorrTEMP_ExAirOut { get; set; }
        public double P_CorrTEMP_Water { get; set; }
        public double P_CorrTEMP_Ext { get; set; }
        public byte P_TEMP_CTRL { get; set; }

        #endregion

        /// <summary>
        /// Fills the reference device with placeholder readings, mostly 25.5 °C, and a fixed panel
        /// firmware version.
        /// </summary>
        public override void GetStandartDevice(IDevice device)
        {
            // Shared values are filled first; a device that is not IMicra gets only those.
            base.GetStandartDevice(device);
            if (device is IMicra)
            {
                var vent = device as IMicra;
                vent.P_CorrTEMP_ExAirIn = 25;
                vent.P_CorrTEMP_ExAirOut = 25.5;
                vent.P_CorrTEMP_Ext = 25.5;
                vent.P_CorrTEMP_SuAirIn = 25.5;
                vent.P_CorrTEMP_SuAirOut = 25.5;
                vent.P_CorrTEMP_Water = 25.5;
                vent.P_CurSelTEMP = 25.5;
                vent.P_CurTEMP_BeforeMainHeater = 25.5;
                vent.P_CurTEMP_ExAirIn = 25.5;
                vent.P_CurTEMP_ExAirOut = 25.5;
                vent.P_CurTEMP_SuAirIn = 25.5;
                vent.P_CurTEMP_SuAirOut = 25.5;
                vent.P_SelTEMP_SENSOR = 25;
                vent.P_SetTEMP = 25;
                vent.P_SetTIMER_TEMP = 25;
                vent.P_SetWEEK_TEMP = 25;
                vent.P_TEMP_CTRL = 25;
                // Firmware is stored as a tuple of major, minor and date, the same shape that code
                // 274 produces.
                vent.P_VerPanel_FMW = (1, 5, new DateTime(2010, 5, 10));
            }
        }

        /// <summary>
        /// True only for types listed in AddedDevice.FreshboxGroup; any other type gives false.
        /// </summary>
        public override bool CheckGroupContains(TypeDevice type)
        {
            return AddedDevice.FreshboxGroup.Contains(type);
        }
        /// <summary>
        /// Each case reads the parameter's value bytes starting at i + 1 of the received buffer.
        /// The base class handles the shared parameters first.
        /// </summary>
        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            // The base call runs for every code, so any code missing from the switch below is
            // decoded only there.
            base.ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);
            // All writes go to the ventilator argument, so decoding can fill a device other than
            // this instance.
            if (ventilator is IMicra)
            {
                var vent = ventilator as IMicra;
                switch (param)
                {
                    case 129:
                        vent.P_StatusHEATER = str_receive_wi_fi[i + 1];
                        break;
                    // For example, byte 2 arriving while the timer is 0:30:00 gives 2:30:00.
                    case 10:
                        vent.P_SetTIMER_HOURS = str_receive_wi_fi[i + 1];
                        // Hours and minutes come in separate parameters, so each case rebuilds the
                        // TimeSpan and keeps the other fields.
                        vent.P_SetTIMER = new TimeSpan(vent.P_SetTIMER_HOURS, vent.P_SetTIMER.Minutes, vent.P_SetTIMER.Seconds);
                        break;
                    case 30:
                        // Temperatures arrive as signed little-endian tenths of a degree, for
                        // example bytes 0xFB,0x00 give 251, which is 25.1 °C.
                        short selTemp = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        // Values at or beyond ±127.0 °C flag the parameter as not working, but the
                        // value is still stored.
                        if (selTemp <= -1270 || selTemp >= 1270)
                        {
                            // The Contains check keeps each code in the list once, and nothing
                            // here removes it when a later reading is back in range.
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }
                        // Division by 10.0 keeps the sign, so bytes 0xF6,0xFF give -10 and are
                        // stored as -1.0.
                        vent.P_CurSelTEMP = selTemp / 10.0;
                        break;
                    case 24:
                        vent.P_SetTEMP = str_receive_wi_fi[i + 1];
                        break;
                    case 103:
                        vent.P_BoostDelaySwitchingOn = str_receive_wi_fi[i + 1];
                        break;
                    case 104:
                        vent.P_TEMP_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 8:
                        vent.P_TIMER_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 9:
                        // Minutes are not limited to 59; TimeSpan carries the overflow, so hours 2
                        // and minutes 75 give 3:15:00, while P_SetTIMER_MINUTES keeps 75.
                        vent.P_SetTIMER_MINUTES = str_receive_wi_fi[i + 1];
                        vent.P_SetTIMER = new TimeSpan(vent.P_SetTIMER.Hours, (int)vent.P_SetTIMER_MINUTES, vent.P_SetTIMER.Seconds);
                        break;
                    case 13:
                        // The received byte is offset by 14 and clamped at zero, so 39 gives 25
                        // and anything at or below 14 gives 0.
                        vent.P_SetTIMER_TEMP = (byte)((str_receive_wi_fi[i + 1] - 14) <= 0 ?0: str_receive_wi_fi[i + 1] - 14);
                        break;

                    case 54:
                        // Speed limits, the fourth and fifth speed pairs, recirculation and boost
                        // speeds are each one raw byte with no scaling.
                        vent.P_MinSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 55:
                        vent.P_MaxSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 64:
                        vent.P_SuSPEED4 = str_receive_wi_fi[i + 1];
                        break;
                    case 65:
                        vent.P_ExSPEED4 = str_receive_wi_fi[i + 1];
                        break;
                    case 66:
                        vent.P_SuSPEED5 = str_receive_wi_fi[i + 1];
                        break;
                    case 67:
                        vent.P_ExSPEED5 = str_receive_wi_fi[i + 1];
                        break;
                    case 240:
                        vent.P_RECIR_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 70:
                        vent.P_BOOST_SuSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 71:
                        vent.P_BOOST_ExSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 1024:
                        // The stored brightness is the received byte plus 20.
                        vent.P_BRIGHTNESS_SETUP = (byte)(str_receive_wi_fi[i + 1] + 20);
                        break;
                    case 1025:
                        vent.P_BEEPER_EN = str_receive_wi_fi[i + 1];
                        break;
                    case 274:
                        // Panel firmware is major, minor, then a date given as day, month and a
                        // little-endian year in bytes i+3 to i+6.
                        vent.P_VerPanel_FMW = (str_receive_wi_fi[i + 1], str_receive_wi_fi[i + 2], new DateTime((ushort)(str_receive_wi_fi[i + 6] << 8 | str_receive_wi_fi[i + 5]), str_receive_wi_fi[i + 4], str_receive_wi_fi[i + 3]));
                        break;
                    case 187:
                        vent.P_CurMainHeaterThermostat = str_receive_wi_fi[i + 1];
                        break;
                    case 186:
                        vent.P_CurPreHeaterThermostat = str_receive_wi_fi[i + 1];
                        break;


                    case 31:
                        // The short cast is what makes the two bytes signed; without it, 0xFF,0xFF
                        // would read as 65535 instead of -1.
                        short suAirIn = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        vent.P_CurTEMP_SuAirIn = suAirIn / 10.0; 
                        // Same ±127.0 °C check as the other sensors, but here the value is stored
                        // before the check.
                        if (!(suAirIn > -1270 && suAirIn < 1270)&&!ventilator.NotWorkedParametrs.Contains(param))
                        {
                            ventilator.AddNotWorkedParametrs(param);
                        }
                        break;
                    // Codes 32, 33, 34 and 106 follow the same order as code 30, checking the
                    // range first and then storing the value.
                    case 32:
                        short suAirOut = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        if (suAirOut <= -1270 || suAirOut >= 1270)
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }
                        vent.P_CurTEMP_SuAirOut = suAirOut / 10.0;
                        break;
                    case 33:
                        short exAirIn = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                         
                        if (exAirIn <= -1270 || exAirIn >= 1270)
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }
                        vent.P_CurTEMP_ExAirIn = exAirIn / 10.0; 
                        break;
                    case 34:
                        short exAirOut = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        if (exAirOut <= -1270 || exAirOut >= 1270)
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }
                        vent.P_CurTEMP_ExAirOut = exAirOut / 10.0; 
                        break;
                    case 51:
                        // Stored as the raw byte; any meaning of its values is left to whoever
                        // reads the property.
                        vent.P_CurFireALARM = str_receive_wi_fi[i + 1];
                        break;
                    case 106:
                        short beforeMainHeater = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        if (beforeMainHeater <= -1270 || beforeMainHeater >= 1270)
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }
                        vent.P_CurTEMP_BeforeMainHeater = beforeMainHeater / 10.0;
                        break;
                    case 127:
                        // The whole buffer, offset and size are passed on, because one alarm
                        // parameter holds several byte pairs.
                        P_CurALARMSSet(ventilator,param, str_receive_wi_fi, i, param_size);
                        break;

                    case 182:
                        vent.P_StatusFanBLOWING = str_receive_wi_fi[i + 1];
                        break;
                    case 262:
                        // Correction values use the same tenths encoding, with no range check.
                        short corrSuAirIn = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        // Example: bytes 0xEC,0xFF give -20, stored as a -2.0 correction.
                        vent.P_CorrTEMP_SuAirIn = corrSuAirIn / 10.0;
                        break;
                    case 263:
                        short corrSuAirOut = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        vent.P_CorrTEMP_SuAirOut = corrSuAirOut / 10.0;
                        break;
                    case 264:
                        short corrExAirIn = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        vent.P_CorrTEMP_ExAirIn = corrExAirIn / 10.0;
                        break;
                    case 265:
                        short corrExAirOut = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        vent.P_CorrTEMP_ExAirOut = corrExAirOut / 10.0;
                        break;
                    case 266:
                        short corrWater = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        vent.P_CorrTEMP_Water = corrWater / 10.0;
                        break;
                    case 267:
                        short corrExt = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        vent.P_CorrTEMP_Ext = corrExt / 10.0;
                        break;
                    // Accepted with no effect.
                    case 268: case 269: case 270: case 271: case 272:case 273:
                        break;
                }
            }
        }

        /// <summary>
        /// Alarms arrive as byte pairs across param_size bytes. Each pair becomes one alarm, and
        /// the two bytes read as characters form its code.
        /// </summary>
        public static void P_CurALARMSSet(IDevice ventilator,ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            // The as cast gives null for devices without alarm support, and the method then does
            // nothing.
            var vent = ventilator as IP_CurALARMS;
            if (vent!=null)
            {
                List<IALARM> alarms = new List<IALARM>();
                // Accumulates every pair's two-character code in packet order.
                string result = "";
                // Steps two bytes per alarm, so an odd param_size reads one byte past the
                // parameter.
                for (int x = 0; x < param_size; x++, x++)
                {
                    // The pair's two bytes are the first two constructor arguments; the rest are
                    // fixed defaults for each alarm built here.
                    ALARM alarm = new ALARM(str_receive_wi_fi[i + 1 + x], str_receive_wi_fi[i + x + 2], default, false, null, "");
                    // Each byte becomes one character, so bytes 0x45,0x31 give the code "E1".
                    alarm.ByteCode = ((char)str_receive_wi_fi[i + 1 + x]).ToString() + ((char)str_receive_wi_fi[i + x + 2]).ToString();
                    alarms.Add(alarm);
                    result += alarm.ByteCode;
                }

                // The joined codes of all alarms are kept as the latest alarm string.
                vent.ALARMs.LastActualString = result;
                // The alarm count goes in twice together with the joined string and the list; with
                // param_size 4, two alarms are passed and the count is 2.
                vent.ALARMs.UpdateList(0, alarms.Count, result, alarms,alarms.Count);
            }
        }

    }
}
