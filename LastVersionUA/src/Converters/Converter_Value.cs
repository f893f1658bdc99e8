/*
 * Maps a byte flag to a bool and back. 0xFF reads as true and every other byte as false; writing
 * back, true becomes 0xFF and false becomes 0x01.
 */
using LastVersionUA.Resources;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class Converter_Value : IValueConverter
    {
        public object Convert(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unbox needs a boxed byte exactly, so an int such as 255 throws.
            if ((byte)_value == 0xFF)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)_value == true)
            {
                return (byte)0xFF;
            }
            else
            {
                // The round trip does not preserve every byte: 0x00 reads as false but is written
                // back as 0x01.
                return (byte)0x01;
            }


        }
    }
}
