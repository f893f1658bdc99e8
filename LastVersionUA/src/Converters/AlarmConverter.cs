/*
 * Turns a byte into a bool for binding: 1 gives false, and any other byte, such as 0 or 2, gives
 * true. ConvertBack maps true to 1 and false to 0.
 */
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using System;

namespace LastVersionUA.Converters
{
    public class AlarmConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return !(((byte)value > 0) && ((byte)value < 2));
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return ((bool)value) ? 1 : 0;
        }
    }
}
