/*
 * Returns true unless the parameter's number appears in NotWorkedParametrs of the static current
 * ventilator; the bound value is ignored. The parameter may be a numeric string or an
 * IxleNo.IParametr.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class NotSupportedParametrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool notWorked = false;
            // For example, the parameter "37" returns false when 37 is in the list. A null
            // parameter or any other type returns true.
            if (parameter is string)
            {
                notWorked = ViewModels.BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(ushort.Parse((string)parameter));
            }
            else if (parameter is IxleNo.IParametr)
            {
                notWorked = ViewModels.BaseModelDevice.currentVentilator.NotWorkedParametrs.Contains(((IxleNo.IParametr)parameter).ConstValue);
            }
            return !notWorked;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
