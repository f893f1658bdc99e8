/*
 * A Xamarin.Forms content view that turns a tap into a call of a bindable command with a bindable
 * parameter, and keeps a StartPageViewModel reference in step with its binding context.
 */
using System;
using System.Windows.Input;
using LastVersionUA.Views.Vento.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Micra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeTemperaturView : ContentView
    {
        /// <summary>
        /// Created with no default value, so SendCommand is null until a binding or caller sets it.
        /// </summary>
        public static readonly BindableProperty SendCommandProperty =
            BindableProperty.Create("SendCommand", typeof(ICommand), typeof(HomeTemperaturView));

        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create("CommandParametr", typeof(object), typeof(HomeTemperaturView));

        public ICommand SendCommand
        {
            set => SetValue(SendCommandProperty, value);
            get => (ICommand)GetValue(SendCommandProperty);
        }

        public object CommandParametr
        {
            set => SetValue(CommandParametrProperty, value);
            get => GetValue(CommandParametrProperty);
        }

        private StartPageViewModel viewModel;

        /// <summary>
        /// The binding context is assigned before InitializeComponent, and the handler is attached
        /// afterwards, so this first context is stored directly rather than through the handler.
        /// </summary>
        public HomeTemperaturView(StartPageViewModel context)
        {
            viewModel = context;
            BindingContext = context;
            InitializeComponent();
            BindingContextChanged += HomeTemperaturView_BindingContextChanged;
        }

        public HomeTemperaturView()
        {
            InitializeComponent();
            BindingContextChanged += HomeTemperaturView_BindingContextChanged;
        }

        /// <summary>
        /// Only a StartPageViewModel replaces the stored reference; any other context, or null,
        /// keeps the previous one.
        /// </summary>
        private void HomeTemperaturView_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext is StartPageViewModel viewmodel)
            {
                viewModel = viewmodel;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no command set, the tap does nothing.
            SendCommand?.Execute(CommandParametr);
        }
    }
}
