/*
 * On Start, marks the love app active and parses its JSON array into LoveAppList. It then zooms
 * the home canvas out, scales the love canvas in and slides in the hint button;
 * ActiveTargetUserData is not set here.
 */
using UnityEngine;
using Solleren;
using UnityEngine.UI;

public class LoveAppSceneController : BaseSceneControllerBehaviour<LoveAppSceneController> {

    // Static
    public static bool IsSceneActive = false;
    public static LoveAppListClass[] LoveAppList;

	// Field
	public LoveAppListClass ActiveTargetUserData;

    void Start ()
    {
        LoveAppSceneController.Instance.Init ();
	}

	void Init()
	{
        IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.LOVE_APP_LIST);

        LoveAppList = JsonHelper.getJsonArray<LoveAppListClass>(jsonData);

		HomeCanvasController.Instance.OnPlayAnimZoomOut ();
        LoveAppCanvasController.Instance.OnAnimScaleIn ();
        CommonUIController.Instance.OnUISlideIn (CommonUIType.HINT_DIALOG_APP_BTN);

	}
}
