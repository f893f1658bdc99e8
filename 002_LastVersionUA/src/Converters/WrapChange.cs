using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Inverts a bool both ways, e.g. to show a view while a flag is off.
    /// </summary>
    public class WrapChange : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
