using System;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// The app's SVG icon: WiFiIcon's drawing, with the embedded resource named by ResourceId
    /// (the same property as IconFilePath).
    /// </summary>
    public class Icon : WiFiIcon
    {
        public static readonly BindableProperty ResourceIdProperty = IconFilePathProperty;

        [Obsolete]
        public Icon()
        {
        }

        public string ResourceId
        {
            get => (string)GetValue(ResourceIdProperty);
            set => SetValue(ResourceIdProperty, value);
        }
    }
}
