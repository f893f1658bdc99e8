/*
 * A Wi-Fi picker view that builds its own CheckWiFiViewModel and binds to it. The button refreshes
 * the network list only while CheckWiFi_Activated is false. Tapping a row stores the choice in the
 * view model and, when the hosting page is an IWiFiPage, updates that page's form. Both taps then
 * clear Activated.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LastVersionUA.ViewModels;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Renderers;

namespace LastVersionUA.Views.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckWiFiView : ContentView
	{
        Page callPage;
        /// <summary>
        /// The setter forwards the page to the view model, which was built before any page could be
        /// assigned.
        /// </summary>
        public Page CallPage
        {
            get => callPage;
            set
            {
                if (callPage != value)
                {
                    callPage = value;
                    if (viewModel != null)
                        viewModel.CallPage = callPage;
                }
            }
        }

        public CheckWiFiViewModel viewModel { get; set; }

        public CheckWiFiView()
        {
            // CallPage is still null here, so the view model gets the real page only through the
            // CallPage setter.
            viewModel = new CheckWiFiViewModel(CallPage) { Activated = false, CallView = this };
            BindingContext = viewModel;
            InitializeComponent();
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            if (!viewModel.CheckWiFi_Activated)
            {
                await viewModel.UpdateWiFiListAsync();
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.Activated = false;
        }

        void WiFiItemList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            viewModel.SelectedItem = (WiFiNetworkViewModel)WiFiItemList.SelectedItem;
            if (CallPage is IWiFiPage)
                ((IWiFiPage)CallPage).WiFiFormView.viewModel.SelectedNetwork.Update(viewModel.SelectedItem);
            // Clearing the selection lets the same row be tapped again later.
            WiFiItemList.SelectedItem = null;
            viewModel.Activated = false;
        }
    }
}
