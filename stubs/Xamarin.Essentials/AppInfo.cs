// Stands in for Xamarin.Essentials AppInfo, VersionTracking, DevicePlatform, Browser and
// ExperimentalFeatures, off a phone. Settings: ESSENTIALS_APP_NAME (default: the entry assembly's
// name) and ESSENTIALS_APP_VERSION (default: the entry assembly's version).
// Browser.OpenAsync opens nothing: it records the request (Opened) and prints it on standard output.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string Name =>
            Environment.GetEnvironmentVariable("ESSENTIALS_APP_NAME") ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "";
    }

    public static class VersionTracking
    {
        public static string CurrentVersion =>
            Environment.GetEnvironmentVariable("ESSENTIALS_APP_VERSION") ?? Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0";
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => name ?? "";
    }

    public static class Browser
    {
        /// <summary>The addresses asked for, oldest first.</summary>
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            lock (Opened) Opened.Add(uri);
            Console.WriteLine($"Browser.OpenAsync: {uri}");
            return Task.CompletedTask;
        }
    }

    public static class ExperimentalFeatures
    {
        static readonly HashSet<string> enabled = new HashSet<string>();

        public static void Enable(params string[] featureNames)
        {
            lock (enabled)
                enabled.UnionWith(featureNames);
        }
    }
}
