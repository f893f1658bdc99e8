/*
 * Returns true when the bound value equals the number in the string parameter, compared as
 * doubles. An unparsable parameter, or a value of an unlisted type, gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class CheckNumberIsTrueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double param;
            // double.TryParse without a culture argument uses the current culture, not the culture
            // passed in. As a result, "2.5" and "2,5" read differently depending on the locale.
            if (double.TryParse(((string)parameter), out param))
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        return param == (byte)value;
                    case "Double":
                        return param == (double)value;
                    case "Int16":
                    case "Int32":
                    case "Int64":
                        return (param == (int)value);
                    case "String":
                        // String values use double.Parse, so non-numeric text throws instead of
                        // returning false.
                        return (double.Parse((string)value) == param);
                    default:
                        return false;
                }

            }
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
