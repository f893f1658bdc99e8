using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using IxleNo;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Tests.App
{
    [Collection("Program")]
    public class CorePagesTests
    {
        /// <summary>
        /// After the program starts, every page and view of the app's core (each class with a
        /// layout outside the device-screen folders) is built on the main thread with its layout
        /// loaded. The Modbus page connects to a unit as it is built, so its job covers it.
        /// </summary>
        [Fact]
        public void EveryCorePageIsBuiltAfterTheStart()
        {
            var app = Launcher.AndroidLauncher.Start(TimeSpan.FromSeconds(60));
            var pages = app.GetType().Assembly.GetTypes()
                .Where(t => t.GetCustomAttribute<XamlFilePathAttribute>() is XamlFilePathAttribute a &&
                            !Regex.IsMatch(a.FilePath, @"Views[/\\](AHU|Device|FAN|Micra|Vento|VentoOld)[/\\]") &&
                            t != app.GetType() && t.Name != "ModbusStartPage")
                .ToList();
            Assert.True(pages.Count > 40, pages.Count + " pages");
            var failures = new List<string>();
            foreach (var type in pages)
            {
                var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
                var args = ctor.GetParameters().Select(p =>
                    p.ParameterType == typeof(DeviceType) ? new DeviceType("Vento", AddedDevice.Groups.VentoGroup) :
                    p.ParameterType == typeof(DeviceViewModel) ? new DeviceViewModel() :
                    p.HasDefaultValue ? p.DefaultValue :
                    p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                {
                    try
                    {
                        var page = ctor.Invoke(args);
                        if ((page as Xamarin.Forms.ContentPage)?.Content == null && (page as Xamarin.Forms.ContentView)?.Content == null &&
                            !(page is Xamarin.Forms.Shell) && !(page is Xamarin.Forms.ViewCell))
                            failures.Add(type.FullName + " has no content");
                    }
                    catch (TargetInvocationException e)
                    {
                        failures.Add(type.FullName + ": " + e.InnerException);
                    }
                }).Wait();
            }
            // Pages built apart took the program's statics (each page's Current, the shell's head item, the head page): the shell's own get them back.
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                var head = Xamarin.Forms.Shell.Current.Items.First(i => i.Route == "headpage");
                foreach (var page in Xamarin.Forms.Shell.Current.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).Select(c => ((Xamarin.Forms.IShellContentController)c).GetOrCreateContent()))
                    page.GetType().GetProperty("Current", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.SetValue(null, page);
                typeof(LastVersionUA.MainShellPage).GetProperty(nameof(LastVersionUA.MainShellPage.HeadPageShellItem)).SetValue(null, head);
            }).Wait();
            BaseModelDevice.StartedPage = TestProgram.ShellHeadPage();
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
    }
}
