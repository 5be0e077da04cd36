/*
 * On Start, marks the tell app active and parses the send and receive JSON arrays into
 * TellSendList and TellRecieveList. Only then does it start the canvas coroutine that builds the
 * list nodes.
 */
using UnityEngine;
using Solleren;

public class TellAppSceneController : BaseSceneControllerBehaviour<TellAppSceneController>
{
    // Static Field
    public static bool IsSceneActive = false;
    public static TellAppSendListClass[] TellSendList;
    public static TellAppRecieveListClass[] TellRecieveList;

    void Start ()
    {
        TellAppSceneController.Instance.Init ();
    }
		
	void Init()
	{
	    IsSceneActive = true;

        string jsonData_Send = LoadManager.Instance.OnGetJson (JsonType.TELL_APP_SEND_LIST);
        TellSendList = JsonHelper.getJsonArray<TellAppSendListClass>(jsonData_Send);

        string jsonData_Receive = LoadManager.Instance.OnGetJson (JsonType.TELL_APP_RECIEVE_LIST);
        TellRecieveList = JsonHelper.getJsonArray<TellAppRecieveListClass>(jsonData_Receive);

        GameManager.Instance.StartCoroutine (TellAppCanvasController.Instance.OnInstListNode ());

    }

}
