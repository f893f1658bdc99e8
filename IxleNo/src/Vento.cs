/*
 * Holds the state of one ventilation unit and decodes the binary parameter packets it sends into
 * that state. ReceiveParametrs checks the packet type byte, checks the password for type-0x03
 * packets and checks the protocol start. It then hands the bytes to Data_processing, which skips
 * the ID and password fields, walks the parameter records with their prefix, length and
 * unsupported-parameter markers, and passes each record to the virtual ChangeParametrsValue to
 * store its value on the IVento. Raw manual speed bytes from 0x00 to 0xFF are mapped to
 * percentages 1–100 through the static ListManualSpeedValues table. Two static values,
 * LastCheckedType and ListPeriod.PeriodsIsUpdate, persist across packets and instances, and the
 * Create...Command methods build short outgoing commands from the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    /// <summary>
    /// Inherits Device but also keeps a separate IDevice in CurrentDevice; several decoding paths
    /// read or write CurrentDevice (password, Id, Group, Flag_check_Click, NotWorkedParametrs)
    /// rather than this object's own inherited members.
    /// </summary>
    public class Vento : Device, IVento,  // Интерфейс с параметрами Vento
        IP_RTC_TIME, IP_RTC_CALENDAR, IP_BoostDelaySwitchingOff, IP_ManualSPEED, IP_MinSPEED, IP_MaxSPEED, IP_Set10V_SENSOR, IP_SetRH, IP_SetFILTER_TIMER, IP_Reacting10V_SENSOR, // Интерфейс с командами Vento
        IP_DIRECTION_MODE, IP_SPEED_MODE, IP_POWER, IP_TIMER, IP_CurBoostSWITCH, IP_CurTIMER_TIME, IP_SetNightTIMER, IP_SetPartyTIMER, IP_CurFILTER_TIMER, IP_StateFILTER, 
        IP_ReactingHUMIDITY, IP_BOOST_MODE, IP_CurRH_Int, IP_IntRH_CTRL, IP_BoostSWITCH_CTRL, IP_10V_SENSOR_CTRL, IP_Cur10V_SENSOR, IP_CurVBAT, IP_SuSPEED1, IP_ExSPEED1, 
        IP_SuSPEED2, IP_ExSPEED2, IP_SuSPEED3, IP_ExSPEED3, IP_SuRPM, IP_ExRPM, IC_RESET_FILTER_TIMER, IP_WEEK, IP_SetWEEK_ALL, IP_AllowBoostInPassivVentMode, IP_PassivVentMode, IP_C_RestorSpeedSettings
    {
        /// <summary>
        /// Set by both constructors: a fresh Device when none is given, otherwise the object the
        /// caller passes in.
        /// </summary>
        public IDevice CurrentDevice { get; set; } // Текущее устройство

        /// <summary>
        /// Starts at 1, the same value GetStandartDevice assigns; a received P_SPEED_MODE record
        /// overwrites it.
        /// </summary>
        public byte P_SPEED_MODE { get; set; } = 1; // Режим скорости

        public byte P_MinSPEED { get; set; } = 5; // MinSpeed - минимальная скорость в ручном режиме
        public byte P_MaxSPEED { get; set; } = 100; // MaxSPEED - максимальная скорость в ручном режиме

        /// <summary>
        /// Seeds P_SetWEEK_ALL with seven ListPeriod entries for days 1 to 7, so the entry for day
        /// d sits at index d - 1, which ChangeParametrsValue relies on when it subtracts 1 from the
        /// received day number.
        /// </summary>
        public Vento() // Конструктор пустой вентиляционный объект
        {
            CurrentDevice = new Device();
            P_SetWEEK_ALL = new List<ListPeriod>()
            {
                new ListPeriod(){Day = 1},
                new ListPeriod(){Day = 2},
                new ListPeriod(){Day = 3},
                new ListPeriod(){Day = 4},
                new ListPeriod(){Day = 5},
                new ListPeriod(){Day = 6},
                new ListPeriod(){Day = 7},
            };
        }
        /// <summary>
        /// Builds the same weekly list as the parameterless constructor, but uses the caller's
        /// device as CurrentDevice, so password, Id and group updates land on that shared object.
        /// </summary>
        public Vento(IDevice device)
        {
            CurrentDevice = device;
            P_SetWEEK_ALL = new List<ListPeriod>()
            {
                new ListPeriod(){Day = 1},
                new ListPeriod(){Day = 2},
                new ListPeriod(){Day = 3},
                new ListPeriod(){Day = 4},
                new ListPeriod(){Day = 5},
                new ListPeriod(){Day = 6},
                new ListPeriod(){Day = 7},
            };
        }

        #region Params
        // Параметры
        public byte P_POWER { get; set; }
        public byte P_BOOST_MODE { get; set; }
        public byte P_TIMER { get; set; }
        /// <summary>
        /// Filled from three received bytes read as seconds, minutes and hours.
        /// </summary>
        public TimeSpan P_CurTIMER_TIME { get; set; }
        public byte P_IntRH_CTRL { get; set; }
        public byte P_BoostSWITCH_CTRL { get; set; }
        public byte P_FireALARM_CTRL { get; set; }
        public byte P_10V_SENSOR_CTRL { get; set; }
        public byte P_SetRH { get; set; }
        /// <summary>
        /// Battery voltage in volts, produced by dividing the received 16-bit millivolt count by
        /// 1000.
        /// </summary>
        public double P_CurVBAT { get; set; }
        public byte P_CurRH_Int { get; set; }
        public byte P_CurBoostSWITCH { get; set; }
        /// <summary>
        /// Raw 16-bit value assembled low byte first; no unit conversion is applied.
        /// </summary>
        public ushort P_SetFILTER_TIMER { get; set; }
        public byte P_Cur10V_SENSOR { get; set; }
        public byte P_ManualSPEED { get; set; } // ManualSPEED - установка скорости в ручном режиме
        public ushort P_SuRPM { get; set; } // ReadSuRPM - скорость вентилятора для P-SENSOR
        public ushort P_ExRPM { get; set; } // ReadExRPM - скорость вентилятора для P-SENSOR
        /// <summary>
        /// Decoded as days, hours and minutes; the days come from one byte, or from a 16-bit number
        /// when the value has four bytes.
        /// </summary>
        public TimeSpan P_CurFILTER_TIMER { get; set; } // CurFILTER_TIMER - Вывод остатка ресурса фильтра
        public byte C_RESET_FILTER_TIMER { get; set; }
        public byte P_BoostDelaySwitchingOff { get; set; }
        public byte P_WEEK { get; set; }
        /// <summary>
        /// One entry per weekday at index day number minus 1; the decoder writes into the existing
        /// entries rather than replacing the list.
        /// </summary>
        public List<ListPeriod> P_SetWEEK_ALL { get; set; }
        
        // Устройства и связь с ними
        public string P_SearchDeviceID { get; set; }
        public string P_DevicePWD { get; set; }

        // Информация об устройствах
        public TimeSpan P_TotalWorkingTime { get; set; }
        public byte[] P_CurALARMS { get; set; }
        public byte C_RESET_ALARM { get; set; }
        public byte C_RESTORE_FACTORY { get; set; }
        public byte P_StateFILTER { get; set; }

        // WiFi
        public byte С_APPLY_WIFI_PARAM { get; set; } // - Apply WIFI
        public byte С_OUT_WIFI_SetupMODE { get; set; } //- Выход из настройочного режима
        public string P_CurWIFI_IP { get; set; }//IP в WiFi

        // Параметры устройства
        public byte P_DIRECTION_MODE { get; set; }
        public byte P_Set10V_SENSOR { get; set; }
        public ushort P_DeviceTYPE { get; set; } // Тип устройства
        public TimeSpan P_SetNightTIMER { get; set; }
        public TimeSpan P_SetPartyTIMER { get; set; }
        public byte P_ReactingHUMIDITY { get; set; }
        public byte P_Reacting10V_SENSOR { get; set; }
        public byte P_SuSPEED1 { get; set; }
        public byte P_ExSPEED1 { get; set; }
        public byte P_SuSPEED2 { get; set; }
        public byte P_ExSPEED2 { get; set; }
        public byte P_SuSPEED3 { get; set; }
        public byte P_ExSPEED3 { get; set; }
        public byte P_AllowBoostInPassivVentMode { get; set; }
        public byte P_PassivVentMode { get; set; }
        public byte C_RestorSpeedSettings { get; set; }

        #endregion

        #region Methods

        // Получить и обработать полученную информацию
        public static void ReceiveParametrs(byte[] data, IVento ventilator)
        {
            // Byte 2 selects the handling: 0x02 packets go straight to the protocol check, 0x03
            // packets must first carry the password stored on CurrentDevice, and any other value
            // is ignored. Byte 2 is read before any length check, so data needs at least three
            // bytes.
            if (data[2] == 0x02)
            {
                if (CheckStartProtocolBGCP(data))
                    Data_processing(data, ventilator);
            }
            else if (data[2] == 0x03)
                if (Take_PWD(data) == ventilator.CurrentDevice.DevicePWD)
                    if (CheckStartProtocolBGCP(data))
                        Data_processing(data, ventilator);
        }
      
        /// <summary>
        /// Static, so every Vento instance and every packet share it; Data_processing overwrites it
        /// with each decoded device type.
        /// </summary>
        private static TypeDevice LastCheckedType = TypeDevice.NoCheckDevice; // Последняя полученная действителная группа устройств
        /// <summary>
        /// Expects this layout: byte 2 selects the channel, byte 3 is the length of an ID field
        /// that follows, then one length byte and that many password bytes, then the parameter
        /// records. The last two bytes are never parsed as parameters. Example: a 20-byte packet
        /// with byte 3 = 4 gives j = 8; byte 8 = 3 gives j = 12, so bytes 12 to 17 go to
        /// LastReceiveParametrs and the loop runs while j &lt; 17.
        /// </summary>
        public static void Data_processing(byte[] str_receive_wi_fi, IVento ventilator)
        {
            TypeDevice BufferTypeDevice = TypeDevice.NoCheckDevice; // Буффер для типа устройства

            // Пропускаем заголовок и пароль
            if (str_receive_wi_fi == null || str_receive_wi_fi.Length < 4)
                return;
            int j;
            // Skips the four fixed bytes plus the ID field whose length is in byte 3; j now
            // indexes the password length byte, which must lie inside the array.
            j = 4 + str_receive_wi_fi[3];
            if (j >= str_receive_wi_fi.Length)
                return;
            // Skips the password length byte and the password itself, leaving j on the first
            // parameter byte.
            j = j + 1 + str_receive_wi_fi[j];
            // At least two bytes must remain, because the trailing two are cut off from the
            // parameter copy below.
            if (j + 2 > str_receive_wi_fi.Length)
                return;

            // Parsing stops three bytes before the end, so a record must begin before the last
            // three bytes.
            int start_master = str_receive_wi_fi.Length - 3;
            ushort ParamId;
            int ParamLength;
            int ParamTotalLength;
            // The first byte after the password is always read as a header code, even without a
            // 0xFC marker.
            byte FirstByte = 1;
            byte HeaderCode;
            // High byte of parameter IDs; it starts at 0 and carries over from record to record
            // until the next 0xFF marker changes it.
            byte Prefix = 0;
            byte[] StartDataParamAfterBatch;

            // Определяем длину данных
            StartDataParamAfterBatch = new byte[(str_receive_wi_fi.Length - j)];
            Array.Copy(str_receive_wi_fi, j, StartDataParamAfterBatch, 0, (str_receive_wi_fi.Length - j));
            byte[] BytesParam = new byte[StartDataParamAfterBatch.Length - 2];
            Array.Copy(StartDataParamAfterBatch, 0, BytesParam, 0, (StartDataParamAfterBatch.Length - 2));
            ventilator.LastReceiveParametrs = BytesParam;


            // Считываем последовательно все параметры
            while (j < start_master)
            {
                // Each record has one value byte unless a 0xFE marker sets another length.
                ParamLength = 1;

                // A header code appears first and after any 0xFC marker; codes 0x07 and 0x06 both
                // mark the link as alive and any other code ends parsing.
                if ((FirstByte == 1) || (str_receive_wi_fi[j] == 0xFC))
                {
                    if (str_receive_wi_fi[j] == 0xFC)
                        j++;

                    FirstByte = 0;
                    HeaderCode = str_receive_wi_fi[j];

                    // 0x07 sets PWD_NOT_TRUE to true, while 0x06 below clears it; both reset the
                    // ping counter of the channel given by byte 2.
                    if (HeaderCode == 0x07)
                    {
                        if (str_receive_wi_fi[2] == 0x02)
                        {
                            ventilator.UdpConnection = true;
                            ventilator.PingUDP = 0;
                        }
                        else if (str_receive_wi_fi[2] == 0x03)
                        {
                            ventilator.TcpConnection = true;
                            ventilator.PingTCP = 0;
                        }
                        ventilator.PWD_NOT_TRUE = true; ventilator.Connection = true;
                    }
                    else
                    {
                        if (HeaderCode != 0x06)
                            break;

                        if (str_receive_wi_fi[2] == 0x02)
                        {
                            ventilator.UdpConnection = true;
                            ventilator.PingUDP = 0;
                        }
                        else if (str_receive_wi_fi[2] == 0x03)
                        {
                            ventilator.TcpConnection = true;
                            ventilator.PingTCP = 0;
                        }
                        ventilator.PWD_NOT_TRUE = false; ventilator.Connection = true;
                    }
                    // Steps past the header code, which has no value bytes.
                    j++;
                    continue;
                }
                else if (str_receive_wi_fi[j] == 0xFF)
                {
                    // 0xFF is followed by one byte that becomes the high byte of every following
                    // parameter ID. Example: 0xFF 0x01 and then ID byte 0x02 give ParamId 0x0102 =
                    // 258.
                    j++;
                    Prefix = str_receive_wi_fi[j];
                    j++;
                    continue;
                }
                else if (str_receive_wi_fi[j] == 0xFE)
                {
                    // 0xFE is followed by the value length of the next record and then its ID
                    // byte; the record itself is handled by the common code below.
                    j++;
                    ParamLength = str_receive_wi_fi[j];
                    j++;
                }

                else if (str_receive_wi_fi[j] == 0xFD)
                {
                    // 0xFD is followed by an ID byte that the device reports as unsupported; the
                    // combined ID is recorded once in NotWorkedParametrs and has no value bytes.
                    j++;
                    ParamId = (ushort)(Prefix << 8 | str_receive_wi_fi[j]);
                    if (!ventilator.NotWorkedParametrs.Contains(ParamId))
                        ventilator.AddNotWorkedParametrs(ParamId);
                    j++;
                    continue;
                }
                // The ID byte plus the value bytes; used to jump to the next record.
                ParamTotalLength = 1 + ParamLength;
                // Stops when the value bytes j + 1 through j + ParamLength would run past the
                // array.
                if (j + ParamLength >= str_receive_wi_fi.Length)
                    break;
                ParamId = (ushort)(Prefix << 8 | str_receive_wi_fi[j]);

                // Тип устройства
                if (ParamId == BGCP.P_DeviceTYPE)
                {
                    // The device type needs two bytes after the ID byte.
                    if (j + 2 >= str_receive_wi_fi.Length)
                        break;
                    BufferTypeDevice = (TypeDevice)(str_receive_wi_fi[j + 1] | (str_receive_wi_fi[j + 2] >> 8));
                    // Type and group are stored before the group check, so they are updated even
                    // when the method then returns.
                    ventilator.DeviceType = BufferTypeDevice;
                    ventilator.Group = AddedDevice.CheckGroup(BufferTypeDevice);
                    LastCheckedType = BufferTypeDevice;

                    // Ping
                    if ((ventilator.CheckGroupContains(BufferTypeDevice)) || (LastCheckedType == BufferTypeDevice))
                    {
                        // Byte 2 picks the channel: 0x02 refreshes the UDP flags and 0x03 the TCP
                        // flags.
                        if (str_receive_wi_fi[2] == 0x02)
                        {
                            ventilator.UdpConnection = true;
                            ventilator.PingUDP = 0;
                        }
                        else if (str_receive_wi_fi[2] == 0x03)
                        {
                            ventilator.TcpConnection = true;
                            ventilator.PingTCP = 0;
                        }
                        ventilator.Connection = true;
                    }
                    else
                        return;
                }
                else if (!ventilator.SkipModule.Check(ParamId))
                {
                    // Records for which SkipModule.Check returns true are stepped over without
                    // decoding; all others go to ChangeParametrsValue with j on the ID byte and
                    // ParamLength value bytes after it.
                    if (ParamId == 811)
                        Console.WriteLine("----- Parametr is 811 -----");
                    // Произвести присвоение параметров
                    ventilator.ChangeParametrsValue(ventilator, ParamId, str_receive_wi_fi, j, ParamLength);
                }

                // Advances past the ID byte and its value bytes to the next record or marker.
                j += ParamTotalLength;
            }

            // Stores the size of the whole NotWorkedParametrs collection, which also holds IDs
            // added by earlier packets.
            ventilator.CountNotWorkedParametrsInLastPaket = ventilator.NotWorkedParametrs.Count;
        }
      
        /// <summary>
        /// Stores one decoded record on device when it is an IVento: i points at the ID byte and
        /// the value occupies i + 1 through i + param_size. Multi-byte numbers are read low byte
        /// first, and IDs with no case here are ignored. Being virtual, a derived type can replace
        /// this decoding.
        /// </summary>
        public virtual void ChangeParametrsValue(IDevice device, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            if (device is IVento)
            {
                IVento ventilator = device as IVento;

                // Rejects records whose value bytes i + 1 through i + param_size do not all lie
                // inside the array.
                if (str_receive_wi_fi == null || i < 0 || param_size < 0 || i + param_size >= str_receive_wi_fi.Length)
                    return;

                // Single-byte parameters read only i + 1 and ignore param_size.
                switch (param)
                {
                    case BGCP.P_POWER:
                        // While P_ALARM equals 0x01, received power, timer and week values are not
                        // applied; see the P_CurALARMS case, which also zeroes the timer and week
                        // flags.
                        if (ventilator.P_ALARM != 0x01)
                            ventilator.P_POWER = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SPEED_MODE:
                        ventilator.P_SPEED_MODE = str_receive_wi_fi[i + 1];
                        break;

                    case BGCP.P_BOOST_MODE:
                        ventilator.P_BOOST_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_TIMER:
                        if (ventilator.P_ALARM != 0x01)
                            ventilator.P_TIMER = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_CurTIMER_TIME:
                        // Bytes are seconds, minutes and hours in that order. Example: 10, 30, 1
                        // gives 01:30:10.
                        ventilator.P_CurTIMER_TIME = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1]);
                        break;

                    case BGCP.P_IntRH_CTRL:
                        ventilator.P_IntRH_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_BoostSWITCH_CTRL:
                        ventilator.P_BoostSWITCH_CTRL = str_receive_wi_fi[i + 1];
                        break;

                    case BGCP.P_10V_SENSOR_CTRL:
                        ventilator.P_10V_SENSOR_CTRL = str_receive_wi_fi[i + 1];
                        break;

                    case BGCP.P_SetRH:
                        // While CurrentDevice.Flag_check_Click is set, the received setpoint does
                        // not overwrite the local value; the same rule holds for P_Set10V_SENSOR.
                        if (!ventilator.CurrentDevice.Flag_check_Click) 
                            ventilator.P_SetRH = str_receive_wi_fi[i + 1];
                        break;

                    case BGCP.P_CurRH_Int:
                        ventilator.P_CurRH_Int = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_CurBoostSWITCH:
                        ventilator.P_CurBoostSWITCH = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_CurFILTER_TIMER:
                        // Three bytes are minutes, hours and days; a longer value takes the days
                        // as a 16-bit number from i + 3 (low) and i + 4 (high). Example: 30, 5, 2
                        // gives 2 days 5 h 30 min, and 0, 0, 0x2C, 0x01 gives 300 days.
                        if (param_size == 3)
                            ventilator.P_CurFILTER_TIMER = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1], 0);
                        else
                        {
                            ushort minutes2 = (ushort)(str_receive_wi_fi[i + 4] << 8 | str_receive_wi_fi[i + 3]);
                            ventilator.P_CurFILTER_TIMER = new TimeSpan(minutes2, str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1], 0);
                        }
                        break;

                    case BGCP.P_Cur10V_SENSOR:
                        ventilator.P_Cur10V_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    // The value is a 16-bit count with the low byte at i + 1.
                    case BGCP.P_CurVBAT:
                        // Millivolts, as AHU reads them: 3700 becomes 3.7.
                        ventilator.P_CurVBAT = ((ushort)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1])) / 1000.0;
                        break;

                    case BGCP.P_ManualSPEED:
                        // For units in VentoGroup the raw byte is turned into a 1–100 percentage
                        // through ListManualSpeedValues; other groups store the byte as sent.
                        // Example: 0x10 becomes 6.
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_ManualSPEED = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_ManualSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SetFILTER_TIMER:
                        // 16-bit value, low byte first: 0x2C, 0x01 gives 300.
                        ventilator.P_SetFILTER_TIMER = (ushort)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
                        break;
                    case BGCP.P_BoostDelaySwitchingOff:
                        ventilator.P_BoostDelaySwitchingOff = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_RTC_TIME:
                        // Same byte order as the timer: seconds, minutes, hours.
                        ventilator.P_RTC_TIME = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1]);
                        break;
                    case BGCP.P_RTC_CALENDAR:
                        // Day from i + 1, month from i + 3, year from i + 4 plus 2000; byte i + 2
                        // is not read. DateTime throws ArgumentOutOfRangeException when the day or
                        // month is out of range, such as 0.
                        ventilator.P_RTC_CALENDAR = new DateTime(str_receive_wi_fi[i + 4] + 2000, str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 1]);
                        break;
                    case BGCP.P_WEEK:
                        if (ventilator.P_ALARM != 0x01)
                            ventilator.P_WEEK = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SetWEEK_ALL: // Период
                        // Day/Period Counter/Speed/Temp/Min/Hours
                        if (i + 6 >= str_receive_wi_fi.Length)
                            break;
                        // Day and period arrive 1-based; subtracting 1 in byte arithmetic turns 0
                        // into 255, which the range check below rejects.
                        byte day = (byte)(str_receive_wi_fi[i + 1] - 1);
                        byte period = (byte)(str_receive_wi_fi[i + 2] - 1);
                        byte speed = str_receive_wi_fi[i + 3];
                        // Temperature is the raw byte minus 14, clamped at 0: 39 gives 25 and 10
                        // gives 0.
                        byte temp = (byte)((str_receive_wi_fi[i + 4] - 14) <= 0 ? 0 : str_receive_wi_fi[i + 4] - 14);
                        byte min = str_receive_wi_fi[i + 5];
                        byte hour = str_receive_wi_fi[i + 6];

                        // Skips the record when the week list, the day entry or its Periods are
                        // missing, or when either index is out of range.
                        if (ventilator.P_SetWEEK_ALL == null || day >= ventilator.P_SetWEEK_ALL.Count || ventilator.P_SetWEEK_ALL[day] == null
                            || ventilator.P_SetWEEK_ALL[day].Periods == null || period >= ventilator.P_SetWEEK_ALL[day].Periods.Count())
                            break;

                        // ListPeriod.PeriodsIsUpdate is static and shared by every day and
                        // instance; once set, no further periods are written until other code
                        // clears it.
                        if (!ListPeriod.PeriodsIsUpdate)
                        {
                            ventilator.P_SetWEEK_ALL[day].UpdatePeriod(period, new TimeSpan(hour, min, 0));
                            ventilator.P_SetWEEK_ALL[day].Periods[period].Speed = speed;
                            ventilator.P_SetWEEK_ALL[day].Periods[period].Temperature = temp;
                        }

                        // A period time of 23:59 or 00:00 sets the flag after that period has been
                        // stored, so that record still lands but later ones do not.
                        if (((new TimeSpan(hour, min, 0) == new TimeSpan(23, 59, 0)) || (new TimeSpan(hour, min, 0) == new TimeSpan(0, 0, 0))))
                            ListPeriod.PeriodsIsUpdate = true;
                        break;
                    case BGCP.P_SearchDeviceID:
                        string InfoFMW = "";
                        // Each value byte becomes one char by direct cast, with no text decoding,
                        // and the result replaces CurrentDevice.Id; the password case below works
                        // the same way.
                        for (int I_Fmw = i + 1; I_Fmw < i + param_size + 1; I_Fmw++) InfoFMW += ((char)str_receive_wi_fi[I_Fmw]).ToString();
                        ventilator.CurrentDevice.Id = InfoFMW;
                        break;
                    case BGCP.P_DevicePWD:
                        string BufferPWD = "";
                        for (int I_Pwd = i + 1; I_Pwd < i + param_size + 1; I_Pwd++) BufferPWD += ((char)str_receive_wi_fi[I_Pwd]).ToString();
                        ventilator.CurrentDevice.DevicePWD = BufferPWD;
                        break;
                    case BGCP.P_TotalWorkingTime:
                        // Minutes at i + 1, hours at i + 2 and a 16-bit day count from i + 3 (low)
                        // and i + 4 (high).
                        ventilator.P_TotalWorkingTime = new TimeSpan((str_receive_wi_fi[i + 4] << 8) | str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1], 0);
                        break;
                    case BGCP.P_CurALARMS:
                        // An alarm value of 0x01 zeroes the week and timer flags, and storing it
                        // in P_ALARM then blocks later power, timer and week updates.
                        if (str_receive_wi_fi[i + 1] == 0x01)
                        {
                            ventilator.P_WEEK = 0;
                            ventilator.P_TIMER = 0;
                        }
                        ventilator.P_ALARM = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_CLOUD_CTRL:
                        ventilator.P_CLOUD_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_VerMAIN_FMW:
                        // Stored as a tuple of the bytes at i + 1 and i + 2 and a date: day at i +
                        // 3, month at i + 4, and year as a 16-bit number from i + 5 (low) and i +
                        // 6 (high).
                        ventilator.P_VerMAIN_FMW = (str_receive_wi_fi[i + 1], str_receive_wi_fi[i + 2], new DateTime(str_receive_wi_fi[i + 6] << 8 | str_receive_wi_fi[i + 5], str_receive_wi_fi[i + 4], str_receive_wi_fi[i + 3]));
                        break;
                    case BGCP.P_StateFILTER:
                        ventilator.P_StateFILTER = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_WIFI_MODE:
                        ventilator.P_WIFI_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_WIFI_SSID:
                        // Copies exactly param_size value bytes and leaves their conversion to
                        // text to BGCP.GetWiFiInfo; the password case below does the same.
                        byte[] wifiname = new byte[param_size];
                        for (int I_Wifi = 1; I_Wifi <= param_size; I_Wifi++) wifiname[I_Wifi - 1] = str_receive_wi_fi[i + I_Wifi];
                        ventilator.P_WIFI_SSID = BGCP.GetWiFiInfo(wifiname);
                        break;
                    case BGCP.P_WIFI_PWD:
                        byte[] wifipass = new byte[param_size];
                        for (int I_Pass = 1; I_Pass <= param_size; I_Pass++) wifipass[I_Pass - 1] = str_receive_wi_fi[i + I_Pass];
                        ventilator.P_WIFI_PWD = BGCP.GetWiFiInfo(wifipass);
                        break;
                    case BGCP.P_WIFI_SECURITY:
                        ventilator.P_WIFI_SECURITY = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_WIFI_CHANNEL:
                        ventilator.P_WIFI_CHANNEL = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_WIFI_DHCP:
                        ventilator.P_WIFI_DHCP = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SetWIFI_IP:
                        {
                            // The four bytes are printed as decimal numbers joined by dots, in
                            // received order; the mask, gateway and current IP cases use the same
                            // format.
                            ventilator.P_SetWIFI_IP = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." + str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                            break;
                        }
                    case BGCP.P_WIFI_SubnetMASK:
                        {
                            ventilator.P_WIFI_SubnetMASK = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." + str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                            break;
                        }
                    case BGCP.P_WIFI_GATEWAY:
                        {
                            ventilator.P_WIFI_GATEWAY = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." + str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                            break;
                        }
                    case BGCP.P_CurWIFI_IP:
                        {
                            ventilator.P_CurWIFI_IP = str_receive_wi_fi[i + 1].ToString() + "." + str_receive_wi_fi[i + 2].ToString() + "." + str_receive_wi_fi[i + 3].ToString() + "." + str_receive_wi_fi[i + 4].ToString();
                            break;
                        }
                    case BGCP.P_DIRECTION_MODE:
                        ventilator.P_DIRECTION_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_Set10V_SENSOR:
                        if (!ventilator.CurrentDevice.Flag_check_Click) 
                            ventilator.P_Set10V_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SetNightTIMER:
                        // Two bytes: minutes at i + 1 and hours at i + 2, with seconds set to 0;
                        // the party timer uses the same layout.
                        ventilator.P_SetNightTIMER = new TimeSpan(str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1], 0);
                        break;
                    case BGCP.P_SetPartyTIMER:
                        ventilator.P_SetPartyTIMER = new TimeSpan(str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1], 0);
                        break;
                    case BGCP.P_ReactingHUMIDITY:
                        ventilator.P_ReactingHUMIDITY = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_Reacting10V_SENSOR:
                        ventilator.P_Reacting10V_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SuSPEED1:
                        // Same group-dependent percentage conversion as P_ManualSPEED; receiving
                        // this value also removes its ID from CurrentDevice.NotWorkedParametrs, as
                        // P_SuSPEED2 does.
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_SuSPEED1 = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_SuSPEED1 = str_receive_wi_fi[i + 1];

                        if (ventilator.CurrentDevice.NotWorkedParametrs.Contains(BGCP.P_SuSPEED1))
                            ventilator.CurrentDevice.NotWorkedParametrs.Remove(BGCP.P_SuSPEED1);
                        break;
                    case BGCP.P_ExSPEED1:
                        // Unlike supply speeds 1 and 2, the exhaust speeds and P_SuSPEED3 leave
                        // NotWorkedParametrs untouched.
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_ExSPEED1 = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_ExSPEED1 = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SuSPEED2:
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_SuSPEED2 = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_SuSPEED2 = str_receive_wi_fi[i + 1];

                        if (ventilator.CurrentDevice.NotWorkedParametrs.Contains(BGCP.P_SuSPEED2))
                            ventilator.CurrentDevice.NotWorkedParametrs.Remove(BGCP.P_SuSPEED2);
                        break;
                    case BGCP.P_ExSPEED2:
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_ExSPEED2 = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_ExSPEED2 = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_SuSPEED3:
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_SuSPEED3 = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_SuSPEED3 = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_ExSPEED3:
                        if ((ventilator.CurrentDevice.Group == AddedDevice.Groups.VentoGroup) && (ventilator.CurrentDevice.Group != AddedDevice.Groups.BreezyGroup))
                            ventilator.P_ExSPEED3 = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        else
                            ventilator.P_ExSPEED3 = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_AllowBoostInPassivVentMode:
                        ventilator.P_AllowBoostInPassivVentMode = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.P_PassivVentMode:
                        ventilator.P_PassivVentMode = str_receive_wi_fi[i + 1];
                        break;
                    case BGCP.C_RestorSpeedSettings:
                        ventilator.C_RestorSpeedSettings = str_receive_wi_fi[i + 1];
                        break;
                }
            }
        }
        /// <summary>
        /// Group test used by Data_processing on each device-type record; this version accepts only
        /// types in AddedDevice.VentoGroup.
        /// </summary>
        public virtual bool CheckGroupContains(TypeDevice type) => (AddedDevice.VentoGroup.Contains(type));

        // Скоростные таблицы
        public static List<List<byte>> ListManualSpeedValues { get; set; } = CreateListManVal();
        private static List<List<byte>> CreateListManVal()
        {
            List<List<byte>> list = new List<List<byte>>();

            // Percentages 1 to 4 take three bytes each, 0x00 through 0x0B.
            list.Add(new List<byte>() { 0x00, 0x01, 0x02 }); // 1
            list.Add(new List<byte>() { 0x03, 0x04, 0x05 }); // 2
            list.Add(new List<byte>() { 0x06, 0x07, 0x08 }); // 3
            list.Add(new List<byte>() { 0x09, 0x0A, 0x0B }); // 4

            // The 95 entries for 5 to 99 alternate between three and two consecutive bytes
            // starting at 0x0C: 48 triples and 47 pairs use 238 values, ending at 0xF9. Example: 5
            // is {0x0C, 0x0D, 0x0E} and 6 is {0x0F, 0x10}.
            for (int i = 0, v = 0x0C; i < 95; i++) // 5-99
            {
                List<byte> l = new List<byte>();
                if (((i % 2) == 0))
                {
                    l.Add((byte)v); v++;
                    l.Add((byte)v); v++;
                    l.Add((byte)v); v++;
                }
                else
                {
                    l.Add((byte)v); v++;
                    l.Add((byte)v); v++;
                }
                list.Add(l);
            }

            // Index 98 (99 percent, a triple because loop step 94 is even) gains 0xFA, and 100
            // percent takes the last five bytes, so the table reaches 0xFF.
            list[98].Add(0xFA); // 99
            list.Add(new List<byte>() { 0xFB, 0xFC, 0xFD, 0xFE, 0xFF }); // 100

            return list;
        }
        /// <summary>
        /// Returns the highest raw byte for a percentage: 1 gives 0x02, 5 gives 0x0E and 100 gives
        /// 0xFF. v must be 1 to 100; 0 or larger values index outside the list and throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static byte CheckManualSpeedInBytes(byte v) => ListManualSpeedValues[v - 1].LastOrDefault(); // Получить нужное значение скорости в решим ручного управления, в виде байта
        /// <summary>
        /// Scans the table in order and returns the 1-based position of the entry holding v, e.g.
        /// 0x0D gives 5 and 0xFF gives 100; the fallback 0 applies only to a byte missing from the
        /// table.
        /// </summary>
        public static byte CheckManualSpeedInPercentage(byte v) // Получить нужное значение скорости в решим ручного управления, в виде процентов
        {
            byte i = 0;
            foreach (List<byte> l in ListManualSpeedValues)
            {
                if (l.Contains(v)) return (byte)(i + 1);
                else i++;
            }
            return 0;
        }
        
        // Получить стандартное устройство
        public override void GetStandartDevice(IDevice device)
        {
            // Applies the base defaults first, then, for an IVento, sets speed mode 1, a filter
            // remainder of 20 h 10 min 15 s and a manual speed of 35.
            base.GetStandartDevice(device);
            if (device is IVento) // Vento 1
            {
                IVento vento = device as IVento;

                vento.P_SPEED_MODE = 0x01;
                vento.P_CurFILTER_TIMER = new TimeSpan(20, 10, 15);
                vento.P_ManualSPEED = 35;

                // Calls UpdatePeriod with 12:10 and writes speed 1 and temperature 25 into periods
                // 0 to 3 of every day, so each day's Periods must already hold at least four
                // entries.
                foreach (ListPeriod list in vento.P_SetWEEK_ALL)
                {
                    list.UpdatePeriod(0, new TimeSpan(12, 10, 00));
                    list.Periods[0].Speed = 1;
                    list.Periods[0].Temperature = 25;

                    list.UpdatePeriod(1, new TimeSpan(12, 10, 00));
                    list.Periods[1].Speed = 1;
                    list.Periods[1].Temperature = 25;

                    list.UpdatePeriod(0, new TimeSpan(12, 10, 00));
                    list.Periods[2].Speed = 1;
                    list.Periods[2].Temperature = 25;

                    list.UpdatePeriod(0, new TimeSpan(12, 10, 00));
                    list.Periods[3].Speed = 1;
                    list.Periods[3].Temperature = 25;
                }
            }
        }

        // Создать некоторые команды устройства для отправки
        public virtual string CreatePowerCommand() // Включить/выключить
        {
            // Builds a toggle: the first char is 0x01 and the second is 0x00 when this object's
            // P_POWER is 0x01, otherwise 0x01, so any state other than 1 produces 0x01.
            return ((char)0x01).ToString() + ((char)((P_POWER == 0x01) ? 0x00 : 0x01)).ToString();
        }
        public virtual string CreateSpeedModeCommand(byte nextSpeedMode) // Переключить режим скорости
        {
            // Two chars: 0x02 followed by the requested mode byte, passed through unchanged.
            return ((char) 0x02).ToString() + ((char) nextSpeedMode).ToString();
        }
        #endregion
    }
}
