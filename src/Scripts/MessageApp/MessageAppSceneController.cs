/*
 * On Start, marks the message app active, parses the message JSON array into MessageList, then
 * starts the canvas coroutine that builds the list from it.
 */
using UnityEngine;
using Solleren;

public class MessageAppSceneController : BaseSceneControllerBehaviour<MessageAppSceneController> {

    // Static Field
    public static bool IsSceneActive = false;
	public static MessageAppListClass[] MessageList;

    void Start ()
    {
        MessageAppSceneController.Instance.Init ();
    }

	void Init()
	{
        IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.MESSAGE_APP_LIST);
		MessageList = JsonHelper.getJsonArray<MessageAppListClass>(jsonData);

        GameManager.Instance.StartCoroutine (MessageAppCanvasController.Instance.OnInstListNode ());
    }
}
