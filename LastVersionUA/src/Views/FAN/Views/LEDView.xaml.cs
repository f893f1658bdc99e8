/*
 * Lets the user pick the fan's LED colour and sends each pick to the device. The constructor binds
 * a new BaseViewModeliFAN and seeds the colour triangle from the ventilator's P_RGB_COLOR. After
 * that, every change to the triangle's selected colour is sent as a read/write command for
 * parameter 0x32. A checkerboard background is painted on a SkiaSharp canvas.
 */
using LastVersionUA.Views.FAN.ViewModels;
using LastVersionUA.Views.Vento.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.FAN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LEDView : ContentView, IVentoView
    {
        public delegate void CallPageUpdateDelegate(Page page);

        public event CallPageUpdateDelegate CallPageUpdate;

        private BaseDevicePage callPage;

        private BaseViewModeliFAN viewModel;

        private bool firstStart;


        public BaseDevicePage CallPage
        {
            get
            {
                return callPage;
            }
            set
            {
                // Null or the same page is ignored, so CallPageUpdate fires only when the page
                // actually changes, and always after the view model has the new page.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    viewModel.CallPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }


        public LEDView()
        {
            firstStart = true;
            viewModel = new BaseViewModeliFAN();

            viewModel.CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;

            BindingContext = viewModel;

            // The subscription and binding context are set before InitializeComponent, so the XAML
            // bindings resolve against this view model.
            InitializeComponent();

            BaseViewModeliFAN.currentVentilator.SelectedColor = BaseViewModeliFAN.currentVentilator.P_RGB_COLOR;
            this.ColorTriangle1.SelectedColor = (Color)BaseViewModeliFAN.currentVentilator.SelectedColor;

            // The handler is attached only after the initial colour is set, so seeding the
            // triangle does not send a command.
            this.ColorTriangle1.PropertyChanged += ColorTriangle1_PropertyChanged;
        }

        private void ColorTriangle1_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == ColorPicker.BaseClasses.ColorPickerViewBase.SelectedColorProperty.PropertyName)
            {
                // Each channel (0 to 1) is scaled by 255 and cast to byte, which truncates: G =
                // 0.5 gives 127. Each byte becomes one char, so the payload is a three-character
                // R, G, B string.
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(IxleNo.Device.GetLongParametr(0x32, ((char)(byte)(this.ColorTriangle1.SelectedColor.R * 255)).ToString() + ((char)(byte)(this.ColorTriangle1.SelectedColor.G * 255)).ToString() + ((char)(byte)(this.ColorTriangle1.SelectedColor.B * 255)).ToString()));
            }
        }

        private void CurrentVentilator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(BaseViewModeliFAN.currentVentilator.P_RGB_COLOR))
            {
                // Only the first P_RGB_COLOR change is copied into SelectedColor. Later changes
                // leave the user's selection alone.
                if(firstStart)
                {
                    BaseViewModeliFAN.currentVentilator.SelectedColor = BaseViewModeliFAN.currentVentilator.P_RGB_COLOR;
                    BaseViewModeliFAN.currentVentilator.SelectedColor = BaseViewModeliFAN.currentVentilator.SelectedColor;

                    firstStart = false;
                }
            }
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            float dpWidth = (float)21;
            float dpHeish = (float)21;

            // The path outlines two 21-unit squares that touch diagonally at the origin, one
            // above-left and one below-right.
            SKPath path = new SKPath();
            path.MoveTo(-1 * dpWidth, -1 * dpHeish);
            path.LineTo(0 * dpWidth, -1 * dpHeish);
            path.LineTo(0 * dpWidth, 0 * dpHeish);
            path.LineTo(1 * dpWidth, 0 * dpHeish);
            path.LineTo(1 * dpWidth, 1 * dpHeish);
            path.LineTo(0 * dpWidth, 1 * dpHeish);
            path.LineTo(0 * dpWidth, 0 * dpHeish);
            path.LineTo(-1 * dpWidth, 0 * dpHeish);
            path.LineTo(-1 * dpWidth, -1 * dpHeish);

            // Stamping the path every 42 units in both directions tiles the canvas as a light grey
            // checkerboard.
            SKMatrix matrix = SKMatrix.MakeScale(dpWidth * 2, dpHeish * 2);

            SKPaint paint = new SKPaint()
            {
                PathEffect = SKPathEffect.Create2DPath(matrix, path),
                Color = Color.LightGray.ToSKColor(),
                IsAntialias = true
            };

            // The rectangle spans CanvasSize in pixels, so the pattern fills the whole surface.
            SKRect rect = new SKRect(0.0f, 0f, (((SKCanvasView)sender).CanvasSize.Width), (((SKCanvasView)sender).CanvasSize.Height));

            canvas.Save();
            canvas.DrawRect(rect, paint);
            canvas.Restore();
        }

        /// <summary>
        /// No asynchronous setup is needed, so an already completed task is returned to satisfy
        /// IVentoView.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
