// Stands in for Microcharts (ChartEntry, Chart, LineChart): a chart draws its entries as a line on
// the canvas it is given, with their labels, optional Y-axis lines and text; no animation.
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public enum Orientation { Horizontal, Vertical }

    public enum Position { Left, Right }

    public enum PointMode { None, Circle }

    public class ChartEntry
    {
        public ChartEntry(float? value) => Value = value;

        /// <summary>Null: no value at this place, the line skips it.</summary>
        public float? Value { get; set; }

        public string Label { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        float? minValue, maxValue;

        public IEnumerable<ChartEntry> Entries { get; set; } = new ChartEntry[0];

        /// <summary>
        /// IsAnimated and AnimationDuration are only stored here, and Draw paints the final chart
        /// at once; Microcharts animates the entries in when IsAnimated is true.
        /// </summary>
        public bool IsAnimated { get; set; } = true;

        public TimeSpan AnimationDuration { get; set; } = TimeSpan.FromSeconds(1);

        public float MinValue
        {
            get => minValue ?? Values.DefaultIfEmpty(0).Min();
            set => minValue = value;
        }

        public float MaxValue
        {
            get => maxValue ?? Values.DefaultIfEmpty(0).Max();
            set => maxValue = value;
        }

        protected IEnumerable<float> Values => Entries.Where(e => e?.Value != null).Select(e => e.Value.Value);

        public void Draw(SKCanvas canvas, int width, int height)
        {
            // Clears to fixed white before drawing, whereas Microcharts clears to the chart's
            // BackgroundColor, which is white unless set.
            canvas.Clear(SKColors.White);
            DrawContent(canvas, width, height);
        }

        public abstract void DrawContent(SKCanvas canvas, int width, int height);
    }

    public class LineChart : Chart
    {
        const float Margin = 20, TextSize = 14;

        public bool ShowYAxisLines { get; set; }

        public bool ShowYAxisText { get; set; }

        public Position YAxisPosition { get; set; } = Position.Right;

        public Orientation LabelOrientation { get; set; } = Orientation.Horizontal;

        public PointMode PointMode { get; set; } = PointMode.Circle;

        /// <summary>Format of the Y-axis values.</summary>
        public string StringFormat { get; set; } = "{0}";

        /// <summary>Text over the start of the chart (the unit).</summary>
        public string StartText { get; set; }

        /// <summary>Draws the vertical line at the start of the plot.</summary>
        public bool StartLineIsTrue { get; set; }

        /// <summary>Fills the area under the line, fading out downwards.</summary>
        public bool EnableYFadeOutGradient { get; set; }

        public override void DrawContent(SKCanvas canvas, int width, int height)
        {
            var entries = Entries.ToList();
            using (var text = new SKPaint { Color = SKColors.Gray, TextSize = TextSize, IsAntialias = true })
            using (var line = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 3, IsAntialias = true })
            {
                float axisText = ShowYAxisText ? text.MeasureText(string.Format(StringFormat, MaxValue)) + Margin / 2 : 0;
                float labels = entries.Select(e => text.MeasureText(e.Label ?? "")).DefaultIfEmpty(0).Max();
                var plot = new SKRect(Margin + (YAxisPosition == Position.Left ? axisText : 0), Margin + TextSize,
                    width - Margin - (YAxisPosition == Position.Right ? axisText : 0),
                    height - Margin - (LabelOrientation == Orientation.Vertical ? labels : TextSize));
                float range = MaxValue - MinValue == 0 ? 1 : MaxValue - MinValue;
                float X(int i) => entries.Count < 2 ? plot.MidX : plot.Left + plot.Width * i / (entries.Count - 1);
                float Y(float v) => plot.Bottom - plot.Height * (v - MinValue) / range;

                if (StartText != null)
                    canvas.DrawText(StartText, plot.Left, TextSize, text);
                if (StartLineIsTrue)
                    canvas.DrawLine(plot.Left, plot.Top, plot.Left, plot.Bottom, text);
                foreach (var v in new[] { MinValue, (MinValue + MaxValue) / 2, MaxValue })
                {
                    if (ShowYAxisLines)
                        canvas.DrawLine(plot.Left, Y(v), plot.Right, Y(v), text);
                    if (ShowYAxisText)
                        canvas.DrawText(string.Format(StringFormat, v), YAxisPosition == Position.Left ? Margin : plot.Right + Margin / 2, Y(v) + TextSize / 3, text);
                }

                for (int i = 0; i < entries.Count; i++)
                {
                    var entry = entries[i];
                    if (!string.IsNullOrEmpty(entry.Label))
                    {
                        canvas.Save();
                        canvas.Translate(X(i), plot.Bottom + TextSize);
                        if (LabelOrientation == Orientation.Vertical)
                            canvas.RotateDegrees(90);
                        canvas.DrawText(entry.Label, 0, 0, text);
                        canvas.Restore();
                    }
                    if (entry.Value == null)
                        continue;
                    var point = new SKPoint(X(i), Y(entry.Value.Value));
                    line.Color = entry.Color;
                    if (i > 0 && entries[i - 1].Value is float previous)
                    {
                        var from = new SKPoint(X(i - 1), Y(previous));
                        if (EnableYFadeOutGradient)
                            using (var area = new SKPath())
                            using (var fill = new SKPaint { Shader = SKShader.CreateLinearGradient(new SKPoint(0, plot.Top), new SKPoint(0, plot.Bottom),
                                new[] { entry.Color.WithAlpha(0x80), entry.Color.WithAlpha(0) }, SKShaderTileMode.Clamp) })
                            {
                                area.MoveTo(from.X, plot.Bottom);
                                area.LineTo(from);
                                area.LineTo(point);
                                area.LineTo(point.X, plot.Bottom);
                                area.Close();
                                canvas.DrawPath(area, fill);
                            }
                        canvas.DrawLine(from, point, line);
                    }
                    if (PointMode == PointMode.Circle)
                        using (var dot = new SKPaint { Color = entry.Color, IsAntialias = true })
                            canvas.DrawCircle(point, 6, dot);
                }
            }
        }
    }
}
