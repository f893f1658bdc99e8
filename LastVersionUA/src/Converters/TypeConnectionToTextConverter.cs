/*
 * Chooses a localized connection hint. values[0] is read as a connection-type name, and values[1]
 * is parsed into Groups. The constructor builds its own ResourceManager over the
 * "LastVersionUA.Resources.Resource" resources in the assembly that holds TranslateExtension. It
 * fixes the culture from App.CurrentLanguage once, so the binding's culture argument is ignored.
 * For the CO2 group with the router hint, "FAN" in the text is swapped for a product name picked
 * by the app name's prefix.
 */
using LastVersionUA.Extensions;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using static IxleNo.AddedDevice;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace LastVersionUA.Converters
{
    public class TypeConnectionToTextConverter : IMultiValueConverter
    {
        readonly ResourceManager _resmgr;
        readonly CultureInfo _culture;

        public TypeConnectionToTextConverter()
        {
            var ResourceId = "LastVersionUA.Resources.Resource";
            _resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo()
                .Assembly);
            // Captured at construction, so a language change afterwards does not reach this
            // instance.
            _culture = new CultureInfo(App.CurrentLanguage);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2 || values[0] == null || values[1] == null)
            {
                return null;
            }

            var newtype = values[0]?.ToString();
            var oldtypeobj = values[1];

            // Stays as (Groups)0 when the second value's text does not parse as a Groups name or
            // number.
            Groups oldtype = (Groups)0;

            if (Enum.TryParse(oldtypeobj.ToString(), out Groups result))
            {
                oldtype = result;
            }

            var searchKey = "";

            switch (newtype)
            {
                case "SearchInInternet":
                    searchKey = "YourWiFiSsidIs2_Label";
                    break;
                case "WiFiRouter":
                    searchKey = "CheckNetworkFAN";
                    break;
                // Any other type name, including an empty one, falls back to the first SSID label.
                default:
                    searchKey = "YourWiFiSsidIs1_Label";
                    break;
            }

            var tr = string.IsNullOrEmpty(searchKey) ? string.Empty : _resmgr.GetString(searchKey, _culture);

            if (searchKey == "CheckNetworkFAN" && oldtype == Groups.CO2)
            {
                // For example, an app name starting with "Evvizo" turns every "FAN" in the string
                // into "VENTO".
                if (AppInfo.Name.StartsWith("Evvizo") && tr.Contains("FAN"))
                {
                    tr = tr.Replace("FAN", "VENTO");
                }
                else if (AppInfo.Name.StartsWith("Vents") && tr.Contains("FAN"))
                {
                    tr = tr.Replace("FAN", "TwinFresh");
                }
            }

            return tr;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
