/*
 * Contract with one method that returns the local time zone as a TimeZoneInfo.
 */
using System;

namespace LastVersionUA.Interfaces
{
    public interface ILocalTimeZoneProvider
    {
        TimeZoneInfo GetLocalTimeZone();
    }
}
