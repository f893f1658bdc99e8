/*
 * Decides whether the ventilation label is visible from a bool mode flag, a byte index and a view
 * model. It returns true only when the flag is false and the index is not 1, and false for any
 * other or mistyped input.
 */
using System;
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using System.Globalization;

namespace LastVersionUA.Converters
{
    public class VentilationLabelVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {       
            bool result = false;
            // values[2] is read only after a three-value check; the view model is required but never
            // used.
            if (values.Length >= 3)
            {
                if (values[0] is bool isMode && values[1] is byte index && values[2] is ViewModelBase viewmodel)
                {
                    // For example, isMode false with index 0 gives true, while index 1 or isMode
                    // true gives false.
                    result = index != 1 && !isMode;
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
