using System;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// Switch that reports taps on the native control (FireClick, called by the platform renderer).
    /// </summary>
    public class CustomSwitch : Switch
    {
        public event EventHandler Clicked;

        public void FireClick(EventArgs e)
        {
            Clicked?.Invoke(this, e);
        }
    }
}
