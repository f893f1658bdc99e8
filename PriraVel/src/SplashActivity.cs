/*
 * Launcher activity shown in portrait with the splash theme. When it resumes, it starts
 * MainActivity without animation. Because NoHistory is set, the splash does not stay on the back
 * stack.
 */
using Android.App;
using Android.OS;
using Android.Util;
using AndroidX.AppCompat.App;
using System.Threading.Tasks;

namespace PriraVel
{
    [Activity(Theme = "@style/MyTheme.Splash", NoHistory =true, MainLauncher = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashActivity : AppCompatActivity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }

        protected override void OnResume()
        {
            base.OnResume();

            // MainActivity is started from a pool task, so OnResume returns at once. The
            // NoAnimation flag and the zeroed transition below keep the switch from animating.
            Task startupWork = new Task(() =>
            {
                StartActivity(new Android.Content.Intent(global::Android.App.Application.Context, typeof(MainActivity)).AddFlags(Android.Content.ActivityFlags.NoAnimation));
            });
            startupWork.Start();
        }

        /// <summary>
        /// The empty override swallows the back button, so the splash cannot be left before
        /// MainActivity opens.
        /// </summary>
        public override void OnBackPressed() { }

        /// <summary>
        /// The requested animation ids are ignored and 0,0 is always passed, which means no
        /// transition animation.
        /// </summary>
        public override void OverridePendingTransition(int enterAnim, int exitAnim)
        {
            base.OverridePendingTransition(0,0);
        }
    }
}
