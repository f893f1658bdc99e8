/*
 * Top-level menu entries, numbered zero to four in declaration order.
 */
namespace LastVersionUA.Models
{
    public enum MenuItemType
    {
        HeadPage,   
        DeviceListPage,
        Account,
        Language,
        About
    }
}
