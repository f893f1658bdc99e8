/*
 * Content view compiled from XAML that subscribes to its own binding-context changes before
 * loading its markup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Download : ContentView
    {
        public Download()
        {
            // Subscribing before InitializeComponent means a binding context assigned while the
            // XAML loads also reaches the handler.
            this.BindingContextChanged += Download_BindingContextChanged;

            InitializeComponent();           
        }

        private void Download_BindingContextChanged(object sender, EventArgs e)
        {
            _ = BindingContext;
        }
    }
}
