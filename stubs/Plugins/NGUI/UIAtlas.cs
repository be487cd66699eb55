// Plain stand-in for NGUI's UIAtlas: a named set of sprites. There is no texture, so every name
// asked for is an entry.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// One entry of the atlas.
	/// </summary>
	public class Sprite
	{
		public string name;
	}

	List<Sprite> mSprites = new List<Sprite>();

	/// <summary>
	/// The entry of that name (the same object for the same name).
	/// </summary>
	public Sprite GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in mSprites)
		{
			if (s.name == name) return s;
		}
		Sprite sp = new Sprite();
		sp.name = name;
		mSprites.Add(sp);
		return sp;
	}
}
