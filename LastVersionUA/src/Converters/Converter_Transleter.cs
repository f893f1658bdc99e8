/*
 * Passes the bound value through in both directions. Convert casts it to string, so a non-string
 * value throws InvalidCastException, while null passes through as null.
 */
using LastVersionUA.Resources;
using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class Converter_Transleter : IValueConverter
    {
        const string ResourceId = "LastVersionUA.Resources.Resource";

        public object Convert(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string)_value;
        }

        public object ConvertBack(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            return _value;
        }
    }
}
