using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Keeps a number at or above the minimum given as parameter ("1" turns 0 into 1).
    /// </summary>
    public class MinimumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var minimum = parameter == null ? 0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            return Math.Max(System.Convert.ToDouble(value), minimum);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
