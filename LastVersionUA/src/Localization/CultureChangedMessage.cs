/*
 * Message carrying the culture to switch to; the string constructor builds it from a culture name
 * and throws if that name is not a known culture.
 */
using System.Globalization;

namespace LastVersionUA.Localization
{
    public class CultureChangedMessage
    {
        public CultureInfo NewCultureInfo { get; private set; }
        public CultureChangedMessage(string lngName)
            : this(new CultureInfo(lngName)) 
        {

        }

        public CultureChangedMessage(CultureInfo newCultureInfo)
        {
            this.NewCultureInfo = newCultureInfo;
        }
    }
}
