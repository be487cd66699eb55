// Plain stand-in for NGUI's UISlider: keeps its value (0..1); there is no thumb to drag.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}
