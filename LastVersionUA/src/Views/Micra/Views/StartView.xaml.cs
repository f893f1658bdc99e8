/*
 * Code-behind for a Xamarin.Forms content view compiled from XAML, which keeps a settable page
 * reference and an NLog logger named after this class.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;


namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartView : ContentView
    {
        /// <summary>Вызывающая вьюша</summary>
        public Page CallPage { get; set; }

        /// <summary>Объект логирования</summary>
        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        
        /// <summary>Инициализируем объект</summary>
        public StartView()
        {
            // Builds the controls declared in the matching XAML, so named elements exist only
            // after this call.
            InitializeComponent();
        }
    }
}
