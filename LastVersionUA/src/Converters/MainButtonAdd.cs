using System;
using System.Globalization;
using LastVersionUA.Localization;
using LastVersionUA.Resources;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Text of the device list's main button from the account state: add a device when signed in,
    /// log in otherwise.
    /// </summary>
    public class MainButtonAdd : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resources = new LocalizedResources(typeof(Resource), App.CurrentLanguage);
            return (bool)value ? resources["Button_DeviceAdded"] : resources["LogIn"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
