/*
 * Represents one networked device and builds, sends and parses its packets. Outgoing packets are
 * assembled by DataPaket or DataPaketUnicode from a start marker, protocol byte, length-prefixed
 * ID and password, function byte, data and a two-byte sum, then sent over a UdpClient or returned
 * for TCP with an extra prefix. Incoming packets pass through ReceiveParametrs, which checks start
 * bytes and sum (and for TCP the password) before Data_processing walks the parameter stream and
 * writes connection flags, type, ID, password and cloud setting onto the IDevice. Parameters to
 * skip are delegated to a ParametrSkipModule.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace IxleNo
{
    [Serializable]
    public class Device : IDevice, ParametrInterfaces.ParametrInterfaceCreator.IP_RTC_TIME, ParametrInterfaces.ParametrInterfaceCreator.IP_RTC_CALENDAR, IParametrsSkipModule<IParametr>
    {
        public bool UdpConnection { get; set; }

        /// <summary>
        /// Created in the constructor; Add, Remove and Check forward to it.
        /// </summary>
        public ParametrSkipModule SkipModule { get;  }
        public enum TypeDevice : int
        {
            NoCheckDevice = 0,
            SkyNetLarge = 1,
            Micra = 2,
            Vento = 3,
            Vento_Expert_Duo = 4,
            Vento_Expert_A30 = 5,
            iFan = 6,
            Touch_panel = 7,
            MX_A_DC = 8,
            SkyNet_Large_Test = 9,
            SkyNet_Small = 10,
            SkyNet_Small_Test = 11,
            SkyNet_Large_Test_PCB = 12,
            BODO = 13,
            TwinFresh_Style = 14,
            TwinFresh_Comfo = 15,
            VentoOld = 16,
            Breezy_160 = 17,
            Breezy_160_White = 19,
            Breezy_ECO_160 = 20,
            Breezy_ECO_160_White = 21,
            Breezy_2000 = 22,
            Breezy_200_White = 23,
            Breezy_ECO_200 = 24,
            Breezy_ECO_200_White = 25,
            TwinFresh_Atmo = 26,
            TwinFresh_Atmo_100 = 27,
            TwinFresh_Atmo_160 = 28,
            Smart = 29,
            iV_800C = 30,
            fantester = 31,
            iFAN_S = 32,
            iFAN04 = 33,
            iFAN06 = 34,
            VM3 = 35,
            N1Dv2 = 36,
            NanoDv2 = 37,
            VentsBreezywithControl = 38,
            VentsBreezywithoutControl = 39,
            VentsBreezy2withControl = 40,
            VentsBreezy2withoutControl = 41,
            ZventBreezyProKitchen = 42,
            ZventBreezeProWithReCarbonate = 43,
            ZventEcoEl = 44,
            ZventEcoElHydro = 45,
            VentoGlancePlus = 46,
            DD_120 = 47,
            DD_120_v3 = 48,
            ECO24A = 49,
            ECO35A = 50,
            MODEL_DECO_WPH = 51,
            MODEL_DECO_2_0 = 52,
            MODEL_SMART_WPH = 53,
            MODEL_SMART_2_0 = 54,
            GVU = 55,
            GVU_2023 = 56,
            KIV250 = 57,
            VT400 = 58,
            HRW_T_1K = 59,
            MX_A_W = 60,
            Wol = 61,
            WallBoksV_15 = 62,
            TOP = 63,
            TAXO = 64,
            Sage = 65,
            Fresh = 66,
            ChinaPlastic = 67,
            KITCHENDEVICE = 68,
        }

        public AddedDevice.Groups Group { get; set; }

        /// <summary>
        /// Shared static instances; Ip comes from the named environment variable when set,
        /// otherwise from the built-in fallback.
        /// </summary>
        public static Device BroadCastDevice = new Device() { 
            Name = "BroadCast Device",
            Ip = Environment.GetEnvironmentVariable("IXLENO_BROADCAST_IP") ?? "255.255.255.255",
            Id = "DEFAULT_DEVICEID",
            DevicePWD = "1111",
            ProtocolType = 2,
        };
        public static Device StandartDevice = new Device()
        {
            Name = "Standart Device",
            Ip = Environment.GetEnvironmentVariable("IXLENO_SETUP_DEVICE_IP") ?? "192.168.4.1",
            Id = "DEFAULT_DEVICEID",
            DevicePWD = "1111",
            ProtocolType = 2,
        };

        #region Events
        public enum TypeUpdates:int
        {
            NoChecked = 0,
            Success = 1,
            Remove = 2,
            Update = 3,
            Added = 4,
            AddLocal = 5,
            Edit = 6,
            Global = 7,
        }
        /// <summary>
        /// Allocates the skip module and both parameter lists, so members using them see non-null
        /// values unless replaced through the setters.
        /// </summary>
        public Device()
        {
            SkipModule = new ParametrSkipModule();
            NotWorkedParametrs = new List<ushort>();
            SkipedParametrs = new List<ushort>();
        }

        public bool MaskedIP { get; set; }

        /// <summary>
        /// Raised with the encoded bytes; the flag is true from SendMessage and false from
        /// GenerateMessageTCP.
        /// </summary>
        public event Action<byte[], bool> SendedPaket;
        #endregion

        #region Protocol
        public string Name { get; set; } = "";
        public string Id { get; set; } = "";
        public string Ip { get; set; } = "";
        public string DevicePWD { get; set; } = "";
        public TypeDevice DeviceType { get; set; }
        public byte ProtocolType { get; set; }
        #endregion
        #region Ping
        public int CountNotWorkedParametrsInLastPaket { get; set; } = -1;
        public List<ushort> NotWorkedParametrs { get; set; }
        public bool Flag_check_Click { get; set; } = false;
        public bool Flag_search_Device { get; set; }
        public bool Connection { get; set; } = false;
        public int Ping { get; set; } = 10;

        #endregion

        #region INTERFACES
        public byte P_CLOUD_CTRL { get; set; } = 0;
        public bool CloudNotSupport { get; set; } = false;
        public (byte, byte, DateTime) P_VerMAIN_FMW { get; set; }
        public (byte, byte, DateTime) P_VerPanel_FMW { get; set; }
        public byte P_ALARM { get; set; }
        #region WIFI
        public byte P_WIFI_MODE { get; set; }
        public string P_WIFI_SSID { get; set; } = "";
        public string P_WIFI_PWD { get; set; } = "";
        public byte P_WIFI_SECURITY { get; set; }
        public byte P_WIFI_CHANNEL { get; set; }
        public byte P_WIFI_DHCP { get; set; }
        public string P_SetWIFI_IP { get; set; }
        public string P_WIFI_SubnetMASK { get; set; }
        public string P_WIFI_GATEWAY { get; set; }
        public string P_WIFI_DNS { get; set; }
        #endregion
        public TimeSpan P_RTC_TIME { get; set; }
        public DateTime P_RTC_CALENDAR { get; set; } 

        #endregion
        public byte[] LastReceiveParametrs { get; set; }
        public List<ushort> SkipedParametrs { get; set; }
        public bool PWD_NOT_TRUE { get; set; } = false;
        public TypeUpdates UpdateType { get; set; } = TypeUpdates.NoChecked;
        /// <summary>
        /// Overwrites the given device, not this one, with fixed status, firmware and Wi-Fi
        /// password values and a clock taken from local time.
        /// </summary>
        public virtual void GetStandartDevice(IDevice device) 
        {
            device.P_ALARM = 2;
            device.CloudNotSupport = true;
            device.Connection = true;
            device.P_RTC_CALENDAR = DateTime.Now;
            device.P_RTC_TIME = DateTime.Now.TimeOfDay;
            device.P_VerMAIN_FMW = (1,3,new DateTime(2020,1,5));
            device.P_WIFI_PWD = "11111111";
        }
        #region Parametrs
        public bool IsDemo { get; set; }
        public int PingUDP { get; set; } = 10;
        public int PingTCP { get; set; } = 20;
        public byte[] LastSendParametrs { get; set; }
        public bool TcpConnection { get; set; }
        /// <summary>
        /// Sends the search request six times to BroadCastDevice with a one-second pause, so it
        /// blocks about six seconds and returns only the last send's result.
        /// </summary>
        public bool SendSearchDevice(UdpClient UDPClient, int remotePort)
        {

            var Ans = false;
            for (int i = 0; i < 6; i++)
            {
                var str = "¹|";
                Ans = SendMessage(UDPClient, str, 0x01, remotePort,BroadCastDevice);
                Thread.Sleep(1000);
            }
            return Ans;
        }
        /// <summary>
        /// Converts each char of the DataPaket string to a byte by keeping its low 8 bits, so
        /// characters above 255 are truncated; returns true when UdpClient.Send reports the whole
        /// array sent.
        /// </summary>
        public virtual bool SendMessage(UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device)
        {
            string str = DataPaket(device.Id, device.DevicePWD, protocol_Function, data, device.ProtocolType);
            byte[] BytesData = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                BytesData[i] = (byte)str[i];
            }
            var sent = UDPClient.Send(BytesData, str.Length, device.Ip, remotePort);
            SendedPaket?.Invoke(BytesData, true);
            return sent == str.Length;
        }
        /// <summary>
        /// Получения масиса байт пакета с строки
        /// </summary>
        /// <param name="data">Передаваемая строка</param>
        /// <param name="device">Устройство</param>
        /// <param name="protocol_Function">Функция</param>
        /// <returns></returns>
        public static byte[] GetMessageWhithStringOnBytes(string data, IDevice device, byte protocol_Function)
        {
            // Same encoding as SendMessage, but returns the bytes without sending or raising
            // SendedPaket.
            string str = DataPaket(device.Id, device.DevicePWD, protocol_Function, data, device.ProtocolType);
            byte[] BytesData = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                BytesData[i] = (byte)str[i];
            }
            return BytesData;
        }
        /// <summary>
        /// Отправка сообщения через UDP
        /// </summary>
        /// <param name="UDPClient"></param>
        /// <param name="data"></param>
        /// <param name="protocol_Function"></param>
        /// <param name="remotePort"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public static bool SendMessageUnicode(UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device)
        {
            // Bytes come straight from DataPaketUnicode's buffer, and no SendedPaket event is
            // raised.
            byte[] BytesData = DataPaketUnicode(device.Id, device.DevicePWD, protocol_Function, data, device.ProtocolType);
            return UDPClient.Send(BytesData, BytesData.Length, device.Ip, remotePort) == BytesData.Length;
        }
        /// <summary>
        /// Метод для формирования пакета для TCP
        /// </summary>
        public virtual byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device)
        {
            // The protocol byte is forced to 0x03 whatever device.ProtocolType holds, and
            // BGCP.StartForTCP is put in front of the packet.
            string str = BGCP.StartForTCP + DataPaket(device.Id, device.DevicePWD, protocol_Function, data, 0x03);
            byte[] BytesData = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                BytesData[i] = (byte)str[i];
            }
            SendedPaket?.Invoke(BytesData, false);
            return BytesData;
        } 
        #endregion


        #region Receive

        #region 2
        public static void ReceiveParametrs(byte[] data, IDevice device)
        {
            // Byte 2 carries the protocol type; short arrays and any value other than 0x02 or 0x03
            // are ignored.
            if (data == null || data.Length < 4)
            {
                return;
            }
            if (data[2] == 0x02)//UDP
            {
                if (CheckStartProtocolBGCP(data))
                {
                    Data_processing(data, device);
                }
            }
            else if (data[2] == 0x03)//TCP
            {
                // TCP packets must also carry this device's password, compared before the checksum
                // is checked.
                if (Take_PWD(data) == device.DevicePWD)
                {
                    if (CheckStartProtocolBGCP(data))
                    {
                        Data_processing(data, device);
                    }
                    else
                    {
                        return;
                    }
                }
            }


        }

        public static string Take_PWD(byte[] input_mas)
        {
            string PWD_Str = "";
            // Reads a length byte at fixed offset 20 and up to that many characters after it,
            // stopping at the array end; in the layout DataPaket builds, that offset is the
            // password length only for a 16-character ID (4 + 16).
            if (input_mas == null || input_mas.Length <= 20)
            {
                return PWD_Str;
            }
            for (int i = 21; i < input_mas[20] + 21 && i < input_mas.Length; i++)
            {
                PWD_Str += (char)input_mas[i];
            }
            return PWD_Str;
        }
        public static void Data_processing(byte[] str_receive_wi_fi, IDevice device)
        {
            int sum_BC;
            ushort parametr;
            int length;
            int BC_H=0;
            byte type = 1;

            if (str_receive_wi_fi == null || str_receive_wi_fi.Length < 4)
            {
                return;
            }
            //Пропуск ID
            sum_BC = 4 + str_receive_wi_fi[3];
            // Byte 3 is the ID length, so 4 plus it points at the password length byte; e.g. a
            // 5-character ID gives index 9.
            if (sum_BC >= str_receive_wi_fi.Length)
            {
                return;
            }
            //Пропуск пароля
            sum_BC = sum_BC + 1 + str_receive_wi_fi[sum_BC];

            // Parsing stops before the last three bytes, keeping the trailing two-byte sum out of
            // the parameter stream.
            int sum_BC_max = str_receive_wi_fi.Length - 3;//Максимальный выход, для того чтобы не выйти с массива т.к. могут быть данные последнего парарметра либо снифера
            //Цикл для парсинга мноих параметров в пакете


            while (sum_BC<sum_BC_max)
            {
                // Each pass handles at most one prefix byte and then one parameter; length falls
                // back to 1 unless a 254 prefix sets it, while BC_H keeps its value across
                // parameters until another 255 byte.
                length = 1;

                switch (str_receive_wi_fi[sum_BC])
                {
                    default:
                        // The first byte reached, or any byte after a 252 prefix, is a result
                        // code; codes other than 6 and 7 stop parsing.
                        if (type == 1 || str_receive_wi_fi[sum_BC] == 252)
                        {
                            if (str_receive_wi_fi[sum_BC] == 252)
                            {
                                sum_BC++;
                            }
                            type = 0;
                            byte data_H_byte = str_receive_wi_fi[sum_BC];

                            switch (data_H_byte)//Смотрим что нам пришло, все ли прошло успешно
                            {
                                case 6://Если все нормально
                                    {
                                        if (str_receive_wi_fi[2]==0x02)
                                        {
                                            device.UdpConnection = true;
                                            device.PingUDP = 0;
                                        }
                                        else if (str_receive_wi_fi[2]==0x03)
                                        {
                                            device.TcpConnection = true;
                                            device.PingTCP = 0;
                                        }
                                        device.PWD_NOT_TRUE = false;
                                        device.Connection = true;//выставляем флаг подключения
                                        break;
                                    }
                                case 7://Если неверный пароль
                                    {
                                        if (str_receive_wi_fi[2]==0x02)
                                        {
                                            device.UdpConnection = true;
                                            device.PingUDP = 0;
                                        }
                                        else if (str_receive_wi_fi[2]==0x03)
                                        {
                                            device.TcpConnection = true;
                                            device.PingTCP = 0;
                                        }
                                        // Both codes count as a reply, so Connection is set even
                                        // when the password is rejected.
                                        device.PWD_NOT_TRUE = true;
                                        device.Connection = true;//выставляем флаг подключения
                                        break;
                                    }
                                default:
                                    return;
                            }
                            // The byte after the code is read as a parameter number in this same
                            // pass.
                            sum_BC++;
                        }
                        else if (str_receive_wi_fi[sum_BC] == 255)
                        {
                            sum_BC++;
                            BC_H = str_receive_wi_fi[sum_BC];
                            sum_BC++;
                        }
                        else if (str_receive_wi_fi[sum_BC] == 254)
                        {
                            sum_BC++;
                            length = str_receive_wi_fi[sum_BC];
                            sum_BC++;
                        }
                        else if (str_receive_wi_fi[sum_BC] == 253)
                        {
                            sum_BC++;
                            // A 253 prefix names a parameter with no value bytes; it is read and
                            // skipped, moving on two bytes, and continue bypasses the value
                            // handling below.
                            parametr = (ushort)((BC_H << 8) | str_receive_wi_fi[sum_BC]);
                            switch (parametr)
                            {
                                case 0x0F: //PING PARAMETR
                                    break;
                                default:
                                    break;
                            }
                            sum_BC++;
                            continue;
                        }

                        int sum_BC2 = 1 + length;
                        // Stops when the value would reach past the array; e.g. a 254 prefix
                        // setting length 3 before parameter 0x7C makes the ID the three bytes
                        // after 0x7C, and sum_BC then moves 4 past the parameter byte.
                        if (sum_BC + length >= str_receive_wi_fi.Length)
                        {
                            return;
                        }
                        parametr = (ushort)((BC_H << 8) | str_receive_wi_fi[sum_BC]);

                        
                        switch (parametr)
                        {
                            case 0xb9://Получение типа устройства
                                if (sum_BC + 2 >= str_receive_wi_fi.Length)
                                {
                                    break;
                                }
                                int typeCode = str_receive_wi_fi[sum_BC + 1] | (str_receive_wi_fi[sum_BC + 2] >> 8);
                                device.DeviceType = (TypeDevice)typeCode;
                                // The group is recomputed from the new type through
                                // AddedDevice.CheckGroup.
                                device.Group = AddedDevice.CheckGroup(device.DeviceType);
                                break;
                            case 0x7C: // ID устройства
                                string str = "";
                                // ID and password take exactly length bytes, one char per byte.
                                for (int i = sum_BC + 1; i < sum_BC + length + 1; i++)
                                {
                                    str += (char)str_receive_wi_fi[i];
                                }
                                device.Id = str;
                                break;

                            case 0x7D: // пароль
                                string str1 = "";
                                for (int i = sum_BC + 1; i < sum_BC + length + 1; i++)
                                {
                                    str1 += (char)str_receive_wi_fi[i];
                                }
                                device.DevicePWD = str1;
                                break;
                            case 0x85://Облачное управление
                                if (device.P_CLOUD_CTRL == 1)
                                {
                                    // The cloud control setting is the single byte after the
                                    // parameter number.
                                    device.P_CLOUD_CTRL = str_receive_wi_fi[sum_BC + 1];
                                }
                                else
                                {
                                    device.P_CLOUD_CTRL = str_receive_wi_fi[sum_BC + 1];
                                }

                                break;
                            default:
                                break;
                        }
                        sum_BC = sum_BC + sum_BC2;
                        break;
                }
            }
        }

        // Расчет конрольной суммы 2 массива
        protected static byte[] Chksum_Byte(byte[] data_mas, out byte Chksum_L, out byte Chksum_H)
        {
            byte[] data_checked_mas;
            // Sums bytes from index 2 up to, not including, the last two, skipping the two start
            // bytes and the two checksum slots; arrays shorter than 4 give a negative size.
            data_checked_mas = new byte[data_mas.Length - 4];
            ushort Sum_Data;//Контрольная сумма

            for (int i = 0; i < data_mas.Length - 4; i++)//Создаем массив для проверки
            {
                data_checked_mas[i] = data_mas[i + 2];
            }
            Sum_Data = 0;
            for (int i = 0; i < data_checked_mas.Length; i++)//Считаем массив байт который проверяем, без конрольной суммы
            {
                Sum_Data = (ushort)(Sum_Data + data_checked_mas[i]);
            }

            // Chksum_H receives the low byte of the 16-bit sum and Chksum_L the high byte; e.g. a
            // sum of 0x0312 gives Chksum_H 0x12 and Chksum_L 0x03.
            Chksum_H = (byte)Sum_Data;
            Chksum_L = (byte)(Sum_Data >> 8);
            return data_checked_mas;
        }

        public static bool CheckStartProtocolBGCP(byte[] data)
        {
            bool res = false;
            if (data == null || data.Length < 4)
            {
                return res;
            }
            byte byte_L, byte_H;
            Chksum_Byte(data, out byte_L, out byte_H);
            // A valid packet starts with two 253 bytes and ends with the low byte of the sum
            // followed by the high byte, as DataPaketUnicode writes and Chksum_String appends.
            if (data[0] == 253 && data[1] == 253 && data[data.Length - 1] == byte_L && data[data.Length - 2] == byte_H)
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Builds a length-prefixed parameter: marker, value length as one char, parameter number
        /// as one char, then the value; once encoded to bytes only the low 8 bits of the number
        /// remain.
        /// </summary>
        public static string GetLongParametr(ushort parametr, string value)
        {
            var str = "þ" + ((char)value.Length).ToString() + ((char)parametr).ToString() + value;
            return str;
        }
        #endregion

        #region 3
        /// <summary>
        /// Проверка прихода пакета для парсинга
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ventilator"></param>
        /// <param name="protocolType"></param>
        /// <returns></returns>
        public virtual bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType)
        {
            bool res = false;
            if (data == null || data.Length < 4)
            {
                return res;
            }
            byte byte_L, byte_H;
            Chksum_Byte(data, out byte_L, out byte_H);
            if (data[0] == 253 &&
                data[1] == 253 &&
                data[data.Length - 1] == byte_L &&
                data[data.Length - 2] == byte_H)
            {

                // An ID match is required unless this device's Id equals StandartDevice.Id, in
                // which case any incoming ID is accepted.
                if (Take_Id(data) == ventilator.Id || ventilator.Id == Device.StandartDevice.Id)
                {
                    res = true;
                }
            }
            return res;


        }
        public static string Take_Id(byte[] input_mas)
        {
            string output_mas = "";
            if (input_mas == null || input_mas.Length < 4)
            {
                return output_mas;
            }
            // Byte 3 gives the ID length, and characters follow from index 4, cut short at the end
            // of the array.
            for (int i = 0; i < input_mas[3] && i + 4 < input_mas.Length; i++)
            {
                output_mas += (char)input_mas[i + 4];
            }
            return output_mas;
        }
        public virtual void AddNotWorkedParametrs(ushort parametr)
        {
            // Duplicates are kept; RemoveNotWorkedParametrs drops only the first occurrence.
            NotWorkedParametrs.Add(parametr);
        }
        public void RemoveNotWorkedParametrs(ushort parametr)
        {
            NotWorkedParametrs.Remove(parametr);
        }
        #endregion

        #endregion
        /// <summary>
        /// Returns the skip module's list after the change, so callers see the current set.
        /// </summary>
        public List<IParametr> Add(IParametr parametr)
        {
            SkipModule?.Add(parametr);
            return SkipModule.List;
        }

        public List<IParametr> Remove(IParametr parametr)
        {
            SkipModule?.Remove(parametr);
            return SkipModule.List;
        }

        public bool Check(object parametr)
        {
            return SkipModule.Check(parametr);
        }
        #region Pakets

        public static byte[] DataPaketUnicode(string id, string pwd, byte func, string data, byte ProtocolType)
        {
            int index = 0;
            byte byte_L = 0;
            byte byte_H = 0;

            // Fixed 254-byte buffer; a longer packet throws IndexOutOfRangeException while
            // writing.
            byte[] bytes = new byte[254];//out paket
            bytes[index++] = 253;//START
            bytes[index++] = 253;
            bytes[index++] = ProtocolType;//Протокол UDP или TCP

            // Lengths are stored as one byte, so an ID or password over 255 characters has its
            // length truncated; characters keep only their low 8 bits.
            bytes[index++] = (byte)id.Length;//ID DEVICE 
            for (int i = 0; i < id.Length; i++)
            {
                bytes[index] = (byte)id[i];
                index++;
            }

            bytes[index++] = (byte)pwd.Length;//PWD DEVICE
            for (int i = 0; i < pwd.Length; i++)
            {
                bytes[index] = (byte)pwd[i];
                index++;
            }

            bytes[index++] = func;//Function
            for (int i = 0; i < data.Length; i++)//Data
            {
                bytes[index] = (byte)data[i];
                index++;
            }

            // The sum runs over the whole buffer, but the unwritten tail and the checksum slots
            // are still zero, so only header and data contribute.
            Chksum_Byte(bytes, out byte_L, out byte_H);
            // Low byte first, high byte last, as CheckStartProtocolBGCP expects.
            bytes[index++] = byte_H;
            bytes[index++] = byte_L;

            // Copies only the written prefix, so the result has the exact packet length.
            byte[] ib = new byte[index];
            for (int i = 0; i < ib.Length; i++)
            {
                ib[i] = bytes[i];
            }

            return ib;
        }
        private byte[] GetBytesWithString(string str)
        {
            // Characters below 0x100 take one byte, others two in low-then-high order; the result
            // is always 65536 long with zeros after the written bytes, and more bytes than that
            // throws.
            byte[] bytes = new byte[65536];
            int i = 0;
            int s = 0;
            for (; i < str.Length; i++)
            {
                if (str[i] < 0x100)
                {
                    bytes[s++] = (byte)str[i];
                }
                else if (str[i] < 0x10000)
                {
                    bytes[s++] = (byte)str[i];
                    bytes[s++] = (byte)(str[i] >> 8 & 0xff);
                }
            }
            return bytes;
        }

        public static string DataPaket(string id, string pwd, byte func, string data, byte ProtocolType)
        {
            // The start marker is prepended only after the checksum, so it is not summed, matching
            // Chksum_Byte skipping the first two bytes.
            string start = "ýý";//START
            string str = ((char)ProtocolType).ToString() +//Протокол UDP или TCP
                (char)id.Length +//ID DEVICE 
                id +
                (char)pwd.Length + //PWD DEVICE
                pwd +
                (char)func;//Function
            for (int i = 0; i < data.Length; i++)//Data
            {
                // Data characters are appended unchanged; each later becomes one byte when the
                // caller keeps its low 8 bits.
                str += data[i];
            }
            str += Chksum_String(str);//Проверка ошибок   
            return start + str;
        }
        public static string Chksum_String(string data_mas)
        {
            ushort chksum_int;
            chksum_int = (ushort)0;
            for (int i = 0; i < data_mas.Length; i++)
            {
                // Each char contributes only its low byte and the 16-bit sum wraps on overflow;
                // the low byte is emitted first, then the high byte.
                chksum_int = (ushort)(chksum_int + (byte)data_mas[i]);
            }

            string chksum_str;
            chksum_str = (char)(byte)chksum_int + "";
            chksum_str += (char)(byte)(chksum_int >> 8);
            return chksum_str;
        }
        #endregion

        public static int CountByteStartPaket(IDevice device, IParametr parametr)
        {
            // Counts DataPaket's header characters: 4 for the two start chars, protocol byte and
            // ID length, plus the ID; then the password length byte and password; then 3 for the
            // function byte and two checksum chars. E.g. ID 8 and password 4 give 12, 17, 20, and
            // 22 when Page is nonzero.
            var count = 4 + device.Id.Length;//Длина полного запроса
            count = count + 1 + device.DevicePWD.Length;
            count = count + 1 + 2;
            if (parametr.Page != 0)
            {
                count = count + 2;
            }
            if (device.ProtocolType == 0x03)
            {
                // TCP packets also carry the BGCP.StartForTCP prefix that GenerateMessageTCP adds.
                count += BGCP.StartForTCP.Length;
            }
            return count;
        }
    }
}
