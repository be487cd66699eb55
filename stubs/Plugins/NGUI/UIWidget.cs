// Plain stand-in for NGUI's UIWidget, the base of sprites and labels: it keeps colour, alpha and
// depth; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public int depth = 0;

	/// <summary>
	/// Colour of the widget, alpha included.
	/// </summary>
	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>
	/// The alpha of the colour.
	/// </summary>
	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	/// <summary>
	/// Nothing is drawn, so there is no pixel size to snap to.
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
	}
}
