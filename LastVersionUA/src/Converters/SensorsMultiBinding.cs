/*
 * Formats the first bound value as number text followed by the converter parameter. If the target
 * cannot take a string, any bound value is null, the number is zero or unreadable, or an exception
 * occurs, it returns "-- " plus the parameter with "{0}" removed. Every value must be non-null,
 * though only the first is read.
 */
using System;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class SensorsMultiBinding : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values == null || !targetType.IsAssignableFrom(typeof(string)))
                {
                    // With parameter "{0}%" this yields "-- %"; with no parameter, just "-- ".
                    return "-- " + (parameter == null ? "" : ((string)parameter).Replace("{0}", ""));

                }

                foreach (var value in values)
                {
                    if (value == null)
                    {
                        return "-- " + (parameter == null ? "" : ((string)parameter).Replace("{0}", ""));
                    }
                }

                double temperature = 0;

                // The match is on the runtime type name. Types not listed, such as Int64 or
                // Single, leave temperature at 0 and so show the dash text, and so does a string
                // that fails to parse with the current culture.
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
                    case "UInt64":
                        temperature = (UInt64)values[0];
                        break;
                    case "Int16":
                    case "Int32":
                        temperature = System.Convert.ToDouble(values[0]);
                        break;
                    case "Double":
                        temperature = (double)values[0];
                        break;
                    case "String":
                        double temp;
                        if (double.TryParse((string)values[0], out temp))
                        {
                            temperature = temp;
                        }
                        break;
                }

                // A genuine reading of exactly 0 is also shown as dashes, indistinguishable from
                // missing data.
                if (temperature == 0)
                {
                    return "-- " + (parameter == null ? "" : ((string)parameter).Replace("{0}", ""));
                }

                // The number uses the current culture's default format, and the parameter is
                // appended unchanged rather than used as a format.
                return temperature.ToString() + (parameter == null ? "" : (string)parameter);
            }
            catch (Exception)
            {
                // Any exception thrown inside the try ends up here with the same dash text.
                return "-- " + (parameter == null ? "" : ((string)parameter).Replace("{0}", ""));
            }
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
