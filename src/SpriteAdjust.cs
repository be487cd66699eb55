/*
 * Pushes child UI panels and sprites whose parent has a UIAnchor vertically away from their
 * parent's origin when started, by an offset set by the screen's shape against an 854 by 480
 * reference. Both loops share the two ratios computed once.
 */
using UnityEngine;

public class SpriteAdjust : MonoBehaviour {
	private void Start() {
		float width = Screen.width;
		float height = Screen.height;
		// Example: at 1280 by 960, mn is about 0.667 and real is 0.5, so items move about 16.7
		// units; at 1708 by 960 both are 0.5 and nothing moves.
		float mn = 854f / width;
		float real = 480f / height;
		Vector3 vector3 = Vector3.zero;
		UIPanel[] panel_arr = base.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel panel in panel_arr) {
			if (panel.transform.parent == null) {
				continue;
			}
			UIAnchor uianchors = panel.transform.parent.GetComponent("UIAnchor") as UIAnchor;
			if (uianchors == null)
				continue;
			vector3 = panel.transform.localPosition;
			float num = vector3.x;
			float num2 = vector3.y;
			// Negative y moves down and positive y moves up, so a positive offset spreads items
			// apart and a negative one draws them in; y of exactly 0 is left unchanged.
			if (vector3.y < 0f) {
				num2 = vector3.y - (mn - real) * 100f;
			} else if (0f < vector3.y) {
				num2 = vector3.y + (mn - real) * 100f;
			}
			vector3 = new Vector3(num, num2, vector3.z);
			panel.transform.localPosition = vector3;
		}

		UISprite[] sprite_arr = base.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprite_arr) {
			if (sprite.transform.parent == null) {
				continue;
			}
			UIAnchor uianchors = sprite.transform.parent.GetComponent("UIAnchor") as UIAnchor;
			if (uianchors == null)
				continue;
			vector3 = sprite.transform.localPosition;
			float num = vector3.x;
			float num2 = vector3.y;
			if (vector3.y < 0f) {
				num2 = vector3.y - (mn - real) * 100f;
			} else if (0f < vector3.y) {
				num2 = vector3.y + (mn - real) * 100f;
			}
			vector3 = new Vector3(num, num2, vector3.z);
			sprite.transform.localPosition = vector3;
		}
	}


	private void Update() {
		
	}
}
