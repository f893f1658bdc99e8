/*
 * Chooses a context menu layout with either two or three items.
 */
namespace LastVersionUA.Models
{
    public enum ContextMenuItemType
    {
        TwoItems,
        ThreeItems
    }
}
