using UnityEngine;

/// <summary>
/// This script ensures that everything parented to it will end up in the specified viewport
/// of the target camera. The point of this is to be able to set one or multiple gameobjects
/// to be always transformed in a way that they always line-up with the given camera.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Screen corners of topLeft and bottomRight become this camera's normalized viewport rect. For
	/// example, on a 1000x1000 screen, (100,500) and (300,200) give rect (0.1, 0.2, 0.2, 0.3), and
	/// orthographicSize becomes fullSize * 0.3.
	/// </summary>
	public Camera sourceCamera;
	public Transform topLeft, bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 scr0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 scr1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom edge comes from bottomRight and the height is
			// scr0.y minus scr1.y.
			Rect scr = new Rect(
				scr0.x / Screen.width,
				scr1.y / Screen.height,
				(scr1.x - scr0.x) / Screen.width,
				(scr0.y - scr1.y) / Screen.height);

			float scrHeight = fullSize * scr.height;

			if (scr != mCam.rect) mCam.rect = scr;
			if (mCam.orthographicSize != scrHeight) mCam.orthographicSize = scrHeight;
		}
	}
}
