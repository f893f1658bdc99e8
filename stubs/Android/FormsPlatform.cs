// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity, the renderer and
// effect base classes and ToAndroid. Forms.Init installs a headless platform in Xamarin.Forms
// (HeadlessPlatform.cs) so pages, bindings and navigation work with no renderer.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            // Installs headless platform services, device info and resources in this stub, so no
            // native views are ever created, unlike Xamarin.Forms, whose Init installs the Android
            // platform services that build renderers for the activity.
            Device.PlatformServices = new Platform.Android.HeadlessPlatformServices();
            Device.Info = new Platform.Android.HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.HeadlessResourcesProvider>();
            DependencyService.Register<IDeserializer, Platform.Android.PropertiesDeserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms
{
    /// <summary>Names the renderer a rendering platform would create for a Forms view.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.Views;

    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        private Application application;
        private HeadlessNavigation navigation;
        private bool started, paused;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            navigation = new HeadlessNavigation(application);
            application.NavigationProxy.Inner = navigation;
            navigation.Show(application.MainPage);
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage)) navigation.Show(application.MainPage);
            };
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started) application?.SendStart();
            started = true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused) application?.SendResume();
            paused = false;
        }

        protected override void OnPause()
        {
            application?.SendSleep();
            paused = true;
            base.OnPause();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    /// <summary>Renders a Forms Switch as a native switch (created only by a rendering platform).</summary>
    public class SwitchRenderer
    {
        /// <summary>
        /// The constructor ignores the context and Element and Control stay null in this stub,
        /// unlike Xamarin.Forms, where the renderer sets both when it is attached to a Switch.
        /// </summary>
        public SwitchRenderer(Context context) { }
        public Switch Element { get; private set; }
        public global::Android.Widget.Switch Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Switch> e) { }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, View> { }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }
}
