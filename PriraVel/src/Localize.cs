using System.Globalization;
using LastVersionUA.Services.Interfaces;

namespace PriraVel
{
    /// <summary>The phone's language as a .NET culture.</summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            return new CultureInfo(Java.Util.Locale.Default.ToLanguageTag());
        }
    }
}
