/*
 * Holds bindable state for the about page. Property setters compare against their backing values
 * and raise OnPropertyChanged only on a real change, so bound views refresh once per change. The
 * constructor builds TestCommand and keeps the page it receives in CallPage, which the command
 * uses to show an alert. The app version is read live from Xamarin.Essentials VersionTracking and
 * is never stored here.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using IxleNo;
using System.Net.Http;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Net.Http.Headers;
using LastVersionUA.Views;
using Xamarin.Essentials;
using Microcharts;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using LastVersionUA.Microcharts;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms.Xaml;
using ColorPicker;
using System.Numerics;
using static LastVersionUA.App;

namespace LastVersionUA.ViewModels
{
    public class AboutViewModel : ViewModelBase
    {
        private bool checkBoxIsVisible;
        private bool checkBoxIsEnable;
        /// <summary>
        /// Starts false, so Activated reports false until its setter assigns true.
        /// </summary>
        private bool activated = false;
        private string test;
        private bool activate;

        public bool CheckBoxIsVisible
        {
            get { return checkBoxIsVisible; }
            set
            {
                // Checking first means assigning the same value again raises no PropertyChanged
                // event; the other notifying setters below repeat this check.
                if (checkBoxIsVisible != value)
                {
                    checkBoxIsVisible = value;
                    OnPropertyChanged(nameof(CheckBoxIsVisible));
                }
            }
        }

        public bool CheckBoxIsEnable
        {
            get { return checkBoxIsEnable; }
            set
            {
                if (checkBoxIsEnable != value)
                {
                    checkBoxIsEnable = value;
                    OnPropertyChanged(nameof(CheckBoxIsEnable));
                }
            }
        }

        public AboutPage CallPage { get; set; }

        /// <summary>
        /// The getter always returns VersionTracking.CurrentVersion. The setter stores nothing and
        /// raises a notification only when the given value differs from that version, so bindings
        /// re-read the same live value.
        /// </summary>
        public string VesionApp
        {
            get
            {
                return VersionTracking.CurrentVersion;
            }
            set
            {
                if (value != VersionTracking.CurrentVersion)
                {
                    OnPropertyChanged(nameof(VesionApp));
                }

            }
        }

        /// <summary>
        /// Private auto-property used as backing storage for NameTextLabel; symbolTextLabel serves
        /// SymbolTextLabel the same way.
        /// </summary>
        private string nameTextLabel { get; set; }
        public string NameTextLabel
        {
            get
            {
                return nameTextLabel;
            }
            set
            {
                if (nameTextLabel != value)
                {
                    nameTextLabel = value;
                    OnPropertyChanged(nameof(NameTextLabel));
                }

            }

        }

        private string symbolTextLabel { get; set; }
        public string SymbolTextLabel
        {
            get
            {
                return symbolTextLabel;
            }
            set
            {
                if (symbolTextLabel != value)
                {
                    symbolTextLabel = value;
                    OnPropertyChanged(nameof(SymbolTextLabel));
                }

            }

        }

        public string TestText
        {
            get
            {
                return testText;
            }
            set
            {
                if (testText != value)
                {
                    testText = value;
                    OnPropertyChanged(nameof(TestText));
                }

            }

        }

        public Command ShowAlertCommand { get; set; }

        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                if (activated != value)
                {
                    activated = value;
                    OnPropertyChanged(nameof(Activated));
                }

            }

        }

        public Command TestCommand { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body wherever they appear in the class, so
        /// TestText already returns this string on a new instance.
        /// </summary>
        private string testText = "teset";

        public List<ChartItem> Items { get; set; } = new List<ChartItem>();

        /// <summary>
        /// TestCommand is created before CallPage is set. This works because the lambda reads
        /// CallPage only when the command executes, and by then the constructor has stored page.
        /// </summary>
        public AboutViewModel(AboutPage page)
        {

            TestCommand = new Command(() =>
            {
                // Shows an empty title, the message "Test" and a single OK button; the returned
                // task is not awaited.
                CallPage.DisplayAlert("", "Test", "OK");
            });

            CallPage = page;


        }

        public ObservableCollection<ContentView> ItemsList { get; set; }




        /// <summary>
        /// Tested is backed by the field test, not testText, so it changes independently of
        /// TestText.
        /// </summary>
        public string Tested
        {
            get { return test; }
            set
            {
                if (test != value)
                {
                    test = value;
                    OnPropertyChanged(nameof(Tested));
                }
            }
        }

        /// <summary>
        /// Auto-property with no change notification, separate from the activate field.
        /// </summary>
        public bool Activate { get; set; }
    }
}
