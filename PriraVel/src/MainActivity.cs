/*
 * Hosts the Xamarin.Forms app in one portrait activity and supplies the Android sides of its
 * services; the assembly attributes tie CustomSwitch and FrameShadowEffect to their Android
 * renderer and effect. OnCreate keeps an order: record the activity, initialise Forms, register
 * each platform service with DependencyService, and only then build App, so App can resolve them.
 * The two action-mode overrides keep ActionModeAndroid.Current and
 * App.ActionMenuAndroidIsActivation in step with the selection mode the action bar opens and
 * closes.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using LastVersionUA;
using LastVersionUA.Interfaces;
using LastVersionUA.Renderers;
using LastVersionUA.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomSwitch), typeof(PriraVel.CustomSwitchRenderer))]
[assembly: ResolutionGroupName("LastVersionUA")]
[assembly: ExportEffect(typeof(PriraVel.FrameShadowEffect), "FrameShadowEffect")]

namespace PriraVel
{
    /// <summary>
    /// The Forms activity SplashActivity starts: sets up Forms and the platform services, then
    /// loads the app.
    /// </summary>
    [Activity(Label = "PriraVel", Theme = "@style/MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate and used by CloseApplication; null until the first OnCreate.
        /// </summary>
        public static MainActivity CurrentMainActivity { get; private set; }

        public void SetStatusBarColor(Android.Graphics.Color color)
        {
            Window.SetStatusBarColor(color);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CurrentMainActivity = this;

            // Forms must be initialised before any Forms type, the DependencyService included, is
            // used.
            Forms.Init(this, savedInstanceState);

            DependencyService.Register<IWiFiManagerAndroid, WiFiManager>();
            DependencyService.Register<ISystemPlatform, SystemPlatform>();
            DependencyService.Register<ILocalTimeZoneProvider, LocalTimeZoneProvider>();
            DependencyService.Register<IStyleChange, StyleChange>();
            DependencyService.Register<IFileWorker, FileWorker>();
            DependencyService.Register<ILocalize, Localize>();
            DependencyService.Register<ICloseApplication, CloseApplication>();
            DependencyService.Register<ILocationManagerService, LocationManagerService>();
            DependencyService.Register<IActionModeAndroid, ActionModeAndroid>();

            // App is built last, once every service it may resolve is registered.
            LoadApplication(new App());
        }

        /// <summary>A long press on a device row opened the action bar's selection mode: the list checks, unless it is empty.</summary>
        public override void OnSupportActionModeStarted(AndroidX.AppCompat.View.ActionMode mode)
        {
            base.OnSupportActionModeStarted(mode);
            ActionModeAndroid.Current = mode;
            // When the app has the menu disabled the mode is finished at once, and
            // OnSupportActionModeFinished then clears Current and the flag.
            if (App.DisabledActivationMenuAndroid) mode.Finish();
            else DependencyService.Get<IActionModeAndroid>().ActionModeEnabled();
        }

        public override void OnSupportActionModeFinished(AndroidX.AppCompat.View.ActionMode mode)
        {
            base.OnSupportActionModeFinished(mode);
            ActionModeAndroid.Current = null;
            // The flag is cleared however the mode ended, by an item, the back key or
            // ActionModeDisable, so it cannot stay on after the bar closes.
            App.ActionMenuAndroidIsActivation = false;
        }
    }
}
