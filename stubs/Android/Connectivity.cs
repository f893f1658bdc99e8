// Stand-in for Android.Net: ConnectivityManager and its NetworkCallback over the Wi-Fi stand-in
// (Wifi.cs). The Wi-Fi network the phone is on is the only network; a request with a Wi-Fi
// specifier joins that network if it is in range and the passphrase fits (OnAvailable), else fails
// (OnUnavailable); releasing the request returns the phone to the network it was on.
// The phone is Android 12 (API 31) unless ANDROID_SDK_INT says otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Net.Wifi;

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1 }
    public enum TransportType { Cellular = 0, Wifi = 1 }
    public enum NetCapability { Internet = 12 }

    public class Network : Java.Lang.Object
    {
        internal Network(string ssid) { Ssid = ssid; }
        internal string Ssid { get; }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public ConnectivityType Type { get; internal set; }
    }

    public abstract class NetworkSpecifier : Java.Lang.Object { }

    public class NetworkRequest : Java.Lang.Object
    {
        public NetworkSpecifier NetworkSpecifier { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly NetworkRequest request = new NetworkRequest();
            public Builder AddTransportType(TransportType transportType) => this;
            public Builder RemoveCapability(NetCapability capability) => this;
            public Builder SetNetworkSpecifier(NetworkSpecifier networkSpecifier) { request.NetworkSpecifier = networkSpecifier; return this; }
            public NetworkRequest Build() => request;
        }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();

        private readonly object gate = new object();
        private readonly HashSet<NetworkCallback> callbacks = new HashSet<NetworkCallback>();
        private readonly HashSet<NetworkCallback> released = new HashSet<NetworkCallback>();
        /// <summary>Callbacks whose request was fulfilled, with the network the phone left (to return to on release).</summary>
        private readonly Dictionary<NetworkCallback, string> joined = new Dictionary<NetworkCallback, string>();
        private Network wifiNetwork;

        /// <summary>The network the process is bound to (null: the default one).</summary>
        public Network BoundNetworkForProcess { get; private set; }

        public Network ActiveNetwork
        {
            get
            {
                lock (gate)
                {
                    var ssid = WifiManager.Instance.CurrentSsid;
                    if (ssid == null) return null;
                    if (wifiNetwork?.Ssid != ssid) wifiNetwork = new Network(ssid);
                    return wifiNetwork;
                }
            }
        }

        public Network[] GetAllNetworks() => ActiveNetwork == null ? new Network[0] : new[] { ActiveNetwork };

        public NetworkInfo GetNetworkInfo(Network network) => new NetworkInfo { Type = ConnectivityType.Wifi };

        public bool BindProcessToNetwork(Network network)
        {
            BoundNetworkForProcess = network;
            return true;
        }

        public void RegisterDefaultNetworkCallback(NetworkCallback networkCallback)
        {
            lock (gate) callbacks.Add(networkCallback);
            var active = ActiveNetwork;
            if (active != null) Task.Run(() => networkCallback.OnAvailable(active));
        }

        public void RequestNetwork(NetworkRequest request, NetworkCallback networkCallback)
        {
            lock (gate) callbacks.Add(networkCallback);
            var specifier = (WifiNetworkSpecifier)request.NetworkSpecifier;
            Task.Delay(200).ContinueWith(_ =>
            {
                lock (gate) if (!callbacks.Contains(networkCallback)) return;
                if (WifiManager.Instance.TryJoin(specifier.Ssid, specifier.Passphrase ?? "", out var previous))
                {
                    lock (gate) joined[networkCallback] = previous;
                    networkCallback.OnAvailable(ActiveNetwork);
                }
                else
                {
                    networkCallback.OnUnavailable();
                }
            });
        }

        public void UnregisterNetworkCallback(NetworkCallback networkCallback)
        {
            string previous;
            bool wasJoined;
            lock (gate)
            {
                if (!callbacks.Remove(networkCallback))
                {
                    // Releasing a callback twice throws before Android 12 and is only logged from then on.
                    if (!released.Contains(networkCallback))
                        throw new Java.Lang.IllegalArgumentException("NetworkCallback was not registered");
                    if ((int)Android.OS.Build.VERSION.SdkInt < 31)
                        throw new Java.Lang.IllegalArgumentException("NetworkCallback was already unregistered");
                    Android.Util.Log.Debug("ConnectivityManager", "NetworkCallback was already unregistered");
                    return;
                }
                released.Add(networkCallback);
                wasJoined = joined.TryGetValue(networkCallback, out previous);
                joined.Remove(networkCallback);
            }
            if (wasJoined) WifiManager.Instance.Rejoin(previous);
        }

        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network) { }
            public virtual void OnUnavailable() { }
        }
    }
}
