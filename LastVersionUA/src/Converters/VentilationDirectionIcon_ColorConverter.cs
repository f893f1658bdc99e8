/*
 * Colors the ventilation-direction icon from a status byte and a mode byte, and both must be bytes
 * or the icon stays disabled. When passive vent mode is available, status 0 or mode 1 activates
 * it. Otherwise only status 0 does.
 */
using System;
using System.Globalization;
using LastVersionUA.ViewModels;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
   public class VentilationDirectionIcon_ColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var subcolor = Application.Current.Resources["ButtonDisabledApp"];
            // Fewer than two values return the disabled color unchanged.
            if (values.Length >= 2)
            {
                var status = values[0] as byte?;
                var mode = values[1] as byte?;

                if (status != null && mode != null)
                {
                    if (BaseModelDevice.IsPassiveVentModeAvailable())
                    {
                        // Either condition is enough. For example, status 2 with mode 1 is active
                        // here, but would be disabled when passive vent mode is unavailable.
                        if (status == 0 || mode == 1)
                        {
                            subcolor = Application.Current.Resources["ButtonColorApp"];
                        }

                    }
                    else
                    {
                        subcolor = status == 0 ? Application.Current.Resources["ButtonColorApp"] : Application.Current.Resources["ButtonDisabledApp"];
                    }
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
