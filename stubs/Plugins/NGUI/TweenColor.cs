// Plain stand-in for NGUI's TweenColor: there is no time to tween over, so the colour goes to its
// end value ("to") at once when the tween starts (is enabled or begun).
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color mColor = Color.white;

	/// <summary>
	/// Colour of the widget on this object (kept here when there is none).
	/// </summary>
	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return (w != null) ? w.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	void OnEnable ()
	{
		color = to;
	}

	/// <summary>
	/// Starts a tween of go's colour to the given colour; the colour is that colour at once.
	/// </summary>
	public static TweenColor Begin (GameObject go, float duration, Color color)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		Color start = (w != null) ? w.color : Color.white;
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		tc.from = start;
		tc.to = color;
		tc.enabled = true;
		tc.color = color;
		return tc;
	}
}
