/*
 * Adds a bindable ShadowColor to Frame. When unset it holds Color.Default, and this class only
 * stores the value without drawing it.
 */
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// Frame with the colour of its shadow.
    /// </summary>
    public class CustomFrame : Frame
    {
        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(CustomFrame), Color.Default);

        public Color ShadowColor
        {
            get => (Color)GetValue(ShadowColorProperty);
            set => SetValue(ShadowColorProperty, value);
        }
    }
}
