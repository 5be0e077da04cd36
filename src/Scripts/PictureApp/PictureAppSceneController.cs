/*
 * On Start, marks the picture app active, parses the picture JSON array into PictureList, then
 * starts the canvas list coroutine on GameManager.
 */
using UnityEngine;
using Solleren;

public class PictureAppSceneController : BaseSceneControllerBehaviour<PictureAppSceneController>
{
	// Static Field
	public static bool IsSceneActive = false;
	public static PictureAppListClass[] PictureList;

	void Start ()
	{
		PictureAppSceneController.Instance.Init ();
	}

	void Update ()
	{

	}

	void Init()
	{
		IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.PICTURE_APP_LIST);
		PictureList = JsonHelper.getJsonArray<PictureAppListClass> (jsonData);

        GameManager.Instance.StartCoroutine (PictureAppCanvasController.Instance.OnInstListNode ());
    }
}
