/*
 * Contract with one method that returns the current CultureInfo.
 */
using System.Globalization;

namespace LastVersionUA.Services.Interfaces
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
