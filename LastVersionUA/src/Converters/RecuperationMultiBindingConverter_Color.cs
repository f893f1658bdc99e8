/*
 * Picks a button color resource for a recuperation control from a multi-binding of a status byte,
 * a Groups value and a TypeDevice, and requires the converter parameter to be an Icon. Any
 * missing, short or mistyped input yields "ButtonDisabledApp". With passive vent mode available, a
 * fourth byte value of 1 disables the button whatever the status. For the four listed DECO/SMART
 * models, statuses 0 and 1 both give "ButtonColorApp". Other models get it only for status 1.
 */
using System;
using System.Globalization;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    internal class RecuperationMultiBindingConverter_Color : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values, or a parameter that is not an Icon, ends here before any
            // value is cast.
            if (values == null || values.Length <= 2 || !(parameter is Icon))
            {
                return Application.Current.Resources["ButtonDisabledApp"];
            }

            if (values[0] is byte status && values[1] is Groups groups && values[2] is TypeDevice typeDevice)
            {
                // values[3] is read only when the binding supplies a fourth value, so a binding
                // that supplies exactly three values skips this check.
                if (BaseModelDevice.IsPassiveVentModeAvailable() && values.Length > 3 && values[3] is byte index && index == 1)
                {
                    return Application.Current.Resources["ButtonDisabledApp"];
                }

                // These four models treat both 0 and 1 as active states. For example, status 0
                // gives "ButtonColorApp" here but "ButtonDisabledApp" for any other model, and
                // status 2 is disabled on all models.
                if (typeDevice == TypeDevice.MODEL_DECO_WPH || typeDevice == TypeDevice.MODEL_DECO_2_0 ||
                    typeDevice == TypeDevice.MODEL_SMART_WPH || typeDevice == TypeDevice.MODEL_SMART_2_0)
                {
                    if (status == (byte) 1)
                    {
                        return Application.Current.Resources["ButtonColorApp"];
                    }

                    if (status == (byte) 0)
                    {
                        return Application.Current.Resources["ButtonColorApp"];
                    }

                    return Application.Current.Resources["ButtonDisabledApp"];
                }

                // All other device types are active only for status 1.
                if (status == (byte) 1)
                {
                    return Application.Current.Resources["ButtonColorApp"];
                }

                return Application.Current.Resources["ButtonDisabledApp"];
            }

            return Application.Current.Resources["ButtonDisabledApp"];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
