/*
 * Reports the display's width, height and DPI as integers.
 */
namespace LastVersionUA.Services.Interfaces
{
    public interface IDisplayInfo
    {
        int GetDisplayWidth();
        int GetDisplayHeight();
        int GetDisplayDpi();
    }
}
