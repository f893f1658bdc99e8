/*
 * XAML markup extension that loads an embedded image: Source, settable as element content, is
 * prefixed with the resource namespace and passed to ImageSource.FromResource. The static overload
 * returns only the prefixed path string.
 */
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace LastVersionUA.Extensions
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (Source == null) return null;
            return ImageSource.FromResource($"LastVersionUA.Image.EVVIZO.{Source}");
        }

        public static string ProvideValue(string path)
        {
            return $"LastVersionUA.Image.EVVIZO.{path}";
        }
    }
}
