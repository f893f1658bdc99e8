/*
 * Draws an analogue clock for the bound Time on a Skia canvas: a circle and three hands, all from
 * the centre. Setting Time or ColorTallArrow invalidates the surface, and each repaint reads both
 * properties, so the hands move each time Time is set. The hour and minute hands come from the
 * fractional total hours and minutes, so they glide, while the second hand jumps in whole seconds.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.Views
{
    /// <summary>
    /// Analogue clock showing Time: hour and minute hands in black, the second hand (the tall
    /// arrow) in ColorTallArrow.
    /// </summary>
    public class ClockView : SKCanvasView
    {
        static void Redraw(BindableObject bindable, object oldValue, object newValue) => ((ClockView)bindable).InvalidateSurface();

        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(ClockView), TimeSpan.Zero, propertyChanged: Redraw);
        public static readonly BindableProperty ColorTallArrowProperty = BindableProperty.Create(nameof(ColorTallArrow), typeof(Color), typeof(ClockView), Color.Red, propertyChanged: Redraw);

        public TimeSpan Time { get => (TimeSpan)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
        public Color ColorTallArrow { get => (Color)GetValue(ColorTallArrowProperty); set => SetValue(ColorTallArrowProperty, value); }

        public ClockView()
        {
            PaintSurface += OnPaintSurface;
        }

        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            canvas.Clear();
            // The 0.9 factor leaves room for the round stroke at the edge: a 200 by 300 pixel
            // surface gives a radius of 90.
            float radius = Math.Min(e.Info.Width, e.Info.Height) / 2f * 0.9f;
            canvas.Translate(e.Info.Width / 2f, e.Info.Height / 2f);
            using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, IsAntialias = true, StrokeCap = SKStrokeCap.Round, Color = SKColors.Black, StrokeWidth = radius * 0.03f })
            {
                canvas.DrawCircle(0, 0, radius, paint);
                // TotalHours modulo 12 at 30° per hour: 3:30 gives 3.5 hours, so 105°, half way
                // between the 3 and the 4.
                DrawHand(canvas, paint, (Time.TotalHours % 12) * 30, radius * 0.5f, radius * 0.06f);
                DrawHand(canvas, paint, (Time.TotalMinutes % 60) * 6, radius * 0.75f, radius * 0.04f);
                paint.Color = ColorTallArrow.ToSKColor();
                // This hand is drawn last because it recolours the paint the black hands share;
                // Time.Seconds is the 0 to 59 part, 6° per second.
                DrawHand(canvas, paint, Time.Seconds * 6, radius * 0.9f, radius * 0.02f);
            }
        }

        static void DrawHand(SKCanvas canvas, SKPaint paint, double degrees, float length, float width)
        {
            paint.StrokeWidth = width;
            double angle = degrees * Math.PI / 180;
            // Angles run clockwise from 12 o'clock, so x is the sine and y the negated cosine
            // (Skia's y grows downward): 90° ends at (length, 0), the 3 o'clock point.
            canvas.DrawLine(0, 0, (float)(length * Math.Sin(angle)), (float)(-length * Math.Cos(angle)), paint);
        }
    }
}
