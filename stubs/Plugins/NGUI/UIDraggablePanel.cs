// Plain stand-in for NGUI's UIDraggablePanel: keeps where a reset puts the contents. There is no
// input, so the panel is never dragged away from that place.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// Relative place of the contents after ResetPosition (0,0 = top left).
	/// </summary>
	public Vector2 relativePositionOnReset = Vector2.zero;

	/// <summary>
	/// Puts the contents back at their reset place. Nothing is dragged here, so they are there
	/// already.
	/// </summary>
	public void ResetPosition ()
	{
	}
}
