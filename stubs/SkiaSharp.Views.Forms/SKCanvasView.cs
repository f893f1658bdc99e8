// Stands in for SkiaSharp.Views.Forms (SKCanvasView, SKPaintSurfaceEventArgs, Color.ToSKColor):
// with no renderer, InvalidateSurface draws at once on an off-screen SkiaSharp surface of the
// view's size (its laid-out size, else its requested size; nothing while it has neither).
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>Size of the last drawn surface, in pixels.</summary>
        public SKSize CanvasSize { get; private set; }

        public void InvalidateSurface()
        {
            var width = (int)Math.Ceiling(Width > 0 ? Width : WidthRequest);
            var height = (int)Math.Ceiling(Height > 0 ? Height : HeightRequest);
            if (width <= 0 || height <= 0)
                return;
            var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                CanvasSize = new SKSize(width, height);
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color) =>
            new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
