/*
 * Toggles the bound view model's DownloadFMW flag when the button is clicked, and hides this view
 * after a click or a tap.
 */
using System;
using LastVersionUA.Views.AHU.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateFMVView : ContentView
    {
        public UpdateFMVView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Re-evaluated on each access, so it follows changes to the binding context.
        /// </summary>
        private FirmwareHistoryViewModel FirmwareHistoryViewModel => this.BindingContext as FirmwareHistoryViewModel;

        void Button_Clicked(object sender, EventArgs e)
        {
            // A true flag becomes false, and a false one becomes true.
            if (FirmwareHistoryViewModel.DownloadFMW)
            {
                FirmwareHistoryViewModel.DownloadFMW = false;
            }
            else
            {
                FirmwareHistoryViewModel.DownloadFMW = true;
            }

            this.IsVisible = false;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A tap hides the view without touching the flag.
            this.IsVisible = false;
        }
    }

}
