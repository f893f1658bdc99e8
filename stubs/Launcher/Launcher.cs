// Stand-in for Android's activity manager and the phone's screen: starts the activity PriraVel marks
// MainLauncher, runs the activity lifecycle, creates the activity each StartActivity names, keeps the
// main thread running and prints which page and which dialog shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Launcher
{
    public static class AndroidLauncher
    {
        private static readonly List<Activity> activities = new List<Activity>();
        private static readonly object startGate = new object();

        /// <summary>The program's main (UI) thread; it runs until the last activity finishes.</summary>
        public static Thread MainThread { get; private set; }

        /// <summary>
        /// Starts the program as Android would (once per process) and returns its Forms application
        /// when its main page exists.
        /// </summary>
        public static Xamarin.Forms.Application Start(TimeSpan timeout)
        {
            var ready = new ManualResetEventSlim();
            lock (startGate)
            {
                if (MainThread == null)
                {
                    MainThread = new Thread(() =>
                    {
                        Looper.PrepareMainLooper();
                        Instrumentation.StartActivityHandler = (who, intent) => Looper.MainLooper.Post(() => Launch(intent));
                        Instrumentation.Finished = activity => Looper.MainLooper.Post(() => Finish(activity));
                        Looper.MainLooper.Post(() => Launch(new Intent(Application.Context, MainLauncherActivity())));
                        Looper.Loop();
                    }) { Name = "main", IsBackground = true };
                    MainThread.Start();
                }
            }
            var deadline = DateTime.UtcNow + timeout;
            while (Xamarin.Forms.Application.Current?.MainPage == null)
            {
                if (!MainThread.IsAlive) throw new InvalidOperationException("The program ended before it showed a page.");
                if (DateTime.UtcNow > deadline) throw new TimeoutException("The program showed no main page.");
                Thread.Sleep(20);
            }
            return Xamarin.Forms.Application.Current;
        }

        /// <summary>The activity the app's manifest entry marks MainLauncher.</summary>
        private static Type MainLauncherActivity() =>
            Assembly.Load("PriraVel").GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>Starts the activity the intent names; one that fails to start ends the program, as on Android.</summary>
        private static void Launch(Intent intent)
        {
            if (intent.Component == null)
            {
                Console.WriteLine("Android would open: " + intent.Action);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            var previous = activities.LastOrDefault();
            if (previous != null) Instrumentation.CallActivityOnPause(previous);
            activities.Add(activity);
            try
            {
                Instrumentation.CallActivityOnCreate(activity, null);
                Instrumentation.CallActivityOnStart(activity);
                Instrumentation.CallActivityOnResume(activity);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("FATAL EXCEPTION: main\nUnable to start activity " + intent.Component.FullName + ": " + e);
                Looper.MainLooper.Quit();
                return;
            }
            if (previous == null) return;
            Instrumentation.CallActivityOnStop(previous);
            if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                activities.Remove(previous);
                Instrumentation.CallActivityOnDestroy(previous);
            }
        }

        private static void Finish(Activity activity)
        {
            if (!activities.Remove(activity)) return;
            Instrumentation.CallActivityOnPause(activity);
            var below = activities.LastOrDefault();
            if (below != null)
            {
                Instrumentation.CallActivityOnStart(below);
                Instrumentation.CallActivityOnResume(below);
            }
            Instrumentation.CallActivityOnStop(activity);
            Instrumentation.CallActivityOnDestroy(activity);
            if (below == null) Looper.MainLooper.Quit();
        }

        public static void Main()
        {
            HeadlessNavigation.PageShown += page => Console.WriteLine("Page: " + page.GetType().FullName + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\""));
            HeadlessNavigation.DialogShown += text => Console.WriteLine("Dialog: " + text);
            Start(TimeSpan.FromMinutes(1));
            MainThread.Join();
        }
    }
}
