/*
 * Colors the supply-direction icon. It is active only when the state (values[0]) is byte 2, and
 * when passive vent mode is available the mode (values[1]) must also be byte 0. Everything else
 * keeps "ButtonDisabledApp".
 */
using System;
using LastVersionUA.ViewModels;
using static IxleNo.Device;
using Xamarin.Forms;
using System.Globalization;

namespace LastVersionUA.Converters
{
    public class SupplayDirectionIcon_ColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var subcolor = Application.Current.Resources["ButtonDisabledApp"];
            // With fewer than two values the disabled color is returned unchanged.
            if (values.Length >= 2)
            {
                // `as byte?` turns a non-byte value into null. Lifted comparisons with null are
                // false, so such input stays disabled.
                var state = values[0] as byte?;
                var mode = values[1] as byte?;

                if (BaseModelDevice.IsPassiveVentModeAvailable())
                {
                    if (mode == 0 && state == 2)
                    {
                        subcolor = Application.Current.Resources["ButtonColorApp"];
                    }
                }
                else
                {
                    subcolor = state == 2 ? Application.Current.Resources["ButtonColorApp"] : Application.Current.Resources["ButtonDisabledApp"];
                }

            }
            return subcolor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
