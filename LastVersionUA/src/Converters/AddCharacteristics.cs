/*
 * Binding converter that appends its string parameter to the bound value after a space, so 25 with
 * parameter "°C" shows "25 °C"; ConvertBack is not supported.
 */
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using System;

namespace LastVersionUA.Converters
{
    public class AddCharacteristics : ViewModelBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return $"{value?.ToString()} {(string)parameter}";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
