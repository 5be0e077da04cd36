/*
 * Keeps this camera across scene loads, turns full screen off on Android only, and sets the
 * orthographic half-height so the view spans the canvas height.
 */
using UnityEngine;
using Solleren;

public class CameraController : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		Screen.fullScreen &= !Utility.IsAndroid;
		GetComponent<Camera> ().orthographicSize = Config.SCREEN_CANVAS_SCALER_Y / 2f;
	}
}
