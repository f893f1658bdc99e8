/*
 * Picks the icon path for a recuperation button from three bound values (a byte state, a Groups
 * value and a device type) and an Icon parameter. Devices outside the four listed types always get
 * the recuperation icon. For those four types, state 1 selects recuperation, 0 selects
 * ventilation, and any other byte selects the parameter's ResourceId. A null array or fewer than
 * three values returns null, and any type mismatch falls back to the recuperation icon.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Renderers;
using System;
using System.Globalization;
using static IxleNo.AddedDevice;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class RecuperationMultiBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length <= 2)
                return null;

            if (values[0] is byte recValue)
            {
                // The Groups value is only type-checked and does not change the result.
                if (values[1] is Groups)
                {
                    if (values[2] is IxleNo.Device.TypeDevice deviceType)
                    {
                        // Without an Icon parameter, the nested checks fail and the default icon
                        // at the end is returned.
                        if (parameter is Icon param)
                        {
                            bool isZvent = deviceType == IxleNo.Device.TypeDevice.ZventBreezyProKitchen
                               | deviceType == IxleNo.Device.TypeDevice.ZventBreezeProWithReCarbonate
                               | deviceType == IxleNo.Device.TypeDevice.ZventEcoEl
                               | deviceType == IxleNo.Device.TypeDevice.ZventEcoElHydro;
                            if (!isZvent)
                            {
                                return ImagePathExtensions.GetPath("Buttons.Recuperation.svg");
                            }
                            else
                            {
                                // For example, for one of the four types, state 0 gives
                                // GetPath("Buttons.Ventilation.svg") and state 2 gives
                                // param.ResourceId.
                                return recValue == 1 ? ImagePathExtensions.GetPath("Buttons.Recuperation.svg") : recValue == 0 ? ImagePathExtensions.GetPath("Buttons.Ventilation.svg") : param.ResourceId;
                            }

                        }
                    }
                }

            }
            return ImagePathExtensions.GetPath("Buttons.Recuperation.svg");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
