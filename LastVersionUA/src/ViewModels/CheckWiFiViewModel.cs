/*
 * Drives a Wi-Fi network list page. The view model listens to its own PropertyChanged. Turning
 * Activated on hands MainShellPage a disabled back-button state and starts a scan through
 * App.WiFiManager. Turning it off re-enables the button, and in both states the attached back
 * action clears Activated. UpdateWiFiListAsync refills WiFiList with one WiFiNetworkViewModel per
 * network found, using CheckWiFi_Activated as its busy flag.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using LastVersionUA.Interfaces;
using System.Collections.Generic;
using LastVersionUA.Views.ContentViews;
using LastVersionUA.Services;

namespace LastVersionUA.ViewModels
{
    public class CheckWiFiViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved from App on each access rather than captured, so it follows any later
        /// replacement of App.WiFiManager.
        /// </summary>
        static WiFiManager WiFiManager => App.WiFiManager;
        public CheckWiFiViewModel(Page page) : base(page)
        {
            if (Device.RuntimePlatform == "Android")
            {
                CheckWiFi_Activated = false;
            }
            // Listening to its own notifications turns a plain Activated assignment into the start
            // or stop of a scan.
            this.PropertyChanged += CheckWiFiViewModel_PropertyChanged;
        }

        /// <summary>
        /// Async void event handler; an exception thrown during the scan is caught in
        /// UpdateWiFiListAsync.
        /// </summary>
        private async void CheckWiFiViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Activated changes matter; other notifications, including CheckWiFi_Activated
            // toggling during the scan, return at once.
            if (e.PropertyName == nameof(Activated))
            {
                if (Activated == true)
                {
                    MainShellPage.BackButtonIsEnabled = (false, () => { Activated = false; });
                    // The handler is async void, so the Activated setter that raised the
                    // notification returns at this await, before the scan finishes.
                    await UpdateWiFiListAsync();
                }
                else
                {
                    MainShellPage.BackButtonIsEnabled = (true, () => { Activated = false; });
                }

            }
        }

        public Button.ButtonContentLayout UpdateContentLayout { get; set; }

        public CheckWiFiView CallView { get; set; }

        private bool activated { get; set; }
        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            { 
                if (value != activated)
                {
                    activated = value;
                    OnPropertyChanged(nameof(Activated));
                }
            }
        }

        private bool checkWiFi_Activated { get; set; }
        public bool CheckWiFi_Activated
        {
            get
            {
                return checkWiFi_Activated;
            }
            set
            {
                if (value != checkWiFi_Activated)
                {
                    checkWiFi_Activated = value;
                    OnPropertyChanged(nameof(CheckWiFi_Activated));
                }
            }
        }

        private ObservableCollection<WiFiNetworkViewModel> wiFiList = new ObservableCollection<WiFiNetworkViewModel>();
        public ObservableCollection<WiFiNetworkViewModel> WiFiList
        {
            get
            {
                return wiFiList;
            }
            set
            {
                if (value != wiFiList)
                {
                    wiFiList = value;
                    OnPropertyChanged(nameof(WiFiList));
                }
            }
        }

        private WiFiNetworkViewModel selectedItem;
        public WiFiNetworkViewModel SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (value != selectedItem)
                {
                    selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }
        /// <summary>
        /// CheckWiFi_Activated works as a busy flag, so an overlapping call returns immediately.
        /// An exception from the scan is caught, and the flag is cleared again.
        /// </summary>
        public async Task UpdateWiFiListAsync()
        {
            if (CheckWiFi_Activated == false)
            {
                CheckWiFi_Activated = true;
                try
                {
                    List<IWiFiNetwork> list = await WiFiManager.GetWiFiNetworksAsync();
                    // Cleared only after the scan returns, so the old entries stay visible while
                    // scanning, and a scan that throws leaves them in place.
                    WiFiList.Clear();
                    if (list.Count != 0)
                    {
                        foreach (IWiFiNetwork item in list)
                        {
                            WiFiList.Add(new WiFiNetworkViewModel().Update(item));
                        }
                    }
                }
                catch (Exception)
                {
                }
                CheckWiFi_Activated = false;
            }
        }
    }
}
