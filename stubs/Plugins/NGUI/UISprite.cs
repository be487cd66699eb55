// Plain stand-in for NGUI's UISprite: keeps its atlas and sprite name; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>
	/// The atlas entry shown; setting it shows that entry's name.
	/// </summary>
	public UIAtlas.Sprite sprite
	{
		get { return (atlas != null) ? atlas.GetSprite(spriteName) : null; }
		set { spriteName = (value != null) ? value.name : null; }
	}
}
