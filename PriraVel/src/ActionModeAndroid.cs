using System;
using LastVersionUA;
using LastVersionUA.Services.Interfaces;

namespace PriraVel
{
    /// <summary>
    /// The action bar's selection mode (the device list's edit and delete menu): App's
    /// ActionMenuAndroidIsActivation tells the app whether it is on.
    /// </summary>
    public class ActionModeAndroid : IActionModeAndroid
    {
        public Action MenuItemClick { get; set; }

        /// <summary>The selection mode open in the action bar (MainActivity hears it start and finish).</summary>
        internal static AndroidX.AppCompat.View.ActionMode Current { get; set; }

        public void ActionModeEnabled()
        {
            App.ActionMenuAndroidIsActivation = true;
        }

        /// <summary>Leaves the mode and finishes the action bar's; true when it was on.</summary>
        public bool ActionModeDisable()
        {
            bool wasOn = App.ActionMenuAndroidIsActivation;
            App.ActionMenuAndroidIsActivation = false;
            Current?.Finish();
            return wasOn;
        }
    }
}
