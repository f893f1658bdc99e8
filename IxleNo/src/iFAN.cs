/*
 * Decodes status packets that iFAN-family ventilators send over Wi-Fi and copies each reported
 * value into the matching P_ property of an IiFAN object. ReceiveParametrs is the entry point. It
 * reads the packet type byte, checks the password for type 0x03, has CheckStartProtocolBGCP accept
 * the packet start, and then passes the bytes to Data_processing. Data_processing walks the
 * parameter area, tracking escape-prefixed commands, a high id byte and an optional value size.
 * For each complete parameter it calls SetParametrs, or SetParametrsBodo for BODO devices, which
 * use a different id numbering. The setters read and write the same IiFAN state, so some cases
 * depend on values set earlier, and several leave setpoints alone while
 * CurrentDevice.Flag_check_Click is true.
 */
using System;
using System.Drawing;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    /// <summary>
    ///  Клас описвает поддержку устройств iFAN через Wi-Fi
    /// </summary>
    public class iFAN : Device, IBaseDevice, IiFAN,
        IP_RTC_TIME, IP_RTC_CALENDAR, IP_VALUE_TEMPERATURE, IP_VALUE_AQI, IP_VALUE_HUMIDITY, IP_MOTION_LIGHT_SPEED,
        IP_BOOST_SPEED, IP_INTERVAL_SPEED, IP_MANUAL_SPEED, IP_BOOST_MODE, IP_POWER, IP_CURRENT_AQI, IP_ENABLE_AQI
    {
        /// <summary>
        /// Текущее устройство
        /// </summary>
        public IDevice CurrentDevice { get; set; }

        /// <summary>
        /// Интефейс для Wifi устройств данной группы
        /// </summary>
        public iFAN()
        {
            // The parameterless form creates a fresh Device as CurrentDevice. The parsers later
            // read DevicePWD and Flag_check_Click from it and write the device Id into it.
            CurrentDevice = new Device {CloudNotSupport = true};
            // Both constructors start with a 60-minute turn-off delay. In this file it is replaced
            // only when a packet reports id 35, or id 102 on BODO devices.
            P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(60);
        }

        /// <summary>
        /// Интефейс для Wifi устройств данной группы
        /// </summary>
        public iFAN(IDevice device)
        {
            // The given device becomes CurrentDevice and is itself marked as not supporting the
            // cloud, so the flag is set on the caller's object, not on a new Device.
            CurrentDevice = device;
            CurrentDevice.CloudNotSupport = true;
            P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(60);
        }

        /// <summary>
        /// Параметр Humidity mode
        /// </summary>
        public int P_HUMIDITY_MODE { get; set; }

        /// <summary>
        /// Параметр Power
        /// </summary>
        public byte P_POWER { get; set; }

        /// <summary>
        /// Параметр Battery
        /// </summary>
        public byte P_BATTERY { get; set; }

        /// <summary>
        /// Параметр 24 HOURS MODE
        /// </summary>
        public byte P_24_HOURS_MODE { get; set; }

        /// <summary>
        /// Параметр RPM
        /// </summary>
        public int P_RPM { get; set; }

        /// <summary>
        /// Параметр BOOST
        /// </summary>
        public byte P_BOOST_MODE { get; set; }

        /// <summary>
        /// Параметр leftover BOOST Time
        /// </summary>
        public TimeSpan P_BOOST_LEFTOVER_TIMER { get; set; }

        /// <summary>
        /// Параметр Status Timer
        /// </summary>
        public byte P_STATUS_TIMER { get; set; }


        /// <summary>
        /// Параметр Status Humidiy
        /// </summary>
        public byte P_STATUS_HUMIDITY { get; set; }

        /// <summary>
        /// Параметр Status Light
        /// </summary>
        public byte P_STATUS_LIGHT { get; set; }

        /// <summary>
        /// Параметр Status Temperatura
        /// </summary>
        public byte P_STATUS_TEMPERATURE { get; set; }

        /// <summary>
        /// Параметр Status Motion
        /// </summary>
        public byte P_STATUS_MOTION { get; set; }

        /// <summary>
        /// Параметр Status Switch
        /// </summary>
        public byte P_STATUS_SWITCH { get; set; }

        /// <summary>
        /// Параметр Status Interval
        /// </summary>
        public byte P_STATUS_INTERVAL { get; set; }

        /// <summary>
        /// Параметр Status Silent
        /// </summary>
        public byte P_STATUS_SILENT { get; set; }

        /// <summary>
        /// Параметр Enable Humidity
        /// </summary>
        public byte P_ENABLE_HUMIDITY { get; set; }

        /// <summary>
        /// Параметр Enable Light
        /// </summary>
        public byte P_ENABLE_LIGHT { get; set; }

        /// <summary>
        /// Параметр Enable Temperatura
        /// </summary>
        public byte P_ENABLE_TEMPERATURE { get; set; }

        /// <summary>
        /// Параметр Enable Motion
        /// </summary>
        public byte P_ENABLE_MOTION { get; set; }

        /// <summary>
        /// Параметр Enable External Switch
        /// </summary>
        public byte P_ENABLE_EXTERNAL_SWITCH { get; set; }

        /// <summary>
        /// Параметр Value Humidity
        /// </summary>
        public byte P_VALUE_HUMIDITY { get; set; }

        /// <summary>
        /// Параметр Value Temperatura
        /// </summary>
        public sbyte P_VALUE_TEMPERATURE { get; set; }

        /// <summary>
        /// Параметр Value Humidity Boost Speed
        /// </summary>
        public byte P_BOOST_SPEED { get; set; }
        
        /// <summary>
        /// Параметр Motion/Light Speed
        /// </summary>
        public byte P_MOTION_LIGHT_SPEED { get; set; }

        /// <summary>
        /// Параметр Interval Speed
        /// </summary>
        public byte P_INTERVAL_SPEED { get; set; }

        /// <summary>
        /// Параметр Enable Interval Mode
        /// </summary>
        public byte P_ENABLE_INTERVAL_MODE { get; set; }

        /// <summary>
        /// Параметр Enable Silent Mode
        /// </summary>
        public byte P_ENABLE_SILENT_MODE { get; set; }

        /// <summary>
        /// Параметр From Silent Mode
        /// </summary>
        public TimeSpan P_FROM_SILENT_MODE { get; set; }

        /// <summary>
        /// Параметр To Silent Mode
        /// </summary>
        public TimeSpan P_TO_SILENT_MODE { get; set; }

        /// <summary>
        /// Параметр TURN OFF DELAY
        /// </summary>
        public TimeSpan P_TURN_OFF_DELAY_TIMER { get; set; }

        /// <summary>
        /// Параметр TURN ON DELAY
        /// </summary>
        public TimeSpan P_TURN_ON_DELAY_TIMER { get; set; }


        /// <summary>
        /// Параметр SAVE RESET TO FACTORY
        /// </summary>
        public byte P_RESET_TO_FACTORY { get; set; }

        /// <summary>
        /// Параметр WIFI name
        /// </summary>
        public byte P_WIFI_NAME { get; set; }

        /// <summary>
        /// Параметр WIFI PWD
        /// </summary>
        public byte P_WIFI_PASSWORD { get; set; }

        /// <summary>
        /// Параметр TYPE OF SECURITY
        /// </summary>
        public byte P_TYPE_OF_SECURITY { get; set; }

        /// <summary>
        /// Параметр ENABLE DHCP
        /// </summary>
        public byte P_ENABLE_DHCP { get; set; }

        /// <summary>
        /// Параметр IP ADDRESS
        /// </summary>
        public byte P_IP_ADDRESS { get; set; }

        /// <summary>
        /// Параметр Apply New External Wifi Parametr
        /// </summary>
        public byte P_APPLY_NEW_WIFI_PARAM { get; set; }

        /// <summary>
        /// Входящие параметры подключения к беспроводной сети. 
        /// </summary>
        public string P_CurWIFI_IP { get; set; }

        /// <summary>
        /// Текущая влажность воздуха
        /// </summary>
        public byte P_CURRENT_HUMIDITY { get; set; }

        /// <summary>
        /// Текущей освещенность от 0-252 Lux
        /// </summary>
        public byte P_CURRENT_LIGHT { get; set; }

        /// <summary>
        /// Движение, Look & Feel Sensor - возвращает 0 если нет движения.
        /// </summary>
        public byte P_CURRENT_MOTION { get; set; }

        /// <summary>
        /// Температура Look & Feel Sensor or Temperature/Humidity Sensor
        /// </summary>
        public double P_CURRENT_TEMPERATURE { get; set; }

        /// <summary>
        /// Возвращает RGB цвета
        /// </summary>
        public Color P_RGB_COLOR { get; set; }

        public byte P_SearchDeviceID { get; set; }

        /// <summary>
        /// Параметр Manual Mode
        /// </summary>
        public byte P_MANUAL_MODE { get; set; }

        /// <summary>
        /// Параметр Manual Speed
        /// </summary>
        public byte P_MANUAL_SPEED { get; set; }

        /// <summary>
        /// Текущее качество воздуха
        /// </summary>
        public int P_CURRENT_AQI { get; set; }

        /// <summary>
        /// Параметр Enable AQI
        /// </summary>
        public byte P_ENABLE_AQI { get; set; }

        /// <summary>
        /// Параметр Value AQI
        /// </summary>
        public int P_VALUE_AQI { get; set; }

        /// <summary>
        /// Параметр RH Speed
        /// </summary>
        public byte P_RH_SPEED { get; set; }

        /// <summary>
        /// Параметр AQI Speed
        /// </summary>
        public byte P_AQI_SPEED { get; set; }

        /// <summary>
        /// Параметр Enable AQI Mode
        /// </summary>
        public int P_ENABLE_AQI_MODE { get; set; }

        /// <summary>
        /// Параметр Status AQI
        /// </summary>
        public byte P_STATUS_AQI { get; set; }

        /// <summary>
        /// Параметр 24Hours SPEED
        /// </summary>
        public byte P_24HOURS_SPEED { get; set; }

        /// <summary>
        /// Добавляет в прочитанный девайс его специфичные параметры 
        /// </summary>
        public override void GetStandartDevice(IDevice device)
        {
            // Runs the base setup first, so for any property that both set, the values assigned
            // below are the ones that remain.
            base.GetStandartDevice(device);

            // Only devices that implement IiFAN get the extra values; any other device keeps just
            // the base setup.
            if (device is IiFAN ventilator)
            {
                // These are fixed values, not readings: 25 for temperature, 20 for humidity, 1 for
                // the alarm and 25 for AQI. A later status packet that reports the same parameter
                // overwrites each of them.
                ventilator.P_CURRENT_TEMPERATURE = 25;
                ventilator.P_CURRENT_HUMIDITY = 20;
                ventilator.P_ALARM = 1;

                ventilator.P_CURRENT_AQI = 25;

                // For BODO devices, parameter number 4 goes into NotWorkedParametrs. That is the
                // same list Data_processing fills from 0xFD markers, so this entry sits beside the
                // ids the device reports as unsupported.
                if (ventilator.DeviceType == TypeDevice.BODO)
                {
                    ventilator.AddNotWorkedParametrs(4);
                    ventilator.P_BATTERY = 2;
                }
            }
        }
        /// <summary>
        /// Обработка полученная данных
        /// </summary>
        public static void ReceiveParametrs(byte[] data, IiFAN ventilator)
        {
            // Packets shorter than three bytes are dropped, because byte 2, the packet type, is
            // needed to choose a path.
            if (data.Length < 3) return;

            // Type 0x02 packets are parsed without a password check; Data_processing treats this
            // type as a UDP reply.
            if (data[2] == 0x02)
            {
                // CheckStartProtocolBGCP must accept the packet start before any bytes are parsed;
                // a rejected packet changes no device state here.
                if (CheckStartProtocolBGCP(data))
                    Data_processing(data, ventilator);
            }
            else if (data[2] == 0x03)
            {
                // Type 0x03 packets, treated as TCP replies, are parsed only when the password
                // that Take_PWD extracts equals CurrentDevice.DevicePWD. Any other type byte is
                // ignored entirely.
                if (Take_PWD(data) == ventilator.CurrentDevice.DevicePWD)
                {
                    if (CheckStartProtocolBGCP(data))
                        Data_processing(data, ventilator);
                }
            }
        }

        /// <summary>
        /// Обработка входных параметров
        /// </summary>
        public static void Data_processing(byte[] str_receive_wi_fi, IiFAN device)
        {
            // This is recomputed on every packet. Cloud support is flagged off for every type
            // except BODO, using the DeviceType known before this packet, so a type read from id
            // 185 below only counts from the next packet.
            device.CloudNotSupport = device.DeviceType != TypeDevice.BODO;

            // ventilator and device refer to the same object, and the two names are used
            // interchangeably below.
            IiFAN ventilator = device;

            TypeDevice type;

            // At least four bytes are needed, because byte 3 holds the length of the first
            // variable header field.
            if (str_receive_wi_fi.Length < 4) return;

            // Skips the fixed four-byte start plus the field whose length is in byte 3, landing on
            // the length byte of a second field; for example, byte 3 = 16 puts i at 20.
            int i = 4 + str_receive_wi_fi[3];
            if (i >= str_receive_wi_fi.Length) return;
            // Skips that length byte and the second field: with byte 20 = 4, parsing starts at
            // index 25, which is read as the first command byte.
            i = i + 1 + str_receive_wi_fi[i];

            // No item starts within the last three bytes of the packet, because the loop stops
            // before them; only a parameter's value bytes may reach into them.
            int length = str_receive_wi_fi.Length - 3;

            UInt16 param;

            int param_size;

            // escape starts at 1, so the first byte after the header is read as a command even
            // without a 0xFC prefix. After that, a command is recognised only when 0xFC comes
            // before it.
            byte escape = 1;
            byte command;
            byte H_param = 0;

            // Each pass handles one item: a command, a 0xFF high-byte change, a 0xFD
            // unsupported-id marker, or one parameter, optionally preceded by 0xFE and its size.
            while (i < length)
            {
                // The value size is reset on every pass, so a 0xFE size override applies only to
                // the parameter read in the same pass.
                param_size = 1;

                // Проверка на escape последовательность
                if ((escape == 1) || (str_receive_wi_fi[i] == 0xFC))
                {
                    // The 0xFC prefix itself is skipped, and the byte after it is taken as the
                    // command.
                    if (str_receive_wi_fi[i] == 0xFC) i++;
                    escape = 0;

                    if (i >= str_receive_wi_fi.Length) break;

                    command = str_receive_wi_fi[i];

                    // Проверка на ошибки
                    if (command == 0x07)
                    {
                        // Проверка UDP_DevicesPWD
                        if (str_receive_wi_fi[2] == 0x02)
                        {
                            // Command 0x07 still counts as a reply. The link for this packet type
                            // is marked alive and its ping counter is cleared, and then the
                            // password is flagged as wrong.
                            device.UdpConnection = true;
                            device.PingUDP = 0;
                        }
                        else if (str_receive_wi_fi[2] == 0x03)
                        {
                            device.TcpConnection = true;
                            device.PingTCP = 0;
                        }

                        // Connection is set to true even with a wrong password, so a rejected
                        // login can be told from an accepted one only through PWD_NOT_TRUE.
                        ventilator.PWD_NOT_TRUE = true;
                        ventilator.Connection = true;

                    }

                    else if (command == 0x06)
                    {
                        // Command 0x06 is the accepted case: it does the same link bookkeeping as
                        // 0x07, but PWD_NOT_TRUE is cleared.
                        if (command == 0x06)
                        {
                            if (str_receive_wi_fi[2] == 0x02)
                            {
                                device.UdpConnection = true;
                                device.PingUDP = 0;
                            }
                            else if (str_receive_wi_fi[2] == 0x03)
                            {
                                device.TcpConnection = true;
                                device.PingTCP = 0;
                            }
                            
                            device.PWD_NOT_TRUE = false;
                            device.Connection = true;
                        }
                    }

                    else
                    {
                        // Any other command byte ends parsing of this packet, and no parameter
                        // after it is read.
                        break;
                    }

                    // Steps past the command byte; the next pass reads parameter data, because
                    // escape is now 0.
                    i++;
                }

                else
                {

                    //Заголовки пакета данных
                    if (str_receive_wi_fi[i] == 0xFF)
                    {
                        // 0xFF sets the high byte of the id for every following parameter until
                        // the next 0xFF. For example, 0xFF 0x03 followed by a parameter byte 0x0D
                        // gives id 0x030D = 781.
                        i++;
                        if (i >= str_receive_wi_fi.Length) break;
                        H_param = str_receive_wi_fi[i];
                        i++;
                    }
                    else
                    {
                        // Проверка на расширение длинны объекта
                        if (str_receive_wi_fi[i] == 0xFE)
                        {
                            // 0xFE gives the number of value bytes for the parameter that follows,
                            // as needed for strings and multi-byte values; without it, each
                            // parameter has one value byte.
                            i++;
                            if (i >= str_receive_wi_fi.Length) break;
                            param_size = str_receive_wi_fi[i];
                            i++;
                        }
                        else
                            // Параметр не поддерживается устройством
                            if (str_receive_wi_fi[i] == 0xFD)
                        {
                            // 0xFD is followed by one id byte. That id, combined with the current
                            // high byte, is added to NotWorkedParametrs once, and no value is read
                            // for it.
                            i++;
                            if (i >= str_receive_wi_fi.Length) break;
                            UInt16 temp = (UInt16)((H_param << 8) | str_receive_wi_fi[i]);

                            if (!device.NotWorkedParametrs.Contains(temp)) device.AddNotWorkedParametrs(temp);

                            i++;
                            // continue skips the parameter step, because no value bytes follow an
                            // unsupported id.
                            continue;
                        }


                        // The item is one id byte plus param_size value bytes, and i advances by
                        // this amount whether or not a setter used the value.
                        int param_length = 1 + param_size;
                        // Stops when the last value byte would fall past the end of the array; for
                        // example, i = 30, size 2 and length 32 stop here, since index 32 does not
                        // exist. A size of 0 is treated as 1 for this check only.
                        if (i + Math.Max(param_size, 1) >= str_receive_wi_fi.Length) break;
                        // The full id puts the high byte from the last 0xFF, or 0 if none was
                        // seen, in the upper eight bits and the current byte in the lower eight.
                        param = (UInt16)((H_param << 8) | str_receive_wi_fi[i]);

                        // чтение типа устройства
                        if (param == 185)
                        {
                            // Parameter 185 carries the device type, and parsing stops unless two
                            // value bytes are present.
                            if (!HasBytes(str_receive_wi_fi, i, 2)) break;
                            type = (TypeDevice)(str_receive_wi_fi[i + 1] | (str_receive_wi_fi[i + 2] >> 8));

                            // The type and its group are stored before the SmartGroup check, so
                            // even a type outside SmartGroup stays on the device.
                            device.DeviceType = type;
                            device.Group = AddedDevice.CheckGroup(type);

                            // A type in SmartGroup marks the connection and the link as alive,
                            // just like a command reply. Any other type makes the method return,
                            // so the rest of the packet is dropped.
                            if (AddedDevice.SmartGroup.Contains(type))
                            {
                                ventilator.Connection = true;

                                // Проверка UDP_DevicesPWD
                                if (str_receive_wi_fi[2] == 0x02)
                                {
                                    device.UdpConnection = true;
                                    device.PingUDP = 0;
                                }
                                else if (str_receive_wi_fi[2] == 0x03)
                                {
                                    device.TcpConnection = true;
                                    device.PingTCP = 0;
                                }

                            }
                            else return;
                        }

                            // Устройства без дополнительных параметров
                        else if (ventilator.DeviceType != TypeDevice.BODO)
                        {
                            // Non-BODO devices use the compact ids handled by SetParametrs.
                            // SkipModule is checked with the raw id, and when it returns true the
                            // value is ignored, but i still advances below.
                            if (!ventilator.SkipModule.Check(param))
                                SetParametrs(str_receive_wi_fi, ventilator, param, i, param_size);
                        }
                        // Устройства с дополнительными параметрами
                        else
                        {
                            // For BODO, the skip check uses the constant that
                            // ParametrList.GetConstValueBODO maps the id to, while
                            // SetParametrsBodo still receives the raw id. The DeviceType tested
                            // here may already have been set by id 185 earlier in this packet.
                            if (!ventilator.SkipModule.Check(ParametrList.GetConstValueBODO(param)))
                                SetParametrsBodo(str_receive_wi_fi, ventilator, param, i, param_size);
                        }

                        // Advances past the id and value bytes even for ids the setters do not
                        // recognise, which keeps later parameters aligned.
                        i += param_length;
                    }

                }
            }
        }

        /// <summary>
        /// Установка параметра для устройства iFAN
        /// </summary>
        private static void SetParametrsBodo(byte[] str_receive_wi_fi, IiFAN ventilator, UInt16 param, int i, int param_size)
        {

            // The ids here are BODO numbers with the high byte included, so 781 is 0x030D. Id 1
            // applies power only while P_BATTERY is not 1, and battery arrives as id 131, so the
            // battery value from an earlier packet, or from earlier in this one, decides. Id 75 is
            // a little-endian 16-bit RPM: 0xE8 0x03 gives 1000.
            switch (param)
            {
                // Параметр питания
                case 1: if (ventilator.P_BATTERY != 0x01) ventilator.P_POWER = str_receive_wi_fi[i + 1]; break;
                // Параметр батарейной панели
                case 131: ventilator.P_BATTERY = str_receive_wi_fi[i + 1]; break;
                // 24 часовой режим
                case 781: ventilator.P_24_HOURS_MODE = str_receive_wi_fi[i + 1]; break;
                // Параметр RPM
                case 75: if (HasBytes(str_receive_wi_fi, i, 2)) ventilator.P_RPM = (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]; break;
                //бустер
                case 6:
                    {
                        // A boost value of 0 also zeroes the remaining boost time, so the leftover
                        // timer reads zero once boost is off.
                        if (str_receive_wi_fi[i + 1] == 0)
                            ventilator.P_BOOST_LEFTOVER_TIMER = TimeSpan.FromSeconds(0);
                        ventilator.P_BOOST_MODE = str_receive_wi_fi[i + 1];
                    }
                    break;

                // таймер 
                case 11: if (HasBytes(str_receive_wi_fi, i, 3)) ventilator.P_BOOST_LEFTOVER_TIMER = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1]); break;

                // From here to 789, most ids copy their single value byte straight into the
                // matching status or enable property, without any range check.
                case 7: ventilator.P_STATUS_TIMER = str_receive_wi_fi[i + 1]; break;
                // Статус влажности
                case 772: ventilator.P_STATUS_HUMIDITY = str_receive_wi_fi[i + 1]; break;
                case 782: ventilator.P_STATUS_LIGHT = str_receive_wi_fi[i + 1]; break;
                case 10: ventilator.P_STATUS_TEMPERATURE = str_receive_wi_fi[i + 1]; break;
                case 783: ventilator.P_STATUS_MOTION = str_receive_wi_fi[i + 1]; break;
                case 12: ventilator.P_STATUS_SWITCH = str_receive_wi_fi[i + 1]; break;
                case 784: ventilator.P_STATUS_INTERVAL = str_receive_wi_fi[i + 1]; break;
                case 785: ventilator.P_STATUS_SILENT = str_receive_wi_fi[i + 1]; break;

                // Параметры Включения доп. режимов
                case 15: ventilator.P_ENABLE_HUMIDITY = str_receive_wi_fi[i + 1]; break;
                case 787: ventilator.P_ENABLE_LIGHT = str_receive_wi_fi[i + 1]; break;
                case 17: ventilator.P_ENABLE_TEMPERATURE = str_receive_wi_fi[i + 1]; break;
                case 788: ventilator.P_ENABLE_MOTION = str_receive_wi_fi[i + 1]; break;
                case 19: ventilator.P_ENABLE_EXTERNAL_SWITCH = str_receive_wi_fi[i + 1]; break;
                // Setpoints guarded by Flag_check_Click keep their local value while
                // CurrentDevice.Flag_check_Click is true; the incoming byte is discarded, not kept
                // for later.
                case 25:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                            ventilator.P_VALUE_HUMIDITY = str_receive_wi_fi[i + 1];
                    }
                    break;

                case 786: ventilator.P_STATUS_AQI = str_receive_wi_fi[i + 1]; break;
                case 789: ventilator.P_ENABLE_AQI = str_receive_wi_fi[i + 1]; break;

                // The temperature setpoint is one byte read as signed, so 0xF6 becomes -10.
                case 22:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                            ventilator.P_VALUE_TEMPERATURE = (sbyte)str_receive_wi_fi[i + 1];
                    }
                    break;
                // RH speed is stored 3 lower than sent and clamped at 0: a raw 5 gives 2, and a
                // raw 2 gives 0.
                case 794:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                            {
                                int temp = str_receive_wi_fi[i + 1] - 3;
                                ventilator.P_RH_SPEED = (byte)((temp <= 0) ? 0 : temp);
                            }
                            else
                                ventilator.P_BOOST_SPEED = str_receive_wi_fi[i + 1];
                        }
                    }
                    break;
                // The AQI setpoint is 16-bit little-endian: 0x2C 0x01 gives 300.
                case 799: if (HasBytes(str_receive_wi_fi, i, 2)) ventilator.P_VALUE_AQI = (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]; break;
                // Motion/light speed is stored 2 lower than sent and clamped at 0: a raw 4 gives
                // 2, and a raw 1 gives 0.
                case 795:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                            {
                                int temp = str_receive_wi_fi[i + 1] - 2;
                                ventilator.P_MOTION_LIGHT_SPEED = (byte)((temp <= 0) ? 0 : temp);
                            }
                            else
                                ventilator.P_MOTION_LIGHT_SPEED = str_receive_wi_fi[i + 1];
                        }
                    }
                    break;

                // Interval speed is stored 1 lower than sent, so a raw 3 gives 2.
                case 797:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                                ventilator.P_INTERVAL_SPEED = (byte)(str_receive_wi_fi[i + 1] - 1);
                            else
                                ventilator.P_INTERVAL_SPEED = str_receive_wi_fi[i + 1];
                        }
                    }
                    break;
                // 24-hour speed follows the same minus-one rule but ignores Flag_check_Click, so
                // it is updated even while the other setpoints are held.
                case 798:
                    {

                        if (ventilator.DeviceType == TypeDevice.BODO)
                            ventilator.P_24HOURS_SPEED = (byte)(str_receive_wi_fi[i + 1] - 1);
                        else
                            ventilator.P_24HOURS_SPEED = str_receive_wi_fi[i + 1];

                    }
                    break;
                // обработка параметров дополнительных диапазонов
                case 790: ventilator.P_ENABLE_INTERVAL_MODE = str_receive_wi_fi[i + 1]; break;
                case 791: ventilator.P_ENABLE_SILENT_MODE = str_receive_wi_fi[i + 1]; break;
                // Times here arrive as three bytes, in the order seconds, minutes, hours, the
                // reverse of TimeSpan's argument order: bytes 30, 5, 1 give 01:05:30. Id 11 above,
                // ids 792 and 793, and the RTC time id 111 all use this layout.
                case 792: if (HasBytes(str_receive_wi_fi, i, 3)) ventilator.P_FROM_SILENT_MODE = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1]); break;
                case 793: if (HasBytes(str_receive_wi_fi, i, 3)) ventilator.P_TO_SILENT_MODE = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1]); break;
                case 111: if (HasBytes(str_receive_wi_fi, i, 3)) ventilator.P_RTC_TIME = new TimeSpan(str_receive_wi_fi[i + 3], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 1]); break;
                // The turn-on delay is a code, not minutes: codes 0 to 6 map to 0, 2, 5, 15, 30,
                // 45 and 60 minutes, and any other code gives zero.
                case 36:
                    switch (str_receive_wi_fi[i + 1])
                    {
                        case 0: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromSeconds(0); break;
                        case 1: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(2); break;
                        case 2: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(5); break;
                        case 3: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(15); break;
                        case 4: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(30); break;
                        case 5: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(45); break;
                        case 6: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(60); break;
                        default: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(0); break;
                    }
                    break;
                // On BODO the turn-off delay byte is taken directly as minutes, so 30 gives 30
                // minutes; SetParametrs instead decodes id 35 through the code table.
                case 102: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(str_receive_wi_fi[i + 1]); break;
                case 2: ventilator.P_MANUAL_MODE = str_receive_wi_fi[i + 1]; break;
                case 68:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                            ventilator.P_MANUAL_SPEED = str_receive_wi_fi[i + 1];
                    }
                    break;


                // AQI speed always subtracts 3 and clamps at 0, without any device-type or
                // Flag_check_Click check.
                case 796:
                    {
                        int temp = str_receive_wi_fi[i + 1] - 3;
                        ventilator.P_AQI_SPEED = (byte)((temp <= 0) ? 0 : temp);
                    }
                    break;
                // Current AQI is 16-bit little-endian, and it stays unchanged while
                // Flag_check_Click is set or when the second byte is missing.
                case 800:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true && HasBytes(str_receive_wi_fi, i, 2))
                            ventilator.P_CURRENT_AQI = (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1];
                    }
                    break;
                case 37: ventilator.P_CURRENT_HUMIDITY = str_receive_wi_fi[i + 1]; break;
                case 801: ventilator.P_CURRENT_LIGHT = str_receive_wi_fi[i + 1]; break;
                case 802: ventilator.P_CURRENT_MOTION = str_receive_wi_fi[i + 1]; break;
                // Current temperature is a signed 16-bit little-endian value in tenths of a
                // degree: 0xFB 0x00 gives 25.1, and 0x38 0xFF gives -20.0.
                case 33:
                    {
                        if (!HasBytes(str_receive_wi_fi, i, 2)) break;
                        short temp = (short)((str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]);
                        // A reading at or beyond ±127.0 marks the id as not working, added only
                        // once, but the value is still stored on the next line.
                        if (temp <= -1270 || temp >= 1270)
                        {
                            if (!ventilator.NotWorkedParametrs.Contains(param)) ventilator.AddNotWorkedParametrs(param);
                        }
                        ventilator.P_CURRENT_TEMPERATURE = temp / 10d;
                    }
                    break;
                // Builds the device Id from the param_size value bytes, each byte becoming one
                // char with the same code (0–255), and stores it on CurrentDevice rather than on
                // this object.
                case 124:
                    {
                        string temp = "";
                        for (int j = i + 1; j < i + param_size + 1; j++)
                            temp += (char)str_receive_wi_fi[j];

                        ventilator.CurrentDevice.Id = temp;
                    }
                    break;
                // The colour comes as red, green and blue bytes in that order; the three-argument
                // Color.FromArgb gives alpha 255.
                case 50:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true && HasBytes(str_receive_wi_fi, i, 3))
                            ventilator.P_RGB_COLOR = Color.FromArgb(str_receive_wi_fi[i + 1], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 3]);
                    }
                    break;
                case 133: ventilator.P_CLOUD_CTRL = str_receive_wi_fi[i + 1]; break;
                // Firmware info holds two version bytes, then the day in byte 3, the month in byte
                // 4, and a little-endian year in bytes 5 and 6, computed as byte6 × 256 + byte5.
                case 134:
                    {
                        if (!HasBytes(str_receive_wi_fi, i, 6)) break;
                        int H = (UInt16)(((str_receive_wi_fi[i + 6]) << 8) | (str_receive_wi_fi[i + 5]));
                        int M = (str_receive_wi_fi[i + 4]);
                        int D = (str_receive_wi_fi[i + 3]);

                        ventilator.P_VerMAIN_FMW = (str_receive_wi_fi[i + 1], str_receive_wi_fi[i + 2], new DateTime(H, M, D));
                    }
                    break;



                case 148: ventilator.P_WIFI_MODE = str_receive_wi_fi[i + 1]; break;
                // The SSID and password take param_size bytes, so they rely on a preceding 0xFE;
                // without it only one character is read.
                case 149:
                    {
                        string temp = "";
                        for (int j = 1; j <= param_size; j++) temp += (char)str_receive_wi_fi[i + j];
                        ventilator.P_WIFI_SSID = temp;
                    }
                    break;
                case 150:
                    {
                        string temp = "";
                        for (int j = 1; j <= param_size; j++) temp += (char)str_receive_wi_fi[i + j];
                        ventilator.P_WIFI_PWD = temp;
                    }
                    break;
                case 153: ventilator.P_WIFI_SECURITY = str_receive_wi_fi[i + 1]; break;
                case 154: ventilator.P_WIFI_CHANNEL = str_receive_wi_fi[i + 1]; break;
                case 155: ventilator.P_WIFI_DHCP = str_receive_wi_fi[i + 1]; break;
                // Id 156 stores a single byte as decimal text, while id 163 stores a dotted
                // four-byte form. Both write P_SetWIFI_IP, so whichever comes later in the packet
                // wins.
                case 156: ventilator.P_SetWIFI_IP = $"{str_receive_wi_fi[i + 1]}"; break;
                case 157: if (HasBytes(str_receive_wi_fi, i, 4)) ventilator.P_WIFI_SubnetMASK = $"{str_receive_wi_fi[i + 1]}.{str_receive_wi_fi[i + 2]}.{str_receive_wi_fi[i + 3]}.{str_receive_wi_fi[i + 4]}"; break;
                case 158: if (HasBytes(str_receive_wi_fi, i, 4)) ventilator.P_WIFI_GATEWAY = $"{str_receive_wi_fi[i + 1]}.{str_receive_wi_fi[i + 2]}.{str_receive_wi_fi[i + 3]}.{str_receive_wi_fi[i + 4]}"; break;
                case 163: if (HasBytes(str_receive_wi_fi, i, 4)) ventilator.P_SetWIFI_IP = $"{str_receive_wi_fi[i + 1]}.{str_receive_wi_fi[i + 2]}.{str_receive_wi_fi[i + 3]}.{str_receive_wi_fi[i + 4]}"; break;
                // Unknown ids are ignored here, because Data_processing has already worked out how
                // far to skip.
                default: return;
            }
        }

        /// <summary>
        /// Установка параметра для устройства iFAN
        /// </summary>
        public static void SetParametrs(byte[] str_receive_wi_fi, IiFAN ventilator, UInt16 param, int i, int param_size)
        {
            // These are the compact ids of non-BODO devices, usually sent without a 0xFF high
            // byte, and most differ from the BODO ids for the same property; 24-hour mode, for
            // example, is 3 here and 781 on BODO.
            switch (param)
            {
                // Unlike on BODO, power is applied unconditionally, and id 2 is battery here
                // rather than manual mode.
                case 1: ventilator.P_POWER = str_receive_wi_fi[i + 1]; break;
                case 2: ventilator.P_BATTERY = str_receive_wi_fi[i + 1]; break;
                case 3: ventilator.P_24_HOURS_MODE = str_receive_wi_fi[i + 1]; break;
                // RPM is 16-bit little-endian, so 0xE8 0x03 gives 1000.
                case 4: if (HasBytes(str_receive_wi_fi, i, 2)) ventilator.P_RPM = (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]; break;
                case 5:
                    {
                        if (str_receive_wi_fi[i + 1] == 0)
                            ventilator.P_BOOST_LEFTOVER_TIMER = TimeSpan.FromSeconds(0);
                        ventilator.P_BOOST_MODE = str_receive_wi_fi[i + 1];
                    }
                    break;
                // The remaining boost time is 24-bit little-endian seconds. It is read only when
                // P_BOOST_MODE is already 1, so id 5 must come earlier in this packet or in a
                // previous one; otherwise the time is set to 0.
                case 6:
                    {
                        int temp = 0;
                        if (ventilator.P_BOOST_MODE == 1 && HasBytes(str_receive_wi_fi, i, 3))
                            temp = (str_receive_wi_fi[i + 3] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1];
                        // Exactly 3600 is capped at 3599, which keeps the TimeSpan below one hour;
                        // for example, bytes 0x10 0x0E 0x00 give 3600, which then becomes 3599.
                        if (temp == 3600) temp = 3599;
                        ventilator.P_BOOST_LEFTOVER_TIMER = TimeSpan.FromSeconds(temp);
                    }
                    break;
                // Ids 7 to 19 are single-byte status and enable values, stored as sent.
                case 7: ventilator.P_STATUS_TIMER = str_receive_wi_fi[i + 1]; break;
                case 8: ventilator.P_STATUS_HUMIDITY = str_receive_wi_fi[i + 1]; break;
                case 9: ventilator.P_STATUS_LIGHT = str_receive_wi_fi[i + 1]; break;
                case 10: ventilator.P_STATUS_TEMPERATURE = str_receive_wi_fi[i + 1]; break;
                case 11: ventilator.P_STATUS_MOTION = str_receive_wi_fi[i + 1]; break;
                case 12: ventilator.P_STATUS_SWITCH = str_receive_wi_fi[i + 1]; break;
                case 13: ventilator.P_STATUS_INTERVAL = str_receive_wi_fi[i + 1]; break;
                case 14: ventilator.P_STATUS_SILENT = str_receive_wi_fi[i + 1]; break;
                case 15: ventilator.P_ENABLE_HUMIDITY = str_receive_wi_fi[i + 1]; break;
                case 16: ventilator.P_ENABLE_LIGHT = str_receive_wi_fi[i + 1]; break;
                case 17: ventilator.P_ENABLE_TEMPERATURE = str_receive_wi_fi[i + 1]; break;
                case 18: ventilator.P_ENABLE_MOTION = str_receive_wi_fi[i + 1]; break;
                case 19: ventilator.P_ENABLE_EXTERNAL_SWITCH = str_receive_wi_fi[i + 1]; break;
                case 20:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                            ventilator.P_VALUE_HUMIDITY = str_receive_wi_fi[i + 1];
                    }
                    break;
                case 21: ventilator.P_STATUS_AQI = str_receive_wi_fi[i + 1]; break;
                case 23: ventilator.P_ENABLE_AQI = str_receive_wi_fi[i + 1]; break;

                // AQI speed is stored 3 lower than sent and clamped at 0, so a raw 4 gives 1,
                // without any Flag_check_Click check.
                case 34: { int temp = str_receive_wi_fi[i + 1] - 3; ventilator.P_AQI_SPEED = (byte)((temp <= 0) ? 0 : temp); }
                    break;
                // The AQI setpoint is 16-bit little-endian, so 0x2C 0x01 gives 300.
                case 25: if (HasBytes(str_receive_wi_fi, i, 2)) ventilator.P_VALUE_AQI = (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1]; break;
                case 22:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                            ventilator.P_VALUE_TEMPERATURE = (sbyte)str_receive_wi_fi[i + 1];
                    }
                    break;
                // When the type is not BODO, the byte is stored unchanged as boost speed; the BODO
                // branch stores it 3 lower, clamped at 0, as RH speed.
                case 24:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                            {
                                int temp = str_receive_wi_fi[i + 1] - 3;
                                ventilator.P_RH_SPEED = (byte)((temp <= 0) ? 0 : temp);
                            }
                            else
                                ventilator.P_BOOST_SPEED = str_receive_wi_fi[i + 1];
                        }
                    }
                    break;
                case 26:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                            {
                                int temp = str_receive_wi_fi[i + 1] - 2;
                                ventilator.P_MOTION_LIGHT_SPEED = (byte)((temp <= 0) ? 0 : temp);
                            }
                            else
                                ventilator.P_MOTION_LIGHT_SPEED = str_receive_wi_fi[i + 1];
                        }
                    } break;
                // For BODO the interval speed is stored 1 lower than sent; every other type stores
                // the byte unchanged.
                case 27:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                                ventilator.P_INTERVAL_SPEED = (byte)(str_receive_wi_fi[i + 1] - 1);
                            else
                                ventilator.P_INTERVAL_SPEED = str_receive_wi_fi[i + 1];
                        }
                    }
                    break;
                // 24-hour speed ignores Flag_check_Click and is lowered by 1 only for BODO.
                case 28:
                    {
                        {
                            if (ventilator.DeviceType == TypeDevice.BODO)
                                ventilator.P_24HOURS_SPEED = (byte)(str_receive_wi_fi[i + 1] - 1);
                            else
                                ventilator.P_24HOURS_SPEED = str_receive_wi_fi[i + 1];
                        }
                    }
                    break;
                // обработка параметров дополнительных диапазонов
                case 29: ventilator.P_ENABLE_INTERVAL_MODE = str_receive_wi_fi[i + 1]; break;
                case 30: ventilator.P_ENABLE_SILENT_MODE = str_receive_wi_fi[i + 1]; break;
                // Silent-mode start, silent-mode end and RTC time are 24-bit little-endian
                // seconds; for example, 0x30 0x75 0x00 is 30000 s, which is 08:20:00. This layout
                // differs from the BODO hours/minutes/seconds bytes.
                case 31:
                    {

                        if (!HasBytes(str_receive_wi_fi, i, 3)) break;
                        int temp = (str_receive_wi_fi[i + 3] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1];
                        ventilator.P_FROM_SILENT_MODE = TimeSpan.FromSeconds(temp);

                    }
                    break;
                case 32:
                    {
                        if (!HasBytes(str_receive_wi_fi, i, 3)) break;
                        int temp = (str_receive_wi_fi[i + 3] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1];
                        ventilator.P_TO_SILENT_MODE = TimeSpan.FromSeconds(temp);
                    }
                    break;
                case 33:
                    {
                        if (!HasBytes(str_receive_wi_fi, i, 3)) break;
                        int temp = (str_receive_wi_fi[i + 3] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1];
                        ventilator.P_RTC_TIME = TimeSpan.FromSeconds(temp);
                    }
                    break;
                // The turn-on delay codes 0 to 6 map to 0, 2, 5, 15, 30, 45 and 60 minutes, and
                // any other code gives zero.
                case 36:
                    switch (str_receive_wi_fi[i + 1])
                    {
                        case 0: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromSeconds(0); break;
                        case 1: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(2); break;
                        case 2: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(5); break;
                        case 3: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(15); break;
                        case 4: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(30); break;
                        case 5: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(45); break;
                        case 6: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(60); break;
                        default: ventilator.P_TURN_ON_DELAY_TIMER = TimeSpan.FromMinutes(0); break;
                    }
                    break;
                // The turn-off delay uses the same code table as turn-on, so code 3 gives 15
                // minutes and an unknown code gives 0, replacing the constructor's 60-minute
                // default.
                case 35:
                    {
                        switch (str_receive_wi_fi[i + 1])
                        {
                            case 0: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromSeconds(0); break;
                            case 1: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(2); break;
                            case 2: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(5); break;
                            case 3: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(15); break;
                            case 4: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(30); break;
                            case 5: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(45); break;
                            case 6: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(60); break;
                            default: ventilator.P_TURN_OFF_DELAY_TIMER = TimeSpan.FromMinutes(0); break;
                        }
                    }
                    break;
                case 38: ventilator.P_MANUAL_MODE = str_receive_wi_fi[i + 1]; break;
                case 68:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true)
                            ventilator.P_MANUAL_SPEED = str_receive_wi_fi[i + 1];
                    }
                    break;
                // Current AQI is 16-bit little-endian, and it stays unchanged while
                // Flag_check_Click is set.
                case 39:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true && HasBytes(str_receive_wi_fi, i, 2))
                            ventilator.P_CURRENT_AQI = (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 1];
                    }
                    break;
                case 46: ventilator.P_CURRENT_HUMIDITY = str_receive_wi_fi[i + 1]; break;
                case 47: ventilator.P_CURRENT_LIGHT = str_receive_wi_fi[i + 1]; break;
                case 48: ventilator.P_CURRENT_MOTION = str_receive_wi_fi[i + 1]; break;
                // Current temperature here is whole degrees in one signed byte, so 0xFE gives
                // -2.0, unlike the tenths used by BODO id 33.
                case 49: ventilator.P_CURRENT_TEMPERATURE = (sbyte)str_receive_wi_fi[i + 1]; break;
                // Builds the device Id from the param_size value bytes, one char per byte, and
                // stores it on CurrentDevice.
                case 124:
                    {
                        string temp = "";
                        for (int j = i + 1; j < i + param_size + 1; j++)
                            temp += (char)str_receive_wi_fi[j];

                        ventilator.CurrentDevice.Id = temp;
                    }
                    break;
                case 50:
                    {
                        if (ventilator.CurrentDevice.Flag_check_Click != true && HasBytes(str_receive_wi_fi, i, 3))
                            ventilator.P_RGB_COLOR = Color.FromArgb(str_receive_wi_fi[i + 1], str_receive_wi_fi[i + 2], str_receive_wi_fi[i + 3]);
                    }
                    break;
                // Id 131 is the alarm value here, whereas on BODO the same id is battery.
                case 131: ventilator.P_ALARM = str_receive_wi_fi[i + 1]; break;
                // Firmware info holds two version bytes, then the day, the month and a
                // little-endian year in bytes 5 and 6.
                case 134:
                    {
                        if (!HasBytes(str_receive_wi_fi, i, 6)) break;
                        int H = (UInt16)(((str_receive_wi_fi[i + 6]) << 8) | (str_receive_wi_fi[i + 5]));
                        int M = (str_receive_wi_fi[i + 4]);
                        int D = (str_receive_wi_fi[i + 3]);

                        ventilator.P_VerMAIN_FMW = (str_receive_wi_fi[i + 1], str_receive_wi_fi[i + 2], new DateTime(H, M, D));
                    }
                    break;

                case 148: ventilator.P_WIFI_MODE = str_receive_wi_fi[i + 1]; break;
                // The SSID and password take param_size bytes, so a preceding 0xFE is needed for
                // more than one character.
                case 149:
                    {
                        string temp = "";
                        for (int j = 1; j <= param_size; j++) temp += (char)str_receive_wi_fi[i + j];
                        ventilator.P_WIFI_SSID = temp;
                    }
                    break;
                case 150:
                    {
                        string temp = "";
                        for (int j = 1; j <= param_size; j++) temp += (char)str_receive_wi_fi[i + j];
                        ventilator.P_WIFI_PWD = temp;
                    }
                    break;
                case 153: ventilator.P_WIFI_SECURITY = str_receive_wi_fi[i + 1]; break;
                case 154: ventilator.P_WIFI_CHANNEL = str_receive_wi_fi[i + 1]; break;
                case 155: ventilator.P_WIFI_DHCP = str_receive_wi_fi[i + 1]; break;
                // Ids 156 and 163 both write P_SetWIFI_IP, the first as one decimal byte and the
                // second as a dotted four-byte form, so the later one in a packet wins.
                case 156: ventilator.P_SetWIFI_IP = $"{str_receive_wi_fi[i + 1]}"; break;
                case 157: if (HasBytes(str_receive_wi_fi, i, 4)) ventilator.P_WIFI_SubnetMASK = $"{str_receive_wi_fi[i + 1]}.{str_receive_wi_fi[i + 2]}.{str_receive_wi_fi[i + 3]}.{str_receive_wi_fi[i + 4]}"; break;
                case 158: if (HasBytes(str_receive_wi_fi, i, 4)) ventilator.P_WIFI_GATEWAY = $"{str_receive_wi_fi[i + 1]}.{str_receive_wi_fi[i + 2]}.{str_receive_wi_fi[i + 3]}.{str_receive_wi_fi[i + 4]}"; break;
                case 163: if (HasBytes(str_receive_wi_fi, i, 4)) ventilator.P_SetWIFI_IP = $"{str_receive_wi_fi[i + 1]}.{str_receive_wi_fi[i + 2]}.{str_receive_wi_fi[i + 3]}.{str_receive_wi_fi[i + 4]}"; break;
                // Unknown ids are ignored, and Data_processing still skips their bytes.
                default: return;
            }
        }

        /// <summary>
        /// Проверяет, что в пакете есть байт со смещением offset от позиции i
        /// </summary>
        private static bool HasBytes(byte[] data, int i, int offset)
        {
            // Returns true when index i + offset exists, which means value bytes i+1 through
            // i+offset are all present: i = 10, offset 2 and length 13 give 12 < 13, which is
            // true, while a length of 12 gives false.
            return i + offset < data.Length;
        }

        /// <summary>
        /// Создает команду питания для устройства iFAN
        /// </summary>
        /// <returns>Полученная команда</returns>
        public string CreatePowerCommand()
        {
            return "";
        }
    }
}
