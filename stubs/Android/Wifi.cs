// Stand-in for Android.Net.Wifi: the phone's Wi-Fi radio. The networks in range and their passwords
// come from ANDROID_WIFI_NETWORKS ("SSID:password;SSID2:password2", an empty password is an open
// network, an optional last field is the signal in dBm, default -50; a name may hold ':', as a
// unit's "FAN: <id>" does: the password is what follows the last ':' but the signal); the phone
// starts connected to ANDROID_WIFI_CURRENT, else to the first of them. Scans return the networks in
// range; a connection succeeds only to a network in range with its password (an open one: with
// none), and the current network follows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;

namespace Android.Net.Wifi
{
    public enum WifiState { Disabling, Disabled, Enabling, Enabled, Unknown }
    public enum KeyManagementType { None = 0, WpaPsk = 1 }
    public enum ProtocolType { Wpa = 0, Rsn = 1 }
    public enum AuthAlgorithmType { Open = 0, Shared = 1 }
    public enum PairwiseCipherType { Tkip = 1, Ccmp = 2 }
    public enum GroupCipherType { Wep40 = 0, Wep104 = 1 }

    /// <summary>A network the radio can hear: its name, password (empty: open) and signal.</summary>
    public sealed class AirNetwork
    {
        public string Ssid;
        public string Password;
        public int Level;

        public static List<AirNetwork> FromSetting() =>
            (Environment.GetEnvironmentVariable("ANDROID_WIFI_NETWORKS") ?? "")
            .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(entry => entry.Split(':').ToList())
            .Select(f =>
            {
                // A last field that is a negative number is the signal; the one before it the password.
                var level = -50;
                if (f.Count > 2 && int.TryParse(f[f.Count - 1], out var dbm) && dbm < 0) { level = dbm; f.RemoveAt(f.Count - 1); }
                return new AirNetwork { Ssid = string.Join(":", f.Take(Math.Max(1, f.Count - 1))), Password = f.Count > 1 ? f[f.Count - 1] : "", Level = level };
            })
            .ToList();
    }

    public class ScanResult : Java.Lang.Object
    {
        public string Ssid { get; internal set; }
        public int Level { get; internal set; }
        public string Capabilities { get; internal set; }
    }

    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>The quoted name of the current network, or "&lt;unknown ssid&gt;".</summary>
        public string SSID { get; internal set; }
        public int Rssi { get; internal set; }
    }

    public class WifiConfiguration : Java.Lang.Object
    {
        public string Ssid { get; set; }
        public string PreSharedKey { get; set; }
        public string[] WepKeys { get; } = new string[4];
        public int WepTxKeyIndex { get; set; }
        public int Priority { get; set; }
        public int NetworkId { get; internal set; } = -1;
        public Java.Util.BitSet AllowedKeyManagement { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedProtocols { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedAuthAlgorithms { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedPairwiseCiphers { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedGroupCiphers { get; } = new Java.Util.BitSet();
    }

    public class WifiNetworkSpecifier : NetworkSpecifier
    {
        public string Ssid { get; private set; }
        public string Passphrase { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly WifiNetworkSpecifier specifier = new WifiNetworkSpecifier();
            public Builder SetSsid(string ssid) { specifier.Ssid = ssid; return this; }
            public Builder SetWpa2Passphrase(string passphrase) { specifier.Passphrase = passphrase; return this; }
            public WifiNetworkSpecifier Build() => specifier;
        }
    }

    public class WifiNetworkSuggestion : Java.Lang.Object
    {
        public string Ssid { get; private set; }
        public string Passphrase { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly WifiNetworkSuggestion suggestion = new WifiNetworkSuggestion();
            public Builder SetSsid(string ssid) { suggestion.Ssid = ssid; return this; }
            public Builder SetWpa2Passphrase(string passphrase) { suggestion.Passphrase = passphrase; return this; }
            public WifiNetworkSuggestion Build() => suggestion;
        }
    }

    public class WifiManager : Java.Lang.Object
    {
        public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";

        internal static readonly WifiManager Instance = new WifiManager();

        private readonly object gate = new object();
        private readonly List<AirNetwork> air = AirNetwork.FromSetting();
        private readonly List<WifiConfiguration> configured = new List<WifiConfiguration>();
        private readonly List<WifiNetworkSuggestion> suggestions = new List<WifiNetworkSuggestion>();
        private List<ScanResult> scanResults = new List<ScanResult>();
        private int nextNetworkId;
        private AirNetwork current;

        private WifiManager()
        {
            var name = Environment.GetEnvironmentVariable("ANDROID_WIFI_CURRENT");
            current = name == null ? air.FirstOrDefault() : air.FirstOrDefault(n => n.Ssid == name);
        }

        public WifiState WifiState { get; private set; } = WifiState.Enabled;

        /// <summary>The name of the network the phone is on, or null.</summary>
        internal string CurrentSsid { get { lock (gate) return WifiState == WifiState.Enabled ? current?.Ssid : null; } }

        public WifiInfo ConnectionInfo
        {
            get
            {
                lock (gate)
                {
                    var ssid = CurrentSsid;
                    return new WifiInfo { SSID = ssid == null ? "<unknown ssid>" : "\"" + ssid + "\"", Rssi = ssid == null ? -127 : current.Level };
                }
            }
        }

        public IList<ScanResult> ScanResults { get { lock (gate) return scanResults.ToList(); } }
        public IList<WifiConfiguration> ConfiguredNetworks { get { lock (gate) return configured.ToList(); } }
        public IList<WifiNetworkSuggestion> NetworkSuggestions { get { lock (gate) return suggestions.ToList(); } }

        /// <summary>Scans in the background; the results are broadcast with ScanResultsAvailableAction.</summary>
        public bool StartScan()
        {
            if (WifiState != WifiState.Enabled) return false;
            Task.Delay(300).ContinueWith(_ =>
            {
                lock (gate)
                    scanResults = air.Select(n => new ScanResult
                    {
                        Ssid = n.Ssid,
                        Level = n.Level,
                        Capabilities = n.Password == "" ? "[ESS]" : "[WPA2-PSK-CCMP][ESS]"
                    }).ToList();
                Context.SendBroadcast(new Intent(ScanResultsAvailableAction));
            });
            return true;
        }

        /// <summary>Maps a signal in dBm (-100 .. -55) onto numLevels bars.</summary>
        public static int CalculateSignalLevel(int rssi, int numLevels)
        {
            if (rssi <= -100) return 0;
            if (rssi >= -55) return numLevels - 1;
            return (rssi + 100) * (numLevels - 1) / 45;
        }

        /// <summary>From Android 10 on, apps may no longer switch Wi-Fi: the call is refused.</summary>
        public bool SetWifiEnabled(bool enabled)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29) return false;
            WifiState = enabled ? WifiState.Enabled : WifiState.Disabled;
            return true;
        }

        public int AddNetwork(WifiConfiguration config)
        {
            lock (gate)
            {
                config.NetworkId = nextNetworkId++;
                configured.Add(config);
                return config.NetworkId;
            }
        }

        public bool SaveConfiguration() => true;

        public bool RemoveNetwork(int netId)
        {
            lock (gate) return configured.RemoveAll(c => c.NetworkId == netId) > 0;
        }

        /// <summary>Joins a saved configuration when its network is in range and its key is the network's password.</summary>
        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            lock (gate)
            {
                var config = configured.FirstOrDefault(c => c.NetworkId == netId);
                if (config == null) return false;
                var network = air.FirstOrDefault(n => "\"" + n.Ssid + "\"" == config.Ssid);
                var key = config.PreSharedKey ?? config.WepKeys[config.WepTxKeyIndex];
                if (network != null && attemptConnect && (network.Password == "" ? key == null : key == "\"" + network.Password + "\""))
                    current = network;
                return true;
            }
        }

        public bool Disconnect()
        {
            lock (gate) current = null;
            return true;
        }

        public bool Reconnect() => true;

        public int AddNetworkSuggestions(IList<WifiNetworkSuggestion> networkSuggestions)
        {
            lock (gate) suggestions.AddRange(networkSuggestions);
            return 0;
        }

        /// <summary>
        /// Joins the network in range with this name when the password is its password ("" for an
        /// open one); gives the network the phone was on before.
        /// </summary>
        internal bool TryJoin(string ssid, string password, out string previous)
        {
            lock (gate)
            {
                previous = current?.Ssid;
                var network = air.FirstOrDefault(n => n.Ssid == ssid);
                if (WifiState != WifiState.Enabled || network == null || network.Password != password) return false;
                current = network;
                return true;
            }
        }

        /// <summary>Goes back to the given network (after a requested network is released).</summary>
        internal void Rejoin(string ssid)
        {
            lock (gate) current = air.FirstOrDefault(n => n.Ssid == ssid);
        }
    }
}
