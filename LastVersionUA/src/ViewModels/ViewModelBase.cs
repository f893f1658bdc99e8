/*
 * Serves as the base view model for Xamarin.Forms Shell pages. It raises property-change
 * notifications, exposes localized resources for the app's current language, and supplies a back
 * command. Both constructors wire BackCommand to BackPage, which derived classes can override.
 * BackPage relies on the shared App.ClickControl flag so that repeated taps during a navigation
 * are ignored.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using LastVersionUA.Localization;
using LastVersionUA.Resources;
using LastVersionUA.Helpers;
using System.Dynamic;

namespace LastVersionUA.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public static NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        public Page CallPage { get; set; }
        private bool download;

        public LocalizedResources Resources { get; private set; }

        public Command BackCommand { get; set; }
        public Command RetCommand { get; set; }

        public ViewModelBase(Page page)
        {
            Resources = new LocalizedResources(typeof(Resource), App.CurrentLanguage);
            CallPage = page;
            BackCommand = new Command(async () =>
            {
                await BackPage();
            });
            
        }

        public virtual async Task BackPage()
        {
            // ClickControl works as a gate shared across the app: it is cleared before navigating
            // and restored after the await, so a second tap while the first is still pending does
            // nothing.
            if (App.ClickControl)
            {
                App.ClickControl = false;
                // When more than one page is on the stack, ".." pops back to the previous page; on
                // the root page there is nothing to pop, so the flyout menu opens instead.
                if (Shell.Current.Navigation.NavigationStack.Count != 1)
                {
                    await Shell.Current.GoToAsync("..");
                }
                else
                {
                    Shell.Current.FlyoutIsPresented = true;
                }

                App.ClickControl = true;
            }
        }

        /// <summary>
        /// This variant leaves CallPage null but sets up Resources and BackCommand the same way.
        /// </summary>
        public ViewModelBase()
        {
            Resources = new LocalizedResources(typeof(Resource), App.CurrentLanguage);

            BackCommand = new Command(async () =>
            {
                await BackPage();
            });


        }
        /// <summary>
        /// CallerMemberName fills in the caller's name, so property setters such as Download can
        /// call this without arguments.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string property = null)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
            }
            catch (Exception)
            {
                // If a handler throws, the notification is retried once after a blocking 100 ms
                // pause on the calling thread; a second failure is logged and swallowed.
                try
                {
                    Thread.Sleep(100);
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{ex}");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public bool Download
        {
            get => download;
            set
            {
                // The event fires only on a real change, so assigning the same value again raises
                // nothing.
                if (download != value)
                {
                    download = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
