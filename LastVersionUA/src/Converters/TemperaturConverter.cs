/*
 * Holds four temperature converters. The display unit comes from the "temperature" preference,
 * defaulting to "°C", and any other stored unit makes the numeric converters apply celsius * 1.8 +
 * 32 before appending that unit. TemperaturColorMultiConverter returns a fixed color.
 * TemperatureMultiBindingConverter coerces the first bound value to a number, rejects out-of-range
 * readings and formats the rest. TemperaturInHomeToStringConverter maps a byte to a
 * Low/Medium/High band.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace LastVersionUA.Converters
{
    public class TemperaturColorMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always blue, whatever values are bound.
            return Color.Blue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TemperaturConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unit comes from the stored preference; any unit other than "°C" converts a
            // numeric value to Fahrenheit.
            var unit = Preferences.Get("temperature", "°C");
            if (unit != "°C" && value is IConvertible && double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var celsius))
                value = celsius * 1.8 + 32;
            // With unit "°F" and value 20: 20 * 1.8 + 32 = 68, giving "68 °F". A value that does
            // not parse passes through as-is, for example "abc °F".
            return $"{value} {unit}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always an empty string, so a two-way binding writes "" back.
            return "";
        }
    }

    public class TemperatureMultiBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || !targetType.IsAssignableFrom(typeof(string)))
            {
                return "--"+ Preferences.Get("temperature", "°C");

            }


            foreach (var x in values)
            {
                if (x == null)
                {
                    return "--" + Preferences.Get("temperature", "°C");
                }
            }
            double temperature = 0;

            switch (values[0].GetType().Name)
            {
                case "Byte":
                    temperature = (byte)values[0];
                    break;
                case "UInt16":
                    temperature = (UInt16)values[0];
                    break;
                case "UInt32":
                    temperature = (UInt32)values[0];
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    temperature = System.Convert.ToDouble(values[0]);
                    break;
                case "Double":
                    temperature = (double) values[0];
                    break;
                case "String":
                    double temp;
                    if (double.TryParse((string)values[0], out temp))
                    {
                        temperature = temp;
                    }
                    break;
                case "SByte":
                    temperature = (sbyte) values[0];
                    break;
                // The double, byte and int arms are already matched by name above, so in practice
                // only float is converted here. Types like UInt64 or decimal leave 0, which passes
                // the range check and shows as 0.
                default:
                    switch (values[0])
                    {
                        case double av:
                            temperature = av;
                            break;
                        case float af:
                            temperature = af;
                            break;
                        case byte ac:
                            temperature = ac;
                            break;
                        case int ae:
                            temperature = ae;
                            break;
                    }

                    break;
            }

            // The range is checked in Celsius before any conversion. For example, 200 gives "--
            // °C", while -127 and 127 are still shown.
            if (temperature < -127 || temperature > 127)
            {
                return "-- " + Preferences.Get("temperature", "°C");
            }

            // For example, 25 becomes 25 * 1.8 + 32 = 77 when the stored unit is not "°C".
            if (Preferences.Get("temperature", "°C") != "°C")
                temperature = temperature * 1.8 + 32;

            // The parameter is a numeric format string, so "F1" turns 77 into "77.0". A null
            // parameter uses the default format, and the unit follows with no space.
            return temperature.ToString(parameter == null ? "" : (string)parameter) + Preferences.Get("temperature", "°C");

        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class TemperaturInHomeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bands are: 0 gives "--", 1–40 gives "Low", 41–55 gives "Medium", and 56–255
            // gives "High".
            if (value is byte status)
            {
                if (status == (byte)0)
                {
                    return "--";
                }

                if (status <= (byte)40)
                {
                    return "Low";
                }

                if (status <= (byte)55)
                {
                    return "Medium";
                }
                return "High";
            }
            // A value that is not a byte returns the target type's default members array instead
            // of a string.
            return targetType.GetDefaultMembers();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack ignores the value and returns the same default-members array.
            return targetType.GetDefaultMembers();
        }
    }
}
