using UnityEngine;

/// <summary>
/// This script should be attached to a button that you want to have different
/// color values assigned to its widgets on mouse hover, press and disable events.
/// It should not be used when you are already taking advantage of another
/// color tinting script at the same time.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{


	/// <summary>
	/// When the button is disabled at enable time, it snaps straight to the dimmed color instead of
	/// fading.
	/// </summary>
	protected override void OnEnable ()
	{
		if (isEnabled)
		{
			base.OnEnable();
		}
		else
		{
			// The Start() method must be called first in order to initialize "defaultColor"
			UpdateColor(false, true);
		}
	}

	/// <summary>
	/// Whether the button is currently enabled.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			// A button with no collider counts as disabled.
			return c && c.enabled;
		}
		set
		{
			Collider c = collider;
			if (!c) return;

			// The color is only recolored on a real change, so setting the same value twice does
			// not restart the tween.
			if (c.enabled != value)
			{
				c.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's color, forcing it to the specified value.
	/// </summary>

	void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			if (!mInitDone) Init();

			Color c = defaultColor;
			if (!shouldBeEnabled)
			{
				// RGB is dimmed to 65% and alpha is kept; a channel of 1.0 becomes 0.65.
				c.r *= 0.65f;
				c.g *= 0.65f;
				c.b *= 0.65f;
			}

			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			// This applies the final color at once and stops the tween, so nothing fades.
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
