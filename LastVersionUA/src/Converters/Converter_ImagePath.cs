using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class Converter_ImagePath : IValueConverter
    {
        /// <summary>
        /// Turns a bare file name into an embedded image under the EVVIZO image namespace.
        /// </summary>
        public object Convert(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            string Path = (string)_value;
            return ImageSource.FromResource("LastVersionUA.Image.EVVIZO." + Path);
        }

        public object ConvertBack(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            return _value;
        }
    }
}
