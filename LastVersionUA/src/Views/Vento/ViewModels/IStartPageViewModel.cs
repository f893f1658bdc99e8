namespace LastVersionUA.Views.Vento.ViewModels
{
    /// <summary>
    /// Start-page view model as the device page sees it: the current unit and the pop-up
    /// windows it closes together (GetWindowIsVisible).
    /// </summary>
    public interface IStartPageViewModel
    {
        LastVersionUA.ViewModels.DeviceViewModel CurrentVentilator { get; }
        bool ActivatedCheckSpeedView { get; set; }
        bool ActiveAIRQualityCheck { get; set; }
        bool ActiveTemperatureCheck { get; set; }
        bool ActiveTemperatureCheckView { get; set; }
        bool ActiveAQIInfoIsVisible { get; set; }
    }
}
