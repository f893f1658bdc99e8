/*
 * Declares the commands and flags that drive which device panels are shown. IAQIInfo covers the
 * AQI info toggle, and IActiveWindow extends it with the temperature, air quality and speed
 * members, so one implementer carries all of them.
 */
using System;
using System.Windows.Input;
using LastVersionUA.Others;
using LastVersionUA.Views.Device.ViewModels;
using IxleNo;
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using Newtonsoft.Json;
using ValueTuple = System.ValueTuple;
using NLog;
using LastVersionUA.Services;
using Debug = System.Diagnostics.Debug;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.Models;
using LastVersionUA.Renderers;
using Xamarin.Essentials;
using LastVersionUA.Data;

namespace LastVersionUA.Views.Vento.ViewModels
{
    /// <summary>
    /// Toggles the AQI info display.
    /// </summary>
    public interface IAQIInfo
    {
        /// <summary>
        /// This is paired with ActiveAQIInfoIsVisible below. How running the command changes that
        /// flag is left to the implementer.
        /// </summary>
        ICommand ActiveAQICheckInfo_Command { get; set; }
        bool ActiveAQIInfoIsVisible { get; set; }
    }
    /// <summary>
    /// Commands and flags that control which device panels are shown.
    /// </summary>
    public interface IActiveWindow: IAQIInfo
    {
        /// <summary>
        /// Every command and flag here has a setter, so an implementer can replace a command after
        /// construction.
        /// </summary>
        ICommand ActiveTemperatureCheckCommand { get; set; }
        ICommand CheckAIRQualityViewCommand { get; set; }
        /// <summary>
        /// This is separate from CheckAIRQualityViewCommand, so the air quality panel has one
        /// command for the check and another for visibility.
        /// </summary>
        ICommand CheckAIRQualityViewIsVisibleCommand { get; set; }
        ICommand CheckTemperaturViewIsVisibleCommand { get; set; }
        bool ActivatedCheckSpeedView { get; set; }
        bool ActiveTemperatureCheck { get; set; }
        bool ActiveTemperatureCheckView { get; set; }
        /// <summary>
        /// Enables the air quality check.
        /// </summary>
        bool ActiveAIRQualityCheck { get; set; }
    }
}
