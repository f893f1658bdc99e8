/*
 * Holds the list of languages the user can choose and applies the choice. Setting SelectedLanguage
 * clears the previous item's selection mark and marks the new one. It then switches the app
 * culture and announces it through MessagingCenter and the static LanguageChange event, and stores
 * the chosen code in the application properties.
 */
using LastVersionUA.Localization;
using LastVersionUA.Services.Interfaces;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using static IxleNo.AddedDevice;
using LastVersionUA.Services;
using LastVersionUA.Views.Vento.ViewModels;
using static IxleNo.Device;
using System;
using Newtonsoft.Json;


namespace LastVersionUA.ViewModels
{
    public class LanguageViewModel: ViewModelBase
    {
        /// <summary>
        /// Static, so every subscriber hears every language change from any instance. Subscribers
        /// stay attached until they remove themselves.
        /// </summary>
        public new static event Action LanguageChange;

        public ObservableCollection<Language> Languages { set; get; }

        /// <summary>
        /// Public backing value: assigning it directly skips the selection marks, culture switch,
        /// event, saving and property notification that SelectedLanguage performs.
        /// </summary>
        public Language selectedLanguage { set; get; }
        public Language SelectedLanguage
        {
            set
            {
                // Re-assigning the same item does nothing. The new value must be non-null, because
                // its IsSelected is read right after the assignment.
                if (selectedLanguage != value)
                {
                    if (selectedLanguage != null)
                    {
                        selectedLanguage.IsSelected = false;
                    }

                    selectedLanguage = value;

                    if (!selectedLanguage.IsSelected) { SelectedLanguage.IsSelected = true; }

                    // The culture is applied before LanguageChange fires, so handlers already see
                    // the new App.CurrentLanguage.
                    SetLanguage();
                    
                    // Регистрация вызывает изменения языка на главной странице
                    LanguageChange?.Invoke();

                    //Сохранение выбранного языка
                    Xamarin.Forms.Application.Current.Properties["language"] = SelectedLanguage.Code;
                    OnPropertyChanged(nameof(SelectedLanguage));
                }
            }
            get
            {
                return selectedLanguage;
            }
        }
         /// <summary>
         /// The "def" entry follows the device culture from the platform ILocalize service. For
         /// example, a device set to "de-DE" gives App.CurrentLanguage "de-DE". The saved property
         /// still holds "def", so the choice keeps following the device later.
         /// </summary>
         void SetLanguage ()
        {
            if (SelectedLanguage.Code != "def")
            {
                App.CurrentLanguage = SelectedLanguage.Code;
                // Sent with an empty message name and this view model as sender. Receivers must
                // subscribe with the same types and name to get it.
                MessagingCenter.Send<object, CultureChangedMessage>(this, string.Empty, new CultureChangedMessage(SelectedLanguage.Code));
            }
            else
            {
                App.CurrentLanguage = DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name;
                MessagingCenter.Send<object, CultureChangedMessage>(this, string.Empty, new CultureChangedMessage(DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name));
            }
        }
        /// <summary>
        /// Builds 19 entries: the device-default entry, whose label comes from Resources and whose
        /// subname is empty, then fixed language codes with native and English names. No entry is
        /// selected here.
        /// </summary>
        public LanguageViewModel()
        {
            Languages = new ObservableCollection<Language>
            {
                new Language("def", Resources["UssedLanguageDevice"].ToString(), "", this),
                new Language("en", "English", "English", this),
                new Language("uk", "Українська", "Ukrainian", this),
                new Language("ru", "Русский", "Russian", this),
                new Language("cs", "Čeština", "Czech", this),
                new Language("da", "Dansk", "Danish", this),
                new Language("de", "Deutsche", "German", this),
                new Language("fi", "Suomalainen", "Finnish", this),
                new Language("fr", "Français", "French", this),
                new Language("it", "Italiano", "Italian", this),
                new Language("nl", "Nederlands", "Dutch", this),
                new Language("no", "Norsk", "Norwegian", this),
                new Language("pl", "Polskie", "Polish", this),
                new Language("ro", "Română", "Romanian", this),
                new Language("sk", "Slovák", "Slovak", this),
                new Language("sv", "Svenska", "Swedish", this),
                new Language("zh", "中國人", "Chinese", this),
                new Language ("hu", "Magyar", "Hungarian", this),
                new Language ("ja", "日本", "Japanese", this),

            };
        }
    }
    /// <summary>
    /// List item with change-notifying properties. Each setter raises PropertyChanged only when the
    /// value actually changes.
    /// </summary>
    public class Language : ViewModelBase
    {
        string code;
        string name;
        string subname;
        bool isSelected;
        /// <summary>
        /// Back-reference to the owning list, set once in the constructor.
        /// </summary>
        public LanguageViewModel LanguageViewModel { get; }
        public Language(string c, string n, string s, LanguageViewModel model)
        {
            Code = c;
            Name = n;
            Subname = s;

            LanguageViewModel = model;
        }

        public string Code { set { if (code != value) { code = value; OnPropertyChanged();  } } get { return code; } }
        public string Name { set { if (name != value) { name = value; OnPropertyChanged(); } } get { return name; } }
        public string Subname { set { if (subname != value) { subname = value; OnPropertyChanged(); } } get { return subname; } }
        public bool IsSelected { set { if (isSelected != value) { isSelected = value; OnPropertyChanged(); } } get { return isSelected; } }
    }
}
