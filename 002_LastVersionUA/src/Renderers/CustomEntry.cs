using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// Entry of the app's forms (MainEntryView), a type of its own for the platform renderer.
    /// </summary>
    public class CustomEntry : Entry
    {
    }
}
