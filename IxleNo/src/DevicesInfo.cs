namespace IxleNo.Settings
{
    /// <summary>Numbers of the device pages as the app's page titles use them (CurentNameView).</summary>
    public static class DevicesInfo
    {
        public static class DevicePageNames
        {
            /// <summary>The alarms page, opened to reset alarms and guard events.</summary>
            public const int ResetAlarmGuardEvents = 15;
        }
    }
}
