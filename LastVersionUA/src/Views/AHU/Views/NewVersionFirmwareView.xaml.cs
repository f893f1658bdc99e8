/*
 * A Xamarin.Forms overlay view that hides itself, by clearing IsVisible, when its tap gesture
 * fires or its second button is pressed, and exposes a bindable string collection.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewVersionFirmwareView : ContentView
    {
        /// <summary>
        /// Starts as an empty collection, and its change notifications let bound lists update as
        /// items are added or removed.
        /// </summary>
        public ObservableCollection<string> FMVList { get; set; } = new ObservableCollection<string>();
        public NewVersionFirmwareView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Hiding keeps the view in the layout, so it can be shown again by setting IsVisible
            // back to true.
            this.IsVisible = false;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            
             this.IsVisible = false;
        }
    }
}
