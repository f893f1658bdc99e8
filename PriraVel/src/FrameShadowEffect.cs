/*
 * Android effect that, on attach, finds a ShadowEffect on the Xamarin.Forms element and calls
 * UpdateDragShadow on the native FrameLayout with a default DragShadowBuilder.
 */
namespace PriraVel;

using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using LastVersionUA.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

/// <summary>
/// Frame shadown effects.
/// </summary>
/// <seealso cref="PlatformEffect" />
public class FrameShadowEffect : PlatformEffect
{
	/// <summary>
	/// Called when [attached].
	/// </summary>
	protected override void OnAttached()
	{
		try
		{
			// A control that is not a FrameLayout gives null here, so UpdateDragShadow throws into
			// the catch below.
			var control = this.Control as FrameLayout;
			// Only the first ShadowEffect counts; without one, nothing happens.
			if (this.Element.Effects.FirstOrDefault(e => e is ShadowEffect) is ShadowEffect effect)
			{
				_ = effect.Radius;
				_ = effect.DistanceX;
				_ = effect.DistanceY;
				_ = effect.Color.ToAndroid();

				control.UpdateDragShadow(new Android.Views.View.DragShadowBuilder());
			}
		}
		catch (Exception ex)
		{
			// Errors are only logged, not rethrown.
			Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
		}
	}

	/// <summary>
	/// Called when [detached].
	/// </summary>
	protected override void OnDetached()
	{
	}
}
