/*
 * Gives the device's local time zone as a .NET TimeZoneInfo, found by the ID of Java's default
 * time zone.
 */
using System;
using LastVersionUA.Interfaces;

namespace PriraVel
{
    public class LocalTimeZoneProvider : ILocalTimeZoneProvider
    {
        public TimeZoneInfo GetLocalTimeZone()
        {
            return TimeZoneInfo.FindSystemTimeZoneById(Java.Util.TimeZone.Default.ID);
        }
    }
}
