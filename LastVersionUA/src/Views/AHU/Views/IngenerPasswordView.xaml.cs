/*
 * Shows a password overlay with two modes, chosen by the bindable PWDNotTrue flag: re-entering a
 * device password the device rejected, or entering the engineer password to open settings. The
 * constructor sets up the nested password entry. StartedInitialize then applies the length,
 * keyboard, placeholder and label for the current mode, and runs again from the property callback
 * whenever the flag changes. Pressing return on the entry calls getMasterAddedButton_Clicked. In
 * device mode it sends the new password and polls for acceptance; in engineer mode it compares the
 * text with the stored engineer password, and success hides the overlay.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Device.Views;
using LastVersionUA.Views.Vento;
using NLog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngenerPasswordView : ContentView, Vento.Views.IVentoView
    {
        /// <summary>
        /// The default of false means a new view starts in engineer-password mode until a binding
        /// or caller sets the flag to true.
        /// </summary>
        public static readonly BindableProperty PWDNotTrueProperty = BindableProperty.Create(propertyName: "PWDNotTrue",
                                                                        returnType: typeof(bool),
                                                                        declaringType: typeof(IngenerPasswordView),
                                                                        defaultValue: false,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        validateValue: null,
                                                                        propertyChanged: ChangePWDNotTrue
                                                                        );

        readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        #region -- Public properties --
        public bool PWDNotTrue
        {
            get => (bool)GetValue(PWDNotTrueProperty);
            set => SetValue(PWDNotTrueProperty, value);
        }


        public BaseDevicePage CallPage { get; set; }
        public Entry MainEntry { get; set; } = null;

        /// <summary>
        /// Created in the constructor; supplies the localized Resources used for alerts and
        /// placeholders, and the CurrentVentilator checked during device-password entry.
        /// </summary>
        private BaseAHUViewModel viewModel { get; set; }
        #endregion

        #region -- Overrides --

        public IngenerPasswordView()
        {
            viewModel = new BaseAHUViewModel();
            InitializeComponent();
            PasswordEntry.MainCustomEntry.ReturnCommand = viewModel.RetCommand;
            PasswordEntry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
            PasswordEntry.PasswordStacLayout.IsVisible = true;
            PasswordEntry.PasswordStacLayout.IsEnabled = true;
            PasswordEntry.MainCustomEntry.IsPassword = true;
            PasswordEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
            PasswordEntry.MainCustomEntry.IsPasswordNative = true;
            StartedInitialize(this);
            MainEntry = PasswordEntry.MainCustomEntry;
            // Replaces the ReturnCommand set a few lines earlier, so pressing return on the
            // keyboard is what submits the password.
            PasswordEntry.MainCustomEntry.ReturnCommand = new Command(() => getMasterAddedButton_Clicked("", new EventArgs()));

        }

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Runs on every text change. Any exception is only logged by its message, so one
                // bad check does not interrupt typing.
                Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.CloudPassword);

            }
            catch (Exception exep)
            {
                CustomLogger.Error(exep.Message);
            }
        }

        private async void getMasterAddedButton_Clicked(object sender, EventArgs e)
        {
            if (PWDNotTrue == true)
            {
                CallPage.viewModel.Download = true;
                viewModel.CurrentVentilator.DevicePWD = PasswordEntry.MainCustomEntry.Text;
                // Each loop pass sleeps 10 ms, so ProtocolType 2 waits up to about 300 × 10 = 3
                // seconds and other protocols up to about 10 seconds. The loop exits early once
                // the ventilator clears PWD_NOT_TRUE.
                int secondForWait = viewModel.CurrentVentilator.ProtocolType == 2 ? 300 : 1000;
                // The polling runs inside Task.Run, so Thread.Sleep blocks a pool thread rather
                // than the UI thread while the result is awaited.
                await Task.Run(() =>
                {
                    for (int i = 0; i < secondForWait; i++)
                    {
                        Thread.Sleep(10);
                        if (!viewModel.CurrentVentilator.PWD_NOT_TRUE)
                        {
                            break;
                        }
                    }
                });

                // If the flag cleared within the wait, the password was accepted. It is then
                // stored on the selected device-list entry with a Global update, after the overlay
                // is hidden and the entry text cleared.
                if (viewModel.CurrentVentilator.PWD_NOT_TRUE == false)
                {
                    IsVisible = false;
                    PasswordEntry.MainCustomEntry.Text = "";
                    await DeviceListPage.Current.viewModel.UpdateItemAsync(DeviceListPage.Current.viewModel.SelectedDevice.Name
                        , DeviceListPage.Current.viewModel.SelectedDevice.Id
                        , viewModel.CurrentVentilator.DevicePWD
                        , IxleNo.Device.TypeUpdates.Global
                        );
                }
                else
                {
                    await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"],
                   viewModel.Resources["Invalid"],
                   viewModel.Resources["OK"]);
                }
                CallPage.viewModel.Download = false;
            }
            else if (BaseAHUViewModel.currentVentilator.P_ENGINEER_PWD != "npwd")
            {
                if (BaseAHUViewModel.currentVentilator.P_ENGINEER_PWD == PasswordEntry.MainCustomEntry.Text)
                {
                    CallPage.viewModel.Download = true;
                    await Vento.ViewModels.SettingsViewModel.GetNextPage(new SettingsView(true));
                    // The accepted text is saved as IngenerPWDisChange after the settings page has
                    // been requested.
                    BaseAHUViewModel.currentVentilator.IngenerPWDisChange = PasswordEntry.MainCustomEntry.Text;
                    IsVisible = false;
                    PasswordEntry.MainCustomEntry.Text = "";
                    CallPage.viewModel.Download = false;
                }
                else
                {
                    await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"],
                        viewModel.Resources["Invalid"],
                        viewModel.Resources["OK"]);
                }
            }
            else
            {
                // The message depends on whether the current ventilator's Id equals
                // StandartDevice.Id.
                await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"],
                    viewModel.CurrentVentilator.Id == IxleNo.Device.StandartDevice.Id
                        ? viewModel.Resources["CheckConnection_AccentPoint"]
                        : viewModel.Resources["NoConnection_Account"],
                    viewModel.Resources["OK"]);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Tapping outside closes the overlay only in engineer mode. In device-password mode
            // the tap is ignored, so the password prompt stays on screen.
            if (PWDNotTrue == false)
            {
                IsVisible = false;
            }
        }
        #endregion

        #region --Another Private Methods--
        private void StartedInitialize(IngenerPasswordView ingenerPasswordView)
        {
            Binding Countbinding;
            if (PWDNotTrue)
            {

                PasswordEntry.MainCustomEntry.MaxLength = 8;
                PasswordEntry.MainCustomEntry.Keyboard = Keyboard.Default;
                PasswordEntry.MainCustomEntry.Text = BaseModelDevice.currentVentilator.DevicePWD;
                // The format string puts the range before the localized text, so the placeholder
                // reads "0-8 " followed by the CountSymbols resource, bound to this view's view
                // model.
                Countbinding = new Binding("Resources[CountSymbols]", BindingMode.Default, null, null, "0-8 {0}", ingenerPasswordView.viewModel);

                Enter_engineering_password_Label.RemoveBinding(Label.TextProperty);
                Enter_engineering_password_Label.SetBinding(Label.TextProperty,
                    "Resources[DeviceFound_but_PaswordIncorect]",
                    BindingMode.Default);
                // Each time the view becomes visible again, the handler refills the entry with the
                // device password currently stored on the ventilator.
                PropertyChanged += IngenerPasswordView_PropertyChanged;
            }
            else
            {
                PasswordEntry.MainCustomEntry.MaxLength = 4;
                PasswordEntry.MainCustomEntry.Keyboard = Keyboard.Numeric;
                Countbinding = new Binding("Resources[CountSymbols]", BindingMode.Default, null, null, "1-4 {0}", ingenerPasswordView.viewModel);


            }
            // The old placeholder binding is removed first, so when this method runs again after a
            // mode change the placeholder matches the new range.
            PasswordEntry.MainCustomEntry.RemoveBinding(Entry.PlaceholderProperty);
            PasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, Countbinding);
        }

        private void IngenerPasswordView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsVisible) && IsVisible == true)
            {
                PasswordEntry.MainCustomEntry.Text = BaseModelDevice.currentVentilator.DevicePWD;
            }
        }


        /// <summary>
        /// Implements the IVentoView member; the view has nothing to load asynchronously, so it
        /// returns an already completed task.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
        #endregion
        #region -- Bindable Functions --
        /// <summary>
        /// The bindable-property callback for PWDNotTrue; it reapplies the mode-specific entry
        /// setup to the instance whose flag changed.
        /// </summary>
        public static void ChangePWDNotTrue(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is IngenerPasswordView ingenerView)
            {

                ingenerView.StartedInitialize(ingenerView);

            }
        }
        #endregion

    }
}
