/*
 * On Start, marks the divination app active and parses its JSON into DivAppData. It then zooms the
 * home canvas out, scales the divination canvas in and slides in the hint dialog button.
 */
using UnityEngine;
using Solleren;

public class DivinationAppSceneController : BaseSceneControllerBehaviour<DivinationAppSceneController> {

    // Static Field
    public static bool IsSceneActive = false;
    public static DivinationAppClass DivAppData;

    void Start ()
    {
        DivinationAppSceneController.Instance.Init ();
	}

	void Init()
	{
        IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.DIVINATION_APP);
        DivAppData = JsonUtility.FromJson<DivinationAppClass>(jsonData);

        HomeCanvasController.Instance.OnPlayAnimZoomOut ();
        DivinationAppCanvasController.Instance.OnAnimScaleIn ();
        CommonUIController.Instance.OnUISlideIn (CommonUIType.HINT_DIALOG_APP_BTN);

    }
}
