// Plain stand-in for NGUI's UIPanel: keeps its clip range; enabling or disabling it is the
// component's own flag, and nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// Clipping rectangle: x, y = centre, z, w = size.
	/// </summary>
	public Vector4 clipRange = Vector4.zero;
}
