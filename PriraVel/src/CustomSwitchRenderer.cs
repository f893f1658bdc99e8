/*
 * Relays clicks from the native Android switch to the shared CustomSwitch element, whose FireClick
 * gets each click's event arguments.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using LastVersionUA.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PriraVel
{
    public class CustomSwitchRenderer : SwitchRenderer
    {
        public CustomSwitchRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // Control stays null until the base renderer has created the native switch, so the
            // Click handler is attached only once one exists.
            if (this.Control != null)
            {
                this.Control.Click += Control_Click;
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            (Element as CustomSwitch).FireClick(e);
        }
    }
}
