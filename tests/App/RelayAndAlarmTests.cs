using System;
using System.Linq;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static Tests.App.TestProgram;
using ProgramApp = LastVersionUA.App;

namespace Tests.App
{
    /// <summary>A unit in the account reached through the cloud relay, and the Vento start screen's alarm reset.</summary>
    [Collection("Program")]
    public class RelayAndAlarmTests
    {
        static BaseDevicePage Head => BaseModelDevice.StartedPage;

        /// <summary>Opens the device from the list as a tap does and waits for the start screen to hear from the unit.</summary>
        static void OpenHead(DeviceViewModel device)
        {
            BaseModelDevice.StartedPage = ShellHeadPage();
            DeviceListPage.Current.GetInHeadPageAsync(device).Wait();
            WaitFor(() => Head.viewModel.CurrentContent is LastVersionUA.Views.Vento.Views.StartView v && v.viewModel.CurrentVentilator.Id == device.Id
                && BaseModelDevice.CurDevNow.Connection, 30, "the unit's start screen");
        }

        /// <summary>A unit away from the phone's network (the relay's side, CLOUD_UNIT) is in the account: logged in,
        /// the list takes it from the cloud, and its head page shows what it answers through the relay.</summary>
        [Fact]
        public void UnitInTheAccountIsReachedThroughTheCloudRelay()
        {
            StartSettled();
            var away = TestProgram.Units.Add("vento:3:03AAAAAAAAAAAAAA:1111@" + Environment.GetEnvironmentVariable("CLOUD_UNIT").Split(':')[0]);
            lock (away) away.Table[0x63] = BitConverter.GetBytes((short)77);
            var account = new global::Cloud.CloudServer.Account { Email = "relay@test.io", Password = "secret1" };
            account.Devices.Add(new global::Cloud.CloudServer.CloudDevice { Id = away.Id, Name = "Away", Pwd = away.Password, Group = 3, Type = 3 });
            lock (TestProgram.Cloud) TestProgram.Cloud.Accounts[account.Email] = account;
            var before = OnMain(() => ProgramApp.DeviceControler.Items.ToList());
            DeviceViewModel device = null;
            try
            {
                OnMain(() => Shell.Current.GoToAsync("//account")).Wait();
                var page = AccountPage.Current;
                OnMain(() =>
                {
                    page.FindByName<LastVersionUA.Views.ContentViews.MainEntryView>("LoginEntry").MainCustomEntry.Text = account.Email;
                    page.FindByName<LastVersionUA.Views.ContentViews.MainEntryView>("PasswordEntry").MainCustomEntry.Text = account.Password;
                    page.viewModel.RetCommand.Execute(null);
                });
                WaitFor(() => (device = OnMain(() => ProgramApp.DeviceControler.Items.FirstOrDefault(d => d.Id == away.Id))) != null, 15, "the account's unit in the list");
                OpenHead(device);
                var vento = (LastVersionUA.Views.Vento.VentoViewModel)((LastVersionUA.Views.Vento.Views.StartView)Head.viewModel.CurrentContent).viewModel.CurrentVentilator;
                WaitFor(() => vento.P_SetFILTER_TIMER == 77 && BaseModelDevice.CurDevNow.TcpConnection && !BaseModelDevice.CurDevNow.UdpConnection, 15, "the value through the relay");
            }
            finally
            {
                // The account goes first, so a refresh still on its way brings nothing back after the logout.
                OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
                lock (TestProgram.Cloud) TestProgram.Cloud.Accounts.Remove(account.Email);
                OnMain(() => ProgramApp.AccountController.UnLogining());
                WaitFor(() => !ProgramApp.AccountController.AccountStatus && OnMain(() => ProgramApp.DeviceControler.Items.Count == 0), 5, "logged out");
                OnMain(() => ProgramApp.DeviceControler.AddItemsAsync(before)).Wait();
                OnMain(() => Shell.Current.GoToAsync("//devicelist")).Wait();
                TestProgram.Units.Remove(away);
            }
        }

        /// <summary>The Vento start screen's alarm reset asks first; only a yes reaches the unit, which clears its alarm.</summary>
        [Fact]
        public void VentoAlarmIsResetFromTheStartScreen()
        {
            StartSettled();
            var unit = TestProgram.Units.Units.First(u => u.Family == "vento");
            lock (unit) unit.Table[0x7F] = new byte[] { 1 };
            var device = new DeviceViewModel { Name = "vento unit", Id = unit.Id, DevicePWD = unit.Password, Ip = "",
                Group = global::IxleNo.AddedDevice.Groups.VentoGroup, DeviceType = (global::IxleNo.Device.TypeDevice)unit.Type };
            OnMain(() => ProgramApp.DeviceControler.AddItemAsync(device)).Wait();
            string asked = null;
            try
            {
                OpenHead(device);
                var start = ((LastVersionUA.Views.Vento.Views.StartView)Head.viewModel.CurrentContent).viewModel;
                // The start screen polls the unit's alarm; the shell shows it in the alarm colour.
                WaitFor(() => start.CurrentVentilator.P_ALARM == 1 && ProgramApp.CurrentShell.ViewModel.AlarmIsAcivated, what: "the alarm shown");
                foreach (var yes in new[] { false, true })
                {
                    asked = null;
                    HeadlessNavigation.AlertAnswer = a => { asked = a.Message; return yes; };
                    WaitFor(() => !BaseModelDevice.FlagSendParametrs, what: "the screen to take taps");
                    // The layout's alarm button.
                    OnMain(() => ((LastVersionUA.Views.Vento.Views.StartView)Head.viewModel.CurrentContent).Descendants().OfType<Button>().Single(b => b.Command == start.Alarm_Command).SendClicked());
                    WaitFor(() => asked == start.Resources["ResetAlarm"], 5, "the question");
                    if (!yes) { System.Threading.Thread.Sleep(1000); lock (unit) Assert.Equal(1, unit.Table[0x7F][0]); }
                }
                WaitFor(() => { lock (unit) return unit.Table[0x7F][0] == 0; }, 10, "the alarm reset at the unit");
                WaitFor(() => start.CurrentVentilator.P_ALARM == 0 && !ProgramApp.CurrentShell.ViewModel.AlarmIsAcivated, what: "the alarm gone from the screen");
            }
            finally
            {
                HeadlessNavigation.AlertAnswer = a => false;
                OnMain(() => Shell.Current.Navigation.PopToRootAsync()).Wait();
                OnMain(() => ProgramApp.DeviceControler.RemoveItemsAsync(new System.Collections.Generic.List<DeviceViewModel> { device })).Wait();
                OnMain(() => Shell.Current.GoToAsync("//devicelist")).Wait();
                lock (unit) unit.Reset();
            }
        }
    }
}
