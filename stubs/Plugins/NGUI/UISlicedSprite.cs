// Plain stand-in for NGUI's UISlicedSprite: a sprite whose border stretches; here it is a sprite
// that keeps its values.
using UnityEngine;

public class UISlicedSprite : UISprite
{
}
