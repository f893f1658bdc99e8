/*
 * Returns an application resource colour, either as a Color or wrapped in a SolidColorBrush when
 * the target is a Brush. A string parameter names the resource. Without one, or if the lookup or
 * the cast fails, the "MainColorApp" resource is used.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (targetType == typeof(Brush))
                {
                    // A non-string parameter falls through to the default resource.
                    if (parameter != null)
                        if (parameter is string _selectedResorce)
                            return new SolidColorBrush((Color)Application.Current.Resources[_selectedResorce]);
                    return new SolidColorBrush((Color)Application.Current.Resources["MainColorApp"]);
                }
                else
                {
                    if (parameter != null)
                        if (parameter is string _selectedResorce)
                            return (Color)Application.Current.Resources[_selectedResorce];
                    return (Color)Application.Current.Resources["MainColorApp"];
                }
            }
            catch (Exception)
            {
                // The fallback reads "MainColorApp" again, so if that resource is also missing,
                // the exception leaves the converter.
                if (targetType == typeof(Brush))
                    return new SolidColorBrush((Color)Application.Current.Resources["MainColorApp"]);
                else
                    return (Color)Application.Current.Resources["MainColorApp"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
