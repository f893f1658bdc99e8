/*
 * Maps a byte status and a device group, taken from a multi-binding, to a speed multiplier; the
 * reverse direction returns reflection data rather than the original values.
 */
using System;
using System.Globalization;
using System.Linq;
using static IxleNo.AddedDevice;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class SpeedMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null)
            {
                if (values[0] is byte status && values[1] is Groups groups)
                {
                    // SUPPLY gives 10 when status is 255 and 1 otherwise; other groups give 5 when
                    // status is 255 and 1 otherwise.
                    return groups == Groups.SUPPLY ? status == 255 ? 10 : 1 : status == 255 ? 5 : 1;
                }
            }

            // Null values, or inputs that are not a byte and a Groups value, yield the target
            // type's default members instead of a number.
            return targetType.GetDefaultMembers();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] numerand = targetTypes.FirstOrDefault().GetDefaultMembers();
            return numerand;
        }
    }
}
