/*
 * Turns an action mode on or off and holds a menu-click callback.
 */
using System;

namespace LastVersionUA.Services.Interfaces
{
    public interface IActionModeAndroid
    {
        bool ActionModeDisable();
        void ActionModeEnabled();
        Action MenuItemClick { get; set; }
    }
}
