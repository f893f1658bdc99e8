/*
 * Sets the current MainActivity's status bar to a Xamarin.Forms color, converted through its hex
 * string.
 */
using LastVersionUA.Services.Interfaces;
using Xamarin.Forms;

namespace PriraVel
{
    public class StyleChange : IStyleChange
    {
        [System.Obsolete]
        public void ChangeStatusBarColor(Color color)
        {
            MainActivity.CurrentMainActivity.SetStatusBarColor(Android.Graphics.Color.ParseColor(color.ToHex()));
        }
    }
}
