/*
 * A login page that configures two custom entry controls for login and password, checks that both
 * are filled, and passes their text to App.AccountController. On a Success status it stores the
 * returned email in the edit-account view and navigates to the device list; any other status shows
 * an alert. Each time the page appears, if the controller already reports an account status, it
 * logs in again in the background and updates the email without navigating. The cleanFieldIsActive
 * flag stops the controller's status-change callback from clearing the fields while a page-driven
 * login is running, and the registration and password-recovery buttons share the App.ClickControl
 * flag as a tap guard.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Others;
using LastVersionUA.Account;
using LastVersionUA.ViewModels;
using LastVersionUA.Extensions;
using LastVersionUA.Views.ContentViews;
using Xamarin.Essentials;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountPage : ContentPage
    {
        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// While true, CleanField empties both entries. LoginingWithPage sets it to false for the
        /// length of its own login, so a status update raised by that login does not wipe the
        /// fields before the result is shown.
        /// </summary>
        public bool cleanFieldIsActive = true;

        /// <summary>
        /// Assigned in the constructor, so it refers to the most recently created instance.
        /// </summary>
        public static AccountPage Current { get; private set; }

        public Views.ContentViews.EditAccountView EditAccountView { get; }
        public Views.ContentViews.Download AuthorizationView { get; set; }

        private bool isAppearing { get; set; }


        public ViewModels.AccountViewModel viewModel { get; set; }

        /// <summary>
        /// The view model is created and bound before InitializeComponent so XAML bindings resolve
        /// against it. The named controls (authorizationView, editAccountView, LoginEntry,
        /// PasswordEntry) exist only after InitializeComponent, so they are captured and configured
        /// after that call.
        /// </summary>
        public AccountPage()
        {
            CustomLogger.Info("Запуск страницы: " + nameof(AccountPage));
            Current = this;
            viewModel = new ViewModels.AccountViewModel(this);
            BindingContext = viewModel;

            InitializeComponent();
            AuthorizationView = authorizationView;
            StartedInitialization();

            EditAccountView = editAccountView;

            Appearing += AccountPage_Appearing;
            // From here on, every status change reported by the controller clears the entry
            // fields, unless a page-driven login is in progress.
            App.AccountController.UpdateAccountStatusAction += AccountController_UpdateAccountStatusAction;

        }

        /// <summary>
        /// The new status is passed to EnabledTolbarItem, and CleanField posts the clearing to the
        /// main thread.
        /// </summary>
        private void AccountController_UpdateAccountStatusAction(bool obj)
        {
            EnabledTolbarItem(obj);
            CleanField();
            
        }

        /// <summary>
        /// Because this is an async void event handler, exceptions cannot reach the caller and are
        /// logged here. Download is reset on both the normal and the error path, so the busy state
        /// does not stick.
        /// </summary>
        private async void AccountPage_Appearing(object sender, EventArgs e)
        {
            try
            {

                

                viewModel.Download = true;

                CustomLogger.Info("Попытка залогироваться");
                if (App.AccountController.AccountStatus)
                {
                    // The login runs on a thread-pool thread. Its result then goes to
                    // ResponseCheck, which posts any alert to the main thread.
                    var response = await Task.Run(async () =>
                    {

                        return await App.AccountController.LoginingAsync();
                    });

                    ResponseCheck(response);
                }
                viewModel.Download = false;

            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                viewModel.Download = false;
            }

        }

        /// <summary>
        /// Unlike DisplayResult, a Success here only sets the email and does not navigate. Invalid
        /// is ignored without an alert. Every other status, listed or not, falls through to default
        /// and shows the text from GetAllert.
        /// </summary>
        void ResponseCheck((Status, string) response)
        {
            switch (response.Item1.Statuses)
            {
                case Status.CloudStatus.Success:
                    
                    EditAccountView.viewModel.Email = response.Item2;
                    return;
                case Status.CloudStatus.Invalid:
                    break;
                case Status.CloudStatus.Email_Error:
                case Status.CloudStatus.Not_Found:
                case Status.CloudStatus.Not_Found_Devices:
                case Status.CloudStatus.Duplicate:
                case Status.CloudStatus.No_Determinate:
                case Status.CloudStatus.NoInternet:
                case Status.CloudStatus.NoAccount:
                case Status.CloudStatus.Duplicate_Login:
                default:
                    // Posts the alert and returns without waiting for the dialog. The inner
                    // try/catch is needed because an exception inside the posted lambda would not
                    // propagate back to ResponseCheck.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {

                            await DisplayAlert(viewModel.Resources["Result_Alert"], response.Item1.GetAllert(), viewModel.Resources["OK"]);
                        }
                        catch (Exception ex)
                        {
                            CustomLogger.Error($"{ex}");
                        }

                    });
                    break;
            }
        }

        /// <summary>
        /// Login entry: the return key moves to the next field and input is limited to 128
        /// characters. Password entry: input is limited to 60 characters and hidden, the return key
        /// runs viewModel.RetCommand, and every text change is filtered by a pattern check.
        /// </summary>
        void StartedInitialization()
        {
            try
            {

                
                CustomLogger.Info("Инициализация старницы: " + nameof(AccountPage) + " прошла успешно");
                LoginEntry.MainCustomEntry.ReturnType = ReturnType.Next;
                LoginEntry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("HumanLogo.svg");
                LoginEntry.MainCustomEntry.MaxLength = 128;
                // The binding path indexes the view model's Resources by key, so the placeholder
                // shows whatever value that key holds.
                LoginEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolLogin]" });
                PasswordEntry.MainCustomEntry.ReturnCommand = viewModel.RetCommand;
                PasswordEntry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("BlockLogo.svg");
                PasswordEntry.MainCustomEntry.MaxLength = 60;
                PasswordEntry.PasswordStacLayout.IsVisible = true;
                PasswordEntry.PasswordStacLayout.IsEnabled = true;
                PasswordEntry.MainCustomEntry.IsPassword = true;
                PasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
                PasswordEntry.MainCustomEntry.IsPasswordNative = true;
                PasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolPassword]" });


            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// The flag is read when this method is called, not when the posted clearing runs on the
        /// main thread.
        /// </summary>
        public void CleanField()
        {
            if (cleanFieldIsActive)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        LoginEntry.MainCustomEntry.Text = "";
                        PasswordEntry.MainCustomEntry.Text = "";

                    }
                    catch (Exception ex)
                    {
                        CustomLogger.Error($"{ex}");
                    }


                });
            }
        }


        /// <summary>
        /// The only subscription is on PasswordEntry's inner entry, so sender is always that Entry,
        /// and each change is checked against the CloudPassword pattern.
        /// </summary>
        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                PatternChecker.CheckWithPatrern((Entry)sender, e, PatternChecker.StandartPattens.CloudPassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }



        /// <summary>
        /// CheckEntryIsCorrect returns an empty string when both fields are filled and otherwise
        /// returns the combined messages. Login and password are stored in the controller before
        /// LoginingAsync, which uses those stored values. Download is cleared before DisplayResult,
        /// so the busy state is not shown behind the alert.
        /// </summary>
        public async Task LoginingWithPage()
        {
            try
            {
                CustomLogger.Info("Запуск проверки полей на правильность заполнения");
                string res = CheckEntryIsCorrect();
                CustomLogger.Info("Результат проверки полей на правильность заполнения: " + res);


                if (res == "")
                {
                    cleanFieldIsActive = false;

                    viewModel.Download = true;
                    CustomLogger.Info("Попытка залогироваться");
                    App.AccountController.UpdateLogin(LoginEntry.MainCustomEntry.Text);
                    App.AccountController.UpdateToken(PasswordEntry.MainCustomEntry.Text);

                    var response = await App.AccountController.LoginingAsync();
                    CustomLogger.Info("Проверка активности кнопки добавить устройства");

                    viewModel.Download = false;

                    
                    // Because this call is awaited, cleanFieldIsActive is restored only after the
                    // alert is dismissed or the navigation finishes.
                    await DisplayResult(response);
                    cleanFieldIsActive = true;
                }

                else
                {
                    await DisplayAlert(viewModel.Resources["EntryIsNotCorrect"], res, viewModel.Resources["OK"]);
                    
                }




            }
            catch (Exception ex)
            {
                viewModel.Download = false;
                CustomLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Success sets the email and navigates to the absolute route "//devicelist". Every other
        /// status shows an alert. Unlike ResponseCheck, Invalid also reaches default here and
        /// produces an alert.
        /// </summary>
        async Task DisplayResult((Status, string) response)
        {
            switch (response.Item1.Statuses)
            {
                case Status.CloudStatus.Success:
                    {
                        EditAccountView.viewModel.Email = response.Item2;
                        await Shell.Current.GoToAsync("//devicelist");
                    }

                    break;
                case Status.CloudStatus.Email_Error:
                case Status.CloudStatus.Not_Found:
                case Status.CloudStatus.Not_Found_Devices:
                case Status.CloudStatus.Duplicate:
                case Status.CloudStatus.No_Determinate:
                case Status.CloudStatus.NoInternet:
                case Status.CloudStatus.NoAccount:
                case Status.CloudStatus.Duplicate_Login:
                default:
                    await DisplayAlert(viewModel.Resources["Result_Alert"], response.Item1.GetAllert(), viewModel.Resources["OK"]);
                    break;
            }
        }








        /// <summary>
        /// Each empty or null field adds its own localized message followed by a newline, so with
        /// both fields empty the result has two lines. Whitespace-only text counts as filled. If an
        /// exception occurs, it returns "", which LoginingWithPage reads as passing validation.
        /// </summary>
        string CheckEntryIsCorrect()
        {
            try
            {
                string res = "";
                if (this.LoginEntry.MainCustomEntry.Text == null || this.LoginEntry.MainCustomEntry.Text == "")
                {
                    res += viewModel.Resources["LoginEntryNotField_Alert"] + "\n";
                }

                if (this.PasswordEntry.MainCustomEntry.Text == null || this.PasswordEntry.MainCustomEntry.Text == "")
                {
                    res += viewModel.Resources["PasswordEntryNotField_Alert"] + "\n";
                }
                return res.ToString();
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// While App.ClickControl is false, taps are ignored. The flag is set back to true only
        /// after PushAsync completes, so a double tap cannot push the page twice.
        /// </summary>
        async void Registration_Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    

                    CustomLogger.Info("Переход на страницу: RegistrationPage");
                    await Navigation.PushAsync(new RegistrationPage());

                    App.ClickControl = true;
                }

            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Uses the same App.ClickControl tap guard as the registration button, this time around
        /// pushing ForgotPasswordPage.
        /// </summary>
        async void ForgotPassword_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    

                    CustomLogger.Info("Переход на страницу: ForgotPasswordPage");

                    await Navigation.PushAsync(new ForgotPasswordPage());

                    App.ClickControl = true;
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        

        public void EnabledTolbarItem(bool status)
        {
           
        }


  
    }
}
