// Stands in for the maker's cloud as one process: starts the web service (CloudServer) and the
// unit relay (CloudRelay) from settings and keeps them running.
//   CLOUD_HTTP_PORT  web service port on 127.0.0.1 (default 8480)
//   CLOUD_RELAY_PORT relay port on 127.0.0.1 (default 1336, the port the app's relay code names)
//   CLOUD_UNIT       where the relay finds the unit, host:port (default 127.0.0.1:4000)
//   CLOUD_FIRMWARE   released firmware versions main.patch, comma-separated (default 1.3,1.4)
using System.Net;

namespace Cloud
{
    public static class CloudStandIn
    {
        static string Setting(string name, string value) => Environment.GetEnvironmentVariable(name) is string s && s != "" ? s : value;

        public static (CloudServer Server, CloudRelay Relay) StartFromSettings()
        {
            var server = new CloudServer(int.Parse(Setting("CLOUD_HTTP_PORT", "8480")));
            foreach (var version in Setting("CLOUD_FIRMWARE", "1.3,1.4").Split(','))
            {
                var parts = version.Trim().Split('.');
                server.Releases.Add(new CloudServer.Release { DeviceType = -1, Main = byte.Parse(parts[0]), Patch = byte.Parse(parts[1]), Notes = "Firmware " + version.Trim() });
            }
            var relay = new CloudRelay(int.Parse(Setting("CLOUD_RELAY_PORT", "1336")), IPEndPoint.Parse(Setting("CLOUD_UNIT", "127.0.0.1:4000")));
            return (server.Start(), relay.Start());
        }

        public static void Main()
        {
            var (server, relay) = StartFromSettings();
            Console.WriteLine($"Cloud stand-in: service {server.ServerLink}, relay 127.0.0.1:{relay.Port} -> unit {relay.Unit}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
