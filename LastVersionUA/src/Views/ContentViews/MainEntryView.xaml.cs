/*
 * A reusable entry control that combines a custom entry, a leading icon and a password-visibility
 * toggle, and exposes its return command, command parameter and keyboard type as bindable
 * properties. The constructor loads the XAML and copies the named elements into public properties
 * so that containing pages can reach them. It also hides and disables the toggle row by default.
 * Tapping the toggle switches password masking, moves the cursor to the end and refocuses the
 * entry. Focusing the entry also puts the cursor at the end.
 */
using System;
using LastVersionUA.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Extensions;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainEntryView : ContentView
    {
        #region Поля и Свойства

        //Комманда и параметры комманды введения
        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(
            "ReturnCommand", typeof(Command), typeof(MainEntryView), defaultValue: new Command(() => { }), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The ReturnCommand default above is a single no-op Command built once at registration and
        /// shared by every instance that never sets its own. This parameter defaults to null.
        /// </summary>
        public static readonly BindableProperty ReturnCommandParametrProperty = BindableProperty.Create(
            "ReturnCommandParametr", typeof(object), typeof(MainEntryView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Registered under the name "KeyboardType" to match the CLR property below, with a null
        /// default.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
            "KeyboardType",typeof(Keyboard), typeof(MainEntryView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public Keyboard KeyboardType
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public Command ReturnCommand
        {
            get { return (Command)GetValue(ReturnCommandProperty); }
            set { SetValue(ReturnCommandProperty, value); }
        }
        public object ReturnCommandParametr
        {
            get { return GetValue(ReturnCommandParametrProperty); }
            set { SetValue(ReturnCommandParametrProperty, value); }
        }

        public Icon FirstImage { get; set; }
        //Иконка глаза
        public Icon TwoImage { get; set; }

        public StackLayout PasswordStacLayout { get; set; }
        public CustomEntry MainCustomEntry { get; set; }
        public StackLayout MainStackLayout { get; set; }
        public CustomFrame MainFrame { get; set; }

        private string firstImageSource;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so rebinding to the same
        /// source triggers no refresh.
        /// </summary>
        public string FirstImageSource
        {
            get { return firstImageSource; }
            set
            {
                if (firstImageSource != value)
                {
                    firstImageSource = value;
                    OnPropertyChanged("FirstImageSource");
                }
            }
        }

        /// <summary>
        /// Логгер
        /// </summary>
        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        public MainEntryView()
        {
            // Must run before the assignments below, because the XAML-named fields are filled in
            // only by InitializeComponent.
            InitializeComponent();
            FirstImage = firstImage;
            TwoImage = PWDisVisible;
            PasswordStacLayout = passwordStacLayout;
            MainStackLayout = mainStackLayout;
            MainCustomEntry = mainCustomEntry;
            MainFrame = mainFrame;

            // The toggle row starts hidden and inactive, so a caller must re-enable it for
            // password fields.
            passwordStacLayout.IsEnabled = false;
            passwordStacLayout.IsVisible = false;
        }

        #region Обработчики
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                MainCustomEntry.IsPassword = !MainCustomEntry.IsPassword;

                // Text can be null before any input. For "abc" the cursor is set to 3, just after
                // the last character.
                if (MainCustomEntry.Text != null)
                    MainCustomEntry.CursorPosition = MainCustomEntry.Text.Length;

                // Waits 200 ms on the current thread before giving focus back to the entry.
                System.Threading.Thread.Sleep(200);
                MainCustomEntry.Focus();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed toggle leaves the view
                // running.
                CustomLogger.Error($"{ex}");
            }
        }

        private void mainCustomEntry_Focused(object sender, FocusEventArgs e)
        {
            // The cast assumes this handler is only attached to an Entry, or a type derived from
            // it.
            Entry myEntry = (Entry)sender;
            if (myEntry.Text != null)
                myEntry.CursorPosition = myEntry.Text.Length;
        }

        #endregion
    }
}
