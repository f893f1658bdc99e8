/*
 * Adds a device entered by hand. It collects a name, a 16-character id, a password and, for
 * VentoOldGroup, four IP octets whose first three are prefilled. After validation it fills a
 * DeviceViewModel created in the constructor with the chosen group and optional type. It then
 * passes that device to the current DeviceListPage's view model and pops back to the root page.
 * The return button only runs the same validation and shows any messages.
 */
using LastVersionUA.Views;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static IxleNo.AddedDevice;
using static IxleNo.Device;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class HandEnterPageViewModel : ViewModelBase
    {
        public HandEnterPage CallPage { get; set; }
        public Groups GroupDevice { get; set; }
        public TypeDevice TypeDevice { get; set; }

        public Command NextPageCommand { get; set; }
        public Command ReturnButonComand { get; set; }

        public DeviceViewModel Device { get; set; }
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
        NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The default TypeDevice.NoCheckDevice leaves the device's DeviceType unset; any other
        /// value is copied onto it.
        /// </summary>
        public HandEnterPageViewModel(Groups groupDevice, HandEnterPage callPage, TypeDevice typeDevice = TypeDevice.NoCheckDevice)
        {
            CallPage = callPage;
            GroupDevice = groupDevice;
            TypeDevice = typeDevice;
            NextPageCommand = new Command(async () => await AddedDeviceInDeviceList());
            // One DeviceViewModel is created per page, so a retry after failed validation fills
            // the same instance again.
            Device = new DeviceViewModel()
            {
                Group = groupDevice
            };
            if (typeDevice != TypeDevice.NoCheckDevice)
            {
                Device.DeviceType = typeDevice;
            }
            ReturnButonComand = new Command(async () => await ReturnButon());
        }
        /// <summary>
        /// The octets default to 192, 168 and 0 with an empty fourth, so the user normally types
        /// only the last part. CheckEntryIsCorrect does not inspect these values.
        /// </summary>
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
        private string ip4 = "";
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
        /// Only reports validation messages; when the entries are valid it does nothing further.
        /// </summary>
        private async Task ReturnButon()
        {
            var try_ = await CheckEntryIsCorrect();
            if (try_ != "")
            {
                await CallPage.DisplayAlert(Resources["Attention_Allert"], try_, Resources["OK"]);
            }
        }
        /// <summary>
        /// Добавление устройства в список устройств
        /// </summary>
        private async Task AddedDeviceInDeviceList()
        {
            try
            {
                var result = await CheckEntryIsCorrect();
                if (result == "")
                {
                    // A null name or password is stored as an empty string, while Id is copied as
                    // entered.
                    Device.Name = Name == null ? "" : Name;
                    Device.DevicePWD = Password == null ? "" : Password;
                    Device.Id = Id;
                    if (Device.Group == Groups.VentoOldGroup)
                    {
                        Device.Ip = $"{Ip1}.{Ip2}.{Ip3}.{Ip4}";
                        Device.DevicePWD = Device.Ip;
                    }


                    Download = true;
                    // The single device is wrapped in a one-item collection because AddItemsAsync
                    // takes a collection.
                    await DeviceListPage.Current.viewModel.AddItemsAsync(new ObservableCollection<DeviceViewModel>()
                    {
                        Device
                    });
                    Download = false;
                    await CallPage.Navigation.PopToRootAsync();
                }
                else
                {
                    await CallPage.DisplayAlert(Resources["Attention_Allert"], result, Resources["OK"]);
                    return;
                }
            }
            catch (Exception e)
            {
                Download = false;
                CustomLogger.Error(e.Message);
            }
        }
        /// <summary>
        /// Проверка введённых значений
        /// </summary>
        private async Task<string> CheckEntryIsCorrect()
        {
            var Result = "";
            if (Id == null || Id?.Length != 16)
            {
                Result += Resources["ShortID"] + "\n";
                CallPage.IDView.MainCustomEntry.Focus();
            }
            if (Name == null || Name?.Length < 1)
            {
                Result += Resources["NameEntryNotField_Alert"] + "\n";
                CallPage.NameView.MainCustomEntry.Focus();
            }

            // The message string is already built; Task.FromResult only wraps it.
            return await Task.FromResult(Result);
        }
    }
}
