/*
 * Contract for a control that has a settable boolean IsChecked.
 */
namespace LastVersionUA.Renderers
{
    public interface IIsChecked
    {
        bool IsChecked { get; set; }
    }
}
