/*
 * XAML markup extension that translates its Text key through the app's embedded resource file. The
 * culture is chosen once per instance in the constructor: a stored "language" application property
 * names it, while "def" or no stored value falls back to the device culture from the ILocalize
 * dependency service. A null Text gives an empty string, and a missing translation returns the key
 * itself.
 */
using System.Globalization;
using System.Resources;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using LastVersionUA.Services.Interfaces;

namespace LastVersionUA.Extensions
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo ci;
        private const string ResourceId = "LastVersionUA.Resources.Resource";

        public TranslateExtension()
        {
            object app = "";

            // Application.Current must exist before any instance is created, and a stored value
            // must be a string for the casts below.
            if (Application.Current.Properties.TryGetValue("language", out app))
            {
                if ((string)app != "def")
                {
                    ci = new CultureInfo((string)app);
                }
                else
                {
                    ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                }
            }
            else
            {
                ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
        }
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {

            if (Text == null)
                return "";

            ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = resmgr.GetString(Text, ci);

            if (translation == null)
            {
                translation = Text;
            }
            return translation;
        }
    }
}
