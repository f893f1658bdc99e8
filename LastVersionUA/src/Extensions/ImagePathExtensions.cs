/*
 * XAML markup extension that turns an image file name into its embedded-resource path by adding a
 * fixed namespace prefix; a null Source yields null.
 */
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Extensions
{
    public class ImagePathExtensions : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (Source == null) return null;
            return GetPath(Source);
        }

        public static string GetPath(string source)
        {
            return $"LastVersionUA.Image.EVVIZO.{source}";
        }
    }
}
