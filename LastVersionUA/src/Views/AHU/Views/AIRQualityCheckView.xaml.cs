/*
 * Lets the user check one of eight radio buttons by tapping. Each numbered tap handler checks its
 * matching radio button and then hides this view, while the unnumbered handler only hides it. The
 * radio controls are generated from the compiled XAML, so they exist only once the constructor has
 * run.
 */
using LastVersionUA.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AIRQualityCheckView : ContentView
    {
        public AIRQualityCheckView()
        {
            // Builds the XAML tree and assigns the Radio_ fields; a handler firing before this
            // would find them null.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Hides without touching any radio button, so whatever was checked before stays
            // checked.
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // The radio button is checked before hiding, so its state is already set once the view
            // disappears.
            Radio_0.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            Radio_1.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            Radio_2.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            Radio_3.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            Radio_4.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_6(object sender, EventArgs e)
        {
            Radio_5.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_7(object sender, EventArgs e)
        {
            Radio_6.IsChecked = true;
            this.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_8(object sender, EventArgs e)
        {
            // The radio index is always one less than the handler's suffix, as here where Tapped_8
            // pairs with Radio_7.
            Radio_7.IsChecked = true;
            this.IsVisible = false;
        }
    }
}
