/*
 * Turns a bound radius into a diameter and back. Convert routes the value through GetValue, which
 * brings doubles, integer types and numeric strings to a double before doubling it. ConvertBack
 * halves the value directly.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// Doubles a radius into a diameter, but only when the target is double. Anything unparseable
    /// or any exception gives 0.
    /// </summary>
    public class DiametrWithRadiusConverter : IValueConverter
    {
        public DiametrWithRadiusConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (targetType.Name == "Double")
                {
                    // A null value throws at GetType inside GetValue, and the catch turns that
                    // into 0.
                    double res = GetValue(value);
                    if (res != 0)
                        return res * 2;
                    else
                        return 0;
                }               
                else
                    return 0;

            }
            catch (Exception)
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a boxed double here. An int, a string or null throws, and nothing
            // catches it.
            if ((double)value != 0)
                return (double)value / 2;
            else
                return 0;
        }

        private double GetValue(object obj)
        {
            switch (obj.GetType().Name)
            {
                case "Double":
                    return (double)obj;
                case "Int16":
                case "Int32":
                case "Int64":
                    return System.Convert.ToDouble(obj);
                // The string is parsed with the current culture's number format, so "12.5" gives
                // 12.5 and Convert returns 25.
                case "String":
                    double value;
                    if (double.TryParse((string)obj, out value))
                        return value;
                    else
                        break;
                default:
                    return 0.0;
            }
            // Reached only when string parsing fails and the case breaks out.
            return 0.0;
        }
    }
}
