using UnityEngine;

/// <summary>
/// Add this script to the camera you want to control a viewport for.
/// Place two objects in your 3D scene and use them to specify the viewport rectangle:
/// one for the top left, another for the bottom right.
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

	/// <summary>
	/// Cache the camera.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's viewport rectangle every frame.
	/// </summary>

	void LateUpdate ()
	{
		// If either marker is unset, the camera keeps its last rect and enabled state.
		if (topLeft != null && bottomRight != null)
		{
			// Hide this camera while its source is not in a view.
			if(topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen y grows upward, so the bottom-right marker gives the rect's y. Dividing
				// by the screen size gives normalized viewport units.
				Rect r = new Rect(
					topLeftScreen.x / Screen.width,
					bottomRightScreen.y / Screen.height,
					(bottomRightScreen.x - topLeftScreen.x) / Screen.width,
					(topLeftScreen.y - bottomRightScreen.y) / Screen.height);

				// The size scales with the rect's height, so height 0.5 gives half of fullSize.
				float newSize = fullSize * r.height;

				// Update the camera's viewport rectangle if it changed
				if (r != mCam.rect) mCam.rect = r;
				if (mCam.orthographicSize != newSize) mCam.orthographicSize = newSize;
				mCam.enabled = true;
			} else {
				mCam.enabled = false;
			}
		}
	}
}
