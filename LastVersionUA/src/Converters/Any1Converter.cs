using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class Any1Converter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
                return false;

            foreach (var value in values)
            {
                switch (value)
                {
                    // The first true bool gives true at once.
                    case bool boolValue when boolValue:
                        return true;
                    // The first byte decides the result alone: 1 or more gives true, 0 gives
                    // false, and later values are not checked.
                    case byte byteValue:
                        return byteValue >= 1;
                }
            }
            // Also false for an empty list or when only false bools and other types are present.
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
