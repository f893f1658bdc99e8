/*
 * Prefixes a string value with "ID: " for display. Back-conversion returns the value unchanged, so
 * the prefix stays.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class Converter_AddID : IValueConverter
    {
        public object Convert(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value concatenates as empty, giving "ID: ".
            return "ID: " + (string)_value;
        }

        public object ConvertBack(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            return _value;
        }
    }
}
