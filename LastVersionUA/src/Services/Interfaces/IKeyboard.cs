/*
 * Contract with one method, KeyboardStart, that takes no arguments and returns nothing.
 */
namespace LastVersionUA.Services.Interfaces
{
    public interface IKeyboard
    {
        void KeyboardStart();
    }
}
