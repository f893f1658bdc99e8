/*
 * Runs a password-reset request. The login is read directly from the page's LoginEntry control
 * rather than from a bound property. The text must be non-empty; it is then passed to
 * App.AccountController.ForgotPasswordAsync, and the returned status is shown as an alert, with a
 * pop to the root page on success. Each step is logged through NLog.
 */
using LastVersionUA.Views;
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using LastVersionUA.Account;
using static LastVersionUA.Account.Status;

namespace LastVersionUA.ViewModels
{
    public class ForgotPasswordViewModel : ViewModelBase
    {
        public ForgotPasswordPage CallPage { get; set; }
        public Command RetCommand { get; set; }
        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public ForgotPasswordViewModel(ForgotPasswordPage callPage)
        {
            // The page is kept because the login text is read from its controls and every alert is
            // displayed on it.
            CallPage = callPage;

            RetCommand = new Command(async () => await ForgotPasswordAsync());
        }
        public async Task ForgotPasswordAsync()
        {
            CustomLogger.Info($"Начало СКИДЫВАНИЯ ПАРОЛЯ");
            CustomLogger.Info($"Запуск проверки соответсвия полей");
            var checkIsCorrect = CheckEntryIsCorrect();
            CustomLogger.Info($"Завершено проверку соответсвия полей со статусом: {checkIsCorrect}");
            if (checkIsCorrect == "")
            {
                Download = true;
                CustomLogger.Info($"Начало СКИДЫВАНИЯ ПАРОЛЯ, через CloudWorker");
                // Task.Run moves the controller call onto the thread pool, and the outer await
                // waits for its Status.
                var result = await Task.Run(async () => await App.AccountController.ForgotPasswordAsync(CallPage.LoginEntry.MainCustomEntry.Text));
                CustomLogger.Info($"Завершение СКИДЫВАНИЯ ПАРОЛЯ, через CloudWorker: {result.Statuses}");
                await VisibleResult(result);
                // VisibleResult awaits the alert, so the busy indicator stays on until the user
                // dismisses it.
                Download = false;
            }
            else
            {
                await CallPage.DisplayAlert(Resources["EntryIsNotCorrect"], checkIsCorrect, Resources["OK"]);
                return;
            }
        }
        /// <summary>
        /// Only Success leaves the page, by popping to root after the alert. Every listed status
        /// falls through to default and shows the text from Status.GetAllert.
        /// </summary>
        private async Task VisibleResult(Status status)
        {
            switch (status.Statuses)
            {
                case CloudStatus.Success:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], Resources["ForgotPassword4_Alert"], Resources["OK"]);
                    CustomLogger.Info($"Возврат на страницу ВХОДА В АКАУНТ, после удачного запроса");
                    await CallPage.Navigation.PopToRootAsync();
                    break;
                case CloudStatus.Not_Found:
                case CloudStatus.Invalid:
                case CloudStatus.Email_Error:
                case CloudStatus.Not_Found_Devices:
                case CloudStatus.Duplicate:
                case CloudStatus.No_Determinate:
                case CloudStatus.NoInternet:
                case CloudStatus.NoAccount:
                case CloudStatus.Duplicate_Login:
                default:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], status.GetAllert(), Resources["OK"]);
                    break;
            }
        }
        /// <summary>
        /// Проверка корректость заполненных полей
        /// </summary>
        private string CheckEntryIsCorrect()
        {
            try
            {
                CustomLogger.Info($"Проверка правильности заполнения полей");
                var result = "";
                // An empty login is reported with the EmailEntryNotField_Alert message.
                if (CallPage.LoginEntry.MainCustomEntry.Text == "" || CallPage.LoginEntry.MainCustomEntry.Text == null)
                    result += Resources["EmailEntryNotField_Alert"] + "\n";
                CustomLogger.Info($"Проверка заполнения прошла с статусом: {result}");
                return result;
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
                return "";
            }
        }
    }
}
