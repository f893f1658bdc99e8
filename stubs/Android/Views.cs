// Stand-in for Android.Views, Android.Widget and Android.Graphics: the views and colour the head's
// renderer and effect touch. Nothing is drawn; the platform here has no renderers.
using System;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        /// <summary>Parses "#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            uint v = Convert.ToUInt32(colorString.TrimStart('#'), 16);
            if (colorString.Length == 7) v |= 0xFF000000;
            return new Color((int)(v >> 16) & 0xFF, (int)(v >> 8) & 0xFF, (int)v & 0xFF, (int)(v >> 24));
        }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
#pragma warning disable CS0067 // raised by a rendering platform, which there is none of here
        public event EventHandler Click;
#pragma warning restore CS0067
        public DragShadowBuilder DragShadow { get; private set; }
        public void UpdateDragShadow(DragShadowBuilder shadowBuilder) => DragShadow = shadowBuilder;

        public class DragShadowBuilder : Java.Lang.Object { }
    }

    public class ViewGroup : View { }
}

namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup { }
    public class Switch : Android.Views.View { }
}
