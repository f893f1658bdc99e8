// Stand-in for the physical ventilation units: starts the played units (see Units.cs) on their
// loopback sockets, in this process (tests) or as a program (command line).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Units
{
    /// <summary>
    /// Settings: unit specs family[:type][:id][:password][@address[:port]] (family: vento, breezy,
    /// micra, ahu, fan, ventoold) as arguments, else from UNITS (specs split by space or ';'), else
    /// one unit of each family; UNITS_ADDRESS (127.0.0.1), UNITS_PORT (4000), UNITS_PASSWORD (1111),
    /// UNITS_MODBUS_PORT (502, 0 = none) give the defaults.
    /// </summary>
    public sealed class UnitHost : IDisposable
    {
        public IReadOnlyList<Unit> Units { get; }
        public int ModbusPort { get; }
        readonly string homeAddress;
        readonly int homePort;
        readonly string password;
        readonly Dictionary<(string, int), List<Unit>> endpoints = new Dictionary<(string, int), List<Unit>>();
        readonly List<IDisposable> sockets = new List<IDisposable>();
        volatile bool stopped;

        public UnitHost(params string[] specs)
        {
            string Env(string name, string def) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : def;
            if (specs == null || specs.Length == 0)
                specs = Env("UNITS", "vento breezy micra ahu fan ventoold").Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            ModbusPort = int.Parse(Env("UNITS_MODBUS_PORT", "502"));
            homeAddress = Env("UNITS_ADDRESS", "127.0.0.1");
            homePort = int.Parse(Env("UNITS_PORT", "4000"));
            password = Env("UNITS_PASSWORD", "1111");
            Units = specs.Select((s, i) => new Unit(s, i + 1, homeAddress, homePort, password)).ToList();
        }

        /// <summary>Every reply the units give to one datagram (a frame for no unit gets none).</summary>
        public List<byte[]> Answer(byte[] request, IEnumerable<Unit> units = null)
        {
            var replies = new List<byte[]>();
            foreach (var u in (units ?? Units).ToList())
                lock (u)
                    if ((u.IsOld ? u.AnswerOld(request) : u.Answer(request)) is byte[] r) replies.Add(r);
            return replies;
        }

        /// <summary>Opens one UDP socket per address and port and one Modbus listener per address;
        /// a unit given the home Wi-Fi from its setup address then also answers at the home one.</summary>
        public UnitHost Start()
        {
            foreach (var u in Units)
            {
                u.OnJoin = x => Join(x, homeAddress, homePort);
                Join(u, u.Address, u.Port);
            }
            if (ModbusPort > 0)
                foreach (var u in Units.GroupBy(x => x.Address).Select(x => x.First()))
                {
                    var tcp = new TcpListener(IPAddress.Parse(u.Address), ModbusPort);
                    try { tcp.Start(); }
                    catch (SocketException e) { Console.Error.WriteLine($"Modbus {u.Address}:{ModbusPort}: {e.Message}"); continue; }
                    Keep(new Stop(tcp.Stop));
                    Run(() =>
                    {
                        var client = tcp.AcceptTcpClient();
                        Keep(client);
                        new Thread(() => Serve(u, client)) { IsBackground = true }.Start();
                    });
                }
            return this;
        }

        /// <summary>Plays one more unit on the started host (spec as above), e.g. one in setup mode on
        /// another address; Remove takes it off every address again.</summary>
        public Unit Add(string spec)
        {
            var u = new Unit(spec, Units.Count + 1, homeAddress, homePort, password) { OnJoin = x => Join(x, homeAddress, homePort) };
            Join(u, u.Address, u.Port);
            return u;
        }

        public void Remove(Unit u)
        {
            lock (endpoints)
                foreach (var units in endpoints.Values)
                    lock (units) units.Remove(u);
        }

        void Join(Unit u, string address, int port)
        {
            lock (endpoints)
            {
                if (!endpoints.TryGetValue((address, port), out var units))
                {
                    var udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), port));
                    Keep(udp);
                    endpoints[(address, port)] = units = new List<Unit>();
                    Run(() =>
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        var q = udp.Receive(ref from);
                        List<Unit> now;
                        lock (units) now = units.ToList();
                        foreach (var r in Answer(q, now)) udp.Send(r, r.Length, from);
                    });
                }
                lock (units)
                    if (!units.Contains(u)) units.Add(u);
            }
        }

        void Keep(IDisposable d)
        {
            lock (sockets) sockets.Add(d);
        }

        void Serve(Unit u, TcpClient client)
        {
            using (client)
            using (var s = client.GetStream())
                try
                {
                    var head = new byte[7];
                    while (!stopped && Fill(s, head, 0, 7))
                    {
                        var q = new byte[6 + (head[4] << 8 | head[5])];
                        Array.Copy(head, q, 7);
                        if (!Fill(s, q, 7, q.Length - 7)) break;
                        byte[] r;
                        lock (u) r = u.AnswerModbus(q);
                        s.Write(r, 0, r.Length);
                    }
                }
                catch (Exception) when (stopped) { }
                catch (System.IO.IOException) { }
        }

        static bool Fill(System.IO.Stream s, byte[] b, int at, int n)
        {
            for (int k; n > 0; at += k, n -= k)
                if ((k = s.Read(b, at, n)) == 0) return false;
            return true;
        }

        void Run(Action step) => new Thread(() =>
        {
            while (!stopped)
                try { step(); }
                catch (Exception e) when (!stopped) { if (!(e is SocketException)) Console.Error.WriteLine(e.Message); }
                catch (Exception) { }
        }) { IsBackground = true }.Start();

        public void Dispose()
        {
            stopped = true;
            lock (sockets) foreach (var s in sockets) s.Dispose();
        }

        sealed class Stop : IDisposable
        {
            readonly Action stop;
            public Stop(Action stop) => this.stop = stop;
            public void Dispose() => stop();
        }

        public static int Main(string[] args)
        {
            using (var host = new UnitHost(args).Start())
            {
                foreach (var u in host.Units)
                    Console.WriteLine($"{u.Family} type {u.Type} id {u.Id} password {u.Password} on {u.Address}:{u.Port}");
                if (host.ModbusPort > 0) Console.WriteLine($"Modbus TCP on port {host.ModbusPort}");
                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
                done.Wait();
            }
            return 0;
        }
    }
}
