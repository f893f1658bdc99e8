/*
 * Shows a byte from 0 to 255 as a rounded percentage string. For example, 128 / 2.55 ≈ 50.2 shows
 * as "50%", and 255 shows as "100%".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    class ManualSpeedConverter : IValueConverter
    {
        public object Convert(object _value, Type targetType, object parameter, CultureInfo culture)
        {
           // The unbox needs a boxed byte, so an int value throws.
           return (((byte)_value) / 2.55).ToString("0") + "%";
        }

        public object ConvertBack(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            return _value;
        }
    }
}
