/*
 * Builds the screens each device family's menu opens, after the program has started, to check that
 * every one constructs and loads its layout. For each family, a unit of that group and type is
 * made the selected device, and its screens are then built from factories, all in one main-thread
 * call that the test waits on. Exceptions and views without content are collected as failures
 * rather than stopping the run, so one assertion at the end reports every broken screen at once.
 */
using System;
using System.Collections.Generic;
using IxleNo;
using LastVersionUA.Models;
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using Xunit;
using TypeDevice = IxleNo.Device.TypeDevice;
using AHU = LastVersionUA.Views.AHU.Views;
using DeviceViews = LastVersionUA.Views.Device.Views;
using FAN = LastVersionUA.Views.FAN.Views;
using Micra = LastVersionUA.Views.Micra.Views;
using Vento = LastVersionUA.Views.Vento.Views;
using VentoOld = LastVersionUA.Views.VentoOld.Views;

namespace Tests.App
{
    /// <summary>
    /// Tests in the "Program" collection share the running program and are not run in parallel with
    /// each other.
    /// </summary>
    [Collection("Program")]
    public class DeviceScreensTests
    {
        /// <summary>
        /// After the program starts, each family's unit is chosen as the device list does it, and
        /// every screen its menu opens is built on the main thread with its layout loaded.
        /// </summary>
        [Fact]
        public void EveryDeviceScreenIsBuiltForItsFamily()
        {
            // The returned app is not used; only the started program's state matters.
            Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            // The views are factories so each one is built inside the main-thread call, after its
            // family's unit is selected.
            var screens = new (AddedDevice.Groups Group, TypeDevice Type, Func<View>[] Views)[]
            {
                (AddedDevice.Groups.VentoGroup, TypeDevice.Vento, new Func<View>[] { () => new Vento.StartView(), () => new Vento.ConsumptionView(),
                    () => new Vento.TimersView(), () => new Vento.TimetableView(), () => new Vento.SensorsView(), () => new Vento.FilterView(),
                    () => new Vento.FactorySettingsView(), () => new Vento.EditWiFiIpView(), () => new DeviceViews.DateTimeView(),
                    () => new DeviceViews.FirmwareView(), () => new DeviceViews.WiFiSettingsView(), () => new DeviceViews.SettingsView(false) }),
                (AddedDevice.Groups.BreezyGroup, TypeDevice.Breezy_160, new Func<View>[] { () => new Vento.StartView(),
                    () => new Vento.Breezy.DeviceScreenView(), () => new Vento.Breezy.HeadBarView() }),
                (AddedDevice.Groups.FreshboxGroup, TypeDevice.Micra, new Func<View>[] { () => new Micra.SensorsView(), () => new Micra.AlarmView(),
                    () => new Micra.OthersView(), () => new Micra.SensorCorrectionView(), () => new Micra.StartView() }),
                (AddedDevice.Groups.AHUGroup, TypeDevice.SkyNetLarge, new Func<View>[] { () => new AHU.SensorsView(), () => new AHU.RS485View(),
                    () => new AHU.EthernetView(), () => new AHU.AIR_QualityView(), () => new AHU.PIDRegulatorView(), () => new AHU.TemperaturView(),
                    () => new AHU.IngenerPasswordView(), () => new AHU.FirmwareHistoryView() }),
                (AddedDevice.Groups.SmartGroup, TypeDevice.iFan, new Func<View>[] { () => new FAN.StartView(), () => new FAN.TimersView(),
                    () => new FAN.SensorsView(), () => new FAN.WorkModeView(), () => new FAN.LEDView() }),
                (AddedDevice.Groups.VentoOldGroup, TypeDevice.VentoOld, new Func<View>[] { () => new VentoOld.SettingsView() }),
            };
            // Written only inside the main-thread calls, and each call is waited on, so the calls
            // never overlap.
            var failures = new List<string>();
            foreach (var family in screens)
            {
                // Waited on so one family's selection is not changed while its screens are still
                // being built.
                Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                {
                    // Selecting a made-up unit is enough for the screens to read their family and
                    // type.
                    BaseModelDevice.Items_UpdateSelectedItem(new DeviceViewModel(new DeviceModel
                    {
                        Group = family.Group, DeviceType = family.Type, Id = "0123456789ABCDEF", Name = family.Group.ToString(), Ip = "127.0.0.1",
                    }));
                    foreach (var create in family.Views)
                    {
                        try
                        {
                            // Each view is built in its own try, so one failure does not skip the
                            // rest of the family.
                            var view = create();
                            // A view that is not a ContentView also gives null here and is
                            // recorded as having no content.
                            if ((view as ContentView)?.Content == null)
                                failures.Add(family.Group + ": " + view.GetType().FullName + " has no content");
                        }
                        catch (Exception e)
                        {
                            failures.Add(family.Group + ": " + e);
                        }
                    }
                }).Wait();
            }
            // The joined list gives every failure in one message.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
    }
}
