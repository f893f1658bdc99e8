/*
 * Holds the state of a ventilation device that implements IAHU and fills it from received
 * parameter records. ChangeParametrsValue is the entry point: the base class decodes first, then a
 * switch on the parameter code writes the value bytes into the target's properties. The value
 * bytes start at i + 1 and are read as single bytes, little-endian 16-bit numbers, scaled or
 * offset numbers, dotted quads or character strings. Code 284 turns a page of alarm records into
 * ALARM objects through ReadAlarmDateTime. It then updates this instance's ALARMControler and the
 * target's alarm history, and calls CheckNextPage. Code 98 reads rotor type and position values
 * that earlier records stored.
 */
using System;
using System.Collections.Generic;
using IxleNo.ParametrInterfaces;

namespace IxleNo
{
    public class AHU : Micra, IAHU
    {
        /// <summary>
        /// Starts as a fixed placeholder string. Code 241 overwrites it with the received bytes,
        /// and GetStandartDevice overwrites it on any IAHU device it resets.
        /// </summary>
        public string P_ENGINEER_PWD { get; set; } = "npwd";
        /// <summary>
        /// Used when no device is given. It makes a fresh Device as CurrentDevice, so the base
        /// class has a device to work on, and it sets up this instance's alarm history, alarm
        /// controller and update list.
        /// </summary>
        public AHU()
        {
            CurrentDevice = new Device();
            P_AlarmsHistory = new P_AlarmsHistoryLIST();
            // The controller gets a reference to this instance, so alarm decoding (code 284) and
            // the controller share state through it.
            ALARMControler = new ALARMControler(this);
            // UpdateList has only a getter, so a constructor is the only place it can be assigned.
            // Both constructors do it, so the property is never left null after construction.
            UpdateList = new UpdateController();
        }
        /// <summary>
        /// Code 284 writes the alarm count and the alarm codes here and calls CheckNextPage on it.
        /// It is this instance's controller, whichever ventilator object is passed to
        /// ChangeParametrsValue.
        /// </summary>
        public ALARMControler ALARMControler { get; set; }

        /// <summary>
        /// The given device goes to the base constructor and CurrentDevice is not set here. The
        /// alarm history, alarm controller and update list are still made fresh, as in the
        /// parameterless constructor.
        /// </summary>
        public  AHU(IDevice device): base(device)
        {
            P_AlarmsHistory = new P_AlarmsHistoryLIST();
            ALARMControler = new ALARMControler(this);
            UpdateList = new UpdateController();
        }
       
        /// <summary>
        /// Returns true only when the type is in the AHUGroup collection of AddedDevice, so this
        /// device accepts only types listed there.
        /// </summary>
        public override bool CheckGroupContains(Device.TypeDevice type)
        {
            return AddedDevice.AHUGroup.Contains(type);
        }

        /// <summary>
        /// The base class applies the shared defaults first. Only a device that also implements
        /// IAHU then gets a fixed engineer password; any other device keeps just the base defaults.
        /// </summary>
        public override void GetStandartDevice(IDevice device)
        {
            base.GetStandartDevice(device);
            var d = device as IAHU;
            if (d != null)
            {
                d.P_ENGINEER_PWD = "1111";
            }
        }
        /// <summary>
        /// The base class handles the shared parameters before this switch runs, so codes it
        /// already set are not undone here unless they are listed below. Nothing in this method
        /// changes a ventilator that does not implement IAHU. For 16-bit values byte i + 1 is the
        /// low byte and byte i + 2 the high byte: bytes 0x20 and 0x03 give 0x0320, which is 800.
        /// </summary>
        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            base.ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);
            if (ventilator is IAHU)
            {
                var vent = ventilator as IAHU;
                switch (param)
                {
                    case 4:
                        vent.P_BPS_ROTOR_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 5:
                        vent.P_BPS_ROTOR_TYPE = str_receive_wi_fi[i + 1];
                        break;
                    // Every code in this group, and any code with no case at all, changes no AHU
                    // property here. Whatever the base call set for them stays as it is.
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 13:
                    case 15:
                    case 20:
                    case 22:
                    case 24:
                    case 25:
                    case 30:
                    case 31:
                    case 32:
                    case 33:
                    case 34:
                    case 45:
                    case 46:
                    case 47:
                    case 48:
                    case 49:
                    case 50:
                    case 51:
                        break;
                    case 12:
                        vent.P_SetTEMP_WinterSummer = str_receive_wi_fi[i + 1];
                        break;
                    case 14:
                        vent.P_OPERATION_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 16:
                        // The two bytes are combined into a signed 16-bit value, so readings below
                        // zero decode correctly. Bytes 0xF6 and 0xFF give -10, which is stored as
                        // -1.0.
                        short water = (short)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        // A raw value at or beyond ±1270 (±127.0 after scaling) puts the code on
                        // the not-worked list. The Contains check keeps it from being added twice.
                        // The value is still stored on the next line.
                        if (water <= -1270 || water >= 1270)
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }
                        vent.P_CurTEMP_Water = water / 10.0;
                        break;
                    case 17:
                        vent.P_IntCO2_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 18:
                        vent.P_IntPM2_5_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 19:
                        vent.P_IntVOC_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 21:
                        vent.P_FireALARM_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 23:
                        vent.P_FplcSWITCH_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 26:
                        // Unsigned 16-bit little-endian, so the range is 0 to 65535 with no sign.
                        vent.P_SetCO2 = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 27:
                        vent.P_SetPM2_5 = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 28:
                        vent.P_SetVOC = str_receive_wi_fi[i + 1];
                        break;
                    case 29:
                        vent.P_SelTEMP_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    case 35:
                        double res35;
                        // The same ±1270 rule as code 16, applied to the outside temperature. The
                        // signed value is rebuilt for each comparison and again for the stored
                        // value.
                        if (((short)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]) <= -1270) || ((short)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]) >= 1270))
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param))
                            {
                                ventilator.AddNotWorkedParametrs(param);
                            }
                        }                        
                        res35 = (short)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        // res35 is a double, so dividing by the int 10 keeps the fraction. A raw
                        // value of 215 becomes 21.5.
                        vent.P_CurTEMP_Ext = res35 / 10;
                        break;
                    case 36:
                        // Unsigned raw value in thousandths: a raw 3300 becomes 3.3.
                        vent.P_CurVBAT = ((ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1])) / 1000.0;
                        break;
                    case 37:
                        vent.P_CurRH_Int = str_receive_wi_fi[i + 1];
                        break;
                    case 38:
                        vent.P_CurRH_Ext = str_receive_wi_fi[i + 1];
                        break;
                    case 39:
                        vent.P_CurCO2_Int = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 40:
                        vent.P_CurCO2_Ext = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 41:
                        vent.P_CurPM2_5_Int = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 42:
                        vent.P_CurPM2_5_Ext = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 43:
                        vent.P_CurVOC_Int = str_receive_wi_fi[i + 1];
                        break;
                    case 44:
                        vent.P_CurVOC_Ext = str_receive_wi_fi[i + 1];
                        break;
                    case 52:
                        vent.P_CurFplcSWITCH = str_receive_wi_fi[i + 1];
                        break;
                    case 56:
                        vent.P_SuSPEED0 = str_receive_wi_fi[i + 1];
                        break;
                    case 57:
                        vent.P_ExSPEED0 = str_receive_wi_fi[i + 1];
                        break;
                    case 72:
                        vent.P_FPLC_SuSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 73:
                        vent.P_FPLC_ExSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 74:
                        vent.P_SuRPM = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 75:
                        vent.P_ExRPM = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 96:
                        vent.P_MainHEATER_TYPE = str_receive_wi_fi[i + 1];
                        break;
                    case 97:
                        vent.P_COOLER_TYPE = str_receive_wi_fi[i + 1];
                        break;
                    case 98:
                        // The stored mode depends on P_BPS_ROTOR_TYPE and P_BPS_Position as they
                        // stand when this record is handled. If those codes (5 and 270) arrive
                        // later, the value here was worked out from their earlier values.
                        byte defMode = str_receive_wi_fi[i + 1];
                        // For rotor types 1, 2 and 5 with position 1, a received mode above 1 is
                        // moved up by one: 2 becomes 3. With any other position the received value
                        // is stored unchanged.
                        if (vent.P_BPS_ROTOR_TYPE == 1 || vent.P_BPS_ROTOR_TYPE == 2 || vent.P_BPS_ROTOR_TYPE == 5)
                        {
                            if (vent.P_BPS_Position == 1 && defMode > 1)
                                vent.P_DEF_MODE = (byte)(defMode + 1);
                            else
                                vent.P_DEF_MODE = defMode;
                        }
                        else if (vent.P_BPS_ROTOR_TYPE == 4)
                        {
                            vent.P_DEF_MODE = defMode;
                        }
                        else if (vent.P_BPS_ROTOR_TYPE == 3 || vent.P_BPS_ROTOR_TYPE == 0)
                        {
                            if (defMode <= 1)
                                vent.P_DEF_MODE = defMode;
                            else
                                vent.P_DEF_MODE = (byte)(defMode + 1);
                        }
                        break;
                    case 113:
                        vent.P_FPLC_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 114:
                    case 115:
                    case 116:
                    case 117:
                    case 118:
                    case 119:
                    case 124:
                    case 125:
                    case 126:
                    case 127:
                    case 128:
                    case 129:
                    case 130:
                    case 131:
                    case 132:
                    case 133:
                    case 134:
                    case 135:
                    case 136:
                    case 142:
                    case 143:
                    case 144:
                    case 145:
                    case 146:
                    case 148:
                    case 149:
                    case 150:
                    case 151:
                    case 152:
                    case 153:
                    case 154:
                    case 155:
                    case 156:
                    case 157:
                    case 158:
                    case 159:
                    case 160:
                    case 161:
                    case 162:
                    case 163:
                    case 168:
                    case 169:
                    case 170:
                    case 171:
                    case 172:
                    case 173:
                    case 174:
                    case 175:
                    case 176:
                    case 177:
                    case 180:
                    case 181:
                    case 182:
                    case 183:
                    case 184:
                    case 185:
                    case 186:
                    case 187:
                    case 223:
                    case 224:
                    case 225:
                    case 226:
                    case 240:
                    case 258:
                    case 273:
                    case 274:
                    case 275:
                    case 276:
                    case 283:
                        break;
                    case 120:
                        vent.P_ExtRH_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 121:
                        vent.P_ExtCO2_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 122:
                        vent.P_ExtPM2_5_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 123:
                        vent.P_ExtVOC_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 137:
                        vent.P_ETHR_AVAIL = str_receive_wi_fi[i + 1];
                        break;
                    case 138:
                        vent.P_ETHR_DHCP = str_receive_wi_fi[i + 1];
                        break;
                    case 139:
                        // The four bytes after i are printed as decimal numbers in received order
                        // and joined by dots. Codes 140 and 141 build the subnet mask and gateway
                        // the same way.
                        vent.P_SetETHR_IP = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." +
                        str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                        break;
                    case 140:
                        vent.P_ETHR_SubnetMASK = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." +
                        str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                        break;
                    case 141:
                        vent.P_ETHR_GATEWAY = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." +
                        str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                        break;
                    case 147:
                        vent.P_WIFI_AVAIL = str_receive_wi_fi[i + 1];
                        break;
                    case 164:
                        vent.P_RS485_BAUD = str_receive_wi_fi[i + 1];
                        break;
                    case 165:
                        // The received address is lowered by one, so 5 is stored as 4. The byte
                        // cast is unchecked by default, so a received 0 is stored as 255.
                        vent.P_RS485_ADDR = (byte)((str_receive_wi_fi[i + 1]) - 1);
                        break;
                    case 166:
                        vent.P_RS485_StopBITS = str_receive_wi_fi[i + 1];
                        break;
                    case 167:
                        vent.P_RS485_PARITY = str_receive_wi_fi[i + 1];
                        break;
                    case 178:
                        vent.P_MaxCO2_Int = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 179:
                        vent.P_MaxPM2_5_Int = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 188:
                        vent.P_MinSuAirOutTEMP_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 189:
                        vent.P_SetMinSuAirOutTEMP = str_receive_wi_fi[i + 1];
                        break;
                    case 190:
                        // Codes 190 to 234 follow a fixed pattern within each group of four: three
                        // two-byte values followed by one single-byte value.
                        vent.P_RH_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 191:
                        vent.P_RH_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 192:
                        vent.P_RH_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 193:
                        vent.P_RH_U = str_receive_wi_fi[i + 1];
                        break;
                    case 194:
                        vent.P_CO2_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 195:
                        vent.P_CO2_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 196:
                        vent.P_CO2_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 197:
                        vent.P_CO2_U = str_receive_wi_fi[i + 1];
                        break;
                    case 198:
                        vent.P_PM2_5_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 199:
                        vent.P_PM2_5_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 200:
                        vent.P_PM2_5_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 201:
                        vent.P_PM2_5_U = str_receive_wi_fi[i + 1];
                        break;
                    case 202:
                        vent.P_VOC_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 203:
                        vent.P_VOC_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 204:
                        vent.P_VOC_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 205:
                        vent.P_VOC_U = str_receive_wi_fi[i + 1];
                        break;
                    case 206:
                        vent.P_PreHeater_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 207:
                        vent.P_PreHeater_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 208:
                        vent.P_PreHeater_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 209:
                        vent.P_PreHeater_U = str_receive_wi_fi[i + 1];
                        break;
                    case 210:
                        vent.P_MainHeater_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 211:
                        vent.P_MainHeater_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 212:
                        vent.P_MainHeater_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 213:
                        vent.P_MainHeater_U = str_receive_wi_fi[i + 1];
                        break;
                    case 214:
                        vent.P_CurWaterPRESS = str_receive_wi_fi[i + 1];
                        break;
                    case 215:
                        vent.P_CurWaterFLOW = str_receive_wi_fi[i + 1];
                        break;
                    case 216:
                        vent.P_CurSuFilterPRESS = str_receive_wi_fi[i + 1];
                        break;
                    case 217:
                        vent.P_CurExFilterPRESS = str_receive_wi_fi[i + 1];
                        break;
                    case 218:
                        vent.P_WaterPRESS_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 219:
                        vent.P_WaterFLOW_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 220:
                        vent.P_CurSuFanPRESS = str_receive_wi_fi[i + 1];
                        break;
                    case 221:
                        vent.P_CurExFanPRESS = str_receive_wi_fi[i + 1];
                        break;
                    case 222:
                        vent.P_FanAlarmCTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 227:
                        vent.P_BPS_ROTOR_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 228:
                        vent.P_BPS_ROTOR_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 229:
                        vent.P_BPS_ROTOR_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 230:
                        vent.P_BPS_ROTOR_U = str_receive_wi_fi[i + 1];
                        break;
                    case 231:
                        vent.P_KKB_Kp = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 232:
                        vent.P_KKB_Ki = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 233:
                        vent.P_KKB_Kd = (ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        break;
                    case 234:
                        vent.P_KKB_U = str_receive_wi_fi[i + 1];
                        break;
                    case 235:
                        vent.P_SetMainHeaterMANUAL = str_receive_wi_fi[i + 1];
                        break;
                    case 236:
                        vent.P_SetCoolerMANUAL = str_receive_wi_fi[i + 1];
                        break;
                    case 237:
                        vent.P_SetBpsRotorMANUAL = str_receive_wi_fi[i + 1];
                        break;
                    case 238:
                        // The received mode is lowered by one and clamped at zero, so 0 and 1 both
                        // store 0 and 3 stores 2. Codes 239 and 271 use the same rule.
                        if ((str_receive_wi_fi[i + 1] - 1) <= 0)
                            vent.P_MainHeaterMODE = 0;
                        else
                            vent.P_MainHeaterMODE = (byte)((str_receive_wi_fi[i + 1] - 1));
                        break;
                    case 239:
                        if ((str_receive_wi_fi[i + 1] - 1) <= 0)
                            vent.P_CoolerMODE = 0;
                        else
                            vent.P_CoolerMODE = (byte)((str_receive_wi_fi[i + 1] - 1));
                        break;
                    case 241:
                        // Each byte becomes one char, so only single-byte character codes come
                        // through unchanged. The loop takes param_size bytes starting at i + 1 and
                        // stops early at the end of the buffer, so a short buffer gives a shorter
                        // string rather than an exception.
                        string name = "";
                        for (int j = i + 1; j < (i + param_size + 1) && j < str_receive_wi_fi.Length; j++)
                        {
                            name += (char)str_receive_wi_fi[j];
                        }
                        vent.P_ENGINEER_PWD = name;
                        break;
                    case 242:
                        vent.P_StatusSetupMODE = str_receive_wi_fi[i + 1];
                        break;
                    case 257:
                        // The byte is cast straight to Update.UpdateStatus and applied to the last
                        // element of the target's update list. Any exception is swallowed, so this
                        // record cannot stop decoding of the rest.
                        try
                        {
                            vent.UpdateList.SetStatusLastElement((Update.UpdateStatus)str_receive_wi_fi[i + 1], vent.UpdateList);
                        }
                        catch (Exception)
                        { }
                        break;
                    case 259:
                        vent.P_KKB_MinTimeOFF = str_receive_wi_fi[i + 1];
                        break;
                    case 260:
                        vent.P_KKB_MinTimeON = str_receive_wi_fi[i + 1];
                        break;
                    case 261:
                        vent.P_KKB_HYSTERESIS = str_receive_wi_fi[i + 1];
                        break;
                    case 270:
                        vent.P_BPS_Position = str_receive_wi_fi[i + 1];
                        break;
                    case 271:
                        if ((str_receive_wi_fi[i + 1] - 1) <= 0)
                            vent.P_PreHeaterMODE = 0;
                        else
                            vent.P_PreHeaterMODE = (byte)(str_receive_wi_fi[i + 1] - 1);
                        break;
                    case 272:
                        vent.P_SetPreHeaterMANUAL = str_receive_wi_fi[i + 1];
                        break;
                    case 277:
                        // Codes 277 to 281 subtract a fixed offset (30, 30, 10, 10 and 2) and
                        // clamp at zero. For code 277 a received 45 stores 15 and a received 20
                        // stores 0.
                        if ((str_receive_wi_fi[i + 1] - 30) <= 0)
                            vent.P_WaterMinStartTemp = 0;
                        else
                            vent.P_WaterMinStartTemp = (byte)(str_receive_wi_fi[i + 1] - 30);
                        break;
                    case 278:
                        if ((str_receive_wi_fi[i + 1] - 30) <= 0)
                            vent.P_WaterMaxStartTemp = 0;
                        else
                            vent.P_WaterMaxStartTemp = (byte)(str_receive_wi_fi[i + 1] - 30);
                        break;
                    case 279:
                        if ((str_receive_wi_fi[i + 1] - 10) <= 0)
                            vent.P_WaterMinAlarmTemp = 0;
                        else
                            vent.P_WaterMinAlarmTemp = (byte)(str_receive_wi_fi[i + 1] - 10);
                        break;
                    case 280:
                        if ((str_receive_wi_fi[i + 1] - 10) <= 0)
                            vent.P_WaterMaxAlarmTemp = 0;
                        else
                            vent.P_WaterMaxAlarmTemp = (byte)(str_receive_wi_fi[i + 1] - 10);
                        break;
                    case 281:
                        if ((str_receive_wi_fi[i + 1] - 2) <= 0)
                            vent.P_WaterMaxStartTime = 0;
                        else
                            vent.P_WaterMaxStartTime = (byte)(str_receive_wi_fi[i + 1] - 2);
                        break;
                    case 282:
                        vent.P_WaterValveMinPos = str_receive_wi_fi[i + 1];
                        break;
                    case 284:
                        // Layout: bytes i + 1 and i + 2 are a header passed to UpdateList, and
                        // byte i + 3 is the alarm count. Records of 8 bytes start at i + 4. Each
                        // record is two code bytes followed by six date bytes.
                        ALARMControler.CountALARMs = str_receive_wi_fi[i + 3];
                        string str = "";
                        List<IALARM> res = new List<IALARM>();
                        // j starts at 3 and advances by 8 while it is below param_size and the
                        // record's last byte is inside the buffer. With param_size 19, j takes 3
                        // and 11, giving records at i + 4 to i + 11 and i + 12 to i + 19.
                        for (int j = 3; j < (param_size) && i + 8 + j < str_receive_wi_fi.Length; j += 8)
                        {
                            var res2 = new ALARM((byte)str_receive_wi_fi[i + 1 + j], (byte)str_receive_wi_fi[i + j + 2], new DateTime(), false, ALARMControler, "");
                            // The six bytes after the two code bytes are the timestamp. An invalid
                            // timestamp gives default(DateTime) instead of an exception.
                            res2.DateTime = ReadAlarmDateTime(str_receive_wi_fi, i + 3 + j);
                            ALARM strTest = res2;
                            // All 8 record bytes are kept as chars. The same text is appended to
                            // the controller's running ALARMs string and to str for this page.
                            strTest.ByteCode = ((char)str_receive_wi_fi[i + 1 + j]).ToString() + ((char)str_receive_wi_fi[i + j + 2]).ToString() + ((char)str_receive_wi_fi[i + 3 + j]).ToString() + ((char)str_receive_wi_fi[i + 4 + j]).ToString() + ((char)str_receive_wi_fi[i + 5 + j]).ToString() + ((char)str_receive_wi_fi[i + 6 + j]).ToString() + ((char)str_receive_wi_fi[i + 7 + j]).ToString() + ((char)str_receive_wi_fi[i + 8 + j]).ToString();
                            res.Add(res2);            
                            ALARMControler.ALARMs += res2.ByteCode;
                            str += res2.ByteCode;
                        }
                        // The target gets the first header byte, the sum of both header bytes,
                        // this page's codes, the parsed alarms and the count byte. CheckNextPage
                        // then runs on this instance's controller, and only after the history has
                        // been updated.
                        vent.P_AlarmsHistory.UpdateList(str_receive_wi_fi[i + 1], (str_receive_wi_fi[i + 1] + str_receive_wi_fi[i + 2]), str, res, str_receive_wi_fi[i + 3]);
                        ALARMControler.CheckNextPage();
                        break;
                    case 296:
                        vent.P_AutoReductionAirFlow = str_receive_wi_fi[i + 1];
                        break;
                    case 298:
                        vent.C_RestorSpeedSettings = str_receive_wi_fi[i + 1];
                        break;
                }
            }
        }

        /// <summary>
        /// Reads six bytes from offset in this order: second, minute, hour, day, month, then year
        /// as an offset from 2000, so the year always falls between 2000 and 2255. Any out-of-range
        /// field gives default(DateTime) instead of an exception.
        /// </summary>
        private static DateTime ReadAlarmDateTime(byte[] data, int offset)
        {
            int second = data[offset];
            int minute = data[offset + 1];
            int hour = data[offset + 2];
            int day = data[offset + 3];
            int month = data[offset + 4];
            int year = data[offset + 5] + 2000;
            // Month is tested before DaysInMonth is called, and || stops at the first true test.
            // DaysInMonth, which throws on a month outside 1 to 12, is therefore only reached with
            // a valid month. Day 29 in month 2 passes only in leap years.
            if (month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month) || hour > 23 || minute > 59 || second > 59)
                return new DateTime();
            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Every property below is a plain auto property. Each one listed in ChangeParametrsValue
        /// is filled from its parameter code, and nothing here checks the range of a value.
        /// </summary>
        public int P_ETHR_DHCP { get; set; }
        public string P_ETHR_SubnetMASK { get; set; }
        public string P_ETHR_GATEWAY { get; set; }
        public string P_SetETHR_IP { get; set; }
        public byte P_CurRH_Ext { get; set; }
        public ushort P_CurCO2_Ext { get; set; }
        public ushort P_CurPM2_5_Ext { get; set; }
        public byte P_CurVOC_Ext { get; set; }
        public ushort P_CurCO2_Int { get; set; }
        public byte P_CurVOC_Int { get; set; }
        public byte P_OPERATION_MODE { get; set; }
        public byte P_StatusSetupMODE { get; set; }
        public ushort P_CurPM2_5_Int { get; set; }
        public byte P_FPLC_MODE { get; set; }
        public byte P_RS485_BAUD { get; set; }
        public byte P_RS485_ADDR { get; set; }
        public byte P_RS485_StopBITS { get; set; }
        public byte P_RS485_PARITY { get; set; }
        public ushort P_SetCO2 { get; set; }
        public ushort P_SetPM2_5 { get; set; }
        public byte P_SetVOC { get; set; }
        /// <summary>
        /// Created in both constructors and refreshed by code 284 on the target device.
        /// </summary>
        public P_AlarmsHistoryLIST P_AlarmsHistory { get; set; }
        public byte P_FPLC_SuSPEED { get; set; }
        public byte P_FPLC_ExSPEED { get; set; }
        public byte P_SuSPEED0 { get; set; }
        public byte P_ExSPEED0 { get; set; }

        /// <summary>
        /// Filled from two-byte little-endian values (codes 190 to 233). The U members are also
        /// ushort but receive only one byte.
        /// </summary>
        public ushort P_RH_Kp { get; set; }
        public ushort P_KKB_U { get; set; }
        public ushort P_KKB_Kd { get; set; }
        public ushort P_KKB_Ki { get; set; }
        public ushort P_KKB_Kp { get; set; }
        public ushort P_BPS_ROTOR_U { get; set; }
        public ushort P_BPS_ROTOR_Kd { get; set; }
        public ushort P_BPS_ROTOR_Ki { get; set; }
        public ushort P_BPS_ROTOR_Kp { get; set; }
        public ushort P_MainHeater_U { get; set; }
        public ushort P_MainHeater_Kd { get; set; }
        public ushort P_MainHeater_Ki { get; set; }
        public ushort P_MainHeater_Kp { get; set; }
        public ushort P_PreHeater_U { get; set; }
        public ushort P_PreHeater_Kd { get; set; }
        public ushort P_PreHeater_Ki { get; set; }
        public ushort P_PreHeater_Kp { get; set; }
        public ushort P_VOC_U { get; set; }
        public ushort P_VOC_Kd { get; set; }
        public ushort P_VOC_Ki { get; set; }
        public ushort P_VOC_Kp { get; set; }
        public ushort P_PM2_5_U { get; set; }
        public ushort P_PM2_5_Kd { get; set; }
        public ushort P_PM2_5_Ki { get; set; }
        public ushort P_PM2_5_Kp { get; set; }
        public ushort P_CO2_U { get; set; }
        public ushort P_CO2_Kd { get; set; }
        public ushort P_CO2_Ki { get; set; }
        public ushort P_CO2_Kp { get; set; }
        public ushort P_RH_U { get; set; }
        public ushort P_RH_Kd { get; set; }
        public ushort P_RH_Ki { get; set; }
        public byte P_ExtRH_CTRL { get; set; }
        public byte P_ExtCO2_CTRL { get; set; }
        public ushort P_MaxPM2_5_Int { get; set; }
        public ushort P_MaxCO2_Int { get; set; }
        public byte P_CurExFanPRESS { get; set; }
        public byte P_CurSuFanPRESS { get; set; }
        public byte P_WaterFLOW_CTRL { get; set; }
        public byte P_WaterPRESS_CTRL { get; set; }
        public byte P_CurExFilterPRESS { get; set; }
        public byte P_CurSuFilterPRESS { get; set; }
        public byte P_CurWaterFLOW { get; set; }
        public byte P_CurWaterPRESS { get; set; }
        public byte P_CurFplcSWITCH { get; set; }
        public byte P_FanAlarmCTRL { get; set; }
        public byte P_FplcSWITCH_CTRL { get; set; }
        public byte P_ExtPM2_5_CTRL { get; set; }
        public byte P_ExtVOC_CTRL { get; set; }
        public byte P_IntCO2_CTRL { get; set; }
        public byte P_IntPM2_5_CTRL { get; set; }
        public byte P_IntVOC_CTRL { get; set; }
        /// <summary>
        /// Both temperatures hold the raw signed value divided by ten. A raw value at or beyond
        /// ±1270 is still stored, and the code is added to the not-worked list.
        /// </summary>
        public double P_CurTEMP_Ext { get; set; }
        public double P_CurTEMP_Water { get; set; }
        public byte P_SetTEMP_WinterSummer { get; set; }
        public byte P_COOLER_TYPE { get; set; }
        public byte P_BPS_ROTOR_TYPE { get; set; }
        public byte P_BPS_ROTOR_MODE { get; set; }
        public byte P_CoolerMODE { get; set; }
        public byte P_MainHeaterMODE { get; set; }
        public byte P_SetBpsRotorMANUAL { get; set; }
        public byte P_SetCoolerMANUAL { get; set; }
        public byte P_SetMainHeaterMANUAL { get; set; }
        public byte P_SetMinSuAirOutTEMP { get; set; }
        public byte P_MinSuAirOutTEMP_CTRL { get; set; }
        /// <summary>
        /// Derived by code 98 from the received mode, P_BPS_ROTOR_TYPE and P_BPS_Position, so it
        /// can differ from the byte on the wire.
        /// </summary>
        public byte P_DEF_MODE { get; set; }
        public byte P_SetPreHeaterMANUAL { get; set; }
        public byte P_PreHeaterMODE { get; set; }
        public byte P_KKB_MinTimeOFF { get; set; }
        public byte P_KKB_MinTimeON { get; set; }
        public byte P_KKB_HYSTERESIS { get; set; }
        public byte P_WaterValveMinPos { get; set; }
        public byte P_WaterMaxStartTime { get; set; }
        public byte P_WaterMaxAlarmTemp { get; set; }
        public byte P_WaterMinAlarmTemp { get; set; }
        public byte P_WaterMaxStartTemp { get; set; }
        /// <summary>
        /// Codes 277 to 281 fill these five properties after subtracting an offset and clamping at
        /// zero, so they never go negative.
        /// </summary>
        public byte P_WaterMinStartTemp { get; set; }
        public byte P_AutoReductionAirFlow { get; set; }
        public byte P_BPS_Position { get; set; }
        public string P_MAIN_UpdFMW { get; set; }
        /// <summary>
        /// Get-only: both constructors assign it, and code 257 updates the status of its last
        /// element through the IAHU target.
        /// </summary>
        public UpdateController UpdateList { get; }
    }
}
