/*
 * Multi-binding converter that scans the bound values in order and returns true as soon as one
 * qualifies. It returns false for a null array, an empty one or a target type that cannot hold a
 * bool. ConvertBack pushes true to every source only for a true value when all targets accept a
 * bool, and otherwise returns null.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class AnyOneConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
                return false;

            foreach (var value in values)
            {
                switch (value)
                {
                    case bool boolValue when boolValue:
                        return true;
                    case byte byteValue when byteValue >= 0:
                        return true;
                }
            }
            return false;
        }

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
