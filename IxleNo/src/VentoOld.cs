/*
 * Talks to one device family over a text-framed protocol. Outgoing commands are short strings: an
 * id character followed by a value character. SendMessage frames them for UDP, and
 * GenerateMessageTCP packs them into bytes for TCP. For incoming packets, ReceiveParametrs picks a
 * route by the device's ProtocolType. Local packets pass a header check and are then parsed whole,
 * while cloud packets lose their first 17 bytes before parsing. Data_processing then walks the
 * id/value pairs and writes each value into an IVentoOld. Two static instances hold a broadcast
 * target and a default address, and each address can be overridden by an environment variable.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    public class VentoOld : Vento, IVentoOld
    {
        /// <summary>
        /// Gives the instance a new Device of its own rather than one passed in by the caller.
        /// </summary>
        public VentoOld()
        {
            CurrentDevice = new Device();
        }

        public VentoOld(IDevice device)
            : base(device)
        {
        }

        /// <summary>
        /// Filled by Data_processing from id 0x08.
        /// </summary>
        public byte Current_Humidity { get; set; }

        /// <summary>
        /// Filled by Data_processing from id 0x11, read as a 3-byte count of seconds.
        /// </summary>
        public TimeSpan Setting_Timer_after_reacting_any_sensor { get; set; }

        /// <summary>
        /// Frames data with the mobile prefix and CR LF and casts each char to one byte, keeping
        /// its low 8 bits, so value characters up to 0xFF pass through unchanged. It then sends the
        /// bytes to device.Ip on remotePort. It returns true only when the count of bytes sent
        /// equals the frame length.
        /// </summary>
        public override bool SendMessage(UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device)
        {
            var datapaket = DataPaket(Sender.mobile, data);
            var send_bytes = new byte[datapaket.Length];
            for (var i = 0; i < datapaket.Length; i++)
            {
                send_bytes[i] = (byte)datapaket[i];
            }

            var senderUdpData = UDPClient.Send(send_bytes, datapaket.Length, device.Ip, remotePort);
            return senderUdpData == datapaket.Length;
        }

        /// <summary>
        /// The member name itself, for example "mobile", is written as text in front of the payload
        /// by DataPaket.
        /// </summary>
        public enum Sender
        { mobile, master, slave }

        /// <summary>
        /// For example, DataPaket(Sender.mobile, "\x03\x01") gives "mobile", then those two chars,
        /// then CR LF.
        /// </summary>
        public static string DataPaket(Sender sender, string data)
        {
            string result = sender.ToString() + data + "\r\n";
            return result;
        }


        /// <summary>
        /// A protocolType of 3 selects the cloud check, which also matches the leading id against
        /// ventilator.Id. Any other value uses the local header check.
        /// </summary>
        public override bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType)
        {
            if (protocolType == 3)
                return CheckStartProtocolBGCPoldCloud(data, ventilator.Id);
            else
                return CheckStartProtocolBGCPoldLocal(data);
        }

        /// <summary>
        /// Expected layout: bytes 0 to 15 hold the device id as UTF-8, bytes 16 to 22 hold a fixed
        /// seven-byte marker, and the last two bytes are CR LF. The 23-byte minimum guarantees that
        /// indexes 0 to 22 exist before they are read.
        /// </summary>
        private bool CheckStartProtocolBGCPoldCloud(byte[] data, string id)
        {
            bool result = false;

            if (data == null || data.Length < 23)
                return result;

            byte[] byteId = new byte[16];
            Array.Copy(data, byteId, 16);
            string stringId = Encoding.UTF8.GetString(byteId);

            if (data[16] == 0x2f && data[17] == 0x6d && data[18] == 0x61 && data[19] == 0x73 && data[20] == 0x74 && data[21] == 0x65 && data[22] == 0x72 && data[data.Length - 2] == 0x0d && data[data.Length - 1] == 0x0a && stringId == id)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The frame must begin with a fixed six-byte header, and nothing after it, including any
        /// trailing CR LF, is checked. A null array or one shorter than 6 bytes gives false.
        /// </summary>
        public static bool CheckStartProtocolBGCPoldLocal(byte[] data)
        {
            bool result = false;
            if (data == null || data.Length < 6)
                return result;

            if (data[0] == 0x6d && data[1] == 0x61 && data[2] == 0x73 && data[3] == 0x74 && data[4] == 0x65 && data[5] == 0x72)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Parsing starts at offset 6, just past the header that CheckStartProtocolBGCPoldLocal
        /// requires. Byte 2 names the link: 2 marks UDP as alive and resets PingUDP, and 3 does the
        /// same for TCP. Any frame of at least 3 bytes sets Connection.
        /// </summary>
        public static void Data_processing(byte[] str_receive_wi_fi, IVentoOld device)
        {
            int i = 6;
            var size = str_receive_wi_fi.Length;

            // A frame shorter than 3 bytes changes nothing on the device, not even Connection.
            if (size < 3)
                return;

            device.Connection = true;

            if (str_receive_wi_fi[2] == 2)
            {
                device.UdpConnection = true;
                device.PingUDP = 0;
            }
            else if (str_receive_wi_fi[2] == 3)
            {
                device.TcpConnection = true;
                device.PingTCP = 0;
            }

            // A device whose Ip equals the broadcast instance's Ip is moved into the VentoOld
            // group and type. The group check makes this happen only when the group differs.
            if (device.Ip == BroadCastVentoOld.Ip && device.Group != AddedDevice.Groups.VentoOldGroup)
            {
                device.Group = AddedDevice.Groups.VentoOldGroup;
                device.DeviceType = Device.TypeDevice.VentoOld;
            }

            // Reads one id/value pair per step, up to the closing CR LF. A trailing id that has no
            // value byte is dropped.
            while (i + 1 < size - 2)
            {
                // An id not listed here is skipped together with its value byte, because i always
                // moves on by 2 below.
                switch (str_receive_wi_fi[i])
                {
                    case 0x03:
                        device.P_POWER = str_receive_wi_fi[i + 1];
                        break;
                    case 0x09:
                        device.P_TIMER = str_receive_wi_fi[i + 1];
                        break;
                    case 0x0c:
                        device.P_ALARM = str_receive_wi_fi[i + 1];
                        break;
              
                    case 0x0d:
                        device.P_CurBoostSWITCH = str_receive_wi_fi[i + 1];
                        break;
                    case 0x1A:
                        device.P_Reacting10V_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    case 0x04:
                        // A received mode of 4 is stored as 0xFF, the same value
                        // CreateSpeedModeCommand treats as manual speed.
                        if (str_receive_wi_fi[i + 1] == 0x04)
                            device.P_SPEED_MODE = 0xFF;
                        else
                            device.P_SPEED_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 0x05:
                        // Skipped while SkipModule reports the ManualSpeed parameter. Raw values
                        // up to 22 are stored as 9, and larger ones go through
                        // CheckManualSpeedInPercentage.
                        if (!device.SkipModule.Check(((byte)ParametrNumberInDevice.ManualSpeed)))
                        {
                            if (str_receive_wi_fi[i + 1] <= 22)
                                device.P_ManualSPEED = 9;
                            else
                                device.P_ManualSPEED = CheckManualSpeedInPercentage(str_receive_wi_fi[i + 1]);
                        }
                        break;
                    case 0x06:
                        device.P_DIRECTION_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 0x08:
                        device.Current_Humidity = str_receive_wi_fi[i + 1];
                        break;
                    case 0x0e:
                        // This id carries a 3-byte big-endian count of seconds. For example, 00 0E
                        // 10 is 3600, which is one hour. Moving i forward by 2 here, plus the
                        // usual 2 at the end of the loop, skips the id and all three bytes, also
                        // while SkipModule holds the value.
                        if (i + 3 < size && !device.SkipModule.Check(((byte)ParametrNumberInDevice.CurTIMER_TIME)))
                        {
                            int t2 = (str_receive_wi_fi[i + 1] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 3];
                            device.P_CurTIMER_TIME = TimeSpan.FromSeconds(t2);
                            i = i + 2;
                        }
                        else if (i + 3 < size)
                            i = i + 2;
                        break;
                    case 0x0f:
                        // Reads the same 3-byte seconds layout as id 0x0e, here for the night
                        // timer. When fewer than three bytes follow the id, neither branch runs
                        // and the loop moves on by only the usual 2.
                        if (i + 3 < size && !device.SkipModule.Check(((ushort)ParametrNumberInDevice.SetNightTHRESHOLD)))
                        {
                            int endtime1 = (str_receive_wi_fi[i + 1] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 3];
                            device.P_SetNightTIMER = TimeSpan.FromSeconds(endtime1);
                            i = i + 2;
                        }
                        else if (i + 3 < size)
                            i = i + 2;
                        break;
                    case 0x10:

                        // Reads the same 3-byte seconds layout as id 0x0e, stored as the party
                        // timer.
                        if (i + 3 < size && !device.SkipModule.Check(((ushort)ParametrNumberInDevice.SetPartyTIMER)))
                        {
                            int endtime2 = (str_receive_wi_fi[i + 1] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 3];
                            device.P_SetPartyTIMER = TimeSpan.FromSeconds(endtime2);
                            i = i + 2;
                        }
                        else if (i + 3 < size)
                            i = i + 2;
                        break;

                    case 0x11:
                        // Reads the same 3-byte seconds layout, stored in
                        // Setting_Timer_after_reacting_any_sensor.
                        if (i + 3 < size && !device.SkipModule.Check(((byte)ParametrNumberInDevice.TIMER_MAX_AFTER_ALARM)))
                        {
                            int tar = (str_receive_wi_fi[i + 1] << 16) | (str_receive_wi_fi[i + 2] << 8) | str_receive_wi_fi[i + 3];
                            device.Setting_Timer_after_reacting_any_sensor = TimeSpan.FromSeconds(tar);
                            i = i + 2;
                        }
                        else if (i + 3 < size)
                            i = i + 2;
                        break;
                    case 0x12:
                        device.P_StateFILTER = str_receive_wi_fi[i + 1];
                        break;
                    case 0x13:
                        device.P_ReactingHUMIDITY = str_receive_wi_fi[i + 1];
                        break;
                    case 0x14:
                        device.P_BOOST_MODE = str_receive_wi_fi[i + 1];
                        break;
                    case 0x15:
                        device.P_IntRH_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 0x16:
                        device.P_BoostSWITCH_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 0x17:
                        device.P_10V_SENSOR_CTRL = str_receive_wi_fi[i + 1];
                        break;

                    case 0x19:
                        device.P_Set10V_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    case 0x1F:
                        device.P_CLOUD_CTRL = str_receive_wi_fi[i + 1];
                        break;
                    case 0x25:
                        device.P_Cur10V_SENSOR = str_receive_wi_fi[i + 1];
                        break;
                    // Stores the byte as is, with none of the threshold or SkipModule handling
                    // that id 0x05 applies. If both ids appear in one frame, the later one wins.
                    case 0x0a:
                        device.P_ManualSPEED = str_receive_wi_fi[i + 1];
                        break;
                    case 0x0b:
                        device.P_SetRH = str_receive_wi_fi[i + 1];
                        break;
                }

                // Steps past the id and its one value byte. The multi-byte cases add their extra 2
                // above.
                i = i + 2;
            }
        }

        /// <summary>
        /// For local devices, the whole buffer, header included, is parsed only if the device's
        /// start check passes. For cloud devices, the first 17 bytes are dropped without any start
        /// check. For example, a 30-byte packet leaves 13 bytes, which Data_processing reads from
        /// index 6 on. Any other ProtocolType is ignored.
        /// </summary>
        public static void ReceiveParametrs(byte[] data, IVentoOld ventilator)
        {
            if (ventilator.ProtocolType == (byte)IxleNo.ProtocolType.BGCPold)
            {
                if (ventilator.CheckStartProtocol(data, ventilator, ((byte)IxleNo.ProtocolType.BGCPold)))
                    Data_processing(data, ventilator); 
            }
            else if (ventilator.ProtocolType == (byte)IxleNo.ProtocolType.BGCPold_Cloud)
            {
                // A packet of exactly 17 bytes leaves an empty array, and Data_processing returns
                // from it at once because its size is below 3.
                if (data == null || data.Length < 17)
                    return;

                var prm = new byte[data.Length - 17];
                Array.Copy(data, 17, prm, 0, prm.Length);
                Data_processing(prm, ventilator);
            }
        }


        /// <summary>
        /// Builds BGCPold.StartForTCP, then "SN=", then the device id, then "/cloud_mobile", then
        /// data, and casts each char to a byte. Unlike SendMessage, it appends no CR LF and sends
        /// nothing itself.
        /// </summary>
        public override byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device)
        {
            var endString = "/cloud_mobile" + data;
            var correctString = BGCPold.StartForTCP + "SN=" + device.Id + endString; 
            var send_bytes = new byte[correctString.Length];
            for (var i = 0; i < correctString.Length; i++)
            {
                send_bytes[i] = (byte)correctString[i];
            }

            return send_bytes;
        }

        /// <summary>
        /// Sends id 0x03 with the opposite of the current P_POWER: 1 gives value 0, and any other
        /// value gives 1.
        /// </summary>
        public override string CreatePowerCommand()
        {
            return char.ConvertFromUtf32(0x03) + (P_POWER == 1 ? (char)0 : (char)1).ToString();
        }

        /// <summary>
        /// A mode of 0xFF sends id 0x05 with the manual speed raised to at least 9 and passed
        /// through CheckManualSpeedInPercentage, so P_ManualSPEED 5 is sent as the conversion of 9.
        /// Any other mode is sent as id 0x04 with the byte unchanged.
        /// </summary>
        public override string CreateSpeedModeCommand(byte nextSpeedMode)
        {
            if (nextSpeedMode == 0xFF)
                return char.ConvertFromUtf32(0x05) + ((char)CheckManualSpeedInPercentage(P_ManualSPEED <= 9 ? (byte)9 : (byte)P_ManualSPEED)).ToString();

            return char.ConvertFromUtf32(0x04) + ((char)nextSpeedMode).ToString();
        }

        public override void GetStandartDevice(IDevice device)
        {
        }

        public override void ChangeParametrsValue(IDevice device, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
        }

        /// <summary>
        /// True when the type is in AddedDevice.VentoOldGroup.
        /// </summary>
        public override bool CheckGroupContains(Device.TypeDevice type)
        {
            return AddedDevice.VentoOldGroup.Contains(type);
        }

        /// <summary>
        /// Unless the environment variable is set, the address is the limited broadcast address.
        /// Data_processing compares device IPs with this instance's Ip when it regroups devices.
        /// </summary>
        public static VentoOld BroadCastVentoOld = new VentoOld(new Device())
        {
            Name = "BroadCast VentoOld",
            Group = AddedDevice.Groups.VentoOldGroup,
            DeviceType = Device.TypeDevice.VentoOld,
            Ip = Environment.GetEnvironmentVariable("IXLENO_VENTOOLD_BROADCAST_IP") ?? "255.255.255.255",
            ProtocolType = ((byte)IxleNo.ProtocolType.BGCPold),
        };

        /// <summary>
        /// The default address can be overridden through its own environment variable.
        /// </summary>
        public static VentoOld StandartVentoOld = new VentoOld(new Device())
        {
            Name = "Standart VentoOld",
            Group = AddedDevice.Groups.VentoOldGroup,
            DeviceType = Device.TypeDevice.VentoOld,
            Ip = Environment.GetEnvironmentVariable("IXLENO_VENTOOLD_DEFAULT_IP") ?? "192.168.1.4",
            ProtocolType = ((byte)IxleNo.ProtocolType.BGCPold),
        };
    }
}
