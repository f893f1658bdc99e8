/*
 * Backs the registration page: Email and Password notify bindings only when their value actually
 * changes. RetCommand asks the page to register through Registred. The attempt is logged first,
 * and any exception is logged with its full text instead of escaping the command.
 */
using LastVersionUA.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class RegistrationViewModel: ViewModelBase
    {
        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        private string password { get; set; }
        public string Password { get => password; set
            {
                if(password != value) { password = value; OnPropertyChanged(nameof(Password)); }                
            }
        }

        private string email { get; set; }
        public string Email { get => email; set { if (email != value) { email = value; OnPropertyChanged(nameof(Email)); } } }

        public RegistrationPage CallPage { get; set; }

        public Command RetCommand { get; set; }

        public RegistrationViewModel(RegistrationPage page)
        {
            CallPage = page;            
            RetCommand = new Command(async() => await ReturnKeyBoardAsync());
        }

        private async Task ReturnKeyBoardAsync()
        {
            try 
            {
                CustomLogger.Info("Запущено РЕГИСТРАЦИЮ");
                // Registration itself happens on the page; this view model only starts it and
                // catches its failures.
                await CallPage.Registred();
            }
            catch(Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
    }
}
