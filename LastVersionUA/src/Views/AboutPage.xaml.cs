/*
 * Code-behind for an about page whose constructor creates an AboutViewModel and sets it as the
 * BindingContext, and whose XAML-wired handlers push other pages, start Wi-Fi connections through
 * App.WiFiManager, open a link in the browser, or create and read from a shared UdpClient. Two
 * bindable SKColor properties supply the fill and drop-shadow colors for the SkiaSharp paint
 * handlers. Each paint handler clears the canvas, moves the origin to the surface center and draws
 * a single shape with a drop-shadow filter. The fields i and r keep state across events: i feeds
 * the view model's Tested text through a MessagingCenter callback, and r lets navigation happen
 * only on every second click.
 */
using Xamarin.Essentials;
using LastVersionUA.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.ViewModels;
using NLog;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using SkiaSharp.Extended.Svg;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Команды для страницы
        /// </summary>
        public AboutViewModel viewModel { get; set; }
        /// <summary>
        /// NLog logger for this class, used by the constructor and by the catch blocks of the paint
        /// and browser handlers.
        /// </summary>
        readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// BindingContext is set before InitializeComponent, so bindings created while the XAML
        /// loads resolve against viewModel at once.
        /// </summary>
        public AboutPage()
        {
            //Включение логирования
            CustomLogger.Info("Запуск страницы: AboutPage");
            //Создание команд для страницы
            viewModel = new AboutViewModel(this);
            //Установка контекста для биндинга
            this.BindingContext = viewModel;

            InitializeComponent();
            CustomLogger.Info("Инициализация старницы: AboutPage прошла успешно");
        }

        private async void Button_Clicked_3(object sender, EventArgs e)
        {
            // The subscription is made only after the pushed page has been added, registering this
            // page for "LabelChange" messages.
            await Navigation.PushAsync(new LogCheckPage());

            Subscribe();
        }

        private void Subscribe()
        {
            // Any "LabelChange" message whose sender is a Page runs this callback, which writes
            // the current i and then increments it: the first message sets Tested to "0", the next
            // to "1".
            MessagingCenter.Subscribe<Page>(this, "LabelChange", (sender) =>
            {
                viewModel.Tested = i++.ToString();
            });
        }

        private async void Button_Clicked_4(object sender, EventArgs e)
        {

            // The call is not awaited, so the handler returns at once; Button_Clicked_2 sends the
            // same request but awaits it inside a try.
            App.WiFiManager.ConnectToNetworkAsync(new Models.WiFiNetwork()
            {

                Ssid = "Setup mode",
                Password = "11111111",
                TypeAuthentification = TypeAuthentification.WPA2

            });
        }

        private async void Test()
        {

            // Shows an alert with an empty title and message and a single OK button.
            await DisplayAlert("", "", "OK");
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Any previous client is closed and disposed before it is replaced, so the field holds
            // one broadcast-enabled client at a time; the null-conditional calls let the first
            // click run while the field is still null.
            try
            {
                UdpClient?.Close();
                UdpClient?.Dispose();
                UdpClient = new UdpClient()
                {       
                    EnableBroadcast = true
                };
                 
            }
            catch (Exception eq)
            {


            }
        }
        /// <summary>
        /// Read and then incremented by the LabelChange callback registered in Subscribe.
        /// </summary>
        int i = 0;
        /// <summary>
        /// Created by Button_Clicked and read by the background receive task started in
        /// Button_Clicked_1.
        /// </summary>
        UdpClient UdpClient;
        private void Button_Clicked_1(object sender, EventArgs e)
        {
            IPEndPoint remoteIpEndPoint1;
            try
            {
                // Passed by ref so Receive can fill it with the sender's endpoint.
                remoteIpEndPoint1 = null;
                // Task.Run keeps the blocking Receive off the UI thread. Exceptions inside the
                // task, such as when Button_Clicked closes the client during a wait, are caught
                // there; the outer try only covers scheduling the task.
                Task.Run(() => 
                {

                    try
                    {
                        UdpClient.Receive(ref remoteIpEndPoint1);
                    }
                    catch (Exception)
                    {

                    }
                });
                
            }
            catch (Exception eq)
            {


            }
        }


        private async void Button_Clicked_2(object sender, EventArgs e)
        {
            try
            {
                // Because the connection is awaited, errors from the attempt end in the catch
                // below instead of escaping the async void handler.
                await App.WiFiManager.ConnectToNetworkAsync(new Models.WiFiNetwork()
                {

                    Ssid = "Setup mode",
                    Password = "11111111",
                    TypeAuthentification = TypeAuthentification.WPA2

                });

            }
            catch (Exception)
            {


            }
        }

        private void CustomFrame_LongPressed(object sender, EventArgs e)
        {

            // The returned task is not awaited, so the handler returns before the alert is
            // dismissed.
            DisplayAlert("", "", "OK");
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the URL held in App.OEMConfigApp.PathPolcies in the browser; failures are
                // logged, since an exception leaving an async void handler is not caught by any
                // caller.
                await Xamarin.Essentials.Browser.OpenAsync(App.OEMConfigApp.PathPolcies);
                
            }
            catch (Exception exe)
            {
                CustomLogger.Error($"{exe}");
            }
        }

        /// <summary>
        /// Registered under the name "ColorShadowCircle" with red as the default; the paint
        /// handlers read it as the drop-shadow color.
        /// </summary>
        public static readonly BindableProperty ColorShadowCircleProperty =
            BindableProperty.Create("ColorShadowCircle", typeof(SKColor), typeof(AboutPage), SKColors.Red);

        /// <summary>
        /// CLR wrapper that reads and writes through the bindable property, so XAML bindings and
        /// code see the same value.
        /// </summary>
        public SKColor ColorShadowCircle
        {
            get { return (SKColor)GetValue(ColorShadowCircleProperty); }
            set { SetValue(ColorShadowCircleProperty, value); }
        }

        /// <summary>
        /// Registered under the name "ColorCircle" with white as the default; used as the fill
        /// color.
        /// </summary>
        public static readonly BindableProperty ColorCircleProperty =
           BindableProperty.Create("ColorCircle", typeof(SKColor), typeof(AboutPage), SKColors.White);



        public SKColor ColorCircle
        {
            get { return (SKColor)GetValue(ColorCircleProperty); }
            set { SetValue(ColorCircleProperty, value); }
        }
        [Obsolete]
        private void CircleOnCanvasViewPaintSurfaceCircle(object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                SKImageInfo info = args.Info;
                SKCanvas canvas = args.Surface.Canvas;

                // The inset centers a square: on a 400x800 surface, top = 200 + 80 = 280 and left
                // = 80, giving rect (80, 280, 320, 520), which is 240 by 240. On an 800x400
                // surface the roles swap, giving rect (280, 80, 520, 320).
                var top = 0;
                var left = 0;

                if (info.Width < info.Height)
                {
                    top = ((info.Height - info.Width) / 2) + (info.Height / 10);
                    left = ((info.Height / 10));
                }
                else
                {


                    left = ((info.Width - info.Height) / 2) + (info.Width / 10);
                    top = ((info.Width / 10));
                }


                canvas.Clear();

                int xCenter = info.Width / 2;
                int yCenter = info.Height / 2;

                var rect = new SKRect(left, top, info.Width - left, info.Height - top);

                canvas.Clear();

                
                var color_shadow = ColorShadowCircle;

                // Offsets of 0 keep the shadow directly under the shape, and a sigma of 20 on each
                // axis blurs it outward evenly.
                var filterCircle = SKImageFilter.CreateDropShadow(0, 0, 20, 20, color_shadow);

                using (var paintCircle = new SKPaint())
                {
                    paintCircle.Style = SKPaintStyle.Fill;
                    paintCircle.Color = ColorCircle;
                    paintCircle.BlendMode = SKBlendMode.SrcOver;
                    paintCircle.IsAntialias = true;
                    paintCircle.ImageFilter = filterCircle;

                    // Shapes are then drawn around (0, 0), which is now the surface center.
                    canvas.Translate(info.Width / 2, info.Height / 2);
                    canvas.DrawRect(new SKRect(10, 10, 10, 10), paintCircle);

                    canvas.Restore();

                }



            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void CircleOnCanvasViewPaintSurfaceInscribedCircle(object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                SKImageInfo info = args.Info;
                SKCanvas canvas = args.Surface.Canvas;

                var top = 0;
                var left = 0;

                if (info.Width < info.Height)
                {
                    top = ((info.Height - info.Width) / 2) + (info.Height / 10);
                    left = ((info.Height / 10));
                }
                else
                {
                    left = ((info.Width - info.Height) / 2) + (info.Width / 10);
                    top = ((info.Width / 10));
                }

                canvas.Clear();

                int xCenter = info.Width / 2;
                int yCenter = info.Height / 2;

                var rect = new SKRect(left, top, info.Width - left, info.Height - top);
                // The radius comes from the inset square: for the 240-wide rect it is 240 / 1.73 ≈
                // 138.7, truncated to 138.
                var radius = (int)(rect.Width / 1.73f);

                canvas.Clear();

                var color_shadow = ColorShadowCircle;

                var filterCircle = SKImageFilter.CreateDropShadow(0, 0, 20, 20, color_shadow);

                using (var paintCircle = new SKPaint())
                {
                    paintCircle.Style = SKPaintStyle.Fill;
                    paintCircle.Color = ColorCircle;
                    paintCircle.BlendMode = SKBlendMode.SrcOver;
                    paintCircle.IsAntialias = true;
                    paintCircle.ImageFilter = filterCircle;

                    canvas.Translate(info.Width / 2, info.Height / 2);
                    // Drawn at the translated origin, so the circle is centered on the surface
                    // whatever its size.
                    canvas.DrawCircle(0, 0, radius, paintCircle);
                    canvas.Restore();
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }


        /// <summary>
        /// Unlike the two handlers above, this one uses fixed red and white colors instead of the
        /// bindable properties, a fixed radius of 200 pixels and the DstIn blend mode.
        /// </summary>
        private void CircleOnCanvasViewPaintSurfaceCircle1(object sender, SKPaintSurfaceEventArgs e)
        {
            try
            {
                SKImageInfo info = e.Info;
                SKCanvas canvas = e.Surface.Canvas;

                canvas.Clear();

                var color_shadow = Xamarin.Forms.Color.Red.ToSKColor();

                var filterCircle = SKImageFilter.CreateDropShadow(0, 0, 20, 20, color_shadow);


                using (var paintCircle = new SKPaint())
                {
                    paintCircle.Style = SKPaintStyle.Fill;
                    paintCircle.Color = Xamarin.Forms.Color.White.ToSKColor(); ;
                    paintCircle.BlendMode = SKBlendMode.DstIn;
                    paintCircle.IsAntialias = true;
                    paintCircle.ImageFilter = filterCircle;

                    canvas.Translate(info.Width / 2, info.Height / 2);
                    canvas.DrawCircle(0, 0, 200, paintCircle);
                    canvas.Restore();
                }



            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private void CircleOnCanvasViewPaintSurfaceCircle2(object sender, SKPaintSurfaceEventArgs e)
        {
            try
            {
                SKImageInfo info = e.Info;
                SKCanvas canvas = e.Surface.Canvas;

                canvas.Clear();

                var color_shadow = Xamarin.Forms.Color.Red.ToSKColor();

                var filterCircle = SKImageFilter.CreateDropShadow(0, 0, 20, 20, color_shadow);



                //пройжим патип для загрузки

                SKSvg svg = new SKSvg();
                svg.Load("");


             
                using (var paintCircle = new SKPaint())
                {

                    paintCircle.Style = SKPaintStyle.Fill;
                    paintCircle.Color = Xamarin.Forms.Color.White.ToSKColor(); ;
                    paintCircle.BlendMode = SKBlendMode.DstIn;
                    paintCircle.IsAntialias = true;
                    paintCircle.ImageFilter = filterCircle;

                    canvas.Translate(info.Width / 2, info.Height / 2);

                    // The rect spans -50 to 50 on both axes, so after the translate it is a 100 by
                    // 100 square centered on the surface.
                    canvas.DrawRect(new SKRect(-50, -50, 50, 50), paintCircle);

                    canvas.Restore();
                }



            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        /// <summary>
        /// Pushes a new LogCheckPage on each click.
        /// </summary>
        private async void Button_Clicked_5(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LogCheckPage());
        }



        /// <summary>
        /// Tapping does the same as Button_Clicked_5, pushing a new LogCheckPage.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LogCheckPage());
        }

        private async void Button_Clicked_6(object sender, EventArgs e)
        {
            // This is an exact, case-sensitive string comparison; only the one matching OEM name
            // opens ModBusPage, and every other name calls TestFunc.
            if (App.OEMConfigApp.Name=="Evvizo")
            {

                await Navigation.PushAsync(new ModBusPage());
            }
            else
            {
                TestFunc();
            }
        }

        void TestFunc()
        {

            var we = new byte[0];
             
        }
        /// <summary>
        /// Counts clicks for Button_Clicked_8 between navigations.
        /// </summary>
        int r;
        private async void Button_Clicked_8(object sender, EventArgs e)
        {

            // The first click only sets r to 1; the second reaches 2, resets r to 0 and pushes
            // LogCheckPage through Shell.Current's navigation rather than this page's.
            r++;
            if (r==2)
            {
                r = 0;
                await Shell.Current.Navigation.PushAsync(new LogCheckPage());
            }
        }




        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
        }
    }
}
