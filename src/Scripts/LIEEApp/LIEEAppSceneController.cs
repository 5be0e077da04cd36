/*
 * On Start, marks the LIEE app active, parses its JSON, keeps the user list in LIEEList and hands
 * the JSON's Password to the canvas, then starts the list-building coroutine.
 */
using UnityEngine;
using Solleren;

public class LIEEAppSceneController : BaseSceneControllerBehaviour<LIEEAppSceneController>
{
	// Static Field
	public static bool IsSceneActive = false;
	public static UserListClass[] LIEEList;

    void Start ()
    {
        LIEEAppSceneController.Instance.Init ();
    }
		
	void Init()
	{
		IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.LIEE_APP_LIST);
        LIEEAppClass liee_app = JsonUtility.FromJson<LIEEAppClass>(jsonData);
        LIEEList = liee_app.UserList;

        LIEEAppCanvasController.AnsPsw = new int[]{0,0,0,0};
        // AnsPsw ends up holding the JSON's own Password array.
        LIEEAppCanvasController.AnsPsw = liee_app.Password;

        GameManager.Instance.StartCoroutine(LIEEAppCanvasController.Instance.OnInstListNode());
    }
}
