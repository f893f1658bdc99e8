// Stands in for Xamarin.Essentials.Connectivity: the network state comes from settings.
// ESSENTIALS_NETWORK_ACCESS: None, Local, ConstrainedInternet or Internet (default Internet).
// ESSENTIALS_CONNECTION_PROFILES: comma-separated profiles, e.g. WiFi (default WiFi; None or empty: none).
// While ConnectivityChanged has handlers, the settings are checked every second and a change raises it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The network state is rebuilt from the two settings on each read. The first
    /// ConnectivityChanged handler starts a one-second timer that compares a joined text of both
    /// settings with the last one seen, and removing the last handler disposes that timer.
    /// </summary>
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    /// <summary>
    /// The library's enum also has Bluetooth and Cellular, but only these names parse here. A
    /// profile such as Cellular in the setting makes Enum.Parse throw.
    /// </summary>
    public enum ConnectionProfile { Unknown, Ethernet, WiFi }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> profiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = profiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        static event EventHandler<ConnectivityChangedEventArgs> changed;
        static Timer timer;
        static string lastState;

        public static NetworkAccess NetworkAccess =>
            (NetworkAccess)Enum.Parse(typeof(NetworkAccess), Setting("ESSENTIALS_NETWORK_ACCESS", "Internet"), true);

        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            Setting("ESSENTIALS_CONNECTION_PROFILES", "WiFi")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => !p.Trim().Equals("None", StringComparison.OrdinalIgnoreCase))
                .Select(p => (ConnectionProfile)Enum.Parse(typeof(ConnectionProfile), p.Trim(), true))
                .ToList();

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                lock (typeof(Connectivity))
                {
                    if (changed == null)
                    {
                        lastState = State();
                        timer = new Timer(_ => Check(), null, 1000, 1000);
                    }
                    changed += value;
                }
            }
            remove
            {
                lock (typeof(Connectivity))
                {
                    changed -= value;
                    if (changed == null)
                        timer?.Dispose();
                }
            }
        }

        static string Setting(string name, string defaultValue) => Environment.GetEnvironmentVariable(name) ?? defaultValue;

        static string State() => NetworkAccess + ":" + string.Join(",", ConnectionProfiles);

        static void Check()
        {
            var state = State();
            if (state == lastState)
                return;
            lastState = state;
            changed?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }
}
