/*
 * Declares show and hide notifications for the on-screen keyboard, raised through a delegate that
 * carries a sender and an empty event-args object.
 */
namespace LastVersionUA.Services.Interfaces
{
    /// <summary>
    /// Software keyboard show and hide events.
    /// </summary>
    public interface ISoftwareKeyboardService
    {
        event SoftwareKeyboardEventHandler Hide;
        event SoftwareKeyboardEventHandler Show;
    }
    public delegate void SoftwareKeyboardEventHandler(object sender, SoftwareKeyboardEventArgs args);
    /// <summary>
    /// It holds no data, so a handler learns only which event fired.
    /// </summary>
    public class SoftwareKeyboardEventArgs : System.EventArgs { }
}
