using UnityEngine;

/// <summary>
/// ゲーム画面のスケールを調整する
/// </summary>
public class SpriteAdjustScreenSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// 画面横幅によってスケールが変わる
		float width = Screen.width;
		float height = Screen.height;

		// 854 * (width / 854) equals width, so a 1280x720 screen gives scale (1280, 720, 1).
		transform.localScale = new Vector3(854 * (width/854), 480 * (height/480), 1);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
