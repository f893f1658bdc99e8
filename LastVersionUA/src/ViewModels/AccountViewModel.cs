/*
 * Exposes account state for the account page and mirrors login status pushed from
 * AccountController. The constructor stores the page, wires the retry and logout commands, and
 * subscribes to AccountController.UpdateAccountStatusAction. Each time that event fires, the
 * handler copies the controller's login name and the connection flag into bindable properties.
 * Logging out passes through a confirmation dialog on the stored page before
 * AccountController.UnLogining is called.
 */
using LastVersionUA.Views;
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static LastVersionUA.App;
namespace LastVersionUA.ViewModels
{
    public class AccountViewModel : ViewModelBase
    {
        string login;
        bool accounConnected { get; set; } = false;
        public bool AccountConnected
        {
            get { return accounConnected; }
            set
            {
                if (accounConnected != value)
                {
                    accounConnected = value;
                    OnPropertyChanged(nameof(AccountConnected));
                }
            }
        }
        /// <summary>
        /// The setter is private, so Login changes only through the status handler below, which
        /// copies it from AccountController.
        /// </summary>
        public string Login
        {
            get { return login; }
            private set
            {
                if (login != value)
                {
                    login = value;
                    OnPropertyChanged(nameof(Login));
                }
            }
        }
        public AccountPage CallPage { get; set; }

        public Command RetCommand { get; set; }

        private string downloadTitle { get; set; }

        /// <summary>
        /// DownloadTitle, DownloadTitle1 and DownloadTitle2 each raise a notification only when the
        /// new string differs from the stored one.
        /// </summary>
        public string DownloadTitle
        {
            get 
            { 
                return downloadTitle; 
            }
            set
            {
                if(downloadTitle != value)
                {
                    downloadTitle = value;
                    OnPropertyChanged(nameof(DownloadTitle));
                }
            }
        }

        private string downloadTitle1 { get; set; }

        public string DownloadTitle1
        {
            get
            {
                return downloadTitle1;
            }
            set
            {
                if (downloadTitle1 != value)
                {
                    downloadTitle1 = value;
                    OnPropertyChanged(nameof(DownloadTitle1));
                }
            }
        }

        private string downloadTitle2 { get; set; }

        public string DownloadTitle2
        {
            get
            {
                return downloadTitle2;
            }
            set
            {
                if (downloadTitle2 != value)
                {
                    downloadTitle2 = value;
                    OnPropertyChanged(nameof(DownloadTitle2));
                }
            }
        }

        public Command EditCommand { get; set; }

        public Command UnloginCommand { get; set; }

        NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public AccountViewModel(AccountPage page)
        {

            // CallPage is assigned first because RetCommand and Unlogin call methods on it.
            CallPage = page;

            RetCommand = new Command(async () =>
            {
                await CallPage.LoginingWithPage();
            });

            UnloginCommand = new Command(async () =>
            {
                await Unlogin();
            });

            // Subscribing to the static event lets status changes raised through AccountController
            // update this instance.
            AccountController.UpdateAccountStatusAction += AccountController_UpdateAccountStatusAction;
        }

        private async Task Unlogin()
        {

            // When the account is not connected, the command does nothing and no dialog appears.
            if (AccountConnected)
            {
                // With accept and cancel texts, DisplayAlert returns true only when the user picks
                // the accept button, here the text looked up under "Yes".
                if (await CallPage.DisplayAlert(Resources["Attention_Allert"],
                   Resources["Logout"],
                   Resources["Yes"],
                   Resources["No"]))
                {
                    AccountController.UnLogining();
                }
            }
        }

        private void AccountController_UpdateAccountStatusAction(bool obj)
        {

            // Login is assigned before AccountConnected, so anything reacting to the connection
            // flag already sees the current login name.
            this.Login = AccountController.Login;
            AccountConnected = obj;

        }


    }
}
