// Plain stand-in for NGUI's TweenPosition: there is no time to tween over, so the local position
// goes to its end value ("to") at once when the tween is enabled.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	void OnEnable ()
	{
		transform.localPosition = to;
	}
}
