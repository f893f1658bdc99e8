using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Toolbar icon of the account page: the log-out image while an account is connected, no
    /// image otherwise.
    /// </summary>
    public class ConverterTollnarIcon : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? "Logout.png" : String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
