/*
 * Edits one saved unit from the device list: it validates the form, then sends the new name, ID
 * and address through the device list's UpdateItemAsync with an Edit update type. The caller must
 * set DeviceViewModel, CurrentdeviceGroup and the entry views before RetCommand runs, since
 * validation and the update read them directly. For VentoOld units a typed ID that differs from
 * the stored one is moved in the cloud by deleting the old entry and adding the new one. Success
 * and failure both clear the Activated and Download flags and show any error in an alert on
 * CallPage.
 */
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Views;
using LastVersionUA.Views.ContentViews;
using NLog;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using Xamarin.Forms;
using LastVersionUA.Account;
using static LastVersionUA.Account.Status;
using static LastVersionUA.Others.PatternChecker;

namespace LastVersionUA.ViewModels
{
    /// <summary>
    /// View model for editing a saved unit's name, ID and IP address from the device list.
    /// </summary>
    public class EditDeviceViewModel : ViewModelBase
    {
        public EditDeviceView CallView { get; set; }
        /// <summary>
        /// Assigned by the view, not the constructor; its entry text is the name that gets
        /// validated and saved.
        /// </summary>
        public MainEntryView Name_entry { get; set; }
        public MainEntryView Id_Entry { get; set; }
        public MainEntryView Password_Entry { get; set; }
        public Command RetCommand { get; set; }
        private string name;
        public string Name
        {
            get => name;
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }
        /// <summary>
        /// Compared with DeviceViewModel.Id to tell whether a VentoOld unit is being given a new
        /// ID.
        /// </summary>
        private string id;
        public string Id
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }
        private string password;
        public string Password
        {
            get => password;
            set
            {
                if (password != value)
                {
                    password = value;
                    OnPropertyChanged(nameof(Password));
                }
            }
        }

        /// <summary>
        /// Set by the caller; only the VentoOldGroup value changes how ReturnAsync builds the ID
        /// and password.
        /// </summary>
        private Groups currentdeviceGroup;
        public Groups CurrentdeviceGroup
        {
            get => currentdeviceGroup;
            set
            {
                if (currentdeviceGroup != value)
                {
                    currentdeviceGroup = value;
                    OnPropertyChanged(nameof(CurrentdeviceGroup));
                }
            }
        }

        private TypeDevice currentdeviceType;
        public TypeDevice CurrentdeviceType
        {
            get => currentdeviceType;
            set
            {
                if (currentdeviceType != value)
                {
                    currentdeviceType = value;
                    OnPropertyChanged(nameof(CurrentdeviceType));
                }
            }
        }
        NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Only the page and view are stored here; the unit being edited and the entry views come
        /// later through properties.
        /// </summary>
        public EditDeviceViewModel(EditDeviceView editDeviceView, DeviceListPage page)
        {
            CallPage = page;
            CallView = editDeviceView;

            RetCommand = new Command(async () => await ReturnAsync());
        }
        private string ip1 = "192";
        public string Ip1
        {
            get => ip1;
            set
            {
                if (ip1 != value)
                {
                    ip1 = value;
                    OnPropertyChanged(nameof(Ip1));
                }
            }
        }
        private string ip2 = "168";
        public string Ip2
        {
            get => ip2;
            set
            {
                if (ip2 != value)
                {
                    ip2 = value;
                    OnPropertyChanged(nameof(Ip2));
                }
            }
        }
        private string ip3 = "0";
        public string Ip3
        {
            get => ip3;
            set
            {
                if (ip3 != value)
                {
                    ip3 = value;
                    OnPropertyChanged(nameof(Ip3));
                }
            }
        }
        private string ip4 = "1";
        public string Ip4
        {
            get => ip4;
            set
            {
                if (ip4 != value)
                {
                    ip4 = value;
                    OnPropertyChanged(nameof(Ip4));
                }
            }
        }
        /// <summary>
        /// Метод кнопки возврата
        /// </summary>
        private async Task ReturnAsync()
        {
            // Any exception from validation, the cloud calls or the list update ends in the catch
            // below, which shows its message.
            try
            {
                // An empty string means every check passed; otherwise it holds the
                // newline-separated alert text.
                var try_ = await CheckFieldIsCorrect();
                if (try_ == "")
                {
                    Download = true;

                    // Cleared before the update so the list does not react to the edit as an
                    // action-mode change.
                    App.NoActivatedActionMode = false;
                    CustomLogger.Info($"Запуск обновления РЕДАКТИРУЕМОГО УСТРЙОСТВА: {DeviceViewModel.Name}, {DeviceViewModel.Id}");
                    if (CurrentdeviceGroup == Groups.VentoOldGroup)
                    {
                        // Starts as the typed ID, so a matching ID, whether changed or not, is
                        // stored unchanged.
                        var newId = Id;
                        // An ID not matching the VentoOldWiFi pattern is stored by its dotted IP
                        // address instead of the typed ID.
                        if (!Regex.IsMatch(Id, Patterns.FirstOrDefault(x => x.Type == StandartPattens.VentoOldWiFi).PatternString))
                            newId = $"{Ip1}.{Ip2}.{Ip3}.{Ip4}";
                        else if (this.DeviceViewModel.Id != Id)
                        {
                            // The old cloud entry is removed first, then the device is added again
                            // with the same name, password, group and type under the new ID.
                            await App.AccountController.DeleteDevice(this.DeviceViewModel.Id);

                            try
                            {
                                // If adding under the new ID throws, the device is added back
                                // under its old ID and the exception is rethrown to the outer
                                // catch. If that second add also throws, its exception is the one
                                // shown.
                                await App.AccountController.AddDeviceAsync(this.DeviceViewModel.Name, Id,
                                                                    this.DeviceViewModel.DevicePWD, this.DeviceViewModel.Group,
                                                                    this.DeviceViewModel.DeviceType);
                            }
                            catch
                            {
                                await App.AccountController.AddDeviceAsync(this.DeviceViewModel.Name, this.DeviceViewModel.Id,
                                                                    this.DeviceViewModel.DevicePWD, this.DeviceViewModel.Group,
                                                                    this.DeviceViewModel.DeviceType);
                                throw;
                            }

                            // The local model takes the new ID only after the cloud add succeeded.
                            this.DeviceViewModel.Id = Id;
                        }
                        await DeviceListPage.Current.viewModel.UpdateItemAsync(Name_entry.MainCustomEntry.Text, newId,
                                                pwd: $"{Ip1}.{Ip2}.{Ip3}.{Ip4}",
                                                   TypeUpdates.Edit, ip: $"{Ip1}.{Ip2}.{Ip3}.{Ip4}");
                    }
                    else
                    {
                        // Other units keep their existing ID, and the password entry text is
                        // passed as pwd.
                        await DeviceListPage.Current.viewModel.UpdateItemAsync(Name_entry.MainCustomEntry.Text, DeviceViewModel.Id,
                                                pwd: Password_Entry.MainCustomEntry.Text,
                                                   TypeUpdates.Edit);
                    }
                    // Runs after a possible ID change, so it logs the unit's new ID.
                    CustomLogger.Info($"Завершено обновления РЕДАКТИРУЕМОГО УСТРЙОСТВА: {DeviceViewModel.Name}, {DeviceViewModel.Id}");
                    Activated = false;
                    Download = false;
                    CustomLogger.Info($"Выключение РЕЖИМА ActionMode");
                    // Action mode is disabled only on success; the catch block resets the flags
                    // but leaves it active.
                    DependencyService.Get<IActionModeAndroid>().ActionModeDisable();
                }
                else
                {
                    await CallPage.DisplayAlert(Resources["Attention_Allert"], try_, Resources["OK"]);
                    // On validation failure the edit stays open and Activated is left unchanged.
                    return;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
                Activated = false;
                Download = false;
                await CallPage.DisplayAlert(Resources["Attention_Allert"], e.Message, Resources["OK"]);
            }
        }
        /// <summary>
        /// Проверка корректности заполенния полей
        /// </summary>
        /// <returns>Возвращает результат проверки</returns>
        private async Task<string> CheckFieldIsCorrect()
        {
            // Messages are appended one per failed check, each ending with a newline.
            var Result = "";
            // The name is read from the entry control directly, not from the bound Name property.
            if (Name_entry.MainCustomEntry.Text == null || Name_entry.MainCustomEntry.Text.Length < 1)
                Result += Resources["NameEntryNotField_Alert"] + "\n";
            // The 16-character ID rule applies only to TCP units; for other groups a wrong length
            // is accepted.
            if (Id == null || Id?.Length != 16)
                if (this.DeviceViewModel.Group == Groups.TCP)
                    Result += Resources["ShortID"] + "\n";

            return await Task.FromResult(Result);
        }

        /// <summary>
        /// Every alert from this view model is shown on this page.
        /// </summary>
        public DeviceListPage CallPage { get; set; }

        /// <summary>
        /// Cleared after a successful save and after an exception.
        /// </summary>
        private bool activated;
        public bool Activated
        {
            get => activated;
            set
            {
                if (activated != value)
                {
                    activated = value;
                    OnPropertyChanged(nameof(Activated));
                }
            }
        }
        /// <summary>
        /// The unit being edited; its Id is the key for the update, and its Group decides whether
        /// the 16-character rule applies.
        /// </summary>
        public DeviceViewModel DeviceViewModel { get; set; }

        /// <summary>
        /// Not_Found shows an alert and then reloads the device list; Success shows nothing; any
        /// other status shows its own alert text.
        /// </summary>
        private async Task DisplayResult(Status status)
        {
            switch (status.Statuses)
            {
                case CloudStatus.Not_Found:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], Resources["DeviceNotFound_Alert"], Resources["OK"]);
                    await DeviceListPage.Current.viewModel.RefreshDevicesAsync();
                    break;
                case CloudStatus.Success:
                    break;
                default:
                    await CallPage.DisplayAlert(Resources["Result_Alert"], status.GetAllert(), Resources["OK"]);
                    break;
            }
        }
    }
}
