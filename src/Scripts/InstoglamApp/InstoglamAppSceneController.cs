/*
 * On Start, marks the Instoglam app active, parses its JSON and indexes UserList by user ID in
 * UserDic. It then starts the canvas list coroutine on GameManager, so UserDic is full before that
 * coroutine runs; a repeated ID makes Add throw.
 */
using UnityEngine;
using Solleren;
using System.Collections.Generic;

public class InstoglamAppSceneController : BaseSceneControllerBehaviour<InstoglamAppSceneController> {

    // Static Field
    public static bool IsSceneActive = false;
    public static InstoglamAppClass InstoglamAppData;
    public static Dictionary<string, InstoglamAppUserClass> UserDic;

    void Start ()
    {
        InstoglamAppSceneController.Instance.Init ();
    }
		
	void Init()
	{
		IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.INSTOGLAM_APP);

        InstoglamAppData = JsonUtility.FromJson<InstoglamAppClass> (jsonData);
        UserDic = new Dictionary<string, InstoglamAppUserClass> ();

		foreach (InstoglamAppUserClass user in InstoglamAppData.UserList)
			UserDic.Add (user.ID, user);

        GameManager.Instance.StartCoroutine (InstoglamAppCanvasController.Instance.OnInstListNode ());
    }
}
