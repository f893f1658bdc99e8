/*
 * Builds a Xamarin.Forms page where the user enters an email to recover a password. The
 * constructor creates the view model and sets it as the binding context before
 * InitializeComponent, so the XAML bindings resolve against it. It then sets up the reused entry
 * view as an email-only field and exposes it and the download view through properties. Each text
 * change goes to PatternChecker with the email character pattern, and any error is logged rather
 * than thrown.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Others;
using LastVersionUA.ViewModels;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        #region -- Public properties --

        public ContentViews.Download DownloadView { get; }
        public ContentViews.MainEntryView LoginEntry { get; set; }

        #endregion

        #region -- Public helpers --

        public ForgotPasswordViewModel viewModel { get; set; }

        private Logger CustomLogger = LogManager.GetCurrentClassLogger();

        #endregion

        #region -- Public methods --

        public ForgotPasswordPage()
        {
            CustomLogger.Info("Запуск страницы: " + nameof(ForgotPasswordPage));
            this.viewModel = new ForgotPasswordViewModel(this);
            this.BindingContext = this.viewModel;

            InitializeComponent();
            CustomLogger.Info($"Инициализация старницы: {nameof(ForgotPasswordPage)} прошла успешно");

            LoginEntry = emailEntry;
            emailEntry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("Mail.svg");
            emailEntry.MainCustomEntry.MaxLength = 128;
            // The shared entry view has a password section, and hiding and disabling it leaves a
            // plain email field.
            emailEntry.PasswordStacLayout.IsVisible = false;
            emailEntry.PasswordStacLayout.IsEnabled = false;
            emailEntry.MainCustomEntry.ReturnType = ReturnType.Next;
            // Pressing Next on the keyboard runs the view model's RetCommand.
            emailEntry.MainCustomEntry.ReturnCommand = viewModel.RetCommand;
            emailEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
            // The placeholder is read from the view model's Resources indexer under the key
            // CountSymbolEmail.
            emailEntry.MainCustomEntry.SetBinding(
                Entry.PlaceholderProperty,
                new Binding()
                {
                    Source = viewModel,
                    Path = "Resources[CountSymbolEmail]"
                });
            emailEntry.MainCustomEntry.Keyboard = Keyboard.Email;

            DownloadView = downloadView;
        }

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The cast relies on this handler being attached only to MainCustomEntry.
                PatternChecker.CheckWithPatrern((Entry)sender, e, PatternChecker.StandartPattens.EmailCharCheck);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception is swallowed so a failed check
                // does not break typing.
                CustomLogger.Error(ex.Message);
            }

        }

        #endregion
    }
}
