/*
 * Returns true when a string value does not match the pattern registered for the VentoOldWiFi type
 * in PatternChecker. Null or non-string values give false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class NoIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = value as string;

            if (str != null)
            {

                // The pattern is looked up again on every call through FirstOrDefault over
                // PatternChecker.Patterns.
                return !Regex.IsMatch(str, LastVersionUA.Others.PatternChecker.Patterns.FirstOrDefault(x => x.Type == Others.PatternChecker.StandartPattens.VentoOldWiFi).PatternString);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
