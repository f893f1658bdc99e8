using Xamarin.Forms;

namespace LastVersionUA.Services.Interfaces
{
    /// <summary>
    /// Platform status bar colour.
    /// </summary>
    public interface IStyleChange
    {
        void ChangeStatusBarColor(Color color);
    }
}
