/*
 * Runs the registration screen. The constructor creates a view model bound to this page, then sets
 * up three custom entry controls for email, password and confirmation: icons, length limits,
 * placeholders bound to view-model resource strings, and filtering on every text change through
 * PatternChecker. Registred checks the fields with CheckEntryIsCorrect. Only when that returns an
 * empty string does it call App.AccountController.RegistrationAsync on a worker thread, and it
 * then hands the returned Status to Repareser, which shows a localized alert for each status.
 * Every handler catches and logs its own exceptions rather than letting them reach the caller.
 */
using LastVersionUA.Account;
using LastVersionUA.Extensions;
using LastVersionUA.Others;
using LastVersionUA.ViewModels;
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LastVersionUA.Others.PatternChecker;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        public RegistrationViewModel viewModel { get; set; }
        private Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public RegistrationPage()
        {
            CustomLogger.Info("Переход на страницу: RegistrationPage");
            // The view model is created and set as BindingContext before InitializeComponent, so
            // the XAML bindings resolve against it as soon as the controls are built.
            viewModel = new RegistrationViewModel(this);
            BindingContext = viewModel;
            InitializeComponent();
            CustomLogger.Info("Инициализация старницы: RegistrationPage прошла успешно");
            // Must come after InitializeComponent, because that is where EmailEntry and the other
            // named controls are assigned. Called earlier, they would be null, and the first
            // access would throw into the catch, leaving every entry unconfigured.
            StartedInitialization();
        }

        private void StartedInitialization()
        {
            // One try block covers all setup, so a failure at any step is logged and every step
            // after it is skipped.
            try
            {
                #region Email
                EmailEntry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("Mail.svg");
                EmailEntry.MainCustomEntry.ReturnType = ReturnType.Done;
                EmailEntry.MainCustomEntry.MaxLength = 128;
                // Pressing the Done key in the email field runs the view model's RetCommand.
                EmailEntry.MainCustomEntry.ReturnCommand = viewModel.RetCommand;
                EmailEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged3;
                // The placeholder is not a fixed string. It is bound through the view model's
                // Resources indexer under the key CountSymbolEmail.
                Binding CountSymbolPath = new Binding { Source = viewModel, Path = "Resources[CountSymbolEmail]" };
                EmailEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, CountSymbolPath);
                EmailEntry.MainCustomEntry.Keyboard = Keyboard.Email;
                #endregion

                #region ОсновнойПароль
                //Первий пароль: Пароль для входа в Облако
                PasswordEntry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("BlockLogo.svg");
                PasswordEntry.MainCustomEntry.ReturnType = ReturnType.Next;
                // The password layout of the custom control is turned on only for the two password
                // entries, not for the email entry.
                PasswordEntry.PasswordStacLayout.IsEnabled = true;
                PasswordEntry.PasswordStacLayout.IsVisible = true;
                PasswordEntry.MainCustomEntry.IsPassword = true;
                PasswordEntry.MainCustomEntry.MaxLength = 30;

                // Both password entries bind their placeholder to the same CountSymbolPassword key
                // and share the 30-character limit.
                Binding OsnPasswordCountPath = new Binding { Source = viewModel, Path = "Resources[CountSymbolPassword]" };
                PasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, OsnPasswordCountPath);
                PasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
                #endregion

                #region ПоддверідженияПароля
                ConfirmPassword_Entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("BlockLogo.svg");
                ConfirmPassword_Entry.MainCustomEntry.MaxLength = 30;
                ConfirmPassword_Entry.MainCustomEntry.ReturnType = ReturnType.Next;
                ConfirmPassword_Entry.PasswordStacLayout.IsEnabled = true;
                ConfirmPassword_Entry.PasswordStacLayout.IsVisible = true;
                ConfirmPassword_Entry.MainCustomEntry.IsPassword = true;
                ConfirmPassword_Entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged2;

                Binding ConfirmPasswordCountPath = new Binding { Source = viewModel, Path = "Resources[CountSymbolPassword]" };
                ConfirmPassword_Entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, ConfirmPasswordCountPath);
                #endregion
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// The numeric suffixes do not follow field order: 3 is the email handler, 1 the main
        /// password and 2 the confirmation. The cast to Entry holds because each handler is
        /// attached only to a MainCustomEntry.
        /// </summary>
        private void MainCustomEntry_TextChanged3(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The per-keystroke check uses the EmailCharCheck pattern type, which is separate
                // from the Email pattern that CheckEntryIsCorrect matches against the whole
                // address.
                PatternChecker.CheckWithPatrern((Entry)sender, e, StandartPattens.EmailCharCheck);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Identical to MainCustomEntry_TextChanged1, so both password fields accept the same
        /// CloudPassword character set.
        /// </summary>
        private void MainCustomEntry_TextChanged2(object sender, TextChangedEventArgs e)
        {
            try
            {
                PatternChecker.CheckWithPatrern((Entry)sender, e, StandartPattens.CloudPassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                PatternChecker.CheckWithPatrern((Entry)sender, e, StandartPattens.CloudPassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Builds one string with a newline-terminated localized message for each failed rule, so
        /// an empty result means every rule passed. For example, an empty password plus an
        /// unchecked policy box yields two lines. Task.FromResult only wraps the value; no
        /// asynchronous work happens here.
        /// </summary>
        private async Task<string> CheckEntryIsCorrect()
        {
            try
            {
                CustomLogger.Info("Проверка правильности заполнения полей");
                string errMessege = "";

                if (PasswordEntry.MainCustomEntry.Text == null || PasswordEntry.MainCustomEntry.Text == "")
                {
                    errMessege += $"{ viewModel.Resources["PasswordEntryNotField_Alert"]}\n";
                }

                // The confirmation fails when it is null or differs from the password. Password
                // "abc" with confirmation "abd" adds this message. An empty password with a null
                // confirmation adds both this and the password message.
                if (ConfirmPassword_Entry.MainCustomEntry.Text == null || ConfirmPassword_Entry.MainCustomEntry.Text != PasswordEntry.MainCustomEntry.Text)
                {
                    errMessege += $"{ viewModel.Resources["ConfirmOldPasswordIsNoCorrect"]}\n";
                }

                // The null and empty tests come first so that Regex.IsMatch is never given null.
                // The full address is then matched against the pattern whose Type is Email.
                if (EmailEntry.MainCustomEntry.Text == null
                    || EmailEntry.MainCustomEntry.Text == ""
                    || !System.Text.RegularExpressions.Regex.IsMatch(EmailEntry.MainCustomEntry.Text
                    , Patterns.Find(x => x.Type == StandartPattens.Email).PatternString))
                {
                    errMessege += $"{ viewModel.Resources["EmailEntryNotField_Alert"]}\n";
                }

                // Registration cannot proceed until the policy checkbox is ticked.
                if (!Policy_CheckBox.IsChecked)
                {
                    errMessege += $"{ viewModel.Resources["Policy_CheckBoxIsNotCheck_Alert"]}\n";
                }

                CustomLogger.Info($"Проверка заполнения прошла с статусом: {errMessege}");
                return await Task.FromResult(errMessege);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                return await Task.FromResult("");
            }
        }

        /// <summary>
        /// Every known status uses the same RegistrationNewAccount8_Alert title; only the message
        /// key changes. Only Success navigates, popping the whole stack back to the root page. Any
        /// other status gets the generic Result_Alert title, with the text produced by
        /// status.GetAllert().
        /// </summary>
        private async Task Repareser(Status status)
        {
            try
            {
                CustomLogger.Info($"Начало роботы роспаковщика РЕГИСТРАЦИОННОГО ПАКЕТА: {status}");
                switch (status.Statuses)
                {
                    case Status.CloudStatus.Success:
                        await DisplayAlert(viewModel.Resources["RegistrationNewAccount8_Alert"], viewModel.Resources["RegistrationNewAccount3_Alert"], viewModel.Resources["OK"]);

                        CustomLogger.Info("Возврат на страницу ВХОДА В АКАУНТ, после удачного входа");
                        await Navigation.PopToRootAsync();
                        break;

                    case Status.CloudStatus.Invalid:
                        await DisplayAlert(viewModel.Resources["RegistrationNewAccount8_Alert"], viewModel.Resources["RegistrationNewAccount4_Alert"], viewModel.Resources["OK"]);
                        break;

                    case Status.CloudStatus.Email_Error:
                        await DisplayAlert(viewModel.Resources["RegistrationNewAccount8_Alert"], viewModel.Resources["RegistrationNewAccount5_Alert"], viewModel.Resources["OK"]);
                        break;

                    case Status.CloudStatus.No_Determinate:
                        await DisplayAlert(viewModel.Resources["RegistrationNewAccount8_Alert"], viewModel.Resources["RegistrationNewAccount7_Alert"], viewModel.Resources["OK"]);
                        break;

                    case Status.CloudStatus.Duplicate_Login:
                        await DisplayAlert(viewModel.Resources["RegistrationNewAccount8_Alert"], viewModel.Resources["RegistrationNewAccount6_Alert"], viewModel.Resources["OK"]);
                        break;

                    default:
                        await DisplayAlert(viewModel.Resources["Result_Alert"], status.GetAllert(), viewModel.Resources["OK"]);
                        break;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Public entry point for the registration action. When validation fails, the collected
        /// messages are shown together and no network call is made.
        /// </summary>
        public async Task Registred()
        {
            try
            {
                CustomLogger.Info("Начало регистрации");

                CustomLogger.Info("Запуск проверки соответсвия полей");
                string errMessege = await CheckEntryIsCorrect();
                CustomLogger.Info($"Завершено проверку соответсвия полей со статусом: {errMessege}");
                if (errMessege == "")
                {
                    #region CheckCorrect
                    // Download is true only while RegistrationAsync runs and is set back to false
                    // before the result alert is shown.
                    viewModel.Download = true;

                    // The entry texts are copied into the view model first, and the registration
                    // call reads them back from there.
                    viewModel.Password = PasswordEntry.MainCustomEntry.Text;
                    viewModel.Email = EmailEntry.MainCustomEntry.Text;

                    CustomLogger.Info("Начало регистрации, через CloudWorker");
                    // Task.Run moves the registration off the UI thread. The await resumes on the
                    // captured UI context, so the property change and DisplayAlert that follow run
                    // on the main thread.
                    Status status = await Task.Run(async () => { return await App.AccountController.RegistrationAsync(viewModel.Password, viewModel.Email); });
                    CustomLogger.Info($"Завершение регистрации, через CloudWorker: {status.Statuses}");

                    viewModel.Download = false;

                    CustomLogger.Info($"Запуска репарсера РЕГИСТРАЦИОННЫХ ДАННЫХ");
                    await Repareser(status);
                    #endregion
                    // Returning here skips the invalid-input alert below.
                    return;
                }

                // Reached only when errMessege is not empty; it shows every failed rule in a
                // single alert.
                await DisplayAlert(viewModel.Resources["EntryIsNotCorrect"], errMessege, viewModel.Resources["OK"]);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Opens the configured policies address in the system browser when the policy text is
        /// tapped. As an async void event handler it has no caller to observe a failure, so
        /// exceptions are logged here.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(App.OEMConfigApp.PathPolcies);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
    }
}
