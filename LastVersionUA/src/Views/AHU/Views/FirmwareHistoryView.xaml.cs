/*
 * Shows a device's firmware notes, fetched from a cloud service, as a list, and checks whether the
 * server offers newer firmware than the device runs. Setting CallPage to a new page raises
 * CallPageUpdate, and its handler does the work on a background task. It sets the page view
 * model's Download flag, rebuilds the notes list on the main thread and blocks on the version
 * check. It then posts newVersionFirmwareView to be shown. When the page disappears,
 * downloadViewFMW stops updating.
 */
using LastVersionUA.Services;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static IxleNo.Device;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirmwareHistoryView : ContentView, IVentoView
    {
        readonly FirmwareHistoryViewModel viewModel;

        private BaseDevicePage callPage;

        public event CallPageUpdateDelegate CallPageUpdate;

        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                // Null and the page already held are ignored, so the event fires only when the
                // page really changes.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }

        public delegate void CallPageUpdateDelegate(Page page);

        /// <summary>
        /// One entry per block of notes; FMWList displays it.
        /// </summary>
        public ObservableCollection<string> FMVList { get; set; } = new ObservableCollection<string>();

        public FirmwareHistoryView()
        {
            viewModel = new FirmwareHistoryViewModel();
            BindingContext = viewModel;

            InitializeComponent();

            // FMWList exists only after InitializeComponent, so this must come after it.
            FMWList.ItemsSource = FMVList;

            CallPageUpdate += FirmwareHistoryView_CallPageUpdate;
        }

        private void FirmwareHistoryView_CallPageUpdate(Page page)
        {
            // The cloud checks are waited for off the UI thread, and any exception thrown on this
            // path is swallowed here.
            Task.Run(() =>
            {
                try
                {
                    viewModel.CallPage = page;
                    // Each new page gets its own subscription, so leaving any of them stops the
                    // download view.
                    page.Disappearing += Page_Disappearing;

                    (viewModel.CallPage as BaseDevicePage).viewModel.Download = true;
                    // CheckUpdates blocks this background thread, so Download stays true until
                    // both cloud calls finish.
                    CheckUpdates();
                    (viewModel.CallPage as BaseDevicePage).viewModel.Download = false;

                }
                catch (Exception)
                {


                }
            });
        }

        private void Page_Disappearing(object sender, EventArgs e)
        {
            downloadViewFMW.StopUpdating();
        }

        /// <summary>
        /// Last notes text received; the list is rebuilt only when a response differs from it.
        /// </summary>
        string prevString = "";

        private void CheckUpdates()
        {
            // FMVList is bound to the UI, so it is filled on the main thread, and Wait holds this
            // thread until then. The check's bool is discarded: its effect is in the view model.
            MainThread.InvokeOnMainThreadAsync(UpdateList).Wait();
            _ = CheckUpdatesOnServer(viewModel.CurrentVentilator.DeviceType, viewModel.CurrentVentilator.P_VerMAIN_FMW.Item1, viewModel.CurrentVentilator.P_VerMAIN_FMW.Item2).Result;
            MainThread.BeginInvokeOnMainThread(() => { Updates(); });
        }

      

        private async Task UpdateList()
        {
            var fmwINFO = await CloudWorker.CheckFMWINFOAsync(viewModel.CurrentVentilator.DeviceType, App.CultureInfo);

            string tempStr = "";

            if (prevString != fmwINFO)
            {
                FMVList.Clear();

                prevString = fmwINFO;

                // A run of three newlines ends an entry, so "A\n\n\nB\n\n\n" gives "A" and "B".
                for (int i = 0; i < fmwINFO.Length; i++)
                {
                    if (i + 2 < fmwINFO.Length
                        && fmwINFO[i] == '\n'
                        && fmwINFO[i + 1] == '\n'
                        && fmwINFO[i + 2] == '\n')
                    {
                        FMVList.Add(tempStr);

                        tempStr = "";

                        // Together with the loop's own increment, this skips all three newlines.
                        i += 2;
                    }
                    else
                    {
                        tempStr += fmwINFO[i];
                    }
                }
            }
        }

        private void Updates()
        {
            // Shown whatever the check found.
            newVersionFirmwareView.IsVisible = true;
        }

        private async Task<bool> CheckUpdatesOnServer(TypeDevice typeDevice, byte deviceVersion1, byte deviceVersion2)
        {
            var updateFMW = await CloudWorker.CheckFMWUPDAsync(typeDevice);

            if (updateFMW.StartsWith("success"))
            {
                // The text after "success" is an integer, with the main version in its low byte
                // and the patch in the next. For example, "success517" (0x0205) gives main 5 and
                // patch 2, so 0x0502 = 1282. Against a device at 5.1 (1281), this reports an
                // update, "5.2". An unparsable number returns false and leaves the view model
                // untouched.
                if (int.TryParse(updateFMW.Substring("success".Length), out int updateFMW_Value))
                {
                    byte mainVersion = (byte)updateFMW_Value;
                    byte patchVersion = (byte)(updateFMW_Value >> 8);

                    // Versions compare as main.patch: main in the high byte, patch in the low one.
                    int serverDeviceVersion = mainVersion << 8 | patchVersion;
                    int localDeviceVersion = deviceVersion1 << 8 | deviceVersion2;


                    viewModel.UpdateFirmvareIsTrue = serverDeviceVersion > localDeviceVersion;
                    viewModel.LastUpdateNumber = serverDeviceVersion > localDeviceVersion ? $"{mainVersion}.{patchVersion}" : $"{deviceVersion1}.{deviceVersion2}";

                    return serverDeviceVersion > localDeviceVersion;
                }
                else
                    return false;
            }
            else if (updateFMW.StartsWith("ServerError"))
            {
                // The alert and the navigation back are posted rather than awaited, so false
                // returns at once. Other responses return false with no alert.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["SeverUpdateException"], viewModel.Resources["OK"]);
                    await Shell.Current.Navigation.PopAsync();
                });
            }
            return false;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            viewModel.UpdateFMVViewIsVisible = true;
        }

        /// <summary>
        /// Nothing to load here; the work starts when CallPage is set.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }
    }
}
