/*
 * Collects a device ID, reformatting each keystroke through the device-ID pattern. On confirm, it
 * checks the full text against the VentoOldWiFi pattern before registering the device held in
 * Device with the account controller. A valid ID is written into Device, the add call's status
 * sets Device.UpdateType, and the view hides itself. An invalid ID shows a localized alert and
 * refocuses the entry when the binding context is a ViewModelBase. Device must be assigned before
 * the confirm button is pressed.
 */
using LastVersionUA.Others;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditIdVentoOld : ContentView
    {
        public MainEntryView IdEntryView { get; set; }
        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        public EditIdVentoOld()
        {
            InitializeComponent();
            IdEntryView = Id_Entry;
            Id_Entry.MainCustomEntry.ReturnType = ReturnType.Next;
            Id_Entry.FirstImage.ResourceId = Extensions.ImageResourceExtension.ProvideValue("ID.svg");
            Id_Entry.MainCustomEntry.MaxLength = 16;
            
            Id_Entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
            
            this.Id_Entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding { Source = BindingContext, Path = "Resources[CountSymbolDeviceId]" });

            Id_Entry.MainCustomEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Hides the view without changing Device.
            IsVisible = false;
        }

        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            // Pattern errors are logged and swallowed so a keystroke never throws out of the event
            // handler.
            try
            {
                PatternChecker.CheckWithPatrern((Entry)sender, e, PatternChecker.StandartPattens.DeviceID);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        public IDevice Device { get; set; }
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                Account.Status AddStatus;
                // Text is null-checked first because Regex.IsMatch throws on null input. If no
                // VentoOldWiFi pattern exists, FirstOrDefault yields null and the resulting
                // exception lands in the catch below, which hides the view.
                if (Id_Entry.MainCustomEntry.Text != null && Regex.IsMatch(Id_Entry.MainCustomEntry.Text, Others.PatternChecker.Patterns.Where(x => x.Type == Others.PatternChecker.StandartPattens.VentoOldWiFi).FirstOrDefault().PatternString))
                {
                    // Set before the await, so the device reads as AddLocal while the add call
                    // runs.
                    Device.UpdateType = IxleNo.Device.TypeUpdates.AddLocal;
                    Device.Id = Id_Entry.MainCustomEntry.Text;
                    AddStatus = await App.AccountController.AddDeviceAsync(Device.Name, Device.Id, Device.DevicePWD, Device.Group, Device.DeviceType);
                    // UnknownStatus maps to Added, Duplicate leaves AddLocal in place, and any
                    // other status maps to NoChecked.
                    if (AddStatus.Statuses == Account.Status.CloudStatus.UnknownStatus)
                    {
                        Device.UpdateType = IxleNo.Device.TypeUpdates.Added;
                    }
                    else
                    {
                        if (AddStatus.Statuses != Account.Status.CloudStatus.Duplicate)
                        {
                            Device.UpdateType = IxleNo.Device.TypeUpdates.NoChecked;
                        }
                    }
                    IsVisible = false;
                }
                else
                {
                    var res = (BindingContext as ViewModels.ViewModelBase);
                    if (res != null)
                    {
                        await Shell.Current.DisplayAlert(res.Resources["Attention_Allert"], res.Resources["ShortID"], res.Resources["OK"]);
                        Id_Entry.MainCustomEntry.Focus();
                    }
                    else
                    {
                        IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including from the add call, are logged by message only. Device may
                // keep AddLocal and the new Id.
                CustomLogger.Error(ex.Message);
                IsVisible = false;
            }
        }
    }
}
