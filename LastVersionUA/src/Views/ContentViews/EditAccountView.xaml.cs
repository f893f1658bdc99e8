/*
 * Builds the account-editing form in code-behind. A fresh EditAccountPageViewModel becomes the
 * binding context. Old, new and confirmation password entries and an email entry get an icon, a
 * length limit, a placeholder and a Text binding to view model properties. Each keystroke is
 * passed to PatternChecker with a password or email pattern. The view also watches
 * GetStringViewModel and moves keyboard focus into getStringView's password entry while it is
 * visible.
 */
using LastVersionUA.Others;
using LastVersionUA.ViewModels;

using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditAccountView : ContentView
    {
        public EditAccountPageViewModel viewModel { get; set; }
        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        public EditAccountView()
        {
            // The view model exists and is set as BindingContext before InitializeComponent, so
            // bindings declared in XAML resolve against it as soon as they are created.
            viewModel = new EditAccountPageViewModel();
            BindingContext = viewModel;
            InitializeComponent();
            // Runs after InitializeComponent because the named controls (NewPasswordEntry,
            // EmailEntry, getStringView) are only assigned there; calling it earlier would
            // dereference null fields.
            StartedInitialization();
        }
        void StartedInitialization()
        {
            // One try block covers all of the setup, so an exception part way through is logged
            // and every entry after the failing line stays unconfigured. For example, a failure on
            // the old-password entry leaves the confirmation and email entries without bindings.
            try
            {
                NewPasswordEntry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
                NewPasswordEntry.MainCustomEntry.ReturnType = ReturnType.Next;
                NewPasswordEntry.PasswordStacLayout.IsEnabled = true;
                NewPasswordEntry.PasswordStacLayout.IsVisible = true;
                NewPasswordEntry.MainCustomEntry.MaxLength = 60;
                NewPasswordEntry.MainCustomEntry.IsPassword = true;
                // The indexer path looks up the CountSymbolPassword key in the view model's
                // Resources, so the placeholder follows whatever text that lookup returns.
                Binding bindingNewPassword = new Binding
                {
                    Source = viewModel,
                    Path = "Resources[CountSymbolPassword]"
                };
                NewPasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, bindingNewPassword);
                // The new and old password entries share this handler, so both are filtered by the
                // same CloudPassword pattern.
                NewPasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
                Binding bindingNewPassword1 = new Binding
                {
                    Source = viewModel,
                    Path = "NewPassword"
                };
                NewPasswordEntry.MainCustomEntry.SetBinding(Entry.TextProperty, bindingNewPassword1);
                OldPassword.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
                OldPassword.MainCustomEntry.ReturnType = ReturnType.Next;
                OldPassword.PasswordStacLayout.IsEnabled = true;
                OldPassword.PasswordStacLayout.IsVisible = true;
                OldPassword.MainCustomEntry.IsPassword = true;
                OldPassword.MainCustomEntry.MaxLength = 60;
                Binding bindingOldPassword = new Binding
                {
                    Source = viewModel,
                    Path = "Resources[CountSymbolPassword]"
                };
                OldPassword.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, bindingOldPassword);
                OldPassword.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
                Binding bindingOldPassword1 = new Binding
                {
                    Source = viewModel,
                    Path = "OldPassword"
                };
                OldPassword.MainCustomEntry.SetBinding(Entry.TextProperty, bindingOldPassword1);

                ReplyNewPasswordEntry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
                ReplyNewPasswordEntry.MainCustomEntry.ReturnType = ReturnType.Next;
                ReplyNewPasswordEntry.PasswordStacLayout.IsEnabled = true;
                ReplyNewPasswordEntry.PasswordStacLayout.IsVisible = true;
                ReplyNewPasswordEntry.MainCustomEntry.IsPassword = true;
                ReplyNewPasswordEntry.MainCustomEntry.MaxLength = 60;
                // The confirmation entry has its own handler, but that handler applies the same
                // CloudPassword pattern as MainCustomEntry_TextChanged1.
                ReplyNewPasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged2;
                Binding bindingReplyNewPassword = new Binding
                {
                    Source = viewModel,
                    Path = "Resources[CountSymbolPassword]"
                };
                ReplyNewPasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, bindingReplyNewPassword);
                Binding bindingReplyNewPassword1 = new Binding
                {
                    Source = viewModel,
                    Path = "ComfirmPassword"
                };
                ReplyNewPasswordEntry.MainCustomEntry.SetBinding(Entry.TextProperty, bindingReplyNewPassword1);

                EmailEntry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("Mail.svg");
                EmailEntry.MainCustomEntry.MaxLength = 128;

                // Email is the last field, so its key shows Done instead of Next.
                EmailEntry.MainCustomEntry.ReturnType = ReturnType.Done;
                EmailEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged3;
                Binding bindingEmail = new Binding
                {
                    Source = viewModel,
                    Path = "Resources[CountSymbolEmail]"
                };
                EmailEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, bindingEmail);
                EmailEntry.MainCustomEntry.Keyboard = Keyboard.Email;
                Binding bindingEmailDate = new Binding
                {
                    Source = viewModel,
                    Path = "Email"
                };
                EmailEntry.MainCustomEntry.SetBinding(Entry.TextProperty, bindingEmailDate);

                // Pressing the return key on the email entry runs viewModel.RetCommand, so
                // finishing the form from the keyboard goes through the same command.
                EmailEntry.MainCustomEntry.ReturnCommand = viewModel.RetCommand; 

                // This binding targets a label inside the nested getStringView, but its text still
                // comes from this view's Resources lookup.
                getStringView.enter_engineering_password_Label.SetBinding(Label.TextProperty, new Binding
                {
                    Source = viewModel,
                    Path = "Resources[enter_account_password]"
                });

                // Connects the nested prompt's visibility to focus handling in
                // GetStringViewModel_PropertyChanged.
                viewModel.GetStringViewModel.PropertyChanged += GetStringViewModel_PropertyChanged;
                
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Ignores every property except IsVisible. When the prompt appears, focus goes to its
        /// password entry so the user can type at once. When it hides, that entry gives up focus.
        /// </summary>
        private void GetStringViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if(viewModel.GetStringViewModel.IsVisible == true)
                {
                    getStringView.passwordEntry.MainCustomEntry.Focus();
                }
                else
                {
                    getStringView.passwordEntry.MainCustomEntry.Unfocus();
                }
            }
        }

        private void MainCustomEntry_TextChanged3(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The cast holds because this handler is attached only to
                // EmailEntry.MainCustomEntry. Any exception from the cast or the checker is logged
                // and not rethrown into the UI event.
                Entry Entry = (Entry)sender;
                PatternChecker.CheckWithPatrern(Entry, e, PatternChecker.StandartPattens.EmailCharCheck);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void MainCustomEntry_TextChanged2(object sender, TextChangedEventArgs e)
        {
            try
            {
                Entry Entry = (Entry)sender;
                // Serves only the confirmation entry and checks against the same pattern as the
                // other password fields.
                PatternChecker.CheckWithPatrern(Entry, e, PatternChecker.StandartPattens.CloudPassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// Shared by NewPasswordEntry and OldPassword, so sender tells which of the two changed.
        /// </summary>
        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                Entry Entry = (Entry)sender;
                PatternChecker.CheckWithPatrern(Entry, e, PatternChecker.StandartPattens.CloudPassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
    }
}
