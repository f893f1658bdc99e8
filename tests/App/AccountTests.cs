/*
 * Drives the app's account jobs (registration, log in and out, a login kept while offline,
 * forgotten password, changing and deleting the account, and the device list's sync) through the
 * real pages' controls and commands, on the main thread, against the in-process cloud object. A
 * static list collects each dialog's text from HeadlessNavigation.DialogShown; Alert and LogIn
 * clear it before acting and then wait for an entry. Buttons and labels are found by their
 * resource text, so the helpers follow whatever language is set. WithAccount makes the cloud
 * account, runs the body, then unwinds navigation, logs out, restores the device list and removes
 * the account, so each test leaves the shared program as it found it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNo;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using LastVersionUA.Views.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static Tests.App.TestProgram;
using CloudAccount = Cloud.CloudServer.Account;
using ProgramApp = LastVersionUA.App;
using TypeDevice = IxleNo.Device.TypeDevice;

namespace Tests.App
{
    /// <summary>The account jobs, driven through the account pages the program creates, against the cloud stand-in.</summary>
    [Collection("Program")]
    public class AccountTests
    {
        /// <summary>
        /// Shortcut to the shared cloud object; each access to it in this file takes a lock on it.
        /// </summary>
        static global::Cloud.CloudServer Cloud => TestProgram.Cloud;
        /// <summary>
        /// xUnit builds a new instance for each test, so Start runs before every test.
        /// </summary>
        public AccountTests() => Start();
        /// <summary>
        /// Filled by the static handler below and emptied by Alert and LogIn; each access takes a
        /// lock on the list.
        /// </summary>
        static readonly List<string> dialogs = new List<string>();
        /// <summary>
        /// A static constructor runs once, so the handler is added once for all tests; adding it in
        /// the instance constructor would record each dialog once per test already run.
        /// </summary>
        static AccountTests() => HeadlessNavigation.DialogShown += text => { lock (dialogs) dialogs.Add(text); };

        /// <summary>Does something and returns the text of the dialog it opens.</summary>
        static string Alert(Action act)
        {
            // Cleared first so a dialog from an earlier step is not returned as this one's.
            lock (dialogs) dialogs.Clear();
            act();
            WaitFor(() => { lock (dialogs) return dialogs.Count > 0; }, 10, "a dialog");
            // Only the first dialog is returned; any later ones that the action opens are not
            // checked.
            lock (dialogs) return dialogs[0];
        }

        /// <summary>
        /// Walks shell items, then sections, then contents; GetOrCreateContent builds a tab's page
        /// if it was not shown yet, and First throws if no page of type T exists.
        /// </summary>
        static T Tab<T>() where T : Page => OnMain(() => Shell.Current.Items.SelectMany(i => i.Items).SelectMany(s => s.Items)
            .Select(c => ((IShellContentController)c).GetOrCreateContent()).OfType<T>().First());
        static Page Top => OnMain(() => Shell.Current.CurrentPage);
        static AccountPage Account => Tab<AccountPage>();
        static EditAccountView Edit => Account.EditAccountView;
        /// <summary>
        /// Resource texts come from the account page's view model, so expected texts match the
        /// current language.
        /// </summary>
        static string Text(string key) => Account.viewModel.Resources[key];
        static void Type(Element view, string name, string text) => OnMain(() => view.FindByName<MainEntryView>(name).MainCustomEntry.Text = text);
        static void Click(Element view, string key)
        {
            // The text is looked up before the main-thread call; the button is then matched by its
            // visible text.
            var text = Text(key);
            OnMain(() => view.Descendants().OfType<Button>().First(b => b.Text == text).SendClicked());
        }
        static void Tap(Element view, string key)
        {
            var text = Text(key);
            OnMain(() =>
            {
                // A label's text may sit in Text or in its first formatted span; requiring a
                // gesture recognizer skips plain labels that show the same text.
                var label = view.Descendants().OfType<Label>().First(l => (l.Text ?? l.FormattedText?.Spans[0].Text) == text && l.GestureRecognizers.Any());
                label.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label);
            });
        }

        static AccountPage OpenAccount()
        {
            // The navigation task is not awaited; the WaitFor below polls until the account page
            // is on top.
            OnMain(() => Shell.Current.GoToAsync("//account"));
            WaitFor(() => Top is AccountPage, what: "the account page");
            return Account;
        }

        /// <summary>
        /// Whether the app was logged in at any point during the current WithAccount body; it
        /// decides whether cleanup waits for the emptied device list and puts it back.
        /// </summary>
        static bool loggedIn;

        /// <summary>
        /// Returns the first dialog's text, or null when the login succeeded without one.
        /// </summary>
        static string LogIn(string login, string password)
        {
            var page = OpenAccount();
            Type(page, "LoginEntry", login);
            Type(page, "PasswordEntry", password);
            lock (dialogs) dialogs.Clear();
            OnMain(() => page.viewModel.RetCommand.Execute(null));
            // Stops on success or on any dialog, whichever comes first.
            WaitFor(() => { lock (dialogs) return ProgramApp.AccountController.AccountStatus || dialogs.Count > 0; }, 10, "the login's answer");
            // OR-ed so a later failed login does not hide an earlier success from the cleanup.
            loggedIn |= ProgramApp.AccountController.AccountStatus;
            lock (dialogs) return dialogs.FirstOrDefault();
        }

        /// <summary>Runs the body with a new cloud account; then logs out (which empties the device list), puts the list back and removes the account.</summary>
        static void WithAccount(string email, Action<CloudAccount> body)
        {
            // A copy of the list taken before the body runs, since logging out empties the live
            // one.
            var before = OnMain(() => ProgramApp.DeviceControler.Items.ToList());
            var account = new CloudAccount { Email = email, Password = "secret1" };
            lock (Cloud) Cloud.Accounts[email] = account;
            // Reset for each body; only logins made in it count.
            loggedIn = false;
            try { body(account); }
            finally
            {
                // Removes pages from the top down until only the root is left, whatever the body
                // left open.
                OnMain(() => { while (Shell.Current.Navigation.NavigationStack.Count > 1) Shell.Current.Navigation.RemovePage(Shell.Current.Navigation.NavigationStack.Last()); });
                loggedIn |= ProgramApp.AccountController.AccountStatus;
                // A stored non-empty Login is logged out too, as after a login typed while offline
                // that never connected.
                if (ProgramApp.AccountController.AccountStatus || ProgramApp.AccountController.Login != "") OnMain(() => ProgramApp.AccountController.UnLogining());
                // Waits only when a login happened; otherwise the list is never emptied and the
                // wait would time out.
                WaitFor(() => !loggedIn || OnMain(() => ProgramApp.DeviceControler.Items.Count == 0), 5, "logged out");
                if (loggedIn) OnMain(() => ProgramApp.DeviceControler.AddItemsAsync(before));
                // Only the original e-mail's key is removed; a body that changes the e-mail
                // removes the new key itself.
                lock (Cloud) Cloud.Accounts.Remove(email);
            }
        }

        /// <summary>Registration from the account page: the privacy link opens in the browser, the account is made in the cloud.</summary>
        [Fact]
        public void Register()
        {
            // The button is found by its resource text, so this works in any language.
            Click(OpenAccount(), "Registration_Button_Account");
            WaitFor(() => Top is RegistrationPage, what: "the registration page");
            var page = (RegistrationPage)Top;
            Type(page, "EmailEntry", "new@test.io");
            Type(page, "PasswordEntry", "secret1");
            Type(page, "ConfirmPassword_Entry", "secret1");
            OnMain(() => page.FindByName<CheckBox>("Policy_CheckBox").IsChecked = true);
            try
            {
                // The browser's opened list is locked while read, since the tap adds to it.
                Tap(page, "PrivaciPolicy_Label");
                lock (Xamarin.Essentials.Browser.Opened) Assert.Equal(ProgramApp.OEMConfigApp.PathPolcies, Xamarin.Essentials.Browser.Opened.Last());
                Assert.StartsWith("Registration: The account was created", Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                WaitFor(() => Top is AccountPage, what: "back on the account page");
                // The cloud record proves the account was really created, not just that a dialog
                // appeared.
                lock (Cloud) Assert.Equal("secret1", Cloud.Accounts["new@test.io"].Password);
            }
            finally { OnMain(() => page.Navigation.PopToRootAsync()); lock (Cloud) Cloud.Accounts.Remove("new@test.io"); }
        }

        /// <summary>The registration form's checks, and the cloud's answer for an e-mail already taken.</summary>
        [Fact]
        public void RegistrationChecksTheEmail()
        {
            Click(OpenAccount(), "Registration_Button_Account");
            WaitFor(() => Top is RegistrationPage, what: "the registration page");
            var page = (RegistrationPage)Top;
            try
            {
                Type(page, "EmailEntry", "no-at-sign.io");
                Type(page, "PasswordEntry", "secret1");
                Type(page, "ConfirmPassword_Entry", "secret2");
                var alert = Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null)));
                foreach (var key in new[] { "EmailEntryNotField_Alert", "ConfirmOldPasswordIsNoCorrect", "Policy_CheckBoxIsNotCheck_Alert" })
                    Assert.Contains(Text(key), alert);
                WithAccount("taken@test.io", _ =>
                {
                    Type(page, "EmailEntry", "taken@test.io");
                    // Only the confirmation and the policy box change; the password typed above
                    // stays, so the form's own checks now pass.
                    Type(page, "ConfirmPassword_Entry", "secret1");
                    OnMain(() => page.FindByName<CheckBox>("Policy_CheckBox").IsChecked = true);
                    Assert.StartsWith("Registration: This e-mail already has an account", Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                    // On the cloud's refusal the registration page stays open.
                    Assert.IsType<RegistrationPage>(Top);
                });
            }
            finally { OnMain(() => page.Navigation.PopToRootAsync()); }
        }

        /// <summary>Logging in opens the device list and shows the account; logging out asks first, then forgets the login.</summary>
        [Fact]
        public void LogInAndOut()
        {
            WithAccount("login@test.io", _ =>
            {
                // Null means no dialog: the login succeeded.
                Assert.Null(LogIn("login@test.io", "secret1"));
                WaitFor(() => Top is DeviceListPage, what: "the device list");
                var page = Account;
                var edit = Edit;
                Assert.True(OnMain(() => page.viewModel.AccountConnected));
                // The account page and its edit view both show the e-mail.
                Assert.Equal(("login@test.io", "login@test.io"), OnMain(() => (page.viewModel.Login, edit.viewModel.Email)));
                var answer = HeadlessNavigation.AlertAnswer;
                var logout = Text("Logout");
                // Answers yes only to the confirmation whose message is the Logout text; the
                // previous answerer is restored in finally even if the command throws.
                HeadlessNavigation.AlertAnswer = a => a.Message == logout;
                try { OnMain(() => page.viewModel.UnloginCommand.Execute(null)); }
                finally { HeadlessNavigation.AlertAnswer = answer; }
                WaitFor(() => !ProgramApp.AccountController.AccountStatus, 5, "logged out");
                // Logging out clears the stored login to an empty string.
                Assert.Equal("", ProgramApp.AccountController.Login);
                Assert.False(OnMain(() => page.viewModel.AccountConnected));
            });
        }

        /// <summary>Empty fields are refused before the cloud is asked; a wrong password the cloud refuses leaves the app logged out.</summary>
        [Fact]
        public void LogInChecksTheFieldsAndTheCloudsAnswer()
        {
            WithAccount("wrong@test.io", _ =>
            {
                // An empty login is refused with the app's own field message.
                Assert.Contains(Text("LoginEntryNotField_Alert"), LogIn("", "secret1"));
                // A wrong password gives the cloud's Invalid text.
                Assert.Contains(Text("Invalid"), LogIn("wrong@test.io", "secret2"));
                Assert.False(ProgramApp.AccountController.AccountStatus);
                Assert.Equal("", ProgramApp.AccountController.Login);
            });
        }

        /// <summary>A login typed while offline is kept, and used when the connection comes back.</summary>
        [Fact]
        public void StoredLoginIsUsedWhenConnectivityChanges()
        {
            WithAccount("offline@test.io", _ =>
            {
                // With this variable set to None the login is answered with the NoInternet text,
                // as asserted below; it is cleared in finally.
                Environment.SetEnvironmentVariable("ESSENTIALS_NETWORK_ACCESS", "None");
                try
                {
                    Assert.Contains(Text("NoInternet"), LogIn("offline@test.io", "secret1"));
                    // Sleeping longer than one check period lets at least one check see no network
                    // before the variable is cleared.
                    System.Threading.Thread.Sleep(1200); // the network state is looked at each second
                }
                finally { Environment.SetEnvironmentVariable("ESSENTIALS_NETWORK_ACCESS", null); }
                Assert.False(ProgramApp.AccountController.AccountStatus);
                // Once the variable is cleared, the kept login is used without the test logging in
                // again.
                WaitFor(() => ProgramApp.AccountController.AccountStatus, 10, "logged in when online again");
                var page = Account;
                Assert.Equal("offline@test.io", OnMain(() => page.viewModel.Login));
            });
        }

        /// <summary>Forgot password: the cloud mails a new one; an empty e-mail is refused, a malformed one the cloud refuses.</summary>
        [Fact]
        public void ForgotPassword()
        {
            WithAccount("forgot@test.io", account =>
            {
                Tap(OpenAccount(), "ForgotPassword_Label");
                WaitFor(() => Top is ForgotPasswordPage, what: "the forgot-password page");
                var page = (ForgotPasswordPage)Top;
                // An empty e-mail is refused by the app's own check.
                Assert.Contains(Text("EmailEntryNotField_Alert"), Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                Type(page, "emailEntry", "forgot.test.io");
                // An e-mail without an at-sign gets the Email_Error text.
                Assert.Contains(Text("Email_Error"), Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                Type(page, "emailEntry", "forgot@test.io");
                Assert.Contains(Text("ForgotPassword4_Alert"), Alert(() => OnMain(() => page.viewModel.RetCommand.Execute(null))));
                WaitFor(() => Top is AccountPage, what: "back on the account page");
                // The mail sent to the account holds the password now stored for it.
                lock (Cloud) Assert.Contains(Cloud.Mails, m => m.To == "forgot@test.io" && m.Text.Contains(account.Password));
                // The cloud replaced the password rather than mailing the old one.
                Assert.NotEqual("secret1", account.Password);
            });
        }

        /// <summary>Changing password and e-mail from the account view; a wrong old password is the cloud's answer.</summary>
        [Fact]
        public void ChangePasswordAndEmail()
        {
            WithAccount("change@test.io", account =>
            {
                // The login's dialog result is ignored here; the steps below depend on the edit
                // view.
                LogIn("change@test.io", "secret1");
                var edit = Edit;
                Type(edit, "OldPassword", "wrong1");
                Type(edit, "NewPasswordEntry", "secret2");
                Type(edit, "ReplyNewPasswordEntry", "secret2");
                Type(edit, "EmailEntry", "changed@test.io");
                // A wrong old password gets OldPasswordIsNotTrue, and none of the changes are
                // expected to be made.
                Assert.Contains(Text("OldPasswordIsNotTrue"), Alert(() => OnMain(() => edit.viewModel.RetCommand.Execute(null))));
                Type(edit, "OldPassword", "secret1");
                Assert.Contains(Text("DateOfAccountIsUpdate"), Alert(() => OnMain(() => edit.viewModel.RetCommand.Execute(null))));
                lock (Cloud) Assert.Equal(("changed@test.io", "secret2"), (account.Email, account.Password));
                // The controller keeps the new e-mail as Login and the new password as Token.
                Assert.Equal(("changed@test.io", "secret2"), (ProgramApp.AccountController.Login, ProgramApp.AccountController.Token));
                lock (Cloud) Cloud.Accounts.Remove("changed@test.io");
            });
        }

        /// <summary>Deleting the account asks for the password again; a wrong one is refused, the right one deletes it and logs out.</summary>
        [Fact]
        public void DeleteAccount()
        {
            WithAccount("delete@test.io", _ =>
            {
                LogIn("delete@test.io", "secret1");
                var edit = Edit;
                // RemoveCommand only shows the password prompt; nothing is deleted yet.
                OnMain(() => edit.viewModel.RemoveCommand.Execute(null));
                Assert.True(OnMain(() => edit.viewModel.GetStringViewModel.IsVisible));
                var prompt = OnMain(() => edit.FindByName<GetStringView>("getStringView"));
                OnMain(() => prompt.passwordEntry.MainCustomEntry.Text = "secret2");
                // A wrong password is refused with the Invalid text, and the account must still
                // exist.
                Assert.Contains(Text("Invalid"), Alert(() => OnMain(() => prompt.FindByName<Button>("confirmButton").SendClicked())));
                lock (Cloud) Assert.True(Cloud.Accounts.ContainsKey("delete@test.io"));
                OnMain(() => prompt.passwordEntry.MainCustomEntry.Text = "secret1");
                // The dialog's text is not checked; Alert is used only to wait until it appears.
                Alert(() => OnMain(() => prompt.FindByName<Button>("confirmButton").SendClicked()));
                lock (Cloud) Assert.False(Cloud.Accounts.ContainsKey("delete@test.io"));
                Assert.False(ProgramApp.AccountController.AccountStatus);
                // After deleting, the prompt is hidden and the app is logged out.
                Assert.False(OnMain(() => edit.viewModel.GetStringViewModel.IsVisible));
            });
        }

        /// <summary>
        /// The device list follows the account: logging in merges the cloud's list with the saved one
        /// (a device saved while logged out goes up); a refresh brings a device added elsewhere
        /// (editing and deleting: DevicesTests). Deletes other tests made while logged out wait in
        /// RemoveItems for an account and would take these units out of it: they are set aside meanwhile.
        /// </summary>
        [Fact]
        public void DeviceListFollowsTheAccount()
        {
            var units = TestProgram.Units.Units;
            // A device as the list keeps it for unit i, with the group worked out from the unit's
            // type.
            DeviceViewModel Unit(int i, string name) => new DeviceViewModel { Name = name, Id = units[i].Id, DevicePWD = units[i].Password, Ip = "127.0.0.1",
                Group = AddedDevice.CheckGroup((TypeDevice)units[i].Type), DeviceType = (TypeDevice)units[i].Type };
            // The same unit as the cloud records it, with the group as an int.
            global::Cloud.CloudServer.CloudDevice InCloud(int i, string name) => new global::Cloud.CloudServer.CloudDevice { Id = units[i].Id, Name = name,
                Pwd = units[i].Password, Group = (int)AddedDevice.CheckGroup((TypeDevice)units[i].Type), Type = units[i].Type };
            // Removals from other tests are copied and cleared, then put back in the outer
            // finally, which runs after WithAccount's cleanup.
            var pending = OnMain(() => ProgramApp.DeviceControler.RemoveItems.ToList());
            OnMain(() => ProgramApp.DeviceControler.RemoveItems.Clear());
            var list = Tab<DeviceListPage>();
            try { WithAccount("devices@test.io", account =>
            {
                // Saved while logged out, so it exists only in the local list.
                OnMain(() => list.viewModel.AddItemAsync(Unit(0, "Saved")));
                lock (Cloud) account.Devices.Add(InCloud(1, "Cloud"));
                LogIn("devices@test.io", "secret1");
                // After the login, the merge uploads the device saved locally under its local
                // name.
                WaitFor(() => { lock (Cloud) return account.Devices.Any(d => d.Id == units[0].Id && d.Name == "Saved"); }, 10, "the saved device in the cloud");
                // The device found only in the cloud reaches the local list.
                WaitFor(() => OnMain(() => list.viewModel.Items.Any(d => d.Id == units[1].Id)), 10, "the cloud's device in the list");

                // Added behind the app's back; only the refresh below brings it into the list.
                lock (Cloud) account.Devices.Add(InCloud(2, "Elsewhere"));
                OnMain(() => list.viewModel.RefreshCommand.Execute(null));
                WaitFor(() => OnMain(() => list.viewModel.Items.Any(d => d.Id == units[2].Id)), 10, "the refreshed list");

            }); }
            finally { OnMain(() => pending.ForEach(ProgramApp.DeviceControler.RemoveItems.Add)); }
        }
    }
}
