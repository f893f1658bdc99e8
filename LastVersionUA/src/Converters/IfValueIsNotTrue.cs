/*
 * Returns true when the value and the parameter read as the same byte, each given either as a byte
 * or as a numeric string. Anything unreadable counts as 0, so an unparsable value equals a
 * parameter of "0".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class IfValueIsNotTrue : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starting at 0 means other types, and strings outside 0–255, compare as 0.
            byte val1 = 0;

            switch (value.GetType().Name)
            {
                case "Byte":
                    val1 = (byte)value;
                    break;
                case "String":
                    if ((byte.TryParse((string)value, out byte res)))
                        val1 = res;
                    break;
            }
            byte val2 = 0;

            // A null parameter throws on GetType, and so does a null value above.
            switch (parameter.GetType().Name)
            {
                case "Byte":
                    val2 = (byte)parameter;
                    break;
                case "String":
                    if ((byte.TryParse((string)parameter, out byte res2)))
                        val2 = res2;
                    break;
            }

            return val1 == val2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Back-conversion always returns the int 0.
            return 0;
        }
    }
}
