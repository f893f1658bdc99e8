// Stand-in for Android.App, Android.Content, Android.Content.PM, Android.OS, Android.Locations, Android.Util,
// Android.Runtime, Android.Provider and AndroidX.AppCompat.App: the members the head calls, and the
// entry points (Looper, Instrumentation) through which the launcher plays Android's part.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, UiMode = 0x200, ScreenLayout = 0x100, SmallestScreenSize = 0x800 }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, NoAnimation = 0x10000 }

    /// <summary>The phone's context: system services, broadcasts, the app's folders.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";

        private static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case WifiService: return Android.Net.Wifi.WifiManager.Instance;
                case ConnectivityService: return Android.Net.ConnectivityManager.Instance;
                case LocationService: return Android.Locations.LocationManager.Instance;
                default: return null;
            }
        }

        /// <summary>The app's private folder: ANDROID_FILES_DIR, else a "PriraVel" folder in this user's local data.</summary>
        public Java.IO.File FilesDir
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("ANDROID_FILES_DIR")
                    ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PriraVel", "files");
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public virtual void StartActivity(Intent intent) => Android.App.Instrumentation.ExecStartActivity(this, intent);

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            // Always returns null here; Android returns the latest sticky broadcast that matches
            // the filter, if there is one.
            return null;
        }

        /// <summary>Delivers the intent to the receivers registered for its action, on the main thread.</summary>
        public static void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets = new List<BroadcastReceiver>();
            lock (receivers)
                foreach (var r in receivers)
                    if (r.Value.Action == intent.Action) targets.Add(r.Key);
            foreach (var receiver in targets)
                Android.OS.Looper.MainLooper.Post(() => receiver.OnReceive(Android.App.Application.Context, intent));
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; }
        /// <summary>The activity class the intent names.</summary>
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        private static readonly Application context = new Application();
        public static Context Context => context;
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OverridePendingTransition(int enterAnim, int exitAnim) { }

        public virtual void Finish() => Instrumentation.Finished?.Invoke(this);

        /// <summary>
        /// Finishes only this activity; Android also finishes the activities below it in the task
        /// that share its affinity.
        /// </summary>
        public void FinishAffinity() => Finish();

        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }

    public class Window : Java.Lang.Object
    {
        public Android.Graphics.Color StatusBarColor { get; private set; }
        /// <summary>
        /// Only records the colour; on Android the status bar on screen is repainted.
        /// </summary>
        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }

    /// <summary>
    /// Android's side of starting activities and running their lifecycle. The launcher sets
    /// StartActivityHandler (Android's activity manager) and calls the lifecycle methods.
    /// </summary>
    public static class Instrumentation
    {
        public static Action<Context, Intent> StartActivityHandler { get; set; }
        public static Action<Activity> Finished { get; set; }

        internal static void ExecStartActivity(Context who, Intent intent)
        {
            if (StartActivityHandler == null) throw new InvalidOperationException("No activity manager: start the program through the launcher.");
            StartActivityHandler(who, intent);
        }

        public static void CallActivityOnCreate(Activity a, Bundle b) => a.PerformCreate(b);
        public static void CallActivityOnStart(Activity a) => a.PerformStart();
        public static void CallActivityOnResume(Activity a) => a.PerformResume();
        public static void CallActivityOnPause(Activity a) => a.PerformPause();
        public static void CallActivityOnStop(Activity a) => a.PerformStop();
        public static void CallActivityOnDestroy(Activity a) => a.PerformDestroy();
    }
}

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : Android.App.Activity { }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
    public class PersistableBundle : Java.Lang.Object { }

    public enum BuildVersionCodes { P = 28, Q = 29, R = 30, S = 31 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone's API level: ANDROID_SDK_INT, else 31 (Android 12).</summary>
            public static BuildVersionCodes SdkInt =>
                (BuildVersionCodes)int.Parse(System.Environment.GetEnvironmentVariable("ANDROID_SDK_INT") ?? "31");
        }
    }

    public static class Environment
    {
        /// <summary>The shared storage root: ANDROID_EXTERNAL_STORAGE, else "sdcard" beside the app's folder.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(
            System.Environment.GetEnvironmentVariable("ANDROID_EXTERNAL_STORAGE")
            ?? System.IO.Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "..", "sdcard"));
    }

    /// <summary>
    /// The main (UI) thread's message queue. The launcher prepares it on the thread that becomes the
    /// main thread and runs Loop there; Post queues work from any thread.
    /// </summary>
    public sealed class Looper
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; private set; }
        public Thread Thread { get; private set; }
        public bool IsCurrentThread => Thread.CurrentThread == Thread;

        public static void PrepareMainLooper()
        {
            MainLooper = new Looper { Thread = Thread.CurrentThread };
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
        }

        public void Post(Action action)
        {
            try { queue.Add(action); }
            catch (InvalidOperationException) { }
        }

        private readonly List<Func<bool>> idleHandlers = new List<Func<bool>>();

        /// <summary>Runs the handler each time the queue runs empty, until it returns false.</summary>
        public void AddIdleHandler(Func<bool> handler) => idleHandlers.Add(handler);

        /// <summary>Runs the queued work until Quit. A failing message is printed, as logcat would show it.</summary>
        public static void Loop()
        {
            var queue = MainLooper.queue;
            while (!queue.IsCompleted)
            {
                if (!queue.TryTake(out var action))
                {
                    action = () => MainLooper.idleHandlers.RemoveAll(handler => !handler());
                    Run(action);
                    if (!queue.TryTake(out action, Timeout.Infinite)) break;
                }
                Run(action);
            }
        }

        private static void Run(Action action)
        {
            // The loop then goes on with the next message, where on Android the uncaught exception
            // ends the process.
            try { action(); }
            catch (System.Exception e) { Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e); }
        }

        /// <summary>
        /// Work already queued still runs before Loop returns, as with Android's quitSafely;
        /// Android's quit drops pending messages.
        /// </summary>
        public void Quit() => queue.CompleteAdding();

        private sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLooper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (MainLooper.IsCurrentThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    MainLooper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.Locations
{
    /// <summary>The phone's location switch: on unless ANDROID_LOCATION is "off".</summary>
    public class LocationManager : Java.Lang.Object
    {
        internal static readonly LocationManager Instance = new LocationManager();
        public bool IsLocationEnabled => System.Environment.GetEnvironmentVariable("ANDROID_LOCATION") != "off";
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            Console.Error.WriteLine("D/" + tag + ": " + msg);
            // Always returns 0; Android returns the number of bytes written.
            return 0;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Resource ids are fixed at build time here; there is nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";

        public static class Panel
        {
            public const string ActionWifi = "android.settings.panel.action.WIFI";
        }
    }
}
