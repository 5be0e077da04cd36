/*
 * On Start, marks the setting scene active, zooms the home canvas out, scales the setting canvas
 * in and slides in the hint button; it loads no JSON.
 */
using UnityEngine;
using Solleren;

public class SettingSceneController : BaseSceneControllerBehaviour<SettingSceneController>
{
    // Satic Field
    public static bool IsSceneActive = false;

    void Start ()
    {
        SettingSceneController.Instance.Init ();
    }

	void Init()
	{
        IsSceneActive = true;

		HomeCanvasController.Instance.OnPlayAnimZoomOut ();
        SettingCanvasController.Instance.OnAnimScaleIn ();
        CommonUIController.Instance.OnUISlideIn (CommonUIType.HINT_DIALOG_APP_BTN);
    }
}
