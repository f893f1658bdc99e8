// Stand-in for the Android platform layer of Xamarin.Forms (Platform.Android's platform services,
// device info, system styles, properties store and modal navigation), without renderers: the main
// thread is Android.OS.Looper's, sizes are plain, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class HeadlessPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light in this stub, unlike Xamarin.Forms on Android, which reads the
        /// night mode from the device's configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's text sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// The cancellation token is ignored in this stub, unlike Xamarin.Forms on Android, which
        /// passes it on to the HTTP request.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

        /// <summary>
        /// Always throws in this stub, unlike Xamarin.Forms on Android, which returns an isolated
        /// store for the app.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No image cache: nothing is rendered here.");

        /// <summary>
        /// Only writes the address to the console in this stub, unlike Xamarin.Forms on Android,
        /// which starts an activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("Android would open: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => Looper.MainLooper.Post(() => { if (callback()) StartTimer(interval, callback); }));
        }

        public void QuitApplication() => Looper.MainLooper.Quit();

        /// <summary>With no native view to measure, every view asks for a plain 40 x 40 (within the constraints).</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(40, widthConstraint), Math.Min(40, heightConstraint)));
    }

    /// <summary>Animation frames every 16 ms on the main thread while Forms wants them.</summary>
    public class HeadlessTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer() =>
            timer = new Timer(_ => Looper.MainLooper.Post(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A 1080 x 1920 phone screen at density 3 (360 x 640 scaled), portrait.</summary>
    public class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>Device.Styles: the platform's label styles.</summary>
    public class HeadlessResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            dictionary[Device.Styles.TitleStyleKey] = LabelStyle(24);
            dictionary[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            dictionary[Device.Styles.BodyStyleKey] = LabelStyle(14);
            dictionary[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            dictionary[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return dictionary;
        }

        private static Style LabelStyle(double fontSize) =>
            new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };
    }

    /// <summary>Application.Properties, kept in PropertyStore.forms in the app's folder.</summary>
    public class PropertiesDeserializer : IDeserializer
    {
        private static string StorePath => Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, "PropertyStore.forms");

        private static DataContractSerializer Serializer() => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(StorePath)) return Task.FromResult<IDictionary<string, object>>(null);
            using (var stream = File.OpenRead(StorePath))
                return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)Serializer().ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(StorePath))
                Serializer().WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The window: shows the main page and the modal pages over it. Whenever the main thread runs
    /// idle it looks which page shows (inside Shell, NavigationPage, tabs, flyout), lays it out on
    /// the screen and sends it Appearing (and the one before Disappearing), as a rendering platform
    /// does; PageShown tells who wants to know.
    /// </summary>
    public class HeadlessNavigation : INavigation
    {
        private readonly Application application;
        private readonly List<Page> modals = new List<Page>();
        private Page mainPage, shown;

        public HeadlessNavigation(Application application)
        {
            this.application = application;
            Current = this;
            Looper.MainLooper.AddIdleHandler(() => { ShowCurrent(); return Current == this; });
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (sender, args) =>
            {
                DialogShown?.Invoke($"{args.Title}: {args.Message} [{args.Accept} | {args.Cancel}]");
                args.SetResult(AlertAnswer(args));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (sender, args) =>
            {
                DialogShown?.Invoke($"{args.Title}: [{string.Join(" | ", args.Buttons)}] [{args.Destruction} | {args.Cancel}]");
                args.SetResult(ActionSheetAnswer(args));
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (sender, args) =>
            {
                DialogShown?.Invoke($"{args.Title}: {args.Message} [{args.Accept} | {args.Cancel}]");
                args.SetResult(PromptAnswer(args));
            });
        }

        public static HeadlessNavigation Current { get; private set; }
        public static event Action<Page> PageShown;
        /// <summary>An alert, action sheet or prompt opened; its text.</summary>
        public static event Action<string> DialogShown;
        /// <summary>The user's answers to dialogs; by default the dialog is dismissed (false, Cancel, null).</summary>
        public static Func<AlertArguments, bool> AlertAnswer { get; set; } = args => false;
        public static Func<ActionSheetArguments, string> ActionSheetAnswer { get; set; } = args => args.Cancel;
        public static Func<PromptArguments, string> PromptAnswer { get; set; } = args => null;

        public IReadOnlyList<Page> ModalStack => modals.ToList();
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        private Page Top => modals.Count > 0 ? modals[modals.Count - 1] : mainPage;

        /// <summary>The page on screen.</summary>
        public Page ShownPage
        {
            get
            {
                var page = Top;
                while (true)
                {
                    if (page is Shell shell)
                    {
                        if (shell.CurrentPage == null && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                            content.GetOrCreateContent();
                        if (shell.CurrentPage == null) return shell;
                        page = shell.CurrentPage;
                    }
                    else if (page is FlyoutPage flyout) page = flyout.Detail;
                    else if (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
                    else return page;
                }
            }
        }

        private void ShowCurrent()
        {
            var page = ShownPage;
            if (page == shown) return;
            shown?.SendDisappearing();
            shown = page;
            if (page == null) return;
            page.IsPlatformEnabled = true; // a page on screen shows its alerts
            Layout(page);
            page.SendAppearing();
            PageShown?.Invoke(page);
        }

        public void Show(Page page)
        {
            if (page == mainPage) return;
            foreach (var modal in modals) modal.SendDisappearing();
            modals.Clear();
            mainPage?.SendDisappearing();
            mainPage = page;
            if (page == null) return;
            page.IsPlatformEnabled = true;
            Layout(page);
            page.SendAppearing();
        }

        private static void Layout(Page page)
        {
            // A page on screen is platform-enabled, so its alerts show instead of waiting.
            page.IsPlatformEnabled = true;
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
        }

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            Top?.SendDisappearing();
            modal.Parent = application;
            modals.Add(modal);
            Layout(modal);
            modal.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var modal = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            modal.SendDisappearing();
            modal.Parent = null;
            Top?.SendAppearing();
            return Task.FromResult(modal);
        }

        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException("Use a NavigationPage.");
        public Task<Page> PopAsync() => throw new InvalidOperationException("Use a NavigationPage.");
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException("Use a NavigationPage.");
        public Task PopToRootAsync() => throw new InvalidOperationException("Use a NavigationPage.");
        public Task PopToRootAsync(bool animated) => throw new InvalidOperationException("Use a NavigationPage.");
        public Task PushAsync(Page page) => throw new InvalidOperationException("Use a NavigationPage.");
        public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException("Use a NavigationPage.");
        public void RemovePage(Page page) => throw new InvalidOperationException("Use a NavigationPage.");
    }
}
