/*
 * Chooses the recuperation label text from the bound view model's Resources, using a state byte, a
 * Groups value and a TypeDevice. It returns null when fewer than four values arrive or the
 * parameter is not a Label. It returns the label's current text when the values have unexpected
 * types. For the four DECO/SMART models, the static field `last` remembers the most recent 0/1
 * state. That field is shared by every instance and binding and decides the text for any other
 * state.
 */
using System;
using System.Globalization;
using LastVersionUA.ViewModels;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class RecuperationMultiBindingConverter_Text : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length <= 3 || !(parameter is Label parameterLabel))
            {
                return null;
            }

            if (values[0] is byte state && values[1] is Groups groups && values[2] is TypeDevice typeDevice &&
                values[3] is ViewModelBase model)
            {
                // Any group other than SUPPLY shows "Regeneration", whatever the state or device
                // type.
                if (groups != Groups.SUPPLY)
                {
                    return model.Resources["Regeneration"];
                }

                if (typeDevice == TypeDevice.MODEL_DECO_WPH || typeDevice == TypeDevice.MODEL_DECO_2_0 ||
                    typeDevice == TypeDevice.MODEL_SMART_WPH || typeDevice == TypeDevice.MODEL_SMART_2_0)
                {
                    if (state == (byte) 1)
                    {
                        last = 1;
                        return model.Resources["Recovery"];
                    }

                    if (state == (byte) 0)
                    {
                        last = 0;
                        return model.Resources["Airing"];
                    }

                    // A state other than 0 or 1 repeats the last known mode. After a state 0,
                    // state 2 shows "Airing". Before any 0 is seen, `last` is 1, so it shows
                    // "Recovery".
                    if (last == 0)
                    {
                        return model.Resources["Airing"];
                    }

                    return model.Resources["Recovery"];
                }

                return model.Resources["Recovery"];
            }

            return parameterLabel.Text;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static, so one converter's update changes what every other instance shows for non-0/1
        /// states. It starts at 1, which means "Recovery".
        /// </summary>
        private static byte last = 1;
    }
}
