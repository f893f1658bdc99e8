/*
 * Maps an integer device-type code to an embedded image resource path under the DeviceType folder.
 * Codes 1 to 4 each have their own image, and any other code gets "NoDeterminate.png".
 * Back-conversion returns the input unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class DeviceImagePathConverters : IValueConverter
    {
        public object Convert(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unbox needs a boxed int, so null or another numeric type throws.
            int type = (int)_value;
            string Path = "";
            switch (type)
            {
                case 1:
                    Path = "AHU.png";
                    break;
                case 2:
                    Path = "Smart.png";
                    break;
                case 3:
                    Path = "Vento.png";
                    break;
                case 4:
                    Path = "Freshbox.png";
                    break;
                default:
                    Path = "NoDeterminate.png";
                    break;
            }

            // For example, 3 yields "LastVersionUA.Image.EVVIZO.DeviceType.Vento.png".
            return "LastVersionUA.Image.EVVIZO.DeviceType." + Path;
        }

        public object ConvertBack(object _value, Type targetType, object parameter, CultureInfo culture)
        {
            return _value;
        }
    }
}
