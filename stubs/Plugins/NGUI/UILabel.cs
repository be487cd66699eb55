// Plain stand-in for NGUI's UILabel (and the UIFont it names): keeps its text and font; nothing is
// drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font = new UIFont();
}

/// <summary>
/// The font of a label: only the atlas its glyphs come from.
/// </summary>
public class UIFont
{
	public UIAtlas atlas;
}
