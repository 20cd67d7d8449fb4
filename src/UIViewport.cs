using UnityEngine;

/// <summary>
/// This script is meant to be placed on a camera, and it will adjust its viewport rectangle to match the requested parameters.
/// NOTE: This script will NOT work if it's attached to a camera that has children cameras (like a 3D scene in the background).
/// If you want to use 3D objects in your 2D scene, I suggest making them a part of the UI by parenting them under a UI widget.
/// This way they will be scaled and psoitioned along with everything else on the screen. The principle is the same as
/// with the LegacyUIPanel script's screen size adjustments.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start () { mCam = camera; if (sourceCamera == null) sourceCamera = Camera.main; }

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen points become 0..1 viewport fractions, with bottomRight as the origin because
			// screen y grows upward. For example, on a screen 1000 wide, x from 250 to 750 gives x
			// 0.25 and width 0.5.
			Rect rect  = new Rect(p0.x / Screen.width, p1.y / Screen.height,
				(p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);
			// The orthographic size shrinks with the viewport height, so a full-height viewport
			// uses fullSize.
			float fs = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != fs) mCam.orthographicSize = fs;
		}
	}
}
