/*
 * Reports whether any device in a bound collection is marked as checked, and stops at the first
 * one found. An empty collection gives false.
 */
using LastVersionUA.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class DevicesCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool HasCheckedDevice = false;

            // The value must be an ObservableCollection of DeviceViewModel, because the cast
            // throws for any other type. A null value throws when the loop starts.
            foreach (DeviceViewModel deviceView in (ObservableCollection<DeviceViewModel>)value)
            {
                if (deviceView.CheckedInCheckList == true)
                {
                    HasCheckedDevice = true;
                    break;
                }
            }
            return HasCheckedDevice;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
