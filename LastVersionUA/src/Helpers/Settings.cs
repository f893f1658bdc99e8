using Xamarin.Forms;

namespace LastVersionUA.Helpers
{
    /// <summary>
    /// Saved app settings: the language is kept in Application.Current.Properties under
    /// LanguageKey ("def" follows the device).
    /// </summary>
    public static class Settings
    {
        public const string LanguageKey = "language";

        public static string SelectedCultureInfo => Application.Current.Properties.TryGetValue(LanguageKey, out object value) ? value as string : null;
    }
}
