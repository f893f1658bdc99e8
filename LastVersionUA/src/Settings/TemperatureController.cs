using System;
using LastVersionUA.ViewModels;
using Xamarin.Essentials;

namespace LastVersionUA.Settings
{
    /// <summary>
    /// The temperature unit ("°C" or "°F") shared by all device views, kept in the "temperature"
    /// preference that the temperature converters read.
    /// </summary>
    public class TemperatureController
    {
        public static event Action<string> TemperatureChanged;

        public static string CurrentTemperatureType
        {
            get => Preferences.Get("temperature", "°C");
            set
            {
                if (value != CurrentTemperatureType)
                {
                    Preferences.Set("temperature", value);
                    TemperatureChanged?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// The owner hears of every unit change made anywhere.
        /// </summary>
        public TemperatureController(ITemperatur owner)
        {
            TemperatureChanged += type => (owner as ViewModelBase)?.OnPropertyChanged(nameof(ITemperatur.CurrentTemperatureType));
        }
    }
}
