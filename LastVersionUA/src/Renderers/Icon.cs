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
        // Its own name, as XAML looks a property up by it; a value goes on to IconFilePath
        public static readonly BindableProperty ResourceIdProperty = BindableProperty.Create(nameof(ResourceId), typeof(string), typeof(Icon), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Icon)bindable).IconFilePath = (string)newValue);

        [Obsolete]
        public Icon()
        {
        }

        public string ResourceId
        {
            get => (string)GetValue(ResourceIdProperty);
            set => SetValue(ResourceIdProperty, value);
        }

        /// <summary>The parameter a touch on the icon works on (sensor correction buttons).</summary>
        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create(nameof(CommandParametr), typeof(object), typeof(Icon));
        public object CommandParametr
        {
            get => GetValue(CommandParametrProperty);
            set => SetValue(CommandParametrProperty, value);
        }
    }
}
