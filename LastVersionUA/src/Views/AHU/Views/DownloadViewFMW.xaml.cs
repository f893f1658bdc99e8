/*
 * Runs a firmware update for an IAHU device whenever this view becomes visible. A background task
 * downloads the image, checks its trailing CRC and streams it in numbered chunks through the
 * P_MAIN_UpdFMW parameter. Each chunk is added to the device's UpdateList, and WaitStatus polls
 * until the SendNextPaket event reports a status or a tick-based timeout runs out; the loop then
 * advances, steps back after CRC errors, or stops. Packet number 65535 closes the transfer, and an
 * alert reports the outcome before the view hides itself. UpdateIsActive and waitTicks are shared
 * by the UI thread, the worker task and the event handler.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LastVersionUA.Services;
using LastVersionUA.Views.AHU.ViewModels;
using IxleNo;
using static IxleNo.Device;
using static IxleNo.Update;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadViewFMW : ContentView
    {
        /// <summary>
        /// Null when the BindingContext is not a FirmwareHistoryViewModel, so every member that
        /// uses it throws in that case.
        /// </summary>
        private FirmwareHistoryViewModel FirmwareHistoryViewModel => BindingContext as FirmwareHistoryViewModel;
        /// <summary>
        /// Written on the UI thread and read by the worker loop; clearing it ends SendPakets at its
        /// next loop check.
        /// </summary>
        private bool UpdateIsActive = false;
        /// <summary>
        /// Counts 10 ms sleeps in WaitStatus; the SendNextPaket handler sets it to 5001 to end the
        /// wait early.
        /// </summary>
        private int waitTicks;
        private bool isThisDeviceUpdate;
        public DownloadViewFMW()
        {
            InitializeComponent();
            this.PropertyChanged += DownloadViewFMW_PropertyChanged;
        }

        /// <summary>
        /// Visibility is the start and stop switch: showing the view starts an update and hiding it
        /// stops one.
        /// </summary>
        private void DownloadViewFMW_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if (this.IsVisible)
                    Updating();
                else
                    StopUpdating();
            }
        }

        public void StopUpdating()
        {
            UpdateIsActive = false;
        }
        private async void Updating()
        {
            try
            {
                // Set before GetUpdateFile queues the worker, so the send loop sees it as active.
                UpdateIsActive = true;
                GetUpdateFile(FirmwareHistoryViewModel.CurrentVentilator.DeviceType);
            }
            catch (Exception)
            {
                // A failure while starting, such as a null view model, hides the view again.
                UpdateIsActive = false;
                this.IsVisible = false;

            }
        }

        private void GetUpdateFile(TypeDevice typeDevice)
        {
            MainThread.BeginInvokeOnMainThread(() => boostView.ActualBoostValue = 0.1);
            // The download and the send loop block, so they run on a pool thread; UI changes go
            // back through MainThread.
            Task.Run(() =>
            {
                // Stays Undefined if the checksum fails or anything throws, which leads to the
                // UpdateException alert.
                var result = UpdateStatus.Undefined;
                try
                {
                    var response = CloudWorker.DownloadFMWAsync(typeDevice).Result;
                    if (CheckSum(response))
                        result = SendPakets(response.Item2);
                }
                catch (Exception) { }
                {
                    // This block runs after the try in every case, so an alert is shown and the
                    // view hides whether the update worked or not.
                    string allert = "";
                    switch (result)
                    {
                        case UpdateStatus.Succes:
                            allert = FirmwareHistoryViewModel.Resources["FirmwareSucces"];
                            break;
                        default:
                            allert = FirmwareHistoryViewModel.Resources["UpdateException"];
                            break;
                    }
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await ((Page)Shell.Current).DisplayAlert(FirmwareHistoryViewModel.Resources["Attention_Allert"], allert, FirmwareHistoryViewModel.Resources["OK"]);
                        UpdateIsActive = false;
                        this.IsVisible = false;
                    });
                }

            });

        }

        private UpdateStatus SendPakets(byte[] resp)
        {
            isThisDeviceUpdate = true;
            if (FirmwareHistoryViewModel.CurrentVentilator is IAHU aHU)
            {
                aHU.UpdateList.Clear();
                int startIndex = 0;
                int countByte = 240 - IxleNo.Device.CountByteStartPaket(aHU, ParametrList.P_MAIN_UpdFMW) - 2;
                aHU.UpdateList.SendNextPaket += DownloadViewFMW_UpdateStats;
                // With a 1000-byte image and 200-byte chunks, the chunks start at 0, 200, 400, 600
                // and 800; at 1000 the chunk size is cut to 0 and the loop breaks.
                while ((startIndex <= resp.Length) && UpdateIsActive)
                {
                    try
                    {
                        // Percent sent, for example 400 of 1000 bytes gives 40.
                        var newBoostVal = (double)startIndex / (double)resp.Length * 100;
                        // The bar only moves forward, so stepping back after a CRC error does not
                        // shrink it.
                        MainThread.BeginInvokeOnMainThread(() => boostView.ActualBoostValue = newBoostVal > boostView.ActualBoostValue ? newBoostVal : boostView.ActualBoostValue);
                        if ((startIndex + (countByte)) > resp.Length)
                        {
                            countByte = resp.Length - startIndex;
                            if (countByte == 0)
                                break;
                        }
                        string mesg = CreatePaket(resp, startIndex, startIndex + countByte);
                        // The packet number is the list size before adding, so the first packet is
                        // 0, the case WaitStatus gives its own timings; removals after CRC errors
                        // make resent chunks reuse their old numbers.
                        int val = aHU.UpdateList.Count;
                        byte masssssByte = (byte)val;
                        byte msgByte = (byte)(val >> 8);
                        // Low byte first, then high byte, each held in one char.
                        mesg = ((char)masssssByte).ToString() + ((char)msgByte).ToString() + mesg;
                        ParametrList.P_MAIN_UpdFMW.Value = mesg;
                        var upd = new IxleNo.Update(aHU.UpdateList, mesg, val);
                        aHU.UpdateList.Add(upd);
                        WaitStatus(upd);
                        if (upd != null)
                            switch (upd.Status)
                            {
                                case UpdateStatus.TimeOut:
                                    
                                    // One more full wait for the same packet before giving up.
                                    var resultRepeat = WaitStatus(upd);
                                    if (resultRepeat == UpdateStatus.IsWrited || resultRepeat == UpdateStatus.CRC_OK)
                                    {
                                        if ((resp.Length - startIndex) < countByte)
                                        {
                                            countByte = resp.Length - startIndex;
                                        }
                                        startIndex += countByte;
                                    }
                                    else if (resultRepeat == UpdateStatus.CRC_EROR)
                                    {
                                        // Drops the failed packet and the one before it, then
                                        // moves back one chunk to the start of that earlier
                                        // packet, but never below 0.
                                        aHU.UpdateList.Remove(aHU.UpdateList.Last());
                                        var prevUpd = aHU.UpdateList.LastOrDefault();
                                        if (prevUpd != null)
                                        {
                                            aHU.UpdateList.Remove(prevUpd);
                                            startIndex -= countByte;
                                        }
                                        startIndex = startIndex < 0 ? 0 : startIndex;
                                    }
                                    else
                                        return upd.Status;
                                    break;
                                case UpdateStatus.Error:
                                    return upd.Status;
                                case UpdateStatus.IsWrited:
                                case UpdateStatus.CRC_OK:
                                    if ((resp.Length - startIndex) < countByte)
                                    {
                                        countByte = resp.Length - startIndex;
                                    }
                                    startIndex += countByte;
                                    break;
                                case UpdateStatus.Undefined:
                                    return upd.Status;
                                case UpdateStatus.Revert:
                                case UpdateStatus.Succes:
                                case UpdateStatus.FalseSize :
                                    return upd.Status;
                                case UpdateStatus.CRC_EROR:
                                    aHU.UpdateList.Remove(upd);
                                    var lastUpd = aHU.UpdateList.LastOrDefault();
                                    if (lastUpd != null)
                                    {
                                        aHU.UpdateList.Remove(lastUpd);
                                    }
                                    // Restarts from the first byte after the packets still in the
                                    // list; if packets 0 to 2 were accepted and 3 fails, removing
                                    // 3 and 2 leaves 2, so sending restarts at 2 × countByte as
                                    // packet 2.
                                    int i = aHU.UpdateList.Count * (int)countByte;
                                    startIndex = i >= 0 ? i : 0;
                                    break;
                            }

                    }
                    catch (Exception ex) { }
                }
                if (UpdateIsActive && aHU.UpdateList.FirstOrDefault() != null)
                {
                    // Packet number 65535 with no data marks the end of the image.
                    var resultEnd = SendCommandFoeUpdate(aHU, (ushort)65535);
                    if (resultEnd == UpdateStatus.Revert)
                    {
                        aHU.UpdateList.SendNextPaket -= DownloadViewFMW_UpdateStats;
                        // The last entry is the 65535 end packet, so its status is returned.
                        return aHU.UpdateList.Last().Status;
                    }
                    else if (resultEnd == UpdateStatus.Succes)
                    {
                        // After success, 0xFFFE is written once in the same two-character form,
                        // without waiting for a status.
                        int st = 0xFFFE;
                        byte lsbRevert = (byte)st;
                        byte msbRevert = (byte)(st >> 8);
                        string mesgRevert = ((char)lsbRevert).ToString() + ((char)msbRevert).ToString();
                        ParametrList.P_MAIN_UpdFMW.Value = mesgRevert;
                        FirmwareHistoryViewModel.CurrentVentilator.SendReadWriteCommand?.Execute(ParametrList.P_MAIN_UpdFMW);
                        aHU.UpdateList.SendNextPaket -= DownloadViewFMW_UpdateStats;
                        return aHU.UpdateList.Last().Status;
                    }
                    else
                    {
                        aHU.UpdateList.SendNextPaket -= DownloadViewFMW_UpdateStats;
                        return aHU.UpdateList.Last().Status;
                    }
                }
            }
            return UpdateStatus.Undefined;
        }

        /// <summary>
        /// Sends a packet made only of its two-character number, with the low byte first, and waits
        /// for its status like a data chunk.
        /// </summary>
        private UpdateStatus SendCommandFoeUpdate(IAHU aHU, ushort numberPaket)
        {
            byte lsb = (byte)numberPaket;
            byte msb = (byte)(numberPaket >> 8);
            string mesg = ((char)lsb).ToString() + ((char)msb).ToString();
            ParametrList.P_MAIN_UpdFMW.Value = mesg;
            var upd = new IxleNo.Update(aHU.UpdateList, mesg, numberPaket);
            aHU.UpdateList.Add(upd);
            return WaitStatus(upd);
        }

        private UpdateStatus WaitStatus(IxleNo.Update upd)
        {
            waitTicks = 0;
            // At about 10 ms a tick, packet 0 waits at least 8 s and resends every 4 s; other
            // packets wait at least 20 s and resend every second, 19 times in all.
            int timeout = (upd.PaketNumber == 0) ? 800 : 2000;
            int valOfUpgradeRead = (upd.PaketNumber == 0) ? 400 : 100;
            // The first send happens before the loop; the later sends in the loop repeat it while
            // no answer has come.
            FirmwareHistoryViewModel.CurrentVentilator.SendReadWriteCommand?.Execute(ParametrList.P_MAIN_UpdFMW);
            while (waitTicks < timeout)
            {
                System.Threading.Thread.Sleep(10);
                if ((waitTicks % valOfUpgradeRead) == 0 && waitTicks != 0)
                {
                    FirmwareHistoryViewModel.CurrentVentilator.SendReadWriteCommand?.Execute(ParametrList.P_MAIN_UpdFMW);
                }
                waitTicks++;
            }

            // A wait that runs out leaves waitTicks equal to timeout and is marked TimeOut; an
            // early end leaves it at 5001, which fails the 4010 bound, so the reported status is
            // kept.
            if ((waitTicks >= timeout - 1) && (waitTicks < 4010))
                upd.Status = UpdateStatus.TimeOut;
            return upd.Status;
        }

        private void DownloadViewFMW_UpdateStats(UpdateStatus obj)
        {
            // Any status other than Undefined ends the current wait.
            if (obj != UpdateStatus.Undefined)
            {
                waitTicks = 5001;
            }
        }

        /// <summary>
        /// Copies resp[i] to resp[v-1] into a string, one char for each byte, so each char holds a
        /// value from 0 to 255.
        /// </summary>
        private string CreatePaket(byte[] resp, int i, int v)
        {
            string t = "";
            for (int ii = i; ii < v; ii++)
            {
                t += ((char)resp[ii]).ToString();
            }
            return t;
        }

        /// <summary>
        /// The last four bytes of the image hold the expected CRC, stored low byte first; the bytes
        /// before them are read as 32-bit words with the low byte first.
        /// </summary>
        private bool CheckSum((string, byte[]) response)
        {
            UInt32 crc = 0xFFFFFFFF;
            // Starts unequal to crc, so a download whose status text is not "Succes" always fails
            // the check.
            UInt32 crcVal = 0xFFFFFFFF - 14;
            if (response.Item1 == "Succes")
            {
                // For a 12-byte image, the words at 0 and 4 are hashed and bytes 8 to 11 are the
                // stored CRC.
                for (int i = 0; i < response.Item2.Length - 4; i = i + 4)
                {
                    int val = (response.Item2[i] |
                               (response.Item2[i + 1] << 8) |
                               (response.Item2[i + 2] << 16) |
                               (response.Item2[i + 3] << 24));
                    crc ^= (UInt32)val;
                    // Each of the four repeated steps shifts one byte out of the top of the
                    // register and folds it back in through the table, most significant bit first.
                    crc = (crc << 8) ^ CRC32.table[(byte)(crc >> (3 * 8))];
                    crc = (crc << 8) ^ CRC32.table[(byte)(crc >> (3 * 8))];
                    crc = (crc << 8) ^ CRC32.table[(byte)(crc >> (3 * 8))];
                    crc = (crc << 8) ^ CRC32.table[(byte)(crc >> (3 * 8))];
                }
                crcVal = (UInt32)(response.Item2[response.Item2.Length - 4] |
                                          (response.Item2[response.Item2.Length - 3] << 8) |
                                          (response.Item2[response.Item2.Length - 2] << 16) |
                                          (response.Item2[response.Item2.Length - 1] << 24));
            }
            return (crc == crcVal);
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            // Sets a flag on the view model; this view does not start an update from it.
            FirmwareHistoryViewModel.UpdateFMVViewIsVisible = true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Hiding the view raises IsVisible, which calls StopUpdating and ends any running send
            // loop.
            this.IsVisible = false;
        }
    }
}
