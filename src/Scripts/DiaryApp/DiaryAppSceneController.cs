/*
 * On Start, marks the diary app active, parses the diary JSON array into the static DiaryList, and
 * only then starts the canvas coroutine that builds the list nodes.
 */
using UnityEngine;
using Solleren;

public class DiaryAppSceneController : BaseSceneControllerBehaviour<DiaryAppSceneController>
{
	// Static Field
	public static bool IsSceneActive = false;
    public static DiaryClass[] DiaryList;

	void Start ()
	{
		DiaryAppSceneController.Instance.Init ();
	}
		
	void Init()
	{
		IsSceneActive = true;

		string jsonData_Diary = LoadManager.Instance.OnGetJson (JsonType.DIARY_APP_LIST);
        DiaryList = JsonHelper.getJsonArray<DiaryClass>(jsonData_Diary);

        GameManager.Instance.StartCoroutine(DiaryAppCanvasController.Instance.OnInstListNode());
    }
}
