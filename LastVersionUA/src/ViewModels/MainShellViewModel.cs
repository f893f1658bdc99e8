/*
 * Backs the main shell page. It tracks whether the alarm look is shown and tints the status bar to
 * match. BackCommand goes one route back, and language changes are passed on to the page so it
 * renames its menu items. SetAlarmIsActivated lets the alarm state become true only while the
 * current device page's view model is named "StartView" and the shell shows the head page item.
 * Anywhere else it forces the state false and the normal bar color.
 */
using System;
using System.Threading.Tasks; 
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Views.Vento.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class MainShellViewModel: ViewModelBase 
    {
        private bool alarmIsActivated;
        /// <summary>
        /// Raises a change notification only when the stored flag really flips. The setter is
        /// private, so callers must go through SetAlarmIsActivated.
        /// </summary>
        public bool AlarmIsAcivated 
        {
            get => alarmIsActivated;
            private set
            {
                if(alarmIsActivated != value)
                {
                    alarmIsActivated = value;
                    OnPropertyChanged(nameof(AlarmIsAcivated));
                }
            }
        }

        public void SetAlarmIsActivated(bool value)
        {
            // Repeating the current value does nothing, so the status bar is not repainted for
            // duplicate calls.
            if (value != AlarmIsAcivated)
            {
                if (((Views.Vento.Views.IBaseVentoPage)BaseModelDevice.CallPage).viewModel.NamePage == "StartView" && Shell.Current.CurrentItem == MainShellPage.HeadPageShellItem)
                {
                    AlarmIsAcivated = value;

                    if (value)
                        ChangeStatusBarColor((Color)Application.Current.Resources["AlarmColor"]);
                    else
                        ChangeStatusBarColor((Color)Application.Current.Resources["ActionBarColor"]);
                }
                else
                {
                    // Off the start view a request for true still leaves the flag false and the
                    // bar at ActionBarColor.
                    AlarmIsAcivated = false;
                    ChangeStatusBarColor((Color)Application.Current.Resources["ActionBarColor"]);
                }

                if(AlarmIsAcivated)
                {
                    // ActivatedCheckSpeedView on the start page is cleared only when the alarm
                    // actually ended up active.
                    StartPageViewModel.StartCallPage.viewModel.ActivatedCheckSpeedView = false;                   
                }
            }
        }

        private void ChangeStatusBarColor(Color color)
        {
            // Marshalled to the main thread so callers on any thread can repaint the bar. Errors
            // from the IStyleChange service are logged and swallowed.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    DependencyService.Get<IStyleChange>().ChangeStatusBarColor(color);
                } catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
            });
        }

        public static MainShellPage CallPage{ get; set; }
        public Command BackCommand{ get; set; }

        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        public MainShellViewModel(MainShellPage page): base(page)
        {
            CallPage = page;
            // The handler works through the static CallPage, so renames go to the page of the most
            // recently constructed instance.
            LanguageViewModel.LanguageChange += LanguagePage_LanguageChange;
            BackCommand = new Command(async () => await BackPage());
        }

        async Task BackPage()
        {
            await Shell.Current.GoToAsync("..");
        }

        private void LanguagePage_LanguageChange()
        {
             MainThread.BeginInvokeOnMainThread(()=> CallPage.ChangeNewMenuItemName());
        }
    }
}
