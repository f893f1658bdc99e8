/*
 * Reports whether a parameter is supported by the current ventilator, read from the static
 * BaseModelDevice.currentVentilator; the bound value is ignored. The four listed device types
 * always count as supported. For other devices, the parameter is looked up in NotWorkedParametrs,
 * given either as a numeric string or as an IxleNo.IParametr.
 */
using LastVersionUA.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class NotSupParamExcludeBreezyEcoToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool notWorked = false;
            // The non-short-circuit | evaluates all four comparisons; with bools the result is the
            // same as ||.
            bool isZvent = BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.ZventBreezyProKitchen 
                | BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.ZventBreezeProWithReCarbonate 
                | BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.ZventEcoEl 
                | BaseModelDevice.currentVentilator.DeviceType == IxleNo.Device.TypeDevice.ZventEcoElHydro;
            if (isZvent)
            {
                notWorked = false;
            }
            else if (parameter is string)
            {
                // ushort.Parse throws on text that is not a number from 0 to 65535.
                notWorked = BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(ushort.Parse((string)parameter));
            }
            else if (parameter is IxleNo.IParametr)
            {
                notWorked = BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(((IxleNo.IParametr)parameter).ConstValue);
            }
            // A parameter of any other type, or null, leaves notWorked false, so the result is
            // true.
            return !notWorked;
        }
        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
