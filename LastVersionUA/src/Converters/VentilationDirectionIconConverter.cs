/*
 * Chooses the ventilation button icon from a passive-availability flag, two status bytes and a
 * command, and otherwise keeps the standard ventilation icon. Both the all-off case and the
 * passive case also run the command, so the binding selects an image and also pushes a mode flag
 * to the bound command.
 */
using System;
using LastVersionUA.Extensions;
using LastVersionUA.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;
using System.Globalization;

namespace LastVersionUA.Converters
{
    public class VentilationDirectionIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This default icon is kept when fewer than four values arrive or any value has an
            // unexpected type.
            string iconPath = ImagePathExtensions.GetPath("Buttons.Ventilation.svg");
            // values[2] and values[3] are indexed only after a four-value check.
            if (values.Length >= 4)
            {
                // Convert also executes the command: false when everything is off, true when the
                // passive icon is chosen. Each re-evaluation of the binding therefore calls the
                // command again.
                if (values[0] is bool isPassiveAvailable && values[1] is byte enabeldStatus && values[2] is byte status && values[3] is ICommand command)
                {
                    if (enabeldStatus == 0 && isPassiveAvailable && status == 0)
                    {
                        
                            if(command != null)
                            {
                                command.Execute(false);
                            }
                            iconPath = ImagePathExtensions.GetPath("Buttons.Ventilation.svg");
                        

                    }
                    else if ((enabeldStatus == 1 || isPassiveAvailable) && BaseModelDevice.IsPassiveVentModeAvailable())
                    {
                        // This branch also needs the device-level passive check to pass. For
                        // example, enabled status 1 with passive mode unavailable on the device
                        // keeps the default icon and does not run the command.
                        if (command != null) {
                            command.Execute(true);
                        }
                        iconPath = ImagePathExtensions.GetPath("V_icons_ATMO_house.svg");
                    }
                }
            }
            return iconPath;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
