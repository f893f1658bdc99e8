/*
 * Lets the user edit a saved device's name, ID and password. The constructor makes an
 * EditDeviceViewModel the binding context, and StartedInitialization then wires three custom
 * entries to it with text and placeholder bindings, length limits and per-keystroke pattern
 * filters. UpdateEntryText loads a DeviceViewModel into the view model. While it runs, it raises
 * isAdedInfo so the ID and IP-octet handlers skip their filtering. VentoOldGroup devices get their
 * IP split into four octets and an editable ID, while other groups get the password and a locked
 * ID.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Others;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Device.Views;
using NLog;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditDeviceView : ContentView
    {
        private DeviceListPage CallPage { get; set; }
        public EditDeviceViewModel viewModel { get; set; }

        private NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// BindingContext is set before InitializeComponent, and StartedInitialization must run
        /// after it, because the named controls such as Name_entry exist only once
        /// InitializeComponent has built the XAML tree.
        /// </summary>
        public EditDeviceView()
        {
            CustomLogger.Info("Создание Представления: EditDeviceViewModel");
            viewModel = new EditDeviceViewModel(this, CallPage);
            BindingContext = viewModel;
            InitializeComponent();
            CustomLogger.Info("Инициализация Представления: EditDeviceViewModel прошла успешно");
            StartedInitialization();
        }
        /// <summary>
        /// Запуск Инициализации
        /// </summary>
        private void StartedInitialization()
        {
            // Each control is handed to the view model so it can reach the control itself, and
            // every binding names viewModel as its explicit Source.
            viewModel.Name_entry = Name_entry;
            Name_entry.MainCustomEntry.ReturnType = ReturnType.Next;
            Name_entry.MainCustomEntry.Focused += MainCustomEntry_Focused;
            Name_entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("SpeedVentilator.svg");
            Name_entry.FirstImage.ColorLine = (Color)Application.Current.Resources["IconColor"];
            Name_entry.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding() { Source = viewModel, Path = "Name" });
            Name_entry.MainCustomEntry.MaxLength = 32;
            // The placeholder wraps the resource value in a range, so a resource value of 32 shows
            // as "1-32".
            Name_entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolDeviceName]", StringFormat = "1-{0}" });

            viewModel.Id_Entry = Id_Entry;
            Id_Entry.MainCustomEntry.ReturnType = ReturnType.Next;
            Id_Entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("ID.svg");
            Id_Entry.MainCustomEntry.MaxLength = 16;
            Id_Entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged1;
            // The ID stays locked by default; UpdateEntryText unlocks it only for VentoOldGroup
            // devices.
            Id_Entry.MainCustomEntry.IsEnabled = false;
            Id_Entry.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding() { Source = viewModel, Path = "Id" });
            Id_Entry.MainCustomEntry.Focused += MainCustomEntry_Focused;
            Id_Entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolDeviceId]" });
            Id_Entry.MainCustomEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);

            viewModel.Password_Entry = Password_Entry;
            viewModel.Password_Entry.MainCustomEntry.MaxLength = 8;
            viewModel.Password_Entry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;
            viewModel.Password_Entry.MainCustomEntry.Focused += MainCustomEntry_Focused1;
            // Pressing return in the password field runs the view model's RetCommand.
            Password_Entry.MainCustomEntry.ReturnCommand = viewModel.RetCommand;
            Password_Entry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("BlockLogo.svg");
            Password_Entry.PasswordStacLayout.IsVisible = true;
            Password_Entry.PasswordStacLayout.IsEnabled = true;
            Password_Entry.MainCustomEntry.IsPassword = true;
            Password_Entry.MainCustomEntry.SetBinding(Entry.TextProperty, new Binding() { Source = viewModel, Path = "Password" });
            Password_Entry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = viewModel, Path = "Resources[CountSymbolDevicePWD]" });
        }
        /// <summary>
        /// Focusing an entry while the view model is Activated switches the app into
        /// NoActivatedActionMode; the password entry uses an identical handler.
        /// </summary>
        private void MainCustomEntry_Focused(object sender, FocusEventArgs e)
        {
            if (viewModel.Activated)
            {
                App.NoActivatedActionMode = true;
            }
        }
        private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Each keystroke is checked against the DevicePassword pattern, and errors are
                // logged so none escapes the event.
                Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.DevicePassword);
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        private void MainCustomEntry_Focused1(object sender, FocusEventArgs e)
        {
            if (viewModel.Activated)
            {
                App.NoActivatedActionMode = true;
            }
        }
        /// <summary>
        /// True only while UpdateEntryText fills fields in code, so the validating handlers leave
        /// that text alone.
        /// </summary>
        private bool isAdedInfo { get; set; }
        private void MainCustomEntry_TextChanged1(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!isAdedInfo)
                {
                    Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.DeviceID);
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        private void MainCustomEntry_TextChanged2(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!isAdedInfo)
                {
                    var CountValue = (Entry)sender;
                    // A byte only parses for 0–255, so this accepts exactly one IP octet.
                    var pars = byte.TryParse(e.NewTextValue, out byte intValue1);
                    if (!pars)
                    {
                        // Out-of-range or non-numeric text such as "300" or "ab" is replaced with
                        // "255". That replacement raises TextChanged again, where "255" parses.
                        // Empty text is left empty.
                        if (CountValue.Text != "")
                        {
                            ((Entry)sender).Text = 255.ToString();
                        }
                    }
                    else
                    {
                        // Three characters complete an octet, so "192" moves focus on, and so does
                        // "007".
                        if (e.NewTextValue.Length >= 3)
                        {
                            // If the parent isn't a Grid, the as-cast gives null and the resulting
                            // exception is caught and logged.
                            Grid.IGridList<View> all = (CountValue.Parent as Grid).Children;//Получаем все элементы на форме
                            int nextIndex = all.IndexOf(CountValue);//Получаем номер элемента на форме
                            // Focus jumps to the child two positions later in the parent Grid. An
                            // index past the end becomes 0, and 0 never receives focus, so the
                            // last octet stays put.
                            var JumpNext = nextIndex + 2;
                            if (JumpNext >= all.Count)
                            {
                                JumpNext = 0;
                            }

                            if (JumpNext != 0)
                            {
                                // A non-Entry child at that position throws on the cast and is
                                // logged rather than focused.
                                if ((Entry)all.ElementAt(JumpNext) != null)
                                {
                                    var focusElement = (Entry)(all.ElementAt(JumpNext));
                                    focusElement?.Focus();
                                    if (focusElement != null)
                                    {
                                        // The cursor goes to the end of the next octet's text so
                                        // typing appends.
                                        focusElement.CursorPosition = focusElement.Text.Length;
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }
        private void Button_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                // Clearing Activated stops the focus handlers from switching the app into
                // NoActivatedActionMode.
                viewModel.Activated = false;
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message);
            }
        }
        /// <summary>
        /// Обновление полей формы
        /// </summary>
        public void UpdateEntryText(DeviceViewModel device)
        {
            try
            {
                CustomLogger.Info("Запуск обновления полей формы");
                // The flag suppresses the ID pattern filter and the octet auto-jump while fields
                // are assigned below.
                isAdedInfo = true;
                //Обработка любых полей формы
                viewModel.Name = device.Name;
                viewModel.Id = device.Id;
                // Non-VentoOldGroup devices take their stored password and keep the ID locked.
                // VentoOldGroup devices leave Password unchanged and load the IP instead.
                if (device.Group != IxleNo.AddedDevice.Groups.VentoOldGroup)
                {
                    viewModel.Password = device.DevicePWD;
                    Id_Entry.MainCustomEntry.IsEnabled = false;
                }
                else
                {
                    //Считывание IP
                    var ip = WiFiSettingsView.GetIp(device.Ip);
                    // GetIp's result is read as four octets, indexes 0 to 3, one per IP property.
                    viewModel.Ip1 = ip[0].ToString();
                    viewModel.Ip2 = ip[1].ToString();
                    viewModel.Ip3 = ip[2].ToString();
                    viewModel.Ip4 = ip[3].ToString();
                    //ID
                    if (!Regex.IsMatch(device.Id, Others.PatternChecker.Patterns.FirstOrDefault(x => x.Type == 
                    Others.PatternChecker.StandartPattens.VentoOldWiFi).PatternString))
                    {
                        // An ID that fails the VentoOldWiFi pattern is blanked. If no pattern of
                        // that type exists, FirstOrDefault yields null and the exception lands in
                        // the catch below.
                        viewModel.Id = "";
                    }
                    // Old-group devices need the ID re-entered, so it becomes editable.
                    Id_Entry.MainCustomEntry.IsEnabled = true;
                }
                viewModel.CurrentdeviceGroup = device.Group;
                viewModel.CurrentdeviceType = device.DeviceType;
                // Resetting the flag re-enables validation for the user's own typing.
                isAdedInfo = false;
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
                // The flag is also reset on failure so later input is still filtered. The device
                // is stored on the view model after the try, whether or not loading succeeded.
                isAdedInfo = false;
            }
            //--- Сохраняем 
            viewModel.DeviceViewModel = device;
        }
    }
}
