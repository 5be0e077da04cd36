/*
 * On Start, marks the money app active, parses its JSON into MoneyAppData and gives the canvas the
 * JSON's Password array as AnsPsw. It then zooms the home canvas out, scales the money canvas in
 * and slides in the hint button.
 */
using UnityEngine;
using Solleren;

public class MoneyAppSceneController : BaseSceneControllerBehaviour<MoneyAppSceneController>
{
    // Static Field
    public static bool IsSceneActive = false;
    public static MoneyAppClass MoneyAppData;

    void Start ()
    {
        MoneyAppSceneController.Instance.Init ();
	}

	void Init()
	{
        IsSceneActive = true;

        string jsonData = LoadManager.Instance.OnGetJson (JsonType.MONEY_APP);
        MoneyAppData = JsonUtility.FromJson<MoneyAppClass>(jsonData);

        MoneyAppCanvasController.AnsPsw = new int[]{ 0, 0, 0, 0 };
        MoneyAppCanvasController.AnsPsw = MoneyAppData.Password;

        HomeCanvasController.Instance.OnPlayAnimZoomOut ();
        MoneyAppCanvasController.Instance.OnAnimScaleIn ();
        CommonUIController.Instance.OnUISlideIn (CommonUIType.HINT_DIALOG_APP_BTN);

    }
}
