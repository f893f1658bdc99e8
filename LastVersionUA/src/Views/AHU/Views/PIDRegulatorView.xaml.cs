/*
 * Creates a PIDRegulatorViewModel, makes it the binding context and gives it the named
 * editPropertyView element from the XAML; InitializeAsync finishes at once.
 */
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PIDRegulatorView : ContentView, IVentoView
    {
        private PIDRegulatorViewModel viewModel = new PIDRegulatorViewModel();
        public PIDRegulatorView()
        {
            this.BindingContext = viewModel;
            InitializeComponent();

            // This must follow InitializeComponent, which assigns the editPropertyView field;
            // before that call the field is still null.
            viewModel.editPropertyView = editPropertyView;
        }
        public BaseDevicePage CallPage { get; set; }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
