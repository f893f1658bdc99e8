/*
 * Draws a segmented arc dial on a child SKCanvasView and turns touches on it into a value between
 * MinimalSpeed and MaximalSpeed. Value alone decides how many segments are lit, and it changes
 * through SetNewValue, which the touch handling calls during and at the end of a drag. A drag runs
 * Pressed, Moved, Released: the press stores the starting Value, moves update Value, and the
 * release raises Clicked, then ValueChanged with the start and final values, then
 * DragFinishCommand. The constructor subscribes a SendValueController built for this view to
 * ValueChanged. A touch near the centre that is not part of a drag is a circle tap instead.
 */
using System;
using System.Windows.Input;
using LastVersionUA.Renderers;
using LastVersionUA.SkiaLib;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.Views
{
    /// <summary>
    /// Dial of DivisionsCount segments on a 240° arc from MinimalSpeed (150°, FirstText) to
    /// MaximalSpeed (30°, SecondText); the segments up to the shown value are lit. The device value
    /// arrives through ChangeValue. A touch on the ring reports the value under the finger
    /// (Clicked); dragging moves the value and its release raises ValueChanged, which sends
    /// CommandParametr through SendCommand. A tap inside the ring raises CircleClicked and runs
    /// CircleCommand.
    /// </summary>
    public class CutWhellView : ContentView, ISendValue
    {
        /// <summary>
        /// Skia angles run clockwise from 3 o'clock, so the arc starts at 150° (lower left) and
        /// ends at 390°, that is 30° (lower right), leaving a 120° gap at the bottom.
        /// </summary>
        const float StartAngle = 150, SweepAngle = 240;

        /// <summary>
        /// Unless a handler is given, each property repaints on change; without a default the value
        /// is default(T), so 0, false or null.
        /// </summary>
        static BindableProperty Create<T>(string name, T value = default(T), BindingMode mode = BindingMode.OneWay, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(T), typeof(CutWhellView), value, mode, propertyChanged: changed ?? Redraw);

        /// <summary>
        /// The drawing lives on the child canvas, so it is that surface that is invalidated, not
        /// this ContentView.
        /// </summary>
        static void Redraw(BindableObject bindable, object oldValue, object newValue) => ((CutWhellView)bindable).canvas.InvalidateSurface();

        public static readonly BindableProperty MinimalSpeedProperty = Create<double>(nameof(MinimalSpeed));
        public static readonly BindableProperty MaximalSpeedProperty = Create<double>(nameof(MaximalSpeed), 100);
        public static readonly BindableProperty FirstTextProperty = Create<string>(nameof(FirstText));
        public static readonly BindableProperty SecondTextProperty = Create<string>(nameof(SecondText));
        public static readonly BindableProperty DivisionsCountProperty = Create<int>(nameof(DivisionsCount), 60);
        public static readonly BindableProperty SpaceHeightProperty = Create<double>(nameof(SpaceHeight), 3);
        public static readonly BindableProperty LastElementBigProperty = Create<bool>(nameof(LastElementBig));
        public static readonly BindableProperty FontSizeProperty = Create<double>(nameof(FontSize), 40);
        public static readonly BindableProperty ActiveSpeedColorProperty = Create<Color>(nameof(ActiveSpeedColor), Color.Blue);
        public static readonly BindableProperty ActiveSpeedColorGradientProperty = Create<Color>(nameof(ActiveSpeedColorGradient), Color.Blue);
        public static readonly BindableProperty CheckedSpeedValueProperty = Create<object>(nameof(CheckedSpeedValue));
        /// <summary>
        /// Changes to this property go to NewSlider.ChangeValueIsTogled instead of the Redraw every
        /// other property uses.
        /// </summary>
        public static readonly BindableProperty ChangeValueProperty = Create<object>(nameof(ChangeValue), changed: NewSlider.ChangeValueIsTogled);
        public static readonly BindableProperty SendCommandProperty = Create<ICommand>(nameof(SendCommand));
        public static readonly BindableProperty CommandParametrProperty = Create<object>(nameof(CommandParametr));
        public static readonly BindableProperty CircleCommandProperty = Create<ICommand>(nameof(CircleCommand));
        public static readonly BindableProperty DragStartedCommandProperty = Create<ICommand>(nameof(DragStartedCommand));
        public static readonly BindableProperty DragFinishCommandProperty = Create<ICommand>(nameof(DragFinishCommand));
        public static readonly BindableProperty ContentRadiusProperty = Create<double>(nameof(ContentRadius));
        public static readonly BindableProperty CutWheelRadiusProperty = Create<double>(nameof(CutWheelRadius));

        public double MinimalSpeed { get => (double)GetValue(MinimalSpeedProperty); set => SetValue(MinimalSpeedProperty, value); }
        public double MaximalSpeed { get => (double)GetValue(MaximalSpeedProperty); set => SetValue(MaximalSpeedProperty, value); }
        public string FirstText { get => (string)GetValue(FirstTextProperty); set => SetValue(FirstTextProperty, value); }
        public string SecondText { get => (string)GetValue(SecondTextProperty); set => SetValue(SecondTextProperty, value); }
        public int DivisionsCount { get => (int)GetValue(DivisionsCountProperty); set => SetValue(DivisionsCountProperty, value); }
        public double SpaceHeight { get => (double)GetValue(SpaceHeightProperty); set => SetValue(SpaceHeightProperty, value); }
        public bool LastElementBig { get => (bool)GetValue(LastElementBigProperty); set => SetValue(LastElementBigProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color ActiveSpeedColor { get => (Color)GetValue(ActiveSpeedColorProperty); set => SetValue(ActiveSpeedColorProperty, value); }
        public Color ActiveSpeedColorGradient { get => (Color)GetValue(ActiveSpeedColorGradientProperty); set => SetValue(ActiveSpeedColorGradientProperty, value); }
        public object CheckedSpeedValue { get => GetValue(CheckedSpeedValueProperty); set => SetValue(CheckedSpeedValueProperty, value); }
        public object ChangeValue { get => GetValue(ChangeValueProperty); set => SetValue(ChangeValueProperty, value); }
        public ICommand SendCommand { get => (ICommand)GetValue(SendCommandProperty); set => SetValue(SendCommandProperty, value); }
        public object CommandParametr { get => GetValue(CommandParametrProperty); set => SetValue(CommandParametrProperty, value); }
        public ICommand CircleCommand { get => (ICommand)GetValue(CircleCommandProperty); set => SetValue(CircleCommandProperty, value); }
        public ICommand DragStartedCommand { get => (ICommand)GetValue(DragStartedCommandProperty); set => SetValue(DragStartedCommandProperty, value); }
        public ICommand DragFinishCommand { get => (ICommand)GetValue(DragFinishCommandProperty); set => SetValue(DragFinishCommandProperty, value); }
        /// <summary>Size of the free middle of the dial, for the content laid over it.</summary>
        public double ContentRadius { get => (double)GetValue(ContentRadiusProperty); private set => SetValue(ContentRadiusProperty, value); }
        public double CutWheelRadius { get => (double)GetValue(CutWheelRadiusProperty); private set => SetValue(CutWheelRadiusProperty, value); }

        public ISendValueControler SendValueController { get; set; }

        /// <summary>The value the dial shows.</summary>
        public double Value { get; private set; }

        public event Action<double> Clicked;
        public event Action CircleClicked;
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Both the paint handler and the touch effect sit on this child; its Width and Height give
        /// the centre that touches are measured from.
        /// </summary>
        readonly SKCanvasView canvas = new SKCanvasView();
        /// <summary>
        /// Value when the current drag was pressed; it becomes the old value in ValueChanged.
        /// </summary>
        double dragStartValue;
        /// <summary>
        /// True from Pressed until Released or Cancelled: only then do moves change Value, and it
        /// keeps a drag through the centre from counting as a circle tap.
        /// </summary>
        bool dragging;

        public CutWhellView()
        {
            // The controller gets this view and is subscribed to ValueChanged, so each released
            // drag reaches it.
            SendValueController = new SendValueController(this);
            ValueChanged += SendValueController.ValueChanged;
            canvas.PaintSurface += OnPaintSurface;
            var touch = new TouchEffect { Capture = true };
            touch.TouchAction += OnTouchAction;
            canvas.Effects.Add(touch);
            Content = canvas;
        }

        public void SetNewValue(object newvalue)
        {
            Value = Convert.ToDouble(newvalue);
            canvas.InvalidateSurface();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Half the shorter side, and the content radius 1.3 times that: 300 by 400 gives 150
            // and 195, and the touch code treats distances under 97.5 from the centre as the
            // middle.
            CutWheelRadius = Math.Min(width, height) / 2;
            ContentRadius = CutWheelRadius * 1.3;
        }

        void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            canvas.Clear();
            // The stroke is 8% of the shorter side, and the arc's bounds are inset by one stroke
            // on each side so the thick line stays inside the surface.
            float size = Math.Min(e.Info.Width, e.Info.Height), stroke = size * 0.08f;
            var rect = SKRect.Create((e.Info.Width - size) / 2 + stroke, (e.Info.Height - size) / 2 + stroke, size - 2 * stroke, size - 2 * stroke);
            // At least one segment, so a DivisionsCount of zero or less cannot divide by zero.
            int count = Math.Max(1, DivisionsCount);
            // SpaceHeight is taken in degrees and capped at half a segment: 60 divisions give a 4°
            // step, the default 3 is cut to 2, so each segment spans 2°.
            float step = SweepAngle / count, gap = (float)Math.Min(SpaceHeight, step / 2);
            double range = MaximalSpeed - MinimalSpeed;
            // With Min 0, Max 100 and Value 50 over 60 segments, 30 are lit. A value above Max
            // lights every segment, one below Min lights none, and so does a range of zero or
            // less.
            int lit = range > 0 ? (int)Math.Round((Value - MinimalSpeed) / range * count) : 0;
            for (int i = 0; i < count; i++)
            {
                // The colour goes from ActiveSpeedColor at the first segment toward
                // ActiveSpeedColorGradient; t is i / count, so the last segment stops one step
                // short of the end colour.
                var color = i < lit ? Lerp(ActiveSpeedColor, ActiveSpeedColorGradient, (double)i / count) : Color.LightGray;
                // LastElementBig widens only the final segment, to 1.5 strokes.
                using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, IsAntialias = true, Color = color.ToSKColor(), StrokeWidth = LastElementBig && i == count - 1 ? stroke * 1.5f : stroke })
                using (var path = new SKPath())
                {
                    path.AddArc(rect, StartAngle + i * step, step - gap);
                    canvas.DrawPath(path, paint);
                }
            }
            using (var text = new SKPaint { Color = SKColors.Gray, IsAntialias = true, TextSize = (float)FontSize, TextAlign = SKTextAlign.Center })
            {
                // The labels sit on the bottom edge of the arc's bounds at 20% and 80% of its
                // width, near the two ends of the arc; a null text draws as empty.
                canvas.DrawText(FirstText ?? "", rect.Left + rect.Width * 0.2f, rect.Bottom, text);
                canvas.DrawText(SecondText ?? "", rect.Right - rect.Width * 0.2f, rect.Bottom, text);
            }
        }

        /// <summary>
        /// The new Color takes only red, green and blue, so the alpha of both inputs is dropped and
        /// the result is opaque.
        /// </summary>
        static Color Lerp(Color from, Color to, double t)
            => new Color(from.R + (to.R - from.R) * t, from.G + (to.G - from.G) * t, from.B + (to.B - from.B) * t);

        void OnTouchAction(object sender, TouchActionEventArgs args)
        {
            // The offset of the touch from the canvas centre, in the canvas's own units.
            double dx = args.Location.X - canvas.Width / 2, dy = args.Location.Y - canvas.Height / 2;
            // Only outside a drag: a press that starts in the middle never sets dragging, and its
            // release runs the circle tap.
            if (Math.Sqrt(dx * dx + dy * dy) < ContentRadius / 2 && !dragging)
            {
                if (args.Type == TouchActionType.Released)
                {
                    CircleClicked?.Invoke();
                    CircleCommand?.Execute(null);
                }
                return;
            }
            // Atan2 with y downward gives clockwise degrees from 3 o'clock in -180 to 180;
            // shifting by the start and wrapping gives 0 to 360 from the arc's start. Left (180°)
            // gives 30, top (-90°) gives 120.
            double angle = (Math.Atan2(dy, dx) * 180 / Math.PI - StartAngle + 720) % 360;
            // Angles past the sweep, in the bottom gap, are clamped to MaximalSpeed; with Min 0
            // and Max 100 a touch at the top gives 50, one on the left 12.5.
            double value = MinimalSpeed + Math.Min(angle, SweepAngle) / SweepAngle * (MaximalSpeed - MinimalSpeed);
            switch (args.Type)
            {
                // A press only starts the drag; Value moves with the first Moved or the release.
                case TouchActionType.Pressed:
                    dragging = true;
                    dragStartValue = Value;
                    DragStartedCommand?.Execute(null);
                    break;
                case TouchActionType.Moved:
                    if (dragging)
                        SetNewValue(Math.Round(value));
                    break;
                // Value is rounded to a whole number, but Clicked receives the unrounded value;
                // ValueChanged reports the value at the press against the rounded final one.
                case TouchActionType.Released:
                    dragging = false;
                    SetNewValue(Math.Round(value));
                    Clicked?.Invoke(value);
                    ValueChanged?.Invoke(this, new ValueChangedEventArgs(dragStartValue, Value));
                    DragFinishCommand?.Execute(null);
                    break;
                // A cancelled drag keeps whatever the last move set and raises no ValueChanged.
                case TouchActionType.Cancelled:
                    dragging = false;
                    break;
            }
        }
    }
}
