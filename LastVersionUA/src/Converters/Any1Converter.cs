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
                    // So does the first byte of 1 or more; a byte of 0 is passed over.
                    case byte byteValue when byteValue >= 1:
                        return true;
                }
            }
            // Also false for an empty list or when only false bools, zero bytes and other types are
            // present.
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
