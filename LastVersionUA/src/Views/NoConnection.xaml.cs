/*
 * Picks which localized strings the third and fourth labels show, depending on whether the current
 * ventilator's Id equals the standard device Id. The constructor loads the XAML, subscribes to the
 * static device-update event and applies the labels once. Each later device update reapplies them.
 * A resource-manager lookup can translate a key into the app's current language.
 */
using LastVersionUA.ViewModels;
using System;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoConnectionView
    {
        public NoConnectionView()
        {
            InitializeComponent();
            var g = BindingContext;
            BindingContextChanged += NoConnectionView_BindingContextChanged;
            // The event is static, so the handler runs for every device update raised anywhere,
            // not only for this view's context.
            LastVersionUA.ViewModels.BaseModelDevice.UpdateDevice += BaseModelVento_UpdateDevice;
            // This runs after InitializeComponent because the labels are created there; until then
            // they are null and would be skipped.
            ChangeLabels();
        }

        void ChangeLabels()
        {


            // The Id comparison chooses between the "Account" and "AccentPoint" resource keys for
            // both labels.
            if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Id != IxleNo.Device.StandartDevice.Id)
            {
                if (ThirdLabel != null)
                {
                    // The Source is fixed to the context present at call time, so a later context
                    // change does not retarget this binding.
                    var NoConnection_OpenBluetooth = new Xamarin.Forms.Binding
                    {
                        Source = BindingContext,
                        Path = $"Resources[NoConnection_Account]",
                    };
                    // Removing the existing Text binding first ensures the new binding fully
                    // replaces it.
                    ThirdLabel.RemoveBinding(Xamarin.Forms.Label.TextProperty);
                    ThirdLabel.SetBinding(Xamarin.Forms.Label.TextProperty, NoConnection_OpenBluetooth);
                }
                if (FourLabel != null)
                {
                    var NoConnection_BluetoothOn = new Xamarin.Forms.Binding
                    {
                        Source = BindingContext,
                        Path = $"Resources[CheckConnection_Account]",
                    };
                    FourLabel.RemoveBinding(Xamarin.Forms.Label.TextProperty);
                    FourLabel.SetBinding(Xamarin.Forms.Label.TextProperty, NoConnection_BluetoothOn);
                }
            }
            else
            {
                if (ThirdLabel != null)
                {
                    var NoConnection_OpenBluetooth = new Xamarin.Forms.Binding
                    {
                        Source = BindingContext,
                        Path = $"Resources[NoConnection_AccentPoint]",
                    };
                    ThirdLabel.RemoveBinding(Xamarin.Forms.Label.TextProperty);
                    ThirdLabel.SetBinding(Xamarin.Forms.Label.TextProperty, NoConnection_OpenBluetooth);
                }
                if (FourLabel != null)
                {
                    var NoConnection_BluetoothOn = new Xamarin.Forms.Binding
                    {
                        Source = BindingContext,
                        Path = $"Resources[CheckConnection_AccentPoint]",
                    };
                    FourLabel.SetBinding(Xamarin.Forms.Label.TextProperty, NoConnection_BluetoothOn);
                    FourLabel.SetBinding(Xamarin.Forms.Label.TextProperty, NoConnection_BluetoothOn);
                }
            }
        }
        private void LanguagePage_LanguageChange()
        {
            ChangeLabels();
        }

        /// <summary>
        /// The argument is not used; ChangeLabels re-reads the static current ventilator itself.
        /// </summary>
        private void BaseModelVento_UpdateDevice(DeviceViewModel obj)
        {
            ChangeLabels();
        }

        private void NoConnectionView_BindingContextChanged(object sender, EventArgs e)
        {
            var cont = BindingContext;
        }

        /// <summary>
        /// The resources are found by base name inside the assembly that holds TranslateExtension.
        /// </summary>
        System.Resources.ResourceManager resmgr = new System.Resources.ResourceManager("EVVIZO.Resources.Resource", typeof(LastVersionUA.Extensions.TranslateExtension).GetTypeInfo().Assembly);
        string ChangeLanguage(string recId)
        {
            // The type pattern rejects a null result, so a missing key yields the empty string. An
            // invalid culture name makes the CultureInfo constructor throw.
            if (resmgr.GetString(recId, new System.Globalization.CultureInfo(App.CurrentLanguage)) is string Translation)
            {
                return Translation;
            }
            return "";
        }
    }
}
