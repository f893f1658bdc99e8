using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Takes the offset given as parameter off a unit's value and puts it back: a slider whose
    /// handler sends its value plus 40 shows 60 as 20.
    /// </summary>
    public class OffsetConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) - System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) + System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        }
    }
}
