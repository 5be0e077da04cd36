/*
 * On Start, marks the Goole app active, parses its JSON array into GooleAppList and builds the
 * history list synchronously. Only then does it zoom the home canvas out, scale the app canvas in
 * and slide in the hint button.
 */
using UnityEngine;
using Solleren;
using UnityEngine.UI;

public class GooleAppSceneController : BaseSceneControllerBehaviour<GooleAppSceneController>
{
	// Static Field
	public static bool IsSceneActive = false;
	public static GooleAppListClass[] GooleAppList;

    void Start ()
    {
        GooleAppSceneController.Instance.Init ();
    }
		
	void Init()
	{
        IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.GOOLE_APP_LIST);

        GooleAppList = JsonHelper.getJsonArray<GooleAppListClass>(jsonData);

        GooleAppCanvasController.Instance.OnInstHistoryList ();

        HomeCanvasController.Instance.OnPlayAnimZoomOut();
        GooleAppCanvasController.Instance.OnAnimScaleIn ();
        CommonUIController.Instance.OnUISlideIn (CommonUIType.HINT_DIALOG_APP_BTN);
    }

}
