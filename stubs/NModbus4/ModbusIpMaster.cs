// Stands in for NModbus4's Modbus.Device.ModbusIpMaster: Modbus TCP requests over the TcpClient it
// is given. Each request is an MBAP header (transaction id, protocol 0, length, unit id 0xFF) and a
// PDU; functions 3 (read holding registers), 4 (read input registers), 6 (write single register).
// An exception reply (function | 0x80) throws with its exception code.
using System;
using System.IO;
using System.Net.Sockets;

namespace Modbus.Device
{
    public class ModbusIpMaster
    {
        const byte UnitId = 0xFF;
        readonly TcpClient client;
        readonly object gate = new object();
        ushort transaction;

        ModbusIpMaster(TcpClient client) => this.client = client;

        public static ModbusIpMaster CreateIp(TcpClient tcpClient) => new ModbusIpMaster(tcpClient);

        public ushort[] ReadHoldingRegisters(ushort startAddress, ushort numberOfPoints) => Read(3, startAddress, numberOfPoints);

        public ushort[] ReadInputRegisters(ushort startAddress, ushort numberOfPoints) => Read(4, startAddress, numberOfPoints);

        public void WriteSingleRegister(ushort registerAddress, ushort value)
        {
            var reply = Request(6, registerAddress, value);
            if (reply.Length != 5 || Word(reply, 1) != registerAddress || Word(reply, 3) != value)
                throw new IOException("Modbus: the write reply does not echo the request.");
        }

        /// <summary>
        /// numberOfPoints is sent unchecked, so 0 or more than 125 registers goes out as a request;
        /// NModbus4 throws ArgumentException for counts outside 1 to 125 before sending.
        /// </summary>
        ushort[] Read(byte function, ushort startAddress, ushort numberOfPoints)
        {
            var reply = Request(function, startAddress, numberOfPoints);
            if (reply.Length < 2 || reply[1] != numberOfPoints * 2 || reply.Length != 2 + reply[1])
                throw new IOException($"Modbus: expected {numberOfPoints} registers, got {reply.Length} bytes.");
            var registers = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                registers[i] = Word(reply, 2 + 2 * i);
            return registers;
        }

        /// <summary>Sends function, a, b (big-endian words) and gives the reply's PDU.</summary>
        byte[] Request(byte function, ushort a, ushort b)
        {
            lock (gate)
            {
                var stream = client.GetStream();
                var id = ++transaction;
                var frame = new byte[] { (byte)(id >> 8), (byte)id, 0, 0, 0, 6, UnitId, function, (byte)(a >> 8), (byte)a, (byte)(b >> 8), (byte)b };
                stream.Write(frame, 0, frame.Length);

                var header = ReadExactly(stream, 7);
                var length = Word(header, 4);
                if (Word(header, 0) != id || Word(header, 2) != 0 || length < 2)
                    throw new IOException("Modbus: reply header does not match the request.");
                var pdu = ReadExactly(stream, length - 1);
                // An exception reply throws IOException in this stub, where NModbus4 throws its
                // SlaveException carrying the exception code.
                if (pdu[0] == (function | 0x80))
                    throw new IOException($"Modbus: function {function} refused with exception code {pdu[1]}.");
                if (pdu[0] != function)
                    throw new IOException($"Modbus: reply to function {pdu[0]}, expected {function}.");
                return pdu;
            }
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new IOException("Modbus: connection closed.");
                read += n;
            }
            return buffer;
        }

        static ushort Word(byte[] bytes, int at) => (ushort)(bytes[at] << 8 | bytes[at + 1]);
    }
}
