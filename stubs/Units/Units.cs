// Stand-in for the physical ventilation units (Vento, Breezy, Micra, AHU, FAN/iFAN and old Vento)
// that the app finds and controls over Wi-Fi. It answers on a loopback address: the unit protocol
// over UDP (port 4000 by default), the old Vento text protocol on the same port, and Modbus TCP
// holding/input registers. Each unit keeps a parameter table, answers reads from it and stores
// writes. Written from the app's request builders and parsers; settings: see UnitHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Units
{
    /// <summary>One played unit: its identity, its parameter table and its Modbus registers.</summary>
    public class Unit
    {
        public const string DefaultId = "DEFAULT_DEVICEID";
        // Start values per family, "code=value" with hex codes; a value is bytes (decimal, comma
        // separated), wN for a 16-bit little-endian number, or 'text'.
        const string Common = "01=1 02=1 06=0 07=0 0B=0,0,0 0F=1 14=1 16=0 19=60 24=w3000 25=48 2D=0 32=0 36=20 37=100 3A=30 3B=30 3C=60 3D=60 3E=100 3F=100 40=80 41=80 42=100 43=100 44=50 46=100 47=100 4A=w1200 4B=w1150 " +
            "63=w90 64=0,12,85 65=0 66=10 6F=0 70=0 72=0 77=0 7E=30,5,120,0 7F=0 80=0 83=0 85=1 86=1,3,15,6,w2024 87=0 88=0 93=1 94=1 95='HomeWiFi' 96='12345678' 99=51 9A=6 9B=1 " +
            "9C=127,0,0,1 9D=255,255,255,0 9E=127,0,0,1 9F=127,0,0,1 A0=0 A1=1 A2=0 A3=127,0,0,1 B7=1 B8=50 112=1,1,1,1,w2024 12A=0 302=0,8 303=0,4 304=0 305=0 32A=0 32B=0";
        const string Vento = "3A=80 3B=80 3C=160 3D=160 3E=255 3F=255 44=128";
        const string Micra = "08=0 09=30 0A=2 0D=0 18=22 1E=w215 1F=w50 20=w190 21=w220 22=w80 33=0 67=5 68=1 6A=w180 " +
            "7F=0,0 81=0 B6=0 BA=0 BB=0 F0=0 106=w0 107=w0 108=w0 109=w0 10A=w0 10B=w0 400=60 401=1";
        const string Breezy = "11=1 13=1 1A=w800 1F=w50 20=w190 21=w220 22=w80 27=w650 2B=30 68=1 7F=0,0 81=0 84=1,1,1,1,1 97='1234' 128=0 129=85 30B=0 315=1 31F=50 320=w42 " +
            "400=60 401=1 402=1 403=1 404=1 405=10 406=5 407=0 408=0,22 409=0,7";
        const string Ahu = "04=2 05=1 0C=1 0E=0 10=w350 11=1 12=0 13=0 15=1 17=0 1A=w800 1B=w25 1C=50 1D=1 23=w50 26=40 27=w650 28=w500 29=w12 2A=w10 2B=30 2C=25 34=0 38=40 39=40 " +
            "48=100 49=100 60=1 61=1 62=0 71=0 78=0 79=0 7A=0 7B=0 89=1 8A=1 8B=127,0,0,1 8C=255,255,255,0 8D=127,0,0,1 90=0 92=127,0,0,1 A4=3 A5=1 A6=0 A7=0 B2=w2000 B3=w100 BC=1 BD=12 " +
            "BE=w10 BF=w5 C0=w1 C1=50 C2=w10 C3=w5 C4=w1 C5=50 C6=w10 C7=w5 C8=w1 C9=50 CA=w10 CB=w5 CC=w1 CD=50 CE=w10 CF=w5 D0=w1 D1=30 D2=w10 D3=w5 D4=w1 D5=40 " +
            "D6=0 D7=0 D8=20 D9=20 DA=0 DB=0 DC=0 DD=0 DE=0 E3=w10 E4=w5 E5=w1 E6=60 E7=w10 E8=w5 E9=w1 EA=0 EB=0 EC=0 ED=0 EE=2 EF=2 F1='1111' F2=0 " +
            "101=0 103=3 104=3 105=2 10E=0 10F=2 110=0 115=35 116=45 117=15 118=25 119=7 11A=20 11C=0 11D=0 128=1";
        const string Fan = "01=1 02=2 03=0 04=w1500 05=0 06=0,0,0 07=0 08=0 09=0 0A=0 0B=0 0C=0 0D=0 0E=0 0F=1 10=0 11=0 12=0 13=0 14=60 15=0 16=25 17=0 18=2 19=w100 1A=2 1B=1 1C=1 " +
            "1D=0 1E=0 1F=96,53,1 20=112,98,0 21=0 22=3 23=2 24=1 25=0 26=0 27=w42 2E=55 2F=0 30=0 31=22 32=0,120,255 44=50 83=0 86=1,3,15,6,w2024 " +
            "94=1 95='HomeWiFi' 96='12345678' 99=51 9A=6 9B=1 9C=127,0,0,1 9D=255,255,255,0 9E=127,0,0,1 A0=0 A3=127,0,0,1";
        // Old Vento: codes 0E to 11 carry three bytes (seconds, big-endian).
        const string Old = "03=1 04=1 05=128 06=1 08=45 09=0 0A=50 0B=60 0C=0 0D=0 0E=0,0,0 0F=0,112,128 10=0,56,64 11=0,7,8 12=0 13=0 14=0 15=1 16=0 17=0 19=50 1A=0 1F=1 25=0";
        static readonly byte[] OldControl = { 3, 4, 5, 6, 8, 9, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x19, 0x1A, 0x1F, 0x25 };
        static readonly ushort[] FanSwitches = { 0x01, 0x03, 0x05, 0x10, 0x11, 0x12, 0x13, 0x1D, 0x1E, 0x26 };
        static readonly byte[] OldSettings = { 0x0B, 0x0F, 0x10, 0x11, 0x15, 0x16, 0x17, 0x19, 0x1F };

        public string Family { get; }
        public byte Type { get; }
        public string Id { get; }
        public string Password { get; set; }
        public string Address { get; }
        public int Port { get; }
        public bool IsOld => Family == "ventoold";
        public Dictionary<ushort, byte[]> Table { get; } = new Dictionary<ushort, byte[]>();
        public Dictionary<ushort, ushort> Holding { get; } = new Dictionary<ushort, ushort>();
        public Dictionary<ushort, ushort> Input { get; } = new Dictionary<ushort, ushort>();
        readonly Dictionary<int, byte[]> week = new Dictionary<int, byte[]>();
        TimeSpan clockShift;
        readonly SortedDictionary<int, byte[]> image = new SortedDictionary<int, byte[]>();
        /// <summary>The alarm history: each alarm (code, type) as it appeared in the alarm table 7F; raised: those in it now.</summary>
        readonly List<(byte, byte, DateTime)> history = new List<(byte, byte, DateTime)>();
        HashSet<int> raised = new HashSet<int>();
        /// <summary>A firmware packet number that arrives damaged once (answered with a CRC error); -1: none.</summary>
        public int DamagedPacket { get; set; } = -1;
        /// <summary>Switched off or out of range: the unit answers nothing.</summary>
        public bool Silent { get; set; }
        /// <summary>Called when the unit, in client mode, is given the home Wi-Fi (SSID or apply).</summary>
        public Action<Unit> OnJoin { get; set; }

        /// <summary>spec: family[:type][:id][:password][@address[:port]]</summary>
        public Unit(string spec, int index, string address, int port, string password)
        {
            var at = spec.Split('@');
            var p = at[0].Split(':');
            Family = p[0].ToLowerInvariant() switch { "ifan" => "fan", "oldvento" => "ventoold", var f => f };
            byte type = Family switch { "vento" => 3, "breezy" => 17, "micra" => 2, "ahu" => 1, "fan" => 6, "ventoold" => 16, _ => throw new ArgumentException("unknown family " + p[0]) };
            Type = p.Length > 1 && p[1] != "" ? byte.Parse(p[1]) : type;
            Id = p.Length > 2 && p[2] != "" ? p[2] : $"{Type:X2}{index:X14}";
            Password = p.Length > 3 ? p[3] : password;
            var ep = at.Length > 1 ? at[1].Split(':') : new string[0];
            Address = ep.Length > 0 && ep[0] != "" ? ep[0] : address;
            Port = ep.Length > 1 ? int.Parse(ep[1]) : port;
            Reset();
            // A unit away from the home address plays one in setup mode: its own access point.
            if (Address != address && Table.ContainsKey(0x94)) Table[0x94] = new byte[] { 2 };
        }

        /// <summary>Factory values: the family's table and the Modbus registers.</summary>
        public void Reset()
        {
            Table.Clear();
            week.Clear();
            history.Clear();
            foreach (var part in Family switch
            {
                "vento" => new[] { Common, Vento },
                "breezy" => new[] { Common, Breezy },
                "micra" => new[] { Common, Micra },
                "ahu" => new[] { Common, Micra, Ahu },
                "fan" => new[] { Fan },
                _ => new[] { Old },
            })
                foreach (var e in part.Split(' '))
                {
                    var kv = e.Split('=');
                    Table[Convert.ToUInt16(kv[0], 16)] = kv[1].StartsWith("'") ? Encoding.ASCII.GetBytes(kv[1].Trim('\''))
                        : kv[1].Split(',').SelectMany(x => x[0] == 'w' ? BitConverter.GetBytes((short)int.Parse(x.Substring(1))) : new[] { (byte)int.Parse(x) }).ToArray();
                }
            // Modbus page: 1-3 instances, 16-18 set temperatures (tenths) of modes 1-3, 82 mode;
            // input 1 room temperature, 18 the set temperature of the current mode.
            foreach (var (a, v) in new (ushort, ushort)[] { (1, 1), (2, 1), (3, 1), (16, 180), (17, 210), (18, 230), (82, 1) }) Holding[a] = v;
            Input[1] = 215;
            Input[18] = 210;
        }

        DateTime Clock => DateTime.Now + clockShift;

        /// <summary>The value of a code, or null when the unit does not hold it. arg: the bytes the
        /// request gave after the code (FE n before it), as the week, alarm and chart reads do.</summary>
        public byte[] Read(ushort code, byte[] arg = null)
        {
            var now = Clock;
            if (code == 0xB9 && !IsOld) return new[] { Type };
            if (code == 0x7C && !IsOld) return Encoding.ASCII.GetBytes(Id);
            if (code == 0x7D && !IsOld) return Encoding.ASCII.GetBytes(Password);
            if (!Table.ContainsKey(code)) return null;
            if (Family == "fan")
            {
                var s = (int)now.TimeOfDay.TotalSeconds;
                return code == 0x21 ? new[] { (byte)s, (byte)(s >> 8), (byte)(s >> 16) } : Table[code];
            }
            switch (code)
            {
                case 0x6F: return new[] { (byte)now.Second, (byte)now.Minute, (byte)now.Hour };
                case 0x70: return new[] { (byte)now.Day, (byte)now.DayOfWeek, (byte)now.Month, (byte)(now.Year - 2000) };
                case 0x77: // day, period, speed, temperature + 14, minute, hour of the period's end
                    byte d = arg?.Length > 0 ? arg[0] : (byte)1, n = arg?.Length > 1 ? arg[1] : (byte)1;
                    return week.TryGetValue(d << 8 | n, out var w) ? w : new byte[] { d, n, (byte)(n % 3 + 1), 14, (byte)(n == 4 ? 59 : 0), (byte)(n == 4 ? 23 : n * 6) };
                case 0x11C: // alarm history: first, count, total, then 8-byte records
                    var recs = history.ToArray();
                    int first = arg?.Length > 0 ? arg[0] : 0, cnt = Math.Max(0, Math.Min(15, recs.Length - first));
                    return new[] { (byte)first, (byte)cnt, (byte)recs.Length }.Concat(recs.Skip(first).Take(cnt).SelectMany(r =>
                    {
                        var t = r.Item3;
                        return new[] { (byte)r.Item1, (byte)r.Item2, (byte)t.Second, (byte)t.Minute, (byte)t.Hour, (byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000) };
                    })).ToArray();
                case 0x128 when Family == "breezy": // air-quality history: position, count, total, 0, 12-byte hourly entries, newest first (position 0 is this hour)
                    int pos = arg?.Length > 1 ? arg[0] | arg[1] << 8 : 0, total = 24, k = Math.Max(0, Math.Min(8, total - pos));
                    var v = new List<byte> { (byte)pos, (byte)(pos >> 8), (byte)k, (byte)total, 0, 0 };
                    for (int i = pos; i < pos + k; i++)
                    {
                        var t = (int)(now.AddHours(-i) - new DateTime(1970, 1, 1)).TotalSeconds;
                        v.AddRange(BitConverter.GetBytes(t));
                        foreach (var x in Reading(now, i)) v.AddRange(BitConverter.GetBytes(x));
                    }
                    return v.ToArray();
            }
            return Table[code];
        }

        /// <summary>Stores a written value; false when the unit does not hold the code.</summary>
        public bool Write(ushort code, byte[] value)
        {
            if (code == 0x7D && !IsOld) { Password = Encoding.ASCII.GetString(value); return true; }
            if (!Table.ContainsKey(code)) return false;
            var now = Clock;
            if (Family == "fan" && code == 0x21 && value.Length >= 3)
                clockShift += TimeSpan.FromSeconds(value[0] | value[1] << 8 | value[2] << 16) - now.TimeOfDay;
            // A fan's on/off value given 2 switches over (the FAN screens' switches send 2).
            else if (Family == "fan") Table[code] = value.Length == 1 && value[0] == 2 && FanSwitches.Contains(code) ? new[] { (byte)(Table[code][0] == 0 ? 1 : 0) } : value;
            else if (code == 0x6F && value.Length >= 3) clockShift += new TimeSpan(value[2], value[1], value[0]) - now.TimeOfDay;
            else if (code == 0x70 && value.Length >= 4) clockShift += new DateTime(2000 + value[3], Math.Max((byte)1, value[2]), Math.Max((byte)1, value[0])) - now.Date;
            else if (code == 0x77 && value.Length >= 6) week[value[0] << 8 | value[1]] = value;
            else if (code == 0x87 && value.Length > 0 && value[0] != 0) { var pwd = Password; Reset(); Password = pwd; }
            else if (code == 0x65 && value.Length > 0 && value[0] != 0) Table[0x64] = new byte[] { 0, 0, Table[0x63][0] };
            else if (code == 0x80 && value.Length > 0 && value[0] != 0) Table[0x7F] = new byte[Table[0x7F].Length];
            else if (code == 0x11D && value.Length > 0 && value[0] != 0) history.Clear();
            // On/off values the screens switch by sending 2: power, week schedule, humidity, boost and 0-10 V sensor switches.
            else if (new ushort[] { 0x01, 0x72, 0x0F, 0x14, 0x16 }.Contains(code) && value.Length > 0 && value[0] == 2) Table[code] = new[] { (byte)(Table[code][0] == 1 ? 0 : 1) };
            // Set by default: the family's factory speeds (0x36 to 0x47, the manual speed aside) come back.
            else if (code == 0x12A && value.Length > 0 && value[0] != 0) foreach (var kv in new Unit(Family, 0, Address, Port, Password).Table.Where(x => x.Key >= 0x36 && x.Key <= 0x47 && x.Key != 0x44)) Table[kv.Key] = kv.Value;
            else if (code == 0x101 && value.Length >= 2)
            {
                // Firmware packets: number (2 bytes) then data, answered 4 (CRC OK), or 5 (CRC
                // error) for a packet that arrives damaged (DamagedPacket, once); 0xFFFF ends and
                // is answered 1 (success) when the image's CRC-32 trailer matches, else 5;
                // 0xFFFE confirms (1).
                int packet = value[0] | value[1] << 8;
                if (packet < 0xFFFE) image[packet] = value.Skip(2).ToArray();
                bool damaged = packet == DamagedPacket;
                if (damaged) DamagedPacket = -1;
                bool good = packet != 0xFFFF || ImageCrcMatches();
                Table[code] = new[] { (byte)(damaged || !good ? 5 : packet >= 0xFFFE ? 1 : 4) };
                // The image's first two bytes are its version (main, patch), which the unit then reports.
                if (packet == 0xFFFF && good) Table[0x86] = image.Values.SelectMany(x => x).Take(2).Concat(Table[0x86].Skip(2)).ToArray();
                if (packet == 0xFFFF) image.Clear();
            }
            else Table[code] = value;
            if ((code == 0x95 || code == 0xA0) && Table.TryGetValue(0x94, out var mode) && mode[0] == 1) OnJoin?.Invoke(this);
            return true;
        }

        /// <summary>The received image (packets in number order) ends in the CRC-32 of the words before it
        /// (polynomial 04C11DB7, start FFFFFFFF, one little-endian word at a time), little-endian.</summary>
        bool ImageCrcMatches()
        {
            var all = image.Values.SelectMany(x => x).ToArray();
            if (all.Length < 8 || all.Length % 4 != 0) return false;
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < all.Length - 4; i += 4)
            {
                crc ^= BitConverter.ToUInt32(all, i);
                for (int bit = 0; bit < 32; bit++)
                    crc = (crc & 0x80000000) != 0 ? crc << 1 ^ 0x04C11DB7 : crc << 1;
            }
            return crc == BitConverter.ToUInt32(all, all.Length - 4);
        }

        /// <summary>The unit's hourly readings (CO2 0x27, VOC 0x2B, RH 0x25, room temperature 0x21 in tenths), by the hour:
        /// each hour keeps the last values the unit held in it, hours before the first reading the values of that one.</summary>
        readonly SortedDictionary<DateTime, short[]> readings = new SortedDictionary<DateTime, short[]>();

        short[] Reading(DateTime now, int hoursAgo)
        {
            var hour = now.Date.AddHours(now.Hour);
            readings[hour] = new ushort[] { 0x27, 0x2B, 0x25, 0x21 }.Select(c => Table[c].Length > 1 ? BitConverter.ToInt16(Table[c], 0) : (short)Table[c][0]).ToArray();
            return readings.LastOrDefault(r => r.Key <= hour.AddHours(-hoursAgo)).Value ?? readings.First().Value;
        }

        /// <summary>Answers one unit-protocol frame; null when it is not for this unit.</summary>
        public byte[] Answer(byte[] q)
        {
            if (IsOld || Silent || q.Length < 8 || q[0] != 0xFD || q[1] != 0xFD) return null;
            int sum = 0, end = q.Length - 2;
            for (int i = 2; i < end; i++) sum += q[i];
            if ((ushort)sum != (q[end] | q[end + 1] << 8)) return null;
            int p = 3;
            string id = Encoding.ASCII.GetString(q, p + 1, Math.Min(q[p], end - p - 1));
            p += 1 + q[p];
            if (p >= end) return null;
            string pwd = Encoding.ASCII.GetString(q, p + 1, Math.Min(q[p], end - p - 1));
            p += 1 + q[p];
            if (p >= end || (id != Id && id != DefaultId)) return null;
            var r = new List<byte>();
            int rpage = 0;
            if (id != DefaultId && pwd != Password)
            {
                r.Add(7);
                Put(r, ref rpage, 0xB9, Read(0xB9));
                return Frame(q[2], pwd, r);
            }
            RecordAlarms();
            r.Add(6);
            byte f = q[p++];
            int page = 0, len = -1;
            while (p < end)
            {
                byte b = q[p++];
                if (b >= 0xFC && p < end)
                {
                    if (b == 0xFF) page = q[p];
                    else if (b == 0xFE) len = q[p];
                    else if (b == 0xFC) f = q[p];
                    p++;
                    continue;
                }
                var code = (ushort)(page << 8 | b);
                int n = len < 0 ? 1 : len;
                byte[] arg = null;
                if ((f == 2 || f == 3 || len >= 0) && p + n <= end)
                {
                    arg = q.Skip(p).Take(n).ToArray();
                    p += n;
                }
                len = -1;
                if ((f == 2 || f == 3) && arg != null && !Write(code, arg)) { Put(r, ref rpage, code, null); continue; }
                if ((f == 4 || f == 5) && Table.TryGetValue(code, out var v) && v.Length == 1)
                    Table[code] = new[] { (byte)Math.Max(0, Math.Min(255, v[0] + (f == 4 ? 1 : -1))) };
                Put(r, ref rpage, code, Read(code, f == 1 ? arg : null));
            }
            // Asked for no codes, a unit gives its type; a fan (the app's FAN screens poll so) its whole table too.
            if (r.Count == 1) foreach (var c in new ushort[] { 0xB9 }.Concat(Family == "fan" ? Table.Keys.OrderBy(x => x) : new ushort[0]).ToList())
                    Put(r, ref rpage, c, Read(c));
            return Frame(q[2], pwd, r);
        }

        /// <summary>Alarms (code, type pairs, 0,0 none) newly in the alarm table 7F go into the history.</summary>
        void RecordAlarms()
        {
            if (!Table.TryGetValue(0x7F, out var a)) return;
            var now = new HashSet<int>();
            for (int i = 0; i + 1 < a.Length; i += 2)
                if ((a[i] | a[i + 1]) != 0 && now.Add(a[i] << 8 | a[i + 1]) && !raised.Contains(a[i] << 8 | a[i + 1])) history.Add((a[i], a[i + 1], Clock));
            raised = now;
        }

        static void Put(List<byte> r, ref int rpage, ushort code, byte[] v)
        {
            if (code >> 8 != rpage) r.AddRange(new[] { (byte)0xFF, (byte)(rpage = code >> 8) });
            if (v == null) { r.AddRange(new[] { (byte)0xFD, (byte)code }); return; }
            if (v.Length != 1) r.AddRange(new[] { (byte)0xFE, (byte)v.Length });
            r.Add((byte)code);
            r.AddRange(v);
        }

        byte[] Frame(byte type, string pwd, List<byte> data)
        {
            var f = new List<byte> { 0xFD, 0xFD, type, (byte)Id.Length };
            f.AddRange(Encoding.ASCII.GetBytes(Id));
            f.Add((byte)pwd.Length);
            f.AddRange(Encoding.ASCII.GetBytes(pwd));
            f.AddRange(data);
            int sum = f.Skip(2).Sum(x => x);
            f.Add((byte)sum);
            f.Add((byte)(sum >> 8));
            return f.ToArray();
        }

        /// <summary>Answers an old Vento request "mobile" + (code, value) pairs + CRLF with
        /// "master" + pairs + CRLF: 01 and 1C ask the control values, 02 the settings, any other
        /// code is stored and read back.</summary>
        public byte[] AnswerOld(byte[] q)
        {
            if (!IsOld || q.Length < 8 || Encoding.ASCII.GetString(q, 0, 6) != "mobile") return null;
            var r = new List<byte>(Encoding.ASCII.GetBytes("master"));
            int end = q.Length - (q[q.Length - 2] == 0x0D && q[q.Length - 1] == 0x0A ? 2 : 0);
            for (int p = 6; p + 1 < end;)
            {
                byte c = q[p];
                int n = c >= 0x0E && c <= 0x11 ? 3 : 1;
                var codes = c == 1 || c == 0x1C ? OldControl : c == 2 ? OldSettings : new[] { c };
                if (c > 2 && c != 0x1C && p + n < end)
                {
                    if (c == 0x1E) Table[0x12] = new byte[] { 0 };
                    else if (Table.ContainsKey(c)) Table[c] = q.Skip(p + 1).Take(n).ToArray();
                }
                p += 1 + n;
                foreach (var k in codes.Where(x => Table.ContainsKey(x))) { r.Add(k); r.AddRange(Table[k]); }
            }
            r.AddRange(new byte[] { 0x0D, 0x0A });
            return r.ToArray();
        }

        /// <summary>Answers one Modbus TCP request (MBAP header + PDU): functions 3, 4, 6 and 16.</summary>
        public byte[] AnswerModbus(byte[] q)
        {
            byte fc = q[7];
            int a = q[8] << 8 | q[9], n = q[10] << 8 | q[11];
            var pdu = new List<byte> { fc };
            if (fc == 3 || fc == 4)
            {
                var regs = fc == 3 ? Holding : Input;
                if (fc == 4) Input[18] = Holding.TryGetValue((ushort)(15 + Holding[82]), out var ust) ? ust : (ushort)0;
                if (n < 1 || n > 125 || Enumerable.Range(a, n).Any(x => !regs.ContainsKey((ushort)x))) pdu = new List<byte> { (byte)(fc | 0x80), 2 };
                else { pdu.Add((byte)(2 * n)); foreach (var x in Enumerable.Range(a, n)) pdu.AddRange(new[] { (byte)(regs[(ushort)x] >> 8), (byte)regs[(ushort)x] }); }
            }
            else if (fc == 6 && Holding.ContainsKey((ushort)a)) { Holding[(ushort)a] = (ushort)n; pdu.AddRange(q.Skip(8).Take(4)); }
            else if (fc == 16 && Enumerable.Range(a, n).All(x => Holding.ContainsKey((ushort)x)))
            {
                for (int i = 0; i < n; i++) Holding[(ushort)(a + i)] = (ushort)(q[13 + 2 * i] << 8 | q[14 + 2 * i]);
                pdu.AddRange(q.Skip(8).Take(4));
            }
            else pdu = new List<byte> { (byte)(fc | 0x80), (byte)(fc == 6 || fc == 16 ? 2 : 1) };
            return q.Take(4).Concat(new[] { (byte)((pdu.Count + 1) >> 8), (byte)(pdu.Count + 1), q[6] }).Concat(pdu).ToArray();
        }
    }
}
