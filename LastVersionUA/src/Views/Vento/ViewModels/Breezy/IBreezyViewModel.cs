namespace LastVersionUA.Views.Vento.ViewModels.Breezy
{
    /// <summary>
    /// Marks the view model of a Breezy unit.
    /// </summary>
    public interface IBreezyViewModel
    {
    }
}
