using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Shows a TimeSpan as hours, minutes and seconds ("07:05:09") and reads such text back.
    /// </summary>
    public class HourSecConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is TimeSpan time ? time.ToString(@"hh\:mm\:ss") : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TimeSpan.TryParse(value as string, out var time) ? time : TimeSpan.Zero;
        }
    }
}
