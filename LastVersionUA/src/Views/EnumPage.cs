namespace LastVersionUA.Views
{
    /// <summary>
    /// Content shown on BaseDevicePage; the value is the page's CurentNameView, numbered like the
    /// device menu (MenuItemType), whose 14th title in the page's triggers is the universal device.
    /// </summary>
    public enum EnumPage
    {
        StartView = 0,
        SettingsView = 1,
        UniversalStartView = 14
    }
}
