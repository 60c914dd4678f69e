/*
 * Each LateUpdate, projects two marker transforms through sourceCamera into screen space and fits
 * this camera's viewport rect between them, scaling its orthographic size by the rect's height
 * fraction. Start caches this camera and falls back to Camera.main when no source camera is set.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera will allow you to specify viewport coordinates in pixels.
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
	
	// Use this for initialization
	void Start ()
	{
		mCam = GetComponent<Camera>();
		
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null &&
		    bottomRight != null)
		{
			Vector3 topLeftWorldPos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightWorldPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen y grows upward, so the bottom-right marker gives the rect's bottom: on
			// 1000x800, corners at (100,600) and (500,200) give x 0.1, y 0.25, width 0.4, height
			// 0.5.
			Rect newRect = new Rect(topLeftWorldPos.x / Screen.width,
			                        bottomRightWorldPos.y / Screen.height,
			                        (bottomRightWorldPos.x - topLeftWorldPos.x)/ Screen.width,
			                        (topLeftWorldPos.y - bottomRightWorldPos.y) / Screen.height);
			                        
			// With fullSize 1 and height 0.5, the orthographic size becomes 0.5.
			float newSize = fullSize * newRect.height;
			
			if (newRect != mCam.rect)
				mCam.rect = newRect;
				
			if (mCam.orthographicSize != newSize)
				mCam.orthographicSize = newSize;
		}
	}
}
