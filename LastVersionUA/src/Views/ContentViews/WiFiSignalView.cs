using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WiFiSignalView : ContentView
    {
        /// <summary>
        /// Signal defaults to 0 and binds one way, source to view.
        /// </summary>
        public static readonly BindableProperty SignalProperty = BindableProperty.Create(nameof(Signal), typeof(int), typeof(ContentView), 0, BindingMode.OneWay);
        public int Signal
        {
            get { return (int)GetValue(SignalProperty); }
            set { SetValue(SignalProperty, value); }
        }

        public WiFiSignalView()
        {
            // Set on the content after InitializeComponent, so bindings in this view's XAML resolve against the
            // view's own properties.
            InitializeComponent();
            if (Content != null) Content.BindingContext = this;
        }
    }
}
