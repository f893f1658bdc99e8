/*
 * Lets the user pick the app's display language. Each time the page appears, it reads the
 * "language" key from Application.Current.Properties and maps it to one entry of the view model's
 * Languages list, falling back to the "def" entry. Radio buttons and taps on a row's StackLayout
 * both set viewModel.SelectedLanguage. The ItemTapped handler then stores that entry's Code back
 * under "language" and sets Resource.Culture from it. The static Current property holds the most
 * recently constructed page.
 */
using LastVersionUA.Resources;
using LastVersionUA.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePage : ContentPage
    {
        /// <summary>
        /// True only while TapGestureRecognizer_Tapped is assigning SelectedLanguage. If
        /// RadioButton_CheckedChanged fires during that assignment, it does not assign the
        /// selection a second time.
        /// </summary>
        private bool tapped = false;

        public static LanguagePage Current { get; set; }
        /// <summary>
        /// The getter always returns the localized Resource.Languages string. The setter stores
        /// nothing: when the value differs, it only raises a change notification so bindings read
        /// the getter again.
        /// </summary>
        public string Titeltest { get => Resource.Languages; set { if (Resource.Languages != value) { OnPropertyChanged("Titeltest"); } } }
        public List<Language> LanguagesItems { get; set; }

        public LanguageViewModel viewModel { get; set; }

        public LanguagePage()
        {
            // Each new instance replaces the previous one here.
            Current = this;
            viewModel = new LanguageViewModel();
            BindingContext = viewModel;

            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The returned bool is discarded. Because OnAppearing is async void, an exception from
            // the check cannot be awaited by whoever shows the page.
            _ = await CheckSelectedLanguageAsync();
        }
        /// <summary>
        /// Runs synchronously and always completes with true. A code with no matching entry in
        /// Languages leaves SelectedLanguage null, because FirstOrDefault returns null.
        /// </summary>
        public async Task<bool> CheckSelectedLanguageAsync()
        {

            if (Application.Current.Properties.TryGetValue("language", out object value))
            {
                // Matching is exact and case-sensitive against the listed spellings. For example,
                // a stored "Ru" is not listed and falls to the default case. A non-string stored
                // value also falls to the default case.
                switch (value)
                {
                    case "en":
                    case "EN":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "en");
                        break;
                    case "ru":
                    case "RU":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "ru");
                        break;
                    case "ua":
                    case "UA":
                    case "uk":
                    case "UK":
                        // The "ua", "UA", "uk" and "UK" spellings all prefer an entry coded "ua"
                        // and use an entry coded "uk" only if no "ua" entry exists.
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "ua") ?? viewModel.Languages.FirstOrDefault(x => x.Code == "uk");
                        break;
                    case "cs":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "cs");
                        break;
                    case "da":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "da");
                        break;
                    case "de":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "de");
                        break;
                    case "fi":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "fi");
                        break;
                    case "fr":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "fr");
                        break;
                    case "it":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "it");
                        break;
                    case "nl":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "nl");
                        break;
                    case "no":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "no");
                        break;
                    case "pl":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "pl");
                        break;
                    case "ro":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "ro");
                        break;
                    case "sk":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "sk");
                        break;
                    case "sv":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "sv");
                        break;
                    case "zh":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "zh");
                        break;

                    case "def":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "def");
                        break;
                    case "hu":
                    // A region-qualified "hu-HU" maps to the same "hu" entry as the bare code.
                    case "hu-HU":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "hu");
                        break;
                    case "ja":
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "ja");
                        break;
                    default:
                        // Any unlisted code selects the "def" entry, the same result as when no
                        // language was ever stored.
                        viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "def");
                        break;
                }
            }
            else
                viewModel.SelectedLanguage = viewModel.Languages.FirstOrDefault(x => x.Code == "def");
            return await Task.FromResult(true);
        }
        private void languageList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Depends on SelectedLanguage already being non-null. The code stored here is what
            // CheckSelectedLanguageAsync matches on the next appearance.
            Application.Current.Properties["language"] = viewModel.SelectedLanguage.Code;
            Resource.Culture = new CultureInfo(viewModel.SelectedLanguage.Code);
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Assumes the handler is attached only to RadioButton instances, whose BindingContext
            // is a Language.
            var rb = ((RadioButton)sender);
            if (!tapped)
            {
                var item = ((Language)rb.BindingContext);
                // The button being unchecked also raises this event, and the IsChecked test
                // ignores it. Only the newly checked item becomes the selection.
                if (item != null && rb.IsChecked)
                {
                    viewModel.SelectedLanguage = item;
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            tapped = true;
            var grp = ((StackLayout)sender);
            // The row's BindingContext is expected to be the Language it displays.
            var item = ((Language)grp.BindingContext);
            viewModel.SelectedLanguage = item;
            tapped = false;
        }
    }
}
