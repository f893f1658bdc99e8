/*
 * A reusable button-like view that exposes a name text, a symbol text and a command as bindable
 * properties, so a page can set them in XAML or by binding. The constructor makes the view its own
 * binding context, so the controls declared in its XAML can bind to these properties by name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainButtonView : ContentView
    {

        /// <summary>
        /// Bindings to this property are two-way unless they say otherwise, and an unset view holds
        /// an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty NameTextLabelProperty = BindableProperty.Create(
            propertyName: "NameTextLabel",
            returnType: typeof(string),
            declaringType: typeof(MainButtonView),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay);
        public string NameTextLabel
        {
            get { return (string)GetValue(NameTextLabelProperty); }
            set { SetValue(NameTextLabelProperty, value); }
        }

        public static readonly BindableProperty SymbolTextLabelProperty = BindableProperty.Create(
            propertyName: "SymbolTextLabel",
            returnType: typeof(string),
            declaringType: typeof(MainButtonView),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay);
        public string SymbolTextLabel
        {
            get { return (string)GetValue(SymbolTextLabelProperty); }
            set { SetValue(SymbolTextLabelProperty, value); }
        }


        /// <summary>
        /// The default command is created once and shared by every view that sets no command of its
        /// own. Running it calls TestClick, which does nothing.
        /// </summary>
        public static readonly BindableProperty CustomCommandProperty = BindableProperty.Create(
            propertyName: "CustomCommand",
            returnType: typeof(System.Windows.Input.ICommand),
            declaringType: typeof(MainButtonView),
            defaultValue: new Command(TestClick),
            defaultBindingMode: BindingMode.TwoWay);
        public System.Windows.Input.ICommand CustomCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(CustomCommandProperty); }
            set { SetValue(CustomCommandProperty, value); }
        }

        
        public MainButtonView()
        {
            // Setting the context before the XAML loads means its internal bindings resolve
            // against this view from the start.
            BindingContext = this;
            InitializeComponent();
        }
        //button demo action
        #region
        private static void TestClick(object obj)
        {
        }
        #endregion
    }
}
