using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// Entry of the app's forms (MainEntryView), a type of its own for the platform renderer.
    /// </summary>
    public class CustomEntry : Entry
    {
        /// <summary>Set on password entries for the platform renderer.</summary>
        public bool IsPasswordNative { get; set; }
    }
}
