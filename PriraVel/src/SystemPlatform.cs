/*
 * Returns the device's Android API level as a plain integer.
 */
using Android.OS;
using LastVersionUA.Services.Interfaces;

namespace PriraVel
{
    public class SystemPlatform : ISystemPlatform
    {
        public int CheckVersion()
        {
            return (int)Build.VERSION.SdkInt;
        }
    }
}
