/*
 * On Start, marks the camera app active and starts the camera canvas's OnInit coroutine, hosted on
 * GameManager rather than on this controller.
 */
using UnityEngine;
using Solleren;

public class CameraAppSceneController : BaseSceneControllerBehaviour<CameraAppSceneController> {

	public static bool IsSceneActive = false;

	void Start ()
	{
		CameraAppSceneController.Instance.Init ();
	}

	void Init()
	{
		IsSceneActive = true;

		GameManager.Instance.StartCoroutine (CameraAppCanvasController.Instance.OnInit ());

	}
}
