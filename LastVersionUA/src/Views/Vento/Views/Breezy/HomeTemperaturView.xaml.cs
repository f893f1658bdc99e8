/*
 * A Xamarin.Forms content view that runs a bindable command with a bindable parameter when tapped,
 * and keeps a typed reference to its StartPageViewModel binding context.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Renderers;

namespace LastVersionUA.Views.Vento.Views.Breezy
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeTemperaturView : ContentView
    {
        #region -- Public properties --

        public ICommand SendCommand
        {
            get { return (ICommand)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }

        /// <summary>
        /// Registered under the name "SendCommand" with a null default, so a tap before any command
        /// is bound runs nothing.
        /// </summary>
        public static readonly BindableProperty SendCommandProperty =
           BindableProperty.Create("SendCommand", typeof(ICommand), typeof(HomeTemperaturView), null);

        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }

        public static readonly BindableProperty CommandParametrProperty =
           BindableProperty.Create("CommandParametr", typeof(object), typeof(HomeTemperaturView), null);

        #endregion

        #region -- Public contructor --

        /// <summary>
        /// The context is set before InitializeComponent runs; the handler is attached afterward,
        /// so this first assignment does not trigger it.
        /// </summary>
        public HomeTemperaturView(StartPageViewModel context)
        {
            viewModel = context;
            BindingContext = context;
            this.InitializeComponent();
            BindingContextChanged += HomeTemperaturView_BindingContextChanged;
        }

        public HomeTemperaturView()
        {
            this.InitializeComponent();
            BindingContextChanged += HomeTemperaturView_BindingContextChanged;
        }

        #endregion

        #region -- Private helpers --

        private void HomeTemperaturView_BindingContextChanged(object sender, EventArgs e)
        {
            // A context of any other type, or null, leaves the previous viewModel in place.
            StartPageViewModel context = this.BindingContext as StartPageViewModel;

            if (context != null)
            {
                viewModel = context;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The null-conditional call makes a tap a no-op when no command is bound, and
            // CanExecute is never checked.
            SendCommand?.Execute(CommandParametr);
        }

        #endregion

        #region -- Private fields --

        private StartPageViewModel viewModel;

        #endregion
    }
}
