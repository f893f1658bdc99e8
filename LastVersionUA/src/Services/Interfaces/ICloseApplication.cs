/*
 * Platform contract with one method that closes the application.
 */
namespace LastVersionUA.Services.Interfaces
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
