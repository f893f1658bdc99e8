/*
 * Multi-binding converter that returns true only when every bound value is a positive int, a
 * positive byte or a true bool. Any other type, a zero, a false, a null array or a target type
 * that cannot take a bool gives false. An empty array passes all checks and gives true.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class AllTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
                return false;

            foreach (var value in values)
            {
                switch (value)
                {
                    case int intValue when intValue <= 0:
                    case byte byteValue when byteValue <= 0:
                    case bool boolValue when !boolValue:
                        return false;
                    case int _:
                    case byte _:
                    case bool _:
                        break;
                    default:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only true can be pushed back, as true for every source; false or any target type that
        /// cannot take a bool yields null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue && !targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
            {
                return boolValue ? targetTypes.Select(t => (object)true).ToArray() : null;
            }
            return null;
        }
    }
}
