/*
 * Sorts an integer air-quality index into one of six bands. It returns either an embedded SVG
 * resource name or a SolidColorBrush in the band colour, depending on the binding's target type.
 * Both outputs come from the same band lookup, so the icon and the colour agree for any given
 * value. A null value, a non-int value or any other target type gives null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class AQI_Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (targetType == typeof(string))
            {
                // The unbox needs a boxed int exactly, so a long or a numeric string skips this
                // branch and ends in null.
                if (value is int)
                {
                    var v = (int)value;
                    // For example, 120 falls in the second band and yields
                    // "LastVersionUA.Image.EVVIZO.AQI_2.svg".
                    return "LastVersionUA.Image.EVVIZO." + GetAQIColor(v).Item2;
                }
            }
            else if (targetType == typeof(Brush))
            {
                if (value is int)
                {
                    var v = (int)value;
                    return new SolidColorBrush(GetAQIColor(v).Item1);
                }
            }


            return null;
        }

        /// <summary>
        /// The bands are inclusive: up to 100, 101–150, 151–200, 201–250, 251–350, and above 350.
        /// Zero and negative numbers land in the first band.
        /// </summary>
        private (Color, string) GetAQIColor(int i)
        {
            var green = Color.FromHex("#00e400");
            var yellow = Color.FromHex("#ffff00");
            var orange = Color.FromHex("#ff7e00");
            var Red = Color.FromHex("#ff0000");
            var Violet = Color.FromHex("#8f3f97");
            var W_Red = Color.FromHex("#7e0023");
            if (i < 101)
                return (green, "AQI_1.svg");
            else if (i > 100 & i < 151)
                return (yellow, "AQI_2.svg");
            else if (i > 150 & i < 201)
                return (orange, "AQI_3.svg");
            else if (i > 200 & i < 251)
                return (Red, "AQI_4.svg");
            else if (i > 250 & i < 351)
                return (Violet, "AQI_5.svg");
            else if (i > 350)
                return (W_Red, "AQI_6.svg");

            return (green, "AQI_1.svg");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
