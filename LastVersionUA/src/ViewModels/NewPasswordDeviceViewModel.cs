/*
 * Changes the password of the connected device from a form. RetCommand asks the view to check the
 * entry, asks for confirmation, then writes the value through BaseModelDevice. In engineer mode
 * the value goes out under parameter 241 and is copied into the current AHUViewModel. Otherwise it
 * goes out under parameter 125, and PasswordCheck does four things: it waits for the send to
 * finish, switches the stored ventilator password, and waits for the connection to return. It then
 * either reverts the password with an alert or updates the device list record and shows the
 * result.
 */
using LastVersionUA.Account;
using LastVersionUA.Views;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Vento.Views; 
using System;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class NewPasswordDeviceViewModel : BaseViewModelVento
    {
        private static readonly NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();

        private readonly NewPasswordDeviceView CallView;

        private string password = "";        
        public string Password { get => password; set
            {
                if (password != value) { password = value; OnPropertyChanged(nameof(Password)); }                
            }
        }

        public bool IsIngener { get; set; }
        private string oldPassword { get; set; }

        public NewPasswordDeviceViewModel(NewPasswordDeviceView callView)
        {
            RetCommand = new Command(async () => await SendNewPassword());
            CallView = callView;
        }

        private async Task SendNewPassword()
        {
            try
            {
                var status = CallView.CheckEntryIsCorrect();

                // CheckEntryIsCorrect returns an empty string for valid input. Any other text is
                // the message shown to the user.
                if (status == "")
                {
                    if (await ((Page)BaseModelDevice.CallPage).DisplayAlert(this.Resources["Attention_Allert"], this.Resources["ApllyParametrs"], this.Resources["Yes"], this.Resources["No"]))
                    {
                        // Download stays true for the whole write and check and is cleared once
                        // they return normally.
                        Download = true;

                        if (IsIngener)
                        {
                            // A null parameter string becomes an empty write command instead of
                            // being passed as null.
                            BaseModelDevice.SentWriteCommand(IxleNo.Device.GetLongParametr(241, Password) ?? "");

                            if (BaseModelDevice.CurDevNow is AHUViewModel d)
                            {
                                d.IngenerPWDisChange = Password;
                                d.P_ENGINEER_PWD = Password;
                            }
                        }
                        else
                        {
                            oldPassword = BaseModelDevice.currentVentilator.DevicePWD;

                            BaseModelDevice.SentWriteCommand(IxleNo.Device.GetLongParametr(125, Password) ?? "");

                            await PasswordCheck();
                        }                        

                        Download = false;
                    }
                }
                else
                {
                    await ((Page)BaseModelDevice.CallPage).DisplayAlert(this.Resources["EntryIsNotCorrect"], status, this.Resources["OK"]);
                }

            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        private async Task PasswordCheck()
        {
            try
            {                
                // Polls FlagSendParametrs every 100 ms for at most 100 rounds. The wait for the
                // outgoing write is therefore capped near 10 s.
                for (int i = 0; i < 100; i++)
                {
                    if (!BaseModelDevice.FlagSendParametrs)
                        break;

                    await Task.Delay(100);
                }

                string oldPWD = BaseModelDevice.currentVentilator.DevicePWD;

                // The new password is set locally before waiting on the connection, so the device
                // is reached with the password it should now expect.
                BaseModelDevice.currentVentilator.DevicePWD = Password;

                for (int i = 0; i < 100; i++)
                {
                    // Runs at least 10 rounds of 300 ms (about 3 s) even when already connected,
                    // then stops as soon as Connection is true. The cap is 100 rounds, about 30 s.
                    if (BaseModelDevice.currentVentilator.Connection && i >= 10)
                        break;

                    await Task.Delay(300);
                }

                // No connection after the wait counts as a failed change. The previous password is
                // restored so later connections keep using it.
                if (!BaseModelDevice.currentVentilator.Connection)
                {
                    BaseModelDevice.currentVentilator.DevicePWD = oldPWD;
                    await ((Page)BaseModelDevice.CallPage).DisplayAlert(this.Resources["EntryIsNotCorrect"], this.Resources["PWDNotUpdate"], this.Resources["OK"]);
                    return;
                }

                // The device list record is updated with the new password only after a successful
                // reconnect.
                var status = await DeviceListPage.Current.viewModel.UpdateItemAsync(BaseModelDevice.currentVentilator.Name,
                                                                BaseModelDevice.currentVentilator.Id, BaseModelDevice.currentVentilator.DevicePWD,
                                                                BaseModelDevice.currentVentilator.UpdateType);

                await DisplayResult(status);
            }
            catch (Exception ex)
            {    
                CustomLogger.Error($"{ex}");
            }
        }

        private async Task DisplayResult(Status status)
        {
            switch (status.Statuses)
            {
                // Not_Found also refreshes the device list after the alert. Every other status
                // shows the text from GetAllert.
                case Status.CloudStatus.Not_Found:
                    await CallPage.DisplayAlert(this.Resources["Result_Alert"], this.Resources["DeviceNotFound_Alert"], this.Resources["OK"]);
                    await DeviceListPage.Current.viewModel.RefreshDevicesAsync();
                    break;
                default:
                    await CallPage.DisplayAlert(this.Resources["Result_Alert"], status.GetAllert(), this.Resources["OK"]);
                    break;
            }
        }
    }
}
