// Plain stand-in for NGUI's UIGrid: lays its active children out in a column, one cell apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	/// <summary>
	/// Places the active children one under the other, in child order.
	/// </summary>
	public void Reposition ()
	{
		int y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 pos = t.localPosition;
			t.localPosition = new Vector3(0f, -cellHeight * y, pos.z);
			++y;
		}
	}
}
