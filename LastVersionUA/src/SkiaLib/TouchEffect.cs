/*
 * Defines a Xamarin.Forms routing effect that carries touch events, and the event arguments it
 * passes. Platform code calls OnTouchAction with an id, action type, location and contact flag,
 * and the effect forwards them to subscribers.
 */
using System;
using Xamarin.Forms;

namespace LastVersionUA.SkiaLib
{
    public class TouchEffect : RoutingEffect
    {
        public event TouchActionEventHandler TouchAction;

        /// <summary>
        /// RoutingEffect finds the platform implementation by this effect id, so it must match the
        /// name the platform effect is exported under.
        /// </summary>
        public TouchEffect() : base($"LastVersionUA.{nameof(TouchEffect)}")
        {
        }

        public bool Capture { set; get; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            // With no subscribers the touch is dropped.
            TouchAction?.Invoke(element, args);
        }
    }

    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        public long Id { private set; get; }

        public TouchActionType Type { private set; get; }

        public Point Location { private set; get; }

        public bool IsInContact { private set; get; }
    }
}
