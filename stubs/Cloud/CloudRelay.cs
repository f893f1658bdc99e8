// Stands in for the maker's cloud relay that BaseModelDevice reaches over TCP when the phone is not
// on the unit's network: it takes the app's frames and passes them to a unit over UDP (the unit
// stand-in's address, 127.0.0.1:4000 by default), and passes the unit's reply back.
//   app -> relay: "BL_Universal/Mobile/" + unit frame (type 03)   relay -> unit: the frame as is
//   unit -> relay: reply frame                                    relay -> app: "BL_Universal/Vent/" + reply
//   old Vento: app sends "BL_Vento_Expert/SN=" + id + "/cloud_mobile" + pairs; the unit gets
//   "mobile" + pairs + CRLF; its "master..." reply goes back as "BL_Vento_Expert/SN=" + id + "/" + reply.
// A unit that does not answer in time gets "device not found" back.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Cloud
{
    public sealed class CloudRelay : IDisposable
    {
        const string MobilePrefix = "BL_Universal/Mobile/", VentPrefix = "BL_Universal/Vent/";
        const string OldPrefix = "BL_Vento_Expert/SN=", OldMark = "/cloud_mobile";
        static readonly Encoding Bytes = Encoding.Latin1; // one char per byte, as the app narrows them

        readonly List<TcpListener> listeners = new List<TcpListener>();
        public IPEndPoint Unit { get; }
        public int Port { get; private set; }
        public TimeSpan ReplyTimeout { get; set; } = TimeSpan.FromMilliseconds(1500);

        /// <param name="port">0 picks a free port.</param>
        public CloudRelay(int port, IPEndPoint unit)
        {
            Port = port;
            Unit = unit;
        }

        public CloudRelay Start()
        {
            var v4 = new TcpListener(IPAddress.Loopback, Port);
            v4.Start();
            Port = ((IPEndPoint)v4.LocalEndpoint).Port;
            listeners.Add(v4);
            // The app resolves the relay's host name; "localhost" may give ::1 first.
            try { var v6 = new TcpListener(IPAddress.IPv6Loopback, Port); v6.Start(); listeners.Add(v6); }
            catch (SocketException) { }
            foreach (var l in listeners) _ = Task.Run(() => Accept(l));
            return this;
        }

        public void Dispose() => listeners.ForEach(l => l.Stop());

        async Task Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        async Task Serve(TcpClient client)
        {
            using (client)
            using (var udp = new UdpClient(new IPEndPoint(Unit.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Loopback : IPAddress.Loopback, 0)))
            {
                try
                {
                    var stream = client.GetStream();
                    var buffer = new byte[4096];
                    int n;
                    while ((n = await stream.ReadAsync(buffer)) > 0)
                        foreach (var frame in Split(Bytes.GetString(buffer, 0, n)))
                        {
                            var reply = await Forward(udp, frame);
                            if (reply != null) await stream.WriteAsync(Bytes.GetBytes(reply));
                        }
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) { }
            }
        }

        /// <summary>One read may hold several frames: cut before each prefix.</summary>
        static IEnumerable<string> Split(string text)
        {
            var starts = new List<int>();
            foreach (var prefix in new[] { MobilePrefix, OldPrefix })
                for (int i = text.IndexOf(prefix, StringComparison.Ordinal); i >= 0; i = text.IndexOf(prefix, i + 1, StringComparison.Ordinal))
                    starts.Add(i);
            starts.Sort();
            for (int k = 0; k < starts.Count; k++)
                yield return text.Substring(starts[k], (k + 1 < starts.Count ? starts[k + 1] : text.Length) - starts[k]);
        }

        async Task<string> Forward(UdpClient udp, string frame)
        {
            if (frame.StartsWith(MobilePrefix))
            {
                var reply = await Ask(udp, frame.Substring(MobilePrefix.Length));
                return reply == null ? "device not found\r\n" : VentPrefix + reply;
            }
            int mark = frame.IndexOf(OldMark, StringComparison.Ordinal);
            if (mark < 0) return null;
            string id = frame.Substring(OldPrefix.Length, mark - OldPrefix.Length);
            var old = await Ask(udp, "mobile" + frame.Substring(mark + OldMark.Length) + "\r\n");
            return old == null ? "device not found\r\n" : OldPrefix + id + "/" + old;
        }

        /// <summary>Sends a datagram to the unit and waits for its reply; null on no reply.</summary>
        async Task<string> Ask(UdpClient udp, string datagram)
        {
            var data = Bytes.GetBytes(datagram);
            await udp.SendAsync(data, data.Length, Unit);
            using (var timeout = new CancellationTokenSource(ReplyTimeout))
            {
                try { return Bytes.GetString((await udp.ReceiveAsync(timeout.Token)).Buffer); }
                catch (OperationCanceledException) { return null; }
                catch (SocketException) { return null; } // nothing listens at the unit's port
            }
        }
    }
}
