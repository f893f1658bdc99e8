/*
 * Turns a bool into an image file name: true gives "NoCloud.png" and false gives an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class ConverterMenuItemEnabled : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string outputSource = String.Empty;
            // The unbox needs a boxed bool, so null or any other type throws.
            if ((bool)value)
            {
                outputSource = "NoCloud.png";
            }
            else
            {
                outputSource = String.Empty;
            }
            return outputSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Back-conversion returns false for any input.
            return false;
        }
    }
}
