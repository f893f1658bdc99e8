/*
 * Draws a round fan-speed control with SkiaSharp and turns touches on it into device commands. Two
 * canvases from the XAML work together: canvasView paints a 240° ring of short arc segments, lit
 * up to the ventilator's ActualSpeed, and Circle paints a shadowed filled disc in the middle. Each
 * ring paint sets Radius and RadiusSpeedCircle, and the Radius setter queues a repaint of Circle,
 * so the disc size follows the ring. The touch handler reads the same two radii to tell a touch on
 * the disc from a touch on the ring. Setting RedrawActualSpeed to a new value repaints both
 * canvases on the main thread.
 */
using LastVersionUA.SkiaLib;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedView : ContentView
    {
        private readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Команды
        /// </summary>
        #region Commands
        /// <summary>
        /// плюс обороты
        /// </summary>
        public static readonly BindableProperty SpeedUpCommandProperty = BindableProperty.Create("SpeedUpCommand",typeof(Command),typeof(SpeedView),null,BindingMode.TwoWay,null,null);
        /// <summary>
        /// Two-way bindable. TapGestureRecognizer_Tapped replaces it with a new Command and does
        /// not execute it.
        /// </summary>
        public Command SpeedUpCommand
        {
            get => (Command)GetValue(SpeedUpCommandProperty);
            set => SetValue(SpeedUpCommandProperty, value);
        }
        /// <summary>
        /// Минус обороты
        /// </summary>
        public static readonly BindableProperty SpeedDownCommandProperty = BindableProperty.Create("SpeedDownCommand",typeof(Command),typeof(SpeedView),null,BindingMode.TwoWay,null,null);
        public Command SpeedDownCommand
        {
            get => (Command)GetValue(SpeedDownCommandProperty);
            set => SetValue(SpeedDownCommandProperty, value);
        }
        /// <summary>
        /// Выключение включение
        /// </summary>
        public static readonly BindableProperty PowerCommandProperty = BindableProperty.Create("PowerCommand", typeof(Command), typeof(SpeedView), null, BindingMode.TwoWay);
        public Command PowerCommand
        {
            get => (Command)GetValue(PowerCommandProperty);
            set => SetValue(PowerCommandProperty, value);
        }
        #endregion

        /// <summary>
        /// цвет активных оборотов 
        /// </summary>
        public static readonly BindableProperty ActiveSpeedColorProperty = BindableProperty.Create("ActiveSpeedColor",
        typeof(Color), typeof(SpeedView), (Color)(Xamarin.Forms.Application.Current.Resources["ButtonColorApp"]), BindingMode.TwoWay);

        /// <summary>
        /// The default comes from the application resource ButtonColorApp, read when the class's
        /// static fields are initialized. Application.Current and that resource must therefore
        /// exist before SpeedView is first used.
        /// </summary>
        public Color ActiveSpeedColor
        {
            set => SetValue(ActiveSpeedColorProperty, value);
            get => (Color)GetValue(ActiveSpeedColorProperty);
        }
        /// <summary>
        /// The commands built by the tap handlers call into this view model when they run, so it
        /// must be assigned by then.
        /// </summary>
        public ViewModels.StartPageViewModel viewModel { get; set; }
        public static readonly BindableProperty RadiusProperty = BindableProperty.Create("Radius", typeof(int), typeof(SpeedView), (int)300, BindingMode.TwoWay, null, null);
        /// <summary>
        /// Not bindable. Each ring paint sets it to half the side of the square the ring is drawn
        /// in, and the touch handler uses it to bound the ring's touch band.
        /// </summary>
        public int RadiusSpeedCircle { get; set; }
        /// <summary>
        /// Радиус круга
        /// </summary>
        public int Radius
        {
            get => (int)GetValue(RadiusProperty);
            set
            {
                SetValue(RadiusProperty, value);
                // The repaint is posted to the main thread, and any exception from it is dropped.
                // OnCanvasViewPaintSurface sets Radius on every pass, so every ring paint also
                // queues a disc repaint.
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => {try{ Circle.InvalidateSurface();}
                                                                                            catch (Exception){}
                                                                                             });
            }
        }
        /// <summary>
        /// Цвет линии скорости,не активной
        /// </summary>
        public static readonly BindableProperty SpeedColorProperty = BindableProperty.Create("SpeedColor",
        typeof(Color), typeof(SpeedView), Color.FromHex("#C4D6E0"), BindingMode.TwoWay);
        public Color SpeedColor
        {
            set => SetValue(SpeedColorProperty, value);
            get => (Color)GetValue(SpeedColorProperty);
        }
        /// <summary>
        ///  Толщина линии скорости
        /// </summary>
        public static readonly BindableProperty WidthSpeedLineProperty = BindableProperty.Create("WidthSpeedLine", typeof(float), typeof(SpeedView), (float)80f, BindingMode.TwoWay);

        public float WidthSpeedLine
        {
            get => (float)GetValue(WidthSpeedLineProperty);
            set => SetValue(WidthSpeedLineProperty, value);
        }

        /// <summary>
        /// Backing field for RedrawActualSpeed. It starts at 0, so assigning 0 first does nothing.
        /// </summary>
        byte redrawActualSpeed = 0;

        public byte RedrawActualSpeed {
            get => redrawActualSpeed;
            set {
                // Only a changed value raises PropertyChanged and invalidates both canvases.
                // Assigning the same value again triggers no redraw.
                if (redrawActualSpeed != value) {
                    redrawActualSpeed = value;
                    OnPropertyChanged("RedrawActualSpeed");
                    MainThread.BeginInvokeOnMainThread(() => {
                        try {
                            Circle.InvalidateSurface();
                            canvasView.InvalidateSurface();
                        }
                         catch (Exception exp) {
                            CustomLogger.Error($"{exp}");
                         }
                    });
                }
            }
        }


        /// <summary>
        /// Цвет круга
        /// </summary>
        public static readonly BindableProperty ColorCircleProperty = BindableProperty.Create("ColorCircle",
        typeof(Color), typeof(SpeedView), Color.White, BindingMode.TwoWay);

        public Color ColorCircle
        {
            set => SetValue(ColorCircleProperty, value);
            get => (Color)GetValue(ColorCircleProperty);
        }

        /// <summary>
        /// Цвет тени
        /// </summary>
        public static readonly BindableProperty ColorShadowCircleProperty = BindableProperty.Create("ColorShadowCircle",
        typeof(Color), typeof(SpeedView), Xamarin.Forms.Application.Current.Resources["ShadowSkiaApp"], BindingMode.TwoWay);

        /// <summary>
        /// The default is the raw object from the ShadowSkiaApp resource, read at static
        /// initialization; the getter casts it to Color.
        /// </summary>
        public Color ColorShadowCircle
        {
            set => SetValue(ColorShadowCircleProperty, value);
            get => (Color)GetValue(ColorShadowCircleProperty);
        }
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create("TextSize", typeof(float), typeof(SpeedView), (float)100f, BindingMode.TwoWay);

        public float TextSize
        {
            get => (float)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }
        /// <summary>
        /// Цвет надписи
        /// </summary>
        public static readonly BindableProperty ColorTextProperty = BindableProperty.Create("ColorText",
        typeof(Color), typeof(SpeedView), Color.Black, BindingMode.TwoWay);

        public Color ColorText
        {
            set => SetValue(ColorTextProperty, value);
            get => (Color)GetValue(ColorTextProperty);
        }
        /// <summary>
        /// Цвет иконки действия вкл выкл
        /// </summary>
        public static readonly BindableProperty ColorIconProperty = BindableProperty.Create("ColorIcon",
        typeof(Color), typeof(SpeedView), Color.FromHex("#004699"), BindingMode.TwoWay);
        public Color ColorIcon
        {
            set => SetValue(ColorIconProperty, value);
            get => (Color)GetValue(ColorIconProperty);
        }
        /// <summary>
        /// Counts Moved events inside the disc since the last release there. It is reset only by a
        /// Released event inside the disc.
        /// </summary>
        int moved;
        public SpeedView()
        {
            try {
                InitializeComponent();
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Paints the speed ring into the largest centred square inset by a tenth of the canvas's
        /// longer side, and derives both radii from that square's size.
        /// </summary>
        public virtual void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                SKImageInfo imageInfo = args.Info;
                SKCanvas canvas = args.Surface.Canvas;
                int topOffset = 0;
                int leftOffset = 0;

                // Example: for a 1000×1200 canvas, topOffset = 100 + 120 = 220 and leftOffset =
                // 120, giving a square rect from (120,220) to (880,980) with side 760.
                if (imageInfo.Width < imageInfo.Height)
                {
                    topOffset = (imageInfo.Height - imageInfo.Width) / 2 + imageInfo.Height / 10;
                    leftOffset = imageInfo.Height / 10;
                }
                else
                {
                    leftOffset = (imageInfo.Width - imageInfo.Height) / 2 + imageInfo.Width / 10;
                    topOffset = imageInfo.Width / 10;
                }

                canvas.Clear();

                var centerX = imageInfo.Width / 2;
                var centerY = imageInfo.Height / 2;

                SKRect rect = new SKRect(leftOffset, topOffset, imageInfo.Width - leftOffset,
                    imageInfo.Height - topOffset);

                // Example: for side 760, Radius = (int)(380 × 0.65) = 247. Through the setter this
                // also invalidates Circle.
                Radius = (int)(rect.Width / 2 * 0.65f);

                // Recentres the rect on the integer canvas centre; for the example above this
                // keeps (120,220).
                rect.Location = new SKPoint(centerX - rect.Width / 2, centerY - rect.Height / 2);
                RadiusSpeedCircle = (int)(rect.Width / 2);
                // The stroke width is 37% of Radius, about 91 pixels for Radius 247. The stroke
                // straddles the arc path, so the ring spreads on both sides of RadiusSpeedCircle.
                SKPaint activeBrush = new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = Radius * 0.37f,
                    Color = ActiveSpeedColor.ToSKColor(),
                };

                SKPaint brush2 = new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = Radius * 0.37f,
                    Color = SpeedColor.ToSKColor(),
                };

                // The ring has 60 segments with 3° gaps inside 240°, so each segment sweeps (240 −
                // 59 × 3) / 60 = 1.05°.
                float endAngle = 150;
                int countAngle = 60;
                float addAngle = 3f;
                var firstAngle = (240 - (countAngle - 1) * addAngle) / countAngle;

                //Current Speed
                int currentSpeed       = Convert.ToInt32(ViewModels.BaseViewModelVento.currentVentilator.ActualSpeed);

                // SkiaSharp measures angles clockwise from 3 o'clock, so 150° is lower left. The
                // counter steps by (int)(1.05 + 3) = 4 from 150 to 390 (61 passes), while each arc
                // starts at endAngle, which advances by 4.05 per pass.
                for (int angle = 150; angle < 391; angle += (int)(firstAngle + addAngle))
                {
                    // Задаем путь
                    using (var path = new SKPath())
                    {
                        path.AddArc(rect, endAngle, firstAngle);
                        // A segment is lit when this threshold reaches the loop counter. Example:
                        // ActualSpeed 10 gives 150 + 10.5 + 27 = 187.5, lighting the passes at 150
                        // to 186, which is ten segments. Speed 0 gives 147, so nothing is lit.
                        if ((150 + currentSpeed * firstAngle + (currentSpeed - 1) * addAngle) >= angle) {
                            canvas.DrawPath(path, activeBrush);

                        }
                        else {
                            canvas.DrawPath(path, brush2);
                        }
                        endAngle += (firstAngle + addAngle);
                    }
                }

               
            }
            catch (Exception exp)
            {
                CustomLogger.Error($"{exp}");
            }

        }
        
        [Obsolete]
        public virtual void Circle_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                SKImageInfo imageInfo = args.Info;
                SKCanvas canvas = args.Surface.Canvas;

              
                canvas.Clear();
                
               
                SKColor shadow = ColorShadowCircle.ToSKColor();
                SKImageFilter filter = SKImageFilter.CreateDropShadow(0f, 0f, 20f, 20f, shadow, SKDropShadowImageFilterShadowMode.DrawShadowAndForeground);
                using (SKPaint shadowBrush = new SKPaint
                {

                    Style = SKPaintStyle.Fill,
                    Color = ColorCircle.ToSKColor(),
                    BlendMode = SKBlendMode.SrcOver,
                    IsAntialias = true,
                    ImageFilter = filter
                })
                {
                    // Moves the origin to the canvas centre so the circle can be drawn at (0,0).
                    canvas.Translate(imageInfo.Width / 2, imageInfo.Height / 2);
                    canvas.DrawCircle(0, 0, Radius, shadowBrush);
                    canvas.Restore();
                }
            }
            catch (Exception exp)
            {
                CustomLogger.Error($"{exp}");
            }
            
        }

        /// <summary>
        /// Replaces SpeedUpCommand with a new Command that forwards to viewModel.SpeedUp_Command
        /// with an empty-string parameter. Running it is left to whatever executes SpeedUpCommand.
        /// </summary>
        public virtual void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {

                SpeedUpCommand = new Command(() =>
                {
                    this.viewModel.SpeedUp_Command.Execute("");
                });
            }
            catch (Exception exp)
            {
                CustomLogger.Error($"{exp}");
            }
        }

        /// <summary>
        /// Same pattern as above, replacing PowerCommand with a forwarder to
        /// viewModel.Power_Command.
        /// </summary>
        public virtual void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
             
                PowerCommand = new Command(() =>
                {
                    viewModel.Power_Command.Execute("");
                });
            }
            catch (Exception exp)
            {
                CustomLogger.Error($"{exp}");
            }
        }

        /// <summary>
        /// Same pattern again, replacing SpeedDownCommand with a forwarder to
        /// viewModel.SpeedDown_Command.
        /// </summary>
        public virtual void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            try
            {
                
                SpeedDownCommand = new Command(() =>
                {
                    viewModel.SpeedDown_Command.Execute("");
                });
            }
            catch (Exception exp)
            {
                CustomLogger.Error($"{exp}");
            }
        }

        /// <summary>
        /// Classifies each touch by its distance from the Circle canvas centre. A tap inside the
        /// disc runs the speed-mode check, a press on the ring selects one of three speed modes,
        /// and touches in between or beyond are ignored.
        /// </summary>
        private void TouchEffect_TouchAction(object sender, SkiaLib.TouchActionEventArgs args)
        {
            try
            {
                Point point = args.Location;

                // Converts the touch from view units to canvas pixels. Example: a canvas 1000 px
                // wide shown 400 units wide maps x = 100 to 250.
                SKPoint tapPosition = new SKPoint((float)(Circle.CanvasSize.Width * point.X / this.Circle.Width),
                    (float)(Circle.CanvasSize.Height * point.Y / Circle.Height));
                // Встановка центра 
                Point center = new Point(Circle.CanvasSize.Width / 2f, Circle.CanvasSize.Height / 2f);
                // Ищем катеты нашего треугольника
                double catheter1 = (center.X - tapPosition.X);
                // catheter1 is positive when the touch is left of centre, and catheter2 is
                // positive when it is above (screen y grows downward).
                double catheter2 = (center.Y - tapPosition.Y);
                // Ищем дистанцю прикосновения
                double distance = Math.Sqrt(Math.Pow(catheter1, 2) + Math.Pow(catheter2, 2));
                // Inside the disc. Pressed does nothing here, and only Released decides whether
                // the gesture counted as a tap.
                if (distance < Radius)
                {
                    switch (args.Type) {
                            // нажатия

                        case TouchActionType.Pressed:

                            break;
                        // Движение
                        case TouchActionType.Moved:
                            moved += 1;
                            break;
                        // Прикосновения нет
                        case TouchActionType.Released:
                            // Fewer than two Moved events count as a tap. The command is taken
                            // from the static StartCallPage instance, not from this view's
                            // viewModel.
                            if(moved < 2) {
                                ViewModels.StartPageViewModel.StartCallPage.viewModel.CheckSpeedMode_Command.Execute("");
                            }
                            moved = 0;
                            break;
                    }
                }
                else if(distance >= RadiusSpeedCircle * 0.7 && distance<RadiusSpeedCircle * 1.2)
                {
                    double angle;
                    double angleInDegrees3=0;
                        // Acos of this cosine gives the angle from the leftward direction, 0 to
                        // 180°.
                        double cosA = catheter1 / distance;

                    // These branches turn the angle into degrees measured clockwise on screen from
                    // the left. Above centre gives 0 to 180; below-right gives 360 − angle (180 to
                    // 270); below-left gives −angle (−90 to 0).
                    if (center.X < tapPosition.X && center.Y< tapPosition.Y) {
                        angle = Math.Acos(cosA);
                        angleInDegrees3 = 180 - angle * 180 / Math.PI + 180;
                    }else if(center.X > tapPosition.X && center.Y < tapPosition.Y) {
                        angle = Math.Acos(cosA);
                        angleInDegrees3 = 0 - angle * 180 / Math.PI;
                    }
                    else {
                        angle = Math.Acos(cosA);
                        angleInDegrees3 = angle * 180 / Math.PI;
                    }
                    // The arc starts at SkiaSharp 150°, which is −30° in this measure. Adding 31
                    // moves the drawn 240° arc to about 1 to 241.
                    angleInDegrees3 += 31;

                    byte speedMode = 0;
                    // Splits the arc into thirds with 2° gaps; touches in the gaps or the bottom
                    // opening leave speedMode 0 and are ignored. Example: straight left is 0 + 31
                    // = 31, mode 1; straight up is 90 + 31 = 121, mode 2; straight right is 180 +
                    // 31 = 211, mode 3.
                    if (angleInDegrees3 > 0 & angleInDegrees3 < 79)  speedMode = 1;
                    else if (angleInDegrees3 > 81 & angleInDegrees3 < 160) speedMode = 2;
                    else if (angleInDegrees3 > 162 & angleInDegrees3 < 241) speedMode = 3;
                    
                    if (speedMode != 0){
                        switch (args.Type) {
                            // нажатия
                            case TouchActionType.Pressed:
                                // A command is sent only when the mode differs from the
                                // ventilator's current P_SPEED_MODE. It is a two-character string:
                                // a char with code 2, then a char whose code is speedMode.
                                if (ViewModels.BaseViewModelVento.currentVentilator.P_SPEED_MODE != speedMode) {
                                    string hexstring = (char)0x02 + ((char)speedMode).ToString();
                                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(hexstring);
                                }
                                break;
                            // Движение
                            case TouchActionType.Moved:
                                break;
                            // Прикосновения нет
                            case TouchActionType.Released:

                                break;
                            case TouchActionType.Exited:
                                break;
                            case TouchActionType.Cancelled:
                                break;
                        }

                    }  
                }

            }
            catch (Exception exp)
            {
                CustomLogger.Error($"{exp}");
            }
        }

        /// <summary>
        /// Both paint handlers are empty. Being virtual, a subclass can override them to draw.
        /// </summary>
        public virtual void canvasViewText_PaintSurface(object sender, SKPaintSurfaceEventArgs args) { }

        public virtual void canvasViewText_2_PaintSurface(object sender, SKPaintSurfaceEventArgs args) {}
    }
}
