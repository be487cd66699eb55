using UnityEngine;

public class JianBian : MonoBehaviour {
	public UISlider uislider;
	public UISlicedSprite uiSlidedSprite;
	public Color colorfrom=Color.white;
	public Color colorto=Color.white;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Linear blend by the slider. 0 gives colorfrom, 1 gives colorto, and 0.25 gives 75%
		// colorfrom plus 25% colorto.
		uiSlidedSprite.color=colorfrom*(1-uislider.sliderValue)+colorto*uislider.sliderValue;
	}
}
