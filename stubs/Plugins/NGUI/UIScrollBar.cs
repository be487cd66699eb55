// Plain stand-in for NGUI's UIScrollBar: keeps its value, direction and alpha; nothing is drawn.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue = 0f;
	public bool inverted = false;
	public float alpha = 1f;
}
