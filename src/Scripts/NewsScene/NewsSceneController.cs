/*
 * Sets up the news screen. Init turns off scroll animation, parses the news JSON and initialises
 * the canvas. Start then registers a callback for the end of the switch-out animation and flags
 * the scene loaded. That callback takes a screenshot and re-enables scrolling only after the
 * capture completes.
 */
using UnityEngine;
using System.Collections;
using Solleren;

public class NewsSceneController : BaseSceneControllerBehaviour<NewsSceneController>
{
    // ----- Static
    public static NewsClass News;

    void Start ()
    {
        NewsSceneController.Instance.Init ();

        SceneLoadManager.Instance.OnSwitchOutAnimationEndedCallback (() => {
            Utility.Log("OnSwitchOutAnimationEndedCallback");
            GameManager.Instance.StartCoroutine(NewsSceneController.Instance.InitBeforeSwitchAnimed());
        });

        SceneLoadManager.IsSceneLoaded = true;

    }

	void Init()
	{
        NewsCanvasController.IsScrollAnimEnable = false;

        // ----- 管理JSON Request
        string jsonData = LoadManager.Instance.OnGetJson (JsonType.NEWS);
        News = JsonUtility.FromJson<NewsClass> (jsonData);

		// ----- 各UI初期化
		NewsCanvasController.Instance.OnInit ();

    }

    /// <summary>
    /// Started on GameManager, so it is hosted by that object rather than by this scene controller.
    /// </summary>
    IEnumerator InitBeforeSwitchAnimed()
    {
        // ScreenShot
        yield return UtilityManager.Instance.OnScreenShot (NewsCanvasController.ScreenShotVec2Max, NewsCanvasController.ScreenShotVec2Min, null);

        NewsCanvasController.Instance.NewsParentScrollRect.enabled = true;
        NewsCanvasController.IsScrollAnimEnable = true;
    }
}
