/*
 * Draws an SVG embedded resource onto a SkiaSharp canvas hosted in a borderless, transparent
 * Frame. Changing IconFilePath, ColorLine or Scale invalidates the canvas. Each paint reloads the
 * SVG from the assembly's manifest resources, centres it, fits it to the view and optionally tints
 * it.
 */
using System;
using System.IO;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Math = System.Math;

namespace LastVersionUA.Renderers
{
    public class WiFiIcon : Frame
    {
        private readonly SKCanvasView _canvasView;
        /// <summary>
        /// IconFilePath is the name of a manifest resource in this class's assembly, not a
        /// file-system path.
        /// </summary>
        public static readonly BindableProperty IconFilePathProperty =
            BindableProperty.Create("IconFilePath", typeof(string), typeof(WiFiIcon), null, BindingMode.TwoWay, null, RedrawCanvas, null, null, null);
        public static readonly BindableProperty ColorLineProperty =
            BindableProperty.Create("ColorLine", typeof(Color), typeof(Icon), new Color(), BindingMode.TwoWay, null, RedrawCanvas, null, null, null);
        public static readonly BindableProperty ScaleProperty =
            BindableProperty.Create("Scale", typeof(float), typeof(Icon), 1f, BindingMode.TwoWay, null, RedrawCanvas, null, null, null);
        [Obsolete]
        public WiFiIcon()
        {
            _canvasView = new SKCanvasView();
            Padding = new Thickness(0);
            HasShadow = false;
            BackgroundColor = Color.Transparent;
            Content = _canvasView;
            _canvasView.PaintSurface += CanvasViewOnPaintSurface;
        }
        public string IconFilePath
        {
            get => (string)GetValue(IconFilePathProperty);
            set => SetValue(IconFilePathProperty, value);
        }
        public Color ColorLine
        {
            get => (Color)GetValue(ColorLineProperty);
            set => SetValue(ColorLineProperty, value);
        }
        /// <summary>
        /// Масштабирует содержимое относительно их размеров.
        /// </summary>
        public float Scale
        {
            get => (float)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }
        private static void RedrawCanvas(BindableObject bindable, object oldvalue, object newvalue) => (bindable as WiFiIcon)?._canvasView.InvalidateSurface();
        [Obsolete]
        private void CanvasViewOnPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKCanvas canvas = args.Surface.Canvas;
            canvas.Clear();
            // An empty resource name leaves the cleared canvas blank.
            if (string.IsNullOrEmpty(IconFilePath)) return;
            using (Stream resourceStream = GetType().Assembly.GetManifestResourceStream(IconFilePath))
            {
                var svg = new SkiaSharp.Extended.Svg.SKSvg();
                svg.Load(resourceStream);
                SKImageInfo info = args.Info;
                // Maps the viewBox centre onto the view centre and fits the SVG by its tighter
                // side. For a 200×100 view and a 24×24 viewBox, the ratios are 8.33 and 4.17, so
                // 4.17 is used, multiplied by Scale.
                canvas.Translate(info.Width / 2f, info.Height / 2f);
                SKRect viewBox = svg.ViewBox;
                float xRatio = info.Width / viewBox.Width;
                float yRatio = info.Height / viewBox.Height;
                float ratio = Math.Min(xRatio, yRatio);
                canvas.Scale(ratio * Scale);
                canvas.Translate(-viewBox.MidX, -viewBox.MidY);
                // A non-default ColorLine tints the picture with SrcIn, keeping the SVG's alpha
                // but replacing its colours; the default Color draws the SVG unchanged.
                if (ColorLine != default)
                {
                    var paint = new SKPaint { ColorFilter = SKColorFilter.CreateBlendMode(ColorLine.ToSKColor(), SKBlendMode.SrcIn) };
                    canvas.DrawPicture(svg.Picture, paint);
                }
                else
                {
                    canvas.DrawPicture(svg.Picture);
                }
            }
        }
    }
}
