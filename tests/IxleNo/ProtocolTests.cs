/*
 * Checks the library's unit protocol without a real unit. A module initializer points the
 * library's fixed addresses at loopback. Tests then either capture what the library sends on a
 * loopback UDP listener and compare it byte for byte, or build reply frames with Reply, pass them
 * to a ReceiveParametrs method and check the model's properties. The ParametrList entries are
 * static and shared, so each command test first sets the entry's Device and then its Value.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using IxleNo;
using Xunit;

namespace Tests.IxleNo
{
    static class Settings
    {
        /// <summary>Every fixed address of the library points at this machine (an address set before is kept).</summary>
        [ModuleInitializer]
        internal static void LocalAddresses()
        {
            // The ?? keeps any value already set for a name, so only unset names fall back to
            // 127.0.0.1.
            foreach (var name in new[] { "IXLENO_BROADCAST_IP", "IXLENO_SETUP_DEVICE_IP", "IXLENO_VENTOOLD_BROADCAST_IP", "IXLENO_VENTOOLD_DEFAULT_IP" })
                Environment.SetEnvironmentVariable(name, Environment.GetEnvironmentVariable(name) ?? "127.0.0.1"); // the program's tests may choose another
        }
    }

    /// <summary>The unit protocol as the library speaks it: frames out, replies parsed into models.</summary>
    public class ProtocolTests
    {
        /// <summary>
        /// Sixteen characters, so Reply writes 0x10 as its length byte.
        /// </summary>
        const string Id = "0123456789ABCDEF";

        /// <summary>A unit's reply frame: FD FD 02 id pwd function data, sum low and high.</summary>
        static byte[] Reply(byte function, params int[] data)
        {
            // The 16 (Id.Length) and the 4 ("1111".Length) each come before the text they measure.
            // Every int is cast to byte, so data values above 255 would be cut to their low byte.
            var body = new[] { 2, Id.Length }.Concat(Id.Select(c => (int)c)).Concat(new[] { 4 }).Concat("1111".Select(c => (int)c))
                .Append(function).Concat(data).Select(b => (byte)b).ToArray();
            // The sum covers the body only, not the FD FD start, and is sent low byte first.
            int sum = body.Sum(b => b);
            return new byte[] { 0xFD, 0xFD }.Concat(body).Concat(new[] { (byte)sum, (byte)(sum >> 8) }).ToArray();
        }

        static byte[] Bytes(string s) => s.Select(c => (byte)c).ToArray();

        static (UdpClient Unit, int Port) Listener()
        {
            // Port 0 lets the system choose a free port. The 10 s timeout makes Receive throw
            // instead of hanging if nothing is sent.
            var unit = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            unit.Client.ReceiveTimeout = 10000;
            return (unit, ((IPEndPoint)unit.Client.LocalEndPoint).Port);
        }

        [Fact]
        public void Discovery_SendsTheSearchFrameAndReadsTheUnitsAnswer()
        {
            var (unit, port) = Listener();
            using (unit)
            using (var app = new UdpClient())
            {
                var search = new Device();
                Assert.True(search.SendSearchDevice(app, port));
                IPEndPoint from = null;
                // The same layout as Reply, but sent from the default id, with function 0x01 and
                // its checksum written out.
                var expected = new byte[] { 0xFD, 0xFD, 0x02, 0x10 }.Concat(Encoding.ASCII.GetBytes("DEFAULT_DEVICEID"))
                    .Concat(new byte[] { 0x04 }).Concat(Encoding.ASCII.GetBytes("1111")).Concat(new byte[] { 0x01, 0xB9, 0x7C, 0xB1, 0x06 });
                Assert.Equal(expected, unit.Receive(ref from));

                // The model takes its type and group from the 0xB9 value (0x0003) and its id from
                // the 16 characters after FE 10 7C.
                Device.ReceiveParametrs(Reply(0x06, new[] { 0xB9, 0x03, 0xFE, 0x10, 0x7C }.Concat(Id.Select(c => (int)c)).ToArray()), search);
                Assert.Equal(Device.TypeDevice.Vento, search.DeviceType);
                Assert.Equal(AddedDevice.Groups.VentoGroup, search.Group);
                Assert.Equal(Id, search.Id);
            }
        }

        [Fact]
        public void Vento_ReplyFillsTheModel_SizesPagesAndUnsupportedCodes()
        {
            var vento = new Vento(new Device());
            // Traced: 01 01 and 02 03 are plain code/value pairs. FE 02 63 2C 01 gives code 0x63
            // the two-byte value 0x012C = 300. FF 03 moves to page 3, so FE 02 02 1E 08 gives
            // 0x0302 the time 8 h 30 min, and FD 05 marks 0x0305 as unsupported.
            Vento.ReceiveParametrs(Reply(0x06, 0xFE, 0x02, 0xB9, 0x03, 0x00, 0x01, 0x01, 0x02, 0x03,
                0xFE, 0x02, 0x63, 0x2C, 0x01, 0xFF, 0x03, 0xFE, 0x02, 0x02, 0x1E, 0x08, 0xFD, 0x05), vento);
            Assert.Equal(AddedDevice.Groups.VentoGroup, vento.Group);
            Assert.True(vento.Connection);
            Assert.Equal(1, vento.P_POWER);
            Assert.Equal(3, vento.P_SPEED_MODE);
            Assert.Equal(300, vento.P_SetFILTER_TIMER);
            Assert.Equal(new TimeSpan(8, 30, 0), vento.P_SetNightTIMER);
            Assert.Contains((ushort)0x0305, vento.NotWorkedParametrs);
        }

        [Fact]
        public void Vento_WeekScheduleReplyMovesThePeriodBorder()
        {
            var vento = new Vento(new Device());
            // Minutes 0x1E = 30 and hours 0x0A = 10 give the 10:30 border, and the following
            // period starts at that same time.
            Vento.ReceiveParametrs(Reply(0x06, 0xFE, 0x06, 0x77, 0x02, 0x01, 0x03, 0x10, 0x1E, 0x0A), vento);
            var day = vento.P_SetWEEK_ALL[1];
            Assert.Equal(new TimeSpan(10, 30, 0), day.Periods[0].End);
            Assert.Equal(new TimeSpan(10, 30, 0), day.Periods[1].Start);
            Assert.Equal(3, day.Periods[0].Speed);
            Assert.Equal(2, day.Periods[0].Temperature);
            // A day the reply does not touch keeps its 9:00 end.
            Assert.Equal(new TimeSpan(9, 0, 0), vento.P_SetWEEK_ALL[0].Periods[0].End);
        }

        [Fact]
        public void Ahu_ReplyFillsSensorsCurrentAlarmsAndAlarmHistory()
        {
            var ahu = new AHU(new Device());
            // 0xFFC9 is -55 as a signed value, read as -5.5. 0x0CE4 = 3300 is read as 3.3 V. After
            // FF 01, code 0x011C carries 0x13 = 19 bytes: three lead bytes, then two 8-byte
            // records. In each record, bytes 3 to 8 are seconds, minutes, hour, day, month and
            // year past 2000, e.g. 30 15 8 4 7 23 gives 2023-07-04 08:15:30.
            Vento.ReceiveParametrs(Reply(0x06, 0xFE, 0x02, 0x1F, 0xC9, 0xFF, 0xFE, 0x02, 0x24, 0xE4, 0x0C,
                0xFE, 0x04, 0x7F, 0x01, 0x01, 0x02, 0x02,
                0xFF, 0x01, 0xFE, 0x13, 0x1C, 0x00, 0x02, 0x02,
                0x01, 0x01, 30, 15, 8, 4, 7, 23, 0x05, 0x02, 0, 0, 12, 1, 1, 24), ahu);
            Assert.Equal(-5.5, ahu.P_CurTEMP_SuAirIn);
            Assert.Equal(3.3, ahu.P_CurVBAT);
            Assert.Equal(new byte[] { 1, 2 }, ahu.ALARMs.Select(a => a.Code));
            Assert.Equal(2, ahu.ALARMControler.CountALARMs);
            Assert.Equal(2, ahu.P_AlarmsHistory.Count);
            Assert.Equal(new DateTime(2023, 7, 4, 8, 15, 30), ahu.P_AlarmsHistory[0].DateTime);
            Assert.Equal(5, ahu.P_AlarmsHistory[1].Code);
            Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 0), ahu.P_AlarmsHistory[1].DateTime);
        }

        [Fact]
        public void IFan_ReplyOfABodoUnitUsesItsRegisters()
        {
            var fan = new iFAN();
            // The 0xB9 value 0x000D makes this a BODO unit. 0x07D0 = 2000 rpm. After FF 03, code
            // 0x030D = 1 sets the 24-hour mode.
            iFAN.ReceiveParametrs(Reply(0x06, 0xFE, 0x02, 0xB9, 0x0D, 0x00, 0x01, 0x01,
                0xFE, 0x02, 0x4B, 0xD0, 0x07, 0xFF, 0x03, 0x0D, 0x01), fan);
            Assert.Equal(Device.TypeDevice.BODO, fan.DeviceType);
            Assert.Equal(AddedDevice.Groups.SmartGroup, fan.Group);
            Assert.Equal(1, fan.P_POWER);
            Assert.Equal(2000, fan.P_RPM);
            Assert.Equal(1, fan.P_24_HOURS_MODE);
        }

        [Fact]
        public void SendValueCreate_BuildsSetCommandsPerFamily()
        {
            var vento = new Vento(new Device()) { Group = AddedDevice.Groups.VentoGroup };
            // Device must be set before SendValueCreate, because the bytes depend on the model's
            // family. Setting Value also stores it on that model.
            ParametrList.P_ManualSPEED.Device = vento;
            ParametrList.P_ManualSPEED.Value = (byte)50;
            Assert.Equal(new byte[] { 68, 0x7E }, Bytes(ParametrList.P_ManualSPEED.SendValueCreate(ParametrList.P_ManualSPEED)));
            Assert.Equal(50, vento.P_ManualSPEED);

            var old = new VentoOld(new Device()) { Group = AddedDevice.Groups.VentoOldGroup };
            ParametrList.P_ManualSPEED.Device = old;
            // Same value, but the older family's command uses another code byte.
            Assert.Equal(new byte[] { 5, 0x7E }, Bytes(ParametrList.P_ManualSPEED.SendValueCreate(ParametrList.P_ManualSPEED)));

            var ahu = new AHU(new Device());
            ParametrList.P_CorrTEMP_SuAirIn.Device = ahu;
            ParametrList.P_CorrTEMP_SuAirIn.Value = -1.2;
            // -1.2 is sent in tenths as -12 = 0xFFF4, low byte first, under code 0x0106 (page 1,
            // then FE 02 06).
            Assert.Equal(new byte[] { 0xFF, 1, 0xFE, 2, 6, 0xF4, 0xFF, 0xFC, 1, 0xFF, 1, 6, 7, 8, 9, 10, 11, 6 },
                Bytes(ParametrList.P_CorrTEMP_SuAirIn.SendValueCreate(ParametrList.P_CorrTEMP_SuAirIn)));
            Assert.Equal(-1.2, ahu.P_CorrTEMP_SuAirIn);
        }

        [Fact]
        public void VentoOld_SendsMobileRequestAndParsesMasterReply()
        {
            var (unit, port) = Listener();
            using (unit)
            using (var app = new UdpClient())
            {
                var model = new VentoOld(new Device()) { Ip = VentoOld.BroadCastVentoOld.Ip, ProtocolType = (byte)global::IxleNo.ProtocolType.BGCPold };
                Assert.True(model.SendMessage(app, model.CreatePowerCommand(), 0, port, VentoOld.StandartVentoOld));
                IPEndPoint from = null;
                // The older protocol sends plain ASCII frames that start with "mobile" and end
                // with CR LF.
                Assert.Equal(Encoding.ASCII.GetBytes("mobile\x03\x01\r\n"), unit.Receive(ref from));

                VentoOld.ReceiveParametrs(Encoding.ASCII.GetBytes("master\x03\x01\x04\x04\x08\x2D\x0E\x00\x0E\x10\r\n"), model);
                Assert.Equal(AddedDevice.Groups.VentoOldGroup, model.Group);
                Assert.Equal(1, model.P_POWER);
                Assert.Equal(0xFF, model.P_SPEED_MODE);
                // 0x2D in the reply is 45.
                Assert.Equal(45, model.Current_Humidity);
                Assert.Equal(TimeSpan.FromHours(1), model.P_CurTIMER_TIME);
                Assert.Equal(0, model.P_CurBoostSWITCH);
            }
        }

        [Fact]
        public void Reply_WithBadChecksumIsIgnored_Function07MarksWrongPassword()
        {
            var vento = new Vento(new Device());
            var bad = Reply(0x06, 0x01, 0x01);
            // Flipping one bit of the checksum's high byte makes the sum disagree, so the reply is
            // dropped: the model stays unconnected and power keeps its default of 0.
            bad[bad.Length - 1] ^= 0x01;
            Vento.ReceiveParametrs(bad, vento);
            Assert.False(vento.Connection);
            Assert.Equal(0, vento.P_POWER);

            // Function 0x07 flags the wrong password, yet the unit still counts as answering.
            Vento.ReceiveParametrs(Reply(0x07, 0x02, 0x01), vento);
            Assert.True(vento.PWD_NOT_TRUE);
            Assert.True(vento.Connection);
        }
    }
}
