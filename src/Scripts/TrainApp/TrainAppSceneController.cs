/*
 * Opens the train app. Start calls Init through the singleton. Init flags the scene active and
 * parses the TRAIN_APP JSON into the static TrainAppData. It then zooms the home canvas out,
 * initializes and scales in the train canvas, and slides in the close button.
 */
using Solleren;


/// <summary>
/// 電車アプリシーンを管理するスクリプト
/// </summary>
public class TrainAppSceneController : BaseSceneControllerBehaviour<TrainAppSceneController>
{
    #region static関数

    /// <summary>
    /// シーンがアクティブか
    /// </summary>
    public static bool IsSceneActive = false;

    /// <summary>
    /// 現在の電車アプリデータ
    /// </summary>
    public static TrainClass TrainAppData;

    #endregion


    #region Unity関数

    void Start()
    {
        TrainAppSceneController.Instance.Init();
    }

    #endregion


    #region メッソド

    private void Init() {
        IsSceneActive = true;


        // The data is parsed before any canvas controller runs, so TrainAppData is already set
        // when they do.
        string jsonStr = LoadManager.Instance.OnGetJson(JsonType.TRAIN_APP);
        TrainAppData = UnityEngine.JsonUtility.FromJson<TrainClass>(jsonStr);

        // キャンバスコントローラ初期化
        TrainAppCanvasController.Instance.OnInit();
        HomeCanvasController.Instance.OnPlayAnimZoomOut();

        // アニメーション
        TrainAppCanvasController.Instance.OnAnimScaleIn();

        // UI
        CommonUIController.Instance.OnUISlideIn(new CommonUIType[]{CommonUIType.APP_CLOSE_BTN});
    }

    #endregion
}
