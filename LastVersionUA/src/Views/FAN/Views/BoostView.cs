/*
 * Draws a round progress gauge with SkiaSharp. Each of the four bindable properties triggers a
 * repaint when it changes. The paint handler then fits a filled circle into the canvas, strokes an
 * arc for the clamped fraction ActualBoostValue / BoostAll, and writes that fraction as a whole
 * percent in the centre.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace LastVersionUA.Views.FAN.Views
{
    /// <summary>
    /// Round progress: a circle of ColorCircle with an ActiveSpeedColor ring over the part
    /// ActualBoostValue / BoostAll and the percentage in the middle.
    /// </summary>
    public class BoostView : ContentView
    {
        /// <summary>
        /// Without this invalidation, a new value would appear only when the platform next repaints
        /// the canvas for some other reason.
        /// </summary>
        static void Redraw(BindableObject bindable, object oldValue, object newValue) => ((BoostView)bindable).canvas.InvalidateSurface();

        public static readonly BindableProperty ActualBoostValueProperty = BindableProperty.Create(nameof(ActualBoostValue), typeof(double), typeof(BoostView), 0d, propertyChanged: Redraw);
        public static readonly BindableProperty BoostAllProperty = BindableProperty.Create(nameof(BoostAll), typeof(double), typeof(BoostView), 100d, propertyChanged: Redraw);
        public static readonly BindableProperty ActiveSpeedColorProperty = BindableProperty.Create(nameof(ActiveSpeedColor), typeof(Color), typeof(BoostView), Color.Blue, propertyChanged: Redraw);
        public static readonly BindableProperty ColorCircleProperty = BindableProperty.Create(nameof(ColorCircle), typeof(Color), typeof(BoostView), Color.White, propertyChanged: Redraw);

        public double ActualBoostValue { get => (double)GetValue(ActualBoostValueProperty); set => SetValue(ActualBoostValueProperty, value); }
        public double BoostAll { get => (double)GetValue(BoostAllProperty); set => SetValue(BoostAllProperty, value); }
        public Color ActiveSpeedColor { get => (Color)GetValue(ActiveSpeedColorProperty); set => SetValue(ActiveSpeedColorProperty, value); }
        public Color ColorCircle { get => (Color)GetValue(ColorCircleProperty); set => SetValue(ColorCircleProperty, value); }

        readonly SKCanvasView canvas = new SKCanvasView();

        public BoostView()
        {
            canvas.PaintSurface += OnPaintSurface;
            Content = canvas;
        }

        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            canvas.Clear();
            // The smaller side keeps the circle round. For a 200 × 300 px canvas, size is 200 and
            // the ring is 16 px wide.
            float size = Math.Min(e.Info.Width, e.Info.Height), stroke = size * 0.08f;
            // The square is centred and inset by one stroke width, so the ring drawn on its edge
            // stays inside the canvas. For 200 × 300, the rect starts at (16, 66) and is 168 px on
            // each side.
            var rect = SKRect.Create((e.Info.Width - size) / 2 + stroke, (e.Info.Height - size) / 2 + stroke, size - 2 * stroke, size - 2 * stroke);
            // The fraction is clamped to 0..1, and a BoostAll of zero or less gives 0 instead of
            // dividing; 30 of 120 gives 0.25.
            double part = BoostAll > 0 ? Math.Max(0, Math.Min(1, ActualBoostValue / BoostAll)) : 0;
            using (var fill = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true, Color = ColorCircle.ToSKColor() })
                canvas.DrawOval(rect, fill);
            using (var ring = new SKPaint { Style = SKPaintStyle.Stroke, IsAntialias = true, StrokeWidth = stroke, Color = ActiveSpeedColor.ToSKColor() })
            using (var path = new SKPath())
            {
                // In Skia, -90° is the top of the circle and the sweep runs clockwise, so 0.25
                // draws a quarter ring from 12 o'clock to 3 o'clock.
                path.AddArc(rect, -90, (float)(360 * part));
                canvas.DrawPath(path, ring);
            }
            using (var text = new SKPaint { Color = SKColors.Black, IsAntialias = true, TextSize = size / 6, TextAlign = SKTextAlign.Center })
                canvas.DrawText($"{part * 100:0}%", rect.MidX, rect.MidY + text.TextSize / 3, text);
        }
    }
}
