using UnityEngine;

public class CameraAdjust : MonoBehaviour
{
	/// <summary>
	/// For example, a 1708-pixel-wide screen gives an orthographic size of 854 / 1708 = 0.5 for
	/// this camera and every child camera.
	/// </summary>
	const float WIDTH_2D = 854;		// 2D時の画面サイズ

	// Use this for initialization
	void Start ()
	{
		// 画面横幅によってカメラの横幅が決まる
		float width = Screen.width;

		// 子オブジェクトも調整する
		Camera[] cams = GetComponentsInChildren<Camera>();
		
		foreach( Camera cam in cams )
		{
			// 横幅からサイズを決める
			cam.orthographicSize = WIDTH_2D / width;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
