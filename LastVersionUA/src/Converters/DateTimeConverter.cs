/*
 * Converts an "hours:minutes" string to a TimeSpan, and back to a zero-padded "HH:mm" string.
 * Seconds are dropped in both directions, and a null value becomes zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return new TimeSpan(0, 0, 0);

            string[] TimeString = ((string)value).Split(new char[] { ':' });
            // For example, "7:5" gives 07:05:00. A string without ':' or with non-numeric parts
            // throws.
            return new TimeSpan(int.Parse(TimeString[0]), int.Parse(TimeString[1]), 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string Hours = ((TimeSpan)value).Hours.ToString();
            string Minutes = ((TimeSpan)value).Minutes.ToString();
            // 7 hours 5 minutes becomes "07:05". Days are not written, so a span of 25 hours comes
            // back as "01:00".
            if (((TimeSpan)value).Hours < 10)
                Hours = "0" + ((TimeSpan)value).Hours.ToString();
            if (((TimeSpan)value).Minutes < 10)
                Minutes = "0" + ((TimeSpan)value).Minutes.ToString();

            return Hours + ":" + Minutes;
        }
    }
}
