/*
 * Scales a stored ushort by an integer factor given as the string parameter. Convert divides it
 * into a double for display, and ConvertBack multiplies the edited number back into a ushort. For
 * example, with "10", 235 shows as 23.5.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class DivisionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var Value2 = (ushort)value;
            var Value3 = int.Parse((string)parameter);
            // Casting to double first keeps the fraction; integer division would turn 235/10 into
            // 23. A parameter of "0" gives infinity, or NaN for a zero value, instead of throwing.
            return (double)Value2 / Value3;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ushort Value2 = 0;
            switch (value.GetType().Name)
            {
                case "Byte":
                    Value2 = (byte)value;
                    break;
                case "Double":
                    // Back-conversion multiplies and then rounds, so 23.5 with "10" becomes 235.
                    // Casts to ushort wrap on overflow in unchecked code.
                    return (ushort)Math.Round((double)value * int.Parse((string)parameter));
                case "Decimal":
                    // Decimal values are only rounded here; the shared multiply below applies the
                    // factor.
                    Value2 = (ushort)Math.Round((decimal)value);
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    Value2 = (ushort)Math.Round((double)(int)value);
                    break;
                default:
                    Value2 = (ushort)value;
                    break;
            }
            var Value3 = int.Parse((string)parameter);
            // Byte, decimal and integer inputs reach this multiply. For example, 5 with "10" gives
            // 50.
            return (ushort)((double)Value2 * Value3);
        }
    }
}
