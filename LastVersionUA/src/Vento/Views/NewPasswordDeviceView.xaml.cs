/*
 * Sets up a two-field password form for a device. Both entries are masked and limited to 4 digits
 * in engineer mode or 8 characters otherwise, and each text change goes through a pattern check.
 * The view builds its own NewPasswordDeviceViewModel, makes it the binding context and binds the
 * first entry's text to the model's Password. CheckEntryIsCorrect compares the two fields and
 * returns a warning string, which is empty when they pass. The host page comes in through
 * CallPage, which forwards it to the view model.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;

namespace LastVersionUA.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPasswordDeviceView : ContentView, IVentoView
    {
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public delegate void CallPageUpdateDelegate(Page page);
        public event CallPageUpdateDelegate CallPageUpdate;

        private BaseDevicePage callPage = null;

        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                // Null and the page already held are ignored, so the event fires only when the
                // page really changes.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    viewModel.CallPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        public NewPasswordDeviceViewModel viewModel { get; set; }

        public NewPasswordDeviceView(bool isIngener = false)
        {
            // The view model is created and IsIngener is set before StartInitialization runs,
            // because that method reads IsIngener to pick length limits, keyboard and placeholder.
            viewModel = new NewPasswordDeviceViewModel(this);
            viewModel.IsIngener = isIngener;
            BindingContext = viewModel;
            InitializeComponent();
            StartInitialization();
            // Subscribed after initialization; the handler copies the current page into the view
            // model again.
            CallPageUpdate += NewPasswordDeviceView_CallPageUpdate;

            // This binding replaces the OneWayToSource one set in StartInitialization, so Password
            // and the entry's text now update each other.
            Binding binding = new Binding { Source = viewModel, Path = "Password", Mode = BindingMode.TwoWay };
            PasswordEntry.MainCustomEntry.SetBinding(Entry.TextProperty, binding);
        }

        private void NewPasswordDeviceView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = callPage;
        }

        private void StartInitialization()
        {
            try
            {
                PasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;
                // The typed password is the one SendNewPassword writes to the unit.
                PasswordEntry.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding(nameof(viewModel.Password), BindingMode.OneWayToSource, source: viewModel));
                PasswordEntry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
                PasswordEntry.PasswordStacLayout.IsVisible = true;
                PasswordEntry.PasswordStacLayout.IsEnabled = true;
                PasswordEntry.MainCustomEntry.IsPassword = true;
                // Engineer mode allows at most 4 characters on a numeric keyboard; otherwise up to
                // 8 are allowed with the default keyboard.
                if (viewModel.IsIngener)
                {
                    PasswordEntry.MainCustomEntry.MaxLength = 4;
                    PasswordEntry.MainCustomEntry.Keyboard = Keyboard.Numeric;
                }
                else
                {
                    PasswordEntry.MainCustomEntry.MaxLength = 8;
                }
                PasswordEntry.MainCustomEntry.ReturnType = ReturnType.Next;
                // Placeholder text is read through the view model's Resources indexer; engineer
                // mode uses a different key and shows its text after the prefix "1-4 ".
                Binding pl = new Binding { Source= viewModel, Path = "Resources[CountSymbolDevicePWD]" };
                if (viewModel.IsIngener) 
                {
                    pl.Path = "Resources[CountSymbols]";
                    pl.StringFormat = "1-4 {0}";
                }
                PasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, pl);

                ForgotPasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
                ForgotPasswordEntry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
                ForgotPasswordEntry.PasswordStacLayout.IsVisible = true;
                ForgotPasswordEntry.PasswordStacLayout.IsEnabled = true;
                ForgotPasswordEntry.MainCustomEntry.IsPassword = true;
                if (viewModel.IsIngener)
                {
                    ForgotPasswordEntry.MainCustomEntry.MaxLength = 4;
                    ForgotPasswordEntry.MainCustomEntry.Keyboard = Keyboard.Numeric;
                }
                else
                {
                    ForgotPasswordEntry.MainCustomEntry.MaxLength = 8;
                }
                // Pressing return in the repeat field runs the view model's RetCommand, while the
                // first field only moves on through ReturnType.Next.
                ForgotPasswordEntry.MainCustomEntry.ReturnCommand = viewModel.RetCommand;
                Binding pl2 = new Binding { Source = viewModel, Path = "Resources[CountSymbolDevicePWD]" };
                if (viewModel.IsIngener)
                {
                    pl2.Path = "Resources[CountSymbols]";
                    pl2.StringFormat = "1-4 {0}";
                }
                ForgotPasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, pl2);


            }
            catch (Exception ex)
            {
                // Any failure here is logged, and the remaining setup steps are skipped.
                CustomLogger.Error($"{ex}");
            }
        }

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Both entries share the same DevicePassword pattern check; the sender is the
                // entry whose text changed.
                Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.DevicePassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.DevicePassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Проверка, все ли данные введены корректно и не ""
        /// </summary>
        /// <returns></returns>
        public string CheckEntryIsCorrect()
        {
            try
            {
                // An empty result means the input passed; the warning == "" tests below keep only
                // the first failure, so at most one line is returned.
                string warning = "";
                if(PasswordEntry.MainCustomEntry.Text == null)
                {
                    // Null text is turned into "" so Length can be read; through the two-way
                    // binding this also sets Password to "".
                    PasswordEntry.MainCustomEntry.Text = "";
                }
                // Empty fields are rejected only in engineer mode; outside it two empty fields are
                // equal and pass, so "" and "" give "".
                if(PasswordEntry.MainCustomEntry.Text.Length < 1 && viewModel.IsIngener)
                {
                    warning += viewModel.Resources["ConfirmOldPasswordIsNoCorrect"] + "\n";
                }
                if (ForgotPasswordEntry.MainCustomEntry.Text == null)
                {
                    ForgotPasswordEntry.MainCustomEntry.Text = "";
                }
                if (ForgotPasswordEntry.MainCustomEntry.Text.Length < 1 && viewModel.IsIngener && warning == "")
                {
                    warning += viewModel.Resources["ConfirmOldPasswordIsNoCorrect"] + "\n";
                }
                // Mismatch check: "1234" and "1235" yield the warning, while "1234" twice yields
                // "".
                if (PasswordEntry.MainCustomEntry.Text != ForgotPasswordEntry.MainCustomEntry.Text && warning == "")
                {
                    warning += viewModel.Resources["ConfirmOldPasswordIsNoCorrect"] + "\n";
                }
                return warning;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                // On an exception the error is logged and an empty string is returned, the same
                // value as a pass.
                return "";
            }
        }

        public Task InitializeAsync()
        {
            // No asynchronous setup is done; the returned task is already complete.
            return Task.CompletedTask;
        }
    }
}
