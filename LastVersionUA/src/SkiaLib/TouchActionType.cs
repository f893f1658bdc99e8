/*
 * Touch event phases, from entering and pressing through moving to release, exit or cancellation.
 */
namespace LastVersionUA.SkiaLib
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
