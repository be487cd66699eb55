// Plain stand-in for NGUI's UIImageButton: keeps the sprite it drives and the sprite names of its
// states.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}
