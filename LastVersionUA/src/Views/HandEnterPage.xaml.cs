/*
 * Page for entering a device's name, ID and password by hand, with a HandEnterPageViewModel as its
 * binding context. The constructor builds the view model, loads the XAML, picks which password
 * entry to use from the device type and then configures the three entries in
 * StartedInitialization. Each entry's text is two-way bound to the view model, and its placeholder
 * comes from the view model's Resources. The ID and password entries are filtered on every text
 * change through PatternChecker.
 */
using LastVersionUA.Others;
using LastVersionUA.Views.ContentViews;
using NLog;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static IxleNo.AddedDevice;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HandEnterPage : ContentPage
    {
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public MainEntryView NameView { get; }
        public MainEntryView PasswordView { get; }
        public Download Download { get; }
        public MainEntryView IDView { get; set; }

        public ViewModels.HandEnterPageViewModel viewModel { get; set; }
        /// <summary>
        /// The order matters. The view model must exist before InitializeComponent so XAML bindings
        /// resolve against it. PasswordView must be assigned before StartedInitialization, which
        /// dereferences it.
        /// </summary>
        public HandEnterPage(Groups groupDevice, IxleNo.Device.TypeDevice typeDevice = IxleNo.Device.TypeDevice.NoCheckDevice)
        {
            viewModel = new ViewModels.HandEnterPageViewModel(groupDevice, this, typeDevice);
            BindingContext = viewModel;
            InitializeComponent();
            NameView = deviceName_entry;
            // BODO devices use a separate password entry from the XAML. Every other type,
            // including the default NoCheckDevice, uses devicePasword_entry.
            if (typeDevice == IxleNo.Device.TypeDevice.BODO)
                PasswordView = devicePasword_entry_Bodo;
            else
                PasswordView = devicePasword_entry;
            Download = download;
            StartedInitialization();
        }

        private void StartedInitialization()
        {
            IDView = deviceId_entry;
            deviceName_entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("SpeedVentilator.svg");
            deviceName_entry.FirstImage.ColorLine = (Color)Application.Current.Resources["IconColor"];
            deviceName_entry.MainCustomEntry.ReturnType = ReturnType.Next;
            deviceName_entry.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding() { Source = viewModel.Name, Path = "Name", Mode = BindingMode.TwoWay });
            // Because the binding above is two-way, this default name from OEMClientsConfigs is
            // also pushed into the bound source, not just shown.
            deviceName_entry.MainCustomEntry.Text = OEMClientsConfigs.OEMS.GetNameTypeDevice(viewModel.GroupDevice, viewModel.TypeDevice);
            deviceName_entry.MainCustomEntry.MaxLength = 32;
            // The resource value is wrapped by the format, so a resource of "32" shows the
            // placeholder "1-32".
            deviceName_entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolDeviceName]", StringFormat = "1-{0}" });
            deviceId_entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("ID.svg");
            deviceId_entry.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding() { Source = viewModel.Id, Path = "Id", Mode = BindingMode.TwoWay });
            deviceId_entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
            deviceId_entry.MainCustomEntry.ReturnType = ReturnType.Next;
            deviceId_entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolDeviceId]" });
            deviceId_entry.MainCustomEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
            PasswordView.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("BlockLogo.svg");
            PasswordView.PasswordStacLayout.IsVisible = true;
            PasswordView.PasswordStacLayout.IsEnabled = true;
            PasswordView.MainCustomEntry.IsPassword = true;
            PasswordView.MainCustomEntry.ReturnCommand = viewModel.ReturnButonComand;
            // The handler is attached to whichever entry PasswordView points at, so the BODO entry
            // gets the same filtering.
            PasswordView.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;
            PasswordView.MainCustomEntry.MaxLength = 8;
            PasswordView.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding() { Source = viewModel.Password, Path = "Password", Mode = BindingMode.TwoWay });
            PasswordView.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolDevicePWD]" });
        }

        /// <summary>
        /// Обробка введених символів в ip адресі
        /// </summary>
        private void MainCustomEntry_TextChanged2(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            // TryParse fails for anything non-numeric or above 255. For example, "300" is replaced
            // with "255".
            if (byte.TryParse(e.NewTextValue, out byte result))
            {
                // Digit strings longer than three that still parse, such as "0255", are also
                // clamped to "255".
                if (e.NewTextValue.Length > 3)
                {
                    if (entry.Text != "")
                        ((Entry)sender).Text = 255.ToString() + "";
                }
            }
            else
            {
                // An emptied entry fails the parse but is left empty by this check, so the user
                // can clear the field.
                if (entry.Text != "")
                    ((Entry)sender).Text = 255.ToString() + "";
            }
        }

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            // A typed or pasted space is undone by restoring the previous text. Other input goes
            // to the DeviceID pattern check, which receives the event args with both old and new
            // text.
            if (e.NewTextValue != null && e.NewTextValue.Contains(" "))
                deviceId_entry.MainCustomEntry.Text = e.OldTextValue;
            else
                PatternChecker.CheckWithPatrern(((Entry)sender), e, PatternChecker.StandartPattens.DeviceID);
        }

        private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            PatternChecker.CheckWithPatrern((Entry)sender, e, PatternChecker.StandartPattens.DevicePassword);
        }

        private void MainCustomEntry_Focused(object sender, FocusEventArgs e)
        {
        }
    }
}
