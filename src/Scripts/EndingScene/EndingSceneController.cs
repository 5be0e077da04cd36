/*
 * Sets up the ending screen. It loads the ending JSON, initialises the canvas, feeds the first
 * message list to the story message UI and registers what runs after the last message. It then
 * switches to the story talk event, and the scene is flagged loaded only after Init returns.
 */
using UnityEngine;
using Solleren;

public class EndingSceneController : BaseSceneControllerBehaviour<EndingSceneController> {

    // ----- Static
    public static EndingClass EndingUIData;

    void Start ()
    {
        EndingSceneController.Instance.Init ();
        SceneLoadManager.IsSceneLoaded = true;

    }

	void Init()
	{
        EndingCanvasController.IsScrollAnimEnable = false;

        // ----- 管理JSON Request
        string jsonData = LoadManager.Instance.OnGetJson (JsonType.ENDING);
        EndingUIData = JsonUtility.FromJson<EndingClass>(jsonData);

        // ----- 各UI初期化
        EndingCanvasController.Instance.OnInit ();
        StoryMessageUIController.ActiveMessages = EndingUIData.FirstMessageList;

        // Scroll animation stays off until this runs. The screenshot coroutine is not awaited, so
        // scrolling is turned on while the capture may still be in progress.
        StoryMessageUIController.OnLastAction = () =>
        {
            // ScreenShot
            GameManager.Instance.OnDecreaseEventHistory (1);
            GameManager.Instance.StartCoroutine (UtilityManager.Instance.OnScreenShot (EndingCanvasController.ScreenShotVec2Max, EndingCanvasController.ScreenShotVec2Min, null));
            EndingCanvasController.Instance.EndingParentScrollRect.enabled = true;
            EndingCanvasController.IsScrollAnimEnable = true;
        };

        // ----- EventHistoryに追加
        GameManager.Instance.OnSwitchEvent (GameEvent.STORY_TALK, SwitchAnimType.NONE);

    }

}
