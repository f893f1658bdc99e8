/*
 * Prefixes a Wi-Fi name with "FAN: " for display and strips that text again when converting back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    class WiFiNameConverter_Add_FAN : IValueConverter
    {
        public object Convert(object _value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value gives just "FAN: ", because string concatenation treats null as empty.
            var encStr = "FAN: " + (string)_value;
            return encStr;
        }

        public object ConvertBack(object _value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Replace removes every "FAN: " in the text, not only a leading one.
            return _value.ToString().Replace("FAN: ", "");
        }
    }
}
