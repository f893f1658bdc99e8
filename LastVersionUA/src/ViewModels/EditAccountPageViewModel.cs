/*
 * Drives an account-edit page. It binds login, old, new and confirm passwords and email. The
 * return command validates those entries, sends them through
 * App.AccountController.UpdatePasswordAndEmail, and then shows a result and navigates according to
 * the returned status. Account removal runs through a GetStringViewModel dialog: RemoveCommand
 * opens it, and its confirm command runs ConfirmAction, which checks the typed string before
 * calling RemoveAccountAsync. A subscription to the controller's status event keeps Login current
 * and clears the other fields when the status turns false.
 */
using LastVersionUA.Views;
using NLog;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using LastVersionUA.Account;
using static LastVersionUA.Account.Status;
using static LastVersionUA.Others.PatternChecker;

namespace LastVersionUA.ViewModels
{
    public class EditAccountPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Each backing store pairs with a public property whose setter raises OnPropertyChanged
        /// only when the value actually changes, so re-assigning the same text does not re-notify
        /// bindings.
        /// </summary>
        private string login { get; set; }
        public string Login
        {
            get => login;
            set
            {
                if (login != value)
                {
                    login = value;
                    OnPropertyChanged(nameof(Login));
                }
            }
        }
        private string oldpassword { get; set; }
        public string OldPassword
        {
            get => oldpassword;
            set
            {
                if (oldpassword != value)
                {
                    oldpassword = value;
                    OnPropertyChanged(nameof(OldPassword));
                }
            }
        }
        private string newpassword { get; set; }
        public string NewPassword
        {
            get => newpassword;
            set
            {
                if (newpassword != value)
                {
                    newpassword = value;
                    OnPropertyChanged(nameof(NewPassword));
                }
            }
        }
        private string confirmpassword { get; set; }
        /// <summary>
        /// EntryIsCorrectAsync compares this value with NewPassword; binding paths and the
        /// notification must use this exact property name.
        /// </summary>
        public string ComfirmPassword
        {
            get => confirmpassword;
            set
            {
                if (confirmpassword != value)
                {
                    confirmpassword = value;
                    OnPropertyChanged(nameof(ComfirmPassword));
                }
            }
        }
        private string email { get; set; }
        public string Email
        {
            get => email;
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged(nameof(Email));
                }
            }
        }

        public Command RetCommand { get; set; }
        public Command RemoveCommand { get; set; }

        /// <summary>
        /// Taken from AccountPage.Current once in the constructor, so later alerts appear on
        /// whichever page was current at that moment.
        /// </summary>
        public AccountPage CallPage { get; set; }
        public GetStringViewModel GetStringViewModel { get; set; }
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public EditAccountPageViewModel()
        {
            GetStringViewModel = new GetStringViewModel();
            // The dialog's confirm command is assigned here; the dialog itself only supplies a
            // close command that hides it.
            GetStringViewModel.ConfirmActionCommand = new Command(ConfirmAction);
            RemoveCommand = new Command(async () =>
            {
                await RemoveAccount();
            });
            CallPage = AccountPage.Current;
            RetCommand = new Command(async () => await ReturnAsync());
            // The controller raises this event with the new status flag, and the handler below
            // copies Login and resets the other fields.
            App.AccountController.UpdateAccountStatusAction += AccountController_UpdateAccountStatusAction;
        }
        /// <summary>
        /// Parameters that are not strings are ignored. An empty string, or one that does not equal
        /// the controller's Token, only shows an alert and leaves the dialog open. A match shows
        /// the busy indicator while removing the account, reports the Status text and then hides
        /// the dialog.
        /// </summary>
        async void ConfirmAction(object obj)
        {
            if (obj is string input)
            {
                if (string.IsNullOrEmpty(input))
                {
                    await ((Page)Shell.Current).DisplayAlert(Resources["Attention_Allert"], Resources["PasswordEntryNotField_Alert"], Resources["OK"]);
                    return;
                }
                else
                {
                    if (input == App.AccountController.Token)
                    {
                        Download = true;
                        Status try_ = await App.AccountController.RemoveAccountAsync(App.OEMConfigApp.CodeCompany);
                        await CallPage.DisplayAlert(Resources["Result_Alert"], try_.GetAllert(), Resources["OK"]);
                        Download = false;
                        GetStringViewModel.IsVisible = false;
                    }
                    else
                    {
                        await ((Page)Shell.Current).DisplayAlert(Resources["Attention_Allert"], Resources["Invalid"], Resources["OK"]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The dialog opens only while AccountStatus is true; otherwise the command does nothing.
        /// </summary>
        private async Task RemoveAccount()
        {
            if (App.AccountController.AccountStatus)
            {
                GetStringViewModel.IsVisible = true;
            }
        }

        /// <summary>
        /// obj is the new account status: Login is always refreshed, and password and email entries
        /// are blanked only when it is false.
        /// </summary>
        private void AccountController_UpdateAccountStatusAction(bool obj)
        {
            Login = App.AccountController.Login;

            if (!obj)
            {
                OldPassword = "";
                NewPassword = "";
                ComfirmPassword = "";
                Email = "";
            }
        }

        public async Task ReturnAsync()
        {
            try
            {
                // An empty string means every check passed; otherwise it holds one message per
                // failed field.
                var checkIsCorrect = await EntryIsCorrectAsync();
                if (checkIsCorrect != "")
                {
                    await CallPage.DisplayAlert(Resources["EntryIsNotCorrect"], checkIsCorrect, Resources["OK"]);
                }
                else
                {
                    Download = true;
                    var result = await App.AccountController.UpdatePasswordAndEmail(OldPassword, NewPassword, Email);
                    // If the update throws, this line is skipped and the catch block resets
                    // Download instead.
                    Download = false;
                    await DisplayAllert(result);
                }
            }
            catch (Exception e)
            {
                // The exception is logged, Download is reset and the user is shown the error.
                CustomLogger.Error($"{e}");
                Download = false;
                await CallPage.DisplayAlert(Resources["Attention_Allert"], e.Message, Resources["OK"]);
            }
        }
        /// <summary>
        /// Success confirms the update, switches to the "//devicelist" shell route and pops
        /// CallPage's stack to its root. Not_Found is reported as a wrong old password, and any
        /// other status uses the text from Status.GetAllert.
        /// </summary>
        private async Task DisplayAllert(Status response)
        {
            switch (response.Statuses)
            {
                case CloudStatus.Success:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], Resources["DateOfAccountIsUpdate"], Resources["OK"]);
                    await Shell.Current.GoToAsync("//devicelist");
                    await CallPage.Navigation.PopToRootAsync();
                    break;
                case CloudStatus.Not_Found:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], Resources["OldPasswordIsNotTrue"], Resources["OK"]);
                    break;
                default:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], response.GetAllert(), Resources["OK"]);
                    break;
            }
        }
        /// <summary>
        /// Each failed check appends its message followed by a newline. For example, an empty old
        /// password plus a confirmation that differs from the new one yields two lines. The null
        /// and empty tests run before the regex through short-circuit evaluation, so Regex.IsMatch
        /// never receives a null Email. The email pattern is the entry in Patterns whose Type is
        /// StandartPattens.Email.
        /// </summary>
        private async Task<string> EntryIsCorrectAsync()
        {
            var result = "";
            if (OldPassword == null || OldPassword == "")
                result += Resources["OldPasswordIsNoCorrect"] + "\n";
            if (NewPassword == null || NewPassword == "")
                result += Resources["NewPasswordIsNoCorrect"] + "\n";
            if (ComfirmPassword == null || ComfirmPassword == "" || ComfirmPassword != NewPassword)
                result += Resources["ConfirmOldPasswordIsNoCorrect"] + "\n";
            if (Email == null || Email == "" || !Regex.IsMatch(Email, Patterns.Find(x => x.Type == StandartPattens.Email).PatternString))
                result += Resources["EmailEntryNotField_Alert"] + "\n";

            // The result is already computed; Task.FromResult only wraps it, so no asynchronous
            // work happens here.
            return await Task.FromResult(result);
        }
    }
}
