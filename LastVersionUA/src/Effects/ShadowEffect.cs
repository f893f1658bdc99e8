/*
 * Routing effect resolved by the platform under the name given in the constructor; its properties
 * carry the shadow's radius, offsets and colour.
 */
using Xamarin.Forms;

namespace LastVersionUA.Effects
{
    public class ShadowEffect : RoutingEffect
    {
        public float Radius { get; set; }
        public float DistanceX { get; set; }
        public float DistanceY { get; set; }
        public Color Color { get; set; }

        public ShadowEffect() : base("LastVersionUA.FrameShadowEffect") { }
    }
}
