using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;

namespace LastVersionUA.Localization
{
    /// <summary>
    /// Text of a resource type in the current culture, bound as Resources[key]. A
    /// CultureChangedMessage switches the culture and refreshes every bound text.
    /// </summary>
    public class LocalizedResources : INotifyPropertyChanged
    {
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// Shared by all instances: the culture of the last construction or language change.
        /// </summary>
        public static CultureInfo CurrentCultureInfo { get; private set; }

        public LocalizedResources(Type resource, string language)
        {
            resourceManager = new ResourceManager(resource);
            CurrentCultureInfo = new CultureInfo(language);
            MessagingCenter.Subscribe<object, CultureChangedMessage>(this, string.Empty, OnCultureChanged);
        }

        private void OnCultureChanged(object sender, CultureChangedMessage message)
        {
            CurrentCultureInfo = message.NewCultureInfo;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
        }

        /// <summary>
        /// A key with no text gives the key itself, as the XAML Translate extension does.
        /// </summary>
        public string this[string key] => resourceManager.GetString(key, CurrentCultureInfo) ?? key;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
