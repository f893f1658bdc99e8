/*
 * Returns true when the first value is true or the second is the byte 0x01. This only holds when
 * at least three values arrive typed as bool, byte and ViewModelBase; in every other case the
 * result is false.
 */
using LastVersionUA.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class PassiveModeLabelVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool value = false;
            if (values.Length >= 3)
            {
                if (values[0] is bool _activePasiveMode)
                {
                    if (values[1] is byte _RecuperationBuiner)
                    {
                        // The third value must be a ViewModelBase for the check to run, but only
                        // the first two values decide the result.
                        if (values[2] is ViewModelBase viewModel)
                        {
                            // For example, (false, 0x01, vm) gives true and (false, 0x00, vm)
                            // gives false. A wrongly typed third value gives false even when the
                            // first value is true.
                            value = (_RecuperationBuiner == 0x01 | _activePasiveMode == true) ? true : false;
                        }
                    }
                }
            }
            return value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
